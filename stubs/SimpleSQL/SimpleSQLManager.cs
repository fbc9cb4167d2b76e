// Stand-in for SimpleSQL's SimpleSQLManager (the scene component DBManager.simpleSql): hands every
// call on to SQLite (Microsoft.Data.Sqlite) on the file `Application.persistentDataPath/MyDataBase.bytes`.
// A connection is opened for each call and closed after it (pooling off), so between calls the
// whole database is in that one file, and GameDBDataManager/CloudDataManager can read and
// overwrite it with File IO. Raw SQL runs as written; `?` placeholders take the call's values in order.
// Writes are not synced to disk (PRAGMA synchronous = OFF): no crash safety is needed here, and
// tests start the game often.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text;
using Microsoft.Data.Sqlite;
using UnityEngine;

namespace SimpleSQL
{
	public class SimpleSQLManager : MonoBehaviour
	{
		private const string FileName = "MyDataBase.bytes";

		private static string FilePath
		{
			get { return string.Format("{0}/{1}", Application.persistentDataPath, FileName); }
		}

		private static SqliteConnection Open()
		{
			SqliteConnectionStringBuilder builder = new SqliteConnectionStringBuilder();
			builder.DataSource = FilePath;
			builder.Mode = SqliteOpenMode.ReadWriteCreate;
			builder.Pooling = false;
			SqliteConnection connection = new SqliteConnection(builder.ToString());
			connection.Open();
			Run(connection, "PRAGMA synchronous = OFF");
			return connection;
		}

		/// <summary>Makes the table for T if it is missing, and adds any column T has that the table lacks.</summary>
		public void CreateTable<T>()
		{
			TableMapping map = TableMapping.For(typeof(T));
			using (SqliteConnection connection = Open())
			{
				List<string> declarations = new List<string>();
				foreach (PropertyInfo p in map.Columns)
				{
					declarations.Add(map.ColumnDeclaration(p));
				}
				Run(connection, string.Format("CREATE TABLE IF NOT EXISTS {0} ({1})", TableMapping.Quote(map.TableName), string.Join(", ", declarations)));

				HashSet<string> existing = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
				using (SqliteCommand command = connection.CreateCommand())
				{
					command.CommandText = string.Format("PRAGMA table_info({0})", TableMapping.Quote(map.TableName));
					using (SqliteDataReader reader = command.ExecuteReader())
					{
						while (reader.Read())
						{
							existing.Add(reader.GetString(1));
						}
					}
				}
				foreach (PropertyInfo p in map.Columns)
				{
					if (!existing.Contains(p.Name))
					{
						Run(connection, string.Format("ALTER TABLE {0} ADD COLUMN {1}", TableMapping.Quote(map.TableName), map.ColumnDeclaration(p)));
					}
				}
			}
		}

		public TableQuery<T> Table<T>() where T : new()
		{
			return new TableQuery<T>(this);
		}

		/// <summary>Runs a SELECT; each row becomes a T, its columns matched to T's properties by name (case-insensitive).</summary>
		public List<T> Query<T>(string sql, params object[] args) where T : new()
		{
			TableMapping map = TableMapping.For(typeof(T));
			List<T> rows = new List<T>();
			using (SqliteConnection connection = Open())
			using (SqliteCommand command = Command(connection, sql, args))
			using (SqliteDataReader reader = command.ExecuteReader())
			{
				PropertyInfo[] targets = new PropertyInfo[reader.FieldCount];
				for (int i = 0; i < reader.FieldCount; i++)
				{
					targets[i] = map.FindColumn(reader.GetName(i));
				}
				while (reader.Read())
				{
					T row = new T();
					for (int i = 0; i < targets.Length; i++)
					{
						if (targets[i] != null)
						{
							targets[i].SetValue(row, TableMapping.FromDb(reader.GetValue(i), targets[i].PropertyType));
						}
					}
					rows.Add(row);
				}
			}
			return rows;
		}

		/// <summary>The first row of the query; recordExists is false (and the result default) when there is none.</summary>
		public T QueryFirstRecord<T>(out bool recordExists, string sql, params object[] args) where T : new()
		{
			List<T> rows = Query<T>(sql, args);
			recordExists = rows.Count > 0;
			return recordExists ? rows[0] : default(T);
		}

