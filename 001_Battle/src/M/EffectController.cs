/*
 * Runs one pooled visual effect. Awake caches its child animators, particle systems, particle
 * renderers and trails, and Init resets it for reuse, replaying the default animator states
 * recorded in Start. Each tick either Update (unscaled time) or FixedUpdate (scaled fixed step)
 * calls UpdateEffect. UpdateEffect advances the lifetime counters, steps particles by hand in
 * unscaled mode and follows an optional target; once IsPlaying reports false, it hands the effect
 * to EffectManager for removal. Disabling or destroying the object can also route removal through
 * EffectManager, and isDestroy stops this from happening twice. PunRPC wrappers let networked
 * peers call the lifetime, loop, animator and layer setters.
 */
using System.Collections;
using System.Collections.Generic;
using Battle;
using M.Effect;
using Photon;
using Spine.Unity;
using UnityEngine;

namespace M
{
    namespace Effect
    {
        /// <summary>
        /// ExecuteInEditMode makes Awake, Update and the other callbacks also run in the editor
        /// outside Play mode.
        /// </summary>
        [ExecuteInEditMode]
        public class EffectController : PunBehaviour
        {
            /// <summary>
            /// Selects the disable condition under which OnDisable schedules removal of the effect.
            /// </summary>
            public enum RemoveType
            {
                RemoveOnDisableWithParnetActiveInHierarchy = 0,
                RemoveOnDisableWithActiveSelf              = 1,
                RemoveOnDisable                            = 2,
            }
    
            /// <summary>
            /// Each string equals the name of a PunRPC method below, and Photon resolves RPCs by
            /// method name, so renaming a method means changing its string as well.
            /// </summary>
            public const string PunRPC_SetLifeTimeStr       = "PunRPC_SetLifeTime";
            public const string PunRPC_SetCheckLoopStr      = "PunRPC_SetCheckLoop";
            public const string PunRPC_AnimatorPlayStr      = "PunRPC_AnimatorPlay";
            public const string PunRPC_AnimatorCrossFadeStr = "PunRPC_AnimatorCrossFade";
            public const string PunRPC_SetLayerStr          = "PunRPC_SetLayer";

            public Transform    m_Transform { get; protected set; }
            public GameObject   m_gameObject { get; protected set; }

            /// <summary>
            /// When true and no fixed lifetime is set, any alive looping particle system keeps
            /// IsPlaying true without end.
            /// </summary>
            [SerializeField]
            private bool checkLoop;

            public RemoveType removeType;

            /// <summary>
            /// Invoked at most once, from OnDestroy, and then cleared.
            /// </summary>
            public System.Action<EffectController> OnEffectDestory;

            /// <summary>
            /// timer counts elapsed time up from 0 after Init and is compared with each particle
            /// system's duration plus start delay. timeCounter is the remaining lifetime; positive
            /// infinity means no fixed lifetime, so IsPlaying falls back to the particle and
            /// animator checks.
            /// </summary>
            private float        timer                   = float.PositiveInfinity;
            private float        timeCounter             = float.PositiveInfinity;
            private Animator     animator;
            private Animator[]   animators;
            private List<ParticleSystem> particles          = null;
            private TrailRenderer[]      trailRenders       = null;
            private Transform            m_Target           = null;
            private Vector3              m_TargetPositionOffset = Vector3.zero;

            /// <summary>
            /// Key is the animator's GetHashCode and value is the layer-0 fullPathHash captured in
            /// Start; ResetEffect replays that state on every Init.
            /// </summary>
            private Dictionary<int, int> animatorDefaultStateDict = new Dictionary<int, int>();

            /// <summary>
            /// Filled in Awake with one entry per particle system; SetParticleScale reads it to
            /// test for Mesh render mode.
            /// </summary>
            private Dictionary<ParticleSystem, ParticleSystemRenderer> m_ParticleRender = new Dictionary<ParticleSystem, ParticleSystemRenderer>();


            //粒子大小设置
            private Dictionary<ParticleSystem, float> m_ParticleInitScale = null;
            /// <summary>
            /// Captured on the first SetParticleScale call, so later calls scale from the original
            /// scale instead of compounding: with an initial (1,1,1), scale (2,2,2) gives (2,2,2),
            /// and a later (3,3,3) gives (3,3,3), not (6,6,6).
            /// </summary>
            private Vector3? m_InitLocalScale = null;

