// Stand-in for Photon PUN: PhotonNetwork and its peer. It never connects: there is no room and no master client,
// only the local player; view ids are allocated and registered locally.
using System.Collections.Generic;
using UnityEngine;

namespace ExitGames.Client.Photon
{
	// Photon's property table: a missing key reads as null.
	public class Hashtable : Dictionary<object, object>
	{
		public new object this[object key]
		{
			get { object v; return TryGetValue(key, out v) ? v : null; }
			set { base[key] = value; }
		}
	}
}

public enum PhotonTargets { All, Others, MasterClient, AllBuffered, OthersBuffered, AllViaServer, AllBufferedViaServer }

[System.AttributeUsage(System.AttributeTargets.Method)]
public class PunRPC : System.Attribute { }

public class PhotonStream { }

public struct PhotonMessageInfo { }

public class PhotonPlayer
{
	public int ID { get; private set; }
	public string UserId { get; set; }
	public string NickName { get; set; }
	public bool IsMasterClient { get { return PhotonNetwork.masterClient == this; } }
	public ExitGames.Client.Photon.Hashtable CustomProperties { get; private set; }

	public PhotonPlayer(int id, string nickName)
	{
		ID = id;
		NickName = nickName;
		CustomProperties = new ExitGames.Client.Photon.Hashtable();
	}

	// Merges the given properties into this player's; a null value removes the key.
	public void SetCustomProperties(ExitGames.Client.Photon.Hashtable propertiesToSet)
	{
		foreach (var kv in propertiesToSet)
			if (kv.Value == null) CustomProperties.Remove(kv.Key); else CustomProperties[kv.Key] = kv.Value;
	}
}

public class Room
{
	public string Name { get; set; }
	public ExitGames.Client.Photon.Hashtable CustomProperties { get; private set; }

	public Room(string name) { Name = name; CustomProperties = new ExitGames.Client.Photon.Hashtable(); }

	public void SetCustomProperties(ExitGames.Client.Photon.Hashtable propertiesToSet)
	{
		foreach (var kv in propertiesToSet)
			if (kv.Value == null) CustomProperties.Remove(kv.Key); else CustomProperties[kv.Key] = kv.Value;
	}
}

public class NetworkingPeer
{
	public short currentLevelPrefix;
	public readonly Dictionary<int, PhotonView> photonViewList = new Dictionary<int, PhotonView>();
	public readonly HashSet<byte> AllowedReceivingGroups = new HashSet<byte>();

	// Takes the object's views out of the local list and destroys it; nothing is sent.
	public void RemoveInstantiatedGO(GameObject go, bool localOnly)
	{
		if (go == null) return;
		foreach (var v in go.GetComponentsInChildren<PhotonView>(true)) LocalCleanPhotonView(v);
		Object.Destroy(go);
	}

	// No server holds buffered RPCs while offline.
	public void OpCleanRpcBuffer(PhotonView view) { }

	public bool LocalCleanPhotonView(PhotonView view)
	{
		view.removedFromLocalViewList = true;
		PhotonView listed;
		if (photonViewList.TryGetValue(view.viewID, out listed) && listed == view) return photonViewList.Remove(view.viewID);
		return false;
	}
}

public static class PhotonNetwork
{
	public const int MAX_VIEW_IDS = 1000;
	static readonly HashSet<int> allocated = new HashSet<int>();
	static readonly System.Diagnostics.Stopwatch clock = System.Diagnostics.Stopwatch.StartNew();

	public static readonly NetworkingPeer networkingPeer = new NetworkingPeer();
	public static readonly PhotonPlayer player = new PhotonPlayer(-1, string.Empty);
	public static PhotonPlayer masterClient { get { return null; } }
	public static PhotonPlayer[] playerList { get { return new PhotonPlayer[0]; } }
	public static Room room { get { return null; } }
	public static bool connected { get { return false; } }
	public static bool isMasterClient { get { return false; } }
	public static double time { get { return clock.Elapsed.TotalSeconds; } }

	// The lowest free id in the owner's block (scene objects use owner 0).
	public static int AllocateViewID(int ownerId)
	{
		int start = System.Math.Max(ownerId, 0) * MAX_VIEW_IDS;
		for (int id = start + 1; id < start + MAX_VIEW_IDS; id++)
			if (allocated.Add(id)) return id;
		throw new System.Exception("AllocateViewID() failed. The player " + ownerId + " has no view ids left.");
	}

	public static void UnAllocateViewID(int viewID) { allocated.Remove(viewID); }

	public static void Destroy(GameObject targetGo) { networkingPeer.RemoveInstantiatedGO(targetGo, true); }

	// Not connected: there is nobody to close.
	public static bool CloseConnection(PhotonPlayer kickPlayer) { return false; }
}
