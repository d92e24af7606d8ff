/*
 * Represents one row of a WBMList and builds its content from text according to RowType. Simple
 * rows get one WBMListCell per column, placed by the list's TemplateRow. News rows are split into
 * Tokens by ParseText and laid out by a single WBMListMultiValueCell, and header cells raise
 * HeaderClicked. Clicks on simple or news content toggle the list's SelectedIndex and SelectedRow
 * before HyperlinkClicked is raised. The row itself draws only a one-pixel line along its bottom,
 * and the indexers expose its children as cells, which WBMListRowComparer uses for sorting.
 */
namespace Sollano.WBM.Controls
{
    using Framework.UI;
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using Image = Sollano.Framework.UI.Image;

    public class WBMListRow : Window
    {
        private GuiEventHandler m_hyperlinkClicked;
        private GuiEventHandler m_headerClicked;
        private Image rowImageTemplate;
        private ColourRect m_background;
        private int rowIndex;
        private RowType type;
        private bool m_canGrow;
        private List<string> m_tokens;
        private int renderedCellsWidth;
        private int lines;

        public WBMListRow(string name)
            : base("1kja/WBMListRow", name)
        {
            m_tokens = new List<string>();
            m_background = new ColourRect(Colour.WhiteColour);

            // The 1x1 region at (0, 36) of the "WebPage" imageset is defined by the first row
            // built and reused by every later one; it is stretched to draw the bottom line.
            if (!ImagesetManager.Instance.GetImageset("WebPage").IsImageDefined("SpecularSourceTemplate"))
            {
                ImagesetManager.Instance.GetImageset("WebPage").DefineImage("SpecularSourceTemplate", new PointF(0, 36), new SizeF(1, 1), PointF.Empty);
            }

            rowImageTemplate = ImagesetManager.Instance.GetImageset("WebPage").GetImage("SpecularSourceTemplate");
        }

        public event GuiEventHandler HyperlinkClicked
        {
            add { m_hyperlinkClicked += value; }
            remove { m_hyperlinkClicked -= value; }
        }

        public event GuiEventHandler HeaderClicked
        {
            add { m_headerClicked += value; }
            remove { m_headerClicked -= value; }
        }

        public int RowIndex
        {
            get { return rowIndex; }
            set { rowIndex = value; }
        }

        public RowType RowType
        {
            get { return type; }
            set { type = value; }
        }

        /// <summary>
        /// True only for News rows.
        /// </summary>
        public bool CanGrow
        {
            get
            {
                return RowType == RowType.News;
            }
            set { m_canGrow = value; }
        }

        public List<string> Tokens
        {
            get { return m_tokens; }
            set { m_tokens = value; }
        }

        /// <summary>
        /// Sum of the text extents of every token ParseText added, including a "?" joined onto a
        /// token; ParseText only ever adds to it.
        /// </summary>
        public int RenderedCellsWidth
        {
            get { return renderedCellsWidth; }
            set { renderedCellsWidth = value; }
        }

        public int Lines
        {
            get { return lines; }
            set { lines = value; }
        }

        protected override void DrawSelf(float z)
        {
            if (Visible)
            {
                Rect unclipped = this.UnclippedInnerRect;
                Rect dest = PixelRect;
                // Only the bottom pixel row of the row's rect is painted, tinted with the white
                // background colour.
                dest.Top = dest.Bottom - 1;

                if (children.Count > 1 && children[0] != null)
                {
                    // With more than one child, the line starts at a later template column,
                    // skipping one column for auto-numbering or images and one for multiselect.
                    // With both on, it starts at the left of column 2; otherwise it starts at
                    // column 1 or 0.
                    int offset = Owner.AutoNumber || Owner.ImageVisible ?
                        (Owner.MultiselectList ? 2 : 1) :
                        (Owner.MultiselectList ? 1 : 0);

                    dest.Left = dest.Left + Owner.TemplateRow[offset].Rect.Left;
                }

                rowImageTemplate.Draw(unclipped, z, dest, m_background);
            }
        }

