// Stand-in for the game's zone server: the game's static tables (001_Battle/db/base.sql, the settings' GameServer.tables),
// run into an in-memory SQLite database when a command or the login first reads them (the stamina buy's prices and VIP
// caps, the VIP levels of the login's rewards, the maids and stages of its records).
using System.Collections.Generic;
using System.IO;
using SQLite;

namespace GameServer
{
	public class Tables
	{
		readonly string file;
		SQLiteConnection db;

		public Tables(string file)
		{
			this.file = file;
		}

		/// <summary>The first column of the rows the query selects (with ? parameters).</summary>
		public List<int> Ints(string sql, params object[] args)
		{
			if (db == null)
			{
				SQLiteConnection open = new SQLiteConnection(":memory:");
				string error;
				if (SQLitePCL.raw.sqlite3_exec(open.Handle, File.ReadAllText(file), out error) != SQLitePCL.raw.SQLITE_OK)
				{
					throw new IOException(file + ": " + error);
				}
				db = open;
			}
			return db.QueryScalars<int>(sql, args);
		}
	}
}
