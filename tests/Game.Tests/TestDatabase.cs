// The game database the tests share: built from 001_Battle/db/base.sql plus a test's own rows (SQL with ? parameters),
// put in the downloaded "db" bundle as the TextAsset "_db" and opened by DBManager.InitDB as the program does.
using System.Collections.Generic;
using System.IO;
using AssetBundles;
using DB;
using LitJson;
using SimpleSQL;
using UnityEngine;

public static class TestDatabase
{
	static byte[] baseDb;

	static string SqlPath()
	{
		for (var dir = new DirectoryInfo(System.AppContext.BaseDirectory); dir != null; dir = dir.Parent)
		{
			string path = Path.Combine(dir.FullName, "001_Battle", "db", "base.sql");
			if (File.Exists(path))
				return path;
		}
		throw new FileNotFoundException("001_Battle/db/base.sql");
	}

	/// <summary>Opens the database with the given rows (each made by Row) and returns the DB/DBManager prefab's
	/// object (the manager with its SimpleSQL child), for Close.</summary>
	public static GameObject Open(params object[][] rows)
	{
		if (baseDb == null)
			baseDb = GameDatabase.Build(SqlPath());
		byte[] bytes = baseDb;
		if (rows.Length > 0)
		{
			string file = Path.Combine(Path.GetTempPath(), "testdb_" + System.Guid.NewGuid().ToString("N") + ".sqlite");
			File.WriteAllBytes(file, baseDb);
			try
			{
				using (var db = new SQLite.SQLiteConnection(file))
					foreach (object[] row in rows)
						db.Execute((string)row[0], row[1..]);
				bytes = File.ReadAllBytes(file);
			}
			finally
			{
				File.Delete(file);
			}
		}
		// a manager that a town object's OnDestroy made in the last test's teardown (DBManager.I) would keep its place
		if (DBManager.IsValid()) Object.DestroyImmediate(DBManager.I.gameObject);
		EngineHost.RegisterAssetBundle("db", new Dictionary<string, Object> { { "_db", new TextAsset(bytes) { name = "_db" } } });
		AssetBundleManager.LoadedAssetBundles["db"] = new AssetBundleRef(AssetBundle.LoadFromFile("db"));
		var go = new GameObject("DBManager");
		new GameObject("SimpleSQL", typeof(SimpleSQLManager)).transform.SetParent(go.transform);
		var manager = go.AddComponent<DBManager>();
		manager.changeWorkingName = true;
		manager.workingName = "test_" + System.Guid.NewGuid().ToString("N") + ".sqlite";
		manager.overwriteIfExists = true;
		manager.InitDB();
		return go;
	}

	/// <summary>The first column of the rows the query gives out of base.sql alone (no test's rows).</summary>
	public static string[] BaseColumn(string query)
	{
		if (baseDb == null)
			baseDb = GameDatabase.Build(SqlPath());
		return GameDatabase.Column(baseDb, query);
	}

	/// <summary>The working copy InitDB made, in the persistent data folder.</summary>
	public static string WorkingFile(GameObject manager)
	{
		return Path.Combine(Application.persistentDataPath, manager.GetComponent<DBManager>().workingName);
	}

	/// <summary>Undoes Open (nothing when none was opened): the bundle entry, the manager and its working copy.</summary>
	public static void Close(GameObject manager)
	{
		if (manager == null)
			return;
		string file = WorkingFile(manager);
		AssetBundleManager.LoadedAssetBundles.Remove("db");
		Object.DestroyImmediate(manager);
		File.Delete(file);
	}

	/// <summary>One row for Open: the SQL with ? marks and its values.</summary>
	public static object[] Row(string sql, params object[] args)
	{
		var row = new object[args.Length + 1];
		row[0] = sql;
		args.CopyTo(row, 1);
		return row;
	}

	/// <summary>One row into the open database's working copy: column names and values in pairs, the values as parameters.</summary>
	public static void Insert(GameObject manager, string table, params object[] pairs)
	{
		var cols = new List<string>();
		var marks = new List<string>();
		var values = new List<object>();
		for (int i = 0; i < pairs.Length; i += 2)
		{
			cols.Add("\"" + pairs[i] + "\"");
			marks.Add("?");
			values.Add(pairs[i + 1]);
		}
		using (var conn = new SQLite.SQLiteConnection(WorkingFile(manager)))
			conn.Execute("INSERT INTO " + table + " (" + string.Join(",", cols) + ") VALUES (" + string.Join(",", marks) + ")", values.ToArray());
	}

	/// <summary>A server reply through the program's own handling of every reply.</summary>
	public static Server.Result Before(string json)
	{
		return SocketController.getInstance().before(JsonMapper.ToObject(json));
	}
}
