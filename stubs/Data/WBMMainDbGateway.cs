// Stand-in for Sollano.WBM.Data.DB's WBMMainDbGateway, President and FacilityType: reads the form-definition tables,
// named queries, strings and game tables of schema.sql from the database WBMDbGateway opened.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Reflection;
using Sollano.Framework.Core;

namespace Sollano.WBM.Data.DB
{
	public enum FacilityType
	{
		Gym,
		Shops
	}

	/// <summary>
	/// The human club's president, who orders facility upgrades (table FacilityUpgrades).
	/// </summary>
	public class President
	{
		public bool InUpgradeStates(FacilityType facility)
		{
			return DaysToUpgrade(facility) > 0;
		}

		public int DaysToUpgrade(FacilityType facility)
		{
			return Convert.ToInt32(WBMMainDbGateway.Scalar("SELECT DaysToUpgrade FROM FacilityUpgrades WHERE FacilityType = @p0", facility.ToString()));
		}
	}

	public static class WBMMainDbGateway
	{
		/// <summary>
		/// Null while no database is open.
		/// </summary>
		public static President President
		{
			get { return WBMDbGateway.IsMainDbOpen ? new President() : null; }
		}

		#region Form definitions
		public static DataTable FormQueries(int formID)
		{
			return Rows("FormQueries", "FormID", formID);
		}

		/// <summary>
		/// Runs each QueryID of the table with the parameter and keeps the first row's values as text, keyed by the
		/// boxed Int32 query ID. Queries without a row are left out.
		/// </summary>
		public static Hashtable LoadFormQueries(DataTable queries, int param)
		{
			Hashtable data = new Hashtable();
			foreach (DataRow row in queries.Rows)
			{
				int queryID = Convert.ToInt32(row["QueryID"]);
				DataTable result = GetQueryData(GetQueryName(queryID), new object[] { param });
				if (result.Rows.Count > 0)
				{
					QueryData queryData = new QueryData();
					queryData.fieldData = Array.ConvertAll(result.Rows[0].ItemArray, v => Convert.ToString(v, CultureInfo.InvariantCulture));
					data[queryID] = queryData;
				}
			}
			return data;
		}

		public static DataTable GetLabels(int formID)
		{
			return Rows("Labels", "FormID", formID);
		}

		public static DataTable GetInputControls(int formID)
		{
			return Rows("InputControls", "FormID", formID);
		}

		public static DataTable GetLists(int formID)
		{
			return Rows("Lists", "FormID", formID);
		}

		/// <summary>
		/// The column definitions of a list, one row per column.
		/// </summary>
		public static DataTable GetListRows(int listID)
		{
			return Rows("ListColumns", "ListID", listID);
		}

		public static DataTable GetNews(int formID)
		{
			return Rows("News", "FormID", formID);
		}

		public static IDataReader GetImages(int formID)
		{
			return Rows("Images", "FormID", formID).CreateDataReader();
		}

		public static DataTable GetActionBarQueries(int formID)
		{
			return Rows("ActionBarQueries", "FormID", formID);
		}

		public static DataTable GetGraphs(int formID)
		{
			return Rows("BarGraphs", "FormID", formID);
		}

		public static DataTable GetLineGraphs(int formID)
		{
			return Rows("LineGraphs", "FormID", formID);
		}

		public static DataTable GetStars(int formID)
		{
			return Rows("Stars", "FormID", formID);
		}

		public static DataTable GetAttributeGraphs(int formID)
		{
			return Rows("AttributeGraphs", "FormID", formID);
		}

		public static IDataReader GetFacilities(int formID)
		{
			return Rows("Facilities", "FormID", formID).CreateDataReader();
		}
		#endregion

		#region Named queries
		/// <summary>
		/// Null when no query has the ID.
		/// </summary>
		public static string GetQueryName(int queryID)
		{
			return (string)Scalar("SELECT Name FROM Queries WHERE QueryID = @p0", queryID);
		}

		public static DataTable GetQueryData(string queryName, object[] parameters)
		{
			return DbHelper.Fill(queryName, CommandType.StoredProcedure, parameters);
		}

		public static Dictionary<string, object> GetQueryRowData(string procedureName, int param)
		{
			return DbHelper.ExecuteRow(procedureName, CommandType.StoredProcedure, new object[] { param });
		}

		/// <summary>
		/// The query IDs a list open mode runs, in Position order.
		/// </summary>
		public static List<int> OpenFormQueries(int listOpenMode)
		{
			List<int> queries = new List<int>();
			foreach (DataRow row in DbHelper.Fill("SELECT QueryID FROM OpenFormQueries WHERE ListOpenMode = @p0 ORDER BY Position", CommandType.Text, listOpenMode).Rows)
			{
				queries.Add((int)row[0]);
			}
			return queries;
		}

