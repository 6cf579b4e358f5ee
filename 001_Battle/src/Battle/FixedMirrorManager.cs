/*
 * Slows or freezes world time for one owner at a time while letting that owner's Animator keep
 * playing. FixedMirror sets Time.timeScale to the requested value, puts the given Animator on
 * unscaled time at its own speed, records the owner and can schedule a follow-up through
 * DelayActionManager. CheckFixedOwnerEffect, called while a freeze is active, adjusts effects
 * spawned by the same owner and records them. ResetFixedMirror undoes all of this, restoring a
 * time scale of 1 and returning recorded effects to scaled time.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Battle
{
    using M;
    using M.Effect;
    using System;

    public class FixedMirrorManager : BaseISingleton<FixedMirrorManager>
    {
        /// <summary>
        /// 是否定格
        /// </summary>
        public bool isFixedMirror { get; set; }
        /// <summary>
        /// 全域的結算速度
        /// </summary>
        public float fixedMirrorSpeed { get; set; }
        /// <summary>
        /// 被定格的動畫的實際速度
        /// </summary>
        public float fixedEffectSpeed { get; set; }

        /// <summary>
        /// Passed negated as the first argument to SetUnScaleTime for the owner's effects, and
        /// cleared to false on every reset.
        /// </summary>
        public bool fixedOwnerEffect;
        public UnityEngine.Object Owner;

        public Animator ownerAnimator;

        public float animationSpeed { get; set; }

        /// <summary>
        /// Filled by CheckFixedOwnerEffect; a reset walks it and skips entries whose GameObject has
        /// been destroyed.
        /// </summary>
        public List<GameObject> FixedMirrorEffect = new List<GameObject>();


        protected override void Awake()
        {
            base.Awake();

            fixedMirrorSpeed = 1;
            fixedEffectSpeed = 1f;
        }

        /// <summary>
        /// 第一種定格
        /// </summary>
        public bool FixedMirror
            (UnityEngine.Object owner,
            Animator anim,
            float speed,
            float fixedMirrorSpeed
            )
        {
            // No action is scheduled here, so this freeze lasts until a reset is called.
            return FixedMirror(owner,
                anim, speed, fixedMirrorSpeed, 0, true, DelayedActionType.None, null);
        }


        /// <summary>
        /// 第二種定格<para/>
        /// duration時間過後會自己解除
        /// </summary>
        public bool FixedMirror
            (UnityEngine.Object owner,
            Animator anim,
            float speed,
            float fixedMirrorSpeed,
            float duration,
           DelayedActionType actionType = DelayedActionType.None
            )
        {
            // After duration seconds the delayed action resets the freeze. The lambda's argument
            // is typed Animator, so the Animator overload runs, and that overload does not check
            // the owner.
            return FixedMirror(owner,
                anim, speed, fixedMirrorSpeed, duration, true, actionType,

                () =>
                {
                    ResetFixedMirror(anim);
                }
                );
        }

        /// <summary>
        /// 第三種定格<para/>
        /// duration時間過後會執行你設定的事情
        /// </summary>
        public bool FixedMirror(
           UnityEngine.Object owner,
           Animator anim,
           float speed,
           float fixedMirrorSpeed,
           float duration,
           bool unscaledTime,
           DelayedActionType actionType,
           Action action)
        {
            // While frozen, only the current owner may re-trigger; any other caller gets false and
            // the running freeze is left untouched.
            if (isFixedMirror == true)
            {
                if (Owner == null || Owner != owner)
                    return false;
            }
            // A null literal binds to the Animator overload, the most specific match, so any
            // existing freeze, including this owner's, is cleared before the new one is applied.
            ResetFixedMirror(null);
            isFixedMirror = true;
            this.fixedMirrorSpeed = fixedMirrorSpeed;
            if (anim != null)
            {
                ownerAnimator = anim;
                anim.speed = speed;

                // Unscaled time keeps this Animator running at speed even when the time scale
                // below is near zero.
                anim.updateMode = AnimatorUpdateMode.UnscaledTime;
            }
            if (action != null)
            {
                BaseISingleton<DelayActionManager>.I.DelayAction(actionType, action, duration, unscaledTime);
            }
            // For example, a fixedMirrorSpeed of 0.0001 makes world time run at one ten-thousandth
            // of normal speed.
            Time.timeScale = this.fixedMirrorSpeed;
            Owner = owner;
            return true;
        }

        /// <summary>
        /// With no freeze active, Owner is null, so a null argument passes this check and the inner
        /// reset does nothing.
        /// </summary>
        public void ResetFixedMirror(UnityEngine.Object obj)
        {
            if (obj == Owner)
            {
                ResetFixedMirror(obj, null);
            }
        }

        public void ResetFixedMirror(UnityEngine.Object obj, Animator animator)
        {
            if (obj == Owner)
            {
                ResetFixedMirror(animator);
            }
        }

        public void ResetFixedMirror(Animator animator = null)
        {
            if (isFixedMirror == true)
            {
                if (ownerAnimator != null)
                {
                    ownerAnimator.updateMode = AnimatorUpdateMode.Normal;
                    ownerAnimator.speed = 1;
                }
                //重置原因物件自身的狀態
                if (animator && ownerAnimator != animator)
                {
                    animator.updateMode = AnimatorUpdateMode.Normal;
                    animator.speed = 1;
                }
                ownerAnimator = null;

                fixedMirrorSpeed = 1;
                isFixedMirror = false;
                Owner = null;
                fixedOwnerEffect = false;
                Time.timeScale = fixedMirrorSpeed;
                for (int i = 0; i < FixedMirrorEffect.Count; i++)
                {
                    if (FixedMirrorEffect[i] != null)
                    {
                        EffectController effectController = FixedMirrorEffect[i].GetComponent<EffectController>();
                        effectController.SetUnScaleTime(false, 1f);
                    }
                }
            }
        }

        /// <summary>
        /// Objects with no EffectController are neither adjusted nor recorded.
        /// </summary>
        public void CheckFixedOwnerEffect(UnityEngine.Object owner, GameObject obj)
        {
            if (isFixedMirror == false || Owner == null || owner != Owner)
                return;
            EffectController effectController = obj.GetComponent<EffectController>();
            if (effectController != null)
            {
                effectController.SetUnScaleTime(!fixedOwnerEffect, fixedEffectSpeed);
                FixedMirrorEffect.Add(obj);
            }
        }

        public void CheckFixedOwnerSound(UnityEngine.Object owner)
        {

        }
    }
}
