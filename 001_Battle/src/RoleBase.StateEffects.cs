/*
 * Turns animator state timing into spawned battle objects for a role: particle effects,
 * projectiles and hit triggers. Each IS* test method reads a normalized state time from its
 * stateTest, walks the configured entries of stateTest.CurrentData, and fires an entry once its
 * threshold time is reached. Per-entry flags (casted, firstCast, makeTrigger, doEnd) stop later
 * calls from repeating that work. All three share one placement recipe: take the first live spawn
 * target when any base is Target, choose an anchor on the caster or target (optionally a marked
 * body part), add a position offset in self, root or world space, build a rotation, then
 * optionally make the object follow an anchor at its current offset. Spawned objects are sized
 * from the absolute lossy scale of the caster, so a mirrored caster never produces a negative
 * scale. Hit triggers are built inactive, switched on and checked only inside their active time
 * window, and torn down once that window ends.
 */
using System.Collections.Generic;
using UnityEngine;
using Battle;
using Battle.Effect;
using Battle.Enum;
using Battle.SMBehaviour.Common;
using M;
using M.Effect;
using Space = Battle.Enum.Space;

public partial class RoleBase : BattleStageObject, IAIRole, IUIRole, Battle.IOnTriggerTest
{
    #region ISTestParticleEffect()

