/*
 * Checks the setup pieces that screens are built from: colours the host sets in WBMConstants,
 * WBMWidgetFactory making widgets from layout rows, the root container's popup handling, and
 * Helper's font, colour, markup, placement and rounded-panel routines. Layouts is SQL that
 * Screen.Start loads into the test database. WBMMainDbGateway reads those rows back by form or
 * list ID, and the factory turns each row into a widget. TopBarRow builds its row in memory
 * instead. Colour checks render the screen and read the colours of a drawn text item.
 */
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using Sollano.Framework.UI;
using Sollano.WBM.Controls.Example;
using Sollano.WBM.Data.DB;
using Xunit;
using HorizontalAlignment = Sollano.Framework.UI.HorizontalAlignment;

namespace Sollano.WBM.Controls.Tests
{
	public class SetUpTests
	{
		/// <summary>
		/// Rows for form 5: two input controls, one list with ID 1 plus its one column, and one
		/// news block. Colours are OLE values, so 255 is red and 65280 is green, and 255 reads back
		/// as "FFFF0000".
		/// </summary>
		const string Layouts = @"
INSERT INTO InputControls (FormID, Description, PosX, PosY, Width, Height, FontSize, MaxTxtLength, NormalColor, EmptyValue, DefaultText, INPUT_TYPE, MAX_INPUT)
	VALUES (5, 'Age', 200, 100, 80, 20, 14, 3, 255, 0, '30', 3, 69), (5, 'Name', 200, 150, 120, 20, 12, 20, 65280, 1, NULL, 2, 0);
INSERT INTO Lists (FormID, ID, PosX, PosY, Width, Height, AUTO_NUMBER, MULTISELECT_LIST) VALUES (5, 1, 10, 300, 500, 200, 1, 1);
INSERT INTO ListColumns (ListID, CAPTION, DefaultText, PosX, JUSTIFY, IMAGESET_NAME, AUTO_NUMBER) VALUES (1, '<#3,1,9,Face#>', 'f', 200, 2, 'Faces', 1);
INSERT INTO News (FormID, PosX, PosY, Width, Height, FontSize, CAPTION, LINKCOLOR, QUERY_ID) VALUES (5, 600, 100, 300, 40, 10, 'Headlines', 255, 4);";

		/// <summary>
		/// Builds a one-row table with 3 string, 12 int and 3 bool columns, in that order. The
		/// values in Rows.Add follow the same order: FontSize 16, Width 500, Height 30, bold on,
		/// italic off, and FullScreen as given. A new column needs its value added at the same
		/// place.
		/// </summary>
		static DataRow TopBarRow(bool fullScreen)
		{
			DataTable table = new DataTable();
			foreach (string name in new[] { "DefaultText", "FontFace", "CAPTION" })
			{
				table.Columns.Add(name, typeof(string));
			}
			foreach (string name in new[] { "PosX", "PosY", "FontSize", "NormalColor", "LINKCOLOR", "HOVERCOLOR", "CLICKCOLOR", "TITLE_COLOR", "SHADOWOFFSET", "JUSTIFY", "Width", "Height" })
			{
				table.Columns.Add(name, typeof(int));
			}
			foreach (string name in new[] { "FontBold", "FontItalic", "FullScreen" })
			{
				table.Columns.Add(name, typeof(bool));
			}
			return table.Rows.Add("Top", "Arial", "Caption", 0, 0, 16, 0, 0, 0, 0, 0, 0, 0, 500, 30, true, false, fullScreen);
		}

		static WBMHyperLink Link(string text, float x, float y)
		{
			WBMHyperLink link = new WBMHyperLink(text);
			link.MetricsMode = MetricsMode.Absolute;
			link.Font = FontManager.Instance.GetFont("Arial12");
			link.HyperLinkText = text;
			link.Position = new PointF(x, y);
			Host.Root.AddChild(link);
			return link;
		}

		/// <summary>
		/// Fills the popup with two identical items for the root and the sender, places it at
		/// (x,300) and registers it as a root popup. The name includes x, so popups at different x
		/// have distinct names.
		/// </summary>
		static WBMPopUpMenu Popup(string item, Window sender, float x)
		{
			WBMPopUpMenu popup = new WBMPopUpMenu("Popup" + x);
			popup.Populate(new List<string> { item, item }, Host.Root, sender);
			popup.Position = new PointF(x, 300);
			Host.Root.AddPopup(popup);
			return popup;
		}