            /// <summary>
            /// True means Update drives the effect with unscaled delta time; false means
            /// FixedUpdate drives it with the fixed step.
            /// </summary>
            private bool unScaleTime;
            public bool UnScaleTime
            {
                get { return unScaleTime; }
            }

            /// <summary>
            /// Becomes true after the first unscaled UpdateEffect and stays true until Init, so
            /// particles keep being simulated by hand after switching back to scaled time.
            /// </summary>
            private bool lastUnScaleTime;
            /// <summary>
            /// Set while the game is paused, because pausing forces animators to AnimatePhysics;
            /// the first unpaused update then reapplies the proper update mode and speed.
            /// </summary>
            private bool lastPause = false;
            /// <summary>
            /// Multiplies the delta passed to UpdateEffect and is applied as the speed of every
            /// animator.
            /// </summary>
            private float timeScale = 1f;
            public float TimeScale
            {
                get { return timeScale; }
            }

            /// <summary>
            /// Once true, OnDisable, OnDisableRemove and OnDestroy skip their removal steps;
            /// OnDestroy sets it, and outside code may set it too.
            /// </summary>
            public bool isDestroy { get; set; }

            public IResetDataBeforePool[] iResetDataBeforePools { get; protected set; }


            private bool useLimit = true;
            public bool UseLimit
            {
                get { return useLimit; }
                set { useLimit = value; }
            }

            public int Id { get; set; }
            /// <summary>
            /// Init sets this to true; while true, UpdateEffect removes the effect as soon as
            /// IsPlaying returns false.
            /// </summary>
            public bool IsAutoDestroy { get; set; }

            protected void Awake()
            {
                m_Transform      = transform;
                m_gameObject     = gameObject;
                // This call skips inactive children, so the single animator used by AnimatorPlay
                // and AnimatorCrossFade is the first active one; animators below includes inactive
                // ones.
                animator         = GetComponentInChildren<Animator>();
                animators        = GetComponentsInChildren<Animator>(true);
                particles        = new List<ParticleSystem>(GetComponentsInChildren<ParticleSystem>(true));
                for(int i = 0; i < particles.Count; i++)
                {
                    m_ParticleRender[particles[i]] = particles[i].GetComponent<ParticleSystemRenderer>();
                }
                trailRenders     = GetComponentsInChildren<TrailRenderer>(true);

                // For network-instantiated effects with a non-zero owner, the first
                // instantiation-data entry is a scale factor (1.5 turns (1,1,1) into
                // (1.5,1.5,1.5)); the cast requires that entry to be a boxed float.
                if(M_Utility.isNetGame && photonView && photonView.ownerId != 0)
                {
                    m_Transform.localScale *= (float)photonView.instantiationData[0];
                }
            }

            protected void OnDisable()
            {
                // Nothing is scheduled once the effect is already destroyed or no EffectManager
                // exists.
                if (isDestroy || !BaseINetSingleton<EffectManager>.IsValid()) { return; }
                // In this mode removal happens only when the effect went inactive because a real
                // parent, other than the manager's own transform, left the hierarchy.
                if (removeType == RemoveType.RemoveOnDisableWithParnetActiveInHierarchy)
                {
                    Transform parentTrans = transform.parent;
                    if (parentTrans == null) { return; }
                    if (parentTrans == BaseINetSingleton<EffectManager>.I.m_Transform) { return; }
                    if (parentTrans.gameObject.activeInHierarchy) { return; }
                    if (!BaseINetSingleton<EffectManager>.I.isActiveAndEnabled) { return; }
                    // The coroutine runs on the manager because an inactive object cannot start
                    // coroutines of its own.
                    BaseINetSingleton<EffectManager>.I.StartCoroutine(OnDisableRemove());
                }
                else if (removeType == RemoveType.RemoveOnDisableWithActiveSelf)
                {
                    // Removal happens only when this object itself was deactivated, not when an
                    // ancestor was.
                    if (m_gameObject.activeSelf) { return; }
                    if (!BaseINetSingleton<EffectManager>.I.isActiveAndEnabled) { return; }
                    BaseINetSingleton<EffectManager>.I.StartCoroutine(OnDisableRemove());
                }
                else if (removeType == RemoveType.RemoveOnDisable)
                {
                    if (!BaseINetSingleton<EffectManager>.I.isActiveAndEnabled) { return; }
                    BaseINetSingleton<EffectManager>.I.StartCoroutine(OnDisableRemove());
                }

            }

