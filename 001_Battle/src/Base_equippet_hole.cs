/*
 * Plain data row of an id with name, shortName, gemtype and info strings.
 */
using LitJson;

public class Base_equippet_hole  {

	public int id { get; set; }
	public string name { get; set; }
	public string shortName { get; set; }
	public string gemtype { get; set; }
	public string info { get; set; }

}
