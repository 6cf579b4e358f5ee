// Stand-in for SimpleSQL's SimpleSQLManager component (with the Select/Update extension the game calls):
// on activation it writes the database TextAsset to its working file under Application.persistentDataPath
// and opens it with sqlite-net; the queries run real SQL on that file.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using SQLite;
using UnityEngine;

namespace SimpleSQL
{
	public class SimpleSQLManager : MonoBehaviour
	{
		public TextAsset databaseFile;
		public bool changeWorkingName;
		public string workingName;
		public bool overwriteIfExists;
		public bool debugTrace;

		SQLiteConnection _connection;

		// Runs on every activation: DBManager keeps the object inactive until the settings and the file are given.
		void OnEnable()
		{
			if (_connection != null || databaseFile == null)
				return;
			string file = changeWorkingName && !string.IsNullOrEmpty(workingName) ? workingName.Trim() : databaseFile.name;
			string path = Path.Combine(Application.persistentDataPath, file);
			if (overwriteIfExists || !File.Exists(path))
			{
				Directory.CreateDirectory(Path.GetDirectoryName(path));
				File.WriteAllBytes(path, databaseFile.bytes);
			}
			if (debugTrace)
				Debug.Log("SimpleSQL: opening " + path);
			_connection = new SQLiteConnection(path);
		}

		string Sql(string table, string where, string orderBy)
		{
			string sql = "SELECT * FROM " + table;
			if (!string.IsNullOrEmpty(where))
				sql += " WHERE " + where;
			if (!string.IsNullOrEmpty(orderBy))
				sql += " ORDER BY " + orderBy;
			return sql;
		}

		SQLiteConnection Connection
		{
			get
			{
				if (_connection == null)
					throw new InvalidOperationException("SimpleSQL: the database is not open");
				return _connection;
			}
		}

		// Runs the query and gives each row's column names and values to the callback.
		void Query(string sql, Action<string[], object[]> row)
		{
			if (debugTrace)
				Debug.Log("SimpleSQL: " + sql);
			var stmt = SQLite3.Prepare2(Connection.Handle, sql);
			try
			{
				int count = SQLite3.ColumnCount(stmt);
				var names = new string[count];
				for (int i = 0; i < count; i++)
					names[i] = SQLite3.ColumnName16(stmt, i);
				SQLite3.Result r;
				while ((r = SQLite3.Step(stmt)) == SQLite3.Result.Row)
				{
					var values = new object[count];
					for (int i = 0; i < count; i++)
					{
						switch (SQLite3.ColumnType(stmt, i))
						{
							case SQLite3.ColType.Integer: values[i] = SQLite3.ColumnInt64(stmt, i); break;
							case SQLite3.ColType.Float: values[i] = SQLite3.ColumnDouble(stmt, i); break;
							case SQLite3.ColType.Text: values[i] = SQLite3.ColumnString(stmt, i); break;
							case SQLite3.ColType.Blob: values[i] = SQLite3.ColumnByteArray(stmt, i); break;
						}
					}
					row(names, values);
				}
				if (r != SQLite3.Result.Done)
					throw SQLiteException.New(r, SQLite3.GetErrmsg(Connection.Handle));
			}
			finally
			{
				SQLite3.Finalize(stmt);
			}
		}

		List<T> Select<T>(string sql) where T : new()
		{
			var list = new List<T>();
			var members = new Dictionary<string, MemberInfo>(StringComparer.OrdinalIgnoreCase);
			foreach (var m in typeof(T).GetProperties(BindingFlags.Public | BindingFlags.Instance).Where(p => p.CanWrite && p.GetIndexParameters().Length == 0))
				members[m.Name] = m;
			foreach (var f in typeof(T).GetFields(BindingFlags.Public | BindingFlags.Instance).Where(f => !f.IsInitOnly))
				if (!members.ContainsKey(f.Name))
					members[f.Name] = f;
			Query(sql, (names, values) =>
			{
				object item = new T();
				for (int i = 0; i < names.Length; i++)
				{
					MemberInfo m;
					if (values[i] == null || !members.TryGetValue(names[i], out m))
						continue;
					if (m is PropertyInfo p)
						p.SetValue(item, Convert(values[i], p.PropertyType));
					else
						((FieldInfo)m).SetValue(item, Convert(values[i], ((FieldInfo)m).FieldType));
				}
				list.Add((T)item);
			});
			return list;
		}

		static object Convert(object value, Type type)
		{
			type = Nullable.GetUnderlyingType(type) ?? type;
			if (type.IsInstanceOfType(value))
				return value;
			if (type.IsEnum)
				return Enum.ToObject(type, System.Convert.ToInt64(value, CultureInfo.InvariantCulture));
			if (type == typeof(bool))
				return value is string s ? s == "1" || s.Equals("true", StringComparison.OrdinalIgnoreCase) : System.Convert.ToInt64(value, CultureInfo.InvariantCulture) != 0;
			if (value is string text && text.Length == 0 && type != typeof(string))
				return Activator.CreateInstance(type);
			return System.Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
		}

		public List<T> SelectDB<T>(string table, string where, string orderBy) where T : new()
		{
			return Select<T>(Sql(table, where, orderBy));
		}

		/// <summary>The first matching row, or the default (null) when none matches.</summary>
		public T SelectFirstDB<T>(string table, string where, string orderBy) where T : new()
		{
			return Select<T>(Sql(table, where, orderBy) + " LIMIT 1").FirstOrDefault();
		}

		public SimpleDataTable SelectDB2(string table, string where, string orderBy)
		{
			var dt = new SimpleDataTable();
			Query(Sql(table, where, orderBy), (names, values) =>
			{
				if (dt.columns.Count == 0)
					dt.columns.AddRange(names);
				dt.rows.Add(values);
			});
			return dt;
		}

		/// <summary>Sets each key's column to its value (as a parameter) in the rows the where text selects.</summary>
		public void UpdateDB(string table, Hashtable datas, string where)
		{
			var entries = datas.Cast<DictionaryEntry>().ToList();
			string sql = "UPDATE " + table + " SET " + string.Join(", ", entries.Select(e => "\"" + e.Key + "\" = ?"));
			if (!string.IsNullOrEmpty(where))
				sql += " WHERE " + where;
			if (debugTrace)
				Debug.Log("SimpleSQL: " + sql);
			Connection.Execute(sql, entries.Select(e => e.Value).ToArray());
		}

		void OnDestroy()
		{
			Clear();
		}

		/// <summary>Closes the database; the next activation opens it again.</summary>
		public void Clear()
		{
			if (_connection != null)
			{
				_connection.Close();
				_connection = null;
			}
		}
	}
}