            protected IEnumerator OnDisableRemove()
            {
                //一帧后销毁,以免在对象池的 OnSpawned时被 SetActive(false),以后再有什么计算以免报错
                yield return new WaitForEndOfFrame();
                // Checked again because the effect may have been destroyed during the one-frame
                // wait.
                if (!isDestroy)
                {
                    if (BaseINetSingleton<EffectManager>.IsValid())
                    {
                        BaseINetSingleton<EffectManager>.I.DestroyEffect(this, false, true);
                    }
                    else
                    {
                        Destroy(gameObject);
                    }
                }
            }

            /// <summary>
            /// Runs once, after Awake, so the recorded default states are whatever layer-0 state
            /// each animator holds on its first Start.
            /// </summary>
            protected void Start()
            {
                iResetDataBeforePools = GetComponentsInChildren<IResetDataBeforePool>(true);
                foreach (var anim in animators)
                {
                    animatorDefaultStateDict[anim.GetHashCode()] = anim.GetCurrentAnimatorStateInfo(0).fullPathHash;
                }
            }

            /// <summary>
            /// Resets the effect for reuse: no target, no fixed lifetime (timeCounter infinite),
            /// scaled time at speed 1, then a full ResetEffect. Call it before SetLifeTime or
            /// SetUnScaleTime, because it overwrites both.
            /// </summary>
            public void Init()
            {
                gameObject.SetActive(true);
                m_Target               = null;
                m_TargetPositionOffset = Vector3.zero;
                IsAutoDestroy          = true;
                timer                  = 0;
                timeScale              = 1;
                unScaleTime            = false;
                lastUnScaleTime        = false;
                timeCounter            = float.PositiveInfinity;
                ResetEffect();
            }

            /// <summary>
            /// Example: 2.5 makes the effect end after UpdateEffect deltas add up to 2.5; about 0
            /// ends it on the next UpdateEffect; a negative value clears the lifetime so content
            /// decides.
            /// </summary>
            public void SetLifeTime(float lt)
            {
                if (lt > 0.0f)
                {
                    timeCounter = lt;
                }
                else if (Mathf.Approximately(lt, 0.0f))
                {
                    timeCounter = 0;
                }
                else
                {
                    timeCounter = float.PositiveInfinity;
                }
            }

            [PunRPC]
            public void PunRPC_SetLifeTime(float lt)
            {
                SetLifeTime(lt);
            }

            [PunRPC]
            public void PunRPC_SetCheckLoop(bool value)
            {
                SetCheckLoop(value);
            }
            public void SetCheckLoop(bool value)
            {
                checkLoop = value;
            }

            [PunRPC]
            public void PunRPC_AnimatorPlay(bool inFixedTime, int stateNameHash, float time)
            {
                AnimatorPlay(inFixedTime, stateNameHash, time);
            }
            /// <summary>
            /// Acts only on the single cached animator and layer 0; time is a normalized offset, or
            /// seconds when inFixedTime is true.
            /// </summary>
            public void AnimatorPlay(bool inFixedTime, int stateNameHash, float time)
            {
                if (animator != null)
                {
                    if (inFixedTime)
                    {
                        animator.PlayInFixedTime(stateNameHash, 0, time);
                    }
                    else
                    {
                        animator.Play(stateNameHash, 0, time);
                    }
                }
            }

            [PunRPC]
            public void PunRPC_AnimatorCrossFade(bool inFixedTime, int stateNameHash, float duration, float time = 0)
            {
                AnimatorCrossFade(inFixedTime, stateNameHash, duration, time);
            }
            /// <summary>
            /// duration and time are normalized values, or seconds when inFixedTime is true; only
            /// the cached animator's layer 0 is affected.
            /// </summary>
            public void AnimatorCrossFade(bool inFixedTime, int stateNameHash, float duration, float time = 0)
            {
                if (animator != null)
                {
                    if (inFixedTime)
                    {
                        animator.CrossFadeInFixedTime(stateNameHash, duration, 0, time);
                    }
                    else
                    {
                        animator.CrossFade(stateNameHash, duration, 0, time);
                    }
                }
            }