		/// <summary>
		/// Runs the query with the parameter and team ID (@p0, @p1) and returns the 1-based column of every row as text;
		/// a column below 1 gives the first.
		/// </summary>
		public static List<string> GetData(Hashtable queryData, int queryID, int param, int column, int teamID)
		{
			List<string> items = new List<string>();
			foreach (DataRow row in GetQueryData(GetQueryName(queryID), new object[] { param, teamID }).Rows)
			{
				items.Add(Convert.ToString(row[Math.Max(column, 1) - 1], CultureInfo.InvariantCulture));
			}
			return items;
		}
		#endregion

		#region Strings
		/// <summary>
		/// The caption in the section (null for none), or "" when missing.
		/// </summary>
		public static string GetCaption(int captionID, string section)
		{
			return Convert.ToString(Scalar("SELECT Text FROM Captions WHERE CaptionID = @p0 AND Section = @p1", captionID, section ?? string.Empty));
		}

		public static string GetString(int id)
		{
			return Convert.ToString(Scalar("SELECT Text FROM Strings WHERE ID = @p0", id));
		}

		public static string GetStringTemplate(int id)
		{
			return Convert.ToString(Scalar("SELECT Text FROM StringTemplates WHERE ID = @p0", id));
		}

		/// <summary>
		/// The Name of the row with the ID in a table with ID and Name columns.
		/// </summary>
		public static string GetNameByID(string table, int id)
		{
			return Convert.ToString(Scalar("SELECT Name FROM " + table + " WHERE ID = @p0", id));
		}

		public static string GetHumanManagerName(int managerID)
		{
			return GetNameByID("Managers", managerID);
		}
		#endregion

		#region Game data
		public static List<int> ActiveManagers()
		{
			List<int> managers = new List<int>();
			foreach (DataRow row in DbHelper.Fill("SELECT ID FROM Managers WHERE IsHuman ORDER BY ID", CommandType.Text).Rows)
			{
				managers.Add((int)row[0]);
			}
			return managers;
		}

		public static void ResetPlayerSearchFilters(int managerID)
		{
			DbHelper.Fill("DELETE FROM PlayerSearchFilters WHERE ManagerID = @p0", CommandType.Text, managerID);
		}

		/// <summary>
		/// The teams that pick in the draft (TeamID, TeamName), in pick order.
		/// </summary>
		public static DataTable DraftTeams()
		{
			return DbHelper.Fill("SELECT TeamID, TeamName FROM Teams WHERE DraftPick > 0 ORDER BY DraftPick", CommandType.Text);
		}

		public static MatchAttendance GetMatchAttendance(int matchID, bool display)
		{
			DataRow row = Rows("MatchAttendance", "MatchID", matchID).Rows[0];
			MatchAttendance attendance = new MatchAttendance();
			attendance.Attendance = (int)row["Attendance"];
			attendance.BestPrice = Convert.ToSingle(row["BestPrice"]);
			attendance.UserPrice = Convert.ToSingle(row["UserPrice"]);
			return attendance;
		}

		public static float GetMatchAttendanceIncome(int attendance, float bestPrice, float userPrice)
		{
			return attendance * userPrice;
		}

		public static IDataReader GetPlayerToCompare()
		{
			return DbHelper.ExecuteReader("SELECT * FROM PlayerCompare", CommandType.Text);
		}

		public static IDataReader GetPlayerAttributes(int playerID)
		{
			return Rows("Players", "PlayerID", playerID).CreateDataReader();
		}

		/// <summary>
		/// Reads the reader's current row: each attribute from the column of the same name.
		/// </summary>
		public static PlayerAttributes LoadPlayerAttributes(IDataReader reader)
		{
			PlayerAttributes attributes = new PlayerAttributes();
			foreach (PropertyInfo property in typeof(PlayerAttributes).GetProperties())
			{
				property.SetValue(attributes, Convert.ToSingle(reader[property.Name]), null);
			}
			return attributes;
		}
		#endregion

		private static DataTable Rows(string table, string key, int id)
		{
			return DbHelper.Fill("SELECT * FROM " + table + " WHERE " + key + " = @p0 ORDER BY rowid", CommandType.Text, id);
		}

		internal static object Scalar(string sql, params object[] args)
		{
			DataTable table = DbHelper.Fill(sql, CommandType.Text, args);
			return table.Rows.Count == 0 ? null : table.Rows[0][0];
		}
	}
}
