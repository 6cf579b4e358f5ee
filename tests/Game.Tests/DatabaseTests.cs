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
		[Fact]
		public void DBHandle_returns_rows_of_the_shipped_database()
		{
			var go = TestDatabase.Open();
			DBHandle dbh = DBManager.I.DBH;
			try
			{
				// The shipped base_ai table holds exactly one row, with id 1, so the id=-1 filter
				// gives an empty list, and SelectFirstDB gives null rather than throwing.
				Assert.Single(dbh.SelectDB<Base_ai>("base_ai"));
				Assert.Empty(dbh.SelectDB<Base_ai>("base_ai", "id=-1"));
				Assert.Equal(1, dbh.SelectFirstDB<Base_ai>("base_ai", "id=1").id);
				Assert.Null(dbh.SelectFirstDB<Base_ai>("base_ai", "id=-1"));
				Assert.Equal("1", dbh.SelectFirstDB<Base_game_data>("base_game_data", "name='vType'").data);
				// GetBaseData finds a row by its id: 1 finds that single row, and 2 gives null
				// because there is no second row.
				Assert.Equal(1, dbh.GetBaseData<Base_ai>(1).id);
				Assert.Null(dbh.GetBaseData<Base_ai>(2));
			}
			finally
			{
				TestDatabase.Close(go);
			}
		}
	}
}
