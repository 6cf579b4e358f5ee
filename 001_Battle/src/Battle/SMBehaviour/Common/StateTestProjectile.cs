/*
 * Fires projectile prefabs at configured times within an animator state and hands each spawned
 * object to a ProjectileController. Initialize clones the assigned asset and takes a
 * DynamicGroupMasterAudioKey from the animator when the asset has none. It also looks up an
 * optional IStateTestProjectile hook that can take over an update or the creation of a single
 * projectile. Each Projectile entry may fire several times, once per castingTimes element. For
 * each shot, the code picks targets, resolves an anchor transform, builds a position and rotation,
 * creates the object through EffectManager, parents it, and then fills and initializes its
 * controller. No records are kept for cleanup on exit.
 */
using System;
using UnityEngine;
using DarkTonic.MasterAudio;
using Battle.SObject;

namespace Battle.SMBehaviour.Common
{
    public class StateTestProjectile : BattleStateTestData
    {
        public string dataName;
        public StateTestProjectile_SObject data;
        /// <summary>
        /// Per-run clone of data. The firstCast, casting and casted flags written during updates
        /// live here, not on the shared asset.
        /// </summary>
        [HideInInspector]
        protected StateTestProjectile_SObject currentData;
        protected IStateTestProjectile iStateTestProjectile;

        public StateTestProjectile_SObject CurrentData
        {
            get { return currentData; }            
        }

        protected override void Initialize(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            base.Initialize(animator, stateInfo, layerIndex);

            if (battleStageObject == null)
            {
                return;
            }

            if (iStateTestProjectile == null)
            {
                iStateTestProjectile = battleStageObject.GetComponent<IStateTestProjectile>();
            }

            if (data == null)
            {
                return;
            }

            // Instantiate clones the ScriptableObject, so firing progress stays per copy.
            currentData = UnityEngine.GameObject.Instantiate<StateTestProjectile_SObject>(data);

            // The animator's key is used only when the asset has none. It later fills empty hit
            // sound keys.
            if (currentData.masterAudioKey == null)
            {
                currentData.masterAudioKey = animator.GetComponent<DynamicGroupMasterAudioKey>();
            }
        }

        public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            base.OnStateEnter(animator, stateInfo, layerIndex);
        }

        public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            base.OnStateUpdate(animator, stateInfo, layerIndex);

            // Without the base flags or a hit owner, no projectile fires and CheckNextLoop is
            // skipped as well.
            if (!doUpdate || !isInitData)
            {                
                return;
            }

            if (iHit == null)
            {                
                return;
            }

