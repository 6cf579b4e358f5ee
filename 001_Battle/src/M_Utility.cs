/*
 * Static helpers for Photon networking in the battle code. They answer ownership and master-client
 * questions, combining them with the isNetGame flag. They look up and rebind PhotonViews by view
 * ID, and read and write player and room custom properties as key-value pairs. Two coroutines hold
 * until the players or the master client publish a boolean property. AlmostEquals compares synced
 * values with small tolerances, and rpcResult holds one RPC result that GetRPCResult hands out and
 * clears.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using static System.IO.Directory;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

public static class M_Utility
{
	/// <summary>
	/// GetRPCResult reads this and sets it back to null, so each stored result is returned once and
	/// a second read gives null.
	/// </summary>
	public static object rpcResult { get; set; }

	/// <summary>
	/// 回调RPC执行的结果
	/// </summary>
	public static object GetRPCResult
	{
		get
		{
			object result = rpcResult;
			rpcResult = null;
			return result;
		}
	}
	/// <summary>
	/// 是否Photon网络视图归属于自己
	/// </summary>
	/// <param name="view"></param>
	/// <returns></returns>
	public static bool isMine(PhotonView view)
	{
		return view.isMine;
	}
	/// <summary>
	/// 是否是网络对局且是自己的
	/// </summary>
	public static bool isNetGameAndMine(PhotonView view)
	{
		return isNetGame && view.isMine;
	}
	/// <summary>
	/// 是否是网络对局且不是自己的
	/// </summary>
	public static bool isNetGameAndNotMine(PhotonView view)
	{
		return isNetGame && !view.isMine;
	}
	/// <summary>
	/// 当前是否网络对局状态中
	/// </summary>
	public static bool isNetGame { get; set; }
	/// <summary>
	/// 是否负责实体同步的服务器玩家
	/// </summary>
	/// <returns></returns>
	public static bool IsServer(out bool isServer)
	{
		// Returns master-client status and also writes the same value to the out parameter.
		isServer = PhotonNetwork.isMasterClient;
		return isServer;
	}
	/// <summary>
	/// 不是网络对局或当前是服务器
	/// </summary>
	/// <returns></returns>
	public static bool isNotNetGameOrIsServer()
	{
		return !isNetGame || IsServer();
	}
	/// <summary>
	/// 是否是拆箱服务器玩家
	/// </summary>
	/// <returns></returns>
	public static bool IsOwnServer()
	{
		// True only for the master client whose UserId equals this exact string; IsNoOwnServer
		// below is its exact negation.
		return PhotonNetwork.isMasterClient && PhotonNetwork.player.UserId == "-99999";
	}
	/// <summary>
	/// 不是拆箱服务器玩家
	/// </summary>
	/// <returns></returns>
	public static bool IsNoOwnServer()
	{
		return !PhotonNetwork.isMasterClient || PhotonNetwork.player.UserId != "-99999";
	}
	/// <summary>
	/// 是否是负责实体同步的服务器玩家
	/// </summary>
	/// <returns></returns>
	public static bool IsServer()
	{
		return PhotonNetwork.isMasterClient;
	}
	/// <summary>
	/// 是否是网络对局且当前是服务器
	/// </summary>
	/// <returns></returns>
	public static bool isInNetGameAndServer()
	{
		return isNetGame && IsServer();
	}
	/// <summary>
	/// 是否是网络对局且当前不是服务器
	/// </summary>
	/// <returns></returns>
	public static bool isInNetGameAndNoServer()
	{
		return isNetGame && !IsServer();
	}
	/// <summary>
	/// RPC是否包括自己(1:包含;0:不包含本机;-1:不包含自己)
	/// </summary>
	public static int IsIncludeSelf(PhotonTargets targets)
	{
		// Example: MasterClient, AllViaServer and AllBufferedViaServer give 0 on the master client
		// and -1 on any other client; All and AllBuffered always give 1; Others, OthersBuffered
		// and unlisted values give -1.
		switch (targets)
		{
			case PhotonTargets.All:
			case PhotonTargets.AllBuffered:
				return 1;
			case PhotonTargets.MasterClient:
			case PhotonTargets.AllViaServer:
			case PhotonTargets.AllBufferedViaServer:
				return PhotonNetwork.isMasterClient ? 0 : -1;
			case PhotonTargets.Others:
			case PhotonTargets.OthersBuffered:
				return -1;
			default:
				return -1;
		}
	}
	/// <summary>
	/// 玩家Id是否是自己
	/// </summary>
	public static bool IsIncludeSelf(int playerID)
	{
		return playerID == PhotonNetwork.player.ID;
	}
	/// <summary>
	/// 查找同步的物体
	/// </summary>
	/// <param name="viewId"></param>
	public static PhotonView FindPhotonView(int viewId)
	{
		PhotonView result = null;
		// TryGetValue leaves result null when the id isn't in photonViewList, so an unknown id
		// returns null.
		PhotonNetwork.networkingPeer.photonViewList.TryGetValue(viewId, out result);
		return result;
	}
	/// <summary>
	/// 网络设置父节点
	/// </summary>
	public static void NetSetParent(Transform tr, int viewId, bool worldPositionStays)
	{
		if (!tr) return;
		PhotonView photonView = FindPhotonView(viewId);
		if (photonView)
		{
			tr.SetParent(photonView.transform, worldPositionStays);
		}
		else
		{
			// When no view is found for viewId, tr is detached to the scene root rather than
			// keeping its old parent.
			tr.SetParent(null, worldPositionStays);
		}
	}

	/// <summary>
	/// 获取父节点的ViewID
	/// </summary>
	/// <param name="tr"></param>
	/// <returns></returns>
	public static int GetPhotonViewID(Transform tr)
	{
		if (tr)
		{
			PhotonView photonView = PhotonView.Get(tr);
			if (photonView)
			{
				return photonView.viewID;
			}
		}

		// -1 means tr is null or no PhotonView was returned for it.
		return -1;
	}

	/// <summary>
	/// 设置网络同步组件的网络视图(动态物体使用)
	/// </summary>
	/// <param name="photonView"></param>
	/// <param name="viewId"></param>
	public static void SetPhotonViewId(PhotonView photonView, int viewId, int instantiationId, bool isRuntimeInstantiated)
	{
		// The old id is removed from photonViewList only if the entry is this same view, so a
		// different view registered under that id stays.
		if (photonView.didAwake && photonView.viewID > 0)
		{
			PhotonView photonView2 = null;
			if (PhotonNetwork.networkingPeer.photonViewList.TryGetValue(photonView.viewID, out photonView2) && photonView2 == photonView)
			{
				PhotonNetwork.networkingPeer.photonViewList.Remove(photonView.viewID);
			}
		}
		// The view is reset to id 0 and not awake, then marked awake before the new viewId is
		// assigned, so the new id is written to a view that starts from id 0.
		photonView.didAwake = false;
		photonView.viewID = 0;

		photonView.instantiationId = instantiationId;
		photonView.isRuntimeInstantiated = isRuntimeInstantiated;

		photonView.didAwake = true;
		photonView.viewID = viewId;
	}

	/// <summary>
	/// 等待PhotonPlayer自定义属性,超时踢出(只有服务器才生效),返回IEnumerator
	/// </summary>
	/// <param name="properties">属性名称</param>
	/// <param name="value1">属性值1(默认不等待是这个值)</param>
	/// <param name="value2">属性值2(等待这个值)</param>
	/// <param name="waitTime">最大等待时间</param>
	/// <returns></returns>
	public static IEnumerator WaitWhilePhotonPlayer(string properties, bool value1 = true, bool value2 = false, double waitTime = 90)
	{
		// The local player first publishes value1 under the key, then polls every player.
		ExitGames.Client.Photon.Hashtable _p = new ExitGames.Client.Photon.Hashtable();
		_p[properties] = value1;
		PhotonNetwork.player.SetCustomProperties(_p);
		//记录当前时间
		double lastTime = PhotonNetwork.time;
		//等待玩家超时设置
		Dictionary<int, double> waitTimeDict = new Dictionary<int, double>();
		// Resumes once a pass finds no player outside waitTimeDict whose property equals value2; a
		// player added to waitTimeDict, whether ready or timed out, is skipped on later passes.
		yield return new WaitWhile(() =>
		{
			bool waitState = false;
			foreach (var player in PhotonNetwork.playerList)
			{
				if (!waitTimeDict.ContainsKey(player.ID))
				{
					if ((bool) player.CustomProperties[properties] == value2)//玩家还在等待
					{
						if (IsServer())//服务器才有权限处理超时
						{
							double currentTime = PhotonNetwork.time;
							// The timeout counts from the start of the wait, not per player: with
							// the default 90, a player still at value2 after 90 seconds of
							// PhotonNetwork.time is recorded, given value1 and disconnected by the
							// master client. Other clients keep waiting until that happens.
							if (currentTime - lastTime > waitTime)//玩家连接超时
							{
								waitTimeDict[player.ID] = 99999;
								Debug.Log($"{player.ID}-->{player.NickName}-->链接超时,已经踢出房间");
								SetNetPlayerProperties(player, properties, value1);
								PhotonNetwork.CloseConnection(player);
							}
						}
						waitState = true;
					}
					else //玩家已经准备好加载
					{
						// Only the key is checked in this method; the stored time is not read
						// again.
						waitTimeDict[player.ID] = PhotonNetwork.time;
					}
				}
			}

			return waitState;
		});
	}

	/// <summary>
	/// 等待服务器的自定义属性,返回IEnumerator
	/// </summary>
	/// <param name="properties">属性名称</param>
	/// <param name="value1">属性值1(默认不等待是这个值)</param>
	/// <param name="value2">属性值2(等待这个值)</param>
	/// <returns></returns>
	public static IEnumerator WaitWhileMasterServer(string properties, bool value1 = true, bool value2 = false)
	{
		// Only the master client writes value1; other clients just poll the master client's
		// property.
		if (PhotonNetwork.player.IsMasterClient)
		{
			ExitGames.Client.Photon.Hashtable _p = new ExitGames.Client.Photon.Hashtable();
			_p[properties] = value1;
			PhotonNetwork.player.SetCustomProperties(_p);
		}
		//等待服务器玩家连接超时设置
		yield return new WaitWhile(() =>
		{
			// Keeps waiting while the master client's value equals value2; if the key is absent it
			// waits only when value2 is false. With the defaults, a missing key or false keeps
			// waiting and true resumes.
			object value = value2;
			if (PhotonNetwork.masterClient.CustomProperties.TryGetValue(properties, out value))
			{
				if ((bool) value == value2) return true;
			}
			else
			{
				return !value2;
			}

			return false;
		});
	}

	/// <summary>
	/// 设置网络PhotonPlayer属性
	/// </summary>
	public static void SetNetPlayerProperties(params object[] args)
	{
		// A call whose first argument is a PhotonPlayer, as in WaitWhilePhotonPlayer, binds to the
		// more specific overload below instead of this one.
		SetNetPlayerProperties(PhotonNetwork.player, args);
	}

	public static void SetNetPlayerProperties(PhotonPlayer player, params object[] args)
	{
		// Arguments are key, value pairs: ("a", 1, "b", 2) sets a=1 and b=2; an odd count logs an
		// error and sets nothing.
		if (args.Length % 2 != 0)
		{
			Debug.LogError("设置玩家属性失败！参数个数不对！");
			return;
		}
		ExitGames.Client.Photon.Hashtable _p = new ExitGames.Client.Photon.Hashtable();
		for (int i = 0; i < args.Length; i += 2)
		{
			_p[args[i]] = args[i + 1];
		}
		player.SetCustomProperties(_p);
	}

	/// <summary>
	/// 得到当前PhotonPlayer属性值
	/// </summary>
	public static T2 GetNetPlayerProperties<T1, T2>(T1 key)
	{
		return GetNetPlayerProperties<T1, T2>(PhotonNetwork.player, key);
	}

	public static T2 GetNetPlayerProperties<T1, T2>(PhotonPlayer player, T1 key)
	{
		object value;
		// A missing key returns default(T2); a stored value of another type makes the cast throw
		// InvalidCastException.
		if (player.CustomProperties.TryGetValue(key, out value))
		{
			return (T2) value;
		}

		return default;
	}

	public static T1 GetNetPlayerProperties<T1>(string key)
	{
		return GetNetPlayerProperties<T1>(PhotonNetwork.player, key);
	}

	public static T1 GetNetPlayerProperties<T1>(PhotonPlayer player, string key)
	{
		object value;
		// Unlike the two-type-parameter overload, a null player returns default instead of being
		// dereferenced.
		if (player != null && player.CustomProperties.TryGetValue(key, out value))
		{
			return (T1) value;
		}

		return default;
	}

	/// <summary>
	/// 设置当前主机房间的属性
	/// </summary>
	public static void SetNetRoomProperties(params object[] args)
	{
		SetNetRoomProperties(PhotonNetwork.room, args);
	}

	public static void SetNetRoomProperties(Room room, params object[] args)
	{
		if (args.Length % 2 != 0)
		{
			Debug.LogError("设置玩家属性失败！参数个数不对！");
			return;
		}
		ExitGames.Client.Photon.Hashtable _p = new ExitGames.Client.Photon.Hashtable();
		for (int i = 0; i < args.Length; i += 2)
		{
			_p[args[i]] = args[i + 1];
		}
		room.SetCustomProperties(_p);
	}

	/// <summary>
	/// 得到当前房间的属性值
	/// </summary>
	public static T2 GetNetRoomProperties<T1, T2>(T1 key)
	{
		return GetNetRoomProperties<T1, T2>(PhotonNetwork.room, key);
	}

	public static T2 GetNetRoomProperties<T1, T2>(Room room, T1 key)
	{
		object value;
		if (room.CustomProperties.TryGetValue(key, out value))
		{
			return (T2) value;
		}

		return default;
	}

	public static T1 GetNetRoomProperties<T1>(string key)
	{
		return GetNetRoomProperties<T1>(PhotonNetwork.room, key);
	}

	public static T1 GetNetRoomProperties<T1>(Room room, string key)
	{
		object value;
		if (room != null && room.CustomProperties.TryGetValue(key, out value))
		{
			return (T1) value;
		}

		return default;
	}

	/// <summary>
	/// 设置网络视图关联的游戏物体是否激活
	/// </summary>
	/// <param name="viewId"></param>
	/// <param name="active"></param>
	public static void SetPhotonViewObjeActive(int viewId, bool active)
	{
		PhotonView photonView = PhotonView.Find(viewId);
		if (photonView)
		{
			photonView.gameObject.SetActive(active);
		}
	}

	/// <summary>
	/// 网络同步初始化
	/// </summary>
	public static int AllocateSceneOrOwnerViewID()
	{
		// The master client allocates under owner 0; other clients allocate under their own player
		// ID.
		if (PhotonNetwork.isMasterClient)
		{
			return PhotonNetwork.AllocateViewID(0);
		}
		else
		{
			return PhotonNetwork.AllocateViewID(PhotonNetwork.player.ID);
		}
	}

	/// <summary>
	/// 是否忽略RPC和属性通知
	/// </summary>
	public static bool IsInIgnoreGroup(byte group)
	{
		// Group 0 is never ignored; any other group is ignored unless the peer lists it in
		// AllowedReceivingGroups.
		if (group == 0 || PhotonNetwork.networkingPeer.AllowedReceivingGroups.Contains(group))
		{
			return false;
		}

		return true;
	}

	/// <summary>
	/// 比较两个数组是否相等(同步数值比较用)
	/// </summary>
	public static bool AlmostEquals(object[] lastData, object[] currentContent)
	{
		// Two null arrays count as equal; one null or differing lengths do not; otherwise each
		// index is compared with the object overload below.
		if (lastData == null && currentContent == null)
		{
			return true;
		}

		if (lastData == null || currentContent == null || lastData.Length != currentContent.Length)
		{
			return false;
		}

		for (int j = 0; j < currentContent.Length; j++)
		{
			object b = currentContent[j];
			object lastCount = lastData[j];
			if (AlmostEquals(b, lastCount) == false)
			{
				return false;
			}
		}

		return true;
	}

	/// <summary>
	/// 比较两个对象是否相等(同步数值比较用)
	/// </summary>
	public static bool AlmostEquals(object one, object two)
	{
		if (one == null || two == null)
		{
			return one == null && two == null;
		}

		// Exact Equals comes first. Only when it fails and the types match are floats, Vector3 and
		// Vector2 compared within 9.9e-05, and Quaternion with tolerance 1, via Photon's
		// AlmostEquals extensions. Example: 1.00005f and 1.0f pass; 1.0f and 1.0 as double fail
		// because their types differ.
		if (one.Equals(two) == false)
		{
			if (one.GetType() != two.GetType())
			{
				return false;
			}
			else
			{
				if (one is float)
				{
					float a = (float) one;
					float b = (float) two;
					if (a.AlmostEquals(b, 9.9e-05f))
					{
						return true;
					}
				}
				else if (one is Vector3)
				{
					Vector3 a = (Vector3) one;
					Vector3 b = (Vector3) two;
					if (a.AlmostEquals(b, 9.9e-05f))
					{
						return true;
					}
				}
				else if (one is Quaternion)
				{
					Quaternion a = (Quaternion) one;
					Quaternion b = (Quaternion) two;
					if (a.AlmostEquals(b, 1f))
					{
						return true;
					}
				}
				else if (one is Vector2)
				{
					Vector2 a = (Vector2) one;
					Vector2 b = (Vector2) two;
					if (a.AlmostEquals(b, 9.9e-05f))
					{
						return true;
					}
				}

				return false;
			}
		}

		return true;
	}
	
	public static T GetAssetBundle<T>(string path) where T : Object
	{
		// The path is split at '|': "bundle|asset" loads asset from bundle through LoadManager,
		// parts after the second are ignored, and a path without '|' returns null.
		string[] pathSplit = path.Split('|');
		if (pathSplit.Length > 1)
		{
			return LoadManager.GetBundleAsset<T>(pathSplit[0], pathSplit[1]);
		}
		else
		{
			return null;
		}
	}
}
