/*
 * SimpleSQL row model for a version record keyed by id, with string fields such as version,
 * resources and notice and an integer sound value.
 */
using M;
using SimpleSQL;

public class Game_version
{
    public Game_version() { }

    [SimpleSQL.PrimaryKeyAttribute]
    public int id { get; set; }
    public string version { get; set; }
    public string resources { get; set; }
    public string un { get; set; }
    public string up { get; set; }
    public string showPlayer { get; set; }
    public int sound { get; set; }
    public string notice { get; set; }
    public string tanmu { get; set; }
}
