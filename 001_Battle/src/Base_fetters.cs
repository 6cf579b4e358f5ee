/*
 * Row with a SimpleSQL primary key id plus name, prop, prop_up, lvup and hero strings.
 */
using SimpleSQL;

public class Base_fetters  {

	[PrimaryKey]
	public int id { get; set; }
	public string name { get; set; }
	public string prop { get; set; }
	public string prop_up { get; set; }
	public string lvup { get; set; }
	public string hero { get; set; }

}