            /// <summary>
            /// Switches which of Update or FixedUpdate drives the effect and reapplies animator
            /// update mode and speed at once.
            /// </summary>
            public void SetUnScaleTime(bool value, float timeScale)
            {
                unScaleTime = value;
                this.timeScale = timeScale;
                UpdateParticleScaleTime();
            }

            /// <summary>
            /// While the game is paused, animators are moved onto the physics step and the effect
            /// does not advance.
            /// </summary>
            protected void Update()
            {
                if(InGameManager.IsValid() && InGameManager.I.isGamePause)
                {
                    for (int i = 0; i < animators.Length; i++)
                    {
                        if (animators[i] != null && animators[i].updateMode != AnimatorUpdateMode.AnimatePhysics)
                        {
                            animators[i].updateMode = AnimatorUpdateMode.AnimatePhysics;
                        }
                    }


                    lastPause = true;
                    return;
                }

                // Only unscaled effects advance here; scaled ones advance in FixedUpdate, so each
                // effect is stepped by exactly one loop.
                if (unScaleTime)
                {
                    //只有在上一阵暂停的状态下
                    if(lastPause)
                    {
                        UpdateParticleScaleTime();
                        lastPause = false;
                    }

                    // Example: unscaledDeltaTime 0.016 with timeScale 0.5 advances the effect by
                    // 0.008.
                    UpdateEffect(Time.unscaledDeltaTime * timeScale);
                    return;
                }
            }

            protected void FixedUpdate()
            {
                // The animator mode switch during pause is done in Update, so this only stops
                // advancing.
                if(InGameManager.IsValid() && InGameManager.I.isGamePause)
                {
                    return;
                }

                if (!unScaleTime)
                {
                    if (lastPause)
                    {
                        UpdateParticleScaleTime();
                        lastPause = false;
                    }

                    // Example: fixedDeltaTime 0.02 with timeScale 2 advances the effect by 0.04.
                    UpdateEffect(Time.fixedDeltaTime * timeScale);
                    return;
                }
            }

            /// <summary>
            /// Public, so the effect can also be stepped from outside the Update and FixedUpdate
            /// loops.
            /// </summary>
            public void UpdateEffect(float deltaTime)
            {
                timer += deltaTime;
                timeCounter -= deltaTime;
                if (unScaleTime)
                {
                    lastUnScaleTime = unScaleTime;

                    // Each listed system is simulated by itself (withChildren false), since child
                    // systems are already in the list; restart false continues from the current
                    // state.
                    for (int i = 0; i < particles.Count; i++)
                    {
                        particles[i].Simulate(deltaTime, false, false);
                    }
                }
                else if (lastUnScaleTime)
                {
                    for (int i = 0; i < particles.Count; i++)
                    {
                        particles[i].Simulate(deltaTime, false, false);
                    }
                }
                
                // The offset is in world space and is reapplied every step, so the effect follows
                // the target's position but not its rotation.
                if (m_Target != null)
                {
                    m_Transform.position = m_Target.position + m_TargetPositionOffset;
                }

                // Once the effect is handed off, target and offset are cleared so a reused
                // instance does not keep following the old target.
                if (IsAutoDestroy && !IsPlaying())
                {
                    if (BaseINetSingleton<EffectManager>.IsValid())
                    {
                        BaseINetSingleton<EffectManager>.I.DestroyEffect(this, false, true);
                    }
                    else
                    {
                        Destroy(gameObject);
                    }
                    m_Target = null;
                    m_TargetPositionOffset = Vector3.zero;
                    return;
                }
            }

