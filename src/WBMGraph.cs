using System;
using System.Data;
using System.Drawing;
using Sollano.Framework.UI;
using Image = Sollano.Framework.UI.Image;

namespace Sollano.WBM.Controls
{
	/// <summary>
	/// Graph for Team History window.
	/// </summary>
	public class WBMGraph : Window
	{
		// caption
		private string text = null;
		// text under the bars
		private string thisSeasonText = null;
		// currency
		private string currencySymbol = null;
		// the year of the first bar
		private int year;
		// values of the bars
		private int[] values = new int[4];
		// an image of a bar, to be stretched to the appropriate size for each bar.
		private Image imgBackground;
		private Image bar;
		// determines the order in which the bars are drawn
		private bool reverse = false;

		/// <summary>
		/// Constructor
		/// </summary>
		public WBMGraph(string name) : base("Sollano.WBM.Graph", name)
		{
			Imageset imageset = ImagesetManager.Instance.GetImageset("WBM.Menu");
			imgBackground = imageset.GetImage("graph");
			bar = imageset.GetImage("barwhite");
		}

		/// <summary>
		/// Gets or sets Reverse. Setting it to True draws the values in reverse order.
		/// </summary>
		public bool Reverse
		{
			get { return reverse; }
			set { reverse = value; }
		}

		/// <summary>
		/// Gets or sets Caption.
		/// </summary>
		public string Title
		{
			get { return text; }
			set { text = value; }
		}

		/// <summary>
		/// Gets or sets ThisSeasonText.
		/// </summary>
		public string ThisSeasonText
		{
			get { return thisSeasonText; }
			set { thisSeasonText = value; }
		}

		/// <summary>
		/// Gets or sets CurrencySymbol.
		/// </summary>
		public string CurrencySymbol
		{
			get { return currencySymbol; }
			set { currencySymbol = value; }
		}

		/// <summary>
		/// Gets or sets Year.
		/// </summary>
		public int Year
		{
			get { return year; }
			set { year = value; }
		}

		/// <summary>
		/// Gets or sets Values.
		/// </summary>
		public int[] Values
		{
			get { return values; }
			set { values = value; }
		}

		/// <summary>
		/// Reads the first row: the year of the first bar in field xAxisField and the four bar
		/// values in the four fields after yAxisField. A reader with no rows changes nothing.
		/// </summary>
		public void LoadData(IDataReader reader, int xAxisField, int yAxisField)
		{
			if (reader.Read())
			{
				year = Convert.ToInt32(reader[xAxisField]);
				for (int counter = 0; counter < 4; counter++)
				{
					values[counter] = Convert.ToInt32(reader[yAxisField + 1 + counter]);
				}
			}
			reader.Close();
			RequestRedraw();
		}

