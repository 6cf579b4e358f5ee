/*
 * Battle role hit reactions: working out damage, applying buffs from a hit, spawning hit effects
 * and sounds, hurt shake, rage and visibility toggles. GetHelp and GetBuff receive a Hit, run
 * BuffHandle to roll and add the skill's buffs, then place a hit effect through CreatHitEffOnHit
 * and HitEffectSound, and finally fire ShakeEvent. GetHurt and GetHurtBuff build a HurtVo through
 * FightFormula, using the attacker's buff-adjusted Property and this role's own Property. The
 * cached par array is shared by ForParticleSystem and ParticleLocalScale, so
 * ForParticleSystem(false) must run before ForParticleSystem(true). listAudioSource keeps the
 * AudioSources that AudioSourcePlay adds to this object.
 */
using DG.Tweening;
using M;
using System;
using System.Collections.Generic;
using UnityEngine;
using M.Effect;
using Battle;
using Spine.Unity;
using Battle.Enum;
using Battle.Commom;
using Object = UnityEngine.Object;
using Battle.Buff;

/**
   角色基类
**/
public partial class RoleBase : BattleStageObject, IAIRole, IUIRole, IOnTriggerTest
{
    public virtual void Shake(float time = 1f)
    {
        // A role at 1 hp or less does not shake at all.
        if (_data.hp <= 1)
            return;
        // shakePos is captured only when no shake is running, so a new shake during an old one
        // keeps the first resting position.
        if (!IsShake)
            shakePos = animator.transform.position;
        IsShake = true;

        // Killing by target ends this role's running hurt shake before a new one starts; shakes
        // on other roles keep running.
        DOTween.Kill(animator.gameObject.transform);
        // SetUpdate(true) runs the tween on unscaled time, so the shake still plays when
        // Time.timeScale is slowed or zero. OnUpdate keeps IsShake true every frame, and only
        // onEnd clears it.
        animator.gameObject.transform.DOShakePosition(time, new Vector3((-0.4f), 0, 0), 60, 0, false, true).SetUpdate(true).SetId("HurtiTween").OnComplete(()
            => { onEnd(); }).OnUpdate(() => { IsShake = true; });
    }

    //抖动结束关闭出发
    protected virtual void onEnd()
    {
        // The animator is snapped back to its parent's origin rather than to shakePos, which
        // undoes any offset the shake left behind.
        animator.transform.localPosition = Vector2.zero;
        attack5Time = 0;
        IsShake = false;
    }

    /// <summary>
    /// Passing true shows the role and false hides it. Both the body sprite renderers and the Spine
    /// skeleton object are toggled.
    /// </summary>
    private void Hide(bool hideOrappear)
    {
        for (int i = 0; i < bodySprite.Length; i++)
        {
            bodySprite[i].enabled = hideOrappear;
        }

        if (_skeletonAn != null)
        {
            _skeletonAn.gameObject.SetActive(hideOrappear);
        }
    }

    private void ForParticleSystem(bool hideOrappear)
    {
        // Hiding collects the child particle systems again. GetComponentsInChildren skips inactive
        // objects by default, so only systems that are active at that moment are stored and later
        // shown again.
        if (hideOrappear == false)
        {
            par = gameObject.GetComponentsInChildren<ParticleSystem>();
            for (int i = 0; i < par.Length; i++)
            {
                par[i].gameObject.SetActive(hideOrappear);
            }
        }
        else
        {
            // Showing reuses the array saved by the last hide. Without an earlier hide, par is
            // null and nothing happens.
            if (par == null)
                return;
            for (int i = 0; i < par.Length; i++)
            {
                par[i].gameObject.SetActive(hideOrappear);
            }
        }
    }

    protected void ParticleLocalScale(bool IsScale = false)
    {
        // This overwrites the par cache that ForParticleSystem relies on.
        par = gameObject.GetComponentsInChildren<ParticleSystem>();
        for (int i = 0; i < par.Length; i++)
        {
            // Abs makes the call idempotent. For example, x = -2 becomes 2 when IsScale is true
            // and stays -2 when it is false. Y and z are left unchanged.
            if (IsScale)
            {
                par[i].gameObject.transform.localScale =
                new Vector3(Mathf.Abs(par[i].gameObject.transform.localScale.x), par[i].gameObject.transform.localScale.y, par[i].gameObject.transform.localScale.z);
            }
            else
            {
                par[i].gameObject.transform.localScale =
                new Vector3(-Mathf.Abs(par[i].gameObject.transform.localScale.x), par[i].gameObject.transform.localScale.y, par[i].gameObject.transform.localScale.z);
            }
        }
    }

