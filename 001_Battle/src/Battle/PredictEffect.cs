using UnityEngine;

namespace Battle.Effect
{
	/// <summary>
	/// A warning effect shown before an attack lands. It follows the animator state that spawned
	/// it: the owner is told when the warning starts, on every frame of the window
	/// [castingTime, endTime) of that state, and when it ends, after which the effect hides.
	/// </summary>
	public class PredictEffect : MonoBehaviour
	{
		public IHit owner;
		public Animator animator;
		public int layerIndex;
		public int stateNameHash;
		public float castingTime;
		public float endTime;
		public ParticleInfo particleInfo;
		private bool entered;

		public void Enter()
		{
			entered = true;
			if (owner != null)
			{
				owner.PredictEnter(this);
			}
		}

		void Update()
		{
			if (!entered)
			{
				return;
			}
			if (owner == null || !owner.m_gameObject || owner.IsDie || animator == null)
			{
				Exit();
				return;
			}
			AnimatorStateInfo info = animator.GetCurrentAnimatorStateInfo(layerIndex);
			float normalized = info.normalizedTime;
			float time = (normalized - Mathf.Floor(normalized)) * info.length;
			if (info.fullPathHash != stateNameHash || (endTime > castingTime && time >= endTime))
			{
				Exit();
				return;
			}
			owner.PredictUpdate(this);
		}

		public void Exit()
		{
			if (!entered)
			{
				return;
			}
			entered = false;
			if (owner != null)
			{
				owner.PredictExit(this);
			}
			gameObject.SetActive(false);
		}
	}
}
