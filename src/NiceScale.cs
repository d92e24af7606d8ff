using System;

namespace Sollano.WBM.Controls
{
	/// <summary>
	/// Rounds an axis range out to "nice" bounds, with a tick spacing of 1, 2 or 5 times a power
	/// of ten. For 3 and 97: spacing 10, bounds 0 and 100.
	/// </summary>
	public class NiceScale
	{
		private const float MaxTicks = 10;

		public NiceScale(float min, float max)
		{
			float range = NiceNumber(max - min, false);
			TickSpacing = NiceNumber(range / (MaxTicks - 1), true);
			NiceMin = (float)Math.Floor(min / TickSpacing) * TickSpacing;
			NiceMax = (float)Math.Ceiling(max / TickSpacing) * TickSpacing;
		}

		public float NiceMin { get; private set; }

		public float NiceMax { get; private set; }

		public float TickSpacing { get; private set; }

		/// <summary>
		/// A nice number near range: rounded to the closest one, or else the next one up.
		/// </summary>
		private static float NiceNumber(float range, bool round)
		{
			double exponent = Math.Floor(Math.Log10(range));
			double fraction = range / Math.Pow(10, exponent);
			double niceFraction;

			if (round)
			{
				niceFraction = fraction < 1.5 ? 1 : fraction < 3 ? 2 : fraction < 7 ? 5 : 10;
			}
			else
			{
				niceFraction = fraction <= 1 ? 1 : fraction <= 2 ? 2 : fraction <= 5 ? 5 : 10;
			}
			return (float)(niceFraction * Math.Pow(10, exponent));
		}
	}
}
