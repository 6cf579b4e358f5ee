/*
 * Tracks the player's raid data and the end of its recovery timer. Load records recoveryET and the
 * local time of loading. Once that many seconds have passed, RecoveryFinish asks the server to
 * recover, at most once per 60 seconds of server time.
 */
using UnityEngine;
using LitJson;

public class RaidsPort : IPort {
	public event System.Action<User_Raids> onValueChange;
	public User_Raids userRaids;
	public float raidsNowTime;
	public int raidsRefushTime;
	private int currTime;
    private static System.Action<LitJson.JsonData> dom;
	public RaidsPort() {

	}

	~RaidsPort()
	{
		onValueChange = null;
	}

	public void Load(JsonData jsonData)
	{
		if (userRaids == null)
		{
			userRaids = new User_Raids(jsonData);
		}
		else 
		{
			userRaids.SetData (jsonData);
			// The event fires only on updates, not when the record is first created.
			if (onValueChange != null)onValueChange(userRaids);
		}

		raidsRefushTime = userRaids.recoveryET;
		raidsNowTime = Time.realtimeSinceStartup;

	}
		
	public void RecoveryFinish() {
		if(Time.realtimeSinceStartup > raidsNowTime+raidsRefushTime) {
			// Throttles the request. Example: with the last request at server time 1000, a call at
			// 1030 returns without sending.
			if(Singleton.Instance.curServerTime - currTime < 60)
				return;
			currTime = Singleton.Instance.curServerTime;
            SocketController.api("Raids.RecoveryRaids", null, (jd) => { });
		}
	}

	public void Destroy(){
		onValueChange = null;
	}
}