		/// <summary>
		/// Renders the screen and returns the colours of the one text item with that name. Single
		/// throws if the text is drawn twice or not at all.
		/// </summary>
		static ColourRect Colours(string text)
		{
			GuiSystem.Instance.RenderGui();
			return GuiSystem.Instance.Renderer.Drawn.Single(d => d.Kind == RenderedKind.Text && d.Name == text).Colours;
		}

		[Fact]
		public void TheBarsDrawTheirLinksInTheColoursTheHostSetInTheConstants()
		{
			Screen.Start();
			// The manager settings are read, changed and written back, and the global link colour
			// is set, before any bar is made.
			WBMControlSettings managers = WBMConstants.ManagerBarSettings;
			managers.LinkColor = new Colour(0f, 0f, 1f);
			managers.NormalColor = new Colour(0f, 1f, 0f);
			WBMConstants.ManagerBarSettings = managers;
			WBMConstants.LinkColor = new Colour(1f, 0f, 1f);
			WBMManagerBar bar = new WBMManagerBar("Managers");
			bar.MetricsMode = MetricsMode.Absolute;
			bar.Size = new SizeF(1024, 36);
			Host.Root.AddChild(bar);
			bar.SetFields(new List<string> { "<#1,0,60,Facilities#>", "Lions" });
			WBMActionBar actions = new WBMActionBar("Actions");
			actions.MetricsMode = MetricsMode.Absolute;
			actions.Size = new SizeF(1024, 40);
			actions.Position = new PointF(0, 700);
			Host.Root.AddChild(actions);
			actions.AddHypelinkControl("nav1", "<#4,1,50,Sell#>");

			// On the manager bar, a field in link markup takes the settings' LinkColor and a plain
			// field takes their NormalColor. The action bar's link uses the global
			// WBMConstants.LinkColor instead.
			Assert.Equal(new ColourRect(managers.LinkColor), Colours("Facilities"));
			Assert.Equal(new ColourRect(managers.NormalColor), Colours("Lions"));
			Assert.Equal(new ColourRect(WBMConstants.LinkColor), Colours("Sell"));
		}

		[Fact]
		public void TheFactoryBuildsEachWidgetFromItsLayoutRow()
		{
			Screen.Start(Layouts);
			WBMWidgetFactory factory = new WBMWidgetFactory();
			// The test takes input-control row 0 as Age and row 1 as Name.
			WBMUserInput age = (WBMUserInput)factory.CreateFromRow(typeof(WBMUserInput), "Age", WBMMainDbGateway.GetInputControls(5).Rows[0]);
			WBMList list = (WBMList)factory.CreateFromRow(typeof(WBMList), "List1", WBMMainDbGateway.GetLists(5).Rows[0]);
			WBMListCell cell = (WBMListCell)factory.CreateFromRow(typeof(WBMListCell), "Cell", WBMMainDbGateway.GetListRows(1).Rows[0]);
			WBMNews news = (WBMNews)factory.CreateFromRow(typeof(WBMNews), "News1", WBMMainDbGateway.GetNews(5).Rows[0]);
			WBMTopBar top = (WBMTopBar)factory.CreateFromRow(typeof(WBMTopBar), "Top", TopBarRow(true));

			// Age's Text is its DefaultText "30", with the caret after its two characters.
			// MaxTextLength comes from MaxTxtLength 3. The font key is "Arial" plus FontSize 14,
			// and NormalColor 255 reads back as red.
			Assert.Equal(new object[] { 200f, 100f, 80f, "Arial14", "30", 2, 3, "FFFF0000" },
				new object[] { age.X, age.Y, age.Width, age.Font.Name, age.Text, age.CaratIndex, age.MaxTextLength, age.NormalTextColor.ToString() });
			Assert.Equal(new object[] { 10f, 300f, 500f, true, true }, new object[] { list.X, list.Y, list.Width, list.AutoNumber, list.MultiselectList });
			// The list's only child is a vertical scrollbar, which the factory adds.
			Assert.IsType<WBMVerticalScrollbar>(Assert.Single(list.children));
			// The cell takes its text "Face" from the caption markup's last field and its FormID 9
			// from the third field. It is an image cell using the Faces imageset, and its X is
			// 188, not the row's PosX 200.
			Assert.Equal(new object[] { "Face", 9, 188f, CellType.ImageCell, "Faces" }, new object[] { cell.Text, cell.FormID, cell.X, cell.CellType, cell.ImagesetName });
			Assert.Equal(new object[] { 600f, 300f, "Arial10", "FFFF0000", 4, "Headlines" },
				new object[] { news.X, news.Width, news.Font.Name, news.LinkColor.ToString(), news.QueryID, news.Caption });
			// FullScreen true replaces the row's 500 x 30 size with 1024 x 36. FontBold makes the
			// key "Arial16_bold", and the bar gets four children.
			Assert.Equal(new object[] { 1024f, 36f, "Arial16_bold", 4 }, new object[] { top.Width, top.Height, top.Font.Name, top.ChildCount });
		}

