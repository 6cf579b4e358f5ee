/*
 * Shows a skill tip made of an animator, child particle systems and an optional spine object,
 * running on unscaled time, and hides itself when it has finished. Either ShowTip overload
 * reactivates the object, clears the particles, takes ownership of the given spine, starts a
 * countdown from the duration and stores a callback. Update fires that callback once when the
 * countdown ends. After that it deactivates the object as soon as IsPlaying reports that nothing
 * is running. While the InGameManager singleton reports a pause, Update returns early, so nothing
 * advances.
 */
using Spine.Unity;
using System;
using UnityEngine;

namespace Battle.UI
{
	public class EffectSkillTipController : MonoBehaviour
	{
		public Animator m_animator;

		public Transform spineParent;

		public GameObject spine;

		[SerializeField]
		private Renderer imageTipRender;

		private ParticleSystem[] particles;

		/// <summary>
		/// PositiveInfinity means no countdown is pending; ShowTip sets it to the duration and
		/// Update lowers it.
		/// </summary>
		private float timeCounter = float.PositiveInfinity;
		/// <summary>
		/// Unscaled seconds since the last ShowTip; IsPlaying compares the effect lengths against
		/// it.
		/// </summary>
		private float timer;

		public Action onCompleted;

		private bool isInitialize;


		private void Awake()
		{
			// Hides an object that starts active in the scene. When ShowTip activates the object
			// first, Initialize has already set isInitialize, so that first Awake leaves it shown.
			if (!isInitialize)
			{
				gameObject.SetActive(false);
			}
		}

		private void OnDisable()
		{
			// Destroys the spine handed over by ShowTip and resets the timers, so a hidden tip
			// holds no spine and no pending countdown.
			if (spine)
			{
				Destroy(spine);
			}

			m_animator.runtimeAnimatorController = null;
			timeCounter = float.PositiveInfinity;
			timer = 0;
		}

		private void Start()
		{
		}

		private bool lastPause = false;
		private void Update()
		{
			if (M.BaseISingleton<InGameManager>.IsValid())
			{
				if (M.BaseISingleton<InGameManager>.I.isGamePause)
				{
					lastPause = true;
					if (spine != null)
						spine.GetComponent<Animator>().updateMode = AnimatorUpdateMode.AnimatePhysics;
					m_animator.updateMode = AnimatorUpdateMode.AnimatePhysics;
					return;
				}
				else if (lastPause)
				{
					lastPause = false;
					if (spine != null)
						spine.GetComponent<Animator>().updateMode = AnimatorUpdateMode.AnimatePhysics;
					m_animator.updateMode = AnimatorUpdateMode.UnscaledTime;
				}	
			}
			
			float deltaTime = Time.unscaledDeltaTime;

			timeCounter -= deltaTime;
			timer += deltaTime;

			// The particles are advanced by hand with unscaled time, independent of
			// Time.timeScale.
			for (int i = 0; i < particles.Length; i++)
			{
				particles[i].Simulate(deltaTime, false, false);
			}


			// Example: a duration of 1.5 fires onCompleted on the first frame after 1.5 unscaled
			// seconds. The counter then returns to infinity, so the callback runs only once and
			// later frames fall through to the IsPlaying check.
			if (!float.IsPositiveInfinity(timeCounter))
			{
				if (timeCounter <= 0)
				{
					if (onCompleted != null)
						onCompleted();
					onCompleted = null;
					timeCounter = float.PositiveInfinity;
				}
			}
			else if (!IsPlaying())
			{
				// Deactivating runs OnDisable, which destroys the spine and clears the timers.
				gameObject.SetActive(false);
			}
		}

		private void Initialize()
		{
			if (!isInitialize)
			{
				isInitialize = true;
				m_animator = GetComponent<Animator>();
				particles = GetComponentsInChildren<ParticleSystem>(true);
			}
		}

		public bool IsPlaying()
		{
			bool isPlaying = false;

			if (particles.Length > 0)
			{
				foreach (var particle in particles)
				{
					// A particle system counts as playing while it is alive and timer is within
					// its duration plus start delay. With a duration of 2 and a delay of 0.5, it
					// stops counting once timer passes 2.5.
					if (particle.IsAlive() && (particle.duration + particle.startDelay) >= timer)
					{
						isPlaying = true;
						break;
					}
				}
			}

			if (m_animator != null)
			{
				// The current state on layer 0 counts as playing while its length is at least
				// timer, so a 1 second clip keeps the tip alive for its first second.
				if (m_animator.GetCurrentAnimatorStateInfo(0).length >= timer)
				{
					isPlaying = true;
				}
			}

			return isPlaying;
		}

		private void OnDestroy()
		{
			onCompleted = null;
		}

		public void ShowTip(RuntimeAnimatorController controller, GameObject spine, float duration, Action onCompleted)
		{
			if (!isInitialize)
			{
				Initialize();
			}

			if (spineParent != null)
			{
				// Passing false for worldPositionStays keeps the spine's local position, rotation
				// and scale under spineParent.
				spine.transform.SetParent(spineParent, false);
			}

			// Disabling first runs OnDisable, which destroys the previous spine. This has to
			// happen before the new spine is stored, or the new one would be destroyed instead.
			if (gameObject.activeSelf)
			{
				gameObject.SetActive(false);
			}

			this.spine = spine;

			gameObject.SetActive(true);
			m_animator.runtimeAnimatorController = controller;
			ClearEffect();

			timeCounter = duration;
			timer = 0;
			// Play(false) excludes children, but every child system is also in the array, so each
			// one gets its own call.
			for (int i = 0; i < particles.Length; i++)
			{
				particles[i].Play(false);
			}

			this.onCompleted = onCompleted;
		}


		public void ShowTip(GameObject spine, int quality, float duration, Action onCompleted)
		{
			if (!isInitialize)
			{
				Initialize();
			}

			if (spineParent != null)
			{
				spine.transform.SetParent(spineParent, false);
			}

			quality -= 1;
			if (quality < 0)
				quality = 0;

			if (gameObject.activeSelf)
			{
				gameObject.SetActive(false);
			}

			this.spine = spine;

			gameObject.SetActive(true);

			if (spine)
			{
				var skAnim = spine.GetComponent<SkeletonAnimation>();
				// Plays this animation once on track 0, without looping.
				skAnim.state.SetAnimation(0, "TeXie", false);
			}

			ClearEffect();

			timeCounter = duration;
			timer = 0;

			m_animator.speed = 1;
			// Restarts the animator from the beginning of this state, at normal speed.
			m_animator.Play("Base Layer.Start", 0, 0);

			for (int i = 0; i < particles.Length; i++)
			{
				// Unlike the other overload, this one leaves the particles stopped.
				particles[i].Stop();
			}

			this.onCompleted = onCompleted;
		}


		private void ClearEffect()
		{
			if (particles.Length > 0)
			{
				foreach (var particle in particles)
				{
					// Stopping and then clearing removes particles left over from an earlier
					// showing, so each tip starts empty.
					if (particle.isPlaying) particle.Stop();
					particle.Clear();
				}
			}
		}
	}
}
