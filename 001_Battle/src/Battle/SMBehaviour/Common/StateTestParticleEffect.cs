/*
 * Spawns timed visual effects while an animator state plays, and removes the ones whose time
 * window is cut short when the state exits. Initialize copies the assigned asset so that per-run
 * flags and records stay off the shared asset. It also looks up an optional
 * IStateTestParticleEffect component that can take over a whole update or just the creation of one
 * effect. Each update compares the state time from StateInfoLength against each entry's
 * castingTime and creates the effect once through EffectManager. It then sets the effect's layer,
 * rotation, position and parent from the entry's settings. Effects whose endTime is past their
 * castingTime are recorded in currentData.effectResoultInfo so that OnStateExit can remove them.
 */
using System;
using UnityEngine;
using System.Linq;
using Battle.SObject;

namespace Battle.SMBehaviour.Common
{
    public class StateTestParticleEffect : BattleStateTestData
    {
        public string dataName;
        public StateTestParticleEffect_SObject data;
        public bool destroyProjectile;
        /// <summary>
        /// Per-run copy made in Initialize. NonSerialized keeps it out of the saved behaviour, and
        /// OnStateExit sets it back to null.
        /// </summary>
        [NonSerialized]
        protected StateTestParticleEffect_SObject currentData;
        /// <summary>
        /// Optional hook found on the stage object. While it is null, the default spawning below
        /// always runs.
        /// </summary>
        [NonSerialized]
        protected IStateTestParticleEffect iStateTestParticleEffect;

        public StateTestParticleEffect_SObject CurrentData
        {
            get { return currentData; }
        }

        /// <summary>
        /// Runs the base setup, then stops early when there is no stage object or no asset. In that
        /// case currentData stays null and OnStateUpdate returns without spawning.
        /// </summary>
        protected override void Initialize(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            base.Initialize(animator, stateInfo, layerIndex);

            if (battleStageObject == null)
            {
                return;
            }

            // Looked up only while unset, so a cached hook is kept when Initialize runs again.
            if (iStateTestParticleEffect == null)
            {
                iStateTestParticleEffect = battleStageObject.GetComponent<IStateTestParticleEffect>();
            }            

            if (data == null)
            {
                return;
            }

            // Instantiate clones the ScriptableObject, so the casted flags and effect records
            // written below belong to this copy and never touch the shared asset.
            currentData = Instantiate<StateTestParticleEffect_SObject>(data);
        }

        public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            base.OnStateEnter(animator, stateInfo, layerIndex);          
        }
        
        public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            base.OnStateUpdate(animator, stateInfo, layerIndex);

            // Needs the base-class flags, a hit owner for target lookup and a copied asset. If any
            // of these is missing, both spawning and CheckNextLoop are skipped for this update.
            if (!doUpdate || !isInitData || iHit == null || currentData == null)
            {                
                return;
            }

