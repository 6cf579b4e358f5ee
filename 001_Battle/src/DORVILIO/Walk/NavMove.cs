using UnityEngine;
using UnityEngine.AI;

namespace DORVILIO.Walk
{
	/// <summary>
	/// Walking of the player's role in town on the nav mesh. When it walks to an NPC, reaching
	/// limitMinDistance of the NPC's talk point ends the walk and the creater runs the NPC's callback.
	/// </summary>
	public class NavMove : MonoBehaviour
	{
		public LocalRoleCreater creater;
		public RemoteRoleCreater remoteCreater;
		public Camera screenCamera;
		public NavMeshAgent agent;
		public bool isTargetNPC;
		public NPCCtrl target_npc;
		public float limitMinDistance = 0.5f;
		public bool isWalking;
		/// <summary>Dust shown under the feet while walking.</summary>
		public Transform dust;

		void Awake()
		{
			if (agent == null)
			{
				agent = GetComponent<NavMeshAgent>();
			}
		}

		/// <summary>Stops any walk: the role stays where it is.</summary>
		public void InitMoveData()
		{
			isTargetNPC = false;
			target_npc = null;
			isWalking = false;
			if (agent != null && agent.isActiveAndEnabled && agent.isOnNavMesh)
			{
				agent.SetDestination(transform.position);
			}
			if (dust != null)
			{
				dust.gameObject.SetActive(false);
			}
		}

		void Update()
		{
			if (agent == null)
			{
				return;
			}
			bool moving = agent.isActiveAndEnabled && agent.isOnNavMesh && Vector3.Distance(agent.destination, transform.position) > limitMinDistance;
			if (dust != null && dust.gameObject.activeSelf != moving)
			{
				dust.gameObject.SetActive(moving);
			}
			if (isTargetNPC && target_npc != null && Vector3.Distance(target_npc.talkTarget.position, agent.transform.position) < limitMinDistance)
			{
				isTargetNPC = false;
				target_npc = null;
				if (creater != null)
				{
					creater.clearNpcData();
				}
			}
		}
	}
}
