/*
 * Provides the list cell: a hyperlink window that belongs to a WBMListRow, toggles that row's
 * selection in its WBMList when released, and draws extra graphics depending on its CellType
 * before or instead of its text. Drawing, the AutoNumber layout and ChangeCaption all look up
 * column placement in the list's TemplateRow by the cell's Index, so a cell must already sit in a
 * row that sits in a list. Checkbox cells switch the system cursor on hover and show the row's
 * selection as a tinted image.
 */
namespace Sollano.WBM.Controls
{
    using Framework.UI;
    using System;

    public class WBMListCell : WBMHyperLink
    {
        private Image m_buttonBackground;
        private Image m_checkBoxImage;
        private CellType m_cellType;
        private bool m_isNumeric;
        private string m_hiddenText;
        private string m_description;
        private int m_index;
        private string m_imagesetName;

        public WBMListCell(string name)
            : base(name)
        {
            // Both images come from the "WebPage" imageset and are looked up once per cell;
            // BackgroundWidth and DrawSelf use them later.
            m_buttonBackground = ImagesetManager.Instance.GetImageset("WebPage").GetImage("RowTimingTemplate");
            m_checkBoxImage = ImagesetManager.Instance.GetImageset("WebPage").GetImage("WhiteBackground");
        }

        public String ImagesetName
        {
            get { return m_imagesetName; }
            set { m_imagesetName = value; }
        }

        public CellType CellType
        {
            get { return m_cellType; }
            set { m_cellType = value; }
        }

        public bool IsNumeric
        {
            get { return m_isNumeric; }
            set { m_isNumeric = value; }
        }

        public String HiddenText
        {
            get { return m_hiddenText; }
            set { m_hiddenText = value; }
        }

        /// <summary>
        /// The background image's width, truncated to a whole number of pixels.
        /// </summary>
        public int BackgroundWidth
        {
            get { return (int)m_buttonBackground.Width; }
        }

        public String Description
        {
            get { return m_description; }
            set { m_description = value; }
        }

        public int Index
        {
            get { return m_index; }
            set { m_index = value; }
        }

        /// <summary>
        /// Null when the parent is missing or is not a WBMListRow.
        /// </summary>
        public WBMListRow Owner
        {
            get { return parent as WBMListRow; }
        }

        protected override void OnMouseEnters(MouseEventArgs e)
        {
            base.OnMouseEnters(e);
            if (this.CellType == CellType.CheckBox)
            {
                MouseCursor.Instance.SystemCursorHand();
            }
        }

        protected override void OnMouseLeaves(MouseEventArgs e)
        {
            base.OnMouseLeaves(e);
            if (this.CellType == CellType.CheckBox)
            {
                MouseCursor.Instance.SystemCusrorDefault();
            }
        }

        protected override void OnMouseButtonUp(MouseEventArgs e)
        {
            base.OnMouseButtonUp(e);
            // A header cell sorts its list; its row is never selected.
            if (this.Owner != null && this.Owner.Owner != null && this.Owner.RowType != RowType.Header)
            {
                WBMList list = this.Owner.Owner;
                // Each release flips the row: a selected row is unselected, and any other row is
                // selected.
                if (list.IsRowSelected(this.Owner))
                {
                    list.UnselectRow(this.Owner);
                }
                else
                {
                    list.SelectRow(this.Owner);
                }
            }
        }