		/// <summary>
		/// Inserts the object as a row of the table named after its class and returns the number of rows
		/// added, or -1 when SQLite refuses it (for example a primary key that is already there).
		/// An [AutoIncrement] key is left to SQLite and written back into the object.
		/// </summary>
		public int Insert(object obj)
		{
			TableMapping map = TableMapping.For(obj.GetType());
			List<string> names = new List<string>();
			List<object> values = new List<object>();
			foreach (PropertyInfo p in map.Columns)
			{
				if (p == map.PrimaryKey && map.AutoIncrement)
				{
					continue;
				}
				names.Add(TableMapping.Quote(p.Name));
				values.Add(p.GetValue(obj));
			}
			string sql = string.Format("INSERT INTO {0} ({1}) VALUES ({2})", TableMapping.Quote(map.TableName),
				string.Join(", ", names), string.Join(", ", names.ConvertAll(n => "?")));
			try
			{
				using (SqliteConnection connection = Open())
				{
					int count;
					using (SqliteCommand command = Command(connection, sql, values.ToArray()))
					{
						count = command.ExecuteNonQuery();
					}
					if (map.PrimaryKey != null && map.AutoIncrement)
					{
						using (SqliteCommand command = Command(connection, "SELECT last_insert_rowid()", new object[0]))
						{
							map.PrimaryKey.SetValue(obj, TableMapping.FromDb(command.ExecuteScalar(), map.PrimaryKey.PropertyType));
						}
					}
					return count;
				}
			}
			catch (SqliteException e)
			{
				Debug.LogWarning("SimpleSQL Insert failed: " + e.Message);
				return -1;
			}
		}

		/// <summary>Writes every column of the object to the row with its primary key.</summary>
		public int UpdateTable(object obj)
		{
			TableMapping map = TableMapping.For(obj.GetType());
			List<string> sets = new List<string>();
			List<object> values = new List<object>();
			foreach (PropertyInfo p in map.Columns)
			{
				if (p == map.PrimaryKey)
				{
					continue;
				}
				sets.Add(TableMapping.Quote(p.Name) + " = ?");
				values.Add(p.GetValue(obj));
			}
			values.Add(map.PrimaryKey.GetValue(obj));
			return Execute(string.Format("UPDATE {0} SET {1} WHERE {2} = ?", TableMapping.Quote(map.TableName),
				string.Join(", ", sets), TableMapping.Quote(map.PrimaryKey.Name)), values.ToArray());
		}

		/// <summary>Deletes the row with the object's primary key.</summary>
		public int Delete<T>(T obj)
		{
			TableMapping map = TableMapping.For(typeof(T));
			return Execute(string.Format("DELETE FROM {0} WHERE {1} = ?", TableMapping.Quote(map.TableName),
				TableMapping.Quote(map.PrimaryKey.Name)), map.PrimaryKey.GetValue(obj));
		}

		/// <summary>Runs a statement and returns the number of rows it changed.</summary>
		public int Execute(string sql, params object[] args)
		{
			using (SqliteConnection connection = Open())
			using (SqliteCommand command = Command(connection, sql, args))
			{
				return command.ExecuteNonQuery();
			}
		}

		private static void Run(SqliteConnection connection, string sql)
		{
			using (SqliteCommand command = Command(connection, sql, new object[0]))
			{
				command.ExecuteNonQuery();
			}
		}

		/// <summary>
		/// Microsoft.Data.Sqlite binds parameters by name, so each bare `?` outside quotes becomes @p1,
		/// @p2, ... bound to args in order.
		/// </summary>
		private static SqliteCommand Command(SqliteConnection connection, string sql, object[] args)
		{
			SqliteCommand command = connection.CreateCommand();
			StringBuilder sb = new StringBuilder(sql.Length + 8);
			char quote = '\0';
			int index = 0;
			foreach (char c in sql)
			{
				if (quote != '\0')
				{
					if (c == quote)
					{
						quote = '\0';
					}
					sb.Append(c);
				}
				else if (c == '\'' || c == '"')
				{
					quote = c;
					sb.Append(c);
				}
				else if (c == '?')
				{
					index++;
					sb.Append("@p").Append(index);
				}
				else
				{
					sb.Append(c);
				}
			}
			command.CommandText = sb.ToString();
			if (args != null)
			{
				for (int i = 0; i < args.Length; i++)
				{
					command.Parameters.AddWithValue("@p" + (i + 1), TableMapping.ToDb(args[i]));
				}
			}
			return command;
		}
	}
}
