/*
 * Holds a fetters record, with id marked as the SimpleSQL primary key. SetData checks keys through
 * the IDictionary view of the JsonData and copies only those present. It turns the fid and lv text
 * into string arrays through ToArray.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using LitJson;
using SimpleSQL;

public class User_fetters {
    public User_fetters() {
    
    }
	public User_fetters(JsonData json) {
		SetData(json);
	}
		 
    [PrimaryKey]
	public int id { get; set; }
		 
	public int uid { get; set; }
		 
	public string[] fid { get; set; }
		 
	public string[] lv { get; set; }

	public void SetData(JsonData json) { 
		if (((IDictionary)json).Contains("id")) { 
			id = int.Parse(json["id"].ToString());
		}
				 
		if (((IDictionary)json).Contains("uid")) { 
			uid = int.Parse(json["uid"].ToString());
		}
				 
		if (((IDictionary)json).Contains("fid")) { 
			fid = json["fid"].ToString().ToArray();
		}
				 
		if (((IDictionary)json).Contains("lv")) { 
			lv = json["lv"].ToString().ToArray();
		}
	}
}
