/*
 * Holds one wish record from a LitJson object. SetData parses each present key from its string
 * form as an int, leaves absent keys unchanged, and throws on non-numeric text.
 */
using System;
using System.Linq;
using LitJson;

public class User_wish {
	public User_wish(JsonData json) {
		SetData(json);
	}
		 
	public int id { get; set; }
		 
	public int uid { get; set; }
		 
	public int wid { get; set; }
		 
	public int wishET { get; set; }

	public void SetData(JsonData json) { 
		if (json.Keys.Contains("id")) { 
			id = int.Parse(json["id"].ToString());
		}
				 
		if (json.Keys.Contains("uid")) { 
			uid = int.Parse(json["uid"].ToString());
		}
				 
		if (json.Keys.Contains("wid")) { 
			wid = int.Parse(json["wid"].ToString());
		}
				 
		if (json.Keys.Contains("wishET")) { 
			wishET = int.Parse(json["wishET"].ToString());
		}
	}
}
