/*
 * Side on which a control attaches to its anchor label; -1 means no anchor.
 */
using Sollano.Framework.UI;

namespace Sollano.WBM.Controls
{
    public enum AnchorDirection
    {
        AnchorNoAnchor = -1,
        AnchorLeft = 0,
        AnchorRight = 1
    }
}