    /// <summary>
    /// Called with the current animator state. It fires every particle-effect entry whose
    /// castingTime has been reached and that has not fired yet. Entries persist in
    /// stateTest.CurrentData across calls, so the casted flag is what limits each entry to a single
    /// spawn. Always returns true.
    /// </summary>
    public override bool ISTestParticleEffect(Animator animator, AnimatorStateInfo stateInfo, int layerIndex,
        StateTestParticleEffect stateTest)
    {
        // This value is only compared with castingTime thresholds. With castingTime 0.4, for
        // example, an entry fires on the first call where this is 0.4 or more, even if the state
        // jumped past 0.4 between calls.
        var normalizedTime = stateTest.StateInfoLength(animator, stateInfo);
        for (var i = 0; i < stateTest.CurrentData.data.Length; i++)
        {
            var particleEffect = stateTest.CurrentData.data[i];
            // Null slots in data are skipped rather than ending the loop.
            if (particleEffect == null)
                continue;
            if (particleEffect.casted)
                continue;
            // An entry whose prefab has no data never fires and is never marked casted, so it is
            // checked again on every call.
            if (particleEffect.particleEffect.prefabVo.hasData && normalizedTime >= particleEffect.castingTime)
            {
                // Marked before any spawning work, so the entry is not retried on the next call
                // whatever happens below.
                particleEffect.casted = true;
                Transform transform = null;
                Transform spawnTarget = null;
                Vector3 effectPos;
                Quaternion effectRotation;
                // Spawn targets are looked up only if the placement, the position base or the
                // rotation base refers to a target. The first non-null entry with a live transform
                // wins, and the rest are ignored.
                if (particleEffect.particleEffect.basedUpon == GameObjectBasedUpon.Target ||
                    particleEffect.particleEffect.baseUponPosition == GameObjectBasedUpon.Target ||
                    particleEffect.particleEffect.baseUponRotation == GameObjectBasedUpon.Target)
                {
                    var targetList = stateTest.IHit.GetSpawnTargets(particleEffect.particleEffect.spawnEffectTargetType);
                    if (targetList.Length > 0)
                    {
                        for (int j = 0; j < targetList.Length; j++)
                        {
                            if (targetList[j] != null && targetList[j].m_transform)
                            {
                                spawnTarget = targetList[j].m_transform;
                                break;
                            }
                        }
                    }
                }

                // A Target-based entry with no usable target also lands in this branch, so it is
                // anchored to the caster instead.
                if (particleEffect.particleEffect.basedUpon == GameObjectBasedUpon.Root ||
                    spawnTarget == null)
                {

                    // customBodyPart names a FindGameObjectMark searched under the caster's
                    // object. An empty name and a failed search both anchor to the caster's root
                    // transform.
                    if (string.IsNullOrEmpty(particleEffect.particleEffect.customBodyPart))
                    {
                        transform = stateTest.BattleStageObject.m_transform;
                    }
                    else 
                    {
                        FindGameObjectMark customBodyPart =
                            stateTest.BattleStageObject.SearchComponent<FindGameObjectMark>(
                                stateTest.BattleStageObject.m_gameObject,
                                particleEffect.particleEffect.customBodyPart);
                        if (!customBodyPart)
                        {
                            transform = stateTest.BattleStageObject.m_transform;
                        }
                        else 
                        {
                            transform = customBodyPart.transform;
                        }
                    }
                }
                else if (particleEffect.particleEffect.basedUpon == GameObjectBasedUpon.Target) 
                {
	                // spawnTarget is non-null here, because a null target was caught by the branch
	                // above. A body part missing on the target falls back to the target's own
	                // transform.
	                if (string.IsNullOrEmpty(particleEffect.particleEffect.customBodyPart))
	                {
		                transform = spawnTarget;
	                }
	                else 
	                {
		                var customBodyPart =
			                stateTest.BattleStageObject.SearchComponent<FindGameObjectMark>(
				                spawnTarget.gameObject, particleEffect.particleEffect.customBodyPart);
		                if (!customBodyPart)
		                {
			                transform = spawnTarget;
		                }
		                else
		                {
			                transform = customBodyPart.transform;
		                }
	                }
                }

                // Position starts at the anchor, and the offset is then added in one of three
                // spaces.
                effectPos = transform.position;
                if (particleEffect.particleEffect.positionOffSetSpace == Space.Self)
                {
                    // Self space runs the offset through the anchor's TransformVector, so rotation
                    // and scale both apply. For example, offset (1,0,0) on an anchor with x scale
                    // -1 moves the effect 1 unit toward world -x.
                    effectPos += transform.TransformVector(particleEffect.particleEffect.positionOffSet);
                }
                else if (particleEffect.particleEffect.positionOffSetSpace == Space.Root)
                {
                    // A Target position base with no target falls back to the caster, as the
                    // placement above does.
                    Transform baseLine = null;
                    if (particleEffect.particleEffect.baseUponPosition == GameObjectBasedUpon.Target && spawnTarget != null)
                    {
                        baseLine = spawnTarget;
                    }
                    else
                    {
                        baseLine = stateTest.BattleStageObject.m_transform;
                    }
                    effectPos += baseLine.TransformVector(particleEffect.particleEffect.positionOffSet);
                }
                else
                {
                    // Any other space adds the offset as a plain world vector, unaffected by
                    // facing or mirroring.
                    effectPos += particleEffect.particleEffect.positionOffSet;
                }

                // Rotation stays identity, and effectRotationTransform stays null, when
                // rotationSpace is neither Self nor Root. The Process2dEffectRotation call below
                // is then skipped.
                effectRotation = Quaternion.identity;
                Transform effectRotationTransform = null;
                if (particleEffect.particleEffect.rotationSpace == Space.Self)
                {
                    // The configured rotation is multiplied after the anchor's rotation, so it
                    // acts as a rotation local to the anchor.
                    effectRotation = transform.rotation * particleEffect.particleEffect.rotation;
                    effectRotationTransform = transform;
                }
                else if (particleEffect.particleEffect.rotationSpace == Space.Root)
                {
                    // Same fallback for rotation as for position.
                    Transform baseLine = null;
                    if (particleEffect.particleEffect.baseUponRotation == GameObjectBasedUpon.Target && spawnTarget != null)
                    {
                        baseLine = spawnTarget;
                    }
                    else
                    {
                        baseLine = stateTest.BattleStageObject.m_transform;
                    }
                    effectRotation = baseLine.rotation * particleEffect.particleEffect.rotation;
                    effectRotationTransform = baseLine;
                }

                GameObject createObject = null;
                // The prefab's pool is registered before Create2dEffect requests an instance by
                // prefab id.
                EffectManager.I.RegisterAssetPool(particleEffect.particleEffect.prefabVo);
                EffectController newEffect = EffManagers.Create2dEffect(stateTest.CurrentData.GetHashCode().ToString(),
                    particleEffect.particleEffect.prefabVo.id, null, effectPos, effectRotation, true);
                // The absolute lossy scale keeps a mirrored caster from flipping the particles. A
                // caster at (-1.5, 1.5, 1) gives (1.5, 1.5, 1), and the y component is passed as
                // the single scalar size.
                var tLossyScale = m_transform.lossyScale;
                tLossyScale.x = Mathf.Abs(tLossyScale.x);
                tLossyScale.y = Mathf.Abs(tLossyScale.y);
                tLossyScale.z = Mathf.Abs(tLossyScale.z);
                Vector3 effectScale = tLossyScale;
                newEffect.SetParticleScale(effectScale, effectScale.y);
                // 处理预制体主节点的原始旋转
                if (effectRotationTransform != null)
                {
                    EffManagers.Process2dEffectRotation(newEffect.m_Transform, effectRotationTransform);
                }
                // 处理Y轴镜像
                FixedMirrorManager.I.CheckFixedOwnerEffect(gameObject, newEffect.gameObject);

                // With a duration of zero or less, no lifetime is set here.
                if (particleEffect.particleEffect.duration > 0)
                {
                    newEffect.SetLifeTime(particleEffect.particleEffect.duration);
                }

                createObject = newEffect.gameObject;
                // Registers the effect under curstatusId, so ISTestProjectile can later find it
                // through GetParticleEff using the same status id and a destroyInEffId.
                if (stateTest.destroyProjectile)
                {
                    EffectManager.I.RoleChangeState(curstatusId, createObject);
                }
                // Only entries with a window (endTime after castingTime) are recorded for later
                // handling. info.castingTime stores the time the entry actually fired, for example
                // 0.42 for an entry configured at 0.4, not the configured value.
                if (particleEffect.endTime > particleEffect.castingTime)
                {
                    SMBCreatePrefabResoultInfo info = new SMBCreatePrefabResoultInfo();
                    info.gameobject = createObject;
                    info.castingTime = normalizedTime;
                    info.endTime = particleEffect.endTime;
                    stateTest.CurrentData.effectResoultInfo.Add(info);
                }

                // Includes inactive children and the root itself. Each of these transforms takes
                // the configured layer unless it carries a CustomLayerSet.
                Transform[] childrens = createObject.GetComponentsInChildren<Transform>(true);
                foreach (var ch in childrens)
                {
                    if (ch.GetComponent<CustomLayerSet>() == null)
                    {
                        ch.gameObject.layer = (int)particleEffect.particleEffect.Lyaer;
                    }
                }

                //特效锁定
                if (particleEffect.particleEffect.parent == Space.Self)
                {
                    // The offset is captured now and passed to SetTarget, so the effect keeps its
                    // present displacement from the anchor it follows.
                    var offset = newEffect.m_Transform.position - transform.position;
                    newEffect.SetTarget(transform, offset);
                }
                else if (particleEffect.particleEffect.parent == Space.Root)
                {
                    // Root parenting follows the caster's root or the spawn target, matching
                    // basedUpon. A Target base with no target found leaves the effect unattached.
                    if (particleEffect.particleEffect.basedUpon == GameObjectBasedUpon.Root)
                    {
                        var offset = newEffect.m_Transform.position - stateTest.BattleStageObject.m_transform.position;
                        newEffect.SetTarget(stateTest.BattleStageObject.m_transform, offset);
                    }
                    else if (particleEffect.particleEffect.basedUpon == GameObjectBasedUpon.Target && spawnTarget != null)
                    {
                        var offset = newEffect.m_Transform.position - spawnTarget.position;
                        newEffect.SetTarget(spawnTarget, offset);
                    }
                }
                // A PredictEffect on the spawned object receives the owner, animator, layer, state
                // hash, timing window and particle info of this entry. All of these are assigned
                // before Enter is called.
                PredictEffect predictEffect = newEffect.GetComponent<PredictEffect>();
                if (predictEffect != null)
                {
                    predictEffect.owner = this;
                    predictEffect.animator = animator;
                    predictEffect.layerIndex = layerIndex;
                    predictEffect.stateNameHash = stateInfo.fullPathHash;
                    predictEffect.castingTime = particleEffect.castingTime;
                    predictEffect.endTime = particleEffect.endTime;
                    predictEffect.particleInfo = particleEffect.particleEffect;
                    predictEffect.Enter();
                }
            }
        }
        return true;
    }

