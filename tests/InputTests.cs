/*
 * Checks the WBM input, button, progress bar, image, star and comment-line controls by building
 * them on a started screen, driving them with simulated clicks, key presses and mouse injections,
 * and reading back what the renderer recorded. Form-based tests seed database rows through
 * Screen.Start, show form 10 in a browse window and find its controls by name. The other tests
 * create controls directly, give them absolute metrics and add them to Host.Root. Expected
 * rectangles follow from text measuring 6 pixels a character and 15 pixels high.
 */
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
	public class InputTests
	{
		/// <summary>
		/// A team screen with two labels, a money input anchored to the first label, a name input
		/// and an age input (which may not stay empty).
		/// </summary>
		const string InputForm = @"
INSERT INTO Labels (FormID, ID, ControlID, PosX, PosY, Caption) VALUES (10, 1, 5, 20, 90, 'Price:'), (10, 2, 6, 20, 200, 'Age:');
INSERT INTO InputControls (FormID, Description, PosX, PosY, DefaultText, INPUT_TYPE, MAX_INPUT, CAPTION_ID, ANCHOR_GAP, NormalColor)
	VALUES (10, 'TicketPrice', 300, 90, '20', 3, 100, 5, 10, 65535);
INSERT INTO InputControls (FormID, Description, PosX, PosY, INPUT_TYPE, MaxTxtLength) VALUES (10, 'Name', 300, 300, 1, 5);
INSERT INTO InputControls (FormID, Description, PosX, PosY, DefaultText, INPUT_TYPE, EmptyValue)
	VALUES (10, 'CoachAge', 500, 200, '40', 4, 0);";

		/// <summary>
		/// Seeds the screen's data with the given SQL and shows form 10 from it.
		/// </summary>
		static WBMBrowse Show(string sql)
		{
			Screen.Start(sql);
			return ShowForm();
		}

		/// <summary>
		/// Shows form 10 with screen parameter 1 and the form's own queries in a new browse window.
		/// It is kept apart from Show so a test can define images between Screen.Start and this
		/// call, as the stars test does.
		/// </summary>
		static WBMBrowse ShowForm()
		{
			WBMBrowse browse = Screen.AddBrowse();
			browse.ShowForm(10, 1, WBMMainDbGateway.FormQueries(10));
			return browse;
		}

		/// <summary>
		/// Clicks the window and moves the caret to the end of its text.
		/// </summary>
		static void TypeAtEnd(Window input, string text)
		{
			Host.Click(input);
			// End moves the caret past any default text, so typing appends to it: '20' followed by
			// '5x' in the money test.
			Screen.Press(Keys.End);
			Screen.Type(text);
		}

		/// <summary>
		/// Single fails when the name is drawn zero times or more than once, so each use also
		/// proves the text appears exactly once.
		/// </summary>
		static RenderedItem Drawn(string name)
		{
			GuiSystem.Instance.RenderGui();
			return GuiSystem.Instance.Renderer.Drawn.Single(d => d.Name == name);
		}

		[Fact]
		public void AFormInputSitsBesideItsLabelAndCapsTypedMoneyAtItsMaximum()
		{
			// Goal ends one gap left of 'Points' (x 400, 36 wide); Lone's caption is not on the screen
			WBMBrowse browse = Show(InputForm + @"
INSERT INTO Labels (FormID, ID, ControlID, PosX, PosY, Caption) VALUES (10, 3, 14, 400, 250, 'Points');
INSERT INTO InputControls (FormID, Description, PosX, PosY, Width, INPUT_TYPE, CAPTION_ID, ANCHOR_DIRECTION, ANCHOR_GAP)
	VALUES (10, 'Goal', 100, 250, 60, 3, 14, 1, 10), (10, 'Lone', 100, 400, 60, 3, 77, 0, 10);");
			// With anchor direction 1 the input ends ten pixels left of the label, 400 − 10 − 60 =
			// 330, and it keeps the label's row, y 250.
			Assert.Equal(new PointF(330, 250), browse.GetChild("Goal").Position);
			Assert.Equal(new PointF(100, 400), browse.GetChild("Lone").Position);
			// TicketPrice is anchored to caption 5, 'Price:', so its default '20' is drawn from x
			// 66 on the label's row, 12 pixels wide and 15 high.
			Assert.Equal(new Rect(66, 90, 78, 105), Drawn("20").Rect);
			// in its row's colour, yellow
			Assert.Equal("FFFFFF00", Drawn("20").Colours.TopLeft.ToString());

			// 'x' is not a digit and is dropped, and '205' is over MAX_INPUT 100, so the text is
			// expected to be capped at 100.
			TypeAtEnd(browse.GetChild("TicketPrice"), "5x");

			Assert.Equal("100", browse.GetChild("TicketPrice").Text);
			// The left edge stays at 66 while the wider '100' moves the right edge from 78 to 84.
			Assert.Equal(new Rect(66, 90, 84, 105), Drawn("100").Rect);
		}

		[Fact]
		public void TypedCharactersFollowTheInputTypeAndTheUpperCaseSettingWithinTheMaximumLength()
		{
			WBMBrowse browse = Show(InputForm);
			WBMUserInput name = (WBMUserInput)browse.GetChild("Name");

			// '1' is filtered out and letters are upper-cased within the five-character limit.
			// After the two backspaces the text is 'ABC', and with ToUpperCase off 'cd' stays
			// lower case.
			TypeAtEnd(name, "ab1c de");
			name.ToUpperCase = false;
			Screen.Press(Keys.Back, Keys.Back);
			Screen.Type("cd");
			// 'x' is rejected, two backspaces empty '20', and of '9a' only the digit 9 is kept.
			TypeAtEnd(browse.GetChild("TicketPrice"), "x");
			Screen.Press(Keys.Back, Keys.Back);
			Screen.Type("9a");
			// One backspace leaves '4' of the default '40'. Of '5a0' the letter is dropped and the
			// text is expected to read '45', so the trailing 0 is refused too.
			TypeAtEnd(browse.GetChild("CoachAge"), "");
			Screen.Press(Keys.Back);
			Screen.Type("5a0");

			List<string> texts = Screen.Texts();
			Assert.Equal("ABCcd", name.Text);
			Assert.Contains("9", texts);
			Assert.Contains("45", texts);
		}

		[Fact]
		public void LosingFocusPutsBackTheDefaultForAnEmptyOrOutOfRangeAgeUnlessEmptyIsAllowed()
		{
			WBMBrowse browse = Show(InputForm);
			Window age = browse.GetChild("CoachAge");
			Window price = browse.GetChild("TicketPrice");

			// A single backspace leaves '4'; clicking the browse takes focus away and the age goes
			// back to its default 40.
			TypeAtEnd(age, "");
			Screen.Press(Keys.Back);
			Host.Click(browse);
			Assert.Equal("40", age.Text);

			// Emptied completely and left for another input, the age again returns to 40.
			TypeAtEnd(age, "");
			Screen.Press(Keys.Back, Keys.Back);
			Host.Click(price);
			Assert.Equal("40", age.Text);

			// The price now has focus and its '20' is erased. The test expects the price, whose
			// row gives no EmptyValue, to stay empty once focus moves to the age, which still
			// shows 40.
			Screen.Press(Keys.End, Keys.Back, Keys.Back);
			Host.Click(age);
			Assert.Equal(string.Empty, price.Text);
			Assert.Contains("40", Screen.Texts());
		}

		[Fact]
		public void APasswordStaysMaskedWhileTypedAndWhileSelected()
		{
			Screen.Start();
			WBMRegister dialog = WBMRegister.ShowRegisterDialog(null, null);
			// Typed before any click, 'bob' goes to the input that has focus when the dialog opens
			// and is expected on screen upper-cased as 'BOB'.
			Screen.Type("bob");
			Host.Click(dialog.GetChild("PasswordInput"));
			Screen.Type("se1");

			List<string> typed = Screen.Texts();
			// Shift held while pressing Home selects the typed password, so the masking is also
			// checked for selected text.
			GuiSystem.Instance.InjectKeyDown(Keys.ShiftKey);
			Screen.Press(Keys.Home);
			GuiSystem.Instance.InjectKeyUp(Keys.ShiftKey);
			List<string> selected = Screen.Texts();

			// The stored text is the upper-cased 'SE1', but no drawn string, typed or selected,
			// may contain it; '***' has one star per character.
			Assert.Equal("SE1", dialog.GetChild("PasswordInput").Text);
			Assert.Contains("BOB", typed);
			Assert.Contains("***", typed);
			Assert.Contains("***", selected);
			Assert.DoesNotContain("SE1", typed.Concat(selected));
		}

		[Fact]
		public void APushButtonDrawsItsImageForEachStateAndClicksOnlyWhenEnabled()
		{
			Screen.Start();
			Imageset set = ImagesetManager.Instance.GetImageset("WBM");
			WBMPushButton button = new WBMPushButton("Next");
			button.MetricsMode = MetricsMode.Absolute;
			button.Position = new PointF(100, 100);
			button.Size = new SizeF(40, 20);
			button.NormalImage = set.GetImage("NextNormal");
			button.HoverImage = set.GetImage("NextHover");
			button.PushedImage = set.GetImage("NextPushed");
			button.DisabledImage = set.GetImage("NextDisabled");
			int clicks = 0;
			button.Clicked += delegate { clicks++; };
			WBMPushButton plain = new WBMPushButton("Plain");
			plain.MetricsMode = MetricsMode.Absolute;
			plain.Position = new PointF(200, 100);
			plain.Size = new SizeF(40, 20);
			plain.Text = "Go";
			Host.Root.AddChild(button);
			Host.Root.AddChild(plain);

			List<string> states = new List<string>();
			// Last() is the button's image: the plain button added after it draws none, as the
			// rectangle check below confirms.
			states.Add(Screen.Images().Last().Name);
			GuiSystem.Instance.InjectMousePosition(110, 110);
			states.Add(Screen.Images().Last().Name);
			// Pressing while hovered shows the pushed image; releasing over the button is the one
			// click counted.
			GuiSystem.Instance.InjectMouseButtonDown(MouseButtons.Left);
			states.Add(Screen.Images().Last().Name);
			GuiSystem.Instance.InjectMouseButtonUp(MouseButtons.Left);
			// Once disabled, the button shows its disabled image and a further click raises
			// nothing, so clicks stays 1.
			button.Disable();
			Host.Click(button);
			states.Add(Screen.Images().Last().Name);

			Assert.Equal(new[] { "NextNormal", "NextHover", "NextPushed", "NextDisabled" }, states);
			// Position 100, 100 plus size 40 by 20.
			Assert.Equal(new Rect(100, 100, 140, 120), Screen.Images().Last().Rect);
			Assert.Equal(1, clicks);
			// The plain button's caption 'Go' is only expected once the mouse is over it.
			Assert.DoesNotContain("Go", Screen.Texts());
			GuiSystem.Instance.InjectMousePosition(210, 110);
			Assert.Contains("Go", Screen.Texts());
		}

		static WBMProgressBar ProgressBar()
		{
			Screen.Start();
			// A 12 by 8 inverted left cap, so the inverted middle starts at 100 + 12 = 112 and
			// every piece is 8 pixels tall, rows 115 to 123.
			ImagesetManager.Instance.GetImageset("WBM").DefineImage("ProgressBarLeftInverted", PointF.Empty, new SizeF(12, 8), PointF.Empty);
			WBMProgressBar bar = new WBMProgressBar("Bar");
			bar.MetricsMode = MetricsMode.Absolute;
			bar.Font = FontManager.Instance.GetFont("Arial12");
			bar.Position = new PointF(100, 100);
			bar.Size = new SizeF(200, 80);
			Host.Root.AddChild(bar);
			bar.Initialize();
			return bar;
		}

		[Fact]
		public void AProgressBarFillsItsPiecesShowsItsCaptionsAndGoesWhenDone()
		{
			WBMProgressBar bar = ProgressBar();
			bar.DisposeOnProgressDone = true;
			bar.Text = "Loading";
			bar.Caption = "Half";
			bar.Progress = 0.5f;

			// The bar runs from x 100 to 300, so half progress ends the fill at 100 + 0.5 × 200 =
			// 200. The left cap takes 100–108, the middle 108–200, and the right cap stays 0 wide;
			// the inverted middle behind them spans 112–292.
			Assert.Equal(new Rect(112, 115, 292, 123), Drawn("ProgressBarMiddleInverted").Rect);
			Assert.Equal(new Rect(100, 115, 108, 123), Drawn("ProgressBarLeft").Rect);
			Assert.Equal(new Rect(108, 115, 200, 123), Drawn("ProgressBarMiddle").Rect);
			Assert.Equal(0, Drawn("ProgressBarRight").Rect.Width);
			// The caption is drawn at the bar's top, y 100, and the text lower down, at 130.
			Assert.Equal(100, Drawn("Half").Rect.Top);
			Assert.Equal(130, Drawn("Loading").Rect.Top);

			// With DisposeOnProgressDone set, reaching 1 removes the bar from the root.
			bar.Progress = 1f;
			Assert.False(Host.Root.IsChild("Bar"));
		}

		[Fact]
		public void TheFillCutsTheLeftCapWhenSmallAndGrowsTheRightCapLastClearEmptiesItAndItStaysUnlessTold()
		{
			WBMProgressBar bar = ProgressBar();
			bar.Text = "Loading";
			// 2% of 200 is 4 pixels, less than the 8-pixel left cap, so the cap is cut to 4 and
			// the middle gets nothing.
			bar.Progress = 0.02f;
			Assert.Equal(4, Drawn("ProgressBarLeft").Rect.Width);
			Assert.Equal(0, Drawn("ProgressBarMiddle").Rect.Width);

			// 98% ends the fill at 296: the middle stops at 292 and the right cap shows its first
			// 4 pixels.
			bar.Progress = 0.98f;
			Assert.Equal(new Rect(108, 115, 292, 123), Drawn("ProgressBarMiddle").Rect);
			Assert.Equal(new Rect(292, 115, 296, 123), Drawn("ProgressBarRight").Rect);

			// Clear removes the captions and the fill. Without DisposeOnProgressDone, the bar
			// stays after reaching 1.
			bar.Clear();
			Assert.Empty(Screen.Texts());
			Assert.Equal(0, Drawn("ProgressBarLeft").Rect.Width);
			bar.Progress = 1f;
			Assert.True(Host.Root.IsChild("Bar"));
		}

		[Fact]
		public void AnImageIsDrawnStretchedOverItsWindowInItsTint()
		{
			Screen.Start();
			Imageset set = ImagesetManager.Instance.GetImageset("WBM");
			string[] names = { "Logo", "Flag", "None" };
			for (int i = 0; i < names.Length; i++)
			{
				WBMImage image = new WBMImage(names[i]);
				image.MetricsMode = MetricsMode.Absolute;
				image.Position = new PointF(50 + 100 * i, 60);
				image.Size = new SizeF(30, 40);
				// 'None' gets no image and is expected to draw nothing. Only Logo gets a tint,
				// red, while Flag is drawn in white.
				image.Image = i < 2 ? set.GetImage(names[i]) : null;
				if (i == 0)
				{
					image.BackgroundColor = ColourRect.Red;
				}
				Host.Root.AddChild(image);
			}

			List<RenderedItem> drawn = Screen.Images().Where(d => d.Imageset == "WBM").ToList();
			Assert.Equal(new[] { "Logo", "Flag" }, drawn.Select(d => d.Name));
			// Each image is stretched over its window: x 50 + 100 × i, y 60, 30 by 40.
			Assert.Equal(new Rect(50, 60, 80, 100), drawn[0].Rect);
			Assert.Equal(ColourRect.Red, drawn[0].Colours);
			Assert.Equal(new Rect(150, 60, 180, 100), drawn[1].Rect);
			Assert.Equal(ColourRect.White, drawn[1].Colours);
		}

		[Fact]
		public void FormStarsShowTheirLevelInHalfStarsAfterTheirCaption()
		{
			// Star7 has level 2.5 and Star8 level 5, both 200 wide.
			Screen.Start("INSERT INTO Stars (FormID, ControlID, PosX, PosY, Width, Level) VALUES (10, 7, 100, 100, 200, 2.5), (10, 8, 100, 130, 200, 5);");
			Imageset set = ImagesetManager.Instance.GetImageset("WBMBase");
			set.DefineImage("WBMStars", PointF.Empty, new SizeF(80, 16), PointF.Empty);
			set.DefineImage("WBMWideStars", PointF.Empty, new SizeF(80, 16), PointF.Empty);
			WBMBrowse browse = ShowForm();
			((WBMStars)browse.GetChild("Star7")).Caption.Text = "Form";

			GuiSystem.Instance.RenderGui();
			List<RenderedItem> drawn = GuiSystem.Instance.Renderer.Drawn.Where(d => d.Imageset == "WBMBase" || d.Name == "Form").ToList();

			// Each star control draws its empty 'WBMStars' strip, then 'WBMWideStars' over it.
			// Star7's caption, the only one given text, follows its strips.
			Assert.Equal(new[] { "WBMStars", "WBMWideStars", "Form", "WBMStars", "WBMWideStars" }, drawn.Select(d => d.Name));
			Assert.Equal(new Rect(100, 100, 124, 115), drawn[2].Rect);
			// Strips start 6 pixels after the caption's right edge: 124 + 6 = 130, and 100 + 6 =
			// 106 for Star8, whose caption is blank. The filled strip's clip shows level / 5 of
			// its 80 pixels: 40 for 2.5 and all 80 for 5.
			Assert.Equal(new Rect(130, 100, 210, 116), drawn[0].Rect);
			Assert.Equal(new Rect(130, 100, 170, 116), drawn[1].Clip);
			Assert.Equal(new Rect(106, 130, 186, 146), drawn[3].Rect);
			Assert.Equal(new Rect(106, 130, 186, 146), drawn[4].Clip);
		}

		[Fact]
		public void ACommentLineDrawsItsTintedLayerUnderItsSkinAndCentresItsText()
		{
			Screen.Start();
			WBMMatchCommentLine line = new WBMMatchCommentLine();
			line.MetricsMode = MetricsMode.Absolute;
			line.Position = new PointF(0, 700);
			line.Size = new SizeF(1024, 40);
			line.Font = FontManager.Instance.GetFont("Arial12");
			line.BackgroundColor = Colour.RedColour;
			line.TextColor = Colour.WhiteColour;
			line.Text = "Goal!";
			Host.Root.AddChild(line);

			GuiSystem.Instance.RenderGui();
			List<RenderedItem> drawn = GuiSystem.Instance.Renderer.Drawn.Skip(1).ToList();

			// The tinted 'CommentLineBR' layer is drawn first, in the background red, and the
			// 'CommentLineTL' skin is drawn over the whole line in white.
			Assert.Equal(new[] { "CommentLineBR", "CommentLineTL", "Goal!" }, drawn.Select(d => d.Name));
			Assert.Equal(ColourRect.Red, drawn[0].Colours);
			Assert.Equal(ColourRect.White, drawn[1].Colours);
			Assert.Equal(new Rect(0, 700, 1024, 740), drawn[1].Rect);
			// 'Goal!' is 30 by 15, so centring it in 1024 by 40 gives x (1024 − 30) / 2 = 497 and
			// y 700 + 12 = 712, with the half pixel of 12.5 dropped.
			Assert.Equal(new Rect(497, 712, 527, 727), drawn[2].Rect);
		}
	}
}