    public bool Rage(float _num)
    {
        // Rage does not build up while the role is in the "Aoyi" state. It can still report full
        // if it was already at the cap.
        if (curretStuts != "Aoyi")
        {
            rage += _num;
        }

        // Only the upper bound is clamped. With MaxRage 100, rage 90 and _num 15, rage becomes 100
        // and the method returns true.
        if (rage >= MaxRage)
        {
            rage = MaxRage;
            return true;
        }
        else
        {
            return false;
        }
    }


    /// <summary>
    /// 实例池实例化
    /// </summary>
    /// <param name="_list">容器</param>
    /// <param name="_eff">对象</param>
    /// <param name="_pAarm">依附对象</param>
    /// <returns></returns>
    private List<GameObject> InstanceEff(List<GameObject> _list, GameObject _eff, RoleBase _pAarm, GameObject _follow = null)
    {
        // Pooling: the first pooled effect whose EffEnd reports IsActive is re-initialised and
        // reused. A new instance is created only when none qualifies. The same list is returned in
        // either case.
        for (int i = 0; i < _list.Count; i++)
        {
            if (_list[i].GetComponent<EffEnd>().IsActive)
            {
                _list[i].GetComponent<EffEnd>().Init(_pAarm, _follow);
                return _list;
            }
        }

        // A new effect spawns at the attached role's position and is added to the pool for later
        // reuse.
        GameObject o = Instantiate(_eff, _pAarm.gameObject.transform.position, Quaternion.identity);
        o.GetComponent<EffEnd>().Init(_pAarm, _follow);
        _list.Add(o);
        return _list;
    }

    public AudioSource AudioSourcePlay(string str, bool loop = false)
    {
        // The path needs at least three '/' segments, otherwise indexing fails. For "A/B/hit" the
        // clip name compared is "hit".
        string soundName = str.Split('/')[2];
        for (int i = 0; i < listAudioSource.Count; i++)
        {
            // An idle source that already holds a clip with this name is replayed instead of
            // adding another component.
            if (!listAudioSource[i].isPlaying && soundName == listAudioSource[i].clip.name)
            {
                listAudioSource[i].Play();
                listAudioSource[i].loop = loop;
                return listAudioSource[i];
            }
        }

        // The clip is loaded from Resources by the full path. If it is missing, no component is
        // added and null is returned.
        AudioClip soundClip = (AudioClip)Resources.Load(str, typeof(AudioClip));
        AudioSource audio = null;
        if (soundClip)
        {
            audio = gameObject.AddComponent<AudioSource>();
            audio.clip = soundClip;
            audio.Play();
            audio.loop = loop;
            listAudioSource.Add(audio);
        }

        return audio;
    }