        /// <summary>
        /// Parent only when its type is exactly WBMList, else null. AddCell, AddStarCell and the
        /// cell builders read it without a check, so the row must be a child of a list first.
        /// </summary>
        public WBMList Owner
        {
            get
            {
                if (parent != null && parent.GetType() == typeof(WBMList))
                {
                    return parent as WBMList;
                }
                return null;
            }
        }

        public void AddCell(WBMListCell cell)
        {
            // Header cells use the title colour in every state and forward clicks through
            // HeaderClicked; News and other row types keep the cell's colours.
            if (RowType == RowType.Header)
            {
                cell.HoverTextColor = Owner.TitleDataColor;
                cell.NormalTextColor = Owner.TitleDataColor;
                cell.PushedTextColor = Owner.TitleDataColor;

                cell.Clicked += (object sender, GuiEventArgs e) =>
                {
                    if (m_headerClicked != null)
                    {
                        m_headerClicked(sender, e);
                    }
                };
            }
            else if (RowType == RowType.SimpleRow)
            {
                // Link cells in simple rows get the list's hover, normal and click colours; plain
                // cells show the data colour in every state.
                if (cell.IsHyperLink)
                {
                    cell.HoverTextColor = Owner.RowHoverColor;
                    cell.NormalTextColor = Owner.RowNormalColor;
                    cell.PushedTextColor = Owner.RowClickColor;
                }
                else
                {
                    cell.HoverTextColor = Owner.RowDataColor;
                    cell.NormalTextColor = Owner.RowDataColor;
                    cell.PushedTextColor = Owner.RowDataColor;
                }
            }

            // Numeric hidden text lets WBMListRowComparer sort the column by value instead of by
            // string.
            cell.IsNumeric = Helper.IsNumeric(cell.HiddenText);

            // Index is the child count before adding, so it also counts stars and other non-cell
            // children; the cell uses it to find its template column.
            cell.Index = children.Count;

            cell.TextChanged += new WindowEventHandler(cell_TextChanged);

            this.AddChild(cell);
        }

        /// <summary>
        /// Runs the row's own text-changed handling with the cell's event arguments whenever any
        /// added cell's text changes.
        /// </summary>
        void cell_TextChanged(object sender, WindowEventArgs e)
        {
            base.OnTextChanged(e);
        }

        public void AddStarCell(float level, int columnIndex, int rowIndex)
        {
            // Stars take their size, x position and alignment from the template column. The name
            // joins column and row with a dot, as in "star3.1" for column 3, row 1.
            WBMStars stars = new WBMStars(string.Format("star{0}", columnIndex + "." + rowIndex));
            stars.Size = Owner.TemplateRow[columnIndex].Size;
            stars.Initialize();
            stars.MetricsMode = MetricsMode.Pixels;
            stars.X = Owner.TemplateRow[columnIndex].HorizontalPosition;
            stars.HorizontalAlignment = Owner.TemplateRow[columnIndex].HorizontalAlignment;
            stars.Level = level;

            this.AddChild(stars);
        }

        public void AddCell(string text, string hiddenText, int columnIndex, int rowIndex, string resourcePath)
        {
            // Simple rows get one cell per call and news rows one multi-value cell; header and
            // other row types add nothing here.
            if (RowType == RowType.SimpleRow)
            {
                AddSimpleCell(text, hiddenText, columnIndex, rowIndex);
            }
            else if (RowType == RowType.News)
            {
                AddMultiValueCell(text, columnIndex, rowIndex);
            }
        }

