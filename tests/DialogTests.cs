/*
 * Tests the game's dialog controls by driving them through a simulated screen. Each test calls
 * Start, shows a dialog, clicks its children with Host.Click, and then checks four things: the
 * texts and images Screen reports, the dialog's modal state, GuiSystem's modal target, and the
 * string that the event handlers append to raised. Because every handler appends "name
 * parameter;", one string comparison checks which events fired, how often, in what order and with
 * which parameter.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Sollano.Framework.Core;
using Sollano.Framework.UI;
using Sollano.WBM.Controls.Example;
using Sollano.WBM.Data.DB;
using Xunit;

namespace Sollano.WBM.Controls.Tests
{
	public class DialogTests
	{
		// The upgrade levels of the gym, as the game's query gives them: the money at hand
		// (Priority), the price, the level, the level already reached and the days it takes.
		const string Upgrades = "CREATE TABLE Upgrades (Priority INT, Cost REAL, Level INT, InProgressToLevel INT, DaysToUpgrade INT);"
			+ "INSERT INTO Upgrades VALUES (50000, 10000, 1, 1, 5), (50000, 20000, 2, 1, 10), (50000, 90000, 3, 1, 20);";

		/// <summary>
		/// Log of raised events; xUnit builds a new instance for each test, so it starts empty
		/// every time.
		/// </summary>
		string raised = string.Empty;

		/// <summary>
		/// Every test calls this first; the Upgrades script passed here creates the table that
		/// ShowUpgrades later reads through DbHelper.
		/// </summary>
		static void Start()
		{
			Screen.Start(Upgrades);
		}

		/// <summary>
		/// Returns the one top-level child of type T, or null once it has closed; SingleOrDefault
		/// throws if two are shown at once.
		/// </summary>
		static T Shown<T>() where T : Window
		{
			return Host.Root.children.OfType<T>().SingleOrDefault();
		}

		/// <summary>
		/// Builds a handler that logs its name and the event's parameter; for example, On("Ok")
		/// fired with parameter 2 appends "Ok 2;".
		/// </summary>
		MessageBoxEventHandler On(string name)
		{
			return (sender, e) => raised += name + " " + e.Parameter + ";";
		}

		/// <summary>
		/// Captions of the window's direct children, in child order, so extra children such as
		/// paging controls would show up.
		/// </summary>
		static List<string> Captions(Window window)
		{
			return window.children.Select(c => c.Text).ToList();
		}

		#region WBMMessageBox

		[Fact]
		public void EachButtonOfEachMessageBoxShowsItsCaptionRaisesItsOwnEventWithTheParameterAndClosesTheBox()
		{
			Start();
			// Localized captions differ from the English button names, so the asserts prove that
			// captions come from ResourceStrings.
			ResourceStrings.Load(new Dictionary<string, string> { { "MenuOK", "Gut" }, { "MenuCancel", "Abbrechen" },
				{ "MenuYes", "Ja" }, { "MenuNo", "Nein" }, { "Retry", "Nochmal" }, { "Abort", "Abbruch" }, { "Ignore", "Ignorieren" } });
			// Each set: how it is shown, its icon, and its buttons as name, caption and event.
			var sets = new List<Tuple<Action<int>, string, string[]>>
			{
				Tuple.Create<Action<int>, string, string[]>(p => WBMMessageBox.ShowOkDialog("Saved.", "Squad", p, On("Ok"), MessageBoxIcon.Information),
					"MessageBoxInformation", new[] { "btnOK Gut Ok" }),
				Tuple.Create<Action<int>, string, string[]>(p => WBMMessageBox.ShowOkCancelDialog("Sell?", "Squad", p, On("Ok"), On("Cancel")),
					"MessageBoxInformation", new[] { "btnOK Gut Ok", "btnCancel Abbrechen Cancel" }),
				Tuple.Create<Action<int>, string, string[]>(p => WBMMessageBox.ShowRetryCancelDialog("Failed.", "Squad", p, On("Retry"), On("Cancel")),
					"MessageBoxQuestion", new[] { "btnRetry Nochmal Retry", "btnCancel Abbrechen Cancel" }),
				Tuple.Create<Action<int>, string, string[]>(p => WBMMessageBox.ShowYesNoDialog("Fire him?", "Squad", p, On("Yes"), On("No")),
					"MessageBoxQuestion", new[] { "btnYes Ja Yes", "btnNo Nein No" }),
				Tuple.Create<Action<int>, string, string[]>(p => WBMMessageBox.ShowYesNoCancelDialog("Save?", "Squad", p, On("Yes"), On("No"), On("Cancel")),
					"MessageBoxQuestion", new[] { "btnYes Ja Yes", "btnNo Nein No", "btnCancel Abbrechen Cancel" }),
				Tuple.Create<Action<int>, string, string[]>(p => WBMMessageBox.ShowAbortRetryIgnoreDialog("No disk.", "Squad", p, On("Abort"), On("Retry"), On("Ignore")),
					"MessageBoxWarning", new[] { "btnAbort Abbruch Abort", "btnRetry Nochmal Retry", "btnIgnore Ignorieren Ignore" })
			};
			// The set's index is passed as the box parameter, so the logged event also proves
			// which box raised it.
			for (int set = 0; set < sets.Count; set++)
			{
				// Each entry splits into child name, caption and handler name; for example, "btnOK
				// Gut Ok" gives btnOK, Gut and Ok. The box is shown again for every button because
				// each click closes it.
				foreach (string[] button in sets[set].Item3.Select(b => b.Split(' ')))
				{
					raised = string.Empty;
					sets[set].Item1(set);
					WBMMessageBox box = Shown<WBMMessageBox>();
					Assert.True(box.ModalState);
					// Expected draw order: the button captions in order, then the box's Text, then
					// "Squad".
					Assert.Equal(sets[set].Item3.Select(b => b.Split(' ')[1]).Concat(new[] { box.Text, "Squad" }), Screen.Texts());
					// The icon follows the dialog kind. OkCancel shows MessageBoxInformation with
					// no icon given, RetryCancel and the YesNo kinds show MessageBoxQuestion, and
					// AbortRetryIgnore shows MessageBoxWarning.
					Assert.Contains(sets[set].Item2, Screen.Images().Select(i => i.Name));

					Host.Click(box.GetChild(button[0]));
					// Only the clicked button's handler fires, and only once; for example, Cancel
					// in set 4 leaves exactly "Cancel 4;".
					Assert.Equal(button[2] + " " + set + ";", raised);
					Assert.Null(Shown<WBMMessageBox>());
					// Closing also releases the modal target, so the next box shown in the loop
					// can become modal.
					Assert.Null(GuiSystem.Instance.ModalTarget);
				}
			}
		}

		[Fact]
		public void MessageBoxOkHandlerCanKeepTheBoxOpenWhileOtherButtonsCloseItEvenWithoutHandlers()
		{
			Start();
			WBMMessageBox box = new WBMMessageBox("Transfer", "Transfer", MessageBoxButtons.OKCancel, MessageBoxIcon.Exclamation);
			box.Parameter = 4;
			// The handler captures this flag and reads it at click time, so changing it at 106
			// changes what the second click does.
			bool keepOpen = true;
			box.OkClicked += delegate(object sender, MessageBoxEventArgs e)
			{
				raised += "Ok " + e.Parameter + ";";
				// CancelClose set to true in the Ok handler keeps the box shown and modal after
				// the click.
				e.CancelClose = keepOpen;
			};
			box.ShowDialog("The budget is too small.");
			Host.Click(box.GetChild("btnOK"));
			Assert.Equal("Ok 4;", raised);
			Assert.Same(box, Shown<WBMMessageBox>());
			Assert.True(box.ModalState);

			keepOpen = false;
			Host.Click(box.GetChild("btnOK"));
			Assert.Equal("Ok 4;Ok 4;", raised);
			Assert.Null(Shown<WBMMessageBox>());

			// All three handlers are null; Cancel must still close the box and release the modal
			// target.
			WBMMessageBox.ShowYesNoCancelDialog("Save?", "Squad", 5, null, null, null);
			Host.Click(Shown<WBMMessageBox>().GetChild("btnCancel"));
			Assert.Null(Shown<WBMMessageBox>());
			Assert.Null(GuiSystem.Instance.ModalTarget);
		}

		#endregion

		#region WBMFileDialog

		[Fact]
		public void FileDialogOkAndCancelRaiseTheirEventsWithTheParameterAndCloseIt()
		{
			Start();
			// A new dialog is made for each button because a click closes it, and raised keeps
			// growing across the loop so that 140 can check both events in order.
			foreach (string button in new[] { "btnOK", "btnCancel" })
			{
				WBMFileDialog dialog = new WBMFileDialog("Load", "Load game");
				dialog.MessageBoxButtons = MessageBoxButtons.OKCancel;
				dialog.Parameter = 3;
				dialog.OkClicked += (sender, e) => raised += "Ok " + e.Parameter + ";";
				dialog.CancelClicked += (sender, e) => raised += "Cancel " + e.Parameter + ";";
				dialog.ShowDialog("Choose a saved game.");
				Assert.True(dialog.ModalState);
				// Texts are drawn in this order: message, title, then the OK and Cancel captions.
				Assert.Equal(new[] { "Choose a saved game.", "Load game", "OK", "Cancel" }, Screen.Texts());

				Host.Click(dialog.GetChild(button));
				Assert.Null(Shown<WBMFileDialog>());
				Assert.Null(GuiSystem.Instance.ModalTarget);
			}
			Assert.Equal("Ok 3;Cancel 3;", raised);
		}

		[Fact]
		public void FileDialogOkHandlerCanKeepItOpenAPlainDialogHasOnlyOkAndCancelNeedsNoHandler()
		{
			Start();
			WBMFileDialog dialog = new WBMFileDialog("Save", "Save game");
			bool keepOpen = true;
			dialog.OkClicked += delegate(object sender, FileDialogEventArgs e)
			{
				raised += "Ok;";
				e.CancelClose = keepOpen;
			};
			dialog.ShowDialog("The name is taken.");
			// Without MessageBoxButtons set, the dialog draws only OK.
			Assert.Equal(new[] { "The name is taken.", "Save game", "OK" }, Screen.Texts());

			Host.Click(dialog.GetChild("btnOK"));
			Assert.True(dialog.ModalState);
			Assert.Same(dialog, Shown<WBMFileDialog>());
			keepOpen = false;
			Host.Click(dialog.GetChild("btnOK"));
			Assert.Equal("Ok;Ok;", raised);
			Assert.Null(Shown<WBMFileDialog>());

			// A null title draws no title text, as 168 shows.
			WBMFileDialog bare = new WBMFileDialog("Bare", null);
			bare.MessageBoxButtons = MessageBoxButtons.OKCancel;
			bare.ShowDialog("No title, no handlers.");
			Assert.Equal(new[] { "No title, no handlers.", "OK", "Cancel" }, Screen.Texts());
			Host.Click(bare.GetChild("btnCancel"));
			Assert.Null(Shown<WBMFileDialog>());
		}

		#endregion

		#region WBMRegister

		/// <summary>
		/// The first handler logs closing. The second logs the entries and sets RegisterSuccessfull
		/// from success, which decides whether Continue closes the dialog.
		/// </summary>
		WBMRegister ShowRegister(bool success)
		{
			return WBMRegister.ShowRegisterDialog((sender, e) => raised += "Closed;", delegate(object sender, RegisterEventArgs e)
			{
				raised += "Register " + e.Username + " " + e.Password + ";";
				e.RegisterSuccessfull = success;
			});
		}

		/// <summary>
		/// Each input is clicked before typing, and Continue is clicked last so that all three
		/// entries are in place when it is checked.
		/// </summary>
		static void Fill(WBMRegister dialog, string name, string password, string confirm)
		{
			Host.Click(dialog.GetChild("NameInput"));
			Screen.Type(name);
			Host.Click(dialog.GetChild("PasswordInput"));
			Screen.Type(password);
			Host.Click(dialog.GetChild("ConfirmPasswordInput"));
			Screen.Type(confirm);
			Host.Click(dialog.GetChild("Continue"));
		}

		[Fact]
		public void RegisterRaisesRegisterWithTheTypedEntriesAndClosesWhenTheHostReportsSuccess()
		{
			Start();
			WBMRegister dialog = ShowRegister(false);
			Assert.True(dialog.ModalState);
			// The name input has focus as soon as the dialog opens.
			Assert.Equal("NameInput", GuiSystem.Instance.FocusWindow.Name);
			Fill(dialog, "ann", "pw1", "pw1");
			// The entries arrive in upper case, so "ann" and "pw1" are logged as "ANN" and "PW1".
			// The host reported failure, so the dialog stays modal.
			Assert.Equal("Register ANN PW1;", raised);
			Assert.True(dialog.ModalState);

			dialog = ShowRegister(true);
			Fill(dialog, "bo", "x", "x");
			// On success, Register fires before Closed and the dialog leaves modal state.
			Assert.Equal("Register ANN PW1;Register BO X;Closed;", raised);
			Assert.False(dialog.ModalState);
		}

		[Fact]
		public void RegisterRefusesBlankOrUnmatchedEntriesWithAMessageAndBackClosesIt()
		{
			Start();
			WBMRegister dialog = ShowRegister(true);
			// A name of only a space counts as empty, just as a password of only a space does at
			// 221.
			Fill(dialog, " ", string.Empty, string.Empty);
			Assert.Contains("Name cannot be empty.", Screen.Texts());
			Fill(dialog, "ann", " ", " ");
			Assert.Contains("Password cannot be empty.", Screen.Texts());
			Fill(dialog, string.Empty, "pw", "px");
			Assert.Contains("Password doesn't match.", Screen.Texts());
			// None of the refused entries raised Register or Closed, and the dialog stays open.
			Assert.Equal(string.Empty, raised);
			Assert.True(dialog.ModalState);

			Host.Click(dialog.GetChild("Back"));
			Assert.Equal("Closed;", raised);
			Assert.False(dialog.ModalState);
		}

		#endregion

		#region WBMPopUpMenu

		/// <summary>
		/// Places a link at absolute pixels; the link text is the plain text wrapped in the
		/// "&lt;#...#&gt;" form that the menu items also use.
		/// </summary>
		static WBMHyperLink AddLink(Window parent, string text, float x, float y)
		{
			WBMHyperLink link = new WBMHyperLink(text);
			link.MetricsMode = MetricsMode.Absolute;
			link.HyperLinkText = string.Format("<#1,0,1,{0}#>", text);
			link.Position = new PointF(x, y);
			parent.AddChild(link);
			return link;
		}

		/// <summary>
		/// Row i holds "&lt;#2,i,100+i,Row i#&gt;"; for example, row 1 holds "&lt;#2,1,101,Row
		/// 1#&gt;", which the menu shows as "Row 1" with FormID 101, as 313 and 342 show.
		/// </summary>
		static DataRowCollection References(int count)
		{
			DataTable table = new DataTable();
			table.Columns.Add("Reference", typeof(string));
			for (int i = 0; i < count; i++)
			{
				table.Rows.Add(string.Format("<#2,{0},{1},Row {0}#>", i, 100 + i));
			}
			return table.Rows;
		}

		WBMPopUpMenu Menu(string name, WindowRegions region)
		{
			WBMPopUpMenu menu = new WBMPopUpMenu(name);
			menu.ClickRegion = region;
			// Logs the caption and the FormID of the clicked item; "<#1,2,4,Loan out#>" logs "Loan
			// out 4;".
			menu.HyperlinkClicked += (sender, e) => raised += ((WBMHyperLink)sender).Text + " " + ((WBMHyperLink)sender).FormID + ";";
			return menu;
		}

		[Fact]
		public void PopUpMenuOpensBelowItsLinkAndForwardsTheClickedItem()
		{
			Start();
			WBMHyperLink opener = AddLink(Host.Root, "Player", 150, 140);
			WBMPopUpMenu menu = Menu("Menu", WindowRegions.UpperLeft);
			menu.Populate(new List<string> { "<#1,2,3,Sell#>", "<#1,2,4,Loan out#>", "<#1,2,5,Release#>" }, Host.Root, opener);
			Host.Root.AddPopup(menu);

			Assert.Equal(new[] { "Player", "Sell", "Loan out", "Release" }, Screen.Texts());
			// The menu opens at the opener's left edge, 8 pixels below its bottom, and the arrow
			// image's bottom meets the menu's top.
			Assert.Equal(new PointF(opener.PixelRect.Left, opener.PixelRect.Bottom + 8), menu.PixelRect.Position);
			Assert.Equal(menu.PixelRect.Top, Screen.Images().Single(i => i.Name == "PopUpMenu.AboveLeftArrow").Rect.Bottom);
			Host.Click(menu.children[1]);
			Assert.Equal("Loan out 4;", raised);

			// thirteen items: no paging, a frame row for each, and the wheel pages nothing
			Host.Root.ClearPopups();
			WBMPopUpMenu many = Menu("Many", WindowRegions.UpperLeft);
			many.Populate(Enumerable.Range(0, 13).Select(i => "<#1,2,3,Item " + i + "#>").ToList(), Host.Root, opener);
			Host.Root.AddPopup(many);
			// Thirteen items draw one middle frame row each.
			Assert.Equal(13, Screen.Images().Count(i => i.Name == "PopUpMenu.MiddleMiddle"));
			// With no paging, the wheel has nothing to move; the call is only checked not to
			// throw.
			GuiSystem.Instance.InjectMouseWheelChange(-120);
		}

		[Fact]
		public void PopUpMenuOfMoreThanTwelveRowsPagesWithPlusMinusAndTheWheelAndItsItemsStayClickable()
		{
			Start();
			WBMPopUpMenu twelve = Menu("Twelve", WindowRegions.UpperLeft);
			// Twelve references give exactly twelve captions, with no paging children.
			twelve.InitPopupMenu(References(12), Host.Root, Host.Root, new PointF(10, 10));
			Assert.Equal(Enumerable.Range(0, 12).Select(i => "Row " + i), Captions(twelve));

			WBMPopUpMenu menu = Menu("Menu", WindowRegions.UpperLeft);
			menu.InitPopupMenu(References(15), Host.Root, Host.Root, new PointF(10, 10));
			Host.Root.AddPopup(menu);
			// With 15 references the height is 11 * 15 + 16 = 181.
			Assert.Equal(11 * 15 + 16, menu.Height);
			// Only ten rows show at a time, starting at Row 0.
			Assert.Equal(Enumerable.Range(0, 10).Select(i => "Row " + i), Captions(menu).Take(10));

			// WBMBottomMent moves the view forward by one, from Rows 0–9 to Rows 1–10.
			Host.Click(menu.GetChild("WBMBottomMent"));
			Assert.Equal(Enumerable.Range(1, 10).Select(i => "Row " + i), Screen.Texts());
			Host.Click(menu.GetChild("WBMSubMenu"));
			Host.Click(menu.GetChild("WBMSubMenu"));
			// Two WBMSubMenu clicks move back by two: Rows 1–10 become Rows 0–9, and then the view
			// wraps, putting Row 14 on top of Rows 0–8.
			Assert.Equal(new[] { "Row 14" }.Concat(Enumerable.Range(0, 9).Select(i => "Row " + i)), Screen.Texts());
			GuiSystem.Instance.InjectMouseWheelChange(-120);
			// A wheel change of -120 moves forward by one, back to Rows 0–9.
			Assert.Equal(Enumerable.Range(0, 10).Select(i => "Row " + i), Screen.Texts());
			GuiSystem.Instance.InjectMouseWheelChange(120);
			// A wheel change of +120 moves back to Row 14 followed by Rows 0–8. The links are
			// named by 1-based position, so WBMHyperLink_2 now shows Row 0, FormID 100.
			Host.Click(menu.GetChild("WBMHyperLink_2"));
			Assert.Equal("Row 0 100;", raised);
		}

		[Fact]
		public void PopUpMenuPlacesItselfByRegionBesideItsOwnerOrAboveALinkNearTheBottom()
		{
			Start();
			WBMPopUpMenu menu = Menu("Menu", WindowRegions.BottomRight);
			menu.InitPopupMenu(References(3), Host.Root, Host.Root, new PointF(600, 550));
			Host.Root.AddPopup(menu);
			// For BottomRight, the given point becomes the menu's bottom-right corner.
			Assert.Equal(new PointF(600, 550), new PointF(menu.PixelRect.Right, menu.PixelRect.Bottom));

			Host.Root.ClearPopups();
			// The opener sits near the bottom of the screen at y 740, so the menu opens above it,
			// with its bottom 8 pixels above the opener's top.
			WBMHyperLink opener = AddLink(Host.Root, "Coach", 100, 740);
			WBMPopUpMenu first = Menu("First", WindowRegions.MiddleLeft);
			first.InitPopupMenu(References(3), Host.Root, opener, PointF.Empty);
			Host.Root.AddPopup(first);
			Assert.Equal(opener.PixelRect.Top - 8, first.PixelRect.Bottom);
			Assert.Equal(first.PixelRect.Bottom, Screen.Images().Single(i => i.Name == "PopUpMenu.AboveRightArrow").Rect.Top);

			Window item = first.GetChild("WBMHyperLink_1");
			Host.Click(item);
			WBMPopUpMenu sub = Menu("Sub", WindowRegions.MiddleLeft);
			sub.InitPopupMenu(References(2), Host.Root, item, PointF.Empty);
			Host.Root.AddPopup(sub);
			// A submenu opens beside its owner's menu, 8 pixels right of its right edge and 8
			// pixels above the item's top, with the arrow's left edge on the first menu's right
			// edge.
			Assert.Equal(new PointF(first.PixelRect.Right + 8, item.PixelRect.Top - 8), sub.PixelRect.Position);
			Assert.Equal(first.PixelRect.Right, Screen.Images().Single(i => i.Name == "PopUpMenu.BelowLeftArrow").Rect.Left);
			// Because the owner is an item of first, the submenu is registered as first's only
			// popup child.
			Assert.Same(sub, first.GetPopupChilds().Single());
			Host.Click(sub.GetChild("WBMHyperLink_2"));
			Assert.Equal("Row 0 100;Row 1 101;", raised);
		}

		#endregion

		#region WBMFacilitiesUpgradePopup

		/// <summary>
		/// Reads the upgrade rows from the Upgrades table. The handlers log facility, cost, level
		/// and days, or a close.
		/// </summary>
		void ShowUpgrades(bool inUpgradeStatus, int inProgressToUpdateTo)
		{
			WBMFacilitiesUpgradePopup.ShowUpgrades(FacilityType.Gym, inUpgradeStatus, inProgressToUpdateTo,
				DbHelper.ExecuteReader("SELECT * FROM Upgrades", CommandType.Text),
				(sender, e) => raised += string.Format("Upgrade {0} {1} {2} {3};", (FacilityType)e.FacilityType, e.Cost, e.Level, e.DaysToUpgrade),
				(sender, e) => raised += "Closed;");
		}

		[Fact]
		public void ChoosingAnUpgradeLevelRaisesUpgradeFacilityThenDialogClosed()
		{
			Start();
			ShowUpgrades(false, 0);
			WBMFacilitiesUpgradePopup popup = Shown<WBMFacilitiesUpgradePopup>();
			Assert.True(popup.ModalState);
			// Level 1 is within the level reached (InProgressToLevel 1), so it shows as bought;
			// levels 2 and 3 show their prices.
			Assert.Equal(new[] { "str_WBMF_UpgradeMessage GYM", "str_WBMF_Bought", "20000 dollars", "90000 dollars" }, Screen.Texts());

			Host.Click(popup.GetChild("Gym_Level_2"));
			// The upgrade event carries level 2's row values (20000, 2, 10) and is followed by the
			// close.
			Assert.Equal("Upgrade Gym 20000 2 10;Closed;", raised);
			Assert.Null(Shown<WBMFacilitiesUpgradePopup>());
			Assert.Null(GuiSystem.Instance.ModalTarget);
		}

		[Fact]
		public void UpgradeLevelsThatCannotBeBoughtOnlyCloseThePopupAsDoesItsCloseButton()
		{
			Start();
			ShowUpgrades(false, 0);
			// Level 3 costs 90000, more than the 50000 at hand, so it gets the unavailable image.
			Assert.Equal(new[] { "Icon_Gym_Level_1", "Icon_Gym_Level_2", "ButtonOffUnavailable_Icon_Gym_Level_3" },
				Screen.Images().Where(i => i.Imageset == "Gym").Select(i => i.Name));
			// Clicking the unavailable level only closes the popup and logs "Closed;".
			Host.Click(Shown<WBMFacilitiesUpgradePopup>().GetChild("Gym_Level_3"));
			ShowUpgrades(false, 2);
			// With 2 passed in, two levels show as bought, and clicking one of them only closes
			// the popup.
			Assert.Equal(2, Screen.Texts().Count(t => t == "str_WBMF_Bought"));
			Host.Click(Shown<WBMFacilitiesUpgradePopup>().GetChild("Gym_Level_2"));
			ShowUpgrades(true, 0);
			// While an upgrade is in progress, the heading changes and clicking a level only
			// closes the popup.
			Assert.Equal("GYM str_WBMF_UpgradesInProgress", Screen.Texts()[0]);
			Host.Click(Shown<WBMFacilitiesUpgradePopup>().GetChild("Gym_Level_2"));
			Assert.Equal("Closed;Closed;Closed;", raised);
			// a tile outside a popup raises nothing and closes nothing
			WBMFacilityUpgrade tile = new WBMFacilityUpgrade("Lone");
			tile.MetricsMode = MetricsMode.Absolute;
			tile.InitializeUpgrade("Gym", 1, 10000, 5, true, false);
			Host.Root.AddChild(tile);
			Host.Click(tile);
			Host.Root.RemoveChild(tile);
			Assert.Equal("Closed;Closed;Closed;", raised);

			// a facility with no levels left still shows its popup, which closes
			WBMDbGateway.RunScript("DELETE FROM Upgrades");
			ShowUpgrades(false, 0);
			Assert.Equal(new[] { "str_WBMF_UpgradeMessage GYM" }, Screen.Texts());
			Rect close = Screen.Images().Single(i => i.Name == "CloseButton").Rect;
			// The close button is clicked by injecting a mouse position 2 pixels inside the
			// CloseButton image, then a left press and release.
			GuiSystem.Instance.InjectMousePosition(close.Left + 2, close.Top + 2);
			GuiSystem.Instance.InjectMouseButtonDown(MouseButtons.Left);
			GuiSystem.Instance.InjectMouseButtonUp(MouseButtons.Left);
			Assert.Equal("Closed;Closed;Closed;Closed;", raised);
			Assert.Null(Shown<WBMFacilitiesUpgradePopup>());
		}

		#endregion
	}
}
