/*
 * Throttles repeated actions by name and data. IsTimeDelayComplete answers true at most once per
 * delay window for each key, judged against Singleton's server time. SetTimeDelayComplete clears a
 * key's last time so that its next check passes. Destroy drops every key and turns throttling back
 * on.
 */
using System.Collections.Generic;
using M;
using UnityEngine;
public class TimeDelay : IPort
{
	private Dictionary<string,TimeDelayVo> dicTime = new Dictionary<string,TimeDelayVo>();
	public TimeDelay()
	{
	}
	public bool _isOpen = true;
	public bool IsOpen{
		get
		{
			return _isOpen;
		}
		set
		{
			_isOpen = value;
		}
	}
	public bool IsTimeDelayComplete(string value, string data,int time = 1)
	{
		// While throttling is off every check passes, and no entry is created or updated.
		if (!_isOpen) {
			return true;
		}
		string key = value + "_" + data;
		TimeDelayVo now;
		if(!dicTime.ContainsKey(key)){
			now = new TimeDelayVo();
			now.isOpen = true;
			now.value = value;
			now.data = data;
			now.delayTime = time;
			dicTime.Add(key,now);
		}else{
			now = dicTime[key];
			// The latest caller's delay replaces the stored one, so the window follows the most
			// recent call.
			now.delayTime = time;
		}
		if (!now.isOpen) {
			return true;
		}
		int chazhi = Singleton.Instance.curServerTime;
		// A call passes only when the gap is strictly greater than the delay: with delay 1 and a
		// last pass at 100, time 101 fails and time 102 passes and records 102.
		if (chazhi - now.recordLastTime > now.delayTime) {
			
			now.recordLastTime = chazhi;
			return true;
		} else {
			return false;
		}
	}
	public void SetTimeDelayComplete(string value, string data)
	{
		string key = value + "_" + data;
		if (dicTime.ContainsKey(key)) {
			TimeDelayVo now = dicTime[key];
			// With the last time at 0, the next check passes as long as the server time exceeds
			// the delay.
			now.recordLastTime = 0;
		}
		
	}
	public  void Destroy()
	{
		dicTime.Clear();
		IsOpen = true;
	}
}
public class TimeDelayVo
{
	public string value;
	public string data;
	public int delayTime;
	public int recordLastTime;
	public bool isOpen = true;
	public TimeDelayVo()
	{
	}
}
