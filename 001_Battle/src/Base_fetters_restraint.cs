/*
 * Row with a SimpleSQL primary key id, two integer type fields, and name, prop, pid and info
 * strings.
 */
using SimpleSQL;

public class Base_fetters_restraint  {

	[PrimaryKey]
	public int id { get; set; }
	public string name { get; set; }
	public int type { get; set; }
	public int type2 { get; set; }
	public string prop { get; set; }
	public string pid { get; set; }
	public string info { get; set; }

}
