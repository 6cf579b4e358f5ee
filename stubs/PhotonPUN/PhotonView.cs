// Stand-in for Photon PUN: PhotonView and PunBehaviour. Offline, RPCs reach nobody.
using UnityEngine;

public class PhotonView : MonoBehaviour
{
	int viewIdField;
	public bool didAwake;
	public int instantiationId;
	public bool isRuntimeInstantiated;
	public int prefix = -1;
	public int prefixBackup = -1;
	public bool removedFromLocalViewList;
	public object[] instantiationDataField;

	public object[] instantiationData { get { return instantiationDataField; } set { instantiationDataField = value; } }

	// Setting the id once awake moves the view's entry in the peer's list.
	public int viewID
	{
		get { return viewIdField; }
		set
		{
			var list = PhotonNetwork.networkingPeer.photonViewList;
			PhotonView listed;
			if (didAwake && viewIdField != 0 && list.TryGetValue(viewIdField, out listed) && listed == this) list.Remove(viewIdField);
			viewIdField = value;
			if (didAwake && value != 0) list[value] = this;
		}
	}

	/// <summary>
	/// Always computed from the view id, so it never follows an ownership transfer; PUN keeps the
	/// owner as its own value, which a transfer can change.
	/// </summary>
	public int ownerId { get { return viewIdField / PhotonNetwork.MAX_VIEW_IDS; } }

	public bool isMine { get { return ownerId == PhotonNetwork.player.ID || (ownerId == 0 && PhotonNetwork.isMasterClient); } }

	public void RpcSecure(string methodName, PhotonTargets target, bool encrypt, params object[] parameters)
	{
		Debug.LogWarning("RPC " + methodName + " not sent: not connected.");
	}

	public static PhotonView Get(Component component) { return component.GetComponent<PhotonView>(); }

	public static PhotonView Find(int viewID)
	{
		PhotonView v;
		return PhotonNetwork.networkingPeer.photonViewList.TryGetValue(viewID, out v) ? v : null;
	}
}

namespace Photon
{
	public class PunBehaviour : MonoBehaviour
	{
		PhotonView pv;
		public PhotonView photonView { get { if (pv == null) pv = PhotonView.Get(this); return pv; } }
	}
}