        protected override void DrawSelf(float z)
        {
            {
                // The first column of a non-header row gets the button background when the list
                // shows images. The span runs from template column 0 to 1, or from 1 to 2 in a
                // multiselect list, measured from the row's left edge, and the text turns white.
                if (this.Owner.Owner.ImageVisible &&
                    m_index == 0 &&
                    this.Owner.RowType != RowType.Header)
                {
                    int offset = this.Owner.Owner.MultiselectList ? 1 : 0;

                    Rect dest = this.Owner.PixelRect;
                    dest.Left = dest.Left + this.Owner.Owner.TemplateRow[offset].Rect.Left;
                    dest.Right = this.Owner.PixelRect.Left + this.Owner.Owner.TemplateRow[offset + 1].Rect.Left;
                    dest.Top = this.PixelRect.Top;
                    dest.Bottom = dest.Top + this.Height;
                    m_buttonBackground.Draw(dest, z, dest, new ColourRect());
                    this.NormalTextColor = Colour.WhiteColour;
                }
            }

            {
                // Checkbox cells draw the white image over their template column, as wide and tall
                // as this cell. It is tinted red when the row is selected and green otherwise, and
                // the text is still drawn after it.
                if (this.CellType == CellType.CheckBox &&
                    this.Owner.RowType != RowType.Header)
                {
                    Rect dest = this.Owner.Owner.TemplateRow[m_index].PixelRect;
                    dest.Right = dest.Left + this.Width;
                    dest.Top = this.PixelRect.Top;
                    dest.Bottom = dest.Top + this.Height;
                    m_checkBoxImage.Draw(dest, z, dest, this.Owner.Owner.IsRowSelected(this.Owner) ? ColourRect.Red : ColourRect.Green);
                }
            }

            {
                // Image cells draw the image named by their text from their imageset, at its own
                // size and clipped to the cell, then return so no text is drawn. If any check
                // fails or the image is missing, the cell falls back to drawing its text.
                if (this.CellType == CellType.ImageCell &&
                    !string.IsNullOrEmpty(ImagesetName) &&
                    ImagesetManager.Instance.IsImagesetPresent(ImagesetName) &&
                    !string.IsNullOrEmpty(Text))
                {
                    Image image = ImagesetManager.Instance.GetImageset(ImagesetName).GetImage(Text);
                    if (image != null)
                    {
                        image.Draw(new Rect(PixelRect.Left, PixelRect.Top, PixelRect.Left + image.Width, PixelRect.Top + image.Height), z, PixelRect, new ColourRect());
                        return;
                    }
                }
            }

            base.DrawSelf(z);
        }

        protected override void OnTextChanged(WindowEventArgs e)
        {
            base.OnTextChanged(e);

            // An auto-number cell in a list with AutoNumber on is right-aligned, with a horizontal
            // position equal to the width of " - " in its font.
            if (this.Owner != null &&
                this.CellType == CellType.AutoNumber &&
                this.Owner.Owner.AutoNumber)
            {
                HorizontalPosition = (int)Font.GetTextExtent(" - ");
                this.VerticalPosition = 0;
                HorizontalAlignment = HorizontalAlignment.Right;
            }
        }

        public override void ChangeCaption(Window sender)
        {
            // The sender's link text must start with "<#", or an exception is thrown before this
            // cell changes.
            if (!(sender as WBMHyperLink).HyperLinkText.StartsWith("<#"))
            {
                throw new Exception("Malformed caption: should start with '<#'");
            }

            // Everything from this cell's last comma on is replaced. For "<#Go, 'a()', b#>" and a
            // sender showing "X" with no mapped name, the result is "<#Go, 'a()', 'listLeft()',
            // X#>"; a mapped name from PositionNames takes the place of "X".
            int idx = HyperLinkText.LastIndexOf(',');

            string AdjustedPosition = WBMConstants.PositionNames[sender.Text] as string;

            if (AdjustedPosition != null)
            {
                this.HyperLinkText = this.HyperLinkText.Substring(0, idx) + ", 'listLeft()', " + AdjustedPosition + "#>";
            }
            else
            {
                this.HyperLinkText = this.HyperLinkText.Substring(0, idx) + ", 'listLeft()', " + sender.Text + "#>";
            }
            // After the text changes, placement is copied again from the template column at this
            // cell's Index.
            this.HorizontalPosition = this.Owner.Owner.TemplateRow[this.Index].HorizontalPosition;
            this.VerticalPosition = this.Owner.Owner.TemplateRow[this.Index].VerticalPosition;
            this.HorizontalAlignment = this.Owner.Owner.TemplateRow[this.Index].HorizontalAlignment;
        }
    }
}
