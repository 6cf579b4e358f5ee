/*
 * Gem row whose property column holds JSON; PropertyData parses it on first read, caches it, and
 * returns null while property is null or empty.
 */
using LitJson;

public class Base_gem
{

	public int id { get; set; }
	public string name { get; set; }
	public int quality { get; set; }
	public string property { get; set; }
	public int type { get; set; }
	public int prevStoneID { get; set; }
	public int nextStoneID { get; set; }
	public int lv { get; set; }
	public string info { get; set; }
	public string urlPic { get; set; }

	/// <summary>
	/// Public and checked by PropertyData, so a value set here is returned as is and property is
	/// not parsed.
	/// </summary>
	public JsonData propertyData =null;
	public JsonData PropertyData {
		get { 
			if (propertyData == null && !string.IsNullOrEmpty(property)) {
				propertyData = JsonMapper.ToObject (property);
			}
			return propertyData;
		}
	}
}