    /// <summary>
    /// Spawns the effect's prefab under this role's transform with no placement logic, applies the
    /// mirror check, and returns the object through create. Always returns true.
    /// </summary>
    public override bool ISCreateEffect(StateParticleEffect effect, out GameObject create)
    {
	    EffectManager.I.RegisterAssetPool(effect.particleEffect.prefabVo);
	    create = EffManagers.Create2dEffect(effect.particleEffect.prefabVo.id, m_transform, true).gameObject;
	    FixedMirrorManager.I.CheckFixedOwnerEffect(gameObject, create);
	    return true;
    }

    /// <summary>
    /// Fires projectiles at each configured castingTimes threshold. One projectile entry may fire
    /// several times within one state, and this is tracked per index in the casted array.
    /// </summary>
    public override bool ISTestProjectile(Animator animator, AnimatorStateInfo stateInfo, int layerIndex,
        StateTestProjectile stateTest)
    {
        var normalizedTime = stateTest.StateInfoLength(animator, stateInfo);
        foreach (var projectile in stateTest.CurrentData.data)
        {
            // The first time an entry is seen, one casted flag is allocated per casting time and
            // casting is turned on. firstCast keeps this setup from resetting progress on later
            // calls.
            if (!projectile.firstCast)
            {
                projectile.firstCast = true;
                projectile.casting = true;
                projectile.casted = new bool[projectile.castingTimes.Length];
            }

            // casting turns false once the last index fires, after which the entry is skipped. An
            // entry whose prefab has no data never fires.
            if (projectile.casting && projectile.projectilePrefabVo.hasData)
            {
                for (int i = 0; i < projectile.castingTimes.Length; i++)
                {
                    // Several thresholds passed within one call all fire in that same call. For
                    // example, castingTimes {0.2, 0.3} and a jump to 0.35 spawn two projectiles.
                    if (!projectile.casted[i] && normalizedTime >= projectile.castingTimes[i])
                    {
                        projectile.casted[i] = true;
                        // Casting ends when the entry at the last index fires. With ascending
                        // castingTimes, that happens after all the others have fired.
                        if (i >= projectile.casted.Length - 1)
                        {
                            projectile.casting = false;
                        }

                        bool needRayCast = false;
                        Transform transform = null;
                        Transform spawnTarget = null;
                        // targets is kept and later given to the controller as targetsIHit, so it
                        // is queried even when no base uses a target.
                        IHit[] targets = new IHit[0];
                        //目标检索逻辑(重构)
                        //投射物自身获取目标信息为空时使用配置表动画状态机获取目标类型
                        if ((projectile.spawnProjectileTargetType & GetTargetType.LockTarget) != 0 || (projectile.getTargetType & GetTargetType.LockTarget) != 0)
                        {
	                        targets = stateTest.IHit.GetSpawnTargets(GetTargetType.LockTarget);
                        }
                        else
                        {
	                        targets = stateTest.IHit.GetSpawnTargets(projectile.spawnProjectileTargetType);
                        }
                        if (projectile.basedUpon == GameObjectBasedUpon.Target ||
                            projectile.baseUponPosition == GameObjectBasedUpon.Target ||
                            projectile.baseUponRotation == GameObjectBasedUpon.Target)
                        {
                            var targetList = targets;
                            // needRayCast starts true and is cleared only if a live target is
                            // found. Further down, it also marks that spawnTarget is the temporary
                            // ray-cast marker.
                            needRayCast = true;
                            if (targetList.Length > 0)
                            {
                                for (int j = 0; j < targetList.Length; j++)
                                {
	                                if (targetList[j] != null && targetList[j].m_transform)
                                    {
                                        spawnTarget = targetList[j].m_transform;
                                        needRayCast = false;
                                        break;
                                    }
                                }
                            }

                            if (needRayCast)
                            {
                                // With no live target, a temporary object is placed ahead of the
                                // caster at ground height to serve as the target anchor.
                                var tObj = new GameObject("tObj");
                                // 锁定目标失效时从根节点射线判断角特敌方位运算生成表用目标节点
                                var st = new Vector2(stateTest.BattleStageObject.m_transform.position.x,
                                    stateTest.BattleStageObject.m_transform.position.y);
                                // The ray starts 2 units above the caster's 2D position. Only the
                                // y of the returned hit point is used, as the ground height.
                                RaycastHit2D hit = RayCastHitGroundInfo(st + Vector2.up * 2);
                                spawnTarget = tObj.transform;
                                spawnTarget.rotation = stateTest.BattleStageObject.m_transform.rotation;
                                spawnTarget.localScale = stateTest.BattleStageObject.m_transform.lossyScale;
                                // The marker copies the caster's rotation and lossy scale, so its
                                // local right points the way the caster faces. Example: a caster
                                // at x 3 with x scale -1 and curAtk.distance 2 gives x 1. A
                                // distance of 8 would be clamped to 5.
                                Vector3 offset = spawnTarget.TransformVector(Vector3.right) *
                                                 Mathf.Clamp(curAtk.distance, 0, 5);
                                spawnTarget.position = new Vector3(st.x + offset.x, hit.point.y,
                                    spawnTarget.position.z);
                                // Unity's Destroy takes effect at the end of the frame, so the
                                // marker's position and rotation stay readable for the rest of
                                // this call.
                                Destroy(tObj);
                            }
                        }

                        // A Root base anchors on the caster or on a marked body part. Unlike the
                        // particle path, a Target base with no target does not fall back to Root
                        // here; it uses the ray-cast marker.
                        if (projectile.basedUpon == GameObjectBasedUpon.Root)
                        {
                            if (string.IsNullOrEmpty(projectile.customBodyPart))
                            {
                                transform = stateTest.BattleStageObject.m_transform;
                            }
                            else
                            {
                                FindGameObjectMark customBodyPart =
                                    stateTest.BattleStageObject.SearchComponent<FindGameObjectMark>(
                                        stateTest.BattleStageObject.m_gameObject,
                                        projectile.customBodyPart);
                                if (!customBodyPart)
                                {
                                    transform = stateTest.BattleStageObject.m_transform;
                                }
                                else
                                {
                                    transform = customBodyPart.transform;
                                }
                            }
                        }
                        else if (projectile.basedUpon == GameObjectBasedUpon.Target)
                        {
                            if (needRayCast && spawnTarget != null)
                            {
                                transform = spawnTarget;
                            }

                            // An empty customBodyPart anchors directly on spawnTarget, which may
                            // be the marker. A named part is searched under spawnTarget's object,
                            // and spawnTarget is used when the part is absent.
                            if (string.IsNullOrEmpty(projectile.customBodyPart))
                            {
                                transform = spawnTarget;
                            }
                            else
                            {
                                FindGameObjectMark customBodyPart =
                                    stateTest.BattleStageObject.SearchComponent<FindGameObjectMark>(
                                        spawnTarget.gameObject,
                                        projectile.customBodyPart);
                                if (!customBodyPart)
                                {
                                    transform = spawnTarget;
                                }
                                else
                                {
                                    transform = customBodyPart.transform;
                                }
                            }
                        }

                        // z is zeroed before the offset, so projectiles start on the z = 0 plane,
                        // although the offset can still add z.
                        Vector3 effectPos = transform.position;
                        effectPos.z = 0;
                        if (projectile.positionOffSetSpace == Space.Self)
                        {
                            effectPos += transform.TransformVector(projectile.positionOffSet);
                        }
                        else if (projectile.positionOffSetSpace == Space.Root)
                        {
                            Transform baseLine = null;
                            // Unlike the particle path, Root space here takes spawnTarget whenever
                            // baseUponPosition is Target. After the search above, that is either a
                            // live target or the marker.
                            if (projectile.baseUponPosition == GameObjectBasedUpon.Target)
                            {
                                baseLine = spawnTarget;
                            }
                            else if (projectile.baseUponPosition == GameObjectBasedUpon.Root)
                            {
                                baseLine = stateTest.BattleStageObject.m_transform;
                            }

                            effectPos += baseLine.TransformVector(projectile.positionOffSet);
                        }
                        else
                        {
                            effectPos += projectile.positionOffSet;
                        }

                        Quaternion effectRotation = Quaternion.identity;
                        Transform effectRotationTransform = null;
                        IHit lockRoleObj = null;

                        // The locked role used for look-at and homing comes from this role's own
                        // GetSpawnTargets, not from stateTest.IHit. It is the first entry with a
                        // live transform.
                        if (projectile.lookAtTarget || projectile.moveToTarget || projectile.moveToPosition)
                        {
	                        IHit[] roleTargets = GetSpawnTargets(GetTargetType.LockTarget);
	                        //找目标
	                        for (int j = 0; j < roleTargets.Length; j++)
	                        {
		                        if (roleTargets[j].m_transform)
		                        {
			                        lockRoleObj = roleTargets[j];
			                        break;
		                        }
	                        }
                        }

                        // Look-at rotates the anchor's local right onto the direction to the
                        // target centre, with z flattened. Example: effectPos (0,0,0), target
                        // centre (3,4,0) and a right vector along world +x give about 53 degrees
                        // around z.
                        if (projectile.lookAtTarget && lockRoleObj != null)
                        {
	                        Vector3 targetCenter = lockRoleObj.ActorCenter;
	                        targetCenter.z = effectPos.z;
	                        Vector3 moveDirection = targetCenter - effectPos;
	                        effectRotation = Quaternion.FromToRotation(transform.TransformVector(Vector3.right),
		                        moveDirection);
	                        effectRotationTransform = transform;
                        }

                        //lookat 无效
                        if (!projectile.lookAtTarget || lockRoleObj == null)
                        {
	                        // Without look-at, or when no locked role was found, rotation falls
	                        // back to the configured rotation in Self or Root space. Any other
	                        // space keeps identity.
	                        if (projectile.rotationSpace == Space.Self)
	                        {
		                        effectRotation = transform.rotation * projectile.rotation;
		                        effectRotationTransform = transform;
	                        }
	                        else if (projectile.rotationSpace == Space.Root)
	                        {
		                        Transform baseLine = null;
		                        if (projectile.baseUponRotation == GameObjectBasedUpon.Target)
		                        {
			                        baseLine = spawnTarget;
		                        }
		                        else if (projectile.baseUponRotation == GameObjectBasedUpon.Root)
		                        {
			                        baseLine = stateTest.BattleStageObject.m_transform;
		                        }

		                        effectRotation = baseLine.rotation * projectile.rotation;
		                        effectRotationTransform = baseLine;
	                        }
                        }

                        GameObject createObject = null;
                        //生成子弹
                        EffectManager.I.RegisterAssetPool(projectile.projectilePrefabVo);
                        //根据destroyInEffId配置判断投射物挂载预制体是播放子弹的特效池还是IShouldCanDestroy的animator内配的消失特效的特效池
                        Transform parentTranform;
                        // A destroyInEffId of -1 parents the projectile under EffectManager's own
                        // transform. Any other id parents it under the effect registered for
                        // curstatusId in ISTestParticleEffect. If none is found, an error is
                        // logged and EffectManager's transform is used.
                        if (projectile.destroyInEffId != -1)
                        {
	                        GameObject go = EffectManager.I.GetParticleEff(curstatusId, projectile.destroyInEffId);
	                        if (go != null)
	                        {
		                        parentTranform = go.transform;
	                        }
	                        else
	                        {
		                        parentTranform = EffectManager.I.m_Transform;
		                        Debug.LogError("animator中有配置destroyInEffId但特效没有配置destroyProjectile");
	                        }
                        }
                        else
                        {
	                        parentTranform = EffectManager.I.m_Transform;
                        }
                        createObject = EffectManager.I.Create(projectile.projectilePrefabVo.id, parentTranform, effectPos,
	                        effectRotation, 1f, true);
                        EffectController newEffect = createObject.GetComponent<EffectController>();

                        // 处理预制体主节点的原始旋转
                        if (effectRotationTransform != null)
                        {
	                        EffManagers.Process2dEffectRotation(newEffect.m_Transform, effectRotationTransform);
                        }
                        // 处理Y轴镜像
                        FixedMirrorManager.I.CheckFixedOwnerEffect(gameObject, createObject);
                        
                        newEffect.UseLimit = false;
                        var tLossyScale = m_transform.lossyScale;
                        tLossyScale.x = Mathf.Abs(tLossyScale.x);
                        tLossyScale.y = Mathf.Abs(tLossyScale.y);
                        tLossyScale.z = Mathf.Abs(tLossyScale.z);
                        Vector3 effectScale = tLossyScale;
                        newEffect.SetParticleScale(effectScale, effectScale.y);

                        // When both distance and duration are -1, the skill table entry for this
                        // state name supplies its distance if that is non-zero. The value is
                        // written into the shared projectile data, so later casts reuse it.
                        if (projectile.distance == -1 && projectile.duration == -1)
                        {
                            if (Data.skills.ContainsKey(stateTest.stateName) && Data.skills[stateTest.stateName].bs.distance != 0)
                            {
                                projectile.distance = Data.skills[stateTest.stateName].bs.distance;
                            }
                        }
                        // Lifetime is distance divided by speed when both are positive; distance
                        // 10 at speed (5, 0) gives 2. Otherwise a positive duration is used. With
                        // neither, no lifetime is set here.
                        if (projectile.distance > 0 && projectile.speed.magnitude > 0)
                        {
                            newEffect.SetLifeTime(projectile.distance / projectile.speed.magnitude);
                        }
                        else if (projectile.duration > 0)
                        {
                            newEffect.SetLifeTime(projectile.duration);
                        }

                        //锁定
                        if (projectile.parent == Space.Self)
                        {
                            var offset = newEffect.m_Transform.position - transform.position;
                            // Attaching is skipped when the anchor is the ray-cast marker, which
                            // is destroyed at the end of the frame. A real target or body part is
                            // followed at the current offset.
                            if (!needRayCast || spawnTarget == null || spawnTarget != transform)
                            {
                                newEffect.SetTarget(transform, offset);
                            }
                        }
                        else if (projectile.parent == Space.Root)
                        {
                            // A Target base follows spawnTarget under the same marker rule, and a
                            // Root base follows the caster's root.
                            if (projectile.basedUpon == GameObjectBasedUpon.Target)
                            {
                                if (!needRayCast || spawnTarget == null || spawnTarget != transform)
                                {
                                    var offset = newEffect.m_Transform.position - spawnTarget.position;
                                    newEffect.SetTarget(spawnTarget, offset);
                                }
                            }
                            else if (projectile.basedUpon == GameObjectBasedUpon.Root)
                            {
                                var offset = newEffect.m_Transform.position -
                                             stateTest.BattleStageObject.m_transform.position;
                                newEffect.SetTarget(stateTest.BattleStageObject.m_transform, offset);
                            }
                        }

                        // A ProjectileController is added when the prefab has none, so every
                        // spawned projectile ends up with one.
                        ProjectileController controller = createObject.GetComponent<ProjectileController>();
                        if (!controller)
                        {
                            controller = createObject.AddComponent<ProjectileController>();
                        }

                        // Missing hit sound keys are filled from the state's master audio key, and
                        // only when overrideHitEffects is set. The change stays in the projectile
                        // data, so keys filled once are kept for later casts.
                        if (stateTest.CurrentData.masterAudioKey != null && projectile.overrideHitEffects &&
                            projectile.hitEffects != null)
                        {
                            for (int j = 0; j < projectile.hitEffects.Length; ++j)
                            {
                                if (string.IsNullOrEmpty(projectile.hitEffects[j].hitSoundKey))
                                {
                                    projectile.hitEffects[j].hitSoundKey = stateTest.CurrentData.masterAudioKey.key;
                                }
                            }
                        }

                        if (string.IsNullOrEmpty(projectile.id))
                        {
                            // A projectile without an id takes the state test's Id. The value is
                            // stored in the shared data and reused on later casts.
                            projectile.id = stateTest.Id;
                        }

                        // Homing with no locked role turns off both moveToTarget and
                        // moveToPosition in the shared data. Later casts of this entry then fly
                        // without homing even if a target appears.
                        if (projectile.moveToTarget)
                        {
                            if (lockRoleObj != null)
                            {
                                controller.moveToTarget = lockRoleObj;
                                controller.moveToPosition = lockRoleObj.ActorCenter;
                            }
                            else
                            {
                                projectile.moveToPosition = false;
                                projectile.moveToTarget = false;
                            }
                        }

                        if (projectile.moveToPosition)
                        {
                            // moveToPosition takes the locked role's centre as it is at spawn
                            // time.
                            if (lockRoleObj != null)
                                controller.moveToPosition = lockRoleObj.ActorCenter;
                            else
                                projectile.moveToPosition = false;
                        }

                        // Chaos widens target types for projectiles in most states. Because &&
                        // binds tighter than ||, the state must either avoid the Attack prefix,
                        // Skill20 and Skill30, or be Attack_Shoot or Attack_Shoot1. So Skill10 and
                        // Attack_Shoot qualify, while Attack01 and Skill20 do not.
                        if (m_buffController.isChaos)
                        {
                            if (!stateTest.stateName.StartsWith("Attack") && stateTest.stateName != "Skill20" && stateTest.stateName != "Skill30" || 
                                (stateTest.stateName == "Attack_Shoot" || stateTest.stateName == "Attack_Shoot1"))
                            {
                                if ((projectile.getTargetType & GetTargetType.Friend) != 0 || (projectile.getTargetType & GetTargetType.Opponent) != 0)
                                {
                                    projectile.isChaos = true;
                                    projectile.getTargetType =
                                        projectile.getTargetType | GetTargetType.Friend | GetTargetType.Opponent;
                                    // ~(~t | Self) equals t & ~Self, so after Friend and Opponent
                                    // are added, the Self bit is cleared. An Opponent-only type
                                    // becomes Friend | Opponent without Self.
                                    projectile.getTargetType = ~(~projectile.getTargetType | GetTargetType.Self);
                                }
                            }
                        }

                        // Pull-in children, including inactive ones, are switched on and given
                        // this role and its LockTargets. Under chaos they also take the widened
                        // target type.
                        var pullinControllerArr = controller.GetComponentsInChildren<PullInController>(true);

                        for (int j = 0; j < pullinControllerArr.Length; ++j)
                        {
                            pullinControllerArr[j].gameObject.SetActive(true);
                            pullinControllerArr[j].owner = this;
                            pullinControllerArr[j].LockTarget = LockTargets;
                            if (projectile.isChaos)
                            {
                                pullinControllerArr[j].getTargetType = projectile.getTargetType;
                            }
                        }

                        // The controller keeps the shared entry as originalPData and a Clone as
                        // pData. InitializeData prepares the copy, and Initialize runs last, once
                        // owner, targets and the prepared copy are in place.
                        controller.originalPData = projectile;
                        controller.owner = stateTest.IHit;
                        controller.targetsIHit = targets;
                        controller.pData = projectile.Clone();
                        controller.pData.InitializeData();
                        controller.Initialize();
                    }
                }
            }
        }
        return true;
    }