    protected HurtVo GetHurt(FightRoleVo creatorVo, BuffController creatorBuff, Hit hit)
    {
        var b = false;
        // An empty skill id gives no damage at all, which the caller receives as null.
        if (hit.id.Equals(string.Empty))
        {
            Debug.LogError("技能id没有配置");
            return null;
        }

        // int.Parse throws on an id that is not numeric.
        int id = int.Parse(hit.id);
        foreach (var item in creatorVo.skills)
        {
            if (item.Value.id == id)
            {
                b = true;
                SkillData sd = item.Value;
                Property crePro = creatorBuff.GetPro(creatorVo.property, creatorVo.career);
                Property defPro = m_buffController.GetPro(_data.property, _data.career);
                // hurtId indexes the per-segment weights of a multi-segment skill and must fall
                // inside listHurts.
                if (hit.hurtId >= sd.bs.listHurts.Length)
                {
                    Debug.LogError("技能分段数据库和unity配置不匹配");
                    return null;
                }

                // The skill's attack is split by this segment's weight, then across the hits. For
                // example, atk 200, weight 30, hurtTotal 100 and totalHits 2 gives 200*30/100/2 =
                // 30.
                float skillAtrkRatial = sd.atk * sd.bs.listHurts[hit.hurtId] / sd.bs.hurtTotal / hit.totalHits;
                // A hurtType of 2 is checked against magic defence. Any other value uses physical
                // defence.
                float skillUserDef = sd.bs.hurtType == 2 ? defPro.mDef : defPro.pDef;
                // These are integer divisions, so remainders are dropped. For example, anger 10
                // over 3 hits gives 3 per hit.
                int rage = sd.bs.anger / hit.totalHits;
                int hitRecover = sd.bs.hitRecover / hit.totalHits;
                // A "Role" attacker hitting a non-boss gets the full hitRecover on every hit
                // instead of a share of it.
                if (creatorVo.type == "Role" && !IsBoss)
                {
                    hitRecover = sd.bs.hitRecover;
                }

                // Crit is switched off for two specific named skills and for hits flagged
                // NODamage.
                bool isCanCrit = true;
                if (creatorVo.name == "B_King" && item.Key == "Skill2")
                {
                    isCanCrit = false;
                }
                if (creatorVo.name == "B_BlackDragon" && item.Key == "Attack2")
                {
                    isCanCrit = false;
                }

                if (hit.hitType == HitType.NODamage)
                {
                    isCanCrit = false;
                }

                float skillAtk = FightFormula.SkillAtk(sd.bs.atkType, crePro, creatorVo.maxHp);
                if (isShowState)
                {
                    Debug.Log("伤害参数：" +
                              "\n攻击方角色类型:" + creatorVo.type +
                              "\n攻击方攻击:" + skillAtk +
                              "\n攻击方命中系数:" + crePro.hitRate +
                              "\n攻击方技能伤害系数:" + skillAtrkRatial +
                              "\n攻击方攻击固定值:" + sd.atk2 +
                              "\n攻击方暴击系数:" + crePro.critRate +
                              "\n攻击方伤害加成:" + crePro.additionalDamage +
                              "\n攻击方暴击伤害:" + crePro.critDamageRate +
                              "\n攻击方攻击伤害比:" + creatorVo.atkR +
                              "\n防御方防御:" + skillUserDef +
                              "\n防御方闪避系数:" + defPro.missRate +
                              "\n防御方暴击伤害减免:" + defPro.critReductionRate +
                              "\n防御方伤害减免:" + defPro.damageReduction);
                }

                var output = FightFormula.GetHurt(creatorVo.type, skillAtk, crePro.hitRate, skillAtrkRatial, sd.atk2, crePro.critRate,
                             crePro.additionalDamage, crePro.critDamageRate, creatorVo.atkR, skillUserDef, defPro.missRate,
                             defPro.critReductionRate, defPro.damageReduction, rage, hitRecover, item.Key, isCanCrit);
                // These overrides run after the formula, in order, so a later one wins. The eid
                // overrides can replace the zero set for "Role" targets.
                if (InGameManager.I.isHurt0 && Data.type == "Role")
                {
                    output.hurt = 0;
                }

                if (creatorVo.eid == 90003 || (creatorVo.eid == 70051 && sd.state.Contains("Skill4")))
                {
                    output.hurt = 999999999;
                }

                if (creatorVo.eid == 50009)
                {
                    // Damage is fixed at 23% of this target's max hp, for example 230 for maxHp
                    // 1000, whatever the formula gave.
                    output.hurt = (int)(Data.maxHp * 0.23f);
                }

                if (isShowState)
                {
                    Debug.Log("英雄:" + creatorVo.name + "  总伤害:" + output.hurt + "  技能:" + sd.state + " :T血量" + creatorVo.maxHp + " 血量：" + creatorVo.hp);
                }

                output.hitType = hit.hitType;
                return output;
            }
        }

        // This point is reached only when no skill matched the id, so the error always logs here.
        if (!b)
        {
            Debug.LogError("技能id配置错误" + hit.id);
        }

        return null;
    }

    /// <summary>
    /// Only anger is filled in, taken from the skill whose key matches. With no match, the HurtVo
    /// keeps its defaults.
    /// </summary>
    protected HurtVo NameToSkillData(FightRoleVo creatorVo, string skillname)
    {
        var output = new HurtVo();
        foreach (var item in creatorVo.skills)
        {
            if (item.Key == skillname)
            {
                SkillData sd = item.Value;
                output.anger = sd.bs.anger;
            }
        }

        return output;
    }

