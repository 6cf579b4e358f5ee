using UnityEngine;
using UnityEngine.AI;

namespace DORVILIO.Walk
{
	/// <summary>
	/// Walking of the player's role in town on the nav mesh. When it walks to an NPC, reaching
	/// limitMinDistance of the NPC's talk point ends the walk and the creater runs the NPC's callback.
	/// A tap on the scene (not over UI) walks to the point hit; a tap on a treasure bay's chest walks
	/// to its nearer open point, and arriving there opens the chest.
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
		/// <summary>The chest walked to and the open point it is opened from.</summary>
		private GulfTreasureChest target_chest;
		private Vector3 chestPos;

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
			if (Input.GetMouseButtonDown(0) && !UIBlockRay.isEnter && screenCamera != null)
			{
				TapScene();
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
			if (target_chest != null && Vector3.Distance(chestPos, agent.transform.position) < limitMinDistance)
			{
				GulfTreasureChest chest = target_chest;
				target_chest = null;
				GulfTreasureChestContorller.instance.ArriveChest(chest, transform.position, GetComponent<PersonModel>());
			}
		}

		/// <summary>A new tap cancels the chest being opened and the walk to an NPC, then walks to what it hit.</summary>
		void TapScene()
		{
			RaycastHit hit;
			if (!Physics.Raycast(screenCamera.ScreenPointToRay(Input.mousePosition), out hit))
			{
				return;
			}
			if (GulfTreasureChestContorller.instance != null)
			{
				GulfTreasureChestContorller.instance.CancelOpenChest();
			}
			if (creater != null)
			{
				creater.clearNpcData(true);
			}
			InitMoveData();
			target_chest = hit.collider.GetComponentInParent<GulfTreasureChest>();
			Vector3 to = hit.point;
			if (target_chest != null)
			{
				to = target_chest.openPos.position;
				if (Vector3.Distance(target_chest.openPosLeft.position, transform.position) < Vector3.Distance(to, transform.position))
				{
					to = target_chest.openPosLeft.position;
				}
				chestPos = to;
			}
			agent.SetDestination(to);
		}
	}
}