            /// <summary>
            /// Runs the destroy callback once, tells the manager, and then marks isDestroy so later
            /// callbacks do nothing.
            /// </summary>
            private void OnDestroy()
            {
                if (!isDestroy)
                {
                    if(OnEffectDestory != null)
                    {
                        OnEffectDestory(this);
                        OnEffectDestory = null;
                    }
                    
                    if (BaseINetSingleton<EffectManager>.IsValid())
                    {
                        BaseINetSingleton<EffectManager>.I.DestroyEffect(this, true, true);
                    }

                    isDestroy = true;
                }
            }

            /// <summary>
            /// With a lifetime set, only timeCounter decides. Otherwise the effect plays while any
            /// alive particle system loops (with checkLoop) or timer is still within its duration
            /// plus constant start delay, or while any active animator is on a looping state or
            /// below normalizedTime 1. Example: duration 1.5, start delay 0.5 and timer 2.1 stop
            /// that system counting even if particles remain. With no particles and no animators
            /// the result is false.
            /// </summary>
            public bool IsPlaying()
            {
                bool isPlaying = false;

                //有倒计时的直接判断
                if (!float.IsPositiveInfinity(timeCounter))
                {
                    if (timeCounter <= 0)
                    {
                        isPlaying = false;
                    }
                    else
                    {
                        isPlaying = true;
                    }
                }
                else
                {
                    if (particles.Count > 0)
                    {
                        ParticleSystem particleSystem = null;
                        for (int i = 0; i < particles.Count; i++)
                        {
                            particleSystem = particles[i];
                            if (particleSystem.IsAlive())
                            {
                                if (checkLoop && particleSystem.main.loop)
                                {
                                    isPlaying = true;
                                    break;
                                }

                                // Only the constant start delay is read, so curve or random delays
                                // count as their constant value.
                                if (particleSystem.main.duration + particleSystem.main.startDelay.constant >= timer)
                                {
                                    isPlaying = true;
                                    break;
                                }

                            }
                        }
                    }

                    for (int i = 0; i < animators.Length; i++)
                    {
                        if (animators[i] != null && animators[i].isActiveAndEnabled)
                        {
                            if (animators[i].GetCurrentAnimatorStateInfo(0).loop || animators[i].GetCurrentAnimatorStateInfo(0).normalizedTime < 1)
                            {
                                isPlaying = true;
                                break;
                            }
                        }
                    }
                }

                return isPlaying;

            }

            /// <summary>
            /// Restores the original particle sizes, replays each animator's recorded default state
            /// from time 0, restarts particles from empty and clears trails so no streak remains
            /// from a previous use.
            /// </summary>
            private void ResetEffect()
            {
                if(m_ParticleInitScale != null)
                {
                    ResetParticleScale();
                }
                //开始时的初始化
                for (int i = 0; i < animators.Length; i++)
                {
                    if (animators[i] != null)
                    {
                        animators[i].updateMode = unScaleTime ? AnimatorUpdateMode.UnscaledTime : AnimatorUpdateMode.AnimatePhysics;
                        animators[i].speed = timeScale;
                        int key = animators[i].GetHashCode();
                        if (animatorDefaultStateDict.ContainsKey(key))
                        {
                            animators[i].Play(animatorDefaultStateDict[key], 0, 0.0f);
                        }

                        if (animators[i].isActiveAndEnabled)
                        {
                            // One manual Update applies the replayed pose immediately instead of
                            // on the next frame.
                            animators[i].Update(unScaleTime ? Time.unscaledDeltaTime : Time.fixedDeltaTime);
                        }
                    }
                }

                foreach (var particle in particles)
                {
                    if (particle != null)
                    {
                        particle.Stop();
                        particle.Clear();
                        // Play(false) restarts only this system, since each child system appears
                        // in the list itself.
                        particle.Play(false);
                    }
                }

                foreach (var trail in trailRenders)
                {
                    if (trail != null)
                    {
                        trail.Clear();
                    }
                }
            }

            /// <summary>
            /// Touches only animators, reapplying update mode and speed from the current
            /// unScaleTime and timeScale.
            /// </summary>
            private void UpdateParticleScaleTime()
            {
                for (int i = 0; i < animators.Length; i++)
                {
                    if (animators[i] != null)
                    {
                        animators[i].updateMode = unScaleTime ? AnimatorUpdateMode.UnscaledTime : AnimatorUpdateMode.AnimatePhysics;
                        animators[i].speed = timeScale;
                    }
                }
            }

