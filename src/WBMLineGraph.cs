/*
 * Draws a line chart of integer Y values against text X labels. LoadData reads every row once,
 * sets MinY and MaxY, and turns each row into a pixel point, also remembering the first pixel X of
 * each label. BuildValues then draws from that stored state: thinned X labels with tick marks, Y
 * labels from NiceScale, the polyline, and a value label with a dot at each point. LoadData must
 * run before BuildValues for any points to appear. Without points the no-data message is drawn,
 * and the Y labels still are.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using Sollano.Framework.UI;
using Font = System.Drawing.Font;

namespace Sollano.WBM.Controls
{
	public class WBMLineGraph : WBMBaseGraph
    {
	    private Dictionary<string, int> _xPositions = new Dictionary<string, int>();
	    private Dictionary<float, float> _points = new Dictionary<float, float>();
	    private List<Point> _resultPositions = new List<Point>();
	    /// <summary>
	    /// Each distinct X label mapped to the pixel X of its first row. The X labels are drawn
	    /// from this.
	    /// </summary>
	    private Dictionary<string, int> _distinctXData = new Dictionary<string,int>();
		private Dictionary<int, int> _distinctYData = new Dictionary<int,int>();
		private List<string> _distinctXDataDebug = new List<string>();
		private List<int> _distinctYDataDebug = new List<int>();
		private List<InternalPoint> _dataSetDebug = new List<InternalPoint>();
	    private Tuple<InternalPoint, Point> _tooltipPair;
	    private List<Tuple<InternalPoint, Point>> _tooltipPositions = new List<Tuple<InternalPoint, Point>>();

		public WBMLineGraph(string name) : base(name)
		{}

        public string NoDataLabel { get; set; }

        /// <summary>
        /// Keeps every nth label, walking back from the last so the last label is always kept. It
        /// raises n until the summed label widths fit XAxisWidth. Example: 10 labels too wide at n
        /// = 1 become indices 9, 7, 5, 3, 1 at n = 2, and 9, 6, 3, 0 at n = 3.
        /// </summary>
        private Dictionary<string, int> ComputeXPositionsForLabels(Graphics g, Font font)
	    {
            bool allLabelsFit = false;
            float totalXTextLabelWidth = 0;
	        int currentIteration = 0;
	        // With no distinct X values the total is 0 and the loop ends at once. Once the stride
	        // leaves only the last label, the loop ends even if that label is wider than XAxisWidth.
	        while (!allLabelsFit)
	        {
	            _xPositions.Clear();
	            currentIteration++;
	            totalXTextLabelWidth = 0;
	            var distinctData = _distinctXData.ToList();
	            for (int i = distinctData.Count - 1; i >= 0; i -= currentIteration) //Display last and every (iteration) value going backwards
                {
	                _xPositions.Add(distinctData[i].Key, distinctData[i].Value);
	                totalXTextLabelWidth += g.MeasureString(distinctData[i].Key, font).Width;
	            }
	            // Only label widths are summed, with no gap between labels, and the sum is
	            // truncated to int before the compare.
	            allLabelsFit = ((int)totalXTextLabelWidth <= XAxisWidth) || currentIteration >= distinctData.Count;
	        }
	        return _xPositions;
	    }

        /// <summary>
        /// Splits the axis into ceil((NiceMax - NiceMin) / TickSpacing) intervals and adds one
        /// entry more than that, going up from Y0. Example: NiceMin 0, NiceMax 100, TickSpacing 20
        /// and YAxisHeight 200 give 5 intervals of 40 px, with labels 0, 20 ... 100 at Y0, Y0 - 40
        /// ... Y0 - 200.
        /// </summary>
        private void ComputeYPositionsForMeasurements(Graphics g, Font font)
	    {
            NiceScale scale = new NiceScale(MinY, MaxY); // allow Y values to be different than min Y, max Y values provided by SQL
	        float numberOfYAxisValues = (float) Math.Ceiling((scale.NiceMax - scale.NiceMin)/scale.TickSpacing);
	        float startingYValue = scale.NiceMin;
	        float computedYTickSpacing = YAxisHeight/numberOfYAxisValues;

            _points.Clear();
            for (int i = 0; i <= numberOfYAxisValues; i++)
	        {
	            _points.Add(startingYValue + i * scale.TickSpacing, Y0 - i * computedYTickSpacing);
	        }
	    }

        private void RenderNoDataMessage(Graphics g)
        {
            StringFormat stringFormat = new StringFormat();
            stringFormat.LineAlignment = StringAlignment.Near;
            stringFormat.Alignment = StringAlignment.Near;
            int x = Convert.ToInt32((Width - g.MeasureString(NoDataLabel, LargeFont).Width) / 2);
            int y = Convert.ToInt32((Height - g.MeasureString(NoDataLabel, LargeFont).Height) / 2);

            g.DrawString(NoDataLabel, LargeFont, TitleBrush, new RectangleF(new PointF(x, y), new SizeF(InnerRect.Width, Font.LineSpacing)), stringFormat);
            stringFormat.Dispose();
        }

	    /// <summary>
	    /// Drawing order matters: labels and tick marks come first, then the polyline, then values
	    /// and dots last so they sit on top of the line. The no-data message does not stop the
	    /// rest, so Y labels still appear.
	    /// </summary>
	    protected override void BuildValues(Graphics g)
	    {
	        if (_resultPositions.Count ==0)RenderNoDataMessage(g);

            StringFormat fmt = new StringFormat();

            fmt.LineAlignment = StringAlignment.Near;
            fmt.Alignment = StringAlignment.Center;
	        ComputeXPositionsForLabels(g, TextFont);

		    foreach (var pair in _xPositions)
		    {
                g.DrawString(pair.Key, TextFont, TitleBrush, new PointF(pair.Value, Height-TextFont.GetHeight()), fmt);
		        g.DrawLine(TextPen, new Point(pair.Value, Y0), new Point(pair.Value, Y0 - 5));    
		    }

            fmt.LineAlignment = StringAlignment.Center;
            fmt.Alignment = StringAlignment.Far;

            ComputeYPositionsForMeasurements(g, TextFont);
	        foreach (var pair in _points)
	        {
                g.DrawString(pair.Key.ToString(), TextFont, TitleBrush, new PointF(X0 - 10, pair.Value), fmt);
	        }
            fmt.Dispose();
			// DrawLines needs at least two points. A single point shows only its dot and value.
			if (_resultPositions.Count > 1) g.DrawLines(GraphPen, _resultPositions.ToArray());

            //Render tooltips in correct z order.
            foreach (Tuple<InternalPoint, Point> posAndValPair in _tooltipPositions)
            {
                g.DrawString(posAndValPair.Item1.YVal.ToString(), SmallFont, TitleBrush, new Point(posAndValPair.Item2.X, (int)(posAndValPair.Item2.Y - SmallFont.GetHeight())));
                g.FillEllipse(Brushes.Yellow, posAndValPair.Item2.X - 3, posAndValPair.Item2.Y - 3, 6, 6);
            }
	    }
		
		/// <summary>
		/// Reads every row into pixel positions up front. A repeated call replaces the earlier data.
		/// </summary>
		public override void LoadData(IDataReader reader, int xAxisField, int yAxisField)
		{
			_distinctXDataDebug.Clear();
			_distinctYDataDebug.Clear();
			_dataSetDebug.Clear();
			_resultPositions.Clear();
			_tooltipPositions.Clear();
			_distinctXData.Clear();
			while(reader.Read())
			{
				// DBNull.ToString() is empty, so a NULL X value becomes an empty label.
				string xValString = reader[xAxisField].ToString();
				// Y values must convert to int. A row with a NULL value is left out; non-numeric
				// values throw here.
				if (reader.IsDBNull(yAxisField)) continue;
				int yValInt = Convert.ToInt32(reader[yAxisField]);
				if (!_distinctXDataDebug.Contains(xValString)) _distinctXDataDebug.Add(xValString);
				if (!_distinctYDataDebug.Contains(yValInt)) _distinctYDataDebug.Add(yValInt);
				
				_dataSetDebug.Add(new InternalPoint(xValString, yValInt));
			}
			if (_distinctXDataDebug.Count >0)
			{
				int max = _distinctYDataDebug.Max();
				int min = _distinctYDataDebug.Min();
			    MinY = min;
			    MaxY = max;
                // A flat series is stretched to include zero. All values 5 give MinY 0 and MaxY 5;
                // all values -3 give MinY -3 and MaxY 0.
                if (MaxY == MinY) // if series are equal in size
                {
                    if (MaxY < 0)
                    {
                        MaxY = 0;
                    }
                    else
                    {
                        MinY = 0;
                    }
                }
			    NiceScale scale = new NiceScale(MinY, MaxY);
				
				// This is integer division. XAxisWidth 600 with 4 labels gives a step of 150, so
				// labels sit at X0, X0 + 150, X0 + 300 and X0 + 450.
				int xPositionStep = XAxisWidth / _distinctXDataDebug.Count;
				int newXPosition=0;
				float yAxisMultiplier;
				float yAxisCalculatedHeight;
				int newYPosition;
				foreach (InternalPoint val in _dataSetDebug)
				{
					// get midway x axis if only 1 serie present
					newXPosition = _dataSetDebug.Count == 1? ((XAxisWidth/2) + X0) :  _distinctXDataDebug.IndexOf(val.XVal) * xPositionStep + X0;
					yAxisMultiplier = YAxisHeight/Convert.ToSingle(scale.NiceMax - scale.NiceMin);
					// Distance down from the axis top. Example: NiceMin 0, NiceMax 100,
					// YAxisHeight 200 and value 25 give multiplier 2 and height 150, so pixel Y =
					// Y0 - 200 + 150 = Y0 - 50.
					yAxisCalculatedHeight = yAxisMultiplier*Convert.ToSingle(scale.NiceMax - val.YVal);
					// If NiceMax equals NiceMin, the multiplier is infinite and a zero gap times
					// it is NaN. Such a point goes to half the axis height.
					newYPosition = Single.IsNaN(yAxisCalculatedHeight) ? (Y0 - (YAxisHeight/2)) : ((Y0 - YAxisHeight) + (int)yAxisCalculatedHeight);
					var newPoint = new Point(newXPosition, newYPosition);
					_resultPositions.Add(newPoint);
                    if (!_distinctXData.ContainsKey(val.XVal)) _distinctXData.Add(val.XVal, newXPosition);
                    if (!_distinctYData.ContainsKey(val.YVal)) _distinctYData.Add(val.YVal, newYPosition);
                    _tooltipPositions.Add(new Tuple<InternalPoint, Point>(val, newPoint));
				}
			}
			base.LoadData(reader, xAxisField, yAxisField);
		}
    }
}
