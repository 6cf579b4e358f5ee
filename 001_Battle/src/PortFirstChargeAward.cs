/*
 * Holds an award string and asks the server for the first-charge awards, passing the reply to the
 * caller's callback. IsHaveItem checks an id against the award list held in DataPort.firstCharge,
 * not against this object's own field.
 */
using UnityEngine;
using LitJson;

public class PortFirstChargeAward:IPort
{
	public string award;
	public PortFirstChargeAward(string _award) {
		award = _award;
	}
	public void getAwardToSever(System.Action<LitJson.JsonData> CB){
		LitJson.JsonData jDic = new LitJson.JsonData();
		// The request carries an empty JsonData body, and the reply goes straight to CB.
		SocketController.api("Recharge.GetFirstChargeAwards", jDic, CB);
	}
	public void Destroy(){
	}
	
	public bool IsHaveItem(string award)
	{
		// Compares whole ids, the part of each entry before its ':count'.
		string[] ids = DataPort.firstCharge.award.Split(new char[] { ','}, System.StringSplitOptions.RemoveEmptyEntries);
		int n = ids.Length;
		for (int i = 0; i < n; i++)
		{
			if (ids[i].Split(':')[0] == award)
				return true;
		}
		return false;
	}
}
