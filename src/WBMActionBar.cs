/*
 * Sets up a bar window that draws a background from the WBMActionBar imageset and holds hyperlinks
 * laid out from right to left. Each new link is centred vertically, placed 24 pixels left of the
 * link before it (tracked in lastHyperlink), and forwards its Clicked event to HyperlinkClicked.
 * ClearChildern destroys all children, while HideHyperlinks only hides them. Both reset
 * lastHyperlink, so the next link starts again at the right edge.
 */
using System.Drawing;

using Sollano.Framework.UI;
using Sollano.Framework.Audio;
using Image = Sollano.Framework.UI.Image;

namespace Sollano.WBM.Controls
{
    public class WBMActionBar : Window
    {
        private Image background;

        private WBMHyperLink lastHyperlink;

        public event GuiEventHandler HyperlinkClicked;

        public WBMActionBar(string name)
            : base("WBMWindows/WBMActionBar", name)
        {
            this.background = ImagesetManager.Instance.GetImageset("WBMActionBar").GetImage("Background");
        }

        public WBMHyperLink AddHypelinkControl(string hyperlinkName, string caption)
        {
            WBMHyperLink hl = new WBMHyperLink(hyperlinkName);
            hl.MetricsMode = MetricsMode.MM_PIXEL;
            hl.Font = this.Font;
            hl.HyperLinkText = caption;

            // The handler looks for subscribers at click time, so subscriptions made after the
            // link was added still receive its clicks.
            hl.Clicked += delegate(object sender, GuiEventArgs args)
            {
                if (HyperlinkClicked != null)
                {
                    HyperlinkClicked(sender, args);
                }
            };

            // The width comes from the text measured in the bar's font, and the positioning below
            // depends on it. For example, a bar 400 wide and a first link 80 wide put the link at
            // 296.
            hl.Width = this.Font.GetTextExtent(hl.Text);

            hl.NormalTextColor = WBMConstants.LinkColor;
            hl.HoverTextColor = WBMConstants.OverColor;
            hl.VerticalPosition = (this.Height - hl.Height) / 2;

            if (this.lastHyperlink == null)
            {
                // first hyperlink: right aligned
                hl.HorizontalPosition = this.Width - hl.Width - 24;
            }
            else
            {
                // align relative to existing hyperlink
                hl.HorizontalPosition = this.lastHyperlink.X - hl.Width - 24;
            }

            this.lastHyperlink = hl;
            AddChild(hl);

            return hl;
        }

        public void ClearChildern()
        {
            while (this.ChildCount > 0)
            {
                // The loop always takes index 0 because removing a child shifts the rest down, and
                // it ends when the count reaches zero.
                Window childWin = GetChildAtIndex(0);
                this.RemoveChild(childWin);
                childWin.Destroy();
            }

            if (this.lastHyperlink != null)
            {
                this.lastHyperlink = null;
            }
        }

        public WindowList Children
        {
            get
            {
                return this.children;
            }
        }

        public void HideHyperlinks()
        {
            // Hidden links stay children, so they still count in ChildCount and are still
            // destroyed by ClearChildern.
            foreach (Window win in this.children)
            {
                win.Visible = false;
            }

            /* Reset builder state */
            this.lastHyperlink = null;
        }
        
        protected override void DrawSelf(float z)
        {
            this.background.Draw(PixelRect, z, PixelRect, new ColourRect());
        }
    }
}
