/*
 * Holds tower fight levels and coefficients read from JSON. SetData reads only lv, mlv, coe and
 * mcoe, each one only when present, and both coefficients stay 1 if they never arrive.
 */
using UnityEngine;
using System;
using LitJson;
using SimpleSQL;

public class User_tower_fight
{
	private float _coe = 1f;
	private float _mcoe = 1f;

	public int id {get;set;}
	public int zoneid { get; set; }
	public int lv { get; set; }
	public int mlv { get; set; }

	public float coe {
		get { return _coe; } 
		set { _coe = value; }
	}

	public float mcoe {
		get { return _mcoe; }
		set { _mcoe = value; }
	}

	public User_tower_fight(LitJson.JsonData jd)
	{
		SetData (jd);
	}

	public User_tower_fight()
	{
	}

	public void SetData(LitJson.JsonData jd)
	{
		if (jd.Keys.Contains ("lv")) {
			lv = (int)jd ["lv"];
		}

		if (jd.Keys.Contains ("mlv")) {
			mlv = (int)jd ["mlv"];
		}

		if (jd.Keys.Contains ("coe")) {
			// Parsing the text form accepts integer JSON values such as 2 as well as 1.5;
			// float.Parse uses the current culture.
			coe = float.Parse (jd ["coe"].ToString ());
		}
		if (jd.Keys.Contains ("mcoe")) {
			mcoe = float.Parse (jd ["mcoe"].ToString ());
		}
	}
}
