/*
 * Self-destructing enemy. Once the fight starts it counts fixed time, and when blastDelayTime runs
 * out it plays Skill1 as its explosion. It also explodes when its SkillTest trigger touches a
 * Friend or Player hurt trigger, or when it is killed, through PlayDiedAnimation. The
 * NormallAttack coroutine waits for the Skill1 animation to finish, then forces hp to 0 and calls
 * HpZero, which starts OnDie. GetHit works out the hit reaction: it picks an animation from the
 * hit type, strength and grounding, applies damage, effects and reflected damage, computes the
 * knockback forces and air time, and then sets stun and status. The fuse, explosion flag and hit
 * delay are reset in ResetInit so a reused instance starts over.
 */
using UnityEngine;
using System.Collections;
using Battle;
using Enum = Battle.Enum;
using Battle.Commom;
using com.ootii.Physics;
using M.Effect;

/// <summary>
/// 自爆怪
/// </summary>
public class SuicideBlastEnemy : RoleBase
{
    /// <summary>
    /// Seconds of fight time before the enemy detonates on its own; ResetInit restores 5.
    /// </summary>
    public float blastDelayTime = 5f;
    /// <summary>
    /// Grows by fixedDeltaTime only while GameInfo.isStartFight is set.
    /// </summary>
    protected float currentBlastDelayTime = 0f;
    /// <summary>
    /// While above 0, GetHit zeroes the vertical push and skips every force branch, and
    /// PlayDiedAnimation always starts Skill1 with 0 instead of hitExplosionTime.
    /// </summary>
    public float hitBlastDelayTime;
    /// <summary>
    /// Passed as the second SetStutus argument, in place of 0, when the enemy dies while airborne
    /// or in a knockback.
    /// </summary>
    public const float hitExplosionTime = 0.66f;
    //炸弹是否爆炸
    protected bool isBoom = false;

    public SuicideBlastEnemy()
    {
    }

    /// <summary>
    /// Restores the fuse, hit delay and explosion flag to their starting values before the base
    /// reset, so a reused instance starts a fresh countdown.
    /// </summary>
    protected override void ResetInit()
    {
        this.currentBlastDelayTime = 0f;
        this.blastDelayTime = 5f;
        this.hitBlastDelayTime = 0f;
        this.isBoom = false;
        base.ResetInit();
    }

    protected override void Awake()
    {
        base.Awake();
    }

    protected override void Start()
    {
        base.Start();
        
    }

    public override void ResetAI()
    {
        // With no attack and no idle type the handlers are detached; otherwise the AI is switched
        // to charging forward and the handlers are rebound by assignment, which replaces earlier
        // subscribers.
        if(this.AI == AIAtkType.None 
            && this.AIIdle == AIIdleType.None)
        {
            this.aiManager.onChangeStatus -= this.OnChangeAction;
            this.aiManager.isAttacking -= this.IsAttacking;
        }
        else
        {
            // Whatever attack type is configured, the AI runs as BoarForward; only the idle type
            // is taken from this role.
            this.aiManager.SetData(AIAtkType.BoarForward, this.AIIdle);
            this.aiManager.onChangeStatus = this.OnChangeAction;
            this.aiManager.isAttacking = this.IsAttacking;
        }
    }

    protected override void FixedUpdate()
    {
        base.FixedUpdate();
        if(GameInfo.isStartFight)
        {
            // With a fixedDeltaTime of 0.02, the default 5 s fuse runs out after 250 fixed steps
            // of fight time.
            this.currentBlastDelayTime += Time.fixedDeltaTime;
        }

        // Fires on every fixed step after the delay while still alive; once Skill1 plays, SetStutus
        // refuses it again, so the explosion runs to its end and death sets IsDie.
        if(this.blastDelayTime - this.currentBlastDelayTime <= 0f && IsDie == false)
        {
            this.bomb();
        }
    }

    public override void bomb()
    {
        // Becomes invincible and closes aiM before starting the explosion, so AI stops driving it
        // during Skill1.
        this.invincible = true;
        this.aiM.isOpen = false;

        SetStutus("Skill1", 0);
        this.isBoom = true;
    }

