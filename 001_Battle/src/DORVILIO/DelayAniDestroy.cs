/*
 * Destroys its game object once the Animator's layer-0 state has played through once, which is
 * when normalized time reaches 1.
 */
using UnityEngine;

namespace DORVILIO
{
	public class DelayAniDestroy : MonoBehaviour
	{
		private Animator animator;

		private void Start()
		{
			animator = GetComponent<Animator>();
		}

		private void Update()
		{
			if (animator.GetCurrentAnimatorStateInfo(0).normalizedTime >= 1f)
			{
				Object.Destroy(base.gameObject);
			}
		}
	}
}