            // A true result from the hook means it handled this update, and the default firing
            // below is skipped.
            if (iStateTestProjectile == null || !iStateTestProjectile.ISTestProjectile(animator, stateInfo, layerIndex, this))
            {
                float currentTime = StateInfoLength(animator, stateInfo);

                foreach (Projectile p in currentData.data)
                {
                    // Each entry is prepared on its first pass: casting turns on and casted gets
                    // one flag per castingTimes element.
                    if (!p.firstCast)
                    {
                        p.firstCast = true;
                        p.casting = true;
                        p.casted = new bool[p.castingTimes.Length];
                    }

                    if (p.casting && p.projectilePrefabVo.hasData)
                    {
                        // Each time fires once when the state time reaches it, and the entry stops
                        // being considered after its last index fires. With castingTimes {0.1,
                        // 0.4}, an update at 0.15 fires shot 0, and one at 0.42 fires shot 1 and
                        // turns casting off. An update that jumps past both times fires both shots
                        // in the same pass.
                        for (int i = 0; i < p.castingTimes.Length; i++)
                        {
                            if (!p.casted[i])
                            {                                
                                if (currentTime >= p.castingTimes[i])
                                {
                                    p.casted[i] = true;

                                    if (i >= p.casted.Length - 1)
                                    {
                                        p.casting = false;
                                    }

                                    Transform baseTransform = null;
                                    Transform target = null;                                    
                                    // A LockTarget bit in either the spawn or the get target type
                                    // narrows the lookup to LockTarget alone. Otherwise
                                    // spawnProjectileTargetType is used as is. The list is always
                                    // fetched, because it goes to the controller even when nothing
                                    // is anchored on a target.
                                    IHit[] targets = new IHit[0];
                                    if ((p.spawnProjectileTargetType & Battle.Enum.GetTargetType.LockTarget) != 0 ||
                                        (p.getTargetType & Battle.Enum.GetTargetType.LockTarget) != 0)
                                    {
                                        targets = iHit.GetSpawnTargets(Battle.Enum.GetTargetType.LockTarget);
                                    }
                                    else
                                    {
                                        targets = iHit.GetSpawnTargets(p.spawnProjectileTargetType);
                                    }

                                    // A target is picked only when an anchor setting asks for one:
                                    // the first entry that is non-null and has a transform.
                                    if (p.basedUpon == Battle.Enum.GameObjectBasedUpon.Target || p.baseUponPosition == Battle.Enum.GameObjectBasedUpon.Target || p.baseUponRotation == Battle.Enum.GameObjectBasedUpon.Target)
                                    {
                                        if (targets.Length > 0)
                                        {
                                            for (int j = 0; j < targets.Length; j++)
                                            {
                                                if (targets[j] != null && targets[j].m_transform)
                                                {
                                                    target = targets[j].m_transform;
                                                    break;
                                                }
                                            }
                                        }
                                    }

                                    //生成在自己身上
                                    if (p.basedUpon == Battle.Enum.GameObjectBasedUpon.Self || !target)  //自己
                                    {
                                        if (string.IsNullOrEmpty(p.customBodyPart))
                                        {
                                            baseTransform = battleStageObject.m_transform;
                                        }
                                        else
                                        {
                                            FindGameObjectMark gMark = battleStageObject.SearchComponent<FindGameObjectMark>(battleStageObject.m_gameObject, p.customBodyPart, false);
                                            if (!gMark)
                                            {
                                                baseTransform = battleStageObject.m_transform;
                                            }
                                            else
                                            {
                                                baseTransform = gMark.transform;
                                            }
                                        }
                                    }
                                    else if (p.basedUpon == Battle.Enum.GameObjectBasedUpon.Target) //目标
                                    {
                                        if (string.IsNullOrEmpty(p.customBodyPart))
                                        {
                                            baseTransform = target;
                                        }
                                        else
                                        {
                                            FindGameObjectMark gMark = battleStageObject.SearchComponent<FindGameObjectMark>(target.gameObject, p.customBodyPart, false);
                                            if (!gMark)
                                            {
                                                baseTransform = target;
                                            }
                                            else
                                            {
                                                baseTransform = gMark.transform;
                                            }
                                        }
                                    }

                                    // Self rotates the offset by the anchor, Root rotates it by
                                    // the transform chosen through baseUponPosition, and any other
                                    // space adds it unrotated. For example, offset (1,0,0) in Self
                                    // space on an anchor turned 90° about Y lands one unit along
                                    // -Z.
                                    Vector3 position = baseTransform.position;

                                    //位置偏移
                                    if (p.positionOffSetSpace == Enum.Space.Self)
                                    {
                                        position += baseTransform.rotation * p.positionOffSet;
                                    }
                                    else if (p.positionOffSetSpace == Enum.Space.Root)
                                    {
                                        Transform positionBaseTf = null;
                                        if (p.baseUponPosition == Battle.Enum.GameObjectBasedUpon.Target && target)
                                        {
                                            positionBaseTf = target;
                                        }
                                        else if (p.baseUponPosition == Battle.Enum.GameObjectBasedUpon.Self)
                                        {
                                            positionBaseTf = battleStageObject.m_transform;
                                        }
                                        position += positionBaseTf.rotation * p.positionOffSet;
                                    }
                                    else
                                    {
                                        position += p.positionOffSet;
                                    }

                                    // Identity is kept for spaces other than Self and Root, so
                                    // Create then receives no rotation.
                                    Quaternion rotation = Quaternion.identity;

                                    //旋转
                                    if (p.rotationSpace == Enum.Space.Self)
                                    {
                                        rotation = baseTransform.rotation * p.rotation;
                                    }
                                    else if (p.rotationSpace == Enum.Space.Root)
                                    {
                                        Transform rBaseTf = null;
                                        if (p.baseUponRotation == Battle.Enum.GameObjectBasedUpon.Target && target)
                                        {
                                            rBaseTf = target;
                                        }
                                        else if (p.baseUponRotation == Battle.Enum.GameObjectBasedUpon.Self)
                                        {
                                            rBaseTf = battleStageObject.m_transform;
                                        }

                                        rotation = rBaseTf.rotation * p.rotation;
                                    }

                                    GameObject projectile = null;

                                    // The hook may supply the object and return true. Otherwise
                                    // the pool is registered, and Create gets the computed
                                    // position and rotation directly, with no owner key.
                                    if (iStateTestProjectile == null || !iStateTestProjectile.ISCreateProjectile(p, out projectile))
                                    {
                                        M.BaseINetSingleton<M.Effect.EffectManager>.I.RegisterAssetPool(p.projectilePrefabVo);

                                        //生成Projectile
                                        projectile = M.BaseINetSingleton<M.Effect.EffectManager>.I.Create(p.projectilePrefabVo.id, position, rotation, 1f, true);
                                    }

                                    // A positive duration sets the lifetime. With zero or less,
                                    // the controller's own lifetime is left in place.
                                    M.Effect.EffectController projectileC = projectile.GetComponent<M.Effect.EffectController>();
                                    projectileC.UseLimit = false;

                                    if (p.duration > 0)
                                    {
                                        projectileC.SetLifeTime(p.duration);
                                    }

                                    // SetParent without a second argument keeps the world position
                                    // and rotation given at creation.
                                    if (p.parent == Enum.Space.Self)
                                    {
                                        projectile.transform.SetParent(baseTransform);
                                    }
                                    else if (p.parent == Enum.Space.Root)
                                    {
                                        if (p.basedUpon == Enum.GameObjectBasedUpon.Target && target)
                                        {
                                            projectile.transform.SetParent(target);
                                        }
                                        else if (p.basedUpon == Battle.Enum.GameObjectBasedUpon.Self)
                                        {
                                            projectile.transform.SetParent(battleStageObject.m_transform);
                                        }
                                    }


                                    // A controller is added when the prefab lacks one, so every
                                    // projectile has one to initialize below.
                                    Battle.ProjectileController pC = projectile.GetComponent<Battle.ProjectileController>();
                                    if (!pC)
                                    {
                                        pC = projectile.AddComponent<Battle.ProjectileController>();
                                    }

                                    // Only empty hitSoundKey values are filled with the state's
                                    // audio key. This writes into entry p before p is cloned
                                    // below, so the clone and later shots carry the key too.
                                    if (currentData.masterAudioKey != null && p.overrideHitEffects && p.hitEffects != null)
                                    {
                                        for (int j = 0; j < p.hitEffects.Length; j++)
                                        {
                                            if (string.IsNullOrEmpty(p.hitEffects[j].hitSoundKey))
                                            {
                                                p.hitEffects[j].hitSoundKey = currentData.masterAudioKey.key;
                                            }
                                        }                                            
                                    }

                                    // These fields are set before Initialize. originalPData is the
                                    // entry shared by every shot from this copy, while pData is a
                                    // fresh clone per shot, prepared by InitializeData.
                                    pC.originalPData = p;
                                    pC.owner = iHit;
                                    pC.targetsIHit = targets;
                                    pC.pData = p.Clone();
                                    pC.pData.InitializeData();
                                    pC.Initialize();
                                }
                            }
                        }
                    }
                }
            }

            // Runs after the firing pass, whether the hook handled the update or not.
            CheckNextLoop(animator, stateInfo, layerIndex);
        }

        public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            base.OnStateExit(animator, stateInfo, layerIndex);
        }
    }
}