        private void AddImageCell(string src, string hiddenText, int columnIndex, int rowIndex, string resourcePath)
        {
            string alt = src.Replace("|", resourcePath);
            if (alt.EndsWith("."))
            {
                alt = alt.TrimEnd('.');
            }
            alt = alt + ".png";

            WBMImage image = new WBMImage(String.Format("cell{0}{1}", rowIndex, columnIndex));

            image.MetricsMode = MetricsMode.Pixels;
            image.Font = Font;
            image.Position = new PointF(Owner.TemplateRow[columnIndex].HorizontalPosition, 0);
            image.HorizontalAlignment = Owner.TemplateRow[columnIndex].HorizontalAlignment;

            // Uses the "WebPageMedium" image when that imageset is loaded; otherwise it loads
            // Default.png from resourcePath.
            if (ImagesetManager.Instance.IsImagesetPresent("WebPageMedium"))
            {
                image.Image = ImagesetManager.Instance.GetImageset("WebPageMedium").GetImage("WebPageMedium");
            }
            else
            {
                image.Image = ImagesetManager.Instance.LoadImageFromFile(resourcePath + "Default.png", resourcePath + "Default.png");
            }
            this.AddChild(image);
        }

        private void AddSimpleCell(string text, string hiddenText, int columnIndex, int rowIndex)
        {
            WBMListCell button = new WBMListCell(String.Format("cell{0}{1}", rowIndex, columnIndex));
            button.MetricsMode = MetricsMode.Pixels;
            // Only ImageCell is copied from the template column, and every other template type
            // becomes Normal. Only image cells take the template's imageset name.
            button.CellType = Owner.TemplateRow[columnIndex].CellType == CellType.ImageCell ?
                CellType.ImageCell :
                CellType.Normal;
            if (button.CellType == CellType.ImageCell)
            {
                button.ImagesetName = Owner.TemplateRow[columnIndex].ImagesetName;
            }
            button.Font = Font;
            // The link text is set before AddCell, which chooses colours from IsHyperLink.
            // HiddenText feeds IsNumeric and sorting, and Description keeps the visible text.
            button.HyperLinkText = text;
            button.HiddenText = hiddenText;
            button.Description = text;
            button.Clicked += new GuiEventHandler(button_Clicked);

            button.HorizontalPosition = Owner.TemplateRow[columnIndex].HorizontalPosition;
            button.VerticalPosition = 0;
            button.HorizontalAlignment = this.Owner.TemplateRow[columnIndex].HorizontalAlignment;

            AddCell(button);
        }

        private void AddMultiValueCell(string text, int columnIndex, int rowIndex)
        {
            // Font and Owner are set before MultiValueText because the setter reads Owner.Tokens
            // and the font's line spacing. Size is set after it, so it picks up any height the
            // layout added to the row.
            WBMListMultiValueCell button = new WBMListMultiValueCell(String.Format("multi{0}.{1}", rowIndex, columnIndex));
            button.MetricsMode = MetricsMode.Pixels;

            button.Font = Font;
            button.Owner = this;
            button.MultiValueText = text;
            button.Position = new PointF(0, 0);
            button.Size = new SizeF(Width, Height);
            button.TextFormat = HorizontalTextFormat.LeftAligned;

            button.HyperlinkClicked += new GuiEventHandler(button_Clicked);

            this.AddChild(button);
        }

