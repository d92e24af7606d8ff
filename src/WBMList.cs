/*
 * Shows rows as a vertically scrolling list with an optional header row, auto-number and checkbox
 * columns, header-click sorting, a yellow-highlighted selected row and capped multi-selection.
 * AddRow and PopulateRows add rows as hidden children and keep _mTotalRowsHeight, which decides
 * whether the scrollbar shows. Each draw sizes the scrollbar, hides every non-header row, and lays
 * out again those from _currentRowIndex that fit in Height. HandleScroll, subscribed to the
 * scrollbar's position changes, turns the position into _currentRowIndex. Initialize must run
 * before drawing, scrolling or key handling, as it creates the scrollbar.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Sollano.Framework.UI;
using Sollano.Framework.UI.Widgets;
using Keys = System.Windows.Forms.Keys;

namespace Sollano.WBM.Controls
{
	public class WBMList : Window
	{
		#region Private Helper classes and Methods
	    /// <summary>
	    /// Keeps the sort column and direction between header clicks.
	    /// </summary>
	    private WBMListRowComparer _mListRowComparer;
        private int mySelectedIndex = -1;
	    private WBMListRow SelectedRowNew;
	    private WBMListRow SelectedRowOld;
	    private Colour normalColor;
	    private bool NormalColorSet = false;
	    private bool _highlightSelectedRow = false;
	    /// <summary>
	    /// RowIndex of the first non-header row to lay out. In Simple lists index 0 is the header,
	    /// so rows start at 1.
	    /// </summary>
	    public int _currentRowIndex=0;
        private WBMVerticalScrollbar _mVerticalScrollbar;
        private int _mScrollBarWidth = 21;
        /// <summary>
        /// Every added row, header included. Its order is the on-screen order, and it is what
        /// sorting rearranges.
        /// </summary>
        private List<WBMListRow> _mListRows;
        private Colour _mTitleDataColour;
        private Colour _mTitleNormalColour;
        private Colour _mTitleHoverColour;
        private Colour _mTitleClickColour;
        private Colour _mRowDataColour;
        private Colour _mRowNormalColour;
        private Colour _mRowHoverColour;
        private Colour _mRowClickColour;
        private bool _mImageVisible = false;
        private bool _mLineVisible = false;
	    private bool _mAutoNumber = false;
        public List<WBMListRow> SelectedRows = new List<WBMListRow>();
        private bool _mMultiselect = false;
	    /// <summary>
	    /// Cells of header rows. Simple rows align their auto-number and checkbox cells to these X
	    /// positions.
	    /// </summary>
	    private List<WBMListCell> _mTemplateRow;
	    private ListType _mListType;
	    /// <summary>
	    /// Sum of row heights. It is also the Y at which PopulateRows places the next row.
	    /// </summary>
	    private int _mTotalRowsHeight;
	    /// <summary>
	    /// Set by UpdateRowPositions to the first row it lays out, or by SetCurrentRowIndex. Its
	    /// height is the scroll step.
	    /// </summary>
	    private WBMListRow _lastRenderedRow;
        /// <summary>
        /// 0 means no cap on multi-selection.
        /// </summary>
        private int _mMaxSelectedRows = 0;
	    private int _mColToSearchIn = 0;
        private string _mSearchString;
        private int _mActiveIndex; // used for search to see if we need to auto select item

	    /// <summary>
	    /// The scrollbar is created by Initialize, not here.
	    /// </summary>
	    public WBMList(string name) : base("__wbm__/FullWindow", name)
	    {
	        _mListRows = new List<WBMListRow>();
            _mTemplateRow = new List<WBMListCell>();
            _mScrollBarWidth = 21;
            _mListRowComparer = new WBMListRowComparer();
	    }
        /// <summary>
        /// Set from outside the list and by a row's click, which toggles it; -1 is no row.
        /// </summary>
        public int SelectedIndex // What item is selected by USER INPUT on Blackberry (updated by WBM.Scene on Blackberry side)
        {
            get { return mySelectedIndex; }
            set { mySelectedIndex = value; }
        }

        public int ColToSearchIn
        {
            get { return _mColToSearchIn; }
            set { _mColToSearchIn = value; }
        }
        
        public string SearchString
        {
            get { return _mSearchString; }
            set { _mSearchString = value; }
        }
        
        public int ActiveIndex
        {
            get { return _mActiveIndex; }
            set { _mActiveIndex = value; }
        }

        private bool _mDrawOverlay;

        public bool DrawOverlay
        {
            get { return _mDrawOverlay; }
            set { _mDrawOverlay = value; }
        }

        /// <summary>
        /// The value is always stored; recolouring happens only when HighlightSelectedRow is on.
        /// </summary>
        public WBMListRow SelectedRow // What item is selected PROGRAMMATICALLY
        {
            get { return SelectedRowNew; }
            set
            {
                // The previous row is kept so its text colour can be restored below.
                SelectedRowOld = SelectedRowNew;
                SelectedRowNew = value;

                if (HighlightSelectedRow)
                {
                    // Captures the text colour of the first cell found, once only, so
                    // unhighlighted rows can be restored later. The loop bound is the list's
                    // ChildCount, not the row's. A null value clears the selection and captures
                    // nothing.
                    if (!NormalColorSet && value != null)    // We want to get normal color of some cell, because we dont know original value of normal color on cell
                    {
                        for (int i = 0; i < ChildCount; ++i)
                        {
                            var cel = value.GetChild(i) as WBMListCell;
                            if (cel != null) // looking for WBMListCell
                            {
                                normalColor = cel.NormalTextColor; // super hack - first BaseButton is WBMListCell
                                NormalColorSet = true;
                                break;
                            }
                        }
                    }

                    // A null new value takes the else branch, which only restores the old row.
                    if (_highlightSelectedRow && SelectedRowNew != null)
                    {
                        if (SelectedRowOld != null) // back old row to normalColor
                        {
                            for (int i = 0; i < SelectedRowOld.ChildCount; ++i)
                            {
                                Window child = SelectedRowOld.GetChildAtIndex(i);
                                {
                                    // Restores the old row from the new row's cell at the same
                                    // index; where the new row has no cell there, from the saved
                                    // normal colour.
                                    if (child as WBMListCell != null) // looking for WBMListCell
                                    {
                                        (child as WBMListCell).NormalTextColor = SelectedRowNew[i] != null ? SelectedRowNew[i].NormalTextColor : normalColor;
                                    }
                                }
                            }
                        }
                        for (int i = 0; i < SelectedRowNew.ChildCount; ++i) // paint whole row to yellow
                        {
                            Window child = SelectedRowNew.GetChildAtIndex(i);
                            if (child as WBMListCell != null) // looking for WBMListCell
                            {
                                (child as WBMListCell).NormalTextColor = new Colour(Color.Yellow.ToArgb());
                            }
                        }
                    }
                    else
                    {
                        if (SelectedRowOld != null) // back old row to normalColor
                        {
                            for (int i = 0; i < SelectedRowOld.ChildCount; ++i)
                            {
                                Window child = SelectedRowOld.GetChildAtIndex(i);
                                {
                                    if (child as WBMListCell != null) // looking for WBMListCell
                                    {
                                        (child as WBMListCell).NormalTextColor = normalColor;
                                    }
                                }
                            }
                        }
                    }
                }

            }
        }

        public bool HighlightSelectedRow
        {
            get { return _highlightSelectedRow; }
            set { _highlightSelectedRow = value; }
        }

        /// <summary>
        /// The scrollbar is sized from Width and Height as they are now and placed on the right
        /// edge. It is wired to HandleScroll so any position change lays out the rows again.
        /// </summary>
        public override void Initialize()
		{
			base.Initialize();
			_mVerticalScrollbar = CreateVerticalScrollbar();
            _mVerticalScrollbar.ScrollPositionChanged += new WindowEventHandler(HandleScroll);
			AddChild(_mVerticalScrollbar);
		}
        
        /// <summary>
        /// Counts how many steps remain below the scroll position and subtracts them from the row
        /// count. Example: 20 rows of 24 px with a header, DocumentSize 480 and StepSize 24.
        /// Position 0 leaves 20 steps, giving index 20 - 20 + 1 = 1; position 96 leaves 16, giving
        /// index 5.
        /// </summary>
        void HandleScroll(object sender, WindowEventArgs e)
        {
            var docSize = _mVerticalScrollbar.DocumentSize;
            var scrollPos = _mVerticalScrollbar.ScrollPosition;
            float rowsToEnd = (docSize - scrollPos) / _mVerticalScrollbar.StepSize;
            _currentRowIndex = (ListType == ListType.Simple) ? (ListRows.Count - (int)rowsToEnd + 1) : (ListRows.Count - (int)rowsToEnd);
	        RenderRowsThatFitToView();
        }

	    private void ResetCurrentRowIndex()
	    {
            _currentRowIndex = (ListType == ListType.Simple) ? 1 : 0; // Reseting list. If list changing to SimpleType we have to start from 1.
	    }

		private WBMVerticalScrollbar CreateVerticalScrollbar()
		{
		    var scrollbar = new WBMVerticalScrollbar("__wbm__/VScrollbar");
			scrollbar.MetricsMode = MetricsMode.Pixels;
		    scrollbar.Size = new SizeF(_mScrollBarWidth, Height);
			scrollbar.Position = new PointF(Width - _mScrollBarWidth, 0);
		    scrollbar.Initialize();
			return scrollbar;
		}
        
	    /// <summary>
	    /// PageSize is the render area minus one reference row, and StepSize is that row's height:
	    /// an area of 240 with 24 px rows gives page 216 and step 24. Before any row is laid out,
	    /// the step is DocumentSize / PageSize, at least 1.
	    /// </summary>
	    private void UpdateScrollbar()
		{
			if (ScrollBarVisible) 
			{
				_mVerticalScrollbar.Show();
			}
			else
			{
				_mVerticalScrollbar.Hide();
			}

            Rect renderArea = ListRenderArea;

            _mVerticalScrollbar.DocumentSize = TotalRowsHeight;
		    _mVerticalScrollbar.PageSize = _lastRenderedRow != null ? renderArea.Height - _lastRenderedRow.Height : renderArea.Height;
            _mVerticalScrollbar.StepSize = (_lastRenderedRow != null) ? _lastRenderedRow.Height :  Math.Max(1, (int)(_mVerticalScrollbar.DocumentSize / _mVerticalScrollbar.PageSize));
		    _mVerticalScrollbar.ScrollPosition = _mVerticalScrollbar.ScrollPosition;
		}

		/// <summary>
		/// Rect, narrowed on the right by the scrollbar width while the scrollbar shows.
		/// </summary>
		public Rect ListRenderArea
		{
			get
			{
				Rect r = Rect;
				if (ScrollBarVisible)
				{
					r.Right -= _mScrollBarWidth;
                }
	            return r;
			}
		}
		
		/// <summary>
		/// Layout runs on every draw, after the scrollbar has been resized for the current rows.
		/// </summary>
		protected override void DrawSelf(float z)
		{
		    if (DrawOverlay)
		    {
                Helper.DrawRoundedRect(InnerRect, false, Helper.ListAlpha, z);
            }

            UpdateScrollbar();
            RenderRowsThatFitToView();
		}

	    /// <summary>
	    /// Non-header rows are hidden first so that rows scrolled out of view stay hidden, and
	    /// UpdateRowPositions shows the ones in view. A Simple list expects a child named
	    /// __HEADER__, which is the name CreateHeader gives.
	    /// </summary>
	    private void RenderRowsThatFitToView()
	    {
            foreach (WBMListRow row in ListRows)
	        {
	            if (row.RowType != RowType.Header)
	            {
	                row.Hide();
	            }
	        }

            if (ListType == ListType.Simple) children["__HEADER__"].Show();

            UpdateRowPositions();
	    }

        /// <summary>
        /// Only builds the row. The caller adds it with AddRow, and adding it first gives it
        /// RowIndex 0.
        /// </summary>
        public WBMListRow CreateHeader()
        {
            var row = new WBMListRow("__HEADER__");
            row.MetricsMode = MetricsMode.Pixels;
            row.Font = Font;

            row.RowType = RowType.Header;
            row.Size = new SizeF((int)Width, RowHeight);
            row.Position = new PointF(0, 0);
            return row;
        }

	    /// <summary>
	    /// Rebuilds the total from scratch, replacing the running sum that AddRow keeps.
	    /// </summary>
	    public void RecomputeTotalRowsHeight()
	    {
	        _mTotalRowsHeight = 0;
            foreach (var row in ListRows)
            {
	            _mTotalRowsHeight += (int) row.Height;
            }
	    }

	    /// <summary>
	    /// The row is narrowed by the scrollbar width, gets a RowIndex equal to the number of rows
	    /// before it, and stays hidden until the next layout. Its height joins the total, so
	    /// ScrollBarVisible and LastRenderedY follow it.
	    /// </summary>
	    public void AddRow(WBMListRow row)
		{
            row.Size = new SizeF((int)(row.Width - _mScrollBarWidth), (int)row.Height);
			AddChild(row);
            row.RowIndex = ListRows.Count;
            _mListRows.Add(row);
			row.Hide();
            _mTotalRowsHeight += (int)row.Height;
            if (AutoNumber)
            {
                WBMListCell cell = new WBMListCell("__AUTONUMBER__");
                cell.MetricsMode = MetricsMode.Pixels;
                cell.CellType = CellType.AutoNumber;
                if (row.RowType == RowType.Header)
                {
                    cell.HyperLinkText = string.Empty;
                    cell.Description = string.Empty;
                }
                else
                {
                    cell.HyperLinkText = Convert.ToString(row.RowIndex);
                    cell.Description = Convert.ToString(row.RowIndex);
                }

                cell.HorizontalAlignment = HorizontalAlignment.Right;
                // Simple rows align to TemplateRow[0], which is the header's own auto-number cell
                // when AddRow gave the header one first. Other rows use the width of the text
                // _000000_.
                cell.HorizontalPosition = row.RowType == RowType.SimpleRow && TemplateRow.Count > 0 ? TemplateRow[0].X : (int)Font.GetTextExtent("_000000_");

                cell.HorizontalAlignment = HorizontalAlignment.Right;
                row.AddCell(cell);

                AddTemplateCell(row, cell);
            }
            if (MultiselectList)
            {
                var cell = new WBMListCell("__CHECKBOX__");
                cell.MetricsMode = MetricsMode.Pixels;
                cell.CellType = CellType.CheckBox;
                cell.Description = string.Empty;
                cell.Size = new SizeF(row.Font.LineSpacing, row.Font.LineSpacing);

                if (row.RowType == RowType.SimpleRow && TemplateRow.Count > 0)
                {
                    // Template index 1 skips the header's auto-number cell when there is one.
                    cell.HorizontalPosition = TemplateRow[AutoNumber ? 1 : 0].X;
                }
                else if (AutoNumber) cell.HorizontalPosition = row[0].PixelRect.Right;
                cell.HorizontalAlignment = HorizontalAlignment.Left;
                row.AddCell(cell);
                AddTemplateCell(row, cell);
            }
            if (row.RowType == RowType.Header)
            {
                // Only header rows sort, and only a WBMListCell sender is used, by its Index.
                row.HeaderClicked += delegate(Object sender, GuiEventArgs e)
                {
                    var senderAsWbmListCell = sender as WBMListCell;
                    if (senderAsWbmListCell != null)
                    {
                        OnColumnClick(senderAsWbmListCell.Index);
                    }
                };
            }
            row.TextChanged += delegate(Object sender, WindowEventArgs e)
            {
                OnTextChanged(e);
            };
		}

	    /// <summary>
	    /// Clicking the same column again flips the direction, while a new column keeps the current
	    /// direction. Sorting starts at index 1 so the header at index 0 stays first. RowIndex is
	    /// then renumbered to the new order so layout follows it.
	    /// </summary>
	    private void OnColumnClick(int columnIndex)
	    {
	        if (_mListRowComparer.ColumnIndex == columnIndex)
	        {
	            _mListRowComparer.Order = _mListRowComparer.Order == SortOrder.Ascending ? SortOrder.Descending : SortOrder.Ascending;
	        }
	        else
	        {
	            _mListRowComparer.ColumnIndex = columnIndex;
	        }
	        ListRows.Sort(1, ListRows.Count - 1, _mListRowComparer);

	        UpdateRowIndexes();
	    }

        private void UpdateRowIndexes()
        {
            for (int i = 1; i <= (ListRows.Count - 1); i++)
            {
                ListRows[i].RowIndex = i;
            }
        }

	    /// <summary>
	    /// ListRows[rowIndex] throws for an index outside the list. A row further down than one
	    /// page is scrolled to the middle of the page: Y 480 with PageSize 216 gives position 480 -
	    /// 108 = 372. Otherwise the position is the row's Y.
	    /// </summary>
	    public void SetCurrentRowIndex(int rowIndex)
        {
            _lastRenderedRow = ListRows[rowIndex];
            UpdateScrollbar();
            if (_lastRenderedRow.Y - _mVerticalScrollbar.PageSize > 0)
            {
                _mVerticalScrollbar.ScrollPosition = _lastRenderedRow.Y - (_mVerticalScrollbar.PageSize / 2);
            }
            else
            {
                _mVerticalScrollbar.ScrollPosition = _lastRenderedRow.Y;
            }
        }

		/// <summary>
		/// Header rows only push y down. Other rows from _currentRowIndex are stacked while their
		/// bottom stays above Height. Example: Height 240, a 24 px header and 24 px rows place rows
		/// at y 24, 48 ... 192, eight in all, as the next would end at 240.
		/// </summary>
		private void UpdateRowPositions()
		{
			float y = 0;
            bool rowIsFocused = false;
            foreach (WBMListRow item in ListRows)
            {
                if (item.RowType == RowType.Header) y += item.Height;
                else if (y + item.Height < Height && item.RowIndex >= _currentRowIndex)
                {
                    item.Position = new PointF(item.X, y);
                    y += item.Height;
                    item.Visible = true;
                    if (!rowIsFocused)
                    {
                        _lastRenderedRow = item;
                        rowIsFocused = true;
                    }
                }
            }
		}

        /// <summary>
        /// Only header cells are kept as templates; cells of other rows are ignored.
        /// </summary>
        public void AddTemplateCell(WBMListRow row, WBMListCell cell)
        {
            if (row.RowType == RowType.Header)
            {
                _mTemplateRow.Add(cell);
            }
        }

		#endregion

        /// <summary>
        /// Each notch moves one StepSize, and wheel down moves forward. The event is marked handled
        /// even without a scrollbar.
        /// </summary>
        protected override void OnMouseWheel(MouseEventArgs e)
        {
            base.OnMouseWheel(e);
            if (ScrollBarVisible)
            {
                if (e.WheelDelta < 0)
                {
                    _mVerticalScrollbar.ScrollPosition = _mVerticalScrollbar.ScrollPosition + _mVerticalScrollbar.StepSize;
                }
                else
                {
                    _mVerticalScrollbar.ScrollPosition = _mVerticalScrollbar.ScrollPosition - _mVerticalScrollbar.StepSize;
                }
            }

            e.Handled = true;
        }

		/// <summary>
		/// Arrows move one step, Page keys move one page, Home goes to the top and End to the last
		/// page, while Left and Right do nothing. No bounds are applied here.
		/// </summary>
		protected override void OnKeyDown(KeyEventArgs e)
		{
			base.OnKeyDown(e);
			switch (e.KeyCode)
			{
				case Keys.Down:
					_mVerticalScrollbar.ScrollPosition += _mVerticalScrollbar.StepSize;
					break;
                case Keys.Up:
					_mVerticalScrollbar.ScrollPosition -= _mVerticalScrollbar.StepSize;
					break;
                case Keys.PageDown:
					_mVerticalScrollbar.ScrollPosition += _mVerticalScrollbar.PageSize;
					break;
                case Keys.PageUp:
					_mVerticalScrollbar.ScrollPosition -= _mVerticalScrollbar.PageSize;
					break;
                case Keys.Home:
					_mVerticalScrollbar.ScrollPosition = 0;
					break;
                case Keys.End:
					_mVerticalScrollbar.ScrollPosition = _mVerticalScrollbar.DocumentSize - _mVerticalScrollbar.PageSize;
					break;
                case Keys.Left:
                case Keys.Right:
					break;
			}			
		}

        /// <summary>
        /// Each string is one row. A Simple row holds two parts split by ^, each losing its first
        /// character: the cell texts split by |, and matching attributes split by |, so the part
        /// after ^ is required. News rows pass the whole first part to ParseText and have no
        /// attributes. Example: Xa|b^Yd1|d2 gives cells a and b with attributes d1 and d2.
        /// </summary>
        public void PopulateRows(string[] rows)
        {
            int rowNumber = 0;
            foreach (var rowRaw in rows)
            {
                WBMListRow row = new WBMListRow(String.Format("__ROW__{0}", rowNumber));
                row.MetricsMode = MetricsMode.Pixels;
                row.Font = Font;
                row.RowType = (ListType == ListType.Simple) ? RowType.SimpleRow : RowType.News;
                string[] extractedRows = rowRaw.Split('^');

                List<string> returnedRows = new List<string>();
                List<string> returnedAttributes = new List<string>();

                string cellsText = String.Empty;
                if (row.RowType != RowType.News)
                {
                    cellsText = extractedRows[0].Remove(0, 1);
                    returnedRows.AddRange(cellsText.Split('|')); // main text in cell
                    returnedAttributes.AddRange(extractedRows[1].Remove(0, 1).Split('|')); // attributes for cell, contains description and title
                }
                else
                {
                    cellsText = extractedRows[0];
                    row.ParseText(cellsText);
                    returnedRows.AddRange(cellsText.Split('|')); // main text in cell

                }
                if (row.CanGrow)
                {
                    // A growing row's line count is its rendered cell width divided by the list
                    // width, plus one. Its height is that many RowHeights.
                    row.Lines = (row.RenderedCellsWidth / (int) Width) + 1;
                    row.Size = new SizeF((int) Width, (row.Lines*RowHeight));
                }
                else
                {
                    row.Size = new SizeF((int) Width, RowHeight);
                }
                // Rows stack at the running total height, which AddRow then grows by this row's
                // height.
                row.Position = new Point(0, this.LastRenderedY);
                AddRow(row);
                //checking text for highligh
                if (ColToSearchIn > 0 && returnedRows.Count >= ColToSearchIn && returnedRows[ColToSearchIn - 1].Equals(SearchString))  // we should compare this row as row to become active
                {
                    ActiveIndex = row.RowIndex - 1;
                }
                // Text cells start after the cells AddRow inserted: 2 with auto-number and
                // checkbox, 1 with either, 0 with neither.
                int cellIndex = AutoNumber ? MultiselectList ? 2 : 1 : MultiselectList ? 1 : 0;
                for (int i = 0; i < returnedRows.Count; i++)
                {
                    // Cells beyond the attribute count get an empty attribute.
                    if (returnedAttributes.Count > 0 && i < returnedAttributes.Count) // is this row one without attributes?
                    {
                        row.AddCell(Convert.ToString(returnedRows[i]), Convert.ToString(returnedAttributes[i]), cellIndex, rowNumber, String.Empty);
                    }
                    else
                    {
                        row.AddCell(Convert.ToString(returnedRows[i]), string.Empty, cellIndex, rowNumber, String.Empty);
                    }
                    cellIndex++;
                }
                rowNumber++;
            }
            RecomputeTotalRowsHeight();
        }


        #region Public interface
        //---------------------------------------------------------------------
		
        public Colour TitleDataColor
        {
            get { return _mTitleDataColour; }
            set { _mTitleDataColour = value; }
        }
        public Colour TitleNormalColor
        {
            get { return _mTitleNormalColour; }
            set { _mTitleNormalColour = value; }
        }

        public Colour TitleHoverColor
        {
            get { return _mTitleHoverColour; }
            set { _mTitleHoverColour = value; }
        }
        public Colour TitleClickColor
        {
            get { return _mTitleClickColour; }
            set { _mTitleClickColour = value; }
        }
        public Colour RowDataColor
        {
            get { return _mRowDataColour; }
            set { _mRowDataColour = value; }
        }
        public Colour RowNormalColor
        {
            get { return _mRowNormalColour; }
            set { _mRowNormalColour = value; }
        }

        public Colour RowHoverColor
        {
            get { return _mRowHoverColour; }
            set { _mRowHoverColour = value; }
        }
        public Colour RowClickColor
        {
            get { return _mRowClickColour; }
            set { _mRowClickColour = value; }
        }

        public bool MultiselectList
        {
            get { return _mMultiselect; }
            set { _mMultiselect = value; }
        }

        public int MaxSelectedRows
        {
            get { return _mMaxSelectedRows; }
            set { _mMaxSelectedRows = value; }
        }

        public bool ImageVisible
        {
            get { return _mImageVisible; }
            set { _mImageVisible = value; }
        }
        public bool LineVisible
        {
            get { return _mLineVisible; }
            set { _mLineVisible = value; }
        }

        public bool AutoNumber
        {
            get { return _mAutoNumber; }
            set { _mAutoNumber = value; }
        }
        public int LastRenderedY
        {
            get { return _mTotalRowsHeight; }
        }

        /// <summary>
        /// Walks cumulative row heights from the list top, ignoring scroll, and returns the row
        /// whose span holds point.Y. Example: with 24 px rows, Y 30 reaches 48 &gt; 30 at i = 2,
        /// giving row 1, and Y exactly 24 also gives row 1. A point above the top gives row 0.
        /// </summary>
        protected WBMListRow GetItemAtPoint(PointF point)
        {
            int _curY = 0;
            for(int i = 0; i < ListRows.Count; i++)
            {
                if (_curY > point.Y)
                {
                    if(i>0 && ListRows[i-1] != null)
                        return ListRows[i-1];
                    return ListRows[i];
                }
                _curY += (int)ListRows[i].Height;
            }
            // A point above the list's bottom edge lies in the last row.
            return _curY > point.Y && ListRows.Count > 0 ? ListRows[ListRows.Count - 1] : null;
        }

        public bool IsRowSelected(WBMListRow row)
        {
            if (SelectedRows == null)
                return false;
            return SelectedRows.Contains(row);
        }
        public void UnselectRow(WBMListRow row)
        {
            if (MultiselectList && SelectedRows.Contains(row))
            {
                SelectedRows.Remove(row);
            }
        }

        /// <summary>
        /// Works only in multi-select mode, and a row already selected is ignored. At the cap the
        /// oldest selection goes first: with cap 2 and A and B selected, selecting C leaves B and
        /// C.
        /// </summary>
        public void SelectRow(WBMListRow row)
        {
            if (MultiselectList && !SelectedRows.Contains(row))
            {
                if (MaxSelectedRows > 0 && SelectedRows.Count == MaxSelectedRows && SelectedRows[0] != null)
                {
                    UnselectRow(SelectedRows[0]);
                }
                SelectedRows.Add(row);
            }
        }

        public List<WBMListCell> TemplateRow
        {
            get { return _mTemplateRow; }
        }

        /// <summary>
        /// The index counts the header's auto-number and checkbox cells when present. An index
        /// outside the list throws.
        /// </summary>
        public string TemplateRowColumnName(int index)
        {
            return TemplateRow[index].Text;
        }

        /// <summary>
        /// Changing the type restarts the view from its first row.
        /// </summary>
        public ListType ListType
        {
            get { return _mListType; }
            set
            {
                _mListType = value;
                ResetCurrentRowIndex();
            }
        }

        /// <summary>
        /// Assigning here only stores the scrollbar. HandleScroll stays wired to the one made in
        /// Initialize.
        /// </summary>
        public WBMVerticalScrollbar VerticalScrollbar
        {
            get { return _mVerticalScrollbar; }
            set { _mVerticalScrollbar = value; }
        }

        public int ScrollBarWidth
        {
            get { return _mScrollBarWidth; }
            set { _mScrollBarWidth = value; }
        }

        /// <summary>
        /// True when the rows fill or exceed the height, so equal heights already show the
        /// scrollbar.
        /// </summary>
        public bool ScrollBarVisible
        {
            get
            {
                if (Height <= _mTotalRowsHeight) return true;
                return false;
            }
        }

        public List<WBMListRow> ListRows
        {
            get { return _mListRows; }
            set
            {
                _mListRows = value;
            }
        }

        /// <summary>
        /// Null for an index at or past the end. A negative index throws from List.
        /// </summary>
        public WBMListRow this[int index]
        {
            get
            {
                if (index < ListRows.Count) return ListRows[index]; return null;
            }
        }

        public int TotalRowsHeight
        {
            get { return _mTotalRowsHeight; }
        }

        /// <summary>
        /// Fixed at 24 px: the height of headers and non-growing rows, and of one line of a growing
        /// row.
        /// </summary>
        public int RowHeight
        {
            get { return 24; }
        }

        #endregion
    }
}
