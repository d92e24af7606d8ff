/*
 * Contract for controls whose caption can be changed from another window or from a string.
 */
using Sollano.Framework.UI;

namespace Sollano.WBM.Controls
{
    public interface IChangeable
    {
        void ChangeCaption(Window sender);
        void ChangeCaption(string newCaption);
    }
}
