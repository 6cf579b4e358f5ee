/*
 * Turns server JSON about other users into UserVo data and raises create, update or delete events
 * for listeners. Every Recv handler fills the same static tempUserData. A listener that keeps that
 * data must copy it, for example with SetUserVo, before the next message overwrites it. Ret
 * handlers react to replies to this client's own requests: RetEnterNode syncs the clock and then
 * asks for all user states.
 */
using UnityEngine;
using LitJson;
using Server.Net;
using Server.API;
using Server.Protocal;
using System;
using DebugTools;
using Server.Tools;

public class MapAPIDispatcher {

	static UserVo tempUserData = new UserVo();
	public delegate void CreateOtherUser(UserVo userData);
	public static event CreateOtherUser EvCreateUser;

	public delegate void DeleteOtherUser(int uid);
	public static event DeleteOtherUser EvDeleteUser;

	public delegate void UpdateOtherUser(UserVo userData);
	public static event UpdateOtherUser EvUpdateOtherUser;

	/// <summary>
	/// Any exception from the LitJson indexer, such as a missing key or a non-object value, becomes
	/// null. Callers therefore treat absent fields as optional.
	/// </summary>
	static JsonData GetValue(JsonData json,string prop_name)
	{
		JsonData result;
		try
		{
			result = json[prop_name];
		}
		catch(Exception)
		{
			return null;
		}
		return result;
	}

	static float ToFloat(JsonData j)
	{
		// JSON numbers arrive as int, long or double, and a JsonData cast only succeeds for the
		// type it stores, so each case is tried in turn.
		if(j.IsInt) return (int)j;
		if(j.IsLong) return (long)j;
		return (float)(double)j;
	}

	/// <summary>
	/// Each of p, v, r, s and uid is optional, and a missing key leaves the value from the previous
	/// message in the shared object. The method returns true in every case.
	/// </summary>
	static bool MakeUserData(JsonData jdata, UserVo userData) 
	{
		float[] d = new float[3];

		JsonData result;

		result = GetValue(jdata,"p");
		if(result!=null)
		{
			// Each component may be a JSON double or an integer literal such as 1.
			d[0] = ToFloat(result[0]);
			d[1] = ToFloat(result[1]);
			d[2] = ToFloat(result[2]);
			userData.SetPosition(new Vector3(d[0],d[1],d[2]));
		}

		result = GetValue(jdata,"v");
		if(result!=null)
		{
			d[0] = ToFloat(result[0]);
			d[1] = ToFloat(result[1]);
			d[2] = ToFloat(result[2]);
			userData.SetVelocity(new Vector3(d[0],d[1],d[2]));
		}
	
		result = GetValue(jdata,"r");
		if(result!=null)
		{
			d[0] = ToFloat(result[0]);
			d[1] = ToFloat(result[1]);
			d[2] = ToFloat(result[2]);
			userData.SetRotation(new Vector3(d[0],d[1],d[2]));
		}
	
		result = GetValue(jdata,"s");
		if(result!=null)
		{
			userData.SetState((int)result);
		}

		result = GetValue(jdata,"uid");
		if(result!=null)
		{
			userData.SetUID((int)result);
		}

		return true;
	}

	public static void RetEnterNode(JsonData jsondata) 
	{
		RetSyncServerTime(jsondata);

		Debug.Log("** Enter node ret"); 

		MapAPI.GetAllUserState();
	}
	
	public static void RecvEnterNode(JsonData jsondata) 
	{
		MakeUserData(jsondata,tempUserData);

		if(EvCreateUser!=null)
		{
			EvCreateUser(tempUserData);
		}
	}
	
	public static void RetBroadcastPDU(JsonData jsondata) 
	{
	}
	
	public static void RecvBroadcastPDU(JsonData jsondata) 
	{
		MakeUserData(jsondata,tempUserData);

		if(EvUpdateOtherUser!=null)
		{
			EvUpdateOtherUser(tempUserData);
		}
	}
	
	public static void RetGetAllUserState(JsonData jsondata) 
	{
		Debug.Log("** Get All User State Ret");
	}
	
	public static void RecvGetAllUserState(JsonData jsondata) 
	{
		MakeUserData(jsondata,tempUserData);

		if(EvCreateUser!=null)
		{
			EvCreateUser (tempUserData);
		}
	}
	
	/// <summary>
	/// Accepts either an object with an int uid or a bare int. MainDispatcher passes the leave-room
	/// uid as an int, which reaches the second branch.
	/// </summary>
	public static void RecvUserLeave(JsonData jsondata) 
	{
		JsonData result = GetValue(jsondata,"uid");
		if(result!=null && result.IsInt)
		{
			if(EvDeleteUser!=null)
			{
				EvDeleteUser((int)result);
			}

		}else if(jsondata.IsInt)
		{
			if(EvDeleteUser!=null)
			{
				EvDeleteUser((int)jsondata);
			}
		}
	}

	public static void RetSyncServerTime(JsonData jsondata) 
	{
		if(!jsondata.Keys.Contains("serverTime"))
		{return;}
		// The delay is half the difference between the current clock and gameTime; for example,
		// 1300 and 1100 give a delay of 100.
		TimerUtil.timeDelay = (TimerUtil.millisecond-TimerUtil.gameTime)/2;
		TimerUtil.serverTime = (int)GetValue(jsondata,"serverTime");
		OutputString.Print("time delay[" + TimerUtil.timeDelay + "]\n"); 
	}
}
