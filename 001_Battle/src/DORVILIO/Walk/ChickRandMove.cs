/*
 * Drives a wandering animal with a small state machine. RandAction picks idle, walk or eat and
 * stores a per-frame delegate, which Update calls each frame until that action ends and a new one
 * is picked. Idle and eat wait a random time from their ranges while their animation plays. Walk
 * keeps sampling random ground points by raycast until one lies inside walkArea. It then moves
 * there at walkSpeed and flips the x scale to face the way it travels.
 */
using System;
using UnityEngine;

namespace DORVILIO.Walk
{
	public class ChickRandMove : MonoBehaviour
	{
		private static int ACTION_NUM = 3;

		public Animator animator;

		public Vector2 eatTimeRange = Vector2.one;

		public Vector2 idleTimeRange = Vector2.one;

		public float distanceScale = 1f;

		public float walkSpeed = 3f;

		public float rayHigh = 10f;

		/// <summary>
		/// Holds the last rolled action number; it starts at -1 before the first roll.
		/// </summary>
		private int curAction = -1;

		private bool isTarget;

		private Action curActionFunc;

		private float actionTime;

		private float curActionTime;

		private Vector3 walkOrigin;

		private Vector3 walkTarget;

		public NoWalkArea walkArea;

		private void Start()
		{
			RandAction();
		}

		private void Update()
		{
			if (curActionFunc != null)
			{
				curActionFunc();
			}
		}

		private void RandAction()
		{
			// The integer overload of Random.Range excludes its upper bound, so num is 0, 1 or 2,
			// and 0 falls to the default idle branch.
			int num = UnityEngine.Random.Range(0, ACTION_NUM);
			switch (num)
			{
			case 1:
				Walk();
				break;
			case 2:
				Eat();
				break;
			default:
				Idle();
				break;
			}
			curAction = num;
		}

		private float MakeActionDelayTime(Vector2 timeRange)
		{
			return UnityEngine.Random.Range(timeRange.x, timeRange.y);
		}

		private bool Idle()
		{
			curActionFunc = IdleUpdate;
			actionTime = MakeActionDelayTime(idleTimeRange);
			curActionTime = 0f;
			ani_idle();
			return true;
		}

		private void IdleUpdate()
		{
			curActionTime += Time.deltaTime;
			if (curActionTime > actionTime)
			{
				RandAction();
			}
		}

		private bool Walk()
		{
			isTarget = false;
			curActionFunc = WalkUpdate;
			return false;
		}

		private void WalkUpdate()
		{
			// Until a target is found, each frame retries FindTargetPos; the chick stays in place
			// meanwhile with its previous animation still playing.
			if (isTarget)
			{
				curActionTime += Time.deltaTime;
				// On the last frame curActionTime / actionTime passes 1, but Vector3.Lerp clamps
				// t, so the chick stops exactly on walkTarget.
				base.transform.position = Vector3.Lerp(walkOrigin, walkTarget, curActionTime / actionTime);
				if (curActionTime > actionTime)
				{
					RandAction();
				}
			}
			else if (FindTargetPos(out walkTarget))
			{
				walkOrigin = base.transform.position;
				// The walk lasts distance over speed; for example, 6 units at walkSpeed 3 gives 2
				// seconds.
				actionTime = Vector3.Distance(walkOrigin, walkTarget) / walkSpeed;
				curActionTime = 0f;
				// A positive x scale faces right and a negative one faces left; Math.Abs keeps the
				// scale's size and only sets its sign.
				if (walkTarget.x - walkOrigin.x > 0f)
				{
					Vector3 localScale = base.transform.localScale;
					localScale.x = Math.Abs(localScale.x);
					base.transform.localScale = localScale;
				}
				else
				{
					Vector3 localScale2 = base.transform.localScale;
					localScale2.x = Math.Abs(localScale2.x) * (-1f);
					base.transform.localScale = localScale2;
				}
				ani_walk();
				isTarget = true;
			}
		}

		private bool Eat()
		{
			curActionFunc = EatUpdate;
			curActionTime = 0f;
			actionTime = MakeActionDelayTime(eatTimeRange);
			ani_eat();
			return true;
		}

		private void EatUpdate()
		{
			curActionTime += Time.deltaTime;
			if (curActionTime > actionTime)
			{
				RandAction();
			}
		}

		private bool FindTargetPos(out Vector3 targetPos)
		{
			// The offset lies within distanceScale in the XZ plane, and the ray starts rayHigh
			// above so it can land on ground higher than the chick.
			Vector2 vector = UnityEngine.Random.insideUnitCircle * distanceScale;
			Vector3 position = base.transform.position;
			position.x += vector.x;
			position.z += vector.y;
			position.y += rayHigh;
			targetPos = Vector3.zero;
			Ray ray = new Ray(position, Vector3.down);
			if (Physics.Raycast(ray, out var hitInfo))
			{
				// A hit outside walkArea counts as a failure, the same as a ray that hits nothing,
				// so WalkUpdate tries again next frame.
				if (!walkArea.IsArea(hitInfo.point))
				{
					return false;
				}
				targetPos = hitInfo.point;
				return true;
			}
			return false;
		}

		private void ani_idle()
		{
			animator.PlayInFixedTime("Idle");
		}

		private void ani_walk()
		{
			animator.PlayInFixedTime("Walk");
		}

		private void ani_eat()
		{
			animator.PlayInFixedTime("Eat");
		}
	}
}
