// Stand-in for the small data types of Sollano.WBM.Data (QueryData, MatchAttendance, StaticLabelStruct,
// PlayerAttributes), and for the namespace WBM.Data, which src/ imports but takes nothing from.
using System.Globalization;

namespace Sollano.WBM.Data
{
	/// <summary>
	/// The first row of a form query, each value as invariant-culture text.
	/// </summary>
	public class QueryData
	{
		public string[] fieldData;
	}

	public class MatchAttendance
	{
		public int Attendance { get; set; }
		public float BestPrice { get; set; }
		public float UserPrice { get; set; }

		public string AttendanceToDisplay
		{
			get { return Attendance.ToString("N0", CultureInfo.CurrentCulture); }
		}
	}

	/// <summary>
	/// A fixed label of a built-in screen: caption ID, text and position.
	/// </summary>
	public class StaticLabelStruct
	{
		public StaticLabelStruct(int id, string caption, float x, float y, int tag)
		{
			ID = id;
			Caption = caption;
			X = x;
			Y = y;
		}

		public int ID { get; private set; }
		public string Caption { get; set; }
		public float X { get; private set; }
		public float Y { get; private set; }
	}

	/// <summary>
	/// A player's attributes, filled by WBMMainDbGateway.LoadPlayerAttributes from the columns of the same names.
	/// </summary>
	public class PlayerAttributes
	{
		public float Height { get; set; }
		public float Jump { get; set; }
		public float Quickness { get; set; }
		public float Speed { get; set; }
		public float Power { get; set; }
		public float Stamina { get; set; }
		public float P3Shoot { get; set; }
		public float P2Shoot { get; set; }
		public float P2Inside { get; set; }
		public float DriveScoring { get; set; }
		public float FreeThrows { get; set; }
		public float BallHandling { get; set; }
		public float Passing { get; set; }
		public float Marking { get; set; }
		public float Stealing { get; set; }
		public float Blocking { get; set; }
		public float DefensiveRebounding { get; set; }
		public float OffensiveRebounding { get; set; }
		public float Experience { get; set; }
	}
}

namespace WBM.Data
{
	internal static class NamespaceMarker
	{
	}
}
