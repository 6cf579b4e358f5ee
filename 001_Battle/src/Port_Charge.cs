/*
 * Builds a list of Base_charge entries from JSON, taking either an array or a single object, and
 * hands that list out through GetListBaseCharge.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using LitJson;
public class Port_Charge {
	#region 字段
	public List<User_artifact> queueNotSort = new List<User_artifact>(); 
	public Dictionary<int, User_artifact> queue = new Dictionary<int, User_artifact>(); 
	private List<Base_charge> listBaseCharge;
	#endregion

	#region 构造函数
	public Port_Charge() {
		
	}

	#endregion

	public event Action onValueChanged;

	~Port_Charge() {
		onValueChanged = null;
	}

	#region 函数方法
	
	public void Load(JsonData jsonData) {
		// Each Load replaces the earlier list instead of adding to it, so only the last payload is
		// kept.
		listBaseCharge = new List<Base_charge>();
		if(jsonData.IsArray) {
			for(int k = 0; k < jsonData.Count; k++) {
				Base_charge baseCharge = new Base_charge(jsonData[k]);

				listBaseCharge.Add(baseCharge);
			}
		} else {
			Base_charge baseCharge = new Base_charge(jsonData);

			listBaseCharge.Add(baseCharge);
		}
	}

	/// <summary>
	/// Returns null until Load has run at least once.
	/// </summary>
	public List<Base_charge> GetListBaseCharge() {
		return listBaseCharge;
	}
	
	#endregion
}
