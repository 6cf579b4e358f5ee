/*
 * Holds one friend record built from a LitJson object. SetData writes only the keys that are
 * present and leaves absent fields at their current values, so it can be called again to apply a
 * partial update. Numbers and booleans are parsed from their string form, so text that does not
 * parse throws.
 */
using System;
using System.Linq;
using LitJson;

public class Friend {
    public Friend(JsonData json){
        SetData(json);
    }

	public int uid {get; set;}
	public string name {get; set;}
	public int lv {get; set;}
	public int vip {get; set;}
	public bool isWater {get; set;}
	public bool isFirstVisit { get; set; }
    public int roleId { get; set; }
	
	public void SetData(JsonData json){
		if(json.Keys.Contains("uid")){
			uid = int.Parse(json["uid"].ToString());
		}
		if(json.Keys.Contains("name")){
			name = json["name"].ToString();
		}
		if(json.Keys.Contains("lv")){
			lv = int.Parse(json["lv"].ToString());
		}
		if(json.Keys.Contains("vip")){
			vip = int.Parse(json["vip"].ToString());
		}
		if(json.Keys.Contains("isWater")){
			isWater = bool.Parse(json["isWater"].ToString());
		}
		if(json.Keys.Contains("isFirstVisit")){
			isFirstVisit = bool.Parse(json["isFirstVisit"].ToString());
		}
        if (json.Keys.Contains("roleId"))
        {
            roleId = int.Parse(json["roleId"].ToString());
        }
	}

}