    /// <summary>
    /// ubs is dereferenced at once, so despite its default it must not be null. Its bs must already
    /// be set, which BuffHandle does.
    /// </summary>
    protected HurtVo GetHurtBuff(FightRoleVo creatorVo, BuffController creatorBuff, float skillHurt, float skillHurt2, User_skill_buff ubs = null)
    {
        Property crePro = creatorBuff.GetPro(creatorVo.property, creatorVo.career);
        Property defPro = m_buffController.GetPro(_data.property, _data.career);
        // A buff atkType of 4 and a buff hurtType of 0 both fall back to the values of the skill
        // the buff came from.
        int atkType = ubs.BaseSkillBuff.atkType == 4 ? ubs.bs.atkType : ubs.BaseSkillBuff.atkType;
        float skillAtk = FightFormula.SkillAtk(atkType, crePro, creatorVo.maxHp);
        int hurtType = ubs.BaseSkillBuff.hurtType == 0 ? ubs.bs.hurtType : ubs.BaseSkillBuff.hurtType;
        float skillUserDef = hurtType == 2 ? defPro.mDef : defPro.pDef;
        // Buff damage is computed with a fixed hit rate of 1, a crit rate of 0, and no rage or hit
        // recovery.
        return FightFormula.GetHurt(creatorVo.type, skillAtk, 1f, skillHurt, skillHurt2, 0f, crePro.additionalDamage,
                             crePro.critDamageRate, creatorVo.atkR, skillUserDef, defPro.missRate, defPro.critReductionRate, defPro.damageReduction, 0, 0, "", true);
    }

    protected virtual void ExtraHpOnSkill(User_skill us, Hit hit, FightRoleVo _fvo = null)
    {
        // _fvo replaces this role's data when it is given. BuffHandle passes the attacker's data
        // here.
        FightRoleVo fvo = Data;
        if(_fvo != null)
        {
            fvo = _fvo;
        }
        float per = BuffManager.ExtraHpOnSkill(fvo, us, hit);
        // A positive value heals. Zero or negative is applied as damage of its magnitude, so per =
        // -50 deals 50 and per = 0 sends a 0 hurt.
        if (per > 0)
        {
            AddHp(per);
        }
        else
        {
            HurtVo h = new HurtVo();
            h.hurt = -(int)per;
            Hurt(h, null);
        }
    }



    protected void BuffHandle(Hit hit, BattleStageObject owner, bool isExtraHp = false, HurtVo hurt = null)
    {
        // The skill is looked up on the attacker's data. If that fails, buffs and extra hp are
        // skipped, but OnHitArm still runs.
        SkillData skillStateMachineData = owner.Data.GetSkill(int.Parse(hit.id));
        Roletactics rt = null;
        if (skillStateMachineData == null)
        {
            Debug.LogError("技能状态机中的数据ID不匹配");
        }
        else
        {
            if (!string.IsNullOrEmpty(hit.buffId))
            {
                var b = false;
                var buffsArry = hit.buffId.ToArray(',', true, true);
                for (int j = 0, j1 = buffsArry.Length; j < j1; j++)
                {
                    // Buff indices past the end of the skill's UserSkillBuffs list are skipped
                    // without any error.
                    if (int.Parse(buffsArry[j]) <= skillStateMachineData.us.UserSkillBuffs.Count - 1)
                    {
                        User_skill_buff ubs = skillStateMachineData.us.UserSkillBuffs[int.Parse(buffsArry[j])];
                        // The skill's base data is stored on the shared buff entry so that later
                        // damage calculations such as GetHurtBuff can read it.
                        ubs.bs = skillStateMachineData.bs;
                        if (PassiveManger != null)
                        {
                            ubs = PassiveManger.P_BuffChange(owner as RoleBase, ubs);
                        }

                        // Type 36 buffs are always added, with no ratio roll, and carry the hit's
                        // HurtVo.
                        if (ubs.BaseSkillBuff.type == 36)
                        {
                            ParamForAddBuff param = new ParamForAddBuff();
                            param.hurt = hurt;
                            param.rt = rt;
                            m_buffController.AddBuff(Data.eid, owner, ubs, null, param);
                        }
                        else if ((realSteelBody && ubs.BaseSkillBuff.type == 13) || (realSteelBody && ubs.BaseSkillBuff.type == 6))
                        {
                            // With realSteelBody, buffs of type 13 and 6 are blocked. The immune
                            // popup below shows once per call, however many were blocked.
                            b = true;
                        }
                        else
                        {
                            // Random.value lies in [0,1], so a ratio of 0.3 adds the buff about
                            // 30% of the time.
                            if (UnityEngine.Random.value < ubs.BaseSkillBuff.ratio)
                            {
                                var param = new ParamForAddBuff();
                                param.rt = rt;
                                m_buffController.AddBuff(Data.eid, owner, ubs, null, param);
                            }
                        }
                    }
                }

                if (b)
                {
                    SetUIBloodHurt(0f, GameInfo.HurtType.Immune, false);
                }
            }
        }

        if (hurt != null)
        {
            // The attacker's own buff controller is told about the landed hit, not this role's.
            owner.m_buffController.OnHitArm(hurt);
        }

        // With isExtraHp, extra hp is applied only when the skill lookup above succeeded.
        if (isExtraHp && skillStateMachineData != null)
        {
            ExtraHpOnSkill(skillStateMachineData.us, hit, owner.Data);
        }
    }

