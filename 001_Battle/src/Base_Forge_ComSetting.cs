/*
 * Plain settings row with id, quality, need and cost integers and a name string.
 */
using LitJson;

public class Base_Forge_ComSetting
{
	public Base_Forge_ComSetting()
	{
	}

	public int id { get; set; }

	public int quality { get; set; }

	public string name { get; set; }

	public int need { get; set; }

	public int cost { get; set; }
}