        /// <summary>
        /// Splits the trimmed text into Tokens, appending to the existing list and adding each
        /// token's width to RenderedCellsWidth. Words keep a leading space and a trailing '.', and
        /// each "&lt;#...#&gt;" link becomes one token. Example: "Hi there. &lt;#a, b#&gt; ok"
        /// gives "Hi", " there.", " ", "&lt;#a, b#&gt;" and " ok".
        /// </summary>
        public void ParseText(string src)
        {
            int i = 0;
            src = src.Trim();
            string buffer = string.Empty;

            while (i < src.Length)
            {
                char c = src[i++];
                // Check for multiple word hyper link
                // A '<' at the end of the text, or one whose link is never closed by a '>', is
                // plain text.
                if (c == '<' && i < src.Length)
                {
                    char c1 = src[i++];
                    if (c1 == '#' && src.IndexOf('>', i) > i)
                    {
                        if (buffer != string.Empty)
                        {
                            // A lone "?" before a link joins the previous token so it stays with
                            // it; with no previous token it is a token of its own.
                            if (buffer == "?" && Tokens.Count > 0)
                            {
                                Tokens[Tokens.Count - 1] += "?";
                                renderedCellsWidth += (int)Font.GetTextExtent("?");
                                buffer = string.Empty;
                            }
                            else
                            {
                                Tokens.Add(buffer);
                                renderedCellsWidth += (int)Font.GetTextExtent(buffer);
                                buffer = string.Empty;
                            }
                        }

                        buffer += c;
                        buffer += c1;
                        // Copies characters up to and including the closing '>', reading ahead one
                        // place.
                        while (c != '#' && c1 != '>')
                        {
                            c = src[i++];
                            c1 = src[i];
                            buffer += c;
                        }

                        buffer += c1;
                        i++;

                        Tokens.Add(buffer);
                        renderedCellsWidth += (int)Font.GetTextExtent(buffer);
                        buffer = string.Empty;

                        continue;
                    }
                    else
                    {
                        // Steps back so the character after '<' is read again on the next pass;
                        // the '<' itself falls through and joins the word.
                        i--;
                    }
                }

                // A space or a '.' ends a word; a '.' stays on the word and the next buffer starts
                // empty, a space starts it.
                if (c == ' ' || c == '.')
                {
                    if (buffer != string.Empty)
                    {
                        Tokens.Add(buffer + (c == '.' ? "." : string.Empty));
                        renderedCellsWidth += (int)Font.GetTextExtent(Tokens[Tokens.Count - 1]);
                        buffer = string.Empty;
                        if (c == '.')
                        {
                            continue;
                        }
                    }
                }

                buffer += c;
            }

            // Text left after the last separator becomes the final token.
            if (!string.IsNullOrEmpty(buffer))
            {
                Tokens.Add(buffer);
                renderedCellsWidth += (int)Font.GetTextExtent(buffer);
            }
        }

        private void button_Clicked(object sender, GuiEventArgs e)
        {
            // With no HyperlinkClicked subscriber the click does nothing, and selection does not
            // change either.
            if (this.m_hyperlinkClicked != null)
            {
                if (parent != null)
                {
                    WBMList list = parent as WBMList;
                    if (list != null)
                    {
                        // Clicking the row that is already selected clears the selection to index
                        // -1 and no row; otherwise this row becomes selected.
                        if (list.SelectedIndex == RowIndex)
                        {
                            list.SelectedIndex = -1;
                            list.SelectedRow = null;
                        }
                        else
                        {
                            list.SelectedIndex = RowIndex;
                            list.SelectedRow = this;
                        }
                    }
                }

                // The original sender, the cell or the inner link, is passed on.
                m_hyperlinkClicked(sender, e);
            }
        }

        public new WBMListCell this[int index]
        {
            get
            {
                // Null for an index past the end, or for a child that is not a WBMListCell, such
                // as stars or a multi-value cell.
                if (index < this.children.Count)
                {
                    return children[index] as WBMListCell;
                }
                return null;
            }
        }

        public new WBMListCell this[String childName]
        {
            get
            {
                return GetChild(childName) as WBMListCell;
            }
        }

        /// <summary>
        /// Builds plain text from the tokens: links contribute their fourth comma-separated field
        /// without "#&gt;", and 'newsRead()' links are skipped.
        /// </summary>
        public string GetText()
        {
            System.Text.StringBuilder builder = new System.Text.StringBuilder();
            foreach (string token in Tokens)
            {
                if (token.StartsWith("<#"))
                {
                    // For "<#Go, 'x()', y, Label#>" the fourth field " Label#>" contributes "
                    // Label", followed by a space.
                    string[] sections = token.Split(',');
                    if (sections[1] == " 'newsRead()'")
                    {
                        continue;
                    }

                    builder.Append(sections[3].Replace("#>", string.Empty));
                }
                else
                {
                    builder.Append(token);
                }

                builder.Append(' ');
            }

            return builder.ToString();
        }
    }
}
