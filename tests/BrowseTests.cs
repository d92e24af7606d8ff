/*
 * Drives WBMBrowse end to end: each test seeds a database from SQL through Show, shows a form or
 * one of the browse window's special screens, then checks what the renderer drew, the window tree,
 * the focus and the link clicks the window forwarded. Show must come first in every test, because
 * the later helpers and set-up steps use GuiSystem.Instance, ImagesetManager and the window Show
 * returns. Drawn renders before it reads the renderer's list, so it always sees the current tree,
 * and Find walks only visible windows. The clicks list is an instance field, and xUnit builds a
 * new instance for each test, so every test starts with it empty.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Sollano.Framework.UI;
using Sollano.WBM.Controls.Example;
using Sollano.WBM.Data.DB;
using Xunit;

namespace Sollano.WBM.Controls.Tests
{
	/// <summary>
	/// The data-driven screens of WBMBrowse, each shown from the test's own database as the game
	/// shows them, with input through the GUI system.
	/// </summary>
	public class BrowseTests
	{
		// A team screen (form 20) for team 1: every kind of control WBMBrowse builds from the database.
		const string TeamScreen = @"
INSERT INTO Teams (TeamID, TeamName) VALUES (1, 'Lions'), (2, 'Bears'), (3, 'Owls');
INSERT INTO Players (PlayerID, FullName, Height) VALUES (1, 'Ann', 1.9), (2, 'Bo', 2.0), (3, 'Cy', 2.1), (4, 'Di', 1.8),
	(5, 'Ed', 2.2), (6, 'Flo', 1.7);
INSERT INTO Queries VALUES
	(1, 'TeamInfo', 'SELECT TeamName, ''Lions_logo'', 3.5, ''2.2'', ''75'' FROM Teams WHERE TeamID = @p0', NULL),
	(2, 'Roster', 'SELECT ''#<#3,'' || PlayerID || '',20,'' || FullName || ''#>|'' || Height || ''^#'' || FullName || ''|'' || Height
		FROM Players ORDER BY PlayerID', NULL),
	(3, 'TeamNews', 'SELECT ''The <#4,'' || TeamID || '',10,'' || TeamName || ''#> win'' FROM Teams WHERE TeamID <> @p0', NULL),
	(4, 'Actions', 'SELECT ''<#1,'' || TeamID || '',12,Training#>'' AS A, '''' AS B, ''<#1,'' || TeamID || '',13,Finances#>'' AS C
		FROM Teams WHERE TeamID = @p0', NULL),
	(5, 'ScreenInit', 'SELECT ''1 October'' AS OGStringDate, ''Next: Bears'' AS StedfNextMatch, ''Lions FC'' AS TeamName,
		'''' AS Aktdm, ''<#1,0,60,Facilities#>'' AS Facilities, ''0,7'' AS AKTTM', NULL),
	(6, 'Income', 'SELECT 2020, 100, 200, 300, 400', NULL),
	(7, 'Wins', 'SELECT ''2019'', 10 UNION ALL SELECT ''2020'', 14 UNION ALL SELECT ''2021'', 12', NULL);
INSERT INTO FormQueries VALUES (20, 1);
INSERT INTO Images (FormID, PosX, PosY, Width, Height, ImageName, QUERY_ID, FIELD_NUMBER) VALUES (20, 900, 60, 64, 64, 'Logos', 1, 2);
INSERT INTO Images (FormID, PosX, PosY, Width, Height, DefaultImagePath) VALUES (20, 0, 0, 1024, 768, 'back');
INSERT INTO Labels (FormID, ID, ControlID, PosX, PosY, Caption) VALUES (20, 1, 1, 20, 90, 'Team:');
INSERT INTO Labels (FormID, ID, ControlID, PosX, PosY, QUERY_ID, FIELD_NUMBER) VALUES (20, 2, 2, 80, 60, 1, 1);
INSERT INTO Labels (FormID, ID, ControlID, PosX, PosY, Caption) VALUES (20, 3, 3, 20, 120, '<#2,1,30,History#>');
INSERT INTO Labels (FormID, ID, ControlID, PosX, PosY, Caption, Anchor, AnchorOption, Gap) VALUES (20, 4, 4, 0, 60, 'Coach', 2, 1, 10),
	(20, 5, 5, 600, 60, 'Wage', 2, 0, 10), (20, 6, 6, 300, 90, 'Stays', 1, 1, 10);
INSERT INTO InputControls (FormID, Description, PosX, PosY, QUERY_ID, FIELD_NUMBER) VALUES (20, 'Price', 300, 90, 1, 5);
INSERT INTO InputControls (FormID, Description, PosX, PosY, DefaultText) VALUES (20, 'Seats', 300, 120, '500');
INSERT INTO Lists (FormID, ID, PosX, PosY, Width, Height, OpenFormInformation, FilterBySearchColumn, FilterBySearchProcedure,
	QueryColumn) VALUES (20, 50, 20, 160, 400, 100, 2, 2, 1, 4);
INSERT INTO ListColumns (ListID, CAPTION, PosX) VALUES (50, 'Name', 0), (50, 'Height', 200);
INSERT INTO News (FormID, PosX, PosY, Width, Height, QUERY_ID, FIELD_NUMBER) VALUES (20, 560, 160, 400, 100, 3, 1);
INSERT INTO News (FormID, PosX, PosY, Width, Height, CAPTION) VALUES (20, 560, 300, 400, 100, 'Read <#1,9,77,more#>');
INSERT INTO ActionBarQueries VALUES (20, 'Actions');
INSERT INTO BarGraphs (FormID, ID, PosX, PosY, Title, CurrencySymbol, QUERY_ID) VALUES (20, 1, 20, 400, 'Income', '$', 6);
INSERT INTO LineGraphs (FormID, ID, PosX, PosY, Title, QUERY_ID, DataColumn, LineColor) VALUES (20, 1, 400, 400, 'Wins', 7, 0, 1);
INSERT INTO Stars (FormID, ControlID, PosX, PosY, QUERY_ID, FIELD_NUMBER) VALUES (20, 40, 700, 60, 1, 3);
INSERT INTO Stars (FormID, ControlID, PosX, PosY, Level, Anchor, AnchorOption, Gap) VALUES (20, 41, 0, 120, 2, 3, 0, 5);";

		/// <summary>
		/// Each entry is "text FormType,Param,FormID" of one forwarded link click, in click order;
		/// for action-bar captions the last number matches the caption's CaptionID in the seed, as
		/// in "Scout 2,0,1003".
		/// </summary>
		readonly List<string> clicks = new List<string>();

		/// <summary>
		/// Starts the host on the SQL, adds a full-screen browse window that records every forwarded
		/// link click, and shows the form when one is given.
		/// </summary>
		WBMBrowse Show(string sql, int formID = 0, int param = 0)
		{
			Screen.Start(sql);
			WBMBrowse browse = Screen.AddBrowse();
			// The handler casts the sender to WBMHyperLink, so the event is expected to be raised
			// with the clicked link as sender; any other sender would throw InvalidCastException
			// inside the click.
			browse.HyperlinkClicked += delegate(object sender, GuiEventArgs e)
			{
				WBMHyperLink link = (WBMHyperLink)sender;
				clicks.Add(string.Format("{0} {1},{2},{3}", link.Text, link.FormType, link.Param, link.FormID));
			};
			// A formID of 0 shows nothing, which leaves tests free to set ResourcePath or
			// imagesets first or to call a special Show... method; param only matters when a form
			// is shown here.
			if (formID != 0)
			{
				browse.ShowForm(formID, param, WBMMainDbGateway.FormQueries(formID));
			}
			return browse;
		}

		/// <summary>
		/// Draws the screen and gives the first item drawn with the name (a text or an image name).
		/// </summary>
		static RenderedItem Drawn(string name)
		{
			// Rendering on every call keeps the drawn list in step with changes made since the
			// last lookup; First throws when nothing of that name was drawn, which fails the test
			// at that point.
			GuiSystem.Instance.RenderGui();
			return GuiSystem.Instance.Renderer.Drawn.First(d => d.Name == name);
		}

		/// <summary>
		/// The first visible window under the window that shows the text.
		/// </summary>
		static Window Find(Window window, string text)
		{
			// Depth first in child order, checking a child's own text before its subtree; a hidden
			// child hides its whole subtree even if a match lies inside it, and null comes back
			// when nothing matches.
			foreach (Window child in window.children.Where(c => c.Visible))
			{
				Window found = child.Text == text ? child : Find(child, text);
				if (found != null)
				{
					return found;
				}
			}
			return null;
		}

		static void Define(string imageset, string image, float width, float height)
		{
			// The image starts at the texture's origin with no offset, so only its size matters to
			// the layout assertions that follow.
			ImagesetManager.Instance.GetImageset(imageset).DefineImage(image, PointF.Empty, new SizeF(width, height), PointF.Empty);
		}

		static string Colour(WBMBrowse browse, string name)
		{
			// The named child must be a WBMHyperLink, otherwise the cast throws; the colour's
			// string form is what Comparison pairs with each value, such as "FFFF0000".
			return ((WBMHyperLink)browse.GetChild(name)).NormalTextColor.ToString();
		}

		[Fact]
		public void ShowFormBuildsTheWholeScreenFromTheDatabase()
		{
			// An empty back.png is enough here: the assertion only checks that the background
			// texture was taken from this folder under that name.
			string folder = Path.Combine(Path.GetTempPath(), "wbm-browse");
			Directory.CreateDirectory(folder);
			File.WriteAllText(Path.Combine(folder, "back.png"), string.Empty);
			// No form yet, so ResourcePath and the imagesets exist before ShowForm builds form 20
			// with parameter 1.
			WBMBrowse browse = Show(TeamScreen);
			browse.ResourcePath = folder;
			ImagesetManager.Instance.CreateImageset("Logos", GuiSystem.Instance.Renderer.CreateTexture());
			// Lions_logo is field 2 of query 1, the value the Images row for imageset Logos reads.
			Define("Logos", "Lions_logo", 64, 64);
			// Both star images are 100 pixels wide, which makes the star clip widths checked below
			// simple fractions of 100.
			Define("WBMBase", "WBMStars", 100, 16);
			Define("WBMBase", "WBMWideStars", 100, 16);

			browse.ShowForm(20, 1, WBMMainDbGateway.FormQueries(20));

			List<string> texts = Screen.Texts();
			// labels static and from the query, the manager bar, the action bar from right to left
			// without its empty value, the inputs, the list header and rows, both news boxes
			Assert.Subset(new HashSet<string>(texts), new HashSet<string> { "Team:", "Lions", "History", "1 October", "Lions FC",
				"Facilities", "75", "500", "Name", "Height", "Bears", "Owls", " win", "Read", "more", "Income", "100$", "400$" });
			Assert.True(Drawn("Finances").Rect.Left > Drawn("Training").Rect.Left);
			// The only 7 in the seed is the part after the comma of ScreenInit's AKTTM value
			// '0,7'.
			Assert.Equal(7, browse.ActiveManagerID);
			// anchored left of Lions, right of Lions, and to a label on the wrong side: kept in place
			Assert.Equal(new[] { new PointF(40, 60), new PointF(120, 60), new PointF(300, 90) },
				new[] { "Coach", "Wage", "Stays" }.Select(t => Drawn(t).Rect.Position).ToArray());
			// the preselected row (height 2.2) is scrolled into the three rows the list shows
			WBMList list = (WBMList)browse.GetChild("List1");
			// Row index 0 is left out; of the six players ordered by ID only the last three are
			// expected to be visible, and Ed, whose height 2.2 is field 4 of query 1, is among
			// them.
			Assert.Equal(new[] { "Di", "Ed", "Flo" }, list.ListRows.Where(r => r.Visible && r.RowIndex > 0).Select(r => r[0].Text).ToArray());
			// Price, filled with '75' from field 5 of query 1, is the first input of the form.
			Assert.Equal("Price", GuiSystem.Instance.FocusWindow.Name);
			Assert.Equal(new RectangleF(900, 60, 64, 64), (RectangleF)Drawn("Lions_logo").Rect);
			// The texture name is normalised to the platform's separator so the path comparison
			// holds on systems that use either slash.
			Assert.Equal(Path.Combine(folder, "back.png"), Drawn("BrowseImage").Texture.Name.Replace('/', Path.DirectorySeparatorChar));
			// 14 is the largest of the Wins values 10, 14 and 12.
			Assert.Equal(14, ((WBMLineGraph)browse.GetChild("LineGraph1")).MaxY);
			Assert.Equal("WBMBaseGraph_LineGraph1", Drawn("WBMBaseGraph_LineGraph1").Imageset);
			// stars: 3.5 of 5 from the query, 2 from the row, placed after the History label
			List<RenderedItem> stars = GuiSystem.Instance.Renderer.Drawn.Where(d => d.Name == "WBMWideStars").ToList();
			// Clip widths are the level as a share of five stars of a 100-pixel image: 3.5 from
			// field 3 of query 1 gives 3.5 / 5 * 100 = 70, and Level 2 gives 40.
			Assert.Equal(new[] { 70f, 40f }, stars.Select(s => s.Clip.Width).ToArray());
			// Star41 is anchored after the History label: its X 20, its drawn width 42 and the
			// row's Gap 5.
			Assert.Equal(20 + 42 + 5, browse.GetChild("Star41").X);
		}

		// Form 20: a label listening to a filter fed by two inputs, after one fed by the first
		// input alone; form 21: one whose parameter names no control on the form.
		const string FilterScreen = @"
INSERT INTO Queries VALUES
	(1, 'Income', 'SELECT CASE WHEN @p0 * @p1 <= 5000 THEN 1 ELSE 0 END AS Result, ''Income '' || (@p0 * @p1) AS Caption',
		'Price INT,Seats INT'),
	(2, 'Rank', 'SELECT ''Rank '' || @p0', 'Position INT'), (3, 'Cost', 'SELECT 1 AS Result, ''Cost '' || @p0 AS Caption', 'Price INT');
INSERT INTO Labels (FormID, ID, ControlID, PosX, PosY, Caption, FilterListener) VALUES (20, 2, 2, 20, 30, 'Cost', 'Cost'),
	(20, 1, 1, 20, 60, 'Income', 'Income'), (21, 1, 1, 20, 60, 'Rank', 'Rank');
INSERT INTO InputControls (FormID, Description, PosX, PosY, DefaultText) VALUES (20, 'Price', 300, 90, '2'),
	(20, 'Seats', 300, 120, '100'), (21, 'Price', 300, 90, '2');";

		[Fact]
		public void EditingAnInputReRunsTheFilterOfItsLabelAndRevertsWhenThereIsNoResult()
		{
			// Form 20 with parameter 1 starts with Price "2" and Seats "100", and typed characters
			// go to the focused Price input.
			WBMBrowse browse = Show(FilterScreen, 20, 1);

			// Price becomes "20": Cost shows it directly, and Income has 20 * 100 = 2000, which is
			// at most 5000, so Result is 1 and its caption is used.
			GuiSystem.Instance.InjectChar('0');
			Assert.Equal(new[] { "Cost 20", "Income 2000" }, new[] { "Label2", "Label1" }.Select(l => browse.GetChild(l).Text));
			// Price would become "200" and 200 * 100 = 20000 exceeds 5000, so Result is 0: the
			// input goes back to "20" and the label keeps its old caption.
			GuiSystem.Instance.InjectChar('0');
			Assert.Equal("20", browse.GetChild("Price").Text);
			Assert.Equal("Income 2000", browse.GetChild("Label1").Text);
			// Seats loses one character, "100" to "10", and 20 * 10 = 200 gives the new Income
			// caption.
			Host.Click(browse.GetChild("Seats"));
			GuiSystem.Instance.InjectKeyDown(Keys.Back);
			Assert.Equal("Income 200", browse.GetChild("Label1").Text);
		}

		[Fact]
		public void AFilterFedByNoControlOnTheFormRunsWithTheFormParamOnAnyEdit()
		{
			// Form 21's Rank query has a parameter, Position, that names no control, so the edit
			// of Price to "27" runs it with the form parameter 5 instead.
			WBMBrowse browse = Show(FilterScreen, 21, 5);

			GuiSystem.Instance.InjectChar('7');

			Assert.Equal("27", browse.GetChild("Price").Text);
			Assert.Equal("Rank 5", browse.GetChild("Label1").Text);
		}

		[Fact]
		public void FocusCyclesThroughTheInputsAndListsOfTheForm()
		{
			WBMBrowse browse = Show(TeamScreen, 20, 1);
			List<string> focused = new List<string>();
			// Each step records the focused window's name, with "*" added while the focus is on an
			// editable window, so inputs and lists can be told apart in the expected sequence.
			Action<Action> move = delegate(Action step)
			{
				step();
				focused.Add(GuiSystem.Instance.FocusWindow.Name + (browse.IsFocusedWindowEditable ? "*" : string.Empty));
			};

			// Focus starts on Price, so this moves to Seats; the following '1' is typed into
			// Seats.
			move(browse.SetNextFocusControl);
			GuiSystem.Instance.InjectChar('1');
			// The list is last in the cycle and the next step wraps round to Price; going back
			// from Price wraps the other way to List1.
			move(browse.SetNextFocusControl);
			move(browse.SetNextFocusControl);
			move(browse.SetPreviousFocusControl);
			move(browse.SetFocusOnFirstControl);
			move(browse.SetPreviousFocusControl);
			move(browse.SetFocusOnLastControl);
			// With the focus list replaced by Seats alone, the next step can only land on Seats.
			browse.ClearFocusWindows();
			browse.AddFocusWindows(new List<Window> { browse.GetChild("Seats") });
			move(browse.SetNextFocusControl);

			Assert.Equal(new[] { "Seats*", "List1", "Price*", "List1", "Price*", "List1", "List1", "Seats*" }, focused.ToArray());
			// The '1' typed while Seats had focus was appended to its default text "500".
			Assert.Equal("5001", browse.GetChild("Seats").Text);
			// the removed windows leave the focus list: the form shown next focuses its own first input
			browse.DisposeVisibleContentWindows();
			browse.ShowForm(20, 1, WBMMainDbGateway.FormQueries(20));
			Assert.Same(browse.GetChild("Price"), GuiSystem.Instance.FocusWindow);
		}

		const string DraftScreens = @"
INSERT INTO Teams (TeamID, TeamName, DraftPick) VALUES (1, 'Lions', 2), (2, 'Bears', 1), (3, 'Owls', 0);
INSERT INTO Managers VALUES (1, 'Max', 1), (2, 'Cpu', 0);
INSERT INTO PlayerSearchFilters VALUES (1, 'Age', '20'), (2, 'Age', '30');
INSERT INTO Captions (CaptionID, Text) VALUES (21387, 'Team list'), (21388, 'Skip'), (21390, 'Filters'), (21394, 'Search again'),
	(20896, 'Player search'), (20898, 'Results'), (20897, '%Count% players found');
INSERT INTO Strings VALUES (911, 'Search');
INSERT INTO Queries VALUES (1, 'FilterActions', 'SELECT ''<#1,0,14,Back#>''', NULL),
	(2, 'Filters', 'SELECT ManagerID FROM PlayerSearchFilters', NULL);
INSERT INTO ActionBarQueries VALUES (15, 'FilterActions');
INSERT INTO Labels (FormID, ID, ControlID, PosX, PosY, Caption) VALUES (15, 1, 1, 20, 300, 'Age');
INSERT INTO Lists (FormID, ID, PosX, PosY, Width, Height) VALUES (16, 60, 20, 220, 900, 300);
INSERT INTO ListColumns (ListID, CAPTION, PosX) VALUES (60, 'Name', 40), (60, 'Age', 300), (60, 'C3', 400), (60, 'C4', 450),
	(60, 'C5', 500), (60, 'C6', 550), (60, 'C7', 600), (60, 'C8', 650);";

		static DataTable SearchResults()
		{
			DataTable results = new DataTable();
			for (int i = 1; i <= 8; i++)
			{
				results.Columns.Add("Column" + i);
			}
			results.Rows.Add("<#9,5,36,Ann Smith#>", "22", "a", "b", "c", "d", "e", "f");
			results.Rows.Add("<#9,6,36,Bo Li#>", "24", "a", "b", "c", "d", "e", "f");
			return results;
		}

		[Fact]
		public void TheDraftShowsTeamsFiltersAndSearchResultsAndOpensTheChosenPlayer()
		{
			WBMBrowse browse = Show(DraftScreens);
			// Called before any draft screen exists; "too early" is not among the texts expected
			// after ShowDrafts, only the later "Round 1, pick 2".
			browse.ChangeDraftProcess("too early");

			browse.ShowDrafts();
			browse.ChangeDraftProcess("Round 1, pick 2");
			// Owls, with DraftPick 0, is not expected on the screen, and Bears, pick 1, comes
			// before Lions, pick 2.
			Assert.Equal(new[] { "Skip", "Team list", "Bears", "Lions", "Round 1, pick 2" }, Screen.Texts().ToArray());
			Assert.Equal(new PointF(150, 168), Drawn("Lions").Rect.Position);

			browse.DraftTeamCaption = "Lions pick";
			browse.ShowDraftPlayerFilters(WBMMainDbGateway.FormQueries(15));
			Assert.Equal(new[] { "Search", "Filters", "Age", "Lions pick" }, Screen.Texts().ToArray());
			// The seed has filter rows for managers 1 and 2; after showing the filter form only
			// manager 2's row is expected to remain.
			Assert.Equal(new object[] { 2 }, WBMMainDbGateway.GetQueryData("Filters", null).Rows.Cast<DataRow>().Select(r => r[0]));

			browse.DraftSearchResults = SearchResults();
			browse.ShowDraftSearchResults();
			List<string> texts = Screen.Texts();
			// The count template '%Count% players found' is filled with the two rows of
			// SearchResults.
			Assert.Subset(new HashSet<string>(texts), new HashSet<string> { "Search again", "Name", "Ann Smith", "22", "Bo Li", "2 players found" });
			Host.Click(Find(browse, "Ann Smith"));
			// Only one click reaches the list, and its FormType, Param and FormID are recorded as
			// shown.
			Assert.Equal(new[] { "Ann Smith 1,5,36" }, clicks.ToArray());

			// Closing the results is expected to bring back exactly the filter screen's texts.
			browse.CloseSearchResultsForm();
			Assert.Equal(new[] { "Search", "Filters", "Age", "Lions pick" }, Screen.Texts().ToArray());
			browse.ResetVisibilityAfterFilterDrafts();
			Assert.Contains("Bears", Screen.Texts());
			// After ResetVisibilityAfterFilterDrafts has shown the team list again, DisposeDrafts
			// removes it.
			browse.DisposeDrafts();
			Assert.DoesNotContain("Bears", Screen.Texts());
		}

		[Fact]
		public void SearchResultValuesStayUnderTheirHeadersBesideTheNumberAndCheckboxColumns()
		{
			// The UPDATE has no WHERE clause, so every list in the seed gets the number and
			// checkbox columns.
			WBMBrowse browse = Show(DraftScreens + "UPDATE Lists SET AUTO_NUMBER = 1, MULTISELECT_LIST = 1;");
			browse.DraftSearchResults = SearchResults();

			browse.ShowDraftSearchResults();

			// The first value, from Column1, lines up with the Name header, and the last value,
			// "f" from Column8, with the C8 header, despite the extra columns.
			Assert.Equal(Drawn("Name").Rect.Left, Drawn("Ann Smith").Rect.Left);
			Assert.Equal(Drawn("C8").Rect.Left, Drawn("f").Rect.Left);
		}

		[Fact]
		public void TheScoutingReportPutsEachValueOnItsLineOrShowsTheMessageInstead()
		{
			// the form's own label with ControlID 10 is not scout line 10
			WBMBrowse browse = Show(@"INSERT INTO Captions (CaptionID, Section, Text) VALUES (1003, 'ScoutingActionBar', 'Scout'),
				(1004, 'ScoutingActionBar', 'Add'), (21387, '', 'Clear');
				INSERT INTO Labels (FormID, ID, ControlID, PosX, PosY, Caption) VALUES (30, 1, 10, 600, 600, 'Report');", 30);
			// Thirteen entries, Player1 to Player13, with values "value 1" to "value 13".
			browse.ScoutValues = Enumerable.Range(1, 13).ToDictionary(i => "Player" + i, i => (object)("value " + i));

			browse.LoadScoutingForm();

			// The three captions of the ScoutingActionBar section and the one with CaptionID 21387
			// are expected first, in the order Clear, Add, Scout.
			Assert.Equal(new[] { "Clear", "Add", "Scout" }, Screen.Texts().Take(3).ToArray());
			Assert.Equal(new PointF(240, 200), Drawn("value 1").Rect.Position);
			Assert.Equal(new PointF(240, 295), Drawn("value 4").Rect.Position);
			Assert.Equal(new PointF(240, 480), Drawn("value 13").Rect.Position);
			Assert.Equal(new PointF(296, 435), Drawn("value 11").Rect.Position);
			// Skip(3) drops the first three items drawn in the link colour; of the scout values,
			// only values 4, 10 and 12 are expected in that colour.
			Assert.Equal(new[] { "value 4", "value 10", "value 12" },
				GuiSystem.Instance.Renderer.Drawn.Where(d => d.Colours.TopLeft.ToString() == WBMConstants.LinkColor.ToString()).Select(d => d.Name).Skip(3).ToArray());
			Host.Click(Find(browse, "Scout"));
			// The recorded FormID 1003 is the CaptionID of the Scout caption.
			Assert.Equal(new[] { "Scout 2,0,1003" }, clicks.ToArray());

			browse.ScoutMessage = "No scout is free";
			// With a message set, the scout values are gone and the message is drawn after the
			// form's own Report label.
			browse.LoadScoutingLabels();
			Assert.Equal(new[] { "Clear", "Add", "Scout", "Report", "No scout is free" }, Screen.Texts().ToArray());
		}

		[Fact]
		public void TheSummerCampsFormShowsACardForEachCampAndTheStartDate()
		{
			WBMBrowse browse = Show(@"INSERT INTO Captions (CaptionID, Text) VALUES (21387, 'Open camp');
				INSERT INTO StringTemplates VALUES (903, 'Camps start on %Date%');");
			// The frame image and both camp images are given the same 458 by 162 size.
			ImagesetManager.Instance.CreateImageset("WBMSummerCamp", GuiSystem.Instance.Renderer.CreateTexture());
			foreach (string image in new[] { "WBMSummerCamp", "WBMSummerCamp.Image.1", "WBMSummerCamp.Image.2" })
			{
				Define("WBMSummerCamp", image, 458, 162);
			}
			DataTable camps = new DataTable();
			// The column names are the ones ShowSummerCampsForm reads from the display results, in
			// this order.
			foreach (string column in "idNom terrain Format luxe Hebergement prix Clubs idClub CountryID StartDate".Split(' '))
			{
				camps.Columns.Add(column);
			}
			camps.Rows.Add("Alpine", 3, 2, 1, 2, 500, 1000, 1, 1, "1 July");
			camps.Rows.Add("Beach", 2, 3, 2, 1, 800, 1000, 1, 2, "1 July");
			browse.SummerCampDisplayResults = camps;

			browse.ShowSummerCampsForm();

			Assert.Subset(new HashSet<string>(Screen.Texts()), new HashSet<string> { "Open camp", "Alpine", "Beach", "Camps", " July/" });
			// No camp is selected just by showing the form.
			Assert.Null(browse.SelectedSummerCamp);
			Host.Click(Find(browse, "Open camp"));
			Assert.Equal(new[] { "Open camp 2,0,21387" }, clicks.ToArray());
			browse.DisposeSummerCamp();
			// Disposing the camps removes every text, the action caption included.
			Assert.Empty(Screen.Texts());

			// With no rows, only the action caption is expected to be drawn.
			camps.Rows.Clear();
			browse.ShowSummerCampsForm();
			Assert.Equal(new[] { "Open camp" }, Screen.Texts().ToArray());
		}

		const string SponsorScreen = @"
INSERT INTO Captions (CaptionID, Section, Text) VALUES (21403, '', 'Current'), (21404, '', 'Manage'),
	(21397, 'ActionBar', 'Sponsored by %Sponsor%');
INSERT INTO StringTemplates VALUES (875, 'Found %Name% on %Date%');
INSERT INTO Sponsors VALUES (4, 'Acme');
INSERT INTO Managers VALUES (7, 'Max', 1);
INSERT INTO Queries VALUES (1, 'ScreenInit', 'SELECT '''' AS OGStringDate, '''' AS StedfNextMatch, '''' AS TeamName, '''' AS Aktdm,
	'''' AS Facilities, ''0,7'' AS AKTTM', NULL);";

		[Fact]
		public void TheSponsorsScreenNamesTheSponsorAndManagerAndAsksAboutTheFoundation()
		{
			// Form 99 has no controls in this seed, so the screen's texts come only from
			// ShowSponsors.
			WBMBrowse browse = Show(SponsorScreen, 99);
			DataTable foundation = new DataTable();
			foundation.Columns.Add("ID", typeof(int));
			foundation.Columns.Add("StartDate");
			foundation.Columns.Add("Caption");
			foundation.Rows.Add(4, "1 May", "Acme Fund");

			// Sponsor 4 fills '%Sponsor%' with Acme, Max is the seeded manager, and the foundation
			// row fills 'Found %Name% on %Date%' with "Acme Fund" and "1 May", which is drawn as
			// the separate pieces listed.
			browse.ShowSponsors(foundation.Rows[0]);

			Assert.Equal(new[] { "Current", "Manage", "Sponsors", "Sponsored by Acme", "Overall income", "Max", "Found", " Acme", " Fund", " on", " 1",
				" May/" }, Screen.Texts().ToArray());
			browse.DisposeSponsors();
			Assert.Empty(Screen.Texts());
			// Without a foundation row the question about it is not drawn.
			browse.ShowSponsors(null);
			Assert.DoesNotContain("Found", Screen.Texts());
		}

		[Fact]
		public void TheNationalTeamScreenListsTheTeamsInColumnsOverItsImageAndForwardsTheChoice()
		{
			WBMBrowse browse = Show(@"INSERT INTO Captions (CaptionID, Text) VALUES (21405, 'Pick a national team'), (21390, 'Manage team');
				INSERT INTO Images (FormID, Width, Height, ImageName, DefaultImagePath) VALUES (-8, 1024, 768, 'Flags', 'World');");
			ImagesetManager.Instance.CreateImageset("Flags", GuiSystem.Instance.Renderer.CreateTexture());
			Define("Flags", "World", 1024, 768);
			DataTable teams = new DataTable();
			teams.Columns.Add("ID", typeof(int));
			teams.Columns.Add("Caption");
			// Twenty teams, IDs 1 to 20, with captions "Nation1" to "Nation20".
			for (int i = 1; i <= 20; i++)
			{
				teams.Rows.Add(i, "Nation" + i);
			}

			browse.ShowNationalTeamSelectionForm(teams);

			Assert.Equal(new RectangleF(0, 0, 1024, 768), (RectangleF)Drawn("World").Rect);
			Assert.Equal(new[] { "Manage team", "Pick a national team", "Nation1" }, Screen.Texts().Take(3).ToArray());
			// Nation18 is near the bottom, while Nation19 starts a new column near the top at a
			// larger X.
			Assert.Equal(new PointF(16, 689), Drawn("Nation18").Rect.Position);
			Assert.Equal(new PointF(186, 128), Drawn("Nation19").Rect.Position);
			Host.Click(Find(browse, "Nation19"));
			Host.Click(Find(browse, "Manage team"));
			// The team click carries the team's ID 19 as Param and the CaptionID 21405 of the
			// screen's title; the action caption carries its own CaptionID 21390.
			Assert.Equal(new[] { "Nation19 2,19,21405", "Manage team 2,0,21390" }, clicks.ToArray());
			browse.DisposeNationalTeamSelection();
			// After disposal only the two images left by the host remain.
			Assert.Equal(new[] { "WBMWindow", "Background" }, Screen.Images().Select(i => i.Name).ToArray());
		}

		// Three players, the comparison of the first two (the third ID is set by each test), and a
		// form (40) with a black label for every label ID the comparison fills.
		const string CompareScreen = @"
INSERT INTO Players VALUES
	(1, 'Ann Smith', 'Annie', 1.98, 10, 5, 8, 7, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 3),
	(2, 'Bo Li', 'Bo', 2.05, 10, 9, 3, 7, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 11),
	(3, 'Cy Moss', 'Cy', 1.91, 4, 9, 3, 9, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 7);
INSERT INTO PlayerCompare (PlayerID1, PlayerID2) VALUES (1, 2);
WITH RECURSIVE n(i) AS (SELECT 21572 UNION ALL SELECT i + 1 FROM n WHERE i < 21777)
INSERT INTO Labels (FormID, ID, ControlID, PosX, PosY, TextColor) SELECT 40, i, i, (i - 21572) % 10 * 100, (i - 21572) / 10 * 30, 0 FROM n;
INSERT INTO Queries VALUES (1, 'Player', 'SELECT FullName, Height FROM Players WHERE PlayerID = @p0', NULL);
INSERT INTO FormQueries VALUES (36, 1);
INSERT INTO Labels (FormID, ID, ControlID, PosX, PosY, QUERY_ID, FIELD_NUMBER) VALUES (36, 1, 1, 20, 60, 1, 1), (36, 2, 2, 20, 90, 1, 2);
INSERT INTO Captions (CaptionID, Section, Text) VALUES (21393, 'ActionBar', 'Draft'), (21388, 'ActionBar', 'Close');";

		/// <summary>
		/// The values and colours of the first five compared values (height, jump, quickness,
		/// speed, power) and of the extra compared field.
		/// </summary>
		static string[] Comparison(WBMBrowse browse)
		{
			// The six label IDs are read in this fixed order; each entry is the label's text
			// followed by its colour.
			return new[] { 21682, 21692, 21694, 21696, 21698, 21726 }
				.Select(id => browse.GetChild("Label" + id).Text + " " + Colour(browse, "Label" + id)).ToArray();
		}

		[Fact]
		public void ThePlayerAttributesShowTheDraftedPlayersValues()
		{
			WBMBrowse browse = Show(CompareScreen);

			browse.ShowPlayerAttributes(2);

			// Form 36 runs the Player query for player 2 and draws the two action captions first.
			Assert.Equal(new[] { "Close", "Draft", "Bo Li", "2.05" }, Screen.Texts().ToArray());
			Assert.Equal(2, browse.SelectedDraftPlayer);
		}

		[Fact]
		public void ComparingThreePlayersMarksTheLeaderOfEachValueAndTiesInTheirOwnColour()
		{
			WBMBrowse browse = Show(CompareScreen + "UPDATE PlayerCompare SET PlayerID3 = 3;", 40);

			// Each value is the leader's margin over the next best: height 2.05 - 1.98 = 0.07 for
			// player 2, speed 8 - 3 = 5 for player 1, power 9 - 7 = 2 for player 3, and the last
			// field 11 - 7 = 4; jump 10, 10 and quickness 9, 9 tie at the top, giving 0.
			browse.BindComparePlayersForm();

			Assert.Equal(new[] { "Ann Smith", "Annie", "Bo Li", "Cy Moss", "1.98", "2.05", "1.91" },
				new[] { 21572, 21727, 21625, 21733, 21584, 21631, 21744 }.Select(id => browse.GetChild("Label" + id).Text).ToArray());
			// red player 1, white player 2, green player 3, yellow a tie at the top
			Assert.Equal(new[] { "0.07 FFFFFFFF", "0 FFFFFF00", "0 FFFFFF00", "5 FFFF0000", "2 FF008000", "4 FFFFFFFF" }, Comparison(browse));
		}

		[Fact]
		public void ComparingTwoPlayersBlanksTheThirdAndShowsEqualValuesAsTies()
		{
			WBMBrowse browse = Show(CompareScreen + "UPDATE PlayerCompare SET PlayerID3 = NULL;", 40);

			// With only players 1 and 2, quickness 9 - 5 = 4, the last field 11 - 3 = 8, and jump
			// 10, 10 and power 7, 7 are ties shown as 0.
			browse.BindComparePlayersForm();

			Assert.Equal(new[] { string.Empty, string.Empty, string.Empty },
				new[] { 21733, 21744, 21743 }.Select(id => browse.GetChild("Label" + id).Text).ToArray());
			Assert.Equal(new[] { "0.07 FFFFFFFF", "0 FFFFFF00", "4 FFFFFFFF", "5 FFFF0000", "0 FFFFFF00", "8 FFFFFFFF" }, Comparison(browse));
		}

		[Fact]
		public void FormImagesComeFromImagesetsOrFilesPreferringRtaThenPngThenTheAlternate()
		{
			string folder = Path.Combine(Path.GetTempPath(), "wbm-images");
			Directory.CreateDirectory(folder);
			foreach (string file in new[] { "photo.rta", "photo.png", "flag.png", "alt.png" })
			{
				File.WriteAllText(Path.Combine(folder, file), string.Empty);
			}
			// The Images rows in order: photo, with both an rta and a png file; flag, with only a
			// png; 'gone' with the alternate allowed; 'gone' with no alternate; 'gone' with the
			// alternate not allowed; the Crests imageset; and an imageset that is never created.
			WBMBrowse browse = Show(@"INSERT INTO Queries VALUES (1, 'Crest', 'SELECT ''<#3,7,20,Lions#>''', NULL);
				INSERT INTO FormQueries VALUES (20, 1);
				INSERT INTO Images (FormID, PosX, Width, Height, ImageName, QUERY_ID, DefaultImagePath, DefaultImage, AlternateDefaultImage)
				VALUES (20, 0, 100, 100, NULL, 0, 'photo', 0, NULL), (20, 100, 100, 100, NULL, 0, 'flag', 0, NULL),
				(20, 200, 100, 100, NULL, 0, 'gone', 1, 'alt.png'), (20, 300, 100, 100, NULL, 0, 'gone', 1, NULL),
				(20, 400, 100, 100, NULL, 0, 'gone', 0, 'alt.png'), (20, 500, 64, 64, 'Crests', 1, '', 0, NULL),
				(20, 600, 64, 64, 'Nowhere', 0, 'x', 0, NULL);");
			ImagesetManager.Instance.CreateImageset("Crests", GuiSystem.Instance.Renderer.CreateTexture());
			Define("Crests", "7", 64, 64);
			browse.ResourcePath = folder;

			browse.ShowForm(20, 1, WBMMainDbGateway.FormQueries(20));

			// The filter keeps images on the top edge and leaves out the full-screen ones.
			List<RenderedItem> images = Screen.Images().Where(i => i.Rect.Top == 0 && i.Rect.Left < 1024 && i.Rect.Width < 1024).ToList();
			// photo.rta wins over photo.png; the 'gone' rows at 300 and 400, and the Nowhere row
			// at 600, are expected to draw nothing.
			Assert.Equal(new[] { "photo.rta 0", "flag.png 100", "alt.png 200", "7 500" },
				images.Select(i => (i.Name == "7" ? "7" : Path.GetFileName(i.Texture.Name)) + " " + i.Rect.Left).ToArray());
			// ClearImage removes the imageset image "7" drawn for the Crests row.
			browse.ClearImage();
			Assert.DoesNotContain(Screen.Images(), i => i.Name == "7");
		}

		[Fact]
		public void TheOverlayLeavesTheBarsFreeAndIsLeftOutOnExcludedFormsAndWhileDrafting()
		{
			WBMBrowse browse = Show(@"INSERT INTO Queries VALUES (1, 'Actions', 'SELECT ''<#1,0,12,Training#>''', NULL);
				INSERT INTO ActionBarQueries VALUES (20, 'Actions');
				INSERT INTO Labels (FormID, ID, Caption) VALUES (100, 1, 'Hidden');");
			browse.DrawOverlayOnEveryForm = true;
			browse.OverlayAlpha = 0.5f;
			browse.ExcludeFromOverlayForms.Add(30);
			// The overlay is the image named center2; its Rect (left, top, right, bottom) and
			// alpha identify it, and "none" stands for no overlay drawn.
			Func<string> overlay = delegate
			{
				RenderedItem item = Screen.Images().FirstOrDefault(i => i.Name == "center2");
				return item == null ? "none" : item.Rect.ToString() + " " + item.Colours.TopLeft.Alpha;
			};
			List<string> overlays = new List<string>();

			// Form 20 has an action-bar query and form 100 has none, which is why only form 20's
			// overlay leaves strips free at the top and bottom; form 30 is excluded.
			foreach (int form in new[] { 20, 100, 30 })
			{
				browse.ShowForm(form, 0, WBMMainDbGateway.FormQueries(form));
				overlays.Add(overlay());
			}
			browse.ShowForm(20, 0, WBMMainDbGateway.FormQueries(20));
			// The draft screen shown over form 20 is expected to leave out the overlay too.
			browse.ShowDrafts();
			overlays.Add(overlay());

			Assert.Equal(new[] { new Rect(0, 35, 1024, 737) + " 0.5", new Rect(0, 0, 1024, 768) + " 0.5", "none", "none" }, overlays.ToArray());
			// Form 100's label, which has only an ID and a caption, is not expected among the
			// texts.
			Assert.DoesNotContain("Hidden", Screen.Texts());
		}

		[Fact]
		public void GraphsAndInputsWithoutAQueryOrANameStillShow()
		{
			WBMBrowse browse = Show(@"INSERT INTO Queries VALUES (6, 'Income', 'SELECT 2020, 100, 200, 300, 400', NULL),
				(7, 'Wins', 'SELECT ''2019'', 10 UNION ALL SELECT ''2020'', 14', NULL);
				INSERT INTO BarGraphs (FormID, ID, PosX, PosY, Title) VALUES (20, 1, 20, 400, 'Empty');
				INSERT INTO BarGraphs (FormID, ID, PosX, PosY, Title, QUERY_ID) VALUES (20, 2, 400, 400, 'Income', 6);
				INSERT INTO LineGraphs (FormID, ID, PosX, PosY, Title) VALUES (20, 1, 20, 100, 'None');
				INSERT INTO LineGraphs (FormID, ID, PosX, PosY, Title, QUERY_ID) VALUES (20, 2, 400, 100, 'Wins', 7);
				INSERT INTO InputControls (FormID, Description, PosX, PosY, DefaultText, QUERY_ID) VALUES (20, NULL, 300, 90, '5', NULL),
				(20, NULL, 300, 120, '6', NULL);", 20);

			// The graphs without a query still draw their titles, the Income graph draws its
			// values without a currency symbol, such as "400", and the inputs draw their default
			// texts.
			Assert.Subset(new HashSet<string>(Screen.Texts()), new HashSet<string> { "Empty", "Income", "400", "5", "6" });
			// A line graph without data has MaxY 0; the other one takes 14, the larger of its two
			// values.
			Assert.Equal(new[] { 0, 14 }, new[] { "LineGraph1", "LineGraph2" }.Select(g => ((WBMLineGraph)browse.GetChild(g)).MaxY).ToArray());
			// Inputs without a Description are named Input0 and Input1 in the order of their rows.
			Assert.Equal(new[] { "5", "6" }, new[] { "Input0", "Input1" }.Select(i => browse.GetChild(i).Text).ToArray());
		}
	}
}
