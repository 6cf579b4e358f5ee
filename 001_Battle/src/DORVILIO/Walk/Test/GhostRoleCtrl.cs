/*
 * Makes a role wander. After a random 2 to 8 second wait it asks the creator for a ground position
 * and walks there through its NavMeshAgent. MakeMove sets the target, facing, dust and run
 * animation; UpdateMove ends the walk when a time cap expires or when the agent stops after
 * moving.
 */
using UnityEngine;

namespace DORVILIO.Walk.Test
{
	public class GhostRoleCtrl : MonoBehaviour
	{
		[HideInInspector]
		public NPCCreater creater;
		PersonModel personModel;

		float timeNow;
		float timeTarget;

		Vector2 timeRange = new Vector2(2, 8);
		Vector2 moveTimeRange = new Vector2(2, 3);

		bool isMove;

		UnityEngine.AI.NavMeshAgent agent;

		float moveTime;
		float moveNow;

		Transform dust;
		// Use this for initialization
		void Start()
		{
			personModel = GetComponent<PersonModel>();
			agent = GetComponent<UnityEngine.AI.NavMeshAgent>();
			timeTarget = Random.Range(timeRange.x, timeRange.y);
			timeNow = 0;

			dust=GetComponent<NavMove>().dust;
		}


		private Vector3 originPos;
		private Vector3 targetPos;
		float speed = 5;

		void DustDir()
		{
			if (dust == null)
				return;

			var ang = dust.rotation.eulerAngles;
			if (transform.localScale.x < 0)
			{
				ang.y = 180;
			}
			else
			{
				ang.y = 0;
			}
			dust.rotation = Quaternion.Euler(ang);
		}

		void MakeMove()
		{
			bool retb;
			var targetPos = creater.GetGroundPosition(Vector3.down, out retb);
			if (retb)
			{
				isMove = true;
				moveNow = 0;
				// The cap is travel time plus two seconds: 10 units at speed 5 allows 4 seconds.
				moveTime = Vector3.Distance(transform.position, targetPos) / speed;

				moveTime += 2;

				originPos = transform.position;
				this.targetPos = targetPos;
				var scale = transform.localScale;
				// Opposite signs mean the sprite faces away, so scale.x 1 with the target to the
				// left becomes -1.
				if ((this.targetPos.x - originPos.x) * scale.x < 0)
				{
					scale.x *= -1;
				}
				transform.localScale = scale;
				DustDir();

				if (agent != null && agent.isActiveAndEnabled)
				{
					if (agent.isOnNavMesh)
						agent.SetDestination(this.targetPos);
				}
				ani_run();
			}
		}

		bool isVec;

		void UpdateMove()
		{
			moveNow += Time.deltaTime;

			// timeNow is not reset here, so the next Update picks a new target at once.
			if (moveNow >= moveTime)
			{
				ani_idle();
				dust.gameObject.SetActive(false);
				isMove = false;

			}

			if (agent.velocity.magnitude <= 0)
			{
				// isVec shows the agent has moved, so zero speed when a walk starts doesn't end
				// it.
				if (isVec)
				{
					isVec = false;
					timeNow = 0;
					isMove = false;
					ani_idle();
					dust.gameObject.SetActive(false);
				}
			}
			else
			{
				if (!isVec)
				{
					isVec = true;
					ani_run();
					dust.gameObject.SetActive(true);
				}
			}
		}

		// Update is called once per frame
		void Update()
		{
			if (timeNow > timeTarget)
			{
				if (isMove)
				{
					UpdateMove();
				}
				else
				{
					MakeMove();
				}
			}
			else
			{
				timeNow += Time.deltaTime;
			}

		}

		void ani_idle()
		{
			personModel.SetAction("Idle", false);
		}

		void ani_run()
		{
			personModel.SetAction("Run", false);
		}


	}
}