    #region HitEffect

    public override GetHitResult GetHelp(Object fromAttack, object data, Vector3 position, Quaternion rotation)
    {
        var result = new GetHitResult();
        // An inactive role returns a result with isHit left unset, and nothing else happens.
        if (!isActiveAndEnabled)
        {
            return result;
        }
        result.isHit = true; //标记受击者已经收到过
        Hit hit = (Hit)data;
        BattleStageObject attackObj = (BattleStageObject)fromAttack;
        // Hits that land here also apply the skill's extra hp to this role.
        BuffHandle(hit, attackObj, true);

        //从hit或者Pool中提取命中图片
        HitEffectOptions option = defaultHitParticle != null && defaultHitParticle.hitEffects.Length > 0 ? defaultHitParticle.hitEffects.GetRandom() : null;

        // overrideHitEffects picks only from the hit's own effect list, and gives no effect when
        // that list is empty.
        if (hit.overrideHitEffects)
        {
            option = hit.hitEffects != null && hit.hitEffects.Length > 0 ? hit.hitEffects.GetRandom() : null;
        }
        else
        {
            option = defaultHitParticle != null && defaultHitParticle.hitEffects.Length > 0 ? defaultHitParticle.hitEffects.GetRandom() : null;
        }

        RoleBase rb = fromAttack as RoleBase;

        CreatHitEffOnHit(option, attackObj);

        // This role's repel direction follows the attacker's facing. The attacker must be a
        // RoleBase.
        HurtRepelDir = rb.Face;

        ShakeEvent(hit.hitShakeType, hit.shakeDensity, hit.shakeTime);
        return result;
    }
    /// <summary>
    /// Works like GetHelp but without extra hp, and a passive may veto the buffs. Effects and shake
    /// still play either way.
    /// </summary>
    public override GetHitResult GetBuff(Object fromAttack, object data, Vector3 position, Quaternion rotation)
    {
        var result = new GetHitResult();
        if (!isActiveAndEnabled)
        {
            return result;
        }
        result.isHit = true; //标记受击者已经收到过
        Hit hit = (Hit)data;
        BattleStageObject attackObj = (BattleStageObject)fromAttack;

        if (PassiveManger != null)
        {
            // When P_GetBuff returns true, the buffs from this hit are not applied.
            if (!PassiveManger.P_GetBuff(attackObj as RoleBase, this))
            {
                BuffHandle(hit, attackObj);
            }
        }
        else
        {
            BuffHandle(hit, attackObj);
        }

        //从hit或者Pool中提取命中图片
        HitEffectOptions option = defaultHitParticle != null && defaultHitParticle.hitEffects.Length > 0 ? defaultHitParticle.hitEffects.GetRandom() : null;

        if (hit.overrideHitEffects)
        {
            option = hit.hitEffects != null && hit.hitEffects.Length > 0 ? hit.hitEffects.GetRandom() : null;
        }
        else
        {
            option = defaultHitParticle != null && defaultHitParticle.hitEffects.Length > 0 ? defaultHitParticle.hitEffects.GetRandom() : null;
        }

        RoleBase rb = fromAttack as RoleBase;

        CreatHitEffOnHit(option, attackObj);

        HurtRepelDir = rb.Face;


        ShakeEvent(hit.hitShakeType, hit.shakeDensity, hit.shakeTime);
        return result;
    }


