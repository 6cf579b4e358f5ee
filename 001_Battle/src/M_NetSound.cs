/*
 * Mirrors an owner's disable or destroy of a networked object on the other clients, then detaches
 * the object's PhotonView locally. In a net game the owner sends an RPC to all targets. A receiver
 * that doesn't own the view disables or destroys its copy. That re-enters OnDisable or OnDestroy
 * and, since the receiver isn't the owner, ends in RemoveRpc. Three flags stop each step from
 * repeating, and OnEnable resets them.
 */
using Photon;
using UnityEngine;
using UnityEngine.Events;
/// <summary>
/// 网络同步物体的禁用与销毁
/// </summary>
public class M_NetSound : PunBehaviour
{
	bool isDisable = false;
	bool isDestroy = false;
	bool isRemoveRpc = false;
	public const string PunRPC_OnDisableStr = "PunRPC_OnDisable";
	public const string PunRPC_DestroyStr = "PunRPC_Destroy";
	private void OnEnable()
	{
		isDisable = false;
		isDestroy = false;
		isRemoveRpc = false;
	}

	#region OnDisable

	private void OnDisable()
	{
		if (isDisable) return;
		isDisable = true;
		// Only an owned view with a positive viewID broadcasts; once RemoveRpc has set viewID to
		// 0, later calls here skip the RPC and go to RemoveRpc.
		if (M_Utility.isNetGame && M_Utility.isMine(photonView) && photonView.viewID > 0)
		{
			photonView.RpcSecure(PunRPC_OnDisableStr, PhotonTargets.All, false);
		}
		else
		{
			RemoveRpc();
		}
	}

	[PunRPC]
	public void PunRPC_OnDisable()
	{
		//服务器不再受远程调用方控制,调用RPC的来源玩家不再受远程调用方控制
		if (M_Utility.isNetGameAndNotMine(photonView))
		{
			if (!isDisable)
			{
				gameObject.SetActive(false);
			}
		}
		else
		{
			RemoveRpc();
		}
	}

	#endregion

	#region OnDestroy

	private void OnDestroy()
	{
		if (isDestroy) return;
		isDestroy = true;
		if (M_Utility.isNetGame && M_Utility.isMine(photonView) && photonView.viewID > 0)
		{
			photonView.RpcSecure(PunRPC_DestroyStr, PhotonTargets.All, false);
		}
		else
		{
			RemoveRpc();
		}
	}

	[PunRPC]
	public void PunRPC_Destroy()
	{
		//服务器不再受远程调用方控制,调用RPC的来源玩家不再受远程调用方控制
		if (M_Utility.isNetGameAndNotMine(photonView))
		{
			if (!isDestroy)
			{
				Destroy(gameObject);
			}
		}
		else
		{
			RemoveRpc();
		}
	}

	#endregion
	
	/// <summary>
	/// 移除该物体上的RPC
	/// </summary>
	public void RemoveRpc()
	{
		if (isRemoveRpc) return;
		isRemoveRpc = true;
		// Setting instantiationId to -1 below means any later call skips this block even if
		// isRemoveRpc is reset by OnEnable.
		if (photonView && !photonView.removedFromLocalViewList && photonView.instantiationId >= 0)
		{
			PhotonNetwork.networkingPeer.LocalCleanPhotonView(photonView);
			PhotonNetwork.UnAllocateViewID(photonView.viewID);
			photonView.viewID = 0;
			photonView.prefix = -1;
			photonView.prefixBackup = -1;
			photonView.instantiationId = -1;
			photonView.isRuntimeInstantiated = false;
		}
	}
}
