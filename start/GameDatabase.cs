// Turns the game's database source (001_Battle/db/base.sql) into the bytes of the SQLite file that the
// "db" asset bundle holds as the TextAsset "_db" (DBManager.InitDB), for the start program and the tests; and reads a
// column out of such bytes (the maids' models of Assets.Maids).
using System.IO;
using System.Linq;
using SQLite;

public static class GameDatabase
{
	/// <summary>Runs the SQL script at sqlPath into a new temporary SQLite file and returns that file's bytes.</summary>
	public static byte[] Build(string sqlPath)
	{
		string sql = File.ReadAllText(sqlPath);
		string file = Path.Combine(Path.GetTempPath(), "gamedb_" + System.Guid.NewGuid().ToString("N") + ".sqlite");
		try
		{
			using (var db = new SQLiteConnection(file))
			{
				string error;
				if (SQLitePCL.raw.sqlite3_exec(db.Handle, sql, out error) != SQLitePCL.raw.SQLITE_OK)
					throw SQLiteException.New(SQLite3.Result.Error, sqlPath + ": " + error);
			}
			return File.ReadAllBytes(file);
		}
		finally
		{
			File.Delete(file);
		}
	}

	/// <summary>The first column of the rows the query gives, read out of a database file's bytes (as Build returns them).</summary>
	public static string[] Column(byte[] db, string query)
	{
		string file = Path.Combine(Path.GetTempPath(), "gamedb_" + System.Guid.NewGuid().ToString("N") + ".sqlite");
		File.WriteAllBytes(file, db);
		try
		{
			using (var conn = new SQLiteConnection(file))
				return conn.QueryScalars<string>(query).ToArray();
		}
		finally
		{
			File.Delete(file);
		}
	}
}
