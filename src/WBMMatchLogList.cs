/*
 * Shows a scrolling log of match comments in three columns, each entry holding a period number, a
 * time and a comment. AddColumn records column positions and draws optional headers.
 * AddTemplateRows creates one fixed set of three cells per visible row, which are reused rather
 * than given to entries. Each draw copies the entries ending at topMostVisIndex into those cells
 * and refreshes the scrollbar, while the wheel and the scrollbar move that end index. The entry
 * list can be written to and read back from a binary stream.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Sollano.Framework.UI;
using System.Drawing;

namespace Sollano.WBM.Controls
{
    public class WBMMatchLogList : Window
    {
        #region Fields

        private WBMVerticalScrollbar vertScroll;
        private List<LabelEntry> logRows = new List<LabelEntry>();
        private List<AlignedCaption> columns = new List<AlignedCaption>();
        /// <summary>
        /// One trio of cells per displayable row, reused for whatever entries are in view; index 0
        /// is the top row.
        /// </summary>
        private List<HyperLinkTrio> oldRows = new List<HyperLinkTrio>();

        private float headerVertOffset = 75.0f;
        private int scrollbarWidth;
        /// <summary>
        /// Exclusive end index into logRows of the entries shown: the view holds the entries just
        /// before it, so a value equal to logRows.Count shows the newest ones.
        /// </summary>
        private int topMostVisIndex;
        private bool displayHeader;
        private float rowHeight;
                                        
        #endregion
        
        #region Properties

        /// <summary>get/set(don't) displayed the column names</summary>
        public bool DisplayHeader
        {
            get { return displayHeader; }
            set { displayHeader = value; }
        }
        
        public float RowHeight
        {
            get { return rowHeight; }
            set { rowHeight = value; }
        }
        
        #endregion
        
        #region Construction and Destruction

        public WBMMatchLogList(string name)
            : base(ResourceStrings2.LoadString(-1332385912), name)
        {

        }        

        #endregion

        #region Helpers

        private float VisibleHeight()
        {
            return (Height - headerVertOffset);
        }

        private bool ScrollbarNeeded()
        {
            if (VisibleHeight() < logRows.Count * RowHeight)
                return true;

            return false;
        }

        private float ScrollDocSize()
        {
            return (logRows.Count * RowHeight);
        }

        /// <summary>
        /// Counts whole rows only: with Height 315 the visible height is 240, and a RowHeight of 18
        /// gives 240 / 18 = 13.33, truncated to 13.
        /// </summary>
        private int NumRowsDisplayable()
        {
            return ((int)(VisibleHeight() / RowHeight));
        }

        #endregion
          
        #region Log Methodes

        public override void Initialize()
        {
            base.Initialize();

            DisplayHeader = true;
            RowHeight = base.Font.LineSpacing;

            scrollbarWidth = 21;

            vertScroll = new WBMVerticalScrollbar(ResourceStrings2.LoadString(-1332389525));
            vertScroll.MetricsMode = MetricsMode.Absolute;
            vertScroll.Size = new SizeF(scrollbarWidth, VisibleHeight());
            vertScroll.Position = new PointF((int)(this.Width - 1.5f * scrollbarWidth), 0.0f);
            vertScroll.AutoScroll = true;
            vertScroll.Initialize();
            vertScroll.Hide();

            vertScroll.ScrollPositionChanged += (sender, args) =>
            {
                // Turns the scroll position into the end index: 15 rows of 20 give a document of
                // 300, so position 60 gives (300 - 60) / 20 = 12 and shows entries 0 to 11, while
                // position 0 gives 15 and shows the newest.
                topMostVisIndex = (int)((vertScroll.DocumentSize - vertScroll.ScrollPosition) / vertScroll.StepSize);
            };

            base.AddChild(vertScroll);
        }

        /// <summary>
        /// Needs at least three columns, since it reads columns[0] to columns[2], and ClearLog
        /// removes cells by the same row-numbered CellCol names. Rows start one row height down,
        /// leaving the top to the headers that AddColumn places at 0.
        /// </summary>
        public void AddTemplateRows()
        {
            for (int rowCnt = 1; rowCnt <= NumRowsDisplayable(); ++rowCnt)
            {
                WBMHyperLink w1 = new WBMHyperLink(rowCnt + "CellCol1");
                w1.MetricsMode = MetricsMode.Absolute;
                w1.Font = this.Font;
                w1.HyperLinkText = string.Empty;
                w1.HorizontalPosition = columns[0].Spacing;
                w1.NormalTextColor = new Colour(0.0f, 0.0f, 0.0f);
                w1.VerticalPosition = rowCnt * RowHeight;
                w1.HorizontalAlignment = columns[0].Alignment;
                AddChild(w1);

                WBMHyperLink w2 = new WBMHyperLink(rowCnt + "CellCol2");
                w2.MetricsMode = MetricsMode.Absolute;
                w2.Font = this.Font;
                w2.HyperLinkText = string.Empty;
                w2.HorizontalPosition = columns[1].Spacing;
                w2.NormalTextColor = new Colour(0.0f, 0.0f, 0.0f);
                w2.VerticalPosition = rowCnt * RowHeight;
                w2.HorizontalAlignment = columns[1].Alignment;
                AddChild(w2);

                WBMHyperLink w3 = new WBMHyperLink(rowCnt + "CellCol3");
                w3.MetricsMode = MetricsMode.Absolute;
                w3.Font = this.Font;
                w3.NormalTextColor = new Colour(0.0f, 0.0f, 0.0f);
                w3.HyperLinkText = string.Empty;
                w3.HorizontalPosition = columns[2].Spacing;
                w3.VerticalPosition = rowCnt * RowHeight;
                w3.HorizontalAlignment = columns[2].Alignment;
                AddChild(w3);
                
                var row = new HyperLinkTrio();
                row.FirstLink = w1;
                row.FirstLink.NormalTextColor = Colour.WhiteColour;
                row.SecondLink = w2;
                row.SecondLink.NormalTextColor = Colour.WhiteColour;
                row.ThirdLink = w3;
                row.ThirdLink.NormalTextColor = Colour.WhiteColour;
                oldRows.Add(row);
            }
        }

        /// <summary>
        /// Columns must be added before AddTemplateRows, which copies their position and alignment;
        /// a header is only created while DisplayHeader is true, which Initialize sets.
        /// </summary>
        public void AddColumn(float horizontalPosition, HorizontalAlignment horizontalAlignment, string columnName)
        {
            var column = new AlignedCaption();
            column.Alignment = horizontalAlignment;
            column.Spacing = horizontalPosition;

            if (DisplayHeader)
            {
                WBMHyperLink w = new WBMHyperLink(Name + "ColumnHeader" + columnName);
                w.MetricsMode = MetricsMode.Absolute;
                w.Font = Font;
                w.HyperLinkText = columnName;
                w.NormalTextColor = Helper.ColourFromOle(0xFF0000);
                w.HorizontalPosition = column.Spacing;
                w.VerticalPosition = 0.0f;
                w.HorizontalAlignment = column.Alignment;
                AddChild(w);
            }

            columns.Add(column);
        }

        /// <summary>
        /// Entries are dropped while no column exists. Each accepted entry moves the end index
        /// forward by one, so the view follows new entries.
        /// </summary>
        public void AddComment(int period, string time, string comment)
        {
            if (columns != null && columns.Count > 0)
            {
                LabelEntry row = new LabelEntry();
                row.Id = period;
                row.Name = time;
                row.Value = comment;
                logRows.Add(row);
                topMostVisIndex++;
            }
        }

        /// <summary>
        /// Removal relies on NumRowsDisplayable still giving the count that AddTemplateRows used.
        /// UpdateLogItems leaves captions untouched on an empty log, so rebuilding the cells is
        /// what blanks them.
        /// </summary>
        public void ClearLog()
        {
            logRows.Clear();
            topMostVisIndex = 0;
            for (int cnt = 1; cnt <= NumRowsDisplayable(); ++cnt)
            {
                TryRemoveChild(cnt + "CellCol1");
                TryRemoveChild(cnt + "CellCol2");
                TryRemoveChild(cnt + "CellCol3");
            }
            oldRows.Clear();
            AddTemplateRows();
        }

        private void UpdateScrollbar()
        {
            if (ScrollbarNeeded())
            {
                vertScroll.Show();
            }
            else
            {
                vertScroll.Hide();
            }

            vertScroll.DocumentSize = ScrollDocSize();
            vertScroll.PageSize = VisibleHeight();
            vertScroll.StepSize = RowHeight;
            // Assigning the position to itself passes it back through the scrollbar once the new
            // document and page sizes are set.
            vertScroll.ScrollPosition = vertScroll.ScrollPosition;
        }
        
        private void UpdateLogItems()
        {
            if (logRows.Count > 0)
            {
                // Fills the cells from the top with the entries just before the end index: with an
                // end index of 15 and 12 displayable rows, entries 3 to 14 go into cells 0 to 11.
                // With fewer entries than rows, start is 0 and the lower cells keep their old
                // captions.
                int start = topMostVisIndex - NumRowsDisplayable();
                if (start < 0)
                    start = 0;

                int oldRow = 0;
                for (int logRow = start; logRow < topMostVisIndex; ++logRow)
                {
                    HyperLinkTrio orw = oldRows[oldRow];
                    LabelEntry lrw = logRows[logRow];

                    orw.FirstLink.ChangeCaption(lrw.Id.ToString());
                    orw.SecondLink.ChangeCaption(lrw.Name);
                    orw.ThirdLink.ChangeCaption(lrw.Value);
                    oldRow++;
                }
            }
        }

        #endregion

        #region Eventhandler

        protected override void OnMouseWheel(MouseEventArgs e)
        {
            base.OnMouseWheel(e);

            // Wheel down (negative delta) lowers the scroll position by one step, which raises the
            // end index and shows later entries; the event is marked handled either way.
            if (ScrollbarNeeded())
            {
                if (e.WheelDelta < 0)				
                {
                    vertScroll.ScrollPosition -= vertScroll.StepSize;
                }
                else 
                {
                    vertScroll.ScrollPosition += vertScroll.StepSize;
                }
            }

            e.Handled = true;
        }

        #endregion

        #region Serialization

        /// <summary>
        /// Layout: an Int32 count, then for each entry its Int32 period followed by time and
        /// comment as length-prefixed strings; BinaryWriter throws if either string is null.
        /// </summary>
        public void SaveLogList(BinaryWriter bw)
        {
            bw.Write(logRows.Count);
            foreach (LabelEntry row in logRows)
            {
                bw.Write(row.Id);
                bw.Write(row.Name);
                bw.Write(row.Value);
            }
        }

        /// <summary>
        /// Reads the layout SaveLogList writes and appends to the entries already held, then points
        /// the end index at the newest entry.
        /// </summary>
        public void LoadLogList(BinaryReader br)
        {
            int count = br.ReadInt32();
            for (int cnt = 0; cnt < count; ++cnt)
            {
                LabelEntry row = new LabelEntry();
                row.Id = br.ReadInt32();
                row.Name = br.ReadString();
                row.Value = br.ReadString();
                logRows.Add(row);
            }
            topMostVisIndex = logRows.Count;
            RequestRedraw();
        }

        #endregion

        #region Draw Methode

        protected override void DrawSelf(float z)
        {
            UpdateLogItems();
            UpdateScrollbar();
        }

        #endregion
    }
}
