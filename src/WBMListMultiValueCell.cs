/*
 * Lays out the owning row's tokens as a flow of hyperlink child windows, one per token, left to
 * right and wrapping onto new lines, and forwards each child's click through HyperlinkClicked. The
 * layout reads the row's Tokens, so the row must have been filled by ParseText and set as Owner
 * before MultiValueText is assigned. DrawSelf draws nothing, so only the child links are visible.
 */
namespace Sollano.WBM.Controls
{
    using Framework.UI;
    using Framework.UI.SlimDX;
    using Framework.UI.Widgets;
    using System;
    using System.Drawing;

    public class WBMListMultiValueCell : Window
    {
        private GuiEventHandler m_hyperlinkClicked;
        private WBMListRow owner;
        private string multiValueText;

        public WBMListMultiValueCell(string name)
            : base("1kja/WBMMultiValueCell", name)
        {
        }

        public event GuiEventHandler HyperlinkClicked
        {
            add { m_hyperlinkClicked += value; }
            remove { m_hyperlinkClicked -= value; }
        }

        public HorizontalTextFormat TextFormat { get; set; }

        /// <summary>
        /// An explicitly set owner wins; otherwise the parent is used only when its type is exactly
        /// WBMListRow.
        /// </summary>
        public WBMListRow Owner
        {
            get
            {
                if (owner == null && parent != null && parent.GetType() == typeof(WBMListRow))
                {
                    return parent as WBMListRow;
                }
                return owner;
            }
            set { owner = value; }
        }

        public string MultiValueText
        {
            get
            {
                return multiValueText;
            }

            set
            {
                int left = 0;
                int idx = 0;

                int top = (int)Y;

                bool shouldChopLineEnd = false;

                // Setting this again replaces the pieces of the last setting.
                while (ChildCount > 0)
                {
                    RemoveChild(GetChildAtIndex(0));
                }
                // The layout is built from Owner.Tokens; the assigned value is only stored at the
                // end for the getter.
                foreach (string str in Owner.Tokens)
                {
                    string myText = str;
                    WBMHyperLink hl = new WBMHyperLink(string.Format("hl{0}", idx));
                    hl.MetricsMode = MetricsMode.Pixels;

                    // A token holding the newline marker is cut at the marker, and the token after
                    // it starts a new line.
                    bool endsLine = myText.Contains("<#NewLine, announcement>");
                    if (endsLine)
                    {
                        myText = str.Remove(str.IndexOf("<#NewLine, announcement>"), str.Length - str.IndexOf("<#NewLine, announcement>"));
                    }

                    hl.HyperLinkText = myText;
                    if (hl.IsHyperLink)
                    {
                        hl.NormalTextColor = WBMConstants.LinkColor;
                        hl.HoverTextColor = WBMConstants.OverColor;
                        hl.PushedTextColor = WBMConstants.ClickColor;
                    }
                    else
                    {
                        hl.NormalTextColor = WBMConstants.NormalColor;
                    }

                    // Wrapping example: in a row 200 wide, tokens 120 and 90 wide go first to x 0
                    // and then, since 120 + 90 exceeds 200, the second moves to x 0 one line
                    // spacing lower.
                    if (left + hl.Width > Owner.Width || shouldChopLineEnd)
                    {
                        left = 0;
                        top += (int)Font.LineSpacing;

                        if (shouldChopLineEnd)
                        {
                            // Only marker breaks grow the row by one line; wraps caused by width
                            // do not change its size.
                            Owner.Size = new SizeF(Owner.Width, Owner.Height + (int)Font.LineSpacing);
                        }

                        if (!hl.IsHyperLink)
                        {
                            // Plain text that starts a new line loses its leading spaces, which
                            // ParseText leaves on words after a space; links keep theirs.
                            hl.HyperLinkText = hl.HyperLinkText.TrimStart(' ');
                        }

                        shouldChopLineEnd = false;
                    }

                    hl.Position = new PointF(left, top);
                    left += (int)hl.Width;
                    shouldChopLineEnd = endsLine;

                    hl.Clicked += (object sender, GuiEventArgs e) =>
                    {
                        if (m_hyperlinkClicked != null)
                        {
                            m_hyperlinkClicked(sender, e);
                        }
                    };

                    this.AddChild(hl);
                    idx++;
                }

                multiValueText = value;
            }
        }

        protected override void DrawSelf(float z)
        {
        }
    }
}
