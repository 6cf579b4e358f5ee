/*
 * Spawns and drives the hit triggers of an attack animation state. Initialize makes a runtime
 * StateTestHit_SObject, fills blank hit sound keys from a DynamicGroupMasterAudioKey and blank hit
 * ids from this behaviour's id. Each update, unless an IStateTestHit component claims the frame,
 * Hit builds inactive HitTriggerControllers for each hit missing from hitTriggerControllerDict. It
 * activates them and calls CheckHit while time is inside that hit's window, and clears them once
 * the window ends. LinkAnimation crossfades to the first linked state whose condition holds, and
 * OnStateExit clears every remaining trigger and drops currentData.
 */
using System.Collections.Generic;
using UnityEngine;
using Battle.SObject;

namespace Battle.SMBehaviour.Common {
	public class StateTestHit : BattleStateTestData
    {
		/// <summary>
		/// 数据名
		/// </summary>
		public string dataName;
		/// <summary>
		/// 数据
		/// </summary>
		public StateTestHit_SObject data;
		/// <summary>
		/// Working copy read and written during play; hitTriggerControllerDict inside it maps each
		/// Hit to the triggers spawned for it.
		/// </summary>
		protected StateTestHit_SObject currentData;
        protected IStateTestHit iStateTestHit;

        /// <summary>
        /// Exposes the working data to IStateTestHit handlers, which are passed this behaviour.
        /// </summary>
        public StateTestHit_SObject CurrentData{
			get
			{
				return currentData;
			}
		}
		
