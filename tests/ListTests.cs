using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Sollano.Framework.UI;
using Sollano.WBM.Controls.Example;
using Sollano.WBM.Data.DB;
using Xunit;

namespace Sollano.WBM.Controls.Tests
{
	/// <summary>
	/// Lists as the game shows them: a browse form from the database with a list of ten players in
	/// columns at 120, 250 and 380 (or news rows), driven by mouse and keys; and the scrollbar.
	/// </summary>
	public class ListTests
	{
		const string Players = @"INSERT INTO Players (PlayerID, FullName, Height, Experience) VALUES
	(1, 'Ann', 1.98, 3), (2, 'Bo', 2.05, 11), (3, 'Cy', 1.91, 7), (4, 'Di', 2.11, 5), (5, 'Ed', 2.01, 9),
	(6, 'Fay', 1.88, 2), (7, 'Gus', 2.15, 10), (8, 'Hal', 1.95, 0), (9, 'Ivy', 1.85, -1), (10, 'Jo', 2.07, 6);
INSERT INTO Queries VALUES (2, 'PlayerRows', 'SELECT ''#<#3,'' || PlayerID || '',20,'' || FullName || ''#>|'' || Height || ''|''
	|| CAST(Experience AS INT) || ''^#'' || FullName || ''|'' || Height || ''|'' || CAST(Experience AS INT) FROM Players ORDER BY PlayerID', NULL);
INSERT INTO ListColumns (ListID, CAPTION, PosX) VALUES (50, 'Name', 120), (50, 'Height', 250), (50, 'Seasons', 380);
";

		/// <summary>
		/// Shows form 10 of a database made from sql on a browse screen, draws it once and gives its
		/// first list; the texts of the links clicked go to clicked.
		/// </summary>
		static WBMList ShowList(string sql, List<string> clicked = null)
		{
			Screen.Start(sql);
			WBMBrowse browse = Screen.AddBrowse();
			browse.HyperlinkClicked += delegate(object sender, GuiEventArgs e)
			{
				if (clicked != null)
				{
					clicked.Add(((WBMHyperLink)sender).Text);
				}
			};
			browse.ShowForm(10, 1, WBMMainDbGateway.FormQueries(10));
			GuiSystem.Instance.RenderGui();
			return (WBMList)browse.GetChild("List1");
		}

		/// <summary>
		/// Shows the players in a list of form 10; settings is SQL that changes the list's row.
		/// </summary>
		static WBMList ShowPlayers(string settings = "")
		{
			return ShowList(Players + "INSERT INTO Lists (FormID, ID, PosX, PosY, Width, Height, OpenFormInformation) VALUES (10, 50, 20, 130, 500, 200, 2);"
				+ settings);
		}

		/// <summary>
		/// The first cell's text of each data row drawn, top to bottom.
		/// </summary>
		static string Shown(WBMList list)
		{
			GuiSystem.Instance.RenderGui();
			return string.Join(",", list.ListRows.Where(r => r.Visible && r.RowType != RowType.Header).Select(r => r.GetChildAtIndex(0).Text));
		}

		static RenderedItem Drawn(string name, float top)
		{
			return GuiSystem.Instance.Renderer.Drawn.Single(d => d.Name == name && d.Rect.Top == top);
		}

		static void ClickAt(Rect area)
		{
			GuiSystem.Instance.InjectMousePosition((area.Left + area.Right) / 2, (area.Top + area.Bottom) / 2);
			GuiSystem.Instance.InjectMouseButtonDown(MouseButtons.Left);
			GuiSystem.Instance.InjectMouseButtonUp(MouseButtons.Left);
		}

		[Fact]
		public void TheTeamListShowsItsHeaderAndItsPlayersInTheirColumns()
		{
			List<string> clicked = new List<string>();
			WBMList list = ShowList(Players + "INSERT INTO Lists (FormID, ID, PosX, PosY, Width, Height, OpenFormInformation) VALUES (10, 50, 20, 130, 500, 300, 2);", clicked);

			List<string> texts = Screen.Texts();
			Assert.Equal(new[] { "Name", "Height", "Seasons", "Ann", "1.98", "3", "Bo", "2.05", "11" }, texts.Take(9));
			Assert.Equal(new RectangleF(140, 130, 24, 15), (RectangleF)Drawn("Name", 130).Rect);
			Assert.Equal(new[] { 140f, 270f, 400f }, new[] { "Jo", "2.07", "6" }.Select(t => Drawn(t, 370).Rect.Left));
			// All ten rows fit, so no scrollbar is drawn.
			Assert.DoesNotContain(GuiSystem.Instance.Renderer.Drawn, d => d.Name == "ScrollbarThumbTop");

			Host.Click(list[2][0]);
			Assert.Equal(new[] { "Bo" }, clicked);
		}

		[Fact]
		public void ANewsListFlowsItsWordsAndLinksAndWrapsALongRow()
		{
			List<string> clicked = new List<string>();
			WBMList list = ShowList(@"INSERT INTO Lists (FormID, ID, PosX, PosY, Width, Height, OpenFormInformation) VALUES (10, 60, 20, 130, 300, 200, 8);
INSERT INTO Queries VALUES (8, 'NewsRows', 'SELECT ''Bears beat Owls 3<4 in the <#2,2,30,cup final#> today.''
	UNION ALL SELECT ''Lions sign <#3,4,20,Di Park#>.'' UNION ALL SELECT ''Owls lose again and again and again and again and again and again.''
	UNION ALL SELECT ''<#2,5,40,Hawks#> win<#NewLine, announcement> Cubs lose <#4,1,2,Elks''', NULL);", clicked);

			List<string> texts = Screen.Texts();
			Assert.Equal(new[] { "Bears", " beat", " Owls", " 3<4", " in", " the", " ", "cup final", " today." }, texts.Take(9));
			Assert.Equal(WBMConstants.LinkColor.ToArgb(), Drawn("cup final", 130).Colours.TopLeft.ToArgb());
			// The first row is two lines high (its width counts the link's markup); the third row's
			// words wrap to the row's left edge.
			Assert.Equal(20f, Drawn("Owls", 202).Rect.Left);
			Assert.Equal(20f, Drawn("and", 217).Rect.Left);
			Assert.Equal(48f, list[2].Height);
			// A piece after the line's end and an unclosed link.
			Assert.Equal(20f, Drawn("Cubs", 265).Rect.Left);
			Assert.Equal(new[] { "Hawks", " win", "Cubs", " lose", " <#4,1,2,Elks" }, texts.Skip(texts.IndexOf("Hawks")));
			// A row without cells yet is drawn as its line alone.
			list.AddRow(new WBMListRow("Empty"));
			Screen.Texts();

			// A click on the first row selects it.
			Host.Click(list[0].GetChildAtIndex(0).GetChildAtIndex(7));
			Assert.Same(list[0], list.SelectedRow);
			Host.Click(list[1].GetChildAtIndex(0).GetChildAtIndex(3));
			Assert.Equal(new[] { "cup final", "Di Park" }, clicked);
		}

		[Fact]
		public void ClickingAHeaderSortsNumbersAsNumbersTextAsTextAndASecondClickReverses()
		{
			WBMList list = ShowPlayers();

			// Seasons hold a 0 (Hal's) and a -1 (Ivy's), which sort as numbers too.
			Host.Click(list[0][2]);
			Assert.Equal("Bo,Gus,Ed,Cy,Jo,Di,Ann", Shown(list));
			Host.Click(list[0][2]);
			Assert.Equal("Ivy,Hal,Fay,Ann,Di,Jo,Cy", Shown(list));
			Assert.Equal(Enumerable.Range(1, 10), list.ListRows.Skip(1).Select(r => r.RowIndex));
			// A new column keeps the order of the last click.
			Host.Click(list[0][0]);
			Assert.Equal("Ann,Bo,Cy,Di,Ed,Fay,Gus", Shown(list));
			Assert.Equal("__HEADER__", list[0].Name);

			// Seventeen rows of one height sort as equals.
			list = ShowPlayers("UPDATE Players SET Height = 2; INSERT INTO Players (PlayerID, FullName, Height, Experience) WITH RECURSIVE n(i) AS (SELECT 11 UNION ALL SELECT i + 1 FROM n WHERE i < 17) SELECT i, 'P' || i, 2, 0 FROM n;");
			Host.Click(list[0][1]);
			Assert.Equal(18, list.ListRows.Count);
		}

		[Fact]
		public void OnlyTheRowsThatFitAreShownAndTheScrollbarWheelAndKeysScrollThem()
		{
			WBMList list = ShowPlayers();
			WBMVerticalScrollbar scrollbar = list.VerticalScrollbar;
			Assert.Equal("Ann,Bo,Cy,Di,Ed,Fay,Gus", Shown(list));

			Host.Click(scrollbar.GetChildAtIndex(1));
			Assert.Equal("Bo,Cy,Di,Ed,Fay,Gus,Hal", Shown(list));
			GuiSystem.Instance.InjectMouseWheelChange(-1);
			Assert.Equal("Cy,Di,Ed,Fay,Gus,Hal,Ivy", Shown(list));
			GuiSystem.Instance.InjectMouseWheelChange(1);
			Host.Click(scrollbar.GetChildAtIndex(0));
			Assert.Equal("Ann,Bo,Cy,Di,Ed,Fay,Gus", Shown(list));

			// A click on a row gives the list the keys; Up at the top stays there.
			Host.Click(list[1][1]);
			Screen.Press(Keys.Up);
			Assert.Equal("Ann,Bo,Cy,Di,Ed,Fay,Gus", Shown(list));
			Screen.Press(Keys.Down);
			Screen.Press(Keys.Down);
			Assert.Equal("Cy,Di,Ed,Fay,Gus,Hal,Ivy", Shown(list));
			Screen.Press(Keys.PageUp);
			Assert.Equal("Ann", Shown(list).Split(',')[0]);
			Screen.Press(Keys.PageDown);
			Assert.EndsWith("Jo", Shown(list));
			Screen.Press(Keys.Home);
			Assert.Equal("Ann", Shown(list).Split(',')[0]);
			Screen.Press(Keys.End);
			Assert.EndsWith("Jo", Shown(list));
		}

		[Fact]
		public void ClickingARowHighlightsItAndGivesThePreviousRowItsColoursBack()
		{
			// Links blue, data red (OLE colours).
			WBMList list = ShowPlayers("UPDATE Lists SET R_NORMAL_COLOR = 16711680, R_DATA_COLOR = 255;");
			list.HighlightSelectedRow = true;
			// Clearing comes before any colour is known.
			list.SelectedRow = null;
			uint yellow = new Colour(Color.Yellow.ToArgb()).ToArgb();

			Host.Click(list[1][0]);
			Assert.Same(list[1], list.SelectedRow);
			Screen.Texts();
			Assert.Equal(yellow, Drawn("3", 154).Colours.TopLeft.ToArgb());

			Host.Click(list[2][0]);
			Screen.Texts();
			Assert.Same(list[2], list.SelectedRow);
			Assert.Equal(yellow, Drawn("2.05", 178).Colours.TopLeft.ToArgb());
			Assert.Equal(list.RowNormalColor.ToArgb(), Drawn("Ann", 154).Colours.TopLeft.ToArgb());
			Assert.Equal(list.RowDataColor.ToArgb(), Drawn("3", 154).Colours.TopLeft.ToArgb());

			Host.Click(list[2][0]);
			Assert.Null(list.SelectedRow);
			// Without highlighting the row is kept all the same.
			list.HighlightSelectedRow = false;
			list.SelectedRow = list[3];
			Assert.Same(list[3], list.SelectedRow);
		}

		[Fact]
		public void CheckboxSquaresSelectRowsUpToTheMaximumDroppingTheOldest()
		{
			WBMList list = ShowPlayers("UPDATE Lists SET MULTISELECT_LIST = 1, MAX_SELECTED_ROWS = 2, AUTO_NUMBER = 1;");
			List<RenderedItem> squares = Screen.Images().Where(d => d.Name == "WhiteBackground").ToList();
			Assert.Equal(7, squares.Count);

			ClickAt(squares[0].Rect);
			ClickAt(squares[1].Rect);
			ClickAt(squares[2].Rect);
			Assert.Equal(new[] { list[2], list[3] }, list.SelectedRows);
			Assert.Equal(new[] { "Green", "Red", "Red", "Green" }, Screen.Images().Where(d => d.Name == "WhiteBackground").Take(4)
				.Select(d => d.Colours == ColourRect.Red ? "Red" : d.Colours == ColourRect.Green ? "Green" : "?"));

			ClickAt(squares[2].Rect);
			Assert.Equal(new[] { list[2] }, list.SelectedRows);

			// A header click sorts the list but does not join the selection.
			WBMListRow first = list[1], selected = list[2];
			Host.Click(list[0].children.Single(c => c.Text == "Seasons"));
			Assert.NotSame(first, list[1]);
			Assert.Equal(new[] { selected }, list.SelectedRows);
		}

		[Fact]
		public void EncodedRowsFillTheColumnsAfterTheCheckboxWithTextImageAndStarCells()
		{
			WBMList list = ShowList(@"INSERT INTO Lists (FormID, ID, PosX, PosY, Width, Height, MULTISELECT_LIST) VALUES (10, 50, 20, 130, 500, 200, 1);
INSERT INTO ListColumns (ListID, CAPTION, PosX, IMAGESET_NAME, FilterCellByIndex) VALUES
	(50, 'Name', 120, NULL, 0), (50, 'Flag', 250, 'Flags', 1), (50, 'Crest', 300, 'Crests', 1), (50, 'Stars', 380, NULL, 0);");
			Imageset flags = ImagesetManager.Instance.CreateImageset("Flags", new Texture());
			flags.DefineImage("USA", PointF.Empty, new SizeF(20, 12), PointF.Empty);
			flags.DefineImage("ESP", PointF.Empty, new SizeF(20, 12), PointF.Empty);
			list.ColToSearchIn = 2;
			list.SearchString = "ESP";

			// Cy has fewer hidden texts than cells; Di has no second cell to search.
			list.PopulateRows(new[] { "#Ann|USA|Lions|^#Ann|USA|Lions|", "#Bo|ESP|Bears|^#Bo|ESP|Bears|", "#Cy|USA|Owls|^#Cy", "#Di^#Di" });
			list[2].AddStarCell(3, 4, 1);

			Screen.Texts();
			Assert.Equal(new[] { 140f, 140f, 140f }, new[] { "Ann", "Bo", "Cy" }.Select(t => GuiSystem.Instance.Renderer.Drawn.Single(d => d.Name == t).Rect.Left));
			Assert.Equal(new[] { "USA", "ESP", "USA" }, GuiSystem.Instance.Renderer.Drawn.Where(d => d.Imageset == "Flags").Select(d => d.Name));
			Assert.Equal(270f, Drawn("ESP", 178).Rect.Left);
			// The crests' imageset is not loaded, so their names are drawn instead.
			Assert.Equal(320f, Drawn("Bears", 178).Rect.Left);
			Assert.Equal(178f, GuiSystem.Instance.Renderer.Drawn.Single(d => d.Name == "WBMWideStars").Rect.Top);
			Assert.Equal(string.Empty, list[3][2].HiddenText);
			Assert.Equal(1, list.ActiveIndex);
		}

		[Fact]
		public void AutoNumberedRowsShowTheirNumberBesideTheImageBand()
		{
			WBMList list = ShowPlayers("UPDATE Lists SET AUTO_NUMBER = 1, IMAGE_VISIBLE = 1;");

			Screen.Texts();
			Assert.Equal(new[] { "1", "2", "3", "4", "5", "6", "7" }, list.ListRows.Skip(1).Take(7).Select(r => r[0].Text));
			Assert.Equal(68f, Drawn("7", 298).Rect.Right);
			Assert.Equal(new[] { 154f, 178f, 202f, 226f, 250f, 274f, 298f }, GuiSystem.Instance.Renderer.Drawn.Where(d => d.Name == "RowTimingTemplate").Select(d => d.Rect.Top));
			Assert.Equal(new[] { 68f, 140f }, new[] { Drawn("RowTimingTemplate", 154).Rect.Left, Drawn("RowTimingTemplate", 154).Rect.Right });
		}

		[Fact]
		public void TheListOpensScrolledToTheRowOfTheSearchedValue()
		{
			string players = @"INSERT INTO Players (PlayerID, FullName, Height) WITH RECURSIVE n(i) AS (SELECT 1 UNION ALL SELECT i + 1 FROM n WHERE i < 25)
	SELECT i, 'P' || i, 1.80 + i / 100.0 FROM n;
INSERT INTO Queries VALUES (2, 'PlayerRows', 'SELECT ''#'' || FullName || ''|'' || Height || ''^#'' || FullName || ''|'' || Height FROM Players ORDER BY PlayerID', NULL);
INSERT INTO FormQueries VALUES (10, 7);
INSERT INTO Lists (FormID, ID, PosX, PosY, Width, Height, OpenFormInformation, FilterBySearchColumn, FilterBySearchProcedure, QueryColumn)
	VALUES (10, 50, 20, 130, 500, 200, 2, {1}, 7, 1);
INSERT INTO ListColumns (ListID, CAPTION, PosX) VALUES (50, 'Name', 120), (50, 'Height', 250);
INSERT INTO Queries VALUES (7, 'Selected', 'SELECT ''{0}''', NULL);";

			Assert.Equal("P3,P4,P5,P6,P7,P8,P9", Shown(ShowList(string.Format(players, "P3", 1))));
			// Farther than a page down, the row is shown in the middle.
			Assert.Equal("P17,P18,P19,P20,P21,P22,P23", Shown(ShowList(string.Format(players, "P20", 1))));
			Assert.Equal("P1,P2,P3,P4,P5,P6,P7", Shown(ShowList(string.Format(players, "P99", 1))));
			// The rows have no third column to search.
			Assert.Equal("P1,P2,P3,P4,P5,P6,P7", Shown(ShowList(string.Format(players, "P3", 3))));
		}

		[Fact]
		public void TheReversedScrollbarCountsFromTheBottomAndItsThumbHasItsCapsAtItsEnds()
		{
			Screen.Start();
			Imageset images = ImagesetManager.Instance.GetImageset(Consts.WBM_CONTROL_NAME);
			images.DefineImage(Consts.IMG_SCROLLBAR_TOP, PointF.Empty, new SizeF(21, 10), PointF.Empty);
			images.DefineImage(Consts.IMG_SCROLLBAR_BOTTOM, PointF.Empty, new SizeF(21, 10), PointF.Empty);
			images.DefineImage(Consts.IMG_SCROLLBAR_THUMB_TOP, PointF.Empty, new SizeF(21, 4), PointF.Empty);
			images.DefineImage(Consts.IMG_SCROLLBAR_THUMB_BOTTOM, PointF.Empty, new SizeF(21, 6), PointF.Empty);
			images.DefineImage(Consts.IMG_SCROLLBAR_THUMB_VERT, PointF.Empty, new SizeF(21, 2), PointF.Empty);
			// Made as the match log makes its own.
			WBMVerticalScrollbar scrollbar = new WBMVerticalScrollbar("Log");
			scrollbar.MetricsMode = MetricsMode.Absolute;
			scrollbar.Size = new SizeF(21, 200);
			scrollbar.Position = new PointF(100, 100);
			scrollbar.AutoScroll = true;
			scrollbar.Initialize();
			Host.Root.AddChild(scrollbar);
			Window thumb = scrollbar.GetChildAtIndex(2);
			// A document of exactly one page gives a thumb that fills the track.
			scrollbar.DocumentSize = 200;
			scrollbar.PageSize = 200;
			Assert.Equal(new RectangleF(100, 110, 21, 180), (RectangleF)thumb.PixelRect);
			scrollbar.DocumentSize = 400;
			scrollbar.PageSize = 200;
			scrollbar.StepSize = 20;
			scrollbar.ScrollPosition = 0;
			List<float> positions = new List<float>();
			scrollbar.ScrollPositionChanged += delegate { positions.Add(scrollbar.ScrollPosition); };

			// Position 0 puts the 90 pixel thumb at the bottom of the 180 pixel track.
			Assert.Equal(new RectangleF(100, 200, 21, 90), (RectangleF)thumb.PixelRect);
			Screen.Images();
			Assert.Equal(new RectangleF(100, 200, 21, 4), (RectangleF)Drawn("ScrollbarThumbTop", 200).Rect);
			Assert.Equal(new RectangleF(100, 204, 21, 80), (RectangleF)Drawn("ScrollbarThumbVert", 204).Rect);
			Assert.Equal(new RectangleF(100, 284, 21, 6), (RectangleF)Drawn("ScrollbarThumbBottom", 284).Rect);

			// The bottom button goes towards 0 (and stays there); the top button and a click above
			// the thumb go away from it.
			Host.Click(scrollbar.GetChildAtIndex(1));
			Host.Click(scrollbar.GetChildAtIndex(0));
			Assert.Equal(191f, thumb.PixelRect.Top);
			ClickAt(new Rect(100, 120, 121, 130));
			Assert.Equal(new[] { 20f, 200f }, positions);
			Assert.Equal(110f, thumb.PixelRect.Top);

			// Dragging the thumb 45 pixels down moves it a quarter of the range towards 0.
			GuiSystem.Instance.InjectMousePosition(110, 120);
			GuiSystem.Instance.InjectMouseButtonDown(MouseButtons.Left);
			GuiSystem.Instance.InjectMousePosition(110, 165);
			GuiSystem.Instance.InjectMouseButtonUp(MouseButtons.Left);
			Assert.Equal(100f, scrollbar.ScrollPosition, 3);
			Assert.Equal(155f, thumb.PixelRect.Top);
		}
	}
}