		[Fact]
		public void TheFactoryTakesEmptyColumnsAsDefaultsAndRefusesOtherTypes()
		{
			Screen.Start(Layouts);
			WBMWidgetFactory factory = new WBMWidgetFactory();
			WBMUserInput name = (WBMUserInput)factory.CreateFromRow(typeof(WBMUserInput), "Name", WBMMainDbGateway.GetInputControls(5).Rows[1]);
			WBMList list = (WBMList)factory.CreateFromRow(typeof(WBMList), "List1", WBMMainDbGateway.GetLists(5).Rows[0]);
			WBMTopBar top = (WBMTopBar)factory.CreateFromRow(typeof(WBMTopBar), "Top", TopBarRow(false));

			// Name's NULL DefaultText becomes empty strings, and EmptyValue 1 allows an empty
			// value.
			Assert.Equal(new object[] { string.Empty, string.Empty, true }, new object[] { name.Text, name.DefaultText, name.AllowEmptyValue });
			// The Lists row gives no maximum, so MaxSelectedRows stays 0.
			Assert.Equal(0, list.MaxSelectedRows);
			// With FullScreen false the row's own Width and Height are kept.
			Assert.Equal(new SizeF(500, 30), top.Size);
			// For a type the factory does not build from a row, it returns null rather than
			// throwing.
			Assert.Null(factory.CreateFromRow(typeof(WBMHyperLink), "Link", TopBarRow(false)));
		}

		[Fact]
		public void TheRootContainerClosesTheSubMenusOfTheMenuClickedAndHitTestsPopUps()
		{
			Screen.Start();
			WBMRootContainer root = Host.Root;
			WBMHyperLink sender = Link("<#1,1,1,Menu#>", 100, 100);
			WBMPopUpMenu first = Popup("<#1,2,1,One#>", sender, 300);
			Host.Click(first.children.OfType<WBMHyperLink>().First());
			WBMPopUpMenu second = Popup("<#1,3,1,Two#>", sender, 500);
			Assert.Equal(new[] { second }, first.GetPopupChilds());

			Host.Click(first.children.OfType<WBMHyperLink>().Last());
			WBMPopUpMenu third = Popup("<#1,4,1,Three#>", sender, 700);
			Assert.True(second.IsDestroyed);
			Assert.Equal(new[] { third }, first.GetPopupChilds());
			Assert.Equal(2, root.PopUpCount);
			Assert.True(root.IsPopupArea(new PointF(702, 302)));
			Assert.False(root.IsPopupArea(new PointF(502, 302)));

			root.MoveChildLast(sender);
			Assert.Equal(sender, root.children.Last());
			// ClearPopups removes every popup window from the root, leaving only sender among its
			// children.
			root.ClearPopups();
			Assert.Equal(new Window[] { sender }, root.children);
			Assert.Equal(0, root.PopUpCount);
			Assert.False(root.IsPopupArea(new PointF(702, 302)));
			// The first image drawn is a 1024 x 768 "WBMWindow".
			Assert.Equal(new object[] { "WBMWindow", 1024f, 768f }, Screen.Images().Select(d => new object[] { d.Name, d.Rect.Width, d.Rect.Height }).First());
		}

