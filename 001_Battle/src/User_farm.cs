/*
 * Holds one farm plot record read from a LitJson object. SetData writes only keys that are present
 * and parses numbers from their string form, so missing keys keep their earlier values and
 * non-numeric text throws. waterids is kept as raw text.
 */
using System;
using System.Linq;
using LitJson;

public class User_farm {
	public User_farm(JsonData json) {
		SetData(json);
	}
		 
	public int id { get; set; }
		 
	public int uid { get; set; }
		 
	public int farmid { get; set; }
		 
	public int seedid { get; set; }
		 
	public int matureET { get; set; }
		 
	public string waterids { get; set; }

	public void SetData(JsonData json) { 
		if (json.Keys.Contains("id")) { 
			id = int.Parse(json["id"].ToString());
		}
				 
		if (json.Keys.Contains("uid")) { 
			uid = int.Parse(json["uid"].ToString());
		}
				 
		if (json.Keys.Contains("farmid")) { 
			farmid = int.Parse(json["farmid"].ToString());
		}
				 
		if (json.Keys.Contains("seedid")) { 
			seedid = int.Parse(json["seedid"].ToString());
		}
				 
		if (json.Keys.Contains("matureET")) { 
			matureET = int.Parse(json["matureET"].ToString());
		}
				 
		if (json.Keys.Contains("waterids")) { 
			waterids = json["waterids"].ToString();
		}
	}
}
