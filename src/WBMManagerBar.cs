/*
 * Shows a list of fields as hyperlinks laid out from the right edge of the bar toward the left,
 * and forwards their clicks through HyperlinkClicked. SetFields replaces all children on each
 * call. DrawSelf draws nothing, so only the links show.
 */
namespace Sollano.WBM.Controls
{
    using Framework.UI;
    using System;
    using System.Collections.Generic;
    using System.Drawing;

    public class WBMManagerBar : Window
    {
        private GuiEventHandler m_hyperlinkClicked;

        public WBMManagerBar(string name)
            : base("1kja/WBMManagerBar", name)
        {
        }

        public event GuiEventHandler HyperlinkClicked
        {
            add { m_hyperlinkClicked += value; }
            remove { m_hyperlinkClicked -= value; }
        }

        public void SetFields(List<String> fields)
        {
            // The old links are removed directly from the child list before the new ones are
            // built.
            children.Clear();

            WBMHyperLink prev = null;

            int idx = 0;
            foreach (String field in fields)
            {
                // Null or empty fields are skipped without using up a name index.
                if (!string.IsNullOrEmpty(field))
                {
                    WBMHyperLink hl = new WBMHyperLink(string.Format("manager{0}", idx));
                    hl.MetricsMode = MetricsMode.Pixels;
                    hl.Font = Font;
                    hl.HyperLinkText = field;

                    if (hl.IsHyperLink)
                    {
                        hl.NormalTextColor = WBMConstants.ManagerBarSettings.LinkColor;
                    }
                    else
                    {
                        hl.NormalTextColor = WBMConstants.ManagerBarSettings.NormalColor;
                    }

                    // Hover and click colours are the same for links and plain text, and disabled
                    // entries look like normal ones.
                    hl.HoverTextColor = WBMConstants.ManagerBarSettings.HoverColor;
                    hl.PushedTextColor = WBMConstants.ManagerBarSettings.ClickColor;
                    hl.DisabledTextColor = hl.NormalTextColor;

                    hl.Clicked += (object sender, GuiEventArgs e) =>
                    {
                        if (m_hyperlinkClicked != null)
                        {
                            m_hyperlinkClicked(sender, e);
                        }
                    };

                    // Example: in a bar 500 wide, a first link 60 wide sits at x 415 (500 - 60 -
                    // 25), and a next link 80 wide sits at x 295 (415 - 80 - 40).
                    if (prev != null)
                    {
                        hl.Position = new PointF(prev.X - hl.Width - 40, 0);
                    }
                    else
                    {
                        hl.Position = new PointF(base.Width - hl.Width - 25, 0);
                    }

                    prev = hl;

                    this.AddChild(hl);

                    idx++;
                }
            }
        }

        protected override void DrawSelf(float z)
        {
        }
    }
}
