/*
 * Table row with a SimpleSQL primary key on id, plus name, quality, career, gem_num, petid, info,
 * urlPic, isShow and lvmax columns.
 */
using LitJson;
using SimpleSQL;

public class Base_equippet
{

	[PrimaryKey]
	public int id { get; set; }
	public string name { get; set; }
	public int quality { get; set; }
	public int career { get; set; }
	public int gem_num { get; set; }

	public string petid { get; set; }
	public string info { get; set; }
	public string urlPic { get; set; }
	public int isShow { get; set; }
	public int lvmax { get; set; }

}
