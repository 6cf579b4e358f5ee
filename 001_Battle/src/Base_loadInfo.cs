/// <summary>
/// Row type for SimpleSQL keyed uniquely by id, carrying an info string and an integer openLv.
/// </summary>
public class Base_loadInfo{
	[SimpleSQL.PrimaryKey]
	public int id { get; set; }
	
	public string info { get; set; }

	public int openLv { get; set; }
}