            // When the hook returns true, it has handled this update itself and the default
            // spawning is skipped. CheckNextLoop still runs.
            if (iStateTestParticleEffect == null || !iStateTestParticleEffect.ISTestParticleEffect(animator, stateInfo, layerIndex, this))
            {
                // This is the same time measure that CleanUpEffect later compares the records
                // against.
                float currentTime = StateInfoLength(animator, stateInfo);
                int count = currentData.data.Length;

                for (int i = 0; i < count; i++)
                {
                    StateParticleEffect spe = currentData.data[i];
                    if (spe == null)
                    {
                        continue;
                    }

                    // casted makes each entry fire at most once per copy. With castingTime 0.3, an
                    // update at 0.28 waits, one at 0.31 spawns, and later updates skip the entry.
                    // An entry whose prefab has no data is left uncast and is checked again on
                    // every update.
                    if (!spe.casted)
                    {
                        if (spe.particleEffect.prefabVo.hasData && currentTime >= spe.castingTime)
                        {
                            spe.casted = true;

                            GameObject effect = null;

                            // The hook may supply the effect through out and return true.
                            // Otherwise the pool is registered and Create is given this copy's
                            // hash string as its key, which CleanUpEffect later looks for in
                            // effectOwnerKey.
                            if (iStateTestParticleEffect == null || !iStateTestParticleEffect.ISCreateEffect(spe, out effect))
                            {
                                M.BaseINetSingleton<M.Effect.EffectManager>.I.RegisterAssetPool(spe.particleEffect.prefabVo);

                                effect = M.BaseINetSingleton<M.Effect.EffectManager>.I.Create(currentData.GetHashCode().ToString(), spe.particleEffect.prefabVo.id);                                
                            }

                            // Only entries with a window, meaning an endTime after castingTime,
                            // are tracked for cleanup. The recorded castingTime is the actual
                            // spawn time: spawned at 0.31 with endTime 0.8, the record holds 0.31
                            // and 0.8.
                            if (spe.endTime > spe.castingTime)
                            {
                                SMBCreatePrefabResoultInfo pr = new SMBCreatePrefabResoultInfo();
                                pr.gameobject = effect;
                                pr.castingTime = currentTime;
                                pr.endTime = spe.endTime;

                                currentData.effectResoultInfo.Add(pr);
                            }

                            // UseLimit is turned off. A positive duration sets the lifetime; with
                            // zero or less, SetLifeTime is not called.
                            M.Effect.EffectController effectC = effect.GetComponent<M.Effect.EffectController>();
                            effectC.UseLimit = false;

                            if (spe.particleEffect.duration > 0)
                            {
                                effectC.SetLifeTime(spe.particleEffect.duration);
                            }

                            // Passing true includes inactive children, so every object under the
                            // effect takes the entry's Lyaer value as its layer.
                            Transform[] transforms = effect.GetComponentsInChildren<Transform>(true);
                            for (int j = 0; j < transforms.Length; j++)
                            {
                                transforms[j].gameObject.layer = (int)spe.particleEffect.Lyaer;
                            }

                            //baseTransform 用于定位
                            Transform baseTransform = null;
                            //目标
                            Transform target = null;
                            // A target is looked up only when one of the three anchor settings
                            // asks for it. The first returned entry that is non-null and has a
                            // transform is used.
                            if (spe.particleEffect.basedUpon == Battle.Enum.GameObjectBasedUpon.Target || 
                                spe.particleEffect.baseUponPosition == Battle.Enum.GameObjectBasedUpon.Target || 
                                spe.particleEffect.baseUponRotation == Battle.Enum.GameObjectBasedUpon.Target)
                            {
                                IHit[] targets = iHit.GetSpawnTargets(spe.particleEffect.spawnEffectTargetType);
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

                            // Self anchoring, and also the fallback when no target was found, uses
                            // the stage object. If customBodyPart names a mark, that marked object
                            // is used instead, falling back to the stage object when no mark
                            // matches.
                            if (spe.particleEffect.basedUpon == Battle.Enum.GameObjectBasedUpon.Self || !target)  //自己
                            {
                                if (string.IsNullOrEmpty(spe.particleEffect.customBodyPart))
                                {
                                    baseTransform = battleStageObject.m_transform;
                                }
                                else
                                {
                                    FindGameObjectMark gMark = battleStageObject.SearchComponent<FindGameObjectMark>(battleStageObject.m_gameObject, spe.particleEffect.customBodyPart, false);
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
                            else if (spe.particleEffect.basedUpon == Battle.Enum.GameObjectBasedUpon.Target) //目标
                            {
                                if (string.IsNullOrEmpty(spe.particleEffect.customBodyPart))
                                {
                                    baseTransform = target;
                                }
                                else
                                {
                                    FindGameObjectMark gMark = battleStageObject.SearchComponent<FindGameObjectMark>(target.gameObject, spe.particleEffect.customBodyPart, false);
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

                            // For the offset, Self rotates it by the anchor, Root rotates it by
                            // the self or target transform chosen by baseUponPosition, and any
                            // other space adds it unrotated. For example, offset (0,0,1) in Self
                            // space, with an anchor facing +X, lands one unit along +X.
                            Vector3 pos = baseTransform.position;

                            if (spe.particleEffect.positionOffSetSpace == Enum.Space.Self)
                            {
                                pos += baseTransform.rotation * spe.particleEffect.positionOffSet;
                            }
                            else if (spe.particleEffect.positionOffSetSpace == Enum.Space.Root)
                            {
                                Transform positionBaseTf = null;
                                if (spe.particleEffect.baseUponPosition == Battle.Enum.GameObjectBasedUpon.Target && target != null)
                                {
                                    positionBaseTf = target;
                                }
                                else if (spe.particleEffect.baseUponPosition == Battle.Enum.GameObjectBasedUpon.Self)
                                {
                                    positionBaseTf = battleStageObject.m_transform;
                                }
                                pos += positionBaseTf.rotation * spe.particleEffect.positionOffSet;
                            }
                            else
                            {
                                pos += spe.particleEffect.positionOffSet;
                            }

                            // Self and Root multiply the entry rotation onto the anchor or the
                            // chosen transform. Any other space leaves the rotation the effect was
                            // created with.
                            if (spe.particleEffect.rotationSpace == Battle.Enum.Space.Self)
                            {
                                effect.transform.rotation = baseTransform.rotation * spe.particleEffect.rotation;
                            }
                            else if (spe.particleEffect.rotationSpace == Battle.Enum.Space.Root)
                            {
                                Transform rBaseTf = null;
                                if (spe.particleEffect.baseUponRotation == Battle.Enum.GameObjectBasedUpon.Target && target != null)
                                {
                                    rBaseTf = target;
                                }
                                else if (spe.particleEffect.baseUponRotation == Battle.Enum.GameObjectBasedUpon.Self)
                                {
                                    rBaseTf = battleStageObject.m_transform;
                                }

                                effect.transform.rotation = rBaseTf.rotation * spe.particleEffect.rotation;
                            }

                            // Position is applied after rotation and before parenting. SetParent
                            // with true then keeps the world pose just computed.
                            effect.transform.position = pos;
                            
                            // Self parents the effect under the anchor. Root parents it under the
                            // stage object or the target, depending on basedUpon. Any other value
                            // leaves parenting unchanged.
                            if (spe.particleEffect.parent == Enum.Space.Self)
                            {                                
                                effect.transform.SetParent(baseTransform, true);
                            }
                            else if (spe.particleEffect.parent == Enum.Space.Root)
                            {
                                if (spe.particleEffect.basedUpon == Enum.GameObjectBasedUpon.Self)
                                {
                                    effect.transform.SetParent(battleStageObject.m_transform, true);
                                }
                                else if (spe.particleEffect.basedUpon == Enum.GameObjectBasedUpon.Target && target != null)
                                {
                                    effect.transform.SetParent(target, true);
                                }
                            }
                        }
                    }
                }
            }

            // Runs after the spawning pass, whether the hook handled the update or not.
            CheckNextLoop(animator, stateInfo, layerIndex);
        }

        public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {            
            base.OnStateExit(animator, stateInfo, layerIndex);

            // Must run before currentData is cleared, because CleanUpEffect returns at once when
            // currentData is null.
            CleanUpEffect(animator, stateInfo);

            currentData = null;
        }        

        /// <summary>
        /// Walks the records, stepping i back after each RemoveAt so no entry is skipped. Records
        /// that start after the current state time are kept. Records inside their window are
        /// removed, and their effect is passed to DestroyEffect if EffectManager still lists this
        /// copy's key for it. Expired records are only dropped. For example, a 0.31–0.8 record is
        /// destroyed on exit at 0.5 but only removed on exit at 0.9.
        /// </summary>
        void CleanUpEffect(Animator animator, AnimatorStateInfo stateInfo)
        {
            if (currentData == null)
            {
                return;
            }

            float stateTime = StateInfoLength(animator, this.stateInfo);
            for (int i = 0; i < currentData.effectResoultInfo.Count; i++)
            {
                if (stateTime >= currentData.effectResoultInfo[i].castingTime)
                {
                    if (stateTime < currentData.effectResoultInfo[i].endTime)
                    {
                        if (currentData.effectResoultInfo[i].gameobject != null)
                        {
                            if (M.BaseINetSingleton<M.Effect.EffectManager>.I.effectOwnerKey.ContainsKey(currentData.effectResoultInfo[i].gameobject))
                            {
                                // Must match the key string given to Create in OnStateUpdate.
                                // Effects no longer listed under this key are left alone.
                                int key = currentData.GetHashCode();
                                if (M.BaseINetSingleton<M.Effect.EffectManager>.I.effectOwnerKey[currentData.effectResoultInfo[i].gameobject].Contains(key.ToString()))
                                {                                    
                                    M.BaseINetSingleton<M.Effect.EffectManager>.I.DestroyEffect(currentData.effectResoultInfo[i].gameobject, true);
                                }                                
                            }

                            currentData.effectResoultInfo.RemoveAt(i);
                            i--;
                        }
                        else
                        {
                            currentData.effectResoultInfo.RemoveAt(i);
                            i--;
                        }
                    }
                    else if (stateTime >= currentData.effectResoultInfo[i].endTime)
                    {
                        currentData.effectResoultInfo.RemoveAt(i);
                        i--;
                    }
                }
            }
        }
    }   
}
