/*
 * Plain row of quality and lv integers with back and cost strings.
 */
using LitJson;

public class Base_equippet_resolve  {

	public int quality { get; set; }
	public int lv { get; set; }
	public string back { get; set; }
	public string cost { get; set; }

}