    protected override IEnumerator NormallAttack()
    {
        // Setup for the explosion only: shows the blood track, hides the shadow, sets
        // skillInvincible and closes aiM.
        if(this.curretStuts == "Skill1")
        {
            if(this.bloodTrack)
            {
                this.bloodTrack.SetEnabled(true);
            }

            if(this.shadowTr)
            {
                this.shadowTr.gameObject.SetActive(false);
            }

            this.skillInvincible = true;
            this.aiM.isOpen = false;
        }
        // After a 0.2 s wait, polls layer 0 once per frame until normalizedTime reaches 1, the end
        // of one play of whatever state is current at that point.
        yield return new WaitForSeconds(0.2f);
        var stateInfo = animator.GetCurrentAnimatorStateInfo(0);

        while (stateInfo.normalizedTime < 1f)
        {
            yield return null;
            stateInfo = animator.GetCurrentAnimatorStateInfo(0);
        }
        // Either condition makes the attack end in death whatever hp is left; hp is set to 0 first
        // so HpZero passes its hp check without force.
        if (this.curretStuts == "Skill1" || this.isBoom)
        {
            this._data.hp = 0f;
            this.HpZero(false);
        }
        EndAnimation();
    }

    protected override void EndAnimation()
    {
        base.EndAnimation();
    }