            public void SetTarget(Transform target, Vector3 offset)
            {
                m_Target = target;
                m_TargetPositionOffset = offset;
            }

            /// <summary>
            /// The first call records each system's constant start size, and later calls restore
            /// those sizes first so scaling never compounds. Example: start size 1 in Shape mode
            /// with scaleSize 2 becomes 2; a later call with 3 resets to 1 and then gives 3.
            /// </summary>
            public void SetParticleScale(Vector3 scale, float scaleSize)
            {
                //粒子初始化
                if (m_ParticleInitScale == null)
                {
                    SetParticleInitScale();
                }
                else
                {
                    ResetParticleScale();
                }
                //根据父类的size放大或者缩小粒子
                if (m_InitLocalScale == null)
                {
                    m_InitLocalScale = m_Transform.localScale;
                }
                Vector3 sizeAfter = m_InitLocalScale.Value;
                sizeAfter.x *= scale.x;
                sizeAfter.y *= scale.y;
                sizeAfter.z *= scale.z;
                m_Transform.localScale = sizeAfter;
                if(particles.Count > 0)
                {
                    for(int i = 0; i < particles.Count; i++)
                    {
                        ParticleSystem particle = particles[i];
                        var main = particle.main;
                        // In Hierarchy mode the transform scale already enlarges the particles, so
                        // mesh particles are divided back: start size 1 with scaleSize 2 becomes
                        // 0.5.
                        if (particle.main.scalingMode == ParticleSystemScalingMode.Hierarchy)
                        {
                            //Size模式改变模型大小, 相应调整下模型大小
                            if (m_ParticleRender[particle] != null && m_ParticleRender[particle].renderMode == ParticleSystemRenderMode.Mesh)
                            {
                                main.startSize = particle.main.startSize.constant / scaleSize;
                            }
                        }
                        else if (particle.main.scalingMode == ParticleSystemScalingMode.Local)
                        {
                            // Local mode follows only this object's own scale: the root system's
                            // mesh particles are divided back, while child systems, which do not
                            // inherit the scale, are multiplied.
                            if (particle.gameObject == this.gameObject)
                            {
                                if (m_ParticleRender[particle].renderMode == ParticleSystemRenderMode.Mesh)
                                {
                                    //Size模式改变模型大小, 相应调整下模型大小
                                    main.startSize = particle.main.startSize.constant / scaleSize;
                                }
                            }
                            else
                            {
                                main.startSize = particle.main.startSize.constant * scaleSize;
                            }
                        }
                        else if (particle.main.scalingMode == ParticleSystemScalingMode.Shape)
                        {
                            //Shape模式改变发射器大小,相应调整下粒子大小
                            main.startSize = particle.main.startSize.constant * scaleSize;
                        }
                    }
                }
            }

            /// <summary>
            /// With no particle systems the dictionary stays null, so later SetParticleScale calls
            /// come back here.
            /// </summary>
            private void SetParticleInitScale()
            {
                if (particles.Count > 0)
                {
                    m_ParticleInitScale = new Dictionary<ParticleSystem, float>();
                    foreach (ParticleSystem particle in particles)
                    {
                        m_ParticleInitScale.Add(particle, particle.main.startSize.constant);
                    }
                }
            }

            private void ResetParticleScale()
            {
                if (particles.Count > 0)
                {
                    foreach (ParticleSystem particle in particles)
                    {
                        var main = particle.main;
                        main.startSize = m_ParticleInitScale[particle];
                    }
                }
            }

            /// <summary>
            /// Inactive children are included. Only the object that carries CustomLayerSet is
            /// skipped; its own children still receive the new layer.
            /// </summary>
            public void SetLayer(int layer)
            {
                var tfs = base.GetComponentsInChildren<Transform>(true);
                foreach (var item in tfs)
                {
                    //有自定义layer的物体不需要设置
                    if (item.GetComponent<CustomLayerSet>() != null)
                    {
                        continue;
                    }
                    item.gameObject.layer = layer;
                }
            }

            [PunRPC]
            public void PunRPC_SetLayer(int layer)
            {
                SetLayer(layer);
            }
        }
    
    }
}
