/*
 * Keeps one PersonModel per remote player id under this object's transform and updates it from the
 * messages passed to RecvMove. Awake registers the component as
 * RemoteRoleManager.remoteRoleCreater, and OnDestroy clears that slot. The three collections work
 * together: roles holds finished models, loading holds ids whose model is still being created, and
 * targets holds each id's latest position. Delete and DeleteAll empty them together.
 */
using System.Collections.Generic;
using DORVILIO.Walk.Net;
using UnityEngine;
using UnityEngine.AI;

namespace DORVILIO.Walk
{
	/// <summary>
	/// The other players in town, under this object: each walk message ("uid|town|x|y|z|ride|dress|...")
	/// moves that player's role, making it first when it is new; a command message (second field
	/// starting with "C") removes the player.
	/// </summary>
	public class RemoteRoleCreater : MonoBehaviour
	{
		/// <summary>
		/// Finished models by uid. An entry can refer to a destroyed model, so readers check it
		/// against null first.
		/// </summary>
		private readonly Dictionary<string, PersonModel> roles = new Dictionary<string, PersonModel>();
		/// <summary>
		/// Holds the uids that have a model request in flight, so repeated messages for a new
		/// player start only one load.
		/// </summary>
		private readonly HashSet<string> loading = new HashSet<string>();
		/// <summary>
		/// Holds the latest position per uid, stored even before the model exists. The load
		/// callback places the model there, and a missing entry tells it the player was removed.
		/// </summary>
		private readonly Dictionary<string, Vector3> targets = new Dictionary<string, Vector3>();

		void Awake()
		{
			RemoteRoleManager.remoteRoleCreater = this;
		}

		void OnDestroy()
		{
			// A newer instance may already have taken the registration, so the slot is cleared
			// only if it still points here.
			if (RemoteRoleManager.remoteRoleCreater == this)
			{
				RemoteRoleManager.remoteRoleCreater = null;
			}
		}

		public void RecvMove(string msg)
		{
			WalkData data = WalkData.FromMSG(msg);
			if (data.uid == null)
			{
				return;
			}
			if (!string.IsNullOrEmpty(data.cmd))
			{
				Delete(data.uid);
				return;
			}
			// Stored before the model lookup, so a load that is already running picks up the
			// newest position when it finishes.
			targets[data.uid] = data.position;
			PersonModel role;
			if (roles.TryGetValue(data.uid, out role))
			{
				if (role != null)
				{
					MoveTo(role, data.position);
				}
				return;
			}
			// data.pet takes precedence over data.dress as the ids to load. When both are empty
			// nothing is loaded, although the target above is already stored.
			string loadIds = string.IsNullOrEmpty(data.pet) ? data.dress : data.pet;
			if (loading.Contains(data.uid) || string.IsNullOrEmpty(loadIds))
			{
				return;
			}
			loading.Add(data.uid);
			string uid = data.uid;
			PersonModel.CreatePersonModelWalk(loadIds, data.ride ?? string.Empty, false, transform, pm =>
			{
				loading.Remove(uid);
				if (pm == null)
				{
					return;
				}
				// The player may have left while the model was loading.
				if (!targets.ContainsKey(uid))
				{
					Destroy(pm.gameObject);
					return;
				}
				roles[uid] = pm;
				// Uses the newest stored position, not the one in the message that started the
				// load.
				pm.transform.position = targets[uid];
			});
		}

		static void MoveTo(PersonModel role, Vector3 position)
		{
			NavMeshAgent agent = role.GetComponent<NavMeshAgent>();
			// Walks the agent along the NavMesh when it can move; otherwise the role is
			// teleported, for example when it is not on a mesh yet.
			if (agent != null && agent.isActiveAndEnabled && agent.isOnNavMesh)
			{
				agent.SetDestination(position);
			}
			else
			{
				role.transform.position = position;
			}
		}

		public void Delete(string uid)
		{
			// Removing the target first also makes a load still in flight destroy its model when
			// it completes.
			targets.Remove(uid);
			PersonModel role;
			if (roles.TryGetValue(uid, out role))
			{
				roles.Remove(uid);
				if (role != null)
				{
					Destroy(role.gameObject);
				}
			}
		}

		public void DeleteAll()
		{
			// Copies the keys because Delete changes roles during the loop. Clearing targets
			// afterwards also drops players whose models were still loading, so those loads
			// discard their models.
			foreach (string uid in new List<string>(roles.Keys))
			{
				Delete(uid);
			}
			targets.Clear();
		}

		public void HideAll()
		{
			// Only models in roles are hidden; this call does not affect models that are still
			// loading.
			foreach (PersonModel role in roles.Values)
			{
				if (role != null)
				{
					role.gameObject.SetActive(false);
				}
			}
		}

		public void ShowAll()
		{
			foreach (PersonModel role in roles.Values)
			{
				if (role != null)
				{
					role.gameObject.SetActive(true);
				}
			}
		}
	}
}
