// The shipped game database (001_Battle/db/base.sql) read through DBManager and DBHandle, set up as the program does.
using System.Collections.Generic;
using System.IO;
using AssetBundles;
using DB;
using GM;
using SimpleSQL;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class DatabaseTests
	{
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

		[Fact]
		public void DBHandle_returns_rows_of_the_shipped_database()
		{
			// The downloaded "db" bundle holds the database as the TextAsset "_db" (DBManager.InitDB loads it from there).
			var db = new TextAsset(GameDatabase.Build(SqlPath())) { name = "_db" };
			EngineHost.RegisterAssetBundle("db", new Dictionary<string, Object> { { "_db", db } });
			AssetBundleManager.LoadedAssetBundles["db"] = new AssetBundleRef(AssetBundle.LoadFromFile("db"));
			// The DB/DBManager prefab: the manager with its SimpleSQL object as a child.
			var go = new GameObject("DBManager");
			new GameObject("SimpleSQL", typeof(SimpleSQLManager)).transform.SetParent(go.transform);
			var manager = go.AddComponent<DBManager>();
			manager.changeWorkingName = true;
			manager.workingName = "test_" + System.Guid.NewGuid().ToString("N") + ".sqlite";
			manager.overwriteIfExists = true;
			manager.InitDB();
			DBHandle dbh = DBManager.I.DBH;
			try
			{
				Assert.Single(dbh.SelectDB<Base_ai>("base_ai"));
				Assert.Empty(dbh.SelectDB<Base_ai>("base_ai", "id=-1"));
				Assert.Equal(1, dbh.SelectFirstDB<Base_ai>("base_ai", "id=1").id);
				Assert.Null(dbh.SelectFirstDB<Base_ai>("base_ai", "id=-1"));
				Assert.Equal("1", dbh.SelectFirstDB<Base_game_data>("base_game_data", "name='vType'").data);
				Assert.Equal(1, dbh.GetBaseData<Base_ai>(1).id);
				Assert.Null(dbh.GetBaseData<Base_ai>(2));
			}
			finally
			{
				AssetBundleManager.LoadedAssetBundles.Remove("db");
				Object.DestroyImmediate(go);
			}
		}
	}
}
