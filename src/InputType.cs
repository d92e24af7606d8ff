/*
 * Kinds of text a user-input field accepts; the widget factory casts the INPUT_TYPE column to this
 * type.
 */
using System;

namespace Sollano.WBM.Controls
{
    public enum InputType
    {
        String = 0x01,
        Any = 0x02,
        Money = 0x03,
        Age = 0x04
    }
}