		protected override void DrawSelf(float z)
		{
			// draw the background image
			Rect destRect = this.UnclippedInnerRect;
			Rect clipRect = this.PixelRect.GetIntersection(destRect);
			int maxValue;
			// Exactly four values are read, so Values must hold at least four entries.
			maxValue = Math.Abs(values[0]);
			maxValue = Math.Max(maxValue, Math.Abs(values[1]));
			maxValue = Math.Max(maxValue, Math.Abs(values[2]));
			maxValue = Math.Max(maxValue, Math.Abs(values[3]));
			if (maxValue != 0)
			{
				// Dividing by Log10(10), which is 1, leaves the truncated base-10 log minus one.
				int roundMax = (int)(Math.Log10(maxValue) / Math.Log10(10)) - 1;
				if (roundMax > 0)
				{
					// Rounds the largest value up to the next step of 10^roundMax. Example: 34567
					// gives roundMax 3, so 34 + 1 = 35 steps, 35000. Values under 100 give
					// roundMax of 0 or less and stay as they are.
					maxValue = ((int)(maxValue / Math.Pow(10, roundMax)) + 1) * (int)Math.Pow(10, roundMax);
				}
			}
			// Bars are scaled so the rounded maximum is 145 pixels tall. An all-zero set gives a
			// factor of 0 and flat bars rather than a division by zero.
			float pixelsPerUnit = maxValue != 0 ? (float)145 / maxValue : 0f;

			imgBackground.Draw(destRect, z, clipRect, ColourRect.White);
			
			// create the Rects for the text
			Rect seasonRect = new Rect(); seasonRect.Position = new PointF(destRect.Left + 79, destRect.Top + 180); seasonRect.Size = new SizeF(119, this.Font.LineSpacing);
			// Bars are 94 wide and 119 apart, starting 13 inside the 119-wide label slots at 79,
			// so each bar sits centred under its label.
			Rect barRect = new Rect(); barRect.Position = new PointF(destRect.Left + 92, 0); barRect.Size = new SizeF(94, 0);
			Rect amountRect = new Rect(); amountRect.Position = new PointF(destRect.Left + 79, destRect.Top + 50); amountRect.Size = new SizeF(119, this.Font.LineSpacing);
			// draw the headline caption
			Rect caption = new Rect(); caption.Position = new PointF(destRect.Left, destRect.Top); caption.Size = new SizeF(destRect.Width, this.Font.LineSpacing);
			this.Font.DrawText(text, caption, z, HorizontalTextFormat.Centred, ColourRect.White);
			// draw "Amount ($)" above the baseline
			Rect amountHeader = new Rect(); amountHeader.Position = new PointF(destRect.Left, destRect.Bottom - 2 * Font.LineSpacing); amountHeader.Size = new SizeF(60, this.Font.LineSpacing);
			this.Font.DrawText("Amount ($)", amountHeader, z, HorizontalTextFormat.RightAligned, ColourRect.White);
			// draw the maximum bar value, which roughly corresponds to the value at the top of the graph
			Rect maxValueRect = new Rect(); maxValueRect.Position = new PointF(destRect.Left, destRect.Top + Font.LineSpacing - 5); maxValueRect.Size = new SizeF(60, this.Font.LineSpacing);
			// The top label is the rounded maximum, not the largest raw value.
			this.Font.DrawText(maxValue.ToString(), maxValueRect, z, HorizontalTextFormat.RightAligned, ColourRect.White);
 
			// Reverse changes only the order in which values are drawn and the season labels;
			// slots still fill from left to right.
			if (reverse)
			{
				//draw the bars
				for (int counter = 3; counter >=0; counter--)
				{
					// Negative values are drawn with their magnitude; only the amount text keeps
					// the sign.
					barRect.Size = new SizeF(barRect.Width, (int)(pixelsPerUnit * Math.Abs(values[counter])));
					// The baseline is 175 below the top, so bars grow upward from it.
					barRect.Position = new PointF(barRect.Left, destRect.Top + 175 - barRect.Height);
					bar.Draw(barRect, z, clipRect, ColourRect.Red);
					barRect.Offset(119, 0);
					// draw the value above the bars
					amountRect.Position = new PointF(amountRect.Left, barRect.Top - 20);
					string barAmount = string.Format("{0}{1}", values[counter], currencySymbol);
					this.Font.DrawText(barAmount, amountRect, z, HorizontalTextFormat.Centred, ColourRect.White);
					amountRect.Offset(amountRect.Width, 0);
					// draw the text under the bars
					string s = this.thisSeasonText;
					// Index 0 always gets ThisSeasonText; the others get a season label from Year.
					if (counter > 0)
					{
						// Reverse mode counts back from Year. Example: Year 10 and index 1 give
						// "Season 8-9".
						s = string.Format("Season {0}-{1}", year - (counter + 1), year - counter);
					}
					this.Font.DrawText(s, seasonRect, z, HorizontalTextFormat.Centred, ColourRect.White);
					seasonRect.Offset(seasonRect.Width, 0);
				}
			}
			else
			{
				//draw the bars
				for (int counter = 0; counter < 4; counter++)
				{
					barRect.Size = new SizeF(barRect.Width, (int)(pixelsPerUnit * Math.Abs(values[counter])));
					barRect.Position = new PointF(barRect.Left, destRect.Top + 175 - barRect.Height);
					bar.Draw(barRect, z, clipRect, ColourRect.Red);
					barRect.Offset(119, 0);
					// draw the value above the bars
					amountRect.Position = new PointF(amountRect.Left, barRect.Top - 20);
					string barAmount = string.Format("{0}{1}", values[counter], currencySymbol);
					this.Font.DrawText(barAmount, amountRect, z, HorizontalTextFormat.Centred, ColourRect.White);
					amountRect.Offset(amountRect.Width, 0);
					// draw the text under the bars
					string s = this.thisSeasonText;
					if (counter > 0)
					{
						// Forward mode counts on from Year. Example: Year 10 and index 1 give
						// "Season 11-12".
						s = string.Format("Season {0}-{1}", year + counter, year + (counter + 1));
					}
					this.Font.DrawText(s, seasonRect, z, HorizontalTextFormat.Centred, ColourRect.White);
					seasonRect.Offset(seasonRect.Width, 0);
				}
			}
		}
	}
}
