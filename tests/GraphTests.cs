using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using Sollano.Framework.Core;
using Sollano.Framework.UI;
using Sollano.WBM.Controls.Example;
using Sollano.WBM.Data.DB;
using Xunit;

namespace Sollano.WBM.Controls.Tests
{
	public class GraphTests
	{
		// Form 20 holds bar graphs, form 21 line graphs, form 22 an attribute graph, each fed by its
		// query with the screen's parameter as @p0.
		const string Sql = @"
			INSERT INTO Queries VALUES
				(1, 'Income', 'SELECT 10, 100000, 2500000, 34567000, 800000 WHERE @p0 = 1', NULL),
				(2, 'Transfers', 'SELECT 10, 120, -300, 40, 5 WHERE @p0 = 1', NULL),
				(3, 'NoHistory', 'SELECT 10, 1, 2, 3, 4 WHERE @p0 = 0', NULL),
				(4, 'Weeks', 'WITH RECURSIVE w(n) AS (SELECT 0 UNION ALL SELECT n + 1 FROM w WHERE n < 11)
					SELECT ''Week '' || (n + 1), 2000 + 100 * n FROM w WHERE @p0 = 1', NULL),
				(5, 'Fans', 'SELECT ''Week '' || n, NULLIF(n, 5) * 1000 + @p0 FROM (SELECT 1 AS n UNION SELECT 2 UNION SELECT 3 UNION SELECT 4 UNION SELECT 5)', NULL),
				(6, 'Skills', 'SELECT 7, 8.5, 13, 13.5, 14.25 WHERE @p0 = 1', NULL);
			INSERT INTO BarGraphs (FormID, ID, PosX, PosY, Width, Height, Title, CurrencySymbol, ReverseBars, QUERY_ID) VALUES
				(20, 1, 10, 10, 600, 220, 'Income', ' $', 0, 1), (20, 2, 10, 250, 600, 220, 'Transfers', ' $', 1, 2),
				(20, 3, 10, 490, 600, 220, 'New club', ' $', 0, 3);
			INSERT INTO LineGraphs (FormID, ID, PosX, PosY, Width, Height, Title, NoDataLabel, QUERY_ID) VALUES
				(21, 1, 10, 10, 300, 200, 'Weeks', 'No data', 4), (21, 2, 10, 220, 300, 200, 'Fans', 'No data', 5),
				(21, 3, 10, 430, 300, 200, 'Empty', 'No data', 3), (21, 4, 320, 10, 80, 200, 'Narrow', 'No data', 5);
			INSERT INTO FormQueries VALUES (22, 6);
			INSERT INTO AttributeGraphs (FormID, ID, PosX, PosY, Height, Title, QUERY_ID, Label0, Label1, Label2, Label3, Label4)
				VALUES (22, 1, 10, 10, 200, 'Skills', 6, 'Pace', 'Power', 'Skill', 'Jump', 'Form');";

		static readonly Color Yellow = Color.FromArgb(255, 255, 0);
		static readonly Color Orange = Color.FromArgb(255, 165, 0);

		static WBMBrowse Show(int formID)
		{
			Screen.Start(Sql);
			WBMBrowse browse = Screen.AddBrowse();
			browse.ShowForm(formID, 1, WBMMainDbGateway.FormQueries(formID));
			return browse;
		}

		/// <summary>
		/// The items drawn inside the window, in drawing order.
		/// </summary>
		static List<RenderedItem> DrawnIn(Window window)
		{
			GuiSystem.Instance.RenderGui();
			Rect area = window.PixelRect;
			return GuiSystem.Instance.Renderer.Drawn.Where(d => d.Rect.Top >= area.Top && d.Rect.Top < area.Bottom && d.Name != null).ToList();
		}

		/// <summary>
		/// Draws the screen and reads the graph's picture back from the file of the texture it was
		/// drawn from.
		/// </summary>
		static Bitmap Picture(WBMLineGraph graph)
		{
			GuiSystem.Instance.RenderGui();
			string file = GuiSystem.Instance.Renderer.Drawn.Last(d => d.Imageset == "WBMBaseGraph_" + graph.Name).Texture.Name;
			using (Bitmap saved = new Bitmap(file))
			{
				return new Bitmap(saved);
			}
		}

		static bool Is(Bitmap picture, int x, int y, Color colour)
		{
			return picture.GetPixel(x, y).ToArgb() == colour.ToArgb();
		}

		/// <summary>
		/// The X axis row (the one row white along most of the axis, which starts at x 40) and the
		/// height of the Y axis above it.
		/// </summary>
		static void Axes(Bitmap picture, out int y0, out int height)
		{
			y0 = Enumerable.Range(0, picture.Height).First(y => Enumerable.Range(40, 200).Count(x => Is(picture, x, y, Color.White)) > 180);
			height = y0 - Enumerable.Range(0, y0).First(y => Is(picture, 40, y, Color.White));
		}

		/// <summary>
		/// The pixel row of a value on a Y axis from min to max.
		/// </summary>
		static int Row(int y0, int height, float min, float max, float value)
		{
			return y0 - height + (int)(height / (max - min) * (max - value));
		}

		[Fact]
		public void BarGraphsShowTheirHistoryInOrderOrReversedWithTitleAmountsAndSeasons()
		{
			WBMBrowse browse = Show(20);

			List<RenderedItem> income = DrawnIn(browse.GetChild("BarGraph1"));
			Assert.Equal(new[] { "Income", "Amount ($)", "35000000", "100000 $", "2500000 $", "Season 11-12", "34567000 $", "Season 12-13", "800000 $", "Season 13-14" },
				income.Where(d => d.Kind == RenderedKind.Text).Select(d => d.Name));
			// the largest value rounds up to 35000000, drawn 145 pixels tall
			Assert.Equal(new[] { 0f, 10f, 143f, 3f }, income.Where(d => d.Name == "barwhite").Select(d => d.Rect.Height));
			List<RenderedItem> transfers = DrawnIn(browse.GetChild("BarGraph2"));
			Assert.Equal(new[] { "Transfers", "Amount ($)", "310", "5 $", "Season 6-7", "40 $", "Season 7-8", "-300 $", "Season 8-9", "120 $" },
				transfers.Where(d => d.Kind == RenderedKind.Text).Select(d => d.Name));
			Assert.Equal(new[] { 2f, 18f, 140f, 56f }, transfers.Where(d => d.Name == "barwhite").Select(d => d.Rect.Height));
			// a club without history keeps flat bars and a zero scale
			List<RenderedItem> none = DrawnIn(browse.GetChild("BarGraph3"));
			Assert.Equal("0", none.Where(d => d.Kind == RenderedKind.Text).ElementAt(2).Name);
			Assert.All(none.Where(d => d.Name == "barwhite"), d => Assert.Equal(0f, d.Rect.Height));
		}

		[Fact]
		public void LineGraphDrawsTheLineAndMarkersOnANiceScaleWithThinnedWeekLabels()
		{
			WBMBrowse browse = Show(21);
			Bitmap picture = Picture((WBMLineGraph)browse.GetChild("LineGraph1"));
			int y0, height;
			Axes(picture, out y0, out height);

			// 2000..3100 gets the nice scale 2000..3200; twelve weeks 20 pixels apart from the Y axis
			for (int i = 0; i < 12; i++)
			{
				int x = 40 + 20 * i, y = Row(y0, height, 2000, 3200, 2000 + 100 * i);
				Assert.True(Is(picture, x, y, Yellow), "marker " + i);
				if (i < 11)
				{
					int along = y + (Row(y0, height, 2000, 3200, 2100 + 100 * i) - y) * 4 / 5;
					Assert.True(Enumerable.Range(along - 1, 3).Any(row => Is(picture, x + 16, row, Orange)), "line " + i);
				}
				// the labels don't fit side by side: the last week and every third before it keep theirs
				if (i > 0)
				{
					Assert.Equal(i % 3 == 2, Is(picture, x, y0 - 3, Color.White));
				}
			}
			// on a 20 pixel axis not even one label fits: the last week's is drawn alone
			Bitmap narrow = Picture((WBMLineGraph)browse.GetChild("LineGraph4"));
			Assert.Equal(new[] { false, false, false, true }, new[] { 40, 45, 50, 55 }.Select(x => Is(narrow, x, y0 - 3, Color.White)));
		}

		[Fact]
		public void LineGraphWithoutRowsShowsTheNoDataText()
		{
			WBMBrowse browse = Show(21);
			Bitmap picture = Picture((WBMLineGraph)browse.GetChild("LineGraph3"));

			int middle = picture.Height / 2;
			Assert.True(Enumerable.Range(middle - 8, 16).Sum(y => Enumerable.Range(60, 200).Count(x => Is(picture, x, y, Color.White))) > 20);
			Assert.DoesNotContain(Enumerable.Range(0, picture.Width), x => Enumerable.Range(0, picture.Height).Any(y => Is(picture, x, y, Yellow)));
		}

		[Fact]
		public void LineGraphLoadedAgainShowsOnlyTheNewRowsOnTheirScale()
		{
			WBMBrowse browse = Show(21);
			WBMLineGraph graph = (WBMLineGraph)browse.GetChild("LineGraph2");
			Picture(graph);

			graph.LoadData(DbHelper.ExecuteReader("Fans", CommandType.StoredProcedure, 5000), 0, 1);
			Bitmap picture = Picture(graph);
			int y0, height;
			Axes(picture, out y0, out height);

			// 6000..9000 replace 1001..4001 (week 5's NULL is left out); week 2's 7000 is its only
			// marker, on the scale 6000..9000
			int week2 = 40 + 60, row = Row(y0, height, 6000, 9000, 7000);
			Assert.True(Is(picture, week2, row, Yellow));
			Assert.All(Enumerable.Range(0, picture.Height).Where(y => Is(picture, week2, y, Yellow)), y => Assert.InRange(y, row - 3, row + 3));
		}

		[Fact]
		public void AttributesGraphColoursItsBarsByValueAndHeadsWithTheFifth()
		{
			WBMBrowse browse = Show(22);

			List<RenderedItem> drawn = DrawnIn(browse.GetChild("AttributeGraph1"));
			Assert.Equal(new[] { "Pace", "Power", "Skill", "Jump", "Form : 14.3" }, drawn.Where(d => d.Kind == RenderedKind.Text).Select(d => d.Name));
			List<RenderedItem> bars = drawn.Where(d => d.Name == "Bar").ToList();
			Assert.Equal(new[] { 52f, 63f, 97f, 101f }, bars.Select(d => d.Rect.Height));
			Assert.Equal(new[] { Color.Lime, Color.Orange, Color.Orange, Color.Red }.Select(c => (uint)c.ToArgb()), bars.Select(d => d.Colours.TopLeft.ToArgb()));
		}
	}
}
