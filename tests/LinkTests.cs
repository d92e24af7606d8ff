/*
 * Checks the WBM hyperlink and the bars and news panels made of it. Markup '<#a,b,c,text#>' is
 * read as form type, parameter, form ID and the shown text, and a click raises the control's event
 * with those parts; text outside whole markup is plain and raises nothing. The tests build screens
 * either from the seeded form 10 rows or by adding controls to Host.Root in absolute metrics. They
 * then click through Host, inject mouse input and read the rendered texts. Positions follow from
 * Arial12 measuring 6 pixels a character and 15 pixels high.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Sollano.Framework.UI;
using Sollano.WBM.Controls.Example;
using Sollano.WBM.Data.DB;
using Xunit;
using HorizontalAlignment = Sollano.Framework.UI.HorizontalAlignment;

namespace Sollano.WBM.Controls.Tests
{
	public class LinkTests
	{
		// A screen with a label link, a manager bar, an action bar and news (from a query and static) holding links.
		const string LinkScreen = @"
INSERT INTO Queries VALUES
	(1, 'Headlines', 'SELECT ''Lions <#3,4,21,beat Bears#> today'' UNION ALL SELECT ''<#5,2,22,Draft news#>''', NULL),
	(2, 'ScreenInit', 'SELECT ''1 October'' AS OGStringDate, ''<#6,3,23,Next match#>'' AS StedfNextMatch, ''Lions'' AS TeamName,
		'''' AS Aktdm, ''<#1,0,60,Facilities#>'' AS Facilities, ''0,1'' AS AKTTM', NULL),
	(3, 'Actions', 'SELECT ''<#1,'' || @p0 || '',12,Training#>'' AS A, ''<#1,'' || @p0 || '',13,Finances#>'' AS B', NULL);
INSERT INTO Labels (FormID, ID, ControlID, PosX, PosY, Caption) VALUES (10, 1, 1, 20, 60, 'Team:'), (10, 2, 2, 20, 90, '<#2,1,30,Club history#>');
INSERT INTO News (FormID, PosX, PosY, Width, Height, QUERY_ID, FIELD_NUMBER) VALUES (10, 560, 130, 400, 200, 1, 1);
INSERT INTO News (FormID, PosX, PosY, Width, Height, CAPTION) VALUES (10, 560, 400, 400, 100, 'Read <#1,9,77,more#>');
INSERT INTO ActionBarQueries VALUES (10, 'Actions');";

		/// <summary>
		/// Gives every link made by Link a distinct window name; being static, it keeps counting
		/// across tests.
		/// </summary>
		static int count;

		static WBMHyperLink Link(string text, float x, float y)
		{
			WBMHyperLink link = new WBMHyperLink("Link" + count++);
			link.MetricsMode = MetricsMode.Absolute;
			link.Font = FontManager.Instance.GetFont("Arial12");
			Host.Root.AddChild(link);
			// HorizontalPosition and VerticalPosition are the point that alignment works from, so
			// the link's X can differ from x, as the alignment test shows.
			link.HyperLinkText = text;
			link.HorizontalPosition = x;
			link.VerticalPosition = y;
			return link;
		}

		/// <summary>
		/// Searches depth first, each window before its children, and returns the first
		/// WBMHyperLink whose shown Text equals the label, or null when none does.
		/// </summary>
		static WBMHyperLink Find(Window window, string text)
		{
			WBMHyperLink link = window as WBMHyperLink;
			if (link != null && link.Text == text)
			{
				return link;
			}
			return window.children.Select(w => Find(w, text)).FirstOrDefault(w => w != null);
		}

		static RenderedItem Drawn(string text)
		{
			GuiSystem.Instance.RenderGui();
			// Only text items are matched, and Single fails on a missing or repeated label.
			return GuiSystem.Instance.Renderer.Drawn.Single(d => d.Kind == RenderedKind.Text && d.Name == text);
		}

		[Fact]
		public void ClickingEachKindOfLinkRaisesItsTargetAndShowsTheBareLabel()
		{
			Screen.Start(LinkScreen);
			List<string> clicks = new List<string>();
			GuiEventHandler record = delegate(object sender, GuiEventArgs e)
			{
				WBMHyperLink link = (WBMHyperLink)sender;
				// Records the shown text together with the form type, parameter and form ID that
				// the click carried.
				clicks.Add(string.Format("{0} {1},{2},{3}", link.Text, link.FormType, link.Param, link.FormID));
			};
			WBMBrowse browse = Screen.AddBrowse();
			browse.HyperlinkClicked += record;
			// Parameter 7 becomes @p0 of the action bar query, so Training and Finances carry 7 as
			// their parameter.
			browse.ShowForm(10, 7, WBMMainDbGateway.FormQueries(10));
			WBMTopBar top = new WBMTopBar("Top");
			top.MetricsMode = MetricsMode.Absolute;
			top.Font = FontManager.Instance.GetFont("Arial12");
			top.Size = new SizeF(1024, 36);
			Host.Root.AddChild(top);
			top.Initialize();
			// The date link lives on the top bar, outside the browse, so the same recorder is
			// attached to the bar too.
			top.UpdateDate("<#7,0,61,Mon 1 Oct#>");
			top.HyperlinkClicked += record;

			string[] labels = { "Club history", "Next match", "Facilities", "Training", "Finances", "beat Bears", "Draft news", "more", "Mon 1 Oct" };
			List<string> texts = Screen.Texts();
			// Every label must be drawn, and no raw '<#' markup may remain in any drawn text.
			Assert.Empty(labels.Except(texts));
			Assert.DoesNotContain(texts, t => t.Contains("<#"));
			foreach (string label in labels)
			{
				Host.Click(Find(Host.Root, label));
			}
			// 'Team:' and the plain date '1 October' are not links, so these clicks must add
			// nothing to the list.
			Host.Click(Find(Host.Root, "Team:"));
			Host.Click(Find(Host.Root, "1 October"));
			Assert.Equal(new[] { "Club history 2,1,30", "Next match 6,3,23", "Facilities 1,0,60", "Training 1,7,12", "Finances 1,7,13",
				"beat Bears 3,4,21", "Draft news 5,2,22", "more 1,9,77", "Mon 1 Oct 7,0,61" }, clicks);
		}

		[Fact]
		public void ALinkShowsItsStateColoursAndTheHandCursorWhilePlainTextDoesNot()
		{
			Screen.Start();
			WBMHyperLink link = Link("<#3,7,12,Team#>", 100, 50);
			WBMHyperLink plain = Link("Plain text", 300, 50);
			int clicks = 0;
			link.Clicked += delegate { clicks++; };
			plain.Clicked += delegate { clicks += 100; };
			Assert.Equal(new ColourRect(WBMHyperLink.DefaultNormalTextColor), Drawn("Team").Colours);

			// Over the link at 110, 55 the cursor becomes a hand and the text takes the hover
			// colour, then the pushed colour while the button is down; the release counts one
			// click.
			GuiSystem.Instance.InjectMousePosition(110, 55);
			Assert.True(MouseCursor.Instance.IsHand);
			Assert.Equal(new ColourRect(WBMHyperLink.DefaultHoverTextColor), Drawn("Team").Colours);
			GuiSystem.Instance.InjectMouseButtonDown(MouseButtons.Left);
			Assert.Equal(new ColourRect(WBMHyperLink.DefaultPushedTextColor), Drawn("Team").Colours);
			GuiSystem.Instance.InjectMouseButtonUp(MouseButtons.Left);
			Assert.Equal(1, clicks);

			// Plain text keeps the normal colour and no hand cursor. A click on it would add 100,
			// so clicks staying 1 shows it raised nothing.
			GuiSystem.Instance.InjectMousePosition(310, 55);
			Assert.False(MouseCursor.Instance.IsHand);
			Assert.Equal(new ColourRect(WBMHyperLink.DefaultNormalTextColor), Drawn("Plain text").Colours);
			Host.Click(plain);
			Assert.Equal(1, clicks);
			link.Disable();
			Assert.Equal(new ColourRect(WBMHyperLink.DefaultDisabledTextColor), Drawn("Team").Colours);
		}

		[Fact]
		public void LinkMarkupSplitsIntoFourPartsAndOnlyWholeMarkupIsALink()
		{
			Screen.Start();
			// Only the first three commas split, so the text keeps its comma and is trimmed. The
			// parameter 'x' is read as 0, and 'Team, two' measures 9 × 6 = 54 by 15.
			WBMHyperLink link = Link("<#3,x,12, Team, two #>", 0, 0);
			Assert.True(link.IsHyperLink);
			Assert.Equal(new object[] { 3, 0, 12, "Team, two" }, new object[] { link.FormType, link.Param, link.FormID, link.Text });
			Assert.Equal(new SizeF(54, 15), link.AbsoluteSize);

			// Without the closing '#>' the markup is shown as it is and is not a link.
			link.HyperLinkText = "<#3,7,12,Team";
			Assert.False(link.IsHyperLink);
			Assert.Equal("<#3,7,12,Team", link.Text);
			// A form type that is not a number throws instead.
			Assert.Throws<FormatException>(() => link.HyperLinkText = "<#x,7,12,Team#>");
		}

		[Fact]
		public void ALinkPlacesItselfByAlignmentOrBesideItsAnchor()
		{
			Screen.Start();
			WBMHyperLink link = Link("abcd", 500, 20);
			Assert.Equal(500, link.X);
			link.HorizontalAlignment = HorizontalAlignment.Centre;
			// 'abcd' is 24 wide: centred, it starts at 500 − 12 = 488, right-aligned at 500 − 24 =
			// 476, and the six-letter text moves it to 500 − 36 = 464.
			Assert.Equal(488, link.X);
			link.HorizontalAlignment = HorizontalAlignment.Right;
			Assert.Equal(476, link.X);
			link.HyperLinkText = "abcdef";
			Assert.Equal(464, link.X);

			WBMHyperLink anchor = Link("xy", 300, 10);
			link.AnchorGap = 5;
			link.AnchorWindow = anchor;
			// Before a direction is set, the link sits right of its anchor: 300 + 12 ('xy') + 5 =
			// 317, on the anchor's row. AnchorRight puts it to the left: 300 − 5 − 36 = 259.
			Assert.Equal(new PointF(317, 10), link.Position);
			link.AnchorDirection = AnchorDirection.AnchorRight;
			Assert.Equal(new PointF(259, 10), link.Position);
		}

		[Fact]
		public void ChangeCaptionKeepsTheRightEdgeAndTheLinkTarget()
		{
			Screen.Start();
			WBMHyperLink plain = Link("abc", 500, 20);
			plain.HorizontalAlignment = HorizontalAlignment.Right;
			plain.ChangeCaption("abcdef");
			// With right alignment the right edge stays at 500, and the new 36-pixel text starts
			// at 464.
			Assert.Equal(new[] { 464f, 500f }, new[] { plain.Rect.Left, plain.Rect.Right });
			Assert.Equal("abcdef", Screen.Texts().Last());

			WBMHyperLink link = Link("<#3,7,12,Team#>", 500, 50);
			link.HorizontalAlignment = HorizontalAlignment.Right;
			link.ChangeCaption("Longer team");
			// The target 3,7,12 is kept and only the text is swapped, 66 pixels wide from 434 to
			// 500.
			Assert.Equal("<#3,7,12,Longer team#>", link.HyperLinkText);
			Assert.Equal(new[] { 434f, 500f }, new[] { link.Rect.Left, link.Rect.Right });
			// Another link passes only its text, while markup passed as a string replaces the
			// whole target.
			link.ChangeCaption(Link("<#1,2,3,X#>", 0, 0));
			Assert.Equal(new object[] { 3, 7, 12, "X" }, new object[] { link.FormType, link.Param, link.FormID, link.Text });
			link.ChangeCaption("<#4,5,6,Whole#>");
			Assert.Equal(new object[] { 4, 5, 6, "Whole" }, new object[] { link.FormType, link.Param, link.FormID, link.Text });
			// A window without markup is refused. Assert.Throws needs the exact type, so a plain
			// Exception is expected.
			Assert.Throws<Exception>(() => link.ChangeCaption(plain));
		}

		[Fact]
		public void TheManagerBarLaysItsLinksRightToLeftAndSkipsEmptyFields()
		{
			Screen.Start();
			WBMManagerBar bar = new WBMManagerBar("Managers");
			bar.MetricsMode = MetricsMode.Absolute;
			bar.Font = FontManager.Instance.GetFont("Arial12");
			bar.Position = new PointF(0, 43);
			bar.Size = new SizeF(1024, 36);
			Host.Root.AddChild(bar);
			bar.SetFields(new List<string> { "1 October", "", "<#2,5,40,Lakers#>" });
			// Empty fields get no link and the names count only the filled ones, so three fields
			// give two links, laid leftwards from the right side.
			Assert.Equal(new[] { "manager0 945", "manager1 869" }, bar.children.Select(w => w.Name + " " + w.X));
			// Setting the fields again replaces the earlier links.
			bar.SetFields(new List<string> { "<#2,5,41,Bears#>" });
			Assert.Equal("Bears", Assert.Single(bar.children).Text);
		}

		[Fact]
		public void TheActionBarAddsHidesAndClearsLinksFromTheRightEdge()
		{
			Screen.Start();
			WBMActionBar bar = new WBMActionBar("Actions");
			bar.MetricsMode = MetricsMode.Absolute;
			bar.Font = FontManager.Instance.GetFont("Arial12");
			bar.Position = new PointF(0, 700);
			bar.Size = new SizeF(800, 40);
			Host.Root.AddChild(bar);
			bar.AddHypelinkControl("nav1", "<#4,1,50,Sell#>");
			WBMHyperLink buy = bar.AddHypelinkControl("nav2", "<#4,2,51,Buy more#>");
			// Links are laid from the right: 'Sell' ends at 752 + 24 = 776, and 'Buy more' ends 24
			// pixels before that starts, at 680 + 48 = 728.
			Assert.Equal(new[] { 752f, 680f }, bar.Children.Select(w => w.X));
			// Y is relative to the bar: (40 − 15) / 2 = 12.5.
			Assert.Equal(12.5f, buy.Y);

			bar.HideHyperlinks();
			// Hidden links no longer count for placement or drawing: 'New' ends at 758 + 18 = 776
			// again and is the only text shown.
			Assert.Equal(758, bar.AddHypelinkControl("nav3", "<#4,3,52,New#>").X);
			Assert.Equal(new[] { "New" }, Screen.Texts());
			// ClearChildern removes the links outright, and placement starts from the right edge
			// once more.
			bar.ClearChildern();
			Assert.Equal(0, bar.ChildCount);
			Assert.Equal(758, bar.AddHypelinkControl("nav4", "<#4,3,52,New#>").X);
		}

		[Fact]
		public void TheTopBarButtonsEnableEachOtherAndRaiseTheirEvents()
		{
			Screen.Start();
			WBMTopBar bar = new WBMTopBar("Top");
			bar.MetricsMode = MetricsMode.Absolute;
			bar.Font = FontManager.Instance.GetFont("Arial12");
			bar.Size = new SizeF(1024, 36);
			Host.Root.AddChild(bar);
			bar.Initialize();
			List<string> events = new List<string>();
			bar.ForwardClicked += delegate { events.Add("forward"); };
			bar.BackwardClicked += delegate { events.Add("backward"); };
			bar.UpdateDate("<#7,0,60,Mon 1 Oct 2012#>");
			bar.UpdateOptions("<#8,0,61,Options#>");
			// The date is centred on 512, half of 1024; the options link sits at 961, 10 and the
			// disabled back button at 10, 14.
			Assert.Equal(512, bar.GetDateControl().PixelRect.Left + bar.GetDateControl().Width / 2);
			Assert.Equal(new[] { 961f, 10f }, new[] { bar.GetOptionsControl().PixelRect.Left, bar.GetOptionsControl().PixelRect.Top });
			RenderedItem back = Screen.Images().Single(d => d.Name == "WBMPreviousScreenButtonDisabled");
			Assert.Equal(new[] { 10f, 14f }, new[] { back.Rect.Left, back.Rect.Top });

			// Forward starts disabled, so this click raises nothing.
			Host.Click(bar.Forward);
			Assert.Empty(events);
			bar.ForwardState = ButtonState.Enabled;
			Host.Click(bar.Forward);
			// The forward click is expected to enable Back, whose click then raises the backward
			// event.
			Assert.False(bar.Back.IsDisabled);
			Host.Click(bar.Back);
			Assert.Equal(new[] { "forward", "backward" }, events);
		}

		/// <summary>
		/// A news panel 200 pixels wide and one line high at x, y on the screen.
		/// </summary>
		static WBMNews News(string name, float x, float y)
		{
			WBMNews news = new WBMNews(name);
			news.MetricsMode = MetricsMode.Absolute;
			news.Font = FontManager.Instance.GetFont("Arial12");
			news.Position = new PointF(x, y);
			news.Size = new SizeF(200, 20);
			Host.Root.AddChild(news);
			return news;
		}

		[Fact]
		public void NewsWrapsWordsAndLinksBetweenSeparatorsAndGrowsToFit()
		{
			Screen.Start();
			WBMNews news = News("News", 100, 100);
			news.LinkColor = WBMConstants.LinkColor;
			news.NormalColor = WBMConstants.NormalColor;
			// A null list adds nothing.
			news.AddNews(null);
			news.AddNews(new List<string> { "The <#2,5,40,Lakers#> won", "Player <#3,9,41,Bo Li#> signed" });

			// Items are split into words and links, and the separator item is drawn between the
			// two news items.
			Assert.Equal(new[] { "The", " ", "Lakers", " won", "< #dot#> ", "Player", " ", "Bo Li", " signed" }, Screen.Texts());
			RenderedItem link = Drawn("Bo Li");
			// At 6 pixels a character the first line reaches 180 before 'Bo Li', whose 30 pixels
			// would pass the 200 width. So it wraps to y 115, and the panel grows to two 15-pixel
			// lines, 30.
			Assert.Equal(new[] { 100f, 115f }, new[] { link.Rect.Left, link.Rect.Top });
			Assert.Equal(new ColourRect(WBMConstants.LinkColor), link.Colours);
			Assert.Equal(new ColourRect(WBMConstants.NormalColor), Drawn("Player").Colours);
			Assert.Equal(30, news.Height);

			// A tag never closed and a last '<' are plain text.
			News("Other", 100, 300).AddNews(new List<string> { "<#2,5,40,Lakers#> won <#3,9", "Bears <" });
			// Skip(9) passes over the nine texts of the first panel.
			Assert.Equal(new[] { "Lakers", " won", " <#3,9", "< #dot#> ", "Bears", " <" }, Screen.Texts().Skip(9));
		}

		[Fact]
		public void ACaptionIsSplitIntoLinesCentredOnThePanelOrEndingAtItsRightEdge()
		{
			Screen.Start();
			WBMNews news = News("Caption", 100, 400);
			news.AddCaption("National team news\n\nThe coach picked twelve players for the summer games", HorizontalTextFormat.WordWrapLeftAligned,
				HorizontalAlignment.Centered);

			GuiSystem.Instance.RenderGui();
			// Centring in the 200-pixel panel: 18 characters are 108 wide, giving 100 + 46 = 146;
			// 31 characters are 186 wide, giving 107; 20 characters are 120 wide, giving 140.
			// Adding ' for' would make 35 characters, 210 pixels, so the second line breaks before
			// it.
			Assert.Equal(new[] { "National team news 146,415", "The coach picked twelve players 107,430", "for the summer games 140,445" },
				GuiSystem.Instance.Renderer.Drawn.Where(d => d.Kind == RenderedKind.Text).Select(d => d.Name + " " + d.Rect.Left + "," + d.Rect.Top));
			// The height ends at the last line's bottom: 445 + 15 − 400 = 60.
			Assert.Equal(60, news.Height);

			// right-aligned lines end at the panel's right edge
			WBMNews right = News("Right", 400, 100);
			right.AddCaption("Transfer news\nAll done", HorizontalTextFormat.WordWrapLeftAligned, HorizontalAlignment.Right);
			GuiSystem.Instance.RenderGui();
			// 400 + 200 = 600 for both lines, one 15-pixel row apart.
			Assert.Equal(new[] { "Transfer news 600,115", "All done 600,130" }, GuiSystem.Instance.Renderer.Drawn
				.Where(d => d.Kind == RenderedKind.Text && d.Rect.Top < 400).Select(d => d.Name + " " + d.Rect.Right + "," + d.Rect.Top));
		}
	}
}
