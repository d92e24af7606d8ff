// Stand-in for Sollano.WBM.Data.DB's WBMDbGateway: opens the game's SQLite database file (the host names it) and runs
// scalar queries. Open, Close and RunScript are the host's set-up calls.
using System;
using System.Data;
using System.Globalization;
using Mono.Data.Sqlite;
using Sollano.Framework.Core;

namespace Sollano.WBM.Data.DB
{
	public static class WBMDbGateway
	{
		public static bool IsMainDbOpen
		{
			get { return DbHelper.Connection != null; }
		}

		/// <summary>
		/// Opens the database file, creating it if needed.
		/// </summary>
		public static void Open(string path)
		{
			Close();
			SqliteConnection connection = new SqliteConnection("Data Source=" + path);
			connection.Open();
			DbHelper.Connection = connection;
		}

		public static void Close()
		{
			if (DbHelper.Connection != null)
			{
				DbHelper.Connection.Dispose();
				DbHelper.Connection = null;
			}
		}

		/// <summary>
		/// Runs a SQL script (e.g. schema.sql, then the host's data) on the open database; an empty
		/// script does nothing.
		/// </summary>
		public static void RunScript(string sql)
		{
			if (string.IsNullOrWhiteSpace(sql))
			{
				return;
			}
			using (SqliteCommand command = new SqliteCommand(sql, DbHelper.Connection))
			{
				command.ExecuteNonQuery();
			}
		}

		/// <summary>
		/// The first value of the named query's first row as text, or "" when there is no row.
		/// </summary>
		public static string GetScalarStringFromProcedure(string procedureName, object[] args)
		{
			DataTable table = DbHelper.Fill(procedureName, CommandType.StoredProcedure, args);
			return table.Rows.Count == 0 ? string.Empty : Convert.ToString(table.Rows[0][0], CultureInfo.InvariantCulture);
		}

		public static float ConvertToSingle(object value)
		{
			return Convert.ToSingle(value, CultureInfo.InvariantCulture);
		}
	}
}
