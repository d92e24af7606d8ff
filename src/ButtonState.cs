/*
 * Enabled or disabled button state, numbered from 1, so the default value 0 matches no member.
 */
namespace Sollano.WBM.Controls
{
    public enum ButtonState
    {
        Enabled = 1,
        Disabled = 2,
    }
}
