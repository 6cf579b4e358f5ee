/*
 * Moves a role toward wherever the main camera's mouse ray hits while the left button is held.
 * Each hit sets the target, faces the role, sets the move time and starts the run animation.
 * Update then lerps the role from its start point and, once the time is up, snaps it to the target
 * and plays idle.
 */
using UnityEngine;

namespace DORVILIO.Walk
{
		public class WalkPoint : MonoBehaviour
		{
			private GameObject obj;
			public GameObject role;
			public Animator animator;
			public RendererOrder order;

			private Camera screenCamera;
			private Vector3 curScreenPos;
			private Vector3 tempScreenPos;
			private Vector3 targetPos;
			private Vector3 orginPos;
			private bool isWalking;
			private float moveTime;
			private float curTime;

			float speed = 5;
			// Use this for initialization
			void Start()
			{
				obj = GameObject.CreatePrimitive(PrimitiveType.Sphere);
				screenCamera = Camera.main;
				
				targetPos = role.transform.position;
				orginPos = targetPos;

				curScreenPos = screenCamera.WorldToScreenPoint(role.transform.position);

				ani_idle();
			}

			// Update is called once per frame
			void Update()
			{
				if ( Input.GetMouseButton(0))
				{
					Ray ray = screenCamera.ScreenPointToRay(Input.mousePosition);
					Debug.DrawRay(ray.origin, ray.direction * 10, Color.yellow);
					RaycastHit hit;
					if ( Physics.Raycast(ray, out hit))
					{
						targetPos = hit.point;
						tempScreenPos = screenCamera.WorldToScreenPoint(hit.point);

						// Deriving x from scale.y keeps flips from compounding: y 1 gives x -1
						// when the target is to the left.
						if ( targetPos.x - orginPos.x<0)
						{
							var scl = role.transform.localScale;
							scl.x = scl.y * -1;
							role.transform.localScale = scl;
						}
						else
						{
							var scl = role.transform.localScale;
							scl.x = scl.y ;
							role.transform.localScale = scl;
						}

						curScreenPos = tempScreenPos;
						// moveTime measures from orginPos before it is reset below, so from the
						// last start point rather than the current position; 10 units at speed 5
						// gives 2 seconds.
						moveTime = Vector3.Distance(orginPos, targetPos)/speed;
						curTime = 0;
						// 启动行走动画
						if ( !isWalking )
						{
							ani_walk();
						}
						isWalking = true;

						orginPos = role.transform.position;
					}
				}

				if ( isWalking )
				{
					curTime += Time.deltaTime;
					role.transform.position = Vector3.Lerp(orginPos, targetPos, curTime / moveTime);
					order.UpdateOrder();
					if ( curTime > moveTime )
					{
						isWalking = false;
						orginPos = targetPos;
						role.transform.position = targetPos;
						ani_idle();
					}
				}
			}

			void ani_idle()
			{
				animator.PlayInFixedTime("hx");
			}

			void ani_walk()
			{
				animator.PlayInFixedTime("run");
			}
		}
}