		[Fact]
		public void HelperMakesFontKeysAndColoursAndReadsLinkMarkup()
		{
			Screen.Start();
			// A font key is the face and size, followed by "_bold" and "_italic" when set. OLE
			// 0xFF0000 is blue, read back as "FF0000FF" in alpha, red, green, blue order.
			Assert.Equal("Arial12_bold_italic", Helper.GetFont("Arial", 12, true, true).Name);
			Assert.Equal("Arial10", Helper.GetFont("Arial", 10, false, false).Name);
			Assert.Equal("FF0000FF", Helper.ColourFromOle(0xFF0000).ToString());
			Assert.Equal(new ColourRect(new Colour(0f, 1f, 0f)), Helper.ColourRectFromOle(0x00FF00));

			// Only complete "<#...#>" markup counts as a link. GetParam reads the second field and
			// GetForm the third, and each gives 0 when that field is not a number or there is no
			// markup.
			Assert.Equal(new[] { true, false, false, false }, new[] { "<#3,7,12,Team#>", "Team", "<#3,7", null }.Select(Helper.IsHyperlink));
			Assert.Equal(new[] { 7, 0, 0 }, new[] { "<#3,7,12,Team#>", "<#3,x,12,Team#>", "Team" }.Select(Helper.GetParam));
			Assert.Equal(new[] { 12, 0, 0 }, new[] { "<#3,7,12,Team#>", "Team", "<#3,7,x,Team#>" }.Select(Helper.GetForm));
		}

#pragma warning disable 612
		/// <summary>
		/// Something called here is marked obsolete, so warning 612 is turned off around this test.
		/// </summary>
		[Fact]
		public void HelperPlacesAWindowByAlignmentOrBesideAnAnchor()
		{
			Screen.Start();
			WBMHyperLink window = Link("abcd", 100, 10);
			WBMHyperLink anchor = Link("xy", 300, 10);
			// "abcd" at x 100 with alignment 1 moves to 76. Resized to width 25 at x 101,
			// alignment 2 moves it to 89.
			Helper.AdjustWindowPosition(window, Helper.GetHorizontalAlignment(1));
			Assert.Equal(76, window.X);
			window.Position = new PointF(101, 10);
			window.Width = 25;
			Helper.AdjustWindowPosition(window, 2);
			Assert.Equal(89, window.X);
			Helper.AdjustWindowPosition(window, anchor, AnchorDirection.AnchorLeft, 5);
			Assert.Equal(317, window.X);
			// Beside the anchor at 300 with a 5-pixel gap, direction 1 gives 300 - 5 - 25 = 270,
			// where AnchorLeft gave 317. Direction 5 leaves x unchanged, and code 7 maps to Left.
			Helper.AdjustWindowPosition(window, anchor, Helper.GetAnchorDirection(1), 5);
			Assert.Equal(270, window.X);
			Helper.AdjustWindowPosition(window, anchor, Helper.GetAnchorDirection(5), 5);
			Assert.Equal(270, window.X);
			Assert.Equal(HorizontalAlignment.Left, Helper.GetHorizontalAlignment(7));
		}
#pragma warning restore 612

		[Fact]
		public void HelperDrawsARoundedPanelOneCornerOutsideTheRectWithItsOutlineAround()
		{
			Screen.Start();
			GuiSystem.Instance.Renderer.ClearDrawn();
			// The nine panel pieces, topLeft2 to bottomRight2, come first, and the outline pieces
			// follow from index 9. The panel's corner starts 7 pixels outside the rect at (93,93),
			// and the outline's starts 8 outside at x 92. The outline's bottomRight ends on the
			// rect's right edge, 300. Panel pieces carry the given alpha 0.5, and outline pieces
			// use Helper.OutlineColor.
			Helper.DrawRoundedRect(new Rect(100, 100, 300, 200), true, 0.5f, 0f);
			List<RenderedItem> drawn = GuiSystem.Instance.Renderer.Drawn;
			Assert.Equal(new[] { "topLeft2", "center2", "bottomRight2", "topLeft", "bottomRight" },
				new[] { drawn[0], drawn[4], drawn[8], drawn[9], drawn[17] }.Select(d => d.Name));
			Assert.Equal(new[] { 93f, 93f, 101f, 191f, 92f, 300f }, new[] { drawn[0].Rect.Left, drawn[0].Rect.Top, drawn[4].Rect.Left,
				drawn[4].Rect.Bottom, drawn[9].Rect.Left, drawn[17].Rect.Right });
			Assert.Equal(0.5f, drawn[0].Colours.TopLeft.Alpha, 2);
			Assert.Equal(Helper.OutlineColor, drawn[9].Colours);

			GuiSystem.Instance.Renderer.ClearDrawn();
			// This overload draws 9 items running from x 92 to 300, with
			// Helper.DefaultOverlayAlpha. drawn still refers to the list read earlier, so these
			// checks rely on ClearDrawn emptying that list rather than replacing it.
			Helper.DrawRoundedRect(new Rect(100, 100, 300, 200), 0f);
			Assert.Equal(new[] { 9f, 92f, 300f }, new[] { drawn.Count, drawn[0].Rect.Left, drawn[8].Rect.Right });
			Assert.Equal(Helper.DefaultOverlayAlpha, drawn[0].Colours.TopLeft.Alpha, 2);

			// with a gap in its top edge, the outline still meets the panel's corner
			GuiSystem.Instance.Renderer.ClearDrawn();
			Helper.DrawRoundedRect(new Rect(100, 100, 300, 200), false, 0.5f, 0f, false, new PointF(40, 0), 30);
			Assert.Equal(drawn[0].Rect.Position, drawn[9].Rect.Position);
		}
	}
}
