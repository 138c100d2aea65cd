/*
 * Opens connections to the SQLite file data\database_pics.db under the application data folder,
 * creates that file from a schema script when it is missing, and runs queries whose parameters
 * come from a name-to-value dictionary. Each helper binds DateTime values as DbType.Date and binds
 * other values by their own type. Overloads that take a connection and transaction use the
 * caller's connection and leave it open. Overloads without one open a fresh connection and dispose
 * it before returning.
 */
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System;
using System.IO;

namespace ViralPicsDorronor
{
	public static class DBManager
	{
		public static SQLiteConnection GetConnection()
		{
			// The path gets "; Version = 3;" appended and "Data Source =" prefixed, which together
			// form one SQLite connection string.
			string dbFilePath = Path.Combine(
				Globals.GetAppDataPath(),
				@"data\database_pics.db") + "; Version = 3;";
			SQLiteConnection cnn = new SQLiteConnection("Data Source =" + dbFilePath);
			// The connection is returned already open; the caller owns it and must dispose it.
			cnn.Open();
			
			return cnn;
		}

		/// <summary>
		/// Makes the data folder and creates data\database_pics.db from the schema file when the
		/// database does not exist yet.
		/// </summary>
		public static void CreateDatabase(string schemaFile)
		{
			string dataDir = Path.Combine(Globals.GetAppDataPath(), "data");
			// An existing file is left untouched, so the schema script runs at most once per file.
			if (File.Exists(Path.Combine(dataDir, "database_pics.db")))
				return;

			// The folder must exist first, because opening the connection creates the database
			// file inside it.
			Directory.CreateDirectory(dataDir);
			using (SQLiteConnection cnn = GetConnection())
			{
				// The whole schema file is sent as one command text, so it can hold several
				// statements.
				new SQLiteCommand(File.ReadAllText(schemaFile), cnn).ExecuteNonQuery();
			}
		}

		public static SQLiteConnection GetConnection(string connectionstring)
		{
			SQLiteConnection cnn = new SQLiteConnection(connectionstring);
			cnn.Open();

			return cnn;
		}

		/// <summary>
		/// Runs inside the caller's transaction and returns the affected row count; the command is
		/// disposed but the connection stays open for further calls.
		/// </summary>
		public static int ExecuteNonQuery(SQLiteConnection cnn, string query, Dictionary<string, object> param, SQLiteTransaction trans)
		{
			using SQLiteCommand cmd = new SQLiteCommand(query, cnn, trans);

			if (param != null && param.Count > 0)
			{
				foreach (KeyValuePair<string, object> pair in param)
				{
					// A null value is not a DateTime, so it falls through to AddWithValue.
					if (pair.Value is DateTime)
					{
						cmd.Parameters.Add(pair.Key, DbType.Date);
						cmd.Parameters[pair.Key].Value = pair.Value;

					}
					else
						cmd.Parameters.AddWithValue(pair.Key, pair.Value);
				}
			}

			return cmd.ExecuteNonQuery();

		}


		public static int ExecuteNonQuery(string query, Dictionary<string, object> param)
		{
			using (SQLiteConnection cnn = GetConnection())
			{
				SQLiteCommand cmd = new SQLiteCommand(query, cnn);

				if (param != null && param.Count > 0)
				{
					foreach (KeyValuePair<string, object> pair in param)
					{
						// This overload binds a null value as an empty string, while the other
						// helpers pass null through.
						if (pair.Value != null)
						{
							if (pair.Value.GetType() == typeof(DateTime))
							{
								cmd.Parameters.Add(pair.Key, DbType.Date);
								cmd.Parameters[pair.Key].Value = pair.Value;

							}
							else
								cmd.Parameters.AddWithValue(pair.Key, pair.Value);
						}
						else
							cmd.Parameters.AddWithValue(pair.Key, "");

					}
				}
				
				return cmd.ExecuteNonQuery();
				
			}
		}

		public static Object ExecuteScalar(SQLiteConnection cnn, string query, Dictionary<string, object> param, SQLiteTransaction trans)
		{
			using SQLiteCommand cmd = new SQLiteCommand(query, cnn, trans);

			if (param != null && param.Count > 0)
			{
				foreach (KeyValuePair<string, object> pair in param)
				{
					if (pair.Value is DateTime)
					{
						cmd.Parameters.Add(pair.Key, DbType.Date);
						cmd.Parameters[pair.Key].Value = pair.Value;

					}
					else
						cmd.Parameters.AddWithValue(pair.Key, pair.Value);
				}
			}

			return cmd.ExecuteScalar();
			
		}

		public static Object ExecuteScalar(string query)
		{

			object returnval = null;
			using (SQLiteConnection cnn = GetConnection())
			{
				// Any exception is caught here, so a failed query and a query with no rows both
				// return null.
				try
				{
					SQLiteCommand cmd = new SQLiteCommand(query, cnn);
					returnval = cmd.ExecuteScalar();
				}
				catch (Exception)
				{
					
				}

			}
			return returnval;
		}
	


		public static Object ExecuteScalar(string query, Dictionary<string, object> param)
		{
			using (SQLiteConnection cnn = GetConnection())
			{
				SQLiteCommand cmd = new SQLiteCommand(query, cnn);

				if (param != null && param.Count > 0)
				{
					foreach (KeyValuePair<string, object> pair in param)
					{
						if (pair.Value is DateTime)
						{
							cmd.Parameters.Add(pair.Key, DbType.Date);
							cmd.Parameters[pair.Key].Value = pair.Value;
						}
						else
							cmd.Parameters.AddWithValue(pair.Key, pair.Value);
					}
				}
				
				return cmd.ExecuteScalar();
			
			}


		}

		/// <summary>
		/// Returns an unexecuted command on the caller's connection; the caller must dispose it.
		/// </summary>
		public static SQLiteCommand GetCommand(string query, SQLiteConnection cnn, Dictionary<string, object> param)
		{
			SQLiteCommand cmd = new SQLiteCommand(query, cnn);
			if (param != null && param.Count > 0)
			{
				foreach (KeyValuePair<string, object> pair in param)
				{
					if (pair.Value is DateTime)
					{
						cmd.Parameters.Add(pair.Key, DbType.Date);
						cmd.Parameters[pair.Key].Value = pair.Value;
					}
					else
						cmd.Parameters.AddWithValue(pair.Key, pair.Value);
				}
			}

			return cmd;


		}

	}

}
