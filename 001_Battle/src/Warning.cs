/*
 * Plays a warning particle effect under a given parent with a repeating sound. The static playing
 * flag stays true from Awake until the object removes itself, either when particle time reaches
 * its duration, after calling onEnd, or when the fight ends through GameInfo.onFightEnd.
 */
using System;
using UnityEngine;

public class Warning : M.BaseISingleton<Warning>
{
   public static bool playing { get; private set; }


   [SerializeField]
   private AudioClip acWarning;
   public Action onEnd;
   private ParticleSystem particle;

   private void Awake()
   {
      particle = GetComponentInChildren<ParticleSystem>();

      InvokePlaySound();
      playing = true;

      GameInfo.onFightEnd += OnRemove;
   }

   private void InvokePlaySound()
   {
      Invoke("PlaySound", particle.main.duration / 4f);
   }
   
   /// <summary>
   /// Repeats every quarter duration while particle time is below 0.525 of the duration; with a 4
   /// second effect the sound plays near 1, 2 and 3 seconds.
   /// </summary>
   private void PlaySound()
   {
      M.Common.SoundManager.I.PlayKeySound2D(acWarning);
      if (particle.time < particle.main.duration - particle.main.duration / 4f * 1.9f)
      {
         InvokePlaySound();
      }
   }

   private void OnRemove()
   {
      GameInfo.onFightEnd -= OnRemove;
      playing = false;
      Destroy(gameObject);
   }

   private void Update()
   {
      if (particle.time >= particle.main.duration)
      {
         if (onEnd != null)
            onEnd.Invoke();
         OnRemove();
      }
   }

   protected override void OnDestroy()
   {
      onEnd = null;
      base.OnDestroy();
   }

   #region Init
   public static void Init(Transform parent)
   {
      if (!IsValid())
      {
         AppLoad.LoadAsset("fight/eff", "Fight", () =>
         {
            GameObject obj =
               LoadManager.GetBundleAsset<GameObject>("fight/eff", "Warning");
            Warning wn = Instantiate(obj).GetComponent<Warning>();
            wn.transform.SetParent(parent,false);
         });
      }
   }
   #endregion
}