    public virtual void CreatHitEffOnHit(HitEffectOptions hitEffect, BattleStageObject fromAttack)
    {
        // The sound plays even when the effect has no particle data, provided an option exists and
        // hit effects are enabled.
        if (hitEffect != null && _isHitEffect)
        {
            if (hitEffect.hitParticleVo.hasData)
            {
                EffectManager.I.RegisterAssetPool(hitEffect.hitParticleVo);

                Vector3 showPos = Vector3.zero;
                // The anchor picks the body point. Bottom is the transform position, Center is
                // ActorCenter and Head is the top centre of the hurt collider. Any other value
                // leaves the origin.
                if (hitEffect.effectbasedUpon == EffectBodyBones.Bottom)
                {
                    showPos = m_transform.position;
                }
                else if (hitEffect.effectbasedUpon == EffectBodyBones.Center)
                {
                    showPos = ActorCenter;
                }
                else if (hitEffect.effectbasedUpon == EffectBodyBones.Head)
                {
                    showPos = new Vector3(HurtCollider2d.bounds.center.x, HurtCollider2d.bounds.max.y, HurtCollider2d.bounds.center.z);
                }

                // TransformVector applies this role's rotation and scale to the offset, so a
                // mirrored role mirrors the offset too.
                showPos = showPos + m_transform.TransformVector(hitEffect.effectOffset);

                RoleBase rb = fromAttack as RoleBase;
                // For parted roles, the effect moves to the centre of the attacker's pAarm
                // collider. This also overwrites the hurtCollider2d field.
                if (_isParted && rb && rb.pAarm != null)
                {
                    hurtCollider2d = rb.pAarm.GetComponent<BoxCollider2D>();
                    if (hurtCollider2d != null)
                    {
                        showPos = new Vector3(hurtCollider2d.bounds.center.x, hurtCollider2d.bounds.center.y, hurtCollider2d.bounds.center.z);
                    }
                }

                // The replacement effect skips the layer and lifetime handling below.
                if (hitEffectChange)
                {
                    GameObject obj = ParticleManagers.Create2dEffect(hitEffectChanger, showPos, m_transform.rotation);

                }
                else
                {
                    var eff = EffManagers.Create2dEffect(hitEffect.hitParticleVo.id, m_transform, showPos, m_transform.rotation, true, true);

                    FixedMirrorManager.I.CheckFixedOwnerEffect(fromAttack.m_gameObject, eff.gameObject);

                    // Every child that has a Renderer gets the option's layer, unless it carries a
                    // CustomLayerSet, which keeps its own layer.
                    eff.WalkChildren(eff.gameObject, delegate (GameObject obj)
                    {
                        if (obj.GetComponent<Renderer>() && obj.GetComponent<CustomLayerSet>() == null)
                        {
                            obj.layer = hitEffect.layer;
                        }
                    });

                    // A zero or negative duration keeps the effect's default lifetime.
                    if (hitEffect.duration > 0)
                    {
                        eff.SetLifeTime(hitEffect.duration);
                    }
                }
            }
            HitEffectSound(hitEffect, fromAttack);
        }
    }


    protected void HitEffectSound(HitEffectOptions hitEffect, Object fromAttack)
    {
        if (!string.IsNullOrEmpty(hitEffect.hitSoundName))
        {
            string hitSoundName = hitEffect.hitSoundName;
            // A 3D sound plays at this role's position. Otherwise the sound is played under the
            // attacker's name, so fromAttack must then be a RoleBase.
            if (hitEffect.isSound3D)
            {
                InGameSoundManager.I.PlaySound3DAtVector3(hitSoundName, m_transform.position);
            }
            else
            {
                InGameSoundManager.I.PlaySound((fromAttack as RoleBase).Data.name, hitSoundName);
            }
        }
    }

    #endregion
}
