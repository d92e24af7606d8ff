/*
 * Draws a PopGraph background with a vertical bar and a centred label for each named value, taken
 * in the dictionary's enumeration order. Bars are scaled against a maximum of 20 and coloured by
 * value. After four bars, every further entry is written as "key : value" text near the top edge.
 * AddBar ignores a name already present, so the first value given for a name is kept.
 */
using System;
using System.Collections.Generic;

using Sollano.Framework.UI;
using System.Drawing;
using Image = Sollano.Framework.UI.Image;

namespace Sollano.WBM.Controls
{
    public class WBMAttributesGraph : Window
    {
        private Dictionary<string, float> attributes = new Dictionary<string,float>();
        private string title;
        private Image background;
        private Image bar;

        public WBMAttributesGraph(string name)
            : base("WBMWindows/StaticImageWindow", name)
        {
            Imageset imgSet = ImagesetManager.Instance.GetImageset("WBMActionBar");
            this.background = imgSet.GetImage("PopGraph");
            this.bar = imgSet.GetImage("Bar");
        }

        public string Title
        {
            get { return title; }
            set { title = value; }
        }

        public void AddBar(string barName, float value)
        {
            if (!attributes.ContainsKey(barName))
            {
                attributes.Add(barName, value);
            }
        }

        protected override void DrawSelf(float z)
        {
            Rect UnclipInnerRect = UnclippedInnerRect;
            // Drawing is clipped to where the window's pixel area overlaps its unclipped inner
            // area.
            Rect clip = PixelRect.GetIntersection(UnclipInnerRect);

            float maxNumAttribute = 20;

            // The factor is 150 / 20 = 7.5 pixels per unit, so a value of 20 fills 150 pixels.
            float factor = 150.0f / maxNumAttribute;

            this.background.Draw(UnclipInnerRect, z, clip , ColourRect.White);

            Rect rect = new Rect();
            rect.Position = new PointF(UnclipInnerRect.Left + 62, UnclipInnerRect.Top + 180);
            rect.Size = new SizeF(89, Font.LineSpacing);

            Rect barRect = new Rect();
            // The 66-wide bar starts at Left + 74 and the 89-wide label starts at Left + 62. Since
            // 62 + (89 - 66) / 2 = 73.5, the bar sits centred under its label.
            barRect.Position = new PointF(UnclipInnerRect.Left + 74, 0);
            barRect.Size = new SizeF(66, 0);

            int j = 0;

            foreach (KeyValuePair<string, float> att in attributes)
            {
                // The counter grows only when a bar is drawn, so once it reaches 4 every remaining
                // entry lands in this branch at the same spot.
                if (j == 4)
                {
                    Rect title = new Rect();
                    title.Position = new PointF(UnclippedInnerRect.Left + 75, UnclippedInnerRect.Top);
                    title.Size = new SizeF(200, Font.LineSpacing);

                    this.Font.DrawText(string.Format("{0} : {1}", att.Key, att.Value.ToString("0.0")), title, z,
                        HorizontalTextFormat.Left, ColourRect.White);
                }
                else
                {
                    ColourRect factorColor = new ColourRect();
                    factorColor = ColourRect.White;
                    // Values up to 8 are green, values above 8 up to 13 are orange, and higher
                    // values are red.
                    if (att.Value <= 8)
                    {
                        factorColor = ColourRect.Green;
                    }
                    else if (att.Value > 8 && att.Value <= 13)
                    {
                        factorColor = new ColourRect(new Framework.UI.Colour(Color.Orange.ToArgb()));
                    }
                    else
                    {
                        factorColor = ColourRect.Red;
                    }

                    barRect.Size = new SizeF(barRect.Width, (int)(factor * att.Value));
                    // Bars grow upward from a baseline at Top + 175. A value of 10 gives (int)(7.5
                    // * 10) = 75 pixels, so the bar's top is at Top + 100.
                    barRect.Position = new PointF(barRect.Left, UnclipInnerRect.Top + 175 - barRect.Height);
                    this.bar.Draw(barRect, z, clip, factorColor);
                    // Bars and labels each move 91 pixels right per entry (19 + 72 and 89 + 2), so
                    // they stay in step.
                    barRect.Offset(19 + 72, 0);

                    this.Font.DrawText(att.Key, rect, z, HorizontalTextFormat.Centred, ColourRect.White);
                    rect.Offset(rect.Width + 2, 0);
                    j++;
                }
            }
        }
    }
}
