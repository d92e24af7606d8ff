/*
 * Checks how the browse screen's scene draws and moves: a facility's still and animated images, a
 * visitor walking a path, the park's placed props, and the summer camp cards. Every test first
 * starts the host through Screen and defines the images it needs in named imagesets before the
 * code under test asks for them. Time is driven with chosen elapsed values. Results are read back
 * from the test renderer's record of drawn items, usually as "name rect" strings from Drawn. The
 * GUI system, imageset manager, renderer, RandomEx.Instance and ParkBuilder.Instance are shared
 * singletons that the tests set up and change in place.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Sollano.Framework.Core;
using Sollano.Framework.UI;
using Sollano.WBM.Controls.Example;
using Sollano.WBM.Data.DB;
using Xunit;

namespace Sollano.WBM.Controls.Tests
{
	public class SceneTests
	{
		/// <summary>
		/// The SQL, empty by default, seeds the test database before the browse window is added and
		/// initialised, so its rows already exist when the window starts.
		/// </summary>
		static WBMBrowse Browse(string sql = "")
		{
			Screen.Start(sql);
			return Screen.AddBrowse();
		}

		/// <summary>
		/// The gym's building image: 64 x 48, opaque only from (16, 8) to (48, 48), in the default
		/// facility imageset, loaded from a PNG as the game's art is.
		/// </summary>
		static WBMFacility Gym()
		{
			// The PNG goes to a fixed temp path and is overwritten on each call.
			string folder = Path.Combine(Path.GetTempPath(), "SceneTests");
			Directory.CreateDirectory(folder);
			string file = Path.Combine(folder, "gym.png");
			// A new Bitmap starts fully transparent, so only the 32 x 40 brown block from (16,8)
			// to (48,48) is opaque, which gives the two alpha checks in the first test.
			using (Bitmap bitmap = new Bitmap(64, 48))
			{
				using (Graphics g = Graphics.FromImage(bitmap))
				{
					g.FillRectangle(Brushes.Brown, 16, 8, 32, 40);
				}
				bitmap.Save(file);
			}
			// Each call creates "FacilityImages" with a fresh renderer texture and loads the PNG
			// into it. "Gym_1" spans the whole 64 x 48 texture, transparent margin included.
			Imageset imageset = ImagesetManager.Instance.CreateImageset("FacilityImages", GuiSystem.Instance.Renderer.CreateTexture());
			imageset.Texture.LoadFromFile(file);
			imageset.DefineImage("Gym_1", PointF.Empty, new SizeF(64, 48), PointF.Empty);

			// Position (100,200) plus the 64 x 48 image gives the Rect (100,200,164,248) the tests
			// expect: right is 100+64 and bottom is 200+48.
			WBMFacility facility = new WBMFacility("FacilityGym", FacilityType.Gym);
			facility.Position = new PointF(100, 200);
			facility.Level = 1;
			facility.Image = imageset.GetImage("Gym_1");
			return facility;
		}

		/// <summary>
		/// Clears the renderer's record, runs the action and returns each drawn item as "name
		/// rect", for example "Gym_1 (100,200,164,248)". The result therefore holds only what that
		/// one action drew.
		/// </summary>
		static List<string> Drawn(Action draw)
		{
			GuiSystem.Instance.Renderer.ClearDrawn();
			draw();
			return GuiSystem.Instance.Renderer.Drawn.Select(d => d.Name + " " + d.Rect).ToList();
		}

		[Fact]
		public void FacilityGivesItsRectAndBuildingPixelsAndDrawsItsStillImage()
		{
			WBMBrowse browse = Browse();
			WBMFacility facility = Gym();

			Assert.Equal(new Rect(100, 200, 164, 248), facility.Rect);
			// a point is on the building only where its own pixels are opaque
			Assert.Equal(255, facility.RealImage.GetPixel(20, 20).A);
			// (5,5) is inside Rect but in the transparent margin above and left of the brown
			// block, so its alpha is 0.
			Assert.Equal(0, facility.RealImage.GetPixel(5, 5).A);
			Assert.Equal(new[] { "Gym_1 (100,200,164,248)" }, Drawn(() => facility.Draw(0)));
			// a level without animation keeps the still image
			facility.IsAnimatedFacility = true;
			// InitializeAnimation returns null for the level 0 imagesets. Even with
			// IsAnimatedFacility set, the Update that follows must leave Gym_1 drawn at the same
			// rect.
			Assert.Null(facility.InitializeAnimation(browse.TryGetFacilityAnimation(FacilityType.Gym, 0)));
			facility.Update(1);
			Assert.Equal(new[] { "Gym_1 (100,200,164,248)" }, Drawn(() => facility.Draw(0)));
		}

		[Fact]
		public void AnimatedFacilityPlaysItsNumberedFramesFromBothImagesetsInPlace()
		{
			WBMBrowse browse = Browse();
			WBMFacility facility = Gym();
			facility.IsAnimatedFacility = true;
			facility.AnimationDelay = 0.2f;
			// Frames 10 to 12 are defined in the first level 1 imageset and frame 13 only in the
			// second, so the sequence shows one animation reading frames from both.
			List<Imageset> imagesets = browse.TryGetFacilityAnimation(FacilityType.Gym, 1);
			for (int frame = 0; frame < 3; frame++)
			{
				// A frame name is "gym_Level_1" followed by the frame number, so frame 0 of level
				// 1 is "gym_Level_10".
				imagesets[0].DefineImage("gym_Level_1" + frame, PointF.Empty, new SizeF(64, 48), PointF.Empty);
			}
			imagesets[1].DefineImage("gym_Level_13", PointF.Empty, new SizeF(64, 48), PointF.Empty);
			browse.AddChild(facility.InitializeAnimation(imagesets));

			List<string> frames = new List<string>();
			// With AnimationDelay 0.2, the 0.1 s update still shows frame 10, and each later
			// update moves one frame on: 11, 12, 13. After 13 the sequence goes on at 11, not 10,
			// as the expected list shows.
			foreach (float elapsed in new[] { 0.1f, 0.15f, 0.25f, 0.25f, 0.25f, 0.25f })
			{
				facility.Update(new GameTime(elapsed).ElapsedGameTime);
				frames.AddRange(Drawn(() => facility.Draw(0)));
			}
			// Every frame is drawn at the facility's own rect, so the animation replaces the still
			// image in place.
			Assert.Equal(new[] { "gym_Level_10", "gym_Level_11", "gym_Level_12", "gym_Level_13", "gym_Level_11", "gym_Level_12" }.Select(f => f + " (100,200,164,248)"), frames);

			// a list of fewer frames put in its place starts again and runs on its own frames
			facility.Animation.AnimationImageSet = new List<Imageset> { imagesets[0] };
			// With only the first imageset, three frames remain. The 0 s update shows frame 10
			// again, then 11 and 12 follow, and after the last frame it goes on at 11.
			frames.Clear();
			foreach (float elapsed in new[] { 0f, 0.25f, 0.25f, 0.25f })
			{
				facility.Update(elapsed);
				frames.AddRange(Drawn(() => facility.Draw(0)));
			}
			Assert.Equal(new[] { "gym_Level_10", "gym_Level_11", "gym_Level_12", "gym_Level_11" }.Select(f => f + " (100,200,164,248)"), frames);
		}

		[Fact]
		public void VisitorWalksItsPathFrameByFrameAndSignalsItsEnd()
		{
			// Only the host is needed here; no browse window is added.
			Screen.Start();
			int completed = 0;
			// Every visitor is built the same way, and each one adds its AnimationCompleted events
			// to the one shared completed counter, so the asserted counts add up across all
			// walkers.
			Func<List<Point>, WBMAnimatedObject> visitor = points =>
			{
				// as the facilities screen makes a visitor for each path of the group it picks
				WBMAnimatedObject person = new WBMAnimatedObject("man1");
				person.MetricsMode = MetricsMode.Pixels;
				person.Size = new SizeF(20, 20);
				person.ImageName = "man1";
				person.AnimationImageSet = ImagesetManager.Instance.GetImageset("People");
				person.Delay = 0.4f;
				person.Frames = 4;
				person.AnimationCompleted += delegate { completed++; };
				person.SetAnimation(new AnimationPath("Gate", 1, 0.1f, 10, false, false, points));
				return person;
			};
			// east and down, then back up to the west
			WBMAnimatedObject walker = visitor(new List<Point> { new Point(100, 100), new Point(130, 100), new Point(130, 120), new Point(110, 90) });

			// After a first update of 0.05 s, Redraw records nothing.
			walker.Update(0.05f);
			Assert.Empty(Drawn(() => walker.Redraw(0)));
			List<string> steps = new List<string>();
			// Nine 0.1 s updates walk the path in 10-pixel steps. The 30 px east leg takes 3 steps
			// and the 20 px down leg takes 2. The 36 px leg from (130,120) to (110,90) takes 4:
			// one step is about (-5.5,-8.3), giving (124.5,111.7), recorded as 124,112, and the
			// last step lands on (110,90). The name reads "man1we" until that north-west leg turns
			// it to "man1ew". The frame number cycles 1 to 4 and does not restart at a new leg.
			for (int i = 0; i < 9; i++)
			{
				walker.Update(0.1f);
				steps.AddRange(Drawn(() => walker.Redraw(0)));
			}
			// Only the name and the rect's first two numbers are compared. Removing "(" and
			// keeping two comma-separated parts turns "man1we1 (110,100,130,120)" into "man1we1
			// 110,100".
			Assert.Equal(new[] { "man1we1 110,100", "man1we2 120,100", "man1we3 130,100", "man1we4 130,110", "man1we1 130,120",
				"man1ew2 124,112", "man1ew3 119,103", "man1ew4 113,95", "man1ew1 110,90" }, steps.Select(s => string.Join(",", s.Replace("(", "").Split(',').Take(2))));
			// Arriving on the last point does not yet raise AnimationCompleted.
			Assert.Equal(0, completed);
			walker.ResetAnimation();
			// After ResetAnimation the walker still faces "man1ew", and the completion is counted
			// on the update that follows.
			Assert.Equal("man1ew", Drawn(() => walker.Redraw(0)).Single().Split(' ')[0]);
			walker.Update(0.1f);
			Assert.Equal(1, completed);

			// a first leg up to the west is walked from the path's first point
			WBMAnimatedObject climber = visitor(new List<Point> { new Point(400, 500), new Point(370, 480), new Point(390, 470) });
			List<PointF> walked = new List<PointF>();
			// A 0.5 s update moves 10 pixels, the same as a 0.1 s one. From (400,500) toward
			// (370,480) one step is about (-8.3,-5.5), so (391.7,494.5) becomes (392,494), then
			// (383,489), (375,483), and finally the point itself.
			for (int i = 0; i < 4; i++)
			{
				climber.Update(0.5f);
				walked.Add(climber.Position);
			}
			Assert.Equal(new[] { new PointF(392, 494), new PointF(383, 489), new PointF(375, 483), new PointF(370, 480) }, walked);

			// a path of one point goes nowhere and never ends
			WBMAnimatedObject idle = visitor(new List<Point> { new Point(50, 50) });
			idle.Update(0.1f);
			idle.Update(0.1f);
			// With a single point there is no leg, so Position stays PointF.Empty rather than
			// (50,50), and no completion is added.
			Assert.Equal(PointF.Empty, idle.Position);
			Assert.Equal(1, completed);

			// past its end a walker stays at its last point and signals no more
			walker.Update(0.1f);
			walker.Update(0.1f);
			Assert.Equal(new PointF(110, 90), walker.Position);
			Assert.Equal(1, completed);

			// a new path, given mid-way through the old one, is walked from its own first point
			climber.SetAnimation(new AnimationPath("Gate", 1, 0.1f, 10, false, false, new List<Point> { new Point(200, 200), new Point(230, 200) }));
			walked.Clear();
			for (int i = 0; i < 4; i++)
			{
				climber.Update(0.5f);
				walked.Add(climber.Position);
			}
			Assert.Equal(new[] { new PointF(210, 200), new PointF(220, 200), new PointF(230, 200), new PointF(230, 200) }, walked);
			Assert.Equal(2, completed);
		}

		[Fact]
		public void ParkPlacesItsPropsOnTheirLinesAndRebuildsOnlyWhenAsked()
		{
			Screen.Start();
			// BuildingRandom0 to 5 are 30 to 35 pixels wide, and BuildingRandom17 is 120 x 80. All
			// must exist in FootballBackground before the park is first built.
			Imageset imageset = ImagesetManager.Instance.GetImageset("FootballBackground");
			for (int i = 0; i < 6; i++)
			{
				imageset.DefineImage("BuildingRandom" + i, PointF.Empty, new SizeF(30 + i, 20), PointF.Empty);
			}
			imageset.DefineImage("BuildingRandom17", PointF.Empty, new SizeF(120, 80), PointF.Empty);
			// the slots of the small-building line and of the building line
			Point[] slots = { new Point(213, 653), new Point(246, 674), new Point(279, 694), new Point(312, 715),
				new Point(311, 562), new Point(343, 582), new Point(375, 602), new Point(406, 621) };
			// Reads ParkBuilder's objects and checks them. BuildingRandom17 must come first at
			// (237,580) with its 120 x 80 size. Every other BuildingRandom prop must have its
			// top-left on one of the eight slots and keep its image's width. Returns the names in
			// order so that two builds can be compared.
			Func<List<string>> park = () =>
			{
				List<KeyValuePair<Sollano.Framework.UI.Image, Rect>> placed = ParkBuilder.Instance.ObjectsToRender.ToList();
				Assert.Equal("BuildingRandom17 (237,580,357,660)", placed[0].Key.Name + " " + placed[0].Value);
				Assert.All(placed.Skip(1).Where(p => p.Key.Name.StartsWith("BuildingRandom")), p =>
				{
					Assert.Contains(new Point((int)p.Value.Left, (int)p.Value.Top), slots);
					Assert.Equal(p.Key.Width, p.Value.Width);
				});
				return placed.Select(p => p.Key.Name).ToList();
			};

			RandomEx.Instance = new RandomEx(3);
			List<string> first = park();
			// A new seed without Rebuild gives the same names, so the park keeps its first layout.
			// Setting Rebuild lays the park out again with seed 4 and clears the flag. The
			// NotEqual check depends on seeds 3 and 4 giving different layouts.
			RandomEx.Instance = new RandomEx(4);
			Assert.Equal(first, park());
			ParkBuilder.Instance.Rebuild = true;
			List<string> rebuilt = park();
			Assert.NotEqual(first, rebuilt);
			Assert.False(ParkBuilder.Instance.Rebuild);
		}

		/// <summary>
		/// Builds the camps form from the given rows. It seeds a string template and a caption,
		/// loads the caption strings, defines the 458 x 162 card images and the dot image, then
		/// sets SummerCampDisplayResults before calling ShowSummerCampsForm. The table's columns
		/// have the default string type.
		/// </summary>
		static WBMBrowse Camps(params object[][] rows)
		{
			WBMBrowse browse = Browse("INSERT INTO StringTemplates VALUES (903, 'Camps open on %Date%'); INSERT INTO Captions VALUES (21387, '', 'Open');");
			ResourceStrings.Load(new Dictionary<string, string> { { "S_COST", "Cost" }, { "S_Club_Characteristics_Court", "Court" },
				{ "S_Club_Characteristics_Facilities", "Facilities" }, { "S_Club_Characteristics_Luxe", "Luxury" } });
			Imageset cards = ImagesetManager.Instance.GetImageset("WBMSummerCamp");
			// The card test checks both variants: the "Dis" variant is drawn for the unaffordable
			// card, and the "Act" variant marks the selected card.
			foreach (string image in new[] { "WBMSummerCamp", "WBMSummerCamp.Image.5", "WBMSummerCampDis.Image.5", "WBMSummerCampAct.Image.5" })
			{
				cards.DefineImage(image, PointF.Empty, new SizeF(458, 162), PointF.Empty);
			}
			ImagesetManager.Instance.GetImageset("WBMServerNewsIcone").DefineImage("dot_green_yellow", PointF.Empty, new SizeF(10, 10), PointF.Empty);
			DataTable table = new DataTable();
			foreach (string column in new[] { "idNom", "terrain", "Format", "luxe", "Hebergement", "prix", "Clubs", "idClub", "CountryID", "StartDate" })
			{
				table.Columns.Add(column);
			}
			foreach (object[] row in rows)
			{
				table.Rows.Add(row);
			}
			browse.SummerCampDisplayResults = table;
			browse.ShowSummerCampsForm();
			return browse;
		}

		[Fact]
		public void CampCardsFillTwoColumnsAndOneAffordableCampIsSelectedAtATime()
		{
			// Alps costs 500 and Coast 900, both within the Clubs value of 1000. Riviera costs
			// 5000, more than 1000, and is the card drawn with the Dis image that clicks never
			// select.
			WBMBrowse browse = Camps(new object[] { "Alps", 3, 2, 1, 4, 500, 1000, 1, 5, "1 July" },
				new object[] { "Coast", 2, 3, 3, 1, 900, 1000, 1, 5, "1 July" }, new object[] { "Riviera", 4, 4, 4, 4, 5000, 1000, 1, 5, "1 July" });
			Window form = browse.GetChild("SummerCampsForm");
			Func<string, Window> card = name => form.GetChild("WBMSummerCamp." + name);

			// Cards fill two columns, at x 45 and 529, and two rows, at y 84 and 244. Each card is
			// the 458 x 162 image, so Alps runs from (45,84) to (503,246).
			Assert.Equal(new[] { new Rect(45, 84, 503, 246), new Rect(529, 84, 987, 246), new Rect(45, 244, 503, 406) },
				new[] { "Alps", "Coast", "Riviera" }.Select(n => card(n).PixelRect));
			GuiSystem.Instance.RenderGui();
			List<RenderedItem> drawn = GuiSystem.Instance.Renderer.Drawn.ToList();
			// The first card's captions sit at x 265. The cost line is "Cost", then the prix
			// value, then a dollar sign: "Cost 500$".
			Assert.Equal(new[] { "Alps", "Cost 500$", "Court", "Facilities", "Luxury" }, drawn.Where(d => d.Kind == RenderedKind.Text && d.Rect.Left == 265 && d.Rect.Top < 240).Select(d => d.Name));
			// Alps shows three dots at top 143 and one at top 185, matching its terrain value 3
			// and luxe value 1.
			Assert.Equal(3, drawn.Count(d => d.Name == "dot_green_yellow" && d.Rect.Top == 143 && d.Rect.Left < 503));
			Assert.Equal(1, drawn.Count(d => d.Name == "dot_green_yellow" && d.Rect.Top == 185 && d.Rect.Left < 503));
			// Joins every text item drawn at top 27, so the header is compared whole however many
			// items it is drawn as.
			Assert.Equal("Camps open on 1 July/", string.Concat(drawn.Where(d => d.Kind == RenderedKind.Text && d.Rect.Top == 27).Select(d => d.Name)));
			Assert.Contains(drawn, d => d.Name == "WBMSummerCampDis.Image.5" && d.Rect.Top == 244);
			// A card's dots are its own children beside their titles, drawn on it wherever the screen sits.
			Window dot = card("Coast").GetChild("WBMSC.CourtStars.0");
			// Coast's first Court dot starts 333 pixels into its card, at x 862. After the browse
			// moves 50 pixels down, PixelRect is read again, so the drawn dot and card must match
			// their new rects. Position is then reset so the clicks below use the original rects.
			Assert.Equal(new Rect(862, 143, 872, 153), dot.PixelRect);
			browse.Position = new PointF(0, 50);
			List<RenderedItem> lower = Screen.Images();
			Assert.Contains(lower, d => d.Name == "dot_green_yellow" && d.Rect.Equals(dot.PixelRect));
			Assert.Contains(lower, d => d.Name == "WBMSummerCamp" && d.Rect.Equals(card("Coast").PixelRect));
			browse.Position = PointF.Empty;

			List<string> selections = new List<string>();
			// A second click on Coast clears the selection and no Act image is drawn. A third
			// click selects Coast again. Clicking Riviera keeps Coast selected. The Act image's
			// left edge shows which card is drawn active.
			foreach (string name in new[] { "Alps", "Coast", "Coast", "Coast", "Riviera" })
			{
				// on the card's picture, left of its captions, then away so no card is hovered
				Rect area = card(name).PixelRect;
				GuiSystem.Instance.InjectMousePosition(area.Left + 100, area.Top + 80);
				GuiSystem.Instance.InjectMouseButtonDown(MouseButtons.Left);
				GuiSystem.Instance.InjectMouseButtonUp(MouseButtons.Left);
				GuiSystem.Instance.InjectMousePosition(1000, 700);
				string active = string.Join(",", Screen.Images().Where(d => d.Name == "WBMSummerCampAct.Image.5").Select(d => d.Rect.Left));
				selections.Add((browse.SelectedSummerCamp == null ? "none" : browse.SelectedSummerCamp.Name) + " " + active);
			}
			Assert.Equal(new[] { "WBMSummerCamp.Alps 45", "WBMSummerCamp.Coast 529", "none ", "WBMSummerCamp.Coast 529", "WBMSummerCamp.Coast 529" }, selections);
		}

		[Fact]
		public void CampsFormWithoutCampsShowsNoCardsAndNoNews()
		{
			// With no rows, the form gets no child windows, and no drawn text item is exactly
			// "Camps".
			WBMBrowse browse = Camps();

			Assert.Empty(browse.GetChild("SummerCampsForm").children);
			Assert.DoesNotContain("Camps", Screen.Texts());
		}
	}
}
