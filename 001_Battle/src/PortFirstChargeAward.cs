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
		SocketController.api("Recharge.GetFirstChargeAwards", jDic, CB);
	}
	public void Destroy(){
	}
	
	public bool IsHaveItem(string award)
	{
		// Compares by substring, so a short id also matches longer ids that contain it.
		string[] ids = DataPort.firstCharge.award.Split(new char[] { ','}, System.StringSplitOptions.RemoveEmptyEntries);
		int n = ids.Length;
		for (int i = 0; i < n; i++)
		{
			if (ids[i].Contains(award))
				return true;
		}
		return false;
	}
}
