// Stand-in for Sollano.Framework.Core's DbHelper: the framework's ADO.NET helper, here over the one SQLite connection
// (Mono.Data.Sqlite) that WBMDbGateway.Open makes. A "stored procedure" is a row of the Queries table (schema.sql):
// its Sql is run with the caller's arguments bound as @p0, @p1, ...
using System;
using System.Collections.Generic;
using System.Data;
using Mono.Data.Sqlite;

namespace Sollano.Framework.Core
{
	public static class DbHelper
	{
		internal static SqliteConnection Connection;

		public static bool IsNull(object value)
		{
			return value == null || value == DBNull.Value;
		}

		public static IDataReader ExecuteReader(string name, CommandType type, params object[] args)
		{
			return Fill(name, type, args).CreateDataReader();
		}

		/// <summary>
		/// The first row, column name to value (names compared without case, as in a DataRow); null when there is none.
		/// </summary>
		public static Dictionary<string, object> ExecuteRow(string name, CommandType type, object[] args)
		{
			DataTable table = Fill(name, type, args);
			if (table.Rows.Count == 0)
			{
				return null;
			}
			Dictionary<string, object> row = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
			foreach (DataColumn column in table.Columns)
			{
				row.Add(column.ColumnName, table.Rows[0][column]);
			}
			return row;
		}

		/// <summary>
		/// The rows of the collection's table whose Name is restrictions[2], e.g. a procedure's PrmList.
		/// </summary>
		public static DataTable GetSchema(string collection, string[] restrictions)
		{
			return Fill("SELECT * FROM " + collection + " WHERE Name = @p0", CommandType.Text, restrictions[2]);
		}

		internal static DataTable Fill(string sql, CommandType type, params object[] args)
		{
			if (type == CommandType.StoredProcedure)
			{
				DataTable query = Fill("SELECT Sql FROM Queries WHERE Name = @p0", CommandType.Text, sql);
				if (query.Rows.Count == 0)
				{
					throw new ArgumentException("No query named " + sql);
				}
				sql = (string)query.Rows[0][0];
			}
			using (SqliteCommand command = new SqliteCommand(sql, Connection))
			{
				for (int i = 0; args != null && i < args.Length; i++)
				{
					command.Parameters.AddWithValue("@p" + i, args[i]);
				}
				DataTable table = new DataTable();
				new SqliteDataAdapter(command).Fill(table);
				return table;
			}
		}
	}
}