    public override void HpZero(bool force = false)
    {
        // Repeat calls do nothing once IsDie is set. It needs hp at or below 0, or force; negative
        // hp is clamped, so -12 becomes 0 before the animator stops, buffs are cleared and OnDie
        // starts.
        if (!IsDie)
        {
            if (_data.hp <= 0f || force)
            {
                _data.hp = 0f;

                IsDie = true;
                StopAnimator();


                m_buffController.RemoveAllBuff();

                StartCoroutine(OnDie());
            }
        }
    }
    public override void InitData(FightRoleVo roleVo)
    {
        base.InitData(roleVo);

        // The current attack is always the data's "Skill1" entry, so role data for this enemy is
        // expected to contain it.
        curAtk = this.Data.skills["Skill1"];
    }
    /// <summary>
    /// 受击
    /// </summary>
    /// <param name="fromAttack">攻击者</param>
    /// <param name="data">伤害类型</param>
    /// <param name="position">受击点</param>
    /// <param name="rotation"></param>
    /// <returns>是否发生了受击行为</returns>
    public override GetHitResult GetHit(UnityEngine.Object fromAttack, object data, Vector3 position, Quaternion rotation)
    {
        // Starts with isHit false; each early return below decides which flags the caller sees.
        GetHitResult getHitResult = new GetHitResult();

        // Invincible, dying or disabled targets report no hit at all.
        if (realInvincible || IsInDie || base.isActiveAndEnabled == false) return getHitResult;

        getHitResult.isHit = true;

        Hit hitData = (Hit)data;

        // Test hits report isHit with no damage, buffs or reaction.
        if (hitData.hitType == Enum.HitType.OnlyTestHit) return getHitResult;

        BattleStageObject attacker = (BattleStageObject)fromAttack;
        if (!string.IsNullOrEmpty(hitData.buffId))//配置单个skill buff
        {
            // buffId is a comma-separated list of indices into the attacking skill's
            // UserSkillBuffs, and the skill is looked up by hitData.id. With "0,2" and two buffs,
            // index 0 gets its chance roll and index 2 is skipped because 2 > Count-1 = 1.
            // int.Parse throws on non-numeric text.
            string[] buffid = hitData.buffId.ToArray(',');
            for (int i = 0, len = buffid.Length; i < len; i++)
            {
                SkillData skillData = attacker.Data.GetSkill(int.Parse(hitData.id));
                if (int.Parse(buffid[i]) <= skillData.us.UserSkillBuffs.Count - 1)
                {
                    User_skill_buff skillBuffData = skillData.us.UserSkillBuffs[int.Parse(buffid[i])];
                    // Unity's Random.value lies in 0..1, so a ratio of 0.3 triggers the buff on
                    // about 30% of hits.
                    if (UnityEngine.Random.value < skillBuffData.BaseSkillBuff.ratio)
                    {
                        //触发buff
                        m_buffController.AddBuff(this.Data.eid, attacker, skillBuffData);

                    }
                }
            }
        }

        // A null or missed hurt shows Miss and returns with isHit true, but with no damage, effect
        // or reaction.
        HurtVo hurt = GetHurt(attacker.Data, attacker.m_buffController, hitData);
        if (hurt == null || hurt.miss)
        {
            SetUIBloodHurt(0f, GameInfo.HurtType.Miss, false);
            return getHitResult;
        }


        // isKnockBackHit marks a launching reaction and isPlayKnockBackHit a chosen KnockBack
        // animation; isInKnockBackHit and isInAirHit describe the reaction already playing.
        bool isKnockBackHit = false;
        bool isKnockDownHit = false;
        bool isPlayKnockBackHit = false;
        bool isInKnockBackHit = false;
        bool isInAirHit = false;
        float force1 = 0.0f;
        string playAnimation = string.Empty;
        // KnockBack hits pick KnockBack1 for Normal and KnockBack2 for Medium or Heavy, on the
        // ground or not. Strengths other than these leave playAnimation empty, which later falls
        // back to Hit1.
        if (hitData.hitAnimation == Enum.HitAnimation.KnockBack)
        {
            
            if (hitData.hitStrength == Enum.HitStrengh.Normal)
            {
                playAnimation = "KnockBack1";

            }
            else if (hitData.hitStrength == Enum.HitStrengh.Medium)
            {
                playAnimation = "KnockBack2";
            }
            else if (hitData.hitStrength == Enum.HitStrengh.Heavy)
            {
                playAnimation = "KnockBack2";
            }
            isPlayKnockBackHit = true;
            isKnockBackHit = true;
        }
        else if (isInGround)
        {

            if (hitData.hitStrength == Enum.HitStrengh.Crumple)
            {
                playAnimation = "KnockBack2";

            }
            else if (hitData.hitAnimation == Enum.HitAnimation.KnockDown)
            {
                if (hitData.hitStrength == Enum.HitStrengh.Normal)
                {
                    playAnimation = "KnockDown1";

                }
                else if (hitData.hitStrength == Enum.HitStrengh.Medium)
                {
                    playAnimation = "KnockDown2";
                }
                else if (hitData.hitStrength == Enum.HitStrengh.Heavy)
                {
                    playAnimation = "KnockDown2";
                }
                isKnockDownHit = true;
            }
            else
            {
                if (hitData.hitStrength == Enum.HitStrengh.Normal)
                {
                    playAnimation = "Hit1";

                }
                else if (hitData.hitStrength == Enum.HitStrengh.Medium)
                {
                    playAnimation = "Hit2";
                }
                else if (hitData.hitStrength == Enum.HitStrengh.Heavy)
                {
                    playAnimation = "Hit2";
                }
            }
        }
        else
        {
            // In the air every hit counts as a launch: Crumple gives KnockBack2, the others
            // AirHit1 or AirHit2.
            if (hitData.hitStrength == Enum.HitStrengh.Crumple)
            {
                playAnimation = "KnockBack2";

            }
            else if (hitData.hitStrength == Enum.HitStrengh.Normal)
            {
                playAnimation = "AirHit1";
            }
            else if (hitData.hitStrength == Enum.HitStrengh.Medium)
            {
                playAnimation = "AirHit2";
            }
            else if (hitData.hitStrength == Enum.HitStrengh.Heavy)
            {
                playAnimation = "AirHit2";
            }

            isKnockBackHit = true;
        }

        HitEffectOptions effect = defaultHitParticle != null && defaultHitParticle.hitEffects.Length > 0 ? M.Common.Util.Random.GetRandom(defaultHitParticle.hitEffects) : null;
        // The hit's own effects replace the default particles when overrideHitEffects is set. A
        // random entry is picked, and an empty or missing list leaves effect null.
        if (hitData.overrideHitEffects)
        {
            effect = (hitData.hitEffects != null && hitData.hitEffects.Length > 0) ? M.Common.Util.Random.GetRandom(hitData.hitEffects) : null;
        }
        else
        {
            effect = defaultHitParticle != null && defaultHitParticle.hitEffects.Length > 0 ? M.Common.Util.Random.GetRandom(defaultHitParticle.hitEffects) : null;
        }


        RoleBase attackerRole = fromAttack as RoleBase;

        bool frezzingAnimation = true;
        // Captured before Hurt, so the reflected damage below equals the hp this hit removed.
        float oldHp = Data.hp;

        Hurt(hurt, attackerRole);

        // The combo counter rises only for roles of type "enemy" and only while the combo manager
        // is valid.
        if (_data.type == "enemy" && InGameComboManager.IsValid())
        {
            InGameComboManager.I.SetCombo();
        }

        if (effect != null)
        {
            if (effect.hitParticleVo.hasData)
            {
                // The particle's asset pool is registered before the effect is created from it.
                EffectManager.I.RegisterAssetPool(effect.hitParticleVo);
                Vector3 startingPosition = Vector3.zero;

                // Bottom uses the transform position, Center uses ActorCenter and Head uses the
                // top centre of HurtCollider2d's bounds; any other value stays at the origin.
                // TransformVector applies the role's rotation and scale to the offset, but not its
                // position.
                if (effect.effectbasedUpon == Enum.EffectBodyBones.Bottom)
                {
                    startingPosition = m_transform.position;
                }
                else if (effect.effectbasedUpon == Enum.EffectBodyBones.Center)
                {
                    startingPosition = ActorCenter;
                }
                else if (effect.effectbasedUpon == Enum.EffectBodyBones.Head)
                {
                    startingPosition = new Vector3(HurtCollider2d.bounds.center.x, HurtCollider2d.bounds.max.y, HurtCollider2d.bounds.center.z);
                }


                startingPosition += m_transform.TransformVector(effect.effectOffset);

                var eff = EffManagers.Create2dEffect(effect.hitParticleVo.id, m_transform, startingPosition, m_transform.rotation);

                M.BaseISingleton<FixedMirrorManager>.I.CheckFixedOwnerEffect(attacker.m_gameObject, eff.gameObject);

                eff.WalkChildren(eff.gameObject, (obj) =>
                {
                    // Only renderers without a CustomLayerSet take the effect's layer.
                    if (obj.GetComponent<Renderer>() && obj.GetComponent<CustomLayerSet>() == null)
                    {
                        obj.layer = effect.layer;
                    }
                });

                // A duration of 0 or less leaves the effect's own lifetime in place.
                if (effect.duration > 0)
                {
                    eff.SetLifeTime(effect.duration);
                }     
                
            }

            //hit sound
            this.HitEffectSound(effect, fromAttack);        
            
        }

        if (m_buffController.ReflexHurtPercentage > 0 || m_buffController.ReflexHurtAdd > 0)
        {
            // With oldHp 100 and 70 after the hit, 30 was lost; a percentage of 0.5 and an add of
            // 5 send 30·0.5+5 = 20 back to the attacker.
            float reflexHurt = oldHp - Data.hp;
            reflexHurt *= m_buffController.ReflexHurtPercentage;
            reflexHurt += m_buffController.ReflexHurtAdd;
            (fromAttack as RoleBase).HpWithoutStatus(reflexHurt, this, true);
        }

        if (IsDie)
        {
            m_buffController.RemoveAllBuff();
        }

        // A living target with armor, a steel body or a running hitRecover window reports isArmor
        // and skips all reaction. After this return isArmorHit is false, so every later
        // !isArmorHit check passes.
        bool isArmorHit = !IsDie && (realArmor || hitRecover > 0f || realSteelBody);

        if (!IsDie && isArmorHit)
        {
            getHitResult.isArmor = true;
            return getHitResult;
        }

        HurtRepelDir = attackerRole.Face;
        // frezzingAnimation is set to true and never changed, so every hit that gets this far
        // shakes the target.
        if (frezzingAnimation)
        {
            HurtShake(true);
        }
        //---------------------ShakeType---------------------
        ShakeEvent(hitData.hitShakeType, hitData.shakeDensity, hitData.shakeTime);

        stunTime2 = 0f;

        force1 = (hitData.pushForce.Value.y);

        // Detects whether the target is already in an air reaction or a knockback reaction, from
        // the animation recorded by an earlier hit.
        if ((!string.IsNullOrEmpty(currentHitAnimation) && currentHitAnimation == currentAirAnimation) || currentHitAnimation == "AirHit1" || currentHitAnimation == "AirHit2" || currentHitAnimation == "AirHit2")
        {
            isInAirHit = true;
        }
        else if (currentHitAnimation == "KnockBack1" || currentHitAnimation == "KnockBack2" || currentHitAnimation == "KnockBack2")
        {
            isInKnockBackHit = true;
        }

        // Cancels the vertical push when forces are blocked or while hitBlastDelayTime is running.
        if (realCannotAddForce || hitBlastDelayTime > 0f || isArmorHit)
        {
            force1 = 0f;
        }

        if (isKnockBackHit || force1 > 0.0f || isInKnockBackHit || isInAirHit)
        {

            // Each juggle hit cuts the lift by 20% of the base, down to a floor of 20%. With y=10
            // the hits give 10, 8, 6, 4, 2, then 2 again, while airJuggleHits counts up.
            if (force1 > 0.0f)
            {
                force1 = hitData.pushForce.Value.y - hitData.pushForce.Value.y * airJuggleHits * 0.2f;
                force1 = Mathf.Max(hitData.pushForce.Value.y * 0.2f, force1);
                airJuggleHits++;
            }

            hitAirTime = 0f;
            hitAirUpTime = 0f;

            // Air time comes from a helper chosen by force mode. resetPreviousYPush treats the
            // current vertical velocity as 0; for VelocityChange the launch speed is then force1
            // alone instead of velocity.y + force1. hitAirUpTime receives the rise time.
            if (hitData.pushForce.Type == ForceMode.Acceleration)
            {
                hitAirTime = this.GetAirTimeByForce(hitData.resetPreviousYPush ? 0f : m_rigidbody2d.velocity.y, force1, Physics2D.gravity.y, hitData.pushForce.Duration, this.m_rig_gravityScale, out this.hitAirUpTime);
            }
            else if (hitData.pushForce.Type == ForceMode.Impulse)
            {
                hitAirTime = this.GetAirTimeByImpulseForce(hitData.resetPreviousYPush ? 0f : m_rigidbody2d.velocity.y, force1, Physics2D.gravity.y, this.m_rig_gravityScale, out this.hitAirUpTime);
            }
            else if (hitData.pushForce.Type == ForceMode.VelocityChange)
            {
                hitAirTime = this.GetAirTimeByVelocity(hitData.resetPreviousYPush ? force1 : m_rigidbody2d.velocity.y + force1, Physics2D.gravity.y, this.m_rig_gravityScale, out this.hitAirUpTime);
            }


            // A KnockBack hit that would rise for 0.1 s or less gets an extra impulse of
            // up_time·g·scale·mass. Per unit mass that is a launch speed of sqrt(g·scale), which
            // rises for up_time and always reaches 0.5 units. With g=9.81 and a scale of 3,
            // up_time is about 0.18 s. The air time gains up_time twice, once for the rise and
            // once for the fall.
            if (!realCannotAddForce && hitBlastDelayTime <= 0f && !isArmorHit && hitAirUpTime <= 0.1f && isPlayKnockBackHit)//物理受击上浮
            {

                Force forceKnockBack = Force.Allocate();

                forceKnockBack.Type = ForceMode.Impulse;

                float abs_gravity = Mathf.Abs(Physics2D.gravity.y);
                float up_time = Mathf.Sqrt(1 / (abs_gravity * this.m_rig_gravityScale));

                forceKnockBack.Value.y = up_time * abs_gravity * this.m_rig_gravityScale * m_rigidbody2d.mass;

                AddForce(forceKnockBack);

                Force.Release(forceKnockBack);

                hitAirUpTime = up_time;

                hitAirTime += hitAirUpTime * 2;
            }

            // A continuing knockback keeps the animation it is already in.
            if (isInKnockBackHit)
            {
                playAnimation = currentHitAnimation;
            }

            // forceX estimates the horizontal travel over the air time, and more than 1 unit turns
            // the reaction into KnockBack1. For VelocityChange with the reset flag, x=3 over 0.5 s
            // travels 1.5, so KnockBack1 is used.
            if (!realCannotAddForce && hitAirUpTime > 0.1f && hitBlastDelayTime <= 0f && !isArmorHit)
            {
                float forceX = 0f;
                if (hitData.pushForce.Type == ForceMode.Acceleration)
                {
                    if (hitData.resetPreviousXPush)
                    {
                        forceX = hitAirTime + 0.5f * (hitData.pushForce.Value.x / m_rigidbody2d.mass) * hitAirTime;
                    }
                    else
                    {
                        forceX = m_rigidbody2d.velocity.x * hitAirTime + 0.5f * (hitData.pushForce.Value.x / m_rigidbody2d.mass) * hitAirTime;
                    }
                }
                else if (hitData.pushForce.Type == ForceMode.Impulse)
                {
                    if (hitData.resetPreviousXPush)
                    {
                        forceX = (hitData.pushForce.Value.x / m_rigidbody2d.mass) * hitAirTime;
                    }
                    else
                    {
                        forceX = (m_rigidbody2d.velocity.x + (hitData.pushForce.Value.x / m_rigidbody2d.mass)) * hitAirTime;
                    }
                }
                else if (hitData.pushForce.Type == ForceMode.VelocityChange)
                {
                    if (hitData.resetPreviousXPush)
                    {
                        forceX = hitData.pushForce.Value.x * hitAirTime;
                    }
                    else
                    {
                        forceX = (m_rigidbody2d.velocity.x + hitData.pushForce.Value.x) * hitAirTime;
                    }
                }


                if (Mathf.Abs(forceX) > 1f)
                {
                    playAnimation = "KnockBack1";
                }

                // Ground hit animations, or none, are replaced in the air. The current air
                // animation is used if there is one; otherwise AirHit1 or AirHit2 is chosen by
                // strength, with the animation speed set to infinity.
                if (playAnimation == "Hit1" || playAnimation == "Hit2" || playAnimation == "Hit2" || string.IsNullOrEmpty(playAnimation))
                {
                    if (string.IsNullOrEmpty(currentAirAnimation))
                    {
                        if (hitData.hitStrength == Enum.HitStrengh.Normal)
                        {
                            playAnimation = "AirHit1";

                        }
                        else if (hitData.hitStrength == Enum.HitStrengh.Medium)
                        {
                            playAnimation = "AirHit2";
                        }
                        else if (hitData.hitStrength == Enum.HitStrengh.Heavy)
                        {
                            playAnimation = "AirHit2";
                        }
                        currentHitAnimationSpeed = Mathf.Infinity;
                    }
                    else
                    {
                        playAnimation = currentAirAnimation;
                    }

                }
                else
                {
                    if (string.IsNullOrEmpty(currentAirAnimation))
                    {
                        if (isPlayKnockBackHit)
                        {
                            currentHitAnimationSpeed = Mathf.Infinity;
                        }
                    }
                    else
                    {
                        playAnimation = currentAirAnimation;
                    }
                }
            }
            else if (string.IsNullOrEmpty(currentAirAnimation))
            {
                currentHitAnimationSpeed = Mathf.Infinity;
            }
            else
            {
                playAnimation = currentAirAnimation;
            }

            {
                // Extra lift for juggles while off the ground in an air or knockback reaction. The
                // first such hit records airJuggleHitTime, and hits within maxAirJuggleHitTime of
                // it add the same 0.5-unit impulse with the previous vertical velocity reset.
                if (!realCannotAddForce && hitBlastDelayTime <= 0f && !isArmorHit)
                {
                    if ((!string.IsNullOrEmpty(currentAirAnimation) && playAnimation == currentAirAnimation) || isInKnockBackHit)
                    {
                        if (!isInGround)
                        {
                            if (airJuggleHitTime <= 0f)
                            {
                                airJuggleHitTime = Time.fixedTime;
                            }

                            if (Time.fixedTime - airJuggleHitTime < maxAirJuggleHitTime)
                            {
                                Force forceKnockBack = Force.Allocate();

                                forceKnockBack.Type = ForceMode.Impulse;

                                float abs_gravity = Mathf.Abs(Physics2D.gravity.y);
                                float up_time = Mathf.Sqrt(1 / (abs_gravity * this.m_rig_gravityScale));

                                forceKnockBack.Value.y = up_time * abs_gravity * this.m_rig_gravityScale * m_rigidbody2d.mass;

                                AddForce(forceKnockBack, false, true, false);

                                Force.Release(forceKnockBack);
                            }
                        }
                    }
                }
            }

            // Grounded hits with no animation fall back to Hit1 at normal speed. Airborne and
            // knockback animations stun for the air time plus 0.5 s, so 0.8 s in the air gives 1.3
            // s. Any other animation drops the vertical push.
            if (string.IsNullOrEmpty(playAnimation) && isInGround)
            {
                if (string.IsNullOrEmpty(playAnimation))
                {
                    playAnimation = "Hit1";
                }
                currentHitAnimationSpeed = 1f;
            }
            else if (playAnimation == "AirHit1" || playAnimation == "AirHit2" || playAnimation == "AirHit2"
                || playAnimation == "KnockBack1" || playAnimation == "KnockBack2" || playAnimation == "KnockBack2" || playAnimation == currentAirAnimation)
            {
                this.stunTime2 = hitAirTime + 0.5f;

                if (!isKnockBackHit)
                {
                    isKnockBackHit = true;
                }
            }
            else
            {
                force1 = 0f;
            }
        }
        else
        {
            if (string.IsNullOrEmpty(playAnimation))
            {
                playAnimation = "Hit1";
            }
            currentHitAnimationSpeed = 1f;
        }

        // Applies a clone of the hit's push force with its y replaced by force1; x and the reset
        // flags come from the hit.
        if (!realCannotAddForce && !isArmorHit)
        {
            Force pushForce = CloneObject.Clone(hitData.pushForce) as Force;
            pushForce.Value = new Vector3(pushForce.Value.x, force1);
            AddForce(pushForce, hitData.resetPreviousXPush, hitData.resetPreviousYPush, hitData.resetPreviousZPush);

        }

        // The flags are rebuilt from the final animation, because the steps above may have changed
        // it.
        isKnockDownHit = playAnimation == "KnockDown1" || playAnimation == "KnockDown2" || playAnimation == "KnockDown2";

        isPlayKnockBackHit = playAnimation == "KnockBack1" || playAnimation == "KnockBack2" || playAnimation == "KnockBack2";

        if (isKnockDownHit)
        {
            // A knockdown keeps the target stunned with no time limit.
            currentHitStunTime = Mathf.Infinity;
        }

        if (!realCannotAddForce && !isArmorHit)
        {
            // While idling, running or backing off, the target's own walking speed is taken out of
            // a same-direction push. A velocity.x of 6 with a move speed of 4 leaves 2, a
            // velocity.x of 3 with 4 leaves 0, and opposite directions are left untouched.
            if (curretStuts == "Idle" || curretStuts == "Run" || curretStuts == "Back")//水平受击滑动
            {
                Vector3 curVelocity = m_rigidbody2d.velocity;
                if (this.moveVelocity.x > 0f && curVelocity.x > 0f)
                {
                    if (this.moveVelocity.x > curVelocity.x)
                    {
                        curVelocity.x = 0f;
                    }
                    else
                    {
                        curVelocity.x -= this.moveVelocity.x;
                    }
                }
                else if (this.moveVelocity.x < 0f && curVelocity.x < 0f)
                {
                    if (this.moveVelocity.x < curVelocity.x)
                    {
                        curVelocity.x = 0f;
                    }
                    else
                    {
                        curVelocity.x -= this.moveVelocity.x;
                    }
                }
                m_rigidbody2d.velocity = curVelocity;
            }
        }

        if (!IsDie)
        {

            // The caller is told about an air hit whenever this hit counts as a launch.
            getHitResult.isAirHit = isKnockBackHit;

            if (isInKnockBackHit || isInAirHit)
            {

                // The stun lasts at least the effect's freezing time, or 0.6 s without an effect,
                // and a longer stun already running is kept.
                this.stunTime1 = Mathf.Max((null == effect ? 0.6f : effect.freezingTime), stunTime1);

                if (!this.doHitAnimation)
                {
                    currentHitAnimation = playAnimation;
                }


            }
            else if (m_buffController.isCannotChangeAnimHit || realCannotChangeAnim)
            {

                this.stunTime1 = Mathf.Max((null == effect ? 0.6f : effect.freezingTime), stunTime1);

                if (!this.doHitAnimation)
                {
                    currentHitAnimation = playAnimation;
                }
            }
            else if (!isArmorHit)
            {


                if (!isPlayKnockBackHit && !isKnockDownHit)
                {

                    bool can = !IsDie || isKnockBackHit || (IsDie && isKnockBackHit && !isInGround);

                    if (can)
                    {
                        // A missing animation status falls back to Hit1 only for launching hits.
                        if (IsExistStatus(playAnimation) == false && isKnockBackHit)
                        {
                            playAnimation = "Hit1";
                        }

                        this.CancelAIInvoke();

                        // Interrupts any attack in progress: marks it cut, clears an attack set
                        // and breaks skills before the hit animation starts.
                        if (this.IsAttackAniIng)
                        {
                            this.IsCut = true;
                        }

                        if (this.IsASetAttack)
                        {
                            this.IsASetAttack = false;
                            this.ASetNum = 0;
                        }

                        BreakeSkillAndAttack();

                        // Restores a frozen animator before switching to a different status.
                        if (animator.speed == 0 && curretStuts != playAnimation)
                        {
                            this.SetAnimationSpeed(1f);
                        }

                        this.SetStutus(playAnimation, 0f);
                        BackLongPress();

                        this.stunTime1 = Mathf.Max((null == effect ? 0.6f : effect.freezingTime), stunTime1);

                        IsHurt = true;
                        currentHitAnimation = playAnimation;

                        this.doHitAnimation = true;

                        getHitResult.isPlayAnimation = true;

                        // After a plain hit, hitRecover starts the armor window that the armor
                        // check above uses for later hits.
                        if (!isKnockBackHit && hitRecover <= 0f)
                        {
                            this.hitRecover = this._data.hitRecover;
                        }
                    }
                    else if (IsDie)
                    {
                        DeathAction(true);
                        getHitResult.isPlayAnimation = true;
                    }
                }
                else if (isPlayKnockBackHit || isKnockDownHit)
                {
                    // Non-boss knockbacks and knockdowns switch status immediately with
                    // SetStatusNow and default to a 0.8 s stun; a knockdown also makes the target
                    // invincible.
                    if (!IsBoss)
                    {
                        if (!IsInDie)
                        {
                            this.CancelAIInvoke();
                            this.moveVelocity = Vector2.zero;

                            this.SetAnimationSpeed(1f);
                            bool isPlay = IsExistStatus(playAnimation);
                            if (isPlay == false)
                            {
                                playAnimation = "Hit1";
                            }


                        }

                        this.SetStatusNow(playAnimation, 0f);

                        BreakeSkillAndAttack();

                        //会停顿
                        this.stunTime1 = Mathf.Max((null == effect ? 0.8f : effect.freezingTime), stunTime1);

                        currentHitAnimation = playAnimation;

                        this.doHitAnimation = true;

                        BackLongPress();


                        getHitResult.isPlayAnimation = true;

                        if (isKnockDownHit)
                        {
                            invincible = true;
                        }
                    }
                    else
                    {

                        if (IsDie)
                        {
                            getHitResult.isPlayAnimation = true;

                            //死亡前的处理

                            PlayDiedAnimation(isInKnockBackHit, isInAirHit, isKnockBackHit);

                        }
                    }
                }
                else if (IsDie)
                {

                    getHitResult.isPlayAnimation = true;

                    //死亡前的处理
                    PlayDiedAnimation(isInKnockBackHit, isInAirHit, isKnockBackHit);
                }
            }
        }
        else if (IsDie)
        {
            // On death every path ends in PlayDiedAnimation, which turns the death into the
            // explosion.
            getHitResult.isPlayAnimation = true;

            //死亡前的处理
            PlayDiedAnimation(isInKnockBackHit, isInAirHit, isKnockBackHit);
        }

        if (IsDie)
        {
            // A dead target stays stunned for practically the rest of the fight.
            this.stunTime1 = 99999;

        }

        return getHitResult;
    }
    /// <summary>
    /// Healing requests and buff requests are both ignored and get an empty result.
    /// </summary>
    public override GetHitResult GetHelp(UnityEngine.Object fromAttack, object data, Vector3 position, Quaternion rotation)
    {
        return new GetHitResult();
    }
    public override GetHitResult GetBuff(UnityEngine.Object fromAttack, object data, Vector3 position, Quaternion rotation)
    {
        return new GetHitResult();
    }

