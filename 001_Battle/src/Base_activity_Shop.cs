/*
 * Holds one activity shop entry as a SimpleSQL row keyed by id. SetData copies each field from a
 * LitJson object under keys matching the property names, and a missing key or a mismatched JSON
 * type makes its cast throw.
 */
using UnityEngine;
using SimpleSQL;
using LitJson;

public class Base_activity_Shop
{
	[PrimaryKey]
	public int id { get; set; }
	public string content { get; set; }
	public int type { get; set; }
	public int step { get; set; }
	public int cur { get; set; }
	public int max { get; set; }
	public string awards { get; set; }
	public int originalPrice { get; set; }
	public int curPrice { get; set; }
	public int vip { get; set; }

	public void SetData(JsonData d)
    {
		this.id = (int)d["id"];
		this.content = (string)d["content"];
		this.type = (int)d["type"];
		this.step = (int)d["step"];
		this.cur = (int)d["cur"];
		this.max = (int)d["max"];
		this.awards = (string)d["awards"];
		this.originalPrice = (int)d["originalPrice"];
		this.curPrice = (int)d["curPrice"];
		this.vip = (int)d["vip"];
	}

   
}