    /// <summary>
    /// Builds hit-trigger objects and drives their active window. Each trigger is created once,
    /// inactive, and stored per hit in hitTriggerControllerDict. While the state time is inside the
    /// hit's window, the triggers are switched on and zero-duration ones are checked on every call.
    /// After the window they are removed. Always returns true.
    /// </summary>
    public override bool ISTestTestHit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex,
        StateTestHit stateTest)
    {
        var normalizedTime = stateTest.StateInfoLength(animator, stateInfo);
        for (var i = 0; i < stateTest.CurrentData.hits.Length; i++)
        {
            var hit = stateTest.CurrentData.hits[i];
            for (var hitTriggerIndex = 0; hitTriggerIndex < hit.hitTriggers.Length; hitTriggerIndex++)
            {
                // makeTrigger limits construction to one time per trigger, on the first call that
                // sees it, whatever the state time.
                if (hit.hitTriggers[hitTriggerIndex].makeTrigger)
                    continue;
                hit.hitTriggers[hitTriggerIndex].makeTrigger = true;
                Transform transform = null;
                Transform spawnTarget = null;
                var targets = new IHit[0];
                // Same lock-target override as for projectiles: a LockTarget bit on the trigger or
                // the hit queries only locked targets. The result is later stored as the
                // controller's LockTarget.
                if ((hit.hitTriggers[hitTriggerIndex].spawnTriggerTargetType & GetTargetType.LockTarget) != 0 || (hit.getTargetType & GetTargetType.LockTarget) != 0)
                {
                    targets = stateTest.IHit.GetSpawnTargets(GetTargetType.LockTarget);
                }
                else
                {
                    targets = stateTest.IHit.GetSpawnTargets(hit.hitTriggers[hitTriggerIndex].spawnTriggerTargetType);
                }
                
                if (hit.hitTriggers[hitTriggerIndex].basedUpon == GameObjectBasedUpon.Target ||
                    hit.hitTriggers[hitTriggerIndex].baseUponPosition == GameObjectBasedUpon.Target ||
                    hit.hitTriggers[hitTriggerIndex].baseUponRotation == GameObjectBasedUpon.Target)
                {
                    var targetList = targets;
                    if (targetList.Length > 0)
                    {
                        for (int j = 0; j < targetList.Length; j++)
                        {
                            if (targetList[j] != null && targetList[j].m_transform)
                            {
                                spawnTarget = targetList[j].m_transform;
                                break;
                            }
                        }
                    }
                }

                // With no target found, a Target-based trigger falls back to the caster anchor, as
                // in the particle path.
                if (hit.hitTriggers[hitTriggerIndex].basedUpon == GameObjectBasedUpon.Root ||
                    !spawnTarget)
                {
                    if (string.IsNullOrEmpty(hit.hitTriggers[hitTriggerIndex].customBodyPart))
                    {
                        transform = stateTest.BattleStageObject.m_transform;
                    }
                    else
                    {
                        FindGameObjectMark customBodyPart =
                            stateTest.BattleStageObject.SearchComponent<FindGameObjectMark>(
                                stateTest.BattleStageObject.m_gameObject,
                                hit.hitTriggers[hitTriggerIndex].customBodyPart);
                        if (!customBodyPart)
                        {
                            transform = stateTest.BattleStageObject.m_transform;
                        }
                        else
                        {
                            transform = customBodyPart.transform;
                        }
                    }
                }
                else if (hit.hitTriggers[hitTriggerIndex].basedUpon == GameObjectBasedUpon.Target)
                {
                    if (string.IsNullOrEmpty(hit.hitTriggers[hitTriggerIndex].customBodyPart))
                    {
                        transform = spawnTarget;
                    }
                    else
                    {
                        FindGameObjectMark customBodyPart =
                            stateTest.BattleStageObject.SearchComponent<FindGameObjectMark>(
                                spawnTarget.gameObject, hit.hitTriggers[hitTriggerIndex].customBodyPart);
                        if (!customBodyPart)
                        {
                            transform = spawnTarget;
                        }
                        else
                        {
                            transform = customBodyPart.transform;
                        }
                    }
                }

                Vector3 effectPos = transform.position;
                // castingOffSet uses the same three spaces as the particle offsets. In Root space,
                // a Target base with no target uses the caster.
                if (hit.hitTriggers[hitTriggerIndex].castingOffSetSpace == Space.Self)
                {
                    effectPos += transform.TransformVector(hit.hitTriggers[hitTriggerIndex].castingOffSet);
                }
                else if (hit.hitTriggers[hitTriggerIndex].castingOffSetSpace == Space.Root)
                {
                    Transform baseLine = null;
                    if (hit.hitTriggers[hitTriggerIndex].baseUponPosition == GameObjectBasedUpon.Target &&
                        spawnTarget)
                    {
                        baseLine = spawnTarget;
                    }
                    else
                    {
                        baseLine = stateTest.BattleStageObject.m_transform;
                    }

                    effectPos += baseLine.TransformVector(hit.hitTriggers[hitTriggerIndex].castingOffSet);
                }
                else
                {
                    effectPos += hit.hitTriggers[hitTriggerIndex].castingOffSet;
                }

                Quaternion effectRotation = Quaternion.identity;
                Transform effectRotationTransform = null;
                if (hit.hitTriggers[hitTriggerIndex].rotationSpace == Space.Self)
                {
                    effectRotation = transform.rotation * hit.hitTriggers[hitTriggerIndex].rotation;
                    effectRotationTransform = transform;
                }
                else if (hit.hitTriggers[hitTriggerIndex].rotationSpace == Space.Root)
                {
                    Transform baseLine = null;
                    if (hit.hitTriggers[hitTriggerIndex].baseUponRotation == GameObjectBasedUpon.Target
                        && spawnTarget)
                    {
                        baseLine = spawnTarget;
                    }
                    else
                    {
                        baseLine = stateTest.BattleStageObject.m_transform;
                    }

                    effectRotation = baseLine.rotation * hit.hitTriggers[hitTriggerIndex].rotation;
                    effectRotationTransform = baseLine;
                }

                GameObject createObject = null;

                // The trigger prefab is loaded from an asset bundle by ab and name. If it has no
                // data or the load returns null, a bare object with a HitTriggerController is
                // created instead. A loaded asset is always instantiated rather than used
                // directly.
                if (hit.hitTriggers[hitTriggerIndex].triggerPrefabVo.hasData)
                {
                    createObject = LoadManager.GetBundleAsset<GameObject>(
                        hit.hitTriggers[hitTriggerIndex].triggerPrefabVo.ab,
                        hit.hitTriggers[hitTriggerIndex].triggerPrefabVo.name);
                    if (createObject == null)
                    {
                        createObject = new GameObject("hitObj", typeof(HitTriggerController));
                    }
                    else
                    {
                        createObject = Instantiate(createObject);
                    }
                }
                else
                {
                    createObject = new GameObject("hitObj", typeof(HitTriggerController));
                }

                // A loaded prefab without a HitTriggerController gets one added, so controller is
                // always set.
                HitTriggerController controller = createObject.GetComponent<HitTriggerController>();
                if (!controller)
                {
                    controller = createObject.AddComponent<HitTriggerController>();
                }
                // Placement is applied to the controller's transform after creation, whereas
                // effects receive their position and rotation at creation.
                controller.m_Transform.position = effectPos;
                controller.m_Transform.rotation = effectRotation;

                // 处理预制体主节点的原始旋转
                if (effectRotationTransform != null)
                {
                    EffManagers.Process2dEffectRotation(controller.m_Transform, effectRotationTransform);
                }

                {
                    // The prefab's own localScale is multiplied by the caster's absolute lossy
                    // scale. A prefab at (2,1,1) under a caster at (-1.5,1.5,1) ends at (3,1.5,1).
                    Vector3 scale = controller.m_Transform.localScale;
                    scale.x *= Mathf.Abs(m_transform.lossyScale.x);
                    scale.y *= Mathf.Abs(m_transform.lossyScale.y);
                    scale.z *= Mathf.Abs(m_transform.lossyScale.z);
                    controller.m_Transform.localScale = scale;
                }

                // Following uses the current offset, as for effects. Root parenting with a Target
                // base and no target leaves the trigger unattached.
                if (hit.hitTriggers[hitTriggerIndex].parent == Space.Self)
                {
                    var offset = controller.m_Transform.position - transform.position;
                    controller.SetTarget(transform, offset);
                }
                else if (hit.hitTriggers[hitTriggerIndex].parent == Space.Root)
                {
                    if (hit.hitTriggers[hitTriggerIndex].basedUpon == GameObjectBasedUpon.Target && spawnTarget)
                    {
                        var offset = controller.m_Transform.position - spawnTarget.position;
                        controller.SetTarget(spawnTarget, offset);
                    }
                    else if (hit.hitTriggers[hitTriggerIndex].basedUpon == GameObjectBasedUpon.Root)
                    {
                        var offset = controller.m_Transform.position - stateTest.BattleStageObject.m_transform.position;
                        controller.SetTarget(stateTest.BattleStageObject.m_transform, offset);
                    }
                }

                // One list per hit collects the controllers from all of that hit's triggers.
                if (!stateTest.CurrentData.hitTriggerControllerDict.ContainsKey(hit))
                {
                    stateTest.CurrentData.hitTriggerControllerDict[hit] =
                        new List<HitTriggerController>();
                }

                stateTest.CurrentData.hitTriggerControllerDict[hit].Add(controller);
                controller.data = stateTest.CurrentData;
                controller.LockTarget = targets;
                controller.hitTriggerInfo = hit.hitTriggers[hitTriggerIndex];
                controller.owner = stateTest.IHit;
                controller.hit = hit;
                // Left inactive, so nothing fires before the window check below turns it on.
                createObject.SetActive(false);

                // Chaos and pull-in setup run only when a buff controller exists. The state-name
                // rule and the Self-clearing flag math are the same as in the projectile path.
                if (m_buffController != null)
                {
                    if (m_buffController.isChaos)
                    {
                        if ((hit.getTargetType & GetTargetType.Friend) != 0 || (hit.getTargetType & GetTargetType.Opponent) != 0)
                        {
                            if (!stateTest.stateName.StartsWith("Attack") 
                                && stateTest.stateName != "Skill20" && stateTest.stateName != "Skill30"
                                || (stateTest.stateName == "Attack_Shoot" || stateTest.stateName == "Attack_Shoot1"))
                            {
                                hit.isChaos = true;
                                hit.getTargetType = hit.getTargetType | GetTargetType.Friend | GetTargetType.Opponent;
                                hit.getTargetType = ~(~hit.getTargetType | GetTargetType.Self);
                            }
                        }
                    }

                    // Pull-in children take hit.getTargetType only when the controller itself
                    // reports isChaos.
                    var pullinControllerArr = controller.GetComponentsInChildren<PullInController>(true);
                    for (int j = 0; j < pullinControllerArr.Length; ++j)
                    {
                        pullinControllerArr[j].gameObject.SetActive(true);
                        pullinControllerArr[j].owner = this;
                        pullinControllerArr[j].LockTarget = LockTargets;
                        if (controller.isChaos)
                        {
                            pullinControllerArr[j].getTargetType = hit.getTargetType;
                        }
                    }
                }
            }

            // The active window is [activeTimeBegin, activeTimeEnd). With 0.2 and 0.5, a time of
            // 0.35 activates the triggers, while 0.5 goes to the end branch below. A disabled hit
            // skips activation.
            if (!hit.disabled && normalizedTime >= hit.activeTimeBegin && normalizedTime < hit.activeTimeEnd)
            {
                if (stateTest.CurrentData.hitTriggerControllerDict.ContainsKey(hit))
                {
                    for (int hitTriggerControllerIndex = 0;
                        hitTriggerControllerIndex <
                        stateTest.CurrentData.hitTriggerControllerDict[hit].Count;
                        hitTriggerControllerIndex++)
                    {
                        if (!stateTest.CurrentData.hitTriggerControllerDict[hit][hitTriggerControllerIndex]
                                .gameObject.activeSelf)
                        {
                            stateTest.CurrentData.hitTriggerControllerDict[hit][hitTriggerControllerIndex].gameObject
                                .SetActive(true);
                        }

                        // Triggers with a duration of 0 or less are checked on every call while
                        // inside the window. Others are only activated here.
                        if (stateTest.CurrentData.hitTriggerControllerDict[hit][hitTriggerControllerIndex]
                                .hitTriggerInfo.duration <= 0)
                        {
                            stateTest.CurrentData.hitTriggerControllerDict[hit][hitTriggerControllerIndex].CheckHit(
                                stateTest.CurrentData);
                        }
                    }
                }
            }
            else if (!hit.doEnd && normalizedTime >= hit.activeTimeEnd)
            {
                // doEnd makes this teardown run once per hit.
                hit.doEnd = true;
                bool isDisabled = true;
                if (stateTest.CurrentData.hitTriggerControllerDict.ContainsKey(hit))
                {
                    // The -- and ++ cancel out, so the index stays 0 and each pass handles and
                    // removes the first controller until the list is empty. Inactive controllers
                    // are destroyed; active ones are only dropped from the list.
                    for (int hitTriggerControllerIndex = 0;
                        hitTriggerControllerIndex <
                        stateTest.CurrentData.hitTriggerControllerDict[hit].Count;
                        hitTriggerControllerIndex--, hitTriggerControllerIndex++)
                    {
                        if (!stateTest.CurrentData.hitTriggerControllerDict[hit][hitTriggerControllerIndex].gameObject
                                .activeSelf)
                        {
                            Destroy(stateTest.CurrentData.hitTriggerControllerDict[hit][hitTriggerControllerIndex]
                                .gameObject);
                        }

                        if (stateTest.CurrentData.hitTriggerControllerDict[hit][hitTriggerControllerIndex].hitTriggerInfo
                                .duration <= 0)
                        {
                            // Any zero-duration controller leaves the hit enabled. Otherwise, or
                            // when the hit has no list, the hit ends disabled and will not
                            // activate again.
                            isDisabled = false;
                        }

                        stateTest.CurrentData.hitTriggerControllerDict[hit].RemoveAt(
                            hitTriggerControllerIndex);
                    }

                    // The key of the emptied list is removed from the dictionary.
                    stateTest.CurrentData.hitTriggerControllerDict.Remove(hit);
                }

                hit.disabled = isDisabled;
            }
        }

        return true;
    }
    #endregion
}