    protected override void OnCollisionStay2D(Collision2D collision)
    {
        base.OnCollisionStay2D(collision);
    }


    public override void OnTriggerTestStay2D(Battle.OnTriggerTest owner, Collider2D other)
    {
        base.OnTriggerTestStay2D(owner, other);
        // Proximity fuse: when the SkillTest child touches a hurt trigger owned by a Friend or
        // Player, a living, initialised enemy that is past its start animation explodes. Unlike
        // bomb, this path does not set invincible or close aiM.
        if (owner.gameObject.name == "SkillTest")
        {
            if (this.isInStartAnimation == false && this._data != null && this.IsDie == false)
            {
                var hurt = other.GetComponent<Battle.HurtTrigger>();
                if (hurt != null && hurt.owner)
                {
                    if (hurt.owner.m_tag == "Friend" || hurt.owner.m_tag == "Player")
                    {
                        SetStutus("Skill1", 0);
                        this.isBoom = true;
                    }
                }

            }
        }
    }


    /// <summary>
    /// Always explodes on death and turns invincible. Airborne or knockback deaths pass
    /// hitExplosionTime as the SetStutus argument and other deaths pass 0; while hitBlastDelayTime
    /// is above 0, 0 is always used.
    /// </summary>
    public void PlayDiedAnimation(bool isInKnockBackHit, bool isInAirHit, bool airHit)
    {
        invincible = true;
        if (hitBlastDelayTime <= 0f)
        {
            if (isInKnockBackHit || isInAirHit || airHit||!isInGround)//空中受击死亡
            {
                this.SetStutus("Skill1", hitExplosionTime);
                this.isBoom = true;
            }
            else
            {
                this.SetStutus("Skill1", 0);
                this.isBoom = true;
            }
        }
        else
        {
            this.SetStutus("Skill1", 0);
            this.isBoom = true;
        }
    }
}
