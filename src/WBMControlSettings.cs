/*
 * Bundle of control appearance settings: five colours, a shadow offset, alignment, an auto-size
 * flag and a font, copied by value because it is a struct.
 */
using System.Drawing;
using Sollano.Framework.UI;

namespace Sollano.WBM.Controls
{
    public struct WBMControlSettings
    {
        public Sollano.Framework.UI.Colour NormalColor, LinkColor, HoverColor, ClickColor, ShadowColor;
        public PointF ShadowOffeset;
        public HorizontalAlignment HorizontalAlignment;
        public bool AutoSize;
        public Sollano.Framework.UI.Font Font;
    }
}