		protected override void Initialize(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
		{
			base.Initialize(animator, stateInfo, layerIndex);
			
			if(battleStageObject == null)
			{
				return;
			}

            // Resolved before the data check, so the component is cached even when no data is set.
            if(iStateTestHit == null)
            {
                iStateTestHit = battleStageObject.GetComponent<IStateTestHit>();
            }
			if(data == null)
			{
				return;
			}
			
			// Instantiate gives a runtime instance, so the key and id fills below are written to
			// it and not to the data asset.
			currentData = Instantiate(data);
            if (currentData.masterAudioKey == null)
            {
                // Falls back to a DynamicGroupMasterAudioKey on the animator's GameObject; this
                // may also be null, which skips the sound-key fill.
                currentData.masterAudioKey = animator.GetComponent<DarkTonic.MasterAudio.DynamicGroupMasterAudioKey>();
            }
            for (int i = 0; i < currentData.hits.Length; i++)
            {
                // Only hits with overrideHitEffects and a hitEffects array are touched, and only
                // empty or null keys are filled: an empty key takes masterAudioKey.key, while a
                // key already set stays.
                if (currentData.masterAudioKey != null && currentData.hits[i].overrideHitEffects && currentData.hits[i].hitEffects != null)
                {
                    for (int hIndex = 0; hIndex < currentData.hits[i].hitEffects.Length; hIndex++)
                    {
                        if (string.IsNullOrEmpty(currentData.hits[i].hitEffects[hIndex].hitSoundKey))
                        {
                            currentData.hits[i].hitEffects[hIndex].hitSoundKey = currentData.masterAudioKey.key;
                        }
                    }
                }
                if(string.IsNullOrEmpty(currentData.hits[i].id))
                {
                    // A hit with no id inherits this behaviour's id.
                    currentData.hits[i].id = this.id;
                }
            }
		}
		
		public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
		{
			base.OnStateEnter(animator, stateInfo, layerIndex);
		}
		
		public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
		{
			base.OnStateUpdate(animator, stateInfo, layerIndex);
			
			if (!doUpdate || !isInitData)
			{
				return;
			}

            // Without an owner IHit or working data there is nothing to spawn or check.
            if (iHit == null || currentData == null)
            {
                return;
            }
            // A true answer from the component skips Hit for this frame only; linked animations
            // and CheckNextLoop below still run.
            if (iStateTestHit != null && iStateTestHit.ISTestTestHit(animator, stateInfo, layerIndex,this))
            {

            }
            else
            {
                Hit(animator, stateInfo, layerIndex);
            }


            //攻击触发动画
            if (!currentData.linkAnimationCasted && currentData.linkAnimations!=null && currentData.linkAnimations.Length>0)
            {
                LinkAnimation(animator, stateInfo, layerIndex);
            }
			
			CheckNextLoop(animator, stateInfo, layerIndex);
        }

        /// <summary>
        /// Spawns triggers for hits that have none yet, then switches each hit's triggers on or off
        /// by its time window, comparing the value from StateInfoLength against activeTimeBegin and
        /// activeTimeEnd.
        /// </summary>
        private void Hit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            float normalizedTime = StateInfoLength(animator, stateInfo);

            for (int i = 0; i < currentData.hits.Length; i++)
            {
                Hit hit = currentData.hits[i];
                // Decided once per hit before the loop, because spawning the first trigger adds
                // the hit to the dictionary; checking inside the loop would spawn only the first
                // trigger of each hit.
                bool spawnHitTriggers = !currentData.hitTriggerControllerDict.ContainsKey(hit);
                for (int j = 0; j < hit.hitTriggers.Length; j++)
                {
                    if (spawnHitTriggers)
                    {
                        //生成hitTrigger	
                        GameObject hitObj = null;
                        // A handler returning true supplies the GameObject through hitObj.
                        // Otherwise a prefab is loaded from its bundle and instantiated, and a
                        // bare GameObject carrying HitTriggerController is used when there is no
                        // prefab data or the load fails.
                        if (iStateTestHit == null || !iStateTestHit.ISCreateHitTrigger(hit.hitTriggers[j], out hitObj))
                        {
                            if (hit.hitTriggers[j].triggerPrefabVo.hasData)
                            {
                                hitObj = LoadManager.GetBundleAsset(hit.hitTriggers[j].triggerPrefabVo.ab, hit.hitTriggers[j].triggerPrefabVo.name) as GameObject;
                                if (hitObj == null)
                                {
                                    Debug.LogError("缺HitTriggerController");
                                    hitObj = new GameObject("hitObj", typeof(HitTriggerController));
                                }
                                else
                                {
                                    hitObj = Instantiate(hitObj);
                                }
                            }
                            else
                            {
                                //自动添加
                                hitObj = new GameObject("hitObj", typeof(HitTriggerController));
                            }
                        }

                        //底层模型和攻击目标
                        Transform basedUpon = null;
                        Transform target = null;

                        //找出目标
                        IHit[] hitTargets = new IHit[0];
                        //锁定目标同样，获取锁定目标,不让底层检测hitTriggerTargetType，因为别人的LockTarget是target，但是底层的hitTriggerTargetType不是target
                        if ((hit.hitTriggers[j].spawnTriggerTargetType & Battle.Enum.GetTargetType.LockTarget) !=0 || (hit.getTargetType & Battle.Enum.GetTargetType.LockTarget)!=0)
                        {
                            hitTargets = iHit.GetSpawnTargets(Battle.Enum.GetTargetType.LockTarget);
                        }
                        else
                        {
                            hitTargets = iHit.GetSpawnTargets(hit.hitTriggers[j].spawnTriggerTargetType);
                        }

                        // A target is looked up only if the anchor, position or rotation refers to
                        // Target. The first entry that is non-null and still has a transform is
                        // used.
                        if (hit.hitTriggers[j].basedUpon == Battle.Enum.GameObjectBasedUpon.Target || hit.hitTriggers[j].baseUponPosition == Battle.Enum.GameObjectBasedUpon.Target || hit.hitTriggers[j].baseUponRotation == Battle.Enum.GameObjectBasedUpon.Target)
                        {
                            if(hitTargets.Length > 0)
                            {
                                for(int tI = 0; tI < hitTargets.Length; tI++)
                                {
                                    if (hitTargets[tI] != null && hitTargets[tI].m_transform)
                                    {
                                        target = hitTargets[tI].m_transform;
                                        break;
                                    }
                                }
                            }
                        }
                        // Self anchoring, or a missing target, anchors to this object or to its
                        // customBodyPart child, falling back to the object's own transform when
                        // the child is not found.
                        if (hit.hitTriggers[j].basedUpon == Battle.Enum.GameObjectBasedUpon.Self || !target)
                        {
                            if (string.IsNullOrEmpty(hit.hitTriggers[j].customBodyPart))
                            {
                                basedUpon = battleStageObject.m_transform;
                            }
                            else
                            {
                                //查找自己的customBodyPart
                                FindGameObjectMark childObj = battleStageObject.SearchComponent<FindGameObjectMark>(battleStageObject.m_gameObject, hit.hitTriggers[j].customBodyPart);
                                if (!childObj)
                                {
                                    //没有就底层自己
                                    basedUpon = battleStageObject.m_transform;
                                }
                                else
                                {
                                    basedUpon = childObj.transform;
                                }
                            }
                                
                        }
                        else if (hit.hitTriggers[j].basedUpon == Battle.Enum.GameObjectBasedUpon.Target)
                        {

                            // Target anchoring uses the target's transform or its customBodyPart
                            // child, falling back to the target itself.
                            if (string.IsNullOrEmpty(hit.hitTriggers[j].customBodyPart))
                            {
                                basedUpon = target;
                            }
                            else
                            {
                                //查找对方的customBodyPart
                                FindGameObjectMark childObj = battleStageObject.SearchComponent<FindGameObjectMark>(target.gameObject, hit.hitTriggers[j].customBodyPart);
                                if (!childObj)
                                {
                                    basedUpon = target;
                                }
                                else
                                {
                                    basedUpon = childObj.transform;
                                }
                            }
                        }
                        
                        //底层模型坐标位置
                        Vector3 hitTriggerPosition = basedUpon.position;
                        // The offset is turned by the anchor's rotation for Self, by the target's
                        // or this object's rotation for Root, and is added unturned otherwise. For
                        // example, with an anchor rotated 90° about Y, a Self offset of (0, 0, 1)
                        // adds (1, 0, 0).
                        if (hit.hitTriggers[j].castingOffSetSpace == Battle.Enum.Space.Self)
                        {
                            hitTriggerPosition += basedUpon.rotation * hit.hitTriggers[j].castingOffSet;
                        }
                        else if (hit.hitTriggers[j].castingOffSetSpace == Battle.Enum.Space.Root)
                        {
                            Transform rootTrans = null;
                            if (hit.hitTriggers[j].baseUponPosition == Battle.Enum.GameObjectBasedUpon.Target && target)
                            {
                                rootTrans = target;
                            }
                            else if (hit.hitTriggers[j].baseUponPosition == Battle.Enum.GameObjectBasedUpon.Self)
                            {
                                rootTrans = battleStageObject.m_transform;
                            }
                            hitTriggerPosition += rootTrans.rotation * hit.hitTriggers[j].castingOffSet;
                        }
                        else
                        {
                            hitTriggerPosition += hit.hitTriggers[j].castingOffSet;
                        }

                        //底层模型旋转角度
                        Quaternion hitTriggerRotation = Quaternion.identity;
                        // For spaces other than Self and Root, the rotation stays identity and the
                        // configured rotation is not used.
                        if (hit.hitTriggers[j].rotationSpace == Battle.Enum.Space.Self)
                        {
                            hitTriggerRotation = basedUpon.rotation * hit.hitTriggers[j].rotation;
                        }
                        else if (hit.hitTriggers[j].rotationSpace == Battle.Enum.Space.Root)
                        {
                            Transform rootTrans = null;
                            if (hit.hitTriggers[j].baseUponRotation == Battle.Enum.GameObjectBasedUpon.Target && target)
                            {
                                rootTrans = target;
                            }
                            else if (hit.hitTriggers[j].baseUponRotation == Battle.Enum.GameObjectBasedUpon.Self)
                            {
                                rootTrans = battleStageObject.m_transform;
                            }
                            hitTriggerRotation = rootTrans.rotation * hit.hitTriggers[j].rotation;
                        }

                        //添加底层的模型作为自己的父类
                        if (hit.hitTriggers[j].parent == Battle.Enum.Space.Self)
                        {
                            // Root parenting picks the target or this object by basedUpon; other
                            // parent values leave the parent as it was.
                            hitObj.transform.SetParent(basedUpon);
                        }
                        else if (hit.hitTriggers[j].parent == Battle.Enum.Space.Root)
                        {
                            if (hit.hitTriggers[j].basedUpon == Battle.Enum.GameObjectBasedUpon.Target && target)
                            {
                                hitObj.transform.SetParent(target);
                            }
                            else if(hit.hitTriggers[j].basedUpon == Battle.Enum.GameObjectBasedUpon.Self)
                            {
                                hitObj.transform.SetParent(battleStageObject.m_transform);
                            }
                        }

                        // Position and rotation are set in world space after parenting, so the
                        // trigger lands on the computed pose whatever its parent is.
                        hitObj.transform.position = hitTriggerPosition;
                        hitObj.transform.rotation = hitTriggerRotation;

                        //逻辑层执行碰撞
                        HitTriggerController hitTrigger = hitObj.GetComponent<HitTriggerController>();
                        if (!hitTrigger)
                        {
                            // Guarantees a controller even when a handler or prefab supplied an
                            // object without one.
                            hitTrigger = hitObj.AddComponent<HitTriggerController>();
                        }
                        //传入参数
                        if (!currentData.hitTriggerControllerDict.ContainsKey(hit))
                        {
                            // The list is created by the first trigger of a hit and then gathers
                            // all its triggers.
                            currentData.hitTriggerControllerDict[hit] = new List<HitTriggerController>();
                        }
                        currentData.hitTriggerControllerDict[hit].Add(hitTrigger);
                        hitTrigger.LockTarget = hitTargets;
                        hitTrigger.hitTriggerInfo = hit.hitTriggers[j];
                        hitTrigger.owner = iHit;
                        hitTrigger.hit = hit;
                        // Triggers start inactive and are switched on only inside the hit's
                        // window.
                        hitObj.SetActive(false);
                    }
                }
                // With a window of 0.3 to 0.5, triggers are activated at 0.35 and CheckHit runs
                // every frame until time reaches 0.5. A disabled hit never re-enters the window.
                if (!hit.disabled  && normalizedTime >= hit.activeTimeBegin && normalizedTime < hit.activeTimeEnd)
                {
                    //激活为真
                    if (currentData.hitTriggerControllerDict.ContainsKey(hit))
                    {
                        for(int hitTriggerControllerShow = 0; hitTriggerControllerShow < currentData.hitTriggerControllerDict[hit].Count; hitTriggerControllerShow++)
                        {
                            if (!currentData.hitTriggerControllerDict[hit][hitTriggerControllerShow].gameObject.activeSelf)
                            {
                                currentData.hitTriggerControllerDict[hit][hitTriggerControllerShow].gameObject.SetActive(true);
                            }
                            // CheckHit receives the whole working data, not only this hit.
                            currentData.hitTriggerControllerDict[hit][hitTriggerControllerShow].CheckHit(currentData);
                        }
                    }
                    
                }
                else
                {
                    if (!hit.doEnd && normalizedTime >= hit.activeTimeEnd)
                    {
                        // doEnd makes this cleanup happen once, and disabled keeps the window
                        // check from reactivating the hit if time later falls back inside it.
                        hit.doEnd = true;
                        hit.disabled = true;
                        if (currentData.hitTriggerControllerDict.ContainsKey(hit))
                        {
                            // The paired decrement and increment leave the index at 0, so each
                            // pass handles the first element and removes it until the list is
                            // empty. Only inactive trigger objects are destroyed; active ones are
                            // just removed from the list.
                            for (int hitTriggerControllerDestory = 0; hitTriggerControllerDestory < currentData.hitTriggerControllerDict[hit].Count; hitTriggerControllerDestory--, hitTriggerControllerDestory++)
                            {
                                if(!currentData.hitTriggerControllerDict[hit][hitTriggerControllerDestory].gameObject.activeSelf)
                                {
                                    Object.Destroy(currentData.hitTriggerControllerDict[hit][hitTriggerControllerDestory].gameObject);
                                }
                                currentData.hitTriggerControllerDict[hit].RemoveAt(hitTriggerControllerDestory);
                            }

                            currentData.hitTriggerControllerDict.Remove(hit);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Entries are tried in order and the first whose condition holds wins.
        /// conditionCastingTime takes precedence over conditionHit, and an entry with neither flag
        /// casts at once. For example, castingTime 0.4 waits until time reaches 0.4, then
        /// crossfades over 0.01 seconds.
        /// </summary>
        private void LinkAnimation(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            float normalizedTime = StateInfoLength(animator, stateInfo);
            
            for (int i = 0; i < currentData.linkAnimations.Length; i++)
            {
                LinkAnimation linkAnimation = currentData.linkAnimations[i];
                bool casting = true;
                if (linkAnimation.conditionCastingTime)
                {
                    if (normalizedTime < linkAnimation.castingTime)
                    {
                        casting = false;
                    }
                }
                else if (linkAnimation.conditionHit)
                {
                    if (!currentData.isHit)
                    {
                        casting = false;
                    }
                }

                if (casting)
                {
                    animator.CrossFadeInFixedTime(linkAnimation.stateName, 0.01f);
                    currentData.linkAnimationCasted = true;
                    break;
                }
            }
        }

        /// <summary>
        /// Marks every hit as ended and clears its triggers the same way as the window-end cleanup.
        /// currentData is then set to null, so the null check in OnStateUpdate skips later work.
        /// </summary>
        public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
		{
            base.OnStateExit(animator, stateInfo, layerIndex);
			if(currentData != null)
			{
                for (int i = 0; i < currentData.hits.Length; i++)
                {
                    currentData.hits[i].doEnd = true;
                    if (currentData.hitTriggerControllerDict.ContainsKey(currentData.hits[i]))
                    {
                        for (int j = 0; j < currentData.hitTriggerControllerDict[currentData.hits[i]].Count; j--,j++)
                        {
                            if (!currentData.hitTriggerControllerDict[currentData.hits[i]][j].gameObject.activeSelf)
                            {
                                Object.Destroy(currentData.hitTriggerControllerDict[currentData.hits[i]][j].gameObject);
                            }
                            currentData.hitTriggerControllerDict[currentData.hits[i]].RemoveAt(j);
                        }

                        currentData.hitTriggerControllerDict.Remove(currentData.hits[i]);
                    }
                }

                currentData = null;
			}
		}
	}
}
