/*
 * Resolves an incoming hit on a role and runs the stun that follows. GetHit checks the target's
 * state, gets the damage from GetHurt, and picks a hit animation from the hit's animation type,
 * its strength and whether the role is on the ground. It then applies damage, reflected damage and
 * the armor test, and uses the GetAirTime* helpers to predict air time, which decides between a
 * launch, a knockback and a plain flinch. It applies the push force and records stun timers and
 * hit state in fields. Each fixed step, ApplyStun reads those fields, counts the timers down and
 * picks a stand-up animation. When allStunTime reaches zero, ReleaseStun or ReleaseFreezeStun
 * clears the hit state, including the juggle counters that GetHit uses to decay repeated launches.
 */
using UnityEngine;
using System;
using UnityEngine.SceneManagement;
using M.Common;
using Battle;
using DG.Tweening;
using System.Linq;
using com.ootii.Physics;

public partial class RoleBase : BattleStageObject, IAIRole, IUIRole, IOnTriggerTest
{
    /// <summary>
    /// Returns a result whose isHit stays false only when the role is paused, invalid, dying or
    /// inactive. data must be a Battle.Hit. fromAttack must be a non-null BattleStageObject,
    /// because its Data and buff controller are read before any check. Once damage is applied, the
    /// attacker's status and Face are read as a RoleBase.
    /// </summary>
    public override Battle.GetHitResult GetHit(UnityEngine.Object fromAttack, System.Object data, Vector3 position, Quaternion rotation)
    {
        Battle.GetHitResult s = new Battle.GetHitResult();

        if (Pause || !_valid) return s;

        if (IsInDie || !isActiveAndEnabled) return s;

        // An invincible role reports the hit as landed but takes no damage, effect or reaction.
        if (realInvincible) { s.isHit = true; return s; }

        s.isHit = true;

        // Direct casts, so a wrong type throws InvalidCastException here instead of being skipped.
        var hit = (Battle.Hit)data;

        var at_so = (Battle.BattleStageObject)(object)fromAttack;

        var so_so = (Battle.StageObject)(object)fromAttack;

        // GetHurt turns attacker stats, attacker buffs and the hit into a HurtVo. A null result is
        // treated like a miss: it shows a zero "Miss" number and leaves the role untouched.
        HurtVo vo = GetHurt(at_so.Data, at_so.m_buffController, hit);

        if (vo == null || vo.miss)
        {
            SetUIBloodHurt(0, GameInfo.HurtType.Miss);

            return s;
        }

        Battle.Commom.HitEffectOptions he;
        // A hit that overrides effects draws a random entry from its own list; otherwise one comes
        // from the role's default particle. he may end up null, and later stun timing then falls
        // back to 0.6 s or 0.8 s in place of he.freezingTime.
        if (hit.overrideHitEffects)
            he = hit.hitEffects != null && hit.hitEffects.Length > 0 ? Util.Random.GetRandom(hit.hitEffects) : null;
        else
            he = defaultHitParticle != null && defaultHitParticle.hitEffects.Length > 0 ? Util.Random.GetRandom(defaultHitParticle.hitEffects) : null;

        CreatHitEffOnHit(he, at_so);

        // A test-only hit still shows the effect but stops before buffs, damage and any reaction.
        if (hit.hitType == Battle.Enum.HitType.OnlyTestHit) return s;

        BuffHandle(hit, at_so, false, vo);

        // When a is cleared, armor from realArmor or hitRecover cannot block the reaction below;
        // only realSteelBody still can.
        bool a = true;
        if (at_so != null && at_so.name.Contains("B_BlackDragon") && vo.name == "Attack2")
        {
            a = false;
        }

        // For a "Skill2" entry from an attacker whose name contains "B_King", a PharaohKing
        // attacker whose IsStealthHurt is off does no damage to a role that is not in stealth,
        // though isHit stays true.
        if (at_so != null && at_so.name.Contains("B_King") && vo.name == "Skill2")
        {
            a = false;
            if (at_so as PharaohKing && !(at_so as PharaohKing).IsStealthHurt && !IsStealth)
            {
                return s;
            }
        }

        Boolean hitBack = false;
        bool wasGroundBack = false;
        bool down = false;
        bool isAirBack = false;
        bool isGroundBack = false;
        float push = 0;
        string hitAni = string.Empty;



        // Chooses hitAni. A KnockBack hit on an unarmored role gives KnockBack1 for Light and
        // KnockBack2 for Medium or Heavy. On the ground, Crumple gives KnockBack2, KnockDown gives
        // KnockDown1/2, and anything else gives Hit1/2. In the air, Crumple gives KnockBack2 and
        // the rest give AirHit1/2. Heavy maps like Medium, and a strength outside these leaves
        // hitAni empty for the later fallbacks.
        if (hit.hitAnimation == Battle.Enum.HitAnimation.KnockBack && !realArmor)
        {
            if (hit.hitStrength == Battle.Enum.HitStrengh.Light)
            {
                hitAni = "KnockBack1";
            }
            else if (hit.hitStrength == Battle.Enum.HitStrengh.Medium)
            {
                hitAni = "KnockBack2";
            }
            else if (hit.hitStrength == Battle.Enum.HitStrengh.Heavy)
            {
                hitAni = "KnockBack2";
            }
            // isGroundBack is set again from the final hitAni further down; this early value only
            // gates the small knockback lift.
            isGroundBack = true;
            hitBack = true;
        }
        else if (isInGround)
        {
            if (hit.hitStrength == Battle.Enum.HitStrengh.Crumple && !realArmor)
            {
                hitAni = "KnockBack2";
            }
            else if (hit.hitAnimation == Battle.Enum.HitAnimation.KnockDown && !realArmor)
            {
                if (hit.hitStrength == Battle.Enum.HitStrengh.Light)
                {
                    hitAni = "KnockDown1";
                }
                else if (hit.hitStrength == Battle.Enum.HitStrengh.Medium)
                {
                    hitAni = "KnockDown2";
                }
                else if (hit.hitStrength == Battle.Enum.HitStrengh.Heavy)
                {
                    hitAni = "KnockDown2";
                }
                down = true;
            }
            else
            {
                if (hit.hitStrength == Battle.Enum.HitStrengh.Light)
                {
                    hitAni = "Hit1";
                }
                else if (hit.hitStrength == Battle.Enum.HitStrengh.Medium)
                {
                    hitAni = "Hit2";
                }
                else if (hit.hitStrength == Battle.Enum.HitStrengh.Heavy)
                {
                    hitAni = "Hit2";
                }
            }
        }
        else
        {
            if (hit.hitStrength == Battle.Enum.HitStrengh.Crumple)
            {
                hitAni = "KnockBack2";
            }
            else if (hit.hitStrength == Battle.Enum.HitStrengh.Light)
            {
                hitAni = "AirHit1";
            }
            else if (hit.hitStrength == Battle.Enum.HitStrengh.Medium)
            {
                hitAni = "AirHit2";
            }
            else if (hit.hitStrength == Battle.Enum.HitStrengh.Heavy)
            {
                hitAni = "AirHit2";
            }
            // Every airborne hit counts as a launch, so hitRecover cannot armor it.
            hitBack = true;
        }

        RoleBase atkr = fromAttack as RoleBase;
        bool cameraShake = true;

        // HP is sampled before Hurt so the reflected amount is the HP actually lost, not the
        // nominal damage.
        float old = Data.hp;

        SpecialBoss(at_so as RoleBase, vo);

        Hurt(vo, atkr);

        PassiveManger?.P_HitAtkType(atkr, atkr.curretStuts, this, vo);
        PassiveManger?.P_HpHurt(atkr);

        // The combo counter advances only when the struck role's data type is "enemy" and the
        // combo manager singleton exists.
        if (_data.type == "enemy" && M.BaseISingleton<InGameComboManager>.IsValid())
            M.BaseISingleton<InGameComboManager>.I.SetCombo();

        // Reflected damage is lost HP × percentage + flat add, sent back to the attacker as raw
        // damage. Example: HP 1000 → 900, percentage 0.2, add 5 gives 100 × 0.2 + 5 = 25.
        if (m_buffController.ReflexHurtPercentage > 0 || m_buffController.ReflexHurtAdd > 0)
        {
            float reHurt = old - Data.hp;
            reHurt *= m_buffController.ReflexHurtPercentage;
            reHurt += m_buffController.ReflexHurtAdd;
            (at_so as RoleBase).HpWithoutStatus(reHurt, this, true);
        }

        // Buffs are cleared as soon as the role dies, before the armor test below.
        if (IsDie)
            m_buffController.RemoveAllBuff();

        // Reads as (!realIsFreeze && (realArmor || (hitRecover > 0 && !hitBack)) && a) ||
        // realSteelBody. So steel body always armors, and a freeze only removes the other two
        // sources. Example: hitRecover 0.5 with a grounded Hit1 armors the role, but any air hit
        // sets hitBack and needs realArmor.
        bool isArmor = !realIsFreeze && (realArmor || (hitRecover > 0 && hitBack == false)) && (a == true) || realSteelBody;
        bool isReallyArmor = IsDie == false && isArmor;
        // An armored living role has already taken its damage, but skips shake, push, animation
        // and stun, and the result reports isArmor.
        if (IsDie == false && isReallyArmor == true)
        {
            s.isArmor = true;
            return s;
        }
        HurtRepelDir = atkr.Face;

        if (cameraShake)
            HurtShake(true);

        ShakeEvent(hit.hitShakeType, hit.shakeDensity, hit.shakeTime);

        // stunTime2 is reset so that only this hit's launch decides the air stun set further down.
        stunTime2 = 0;
        push = hit.pushForce.Value.y;


        // Records the role's current reaction: an air animation in progress marks isAirBack, and a
        // knockback animation in progress marks wasGroundBack. Both keep the reaction going even
        // when this hit has no vertical push.
        if ((!string.IsNullOrEmpty(currentHitAnimation) && currentHitAnimation == currentAirAnimation) ||
            currentHitAnimation == "AirHit1" ||
            currentHitAnimation == "AirHit2" ||
            currentHitAnimation == "AirHit2")
        {
            isAirBack = true;
        }
        else if (currentHitAnimation == "KnockBack1" || currentHitAnimation == "KnockBack2" || currentHitAnimation == "KnockBack2")
        {
            wasGroundBack = true;
        }

        // Past the armored return, isReallyArmor is false, so this clears the vertical push only
        // when forces are blocked.
        if (realCannotAddForce || isReallyArmor)
        {
            push = 0;
        }

        if (hitBack || push > 0 || wasGroundBack || isAirBack)
        {
            // Repeated launches decay: push = y − y × airJuggleHits × 0.2, floored at 20% of y.
            // Example with y = 10: 10, 8, 6, 4, 2, then 2 from then on. ReleaseStun resets the
            // counter.
            if (push > 0)
            {
                push = hit.pushForce.Value.y - (hit.pushForce.Value.y * airJuggleHits * 0.2f);
                push = Mathf.Max(hit.pushForce.Value.y * 0.2f, push);
                airJuggleHits++;
            }

            hitAirTime = 0;
            hitAirUpTime = 0;

            // Predicts the time in the air for the hit's force mode. resetPreviousYPush starts
            // from zero vertical speed in place of the rigidbody's current speed. hitAirUpTime
            // receives the rise time.
            if (hit.pushForce.Type == ForceMode.Force)
            {
                hitAirTime = GetAirTimeByForce(hit.resetPreviousYPush ? 0 : m_rigidbody2d.velocity.y, push, Physics2D.gravity.y, hit.pushForce.Duration, m_rig_gravityScale, out hitAirUpTime);
            }
            else if (hit.pushForce.Type == ForceMode.Impulse)
            {
                hitAirTime = GetAirTimeByImpulseForce(hit.resetPreviousYPush ? 0 : m_rigidbody2d.velocity.y, push, Physics2D.gravity.y, m_rig_gravityScale, out hitAirUpTime);
            }
            else if (hit.pushForce.Type == ForceMode.VelocityChange)
            {
                hitAirTime = GetAirTimeByVelocity(hit.resetPreviousYPush ? push : m_rigidbody2d.velocity.y + push, Physics2D.gravity.y, m_rig_gravityScale, out hitAirUpTime);
            }
            // A knockback that would barely leave the ground gets an impulse worth a speed change
            // of sqrt(g × scale). The body then rises for YJump2 = 1 / sqrt(g × scale) seconds to
            // a height of g·s / (2·g·s) = 0.5 units for any gravity. Example: g = 9.81, scale 1
            // gives about 3.13 units/s and a 0.32 s rise.
            if ((!realCannotAddForce && !isReallyArmor) && hitAirUpTime <= 0.1f && (isGroundBack))
            {
                // The force comes from a pool and goes back to it right after AddForce.
                var yf = com.ootii.Physics.Force.Allocate();
                yf.Type = ForceMode.Impulse;
                float gravityy = Mathf.Abs(Physics2D.gravity.y);
                float YJump2 = Mathf.Sqrt(1f / (gravityy * m_rig_gravityScale));
                yf.Value.y = YJump2 * gravityy * m_rig_gravityScale * m_rigidbody2d.mass;
                AddForce(yf);
                com.ootii.Physics.Force.Release(yf);


                hitAirUpTime = YJump2;
                hitAirTime += hitAirUpTime * 2;
            }


            // An ongoing knockback keeps its animation, so a new hit does not restart it.
            if (wasGroundBack)
            {
                hitAni = currentHitAnimation;
            }

            // For a real launch, predicts the horizontal travel over the air time. If the travel
            // is more than 1 unit, the animation becomes KnockBack1. Example: VelocityChange x = 4
            // with reset X over 0.5 s gives 2 units, so KnockBack1. A plain or empty hit animation
            // becomes AirHit by strength, or keeps the current air animation.
            if (!realCannotAddForce && hitAirUpTime > .1f && !isReallyArmor)
            {
                float moveDistance = 0;
                if (hit.pushForce.Type == ForceMode.Force)
                {
                    if (hit.resetPreviousXPush)
                    {
                        moveDistance = hitAirTime + 0.5f * (hit.pushForce.Value.x / m_rigidbody2d.mass) * hitAirTime;
                    }
                    else
                    {
                        moveDistance = m_rigidbody2d.velocity.x * hitAirTime + 0.5f * (hit.pushForce.Value.x / m_rigidbody2d.mass) * hitAirTime;
                    }
                }
                else if (hit.pushForce.Type == ForceMode.Impulse)
                {
                    if (hit.resetPreviousXPush)
                    {
                        moveDistance = hit.pushForce.Value.x / m_rigidbody2d.mass * hitAirTime;
                    }
                    else
                    {
                        moveDistance = (m_rigidbody2d.velocity.x + (hit.pushForce.Value.x / m_rigidbody2d.mass)) * hitAirTime;
                    }
                }
                else if (hit.pushForce.Type == ForceMode.VelocityChange)
                {
                    if (hit.resetPreviousXPush)
                    {
                        moveDistance = hit.pushForce.Value.x * hitAirTime;
                    }
                    else
                    {
                        moveDistance = ((m_rigidbody2d.velocity.x + hit.pushForce.Value.x) * hitAirTime);
                    }
                }
                if (Mathf.Abs(moveDistance) > 1)
                    hitAni = "KnockBack1";

                if (hitAni == "Hit1" || hitAni == "Hit2" || hitAni == "Hit2" || string.IsNullOrEmpty(hitAni))
                {
                    if (string.IsNullOrEmpty(currentAirAnimation))
                    {
                        if (hit.hitStrength == Battle.Enum.HitStrengh.Light)
                        {
                            hitAni = "AirHit1";
                        }
                        else if (hit.hitStrength == Battle.Enum.HitStrengh.Medium)
                        {
                            hitAni = "AirHit2";
                        }
                        else if (hit.hitStrength == Battle.Enum.HitStrengh.Heavy)
                        {
                            hitAni = "AirHit2";
                        }
                        currentHitAnimationSpeed = float.PositiveInfinity;
                    }
                    else
                    {
                        hitAni = currentAirAnimation;
                    }
                }
                else if (string.IsNullOrEmpty(currentAirAnimation))
                {
                    if (isGroundBack)
                    {
                        currentHitAnimationSpeed = float.PositiveInfinity;
                    }
                }
                else
                {
                    hitAni = currentAirAnimation;
                }
            }
            else if (string.IsNullOrEmpty(currentAirAnimation))
            {
                currentHitAnimationSpeed = float.PositiveInfinity;
            }
            else
            {
                hitAni = currentAirAnimation;
            }

            // While the role is already in the air and in an air or knockback reaction, each
            // isAirForce hit adds the same 0.5-unit lift. This happens only within
            // maxAirJuggleHitTime of the first such hit.
            if (!realCannotAddForce && !isReallyArmor)
            {
                if ((!string.IsNullOrEmpty(currentAirAnimation) && hitAni == currentAirAnimation) || wasGroundBack)
                {
                    if (!isInGround)
                    {
                        // airJuggleHitTime at or below zero means no window is open (ReleaseStun
                        // sets -1), so this hit opens it. Example: a limit of 2 gives lifts only
                        // for 2 s after the first juggle hit.
                        if (airJuggleHitTime <= 0) airJuggleHitTime = Time.fixedTime;
                        if (Time.fixedTime - airJuggleHitTime < maxAirJuggleHitTime && hit.isAirForce)
                        {
                            var yf = com.ootii.Physics.Force.Allocate();
                            yf.Type = ForceMode.Impulse;

                            float gravityy = Mathf.Abs(Physics2D.gravity.y);

                            float YJump2 = Mathf.Sqrt(1f / (gravityy * m_rig_gravityScale));

                            yf.Value.y = YJump2 * gravityy * m_rig_gravityScale * m_rigidbody2d.mass;
                            AddForce(yf, false, true, false);
                            com.ootii.Physics.Force.Release(yf);

                        }
                    }
                }
            }

            // Ends the reaction. A grounded role with no animation gets a plain Hit1. A launch or
            // knockback sets the air stun to its air time + 0.5 s, for example 0.8 → 1.3. A plain
            // flinch drops its vertical push.
            if (string.IsNullOrEmpty(hitAni) && isInGround)
            {
                if (string.IsNullOrEmpty(hitAni)) hitAni = "Hit1";
                currentHitAnimationSpeed = 1f;
            }
            else if (hitAni == "AirHit1" || hitAni == "AirHit2" || hitAni == "AirHit2" ||
                hitAni == "KnockBack1" || hitAni == "KnockBack2" || hitAni == "KnockBack2" || hitAni == currentAirAnimation)
            {
                stunTime2 = hitAirTime + 0.5f;
                if (!hitBack)
                {
                    hitBack = true;
                }
            }
            else
            {
                push = 0;
            }
        }
        else
        {
            // No launch, push or earlier reaction: a grounded flinch, defaulting to Hit1 at normal
            // speed.
            if (string.IsNullOrEmpty(hitAni)) hitAni = "Hit1";
            currentHitAnimationSpeed = 1f;
        }

        if (!realCannotAddForce && !isReallyArmor)
        {
            // The horizontal force comes from the hit and the vertical from the decayed push. The
            // reset flags come straight from the hit.
            var f = CloneObject.Clone(hit.pushForce) as com.ootii.Physics.Force;
            f.Value = new Vector3(f.Value.x, push);
            AddForce(f, hit.resetPreviousXPush, hit.resetPreviousYPush, hit.resetPreviousZPush);
        }

        // Flags are taken again from the final animation, since the launch logic above may have
        // replaced it. A knockdown stays stunned with no time limit.
        down = hitAni == "KnockDown1" || hitAni == "KnockDown2" || hitAni == "KnockDown2";
        isGroundBack = hitAni == "KnockBack1" || hitAni == "KnockBack2" || hitAni == "KnockBack2";
        if (down) currentHitStunTime = Mathf.Infinity;


        if (!realCannotAddForce && !isReallyArmor)
        {
            // While the role is walking under its own control, its own move speed is taken out of
            // the rigidbody's x speed in the same direction, clamped at zero, so the knockback is
            // not added to the walk. Example: speed 5, move 3 gives 2, and move 6 gives 0.
            // Opposite signs are left unchanged.
            if (curretStuts == "Idle" || curretStuts == "Run" || curretStuts == "Back")
            {
                Vector3 vect3 = m_rigidbody2d.velocity;
                if (moveVelocity.x > 0 && vect3.x > 0)
                {
                    if (moveVelocity.x > vect3.x)
                    {
                        vect3.x = 0;
                    }
                    else
                    {
                        vect3.x -= moveVelocity.x;
                    }
                }
                else if (moveVelocity.x < 0 && vect3.x < 0)
                {
                    if (moveVelocity.x < vect3.x)
                    {
                        vect3.x = 0;
                    }
                    else
                    {
                        vect3.x -= moveVelocity.x;
                    }
                }
                m_rigidbody2d.velocity = vect3;
            }
        }

        // A role that dies while armored drops every reaction flag, so only the death branches
        // below can still run.
        if (IsDie && isArmor)
        {
            hitBack = false;
            push = 0;
            wasGroundBack = false;
            down = false;
            isGroundBack = false;
            isAirBack = false;
        }

        // Reaction is applied to living roles, or to dead ones still launched or knocked down.
        // s.isAirHit reports the final hitBack.
        if (!IsDie || hitBack || down || isGroundBack)
        {
            s.isAirHit = hitBack;

            // Already launched or in knockback: the animation state is not restarted. The hit only
            // extends stunTime1 to at least the freezing time, and updates the animation name if
            // no hit animation is being played.
            if (wasGroundBack || isAirBack)//浮空
            {
                stunTime1 = Mathf.Max(he == null ? 0.6f : he.freezingTime, stunTime1);
                if (!doHitAnimation)
                {
                    currentHitAnimation = hitAni;
                }
            }
            else if (m_buffController.isCannotChangeAnimHit || realCannotChangeAnim)
            {
                stunTime1 = Mathf.Max(he == null ? 0.6f : he.freezingTime, stunTime1);

                if (!doHitAnimation)
                {
                    currentHitAnimation = hitAni;
                }
            }
            else if (!isReallyArmor)
            {
                if (!isGroundBack && !down)
                {
                    // Works out to !IsDie || hitBack: any living role flinches, and a dead one
                    // only if it was launched.
                    bool playHurt = !IsDie || hitBack || (IsDie && hitBack && !isInGround);
                    if (playHurt)
                    {
                        // If the animator has no launch animation, it falls back to Hit1 so
                        // SetStatusNow has a valid state.
                        if (!IsExistStatus(hitAni) && hitBack)
                        {
                            hitAni = "Hit1";
                        }
                        CancelAIInvoke();

                        // An interrupted attack is marked cut, so ReleaseStun calls AttackEnd once
                        // the stun ends.
                        if (IsAttackAniIng)
                            IsCut = true;

                        if (IsASetAttack)
                        {
                            IsASetAttack = false;
                            ASetNum = 0;
                        }

                        BreakeSkillAndAttack();

                        // A paused animator is restarted unless it is already in the hit state.
                        if (animator.speed == 0 && curretStuts != hitAni)
                        {
                            SetAnimationSpeed(1);
                        }

                        SetStatusNow(hitAni);

                        BackLongPress();
                        stunTime1 = Mathf.Max(he == null ? 0.6f : he.freezingTime, stunTime1);

                        IsHurt = true;
                        currentHitAnimation = hitAni;
                        doHitAnimation = true;
                        s.isPlayAnimation = true;
                    }
                    else if (IsDie)
                    {
                        s.isPlayAnimation = true;
                    }
                }
                else if (isGroundBack || down)
                {
                    // Bosses play no knockback or knockdown animation; a dead boss still reports
                    // isPlayAnimation.
                    if (!IsBoss)
                    {
                        if (!IsInDie)
                        {
                            CancelAIInvoke();
                            moveVelocity = Vector2.zero;
                            SetAnimationSpeed(1);
                            var aniIsExist = IsExistStatus(hitAni);
                            if (!aniIsExist)
                            {
                                hitAni = "Hit1";
                            }
                        }

                        SetStatusNow(hitAni);


                        if (PassiveManger.KnockDown != null)
                            PassiveManger.P_KnockDown(this, at_so as RoleBase, null, 0f);

                        BreakeSkillAndAttack();

                        // Knockback and knockdown hold at least 0.8 s when no effect gives a
                        // freezing time, against 0.6 s for a flinch.
                        stunTime1 = Mathf.Max(he == null ? 0.8f : he.freezingTime, stunTime1);

                        currentHitAnimation = hitAni;
                        doHitAnimation = true;
                        BackLongPress();
                        s.isPlayAnimation = true;
                    }
                    else if (IsDie)
                    {
                        s.isPlayAnimation = true;
                    }
                }
                else if (IsDie)
                {
                    s.isPlayAnimation = true;
                }
            }
        }
        else if (IsDie)
        {
            s.isPlayAnimation = true;
        }
        return s;
    }

    /// <summary>
    /// Applies buff-driven HP change with no hit reaction: isHurt deals vo.hurt through Hurt, and
    /// otherwise vo.hurt is added as healing.
    /// </summary>
    public void HpWithoutStatus(float skillHurt, float skillHurt2, RoleBase creator, bool isHurt, User_skill_buff bs = null)
    {
        var vo = GetHurtBuff(creator.Data, creator.m_buffController, skillHurt, skillHurt2, bs);
        if (isHurt) Hurt(vo, creator); else AddHp(vo.hurt);
    }

    /// <summary>
    /// Raw damage is truncated to an int (25.9 deals 25), while healing keeps the float. A red
    /// flash runs unless the role is dying.
    /// </summary>
    public void HpWithoutStatus(float hit, RoleBase creator, bool isHurt)
    {
        if (isHurt)
        {
            HurtVo vo = new HurtVo();
            vo.hurt = (int)hit;
            Hurt(vo, creator);
        }
        else
        {
            AddHp(hit);
        }
        if (!IsInDie)
            StartCoroutine(RedBody(0));
    }

    /// <summary>
    /// NormalAttack and NormalDamage use fixed presets, Other uses the hit's own time and density,
    /// and any other type gives no shake.
    /// </summary>
    protected void ShakeEvent(Battle.Enum.ShakeType shakeType, float shakeDensity, float shakeTime)
    {
        switch (shakeType)
        {
            case Battle.Enum.ShakeType.NormalAttack:
                CameraShake(0.1f, 0.3f);
                break;
            case Battle.Enum.ShakeType.NormalDamage:
                CameraShake(0.3f, 0.3f);
                break;
            case Battle.Enum.ShakeType.Other:
                CameraShake(shakeTime, shakeDensity);
                break;
        }
    }


    /// <summary>
    /// Fails under steel body. Otherwise it asks the current animation to end and clears every
    /// armor flag, including the buff controller's steel body and super armor, so follow-up hits
    /// can flinch the role.
    /// </summary>
    protected virtual Boolean BreakeSkillAndAttack()
    {
        if (realSteelBody) return false;

        endAnimationNow = true;
        skillArmor2 = skillArmor = steelBody = skillSteelBody = m_buffController.isSteelBody = m_buffController.isSuperArmor = false;

        return true;
    }

    /// <summary>
    /// Acts only during a skill or attack; it breaks it and returns the role to Idle.
    /// </summary>
    public virtual Boolean BuffBreakeSkillAndAttack()
    {
        if (realSteelBody) return false;

        if (IsInSkillAndAttack())
        {
            BreakeSkillAndAttack();
            SetStatusNow("Idle");
            return true;
        }
        return false;
    }

    /// <summary>
    /// While realStopAnimation holds, the animator stays at 0.001 whatever speed is requested, so
    /// GetHit's restore to 1 does not resume it.
    /// </summary>
    public virtual void SetAnimationSpeed(float speed)
    {
        if (realStopAnimation)
            animator.speed = 0.001f;
        else
            animator.speed = speed;
    }

    public virtual void StopAndRemoveAllForce()
    {
        m_rigidbody2d.velocity = Vector2.zero;
        ReleaseAppliedForces();
    }

    /// <summary>
    /// Predicts seconds in the air from a vertical speed. Gravity is scaled, and a near-zero value
    /// is replaced by ±0.000001 to avoid dividing by zero. yy = −v² / (2g) is the rise height when
    /// gravity is negative. On the ground: v = 10, g = −19.62 gives yy ≈ 2.55, a rise of 0.51 s and
    /// an air time of 1.02 s. Speed zero or below gives 0.
    /// </summary>
    public float GetAirTimeByVelocity(float velocity, float gravity, float gravityScale, out float airUpTime)
    {
        float airTime = 0;
        gravity *= gravityScale;
        if (Mathf.Approximately(0, gravity)) gravity = gravity > 0 ? 0.000001f : -0.000001f;
        airUpTime = 0;


        float yy = -Mathf.Pow(velocity, 2) / (gravity * 2);

        if (!isInGround)
        {
            // Casts down from the bottom of the collider against the "Ground" layer to find the
            // fall height.
            int groundLayer = 1 << LayerMask.NameToLayer("Ground");
            RaycastHit2D hit = Physics2D.Raycast(_collider.bounds.center + Vector3.down * (_collider.bounds.size.y / 2), -transform.up, Mathf.Infinity, groundLayer);
            float yyy = yy;


            if (hit.distance > 0)
            {
                yyy = hit.distance;

                float airAcceleration = Mathf.Abs(gravity);
                var targetY = Mathf.Abs(yyy);
                var currentSpeed = Mathf.Abs(velocity);
                // Solves d = v·t + ½·a·t² for t using speed magnitudes. Example: a = 10, d = 5, v
                // = 0 gives sqrt(100) / 10 = 1 s. Rising speed adds twice the rise time.
                airTime = (Mathf.Sqrt(2.0f * airAcceleration * targetY + currentSpeed * currentSpeed) - currentSpeed) / airAcceleration;


                if (velocity > 0)
                {
                    airUpTime = Mathf.Sqrt(Mathf.Abs(yy) * 2 / airAcceleration);
                    airTime += airUpTime * 2;
                }
            }
            else
            {
                // No ground below (distance 0) falls back to a fixed 2 s.
                airTime = 2;
            }
        }
        else
        {
            if (velocity <= 0) airTime = 0;
            else
            {
                airUpTime = Mathf.Sqrt(Mathf.Abs(yy) * 2 / Mathf.Abs(gravity));
                airTime = airUpTime * 2;
            }
        }


        return airTime;
    }

    /// <summary>
    /// An impulse becomes a speed change of force / mass (20 on mass 2 gives +10), then reuses the
    /// velocity prediction.
    /// </summary>
    public float GetAirTimeByImpulseForce(float velocity, float force, float gravity, float gravityScale, out float airUpTime)
    {
        float airTime = 0;

        velocity += force / m_rigidbody2d.mass;

        airTime = GetAirTimeByVelocity(velocity, gravity, gravityScale, out airUpTime);

        return airTime;
    }

    /// <summary>
    /// Predicts air time for a force held for `time` seconds. yy and currentVy are the displacement
    /// and speed at the end of the push, from dx = v0·t + ½at² and vt = v0 + at with a = F/m + g.
    /// downYTimeToVy0 is the height gained after the push ends. Grounded example: F/m = 30, g =
    /// −10, t = 0.1 gives yy = 0.1, a coast height of 0.2 and air time 0.1 + 2 × 0.2 = 0.5 s, with
    /// half of it rising.
    /// </summary>
    public float GetAirTimeByForce(float velocity, float force, float gravity, float time, float gravityScale, out float airUpTime)
    {
        float airTime = 0;
        airUpTime = 0;

        gravity *= gravityScale;
        if (Mathf.Approximately(0, gravity)) gravity = gravity > 0 ? 0.000001f : -0.000001f;

        float yy = velocity * time + 0.5f * (force / m_rigidbody2d.mass + gravity) * time * time;
        float currentVy = velocity + (force / m_rigidbody2d.mass + gravity) * time;
        float downYTimeToVy0 = Mathf.Pow((((force / m_rigidbody2d.mass) + gravity) * time), 2) / (gravity * 2);

        if (!isInGround)
        {
            int groundLayer = 1 << LayerMask.NameToLayer("Ground");
            RaycastHit2D hit = Physics2D.Raycast(_collider.bounds.center + Vector3.down * (_collider.bounds.size.y / 2), -transform.up, Mathf.Infinity, groundLayer);

            float yyy = yy;

            //dx=v0t+1/2at²
            //vt=v0+at

            if (hit.distance > 0)
            {
                // Rise time: the push plus coasting to a stop if still rising after the push, or v
                // / −g if the push ended while falling.
                if (velocity > 0 && currentVy > 0)
                {
                    airUpTime = time + currentVy / -gravity;
                }
                else if (velocity > 0 && currentVy < 0)
                {
                    airUpTime = velocity / -gravity;
                }

                if(yy <= 0)
                {
                    float airAcceleration = Mathf.Abs(gravity);
                    var targetY = Mathf.Abs(yyy);
                    var currentSpeed = Mathf.Abs(currentVy);

                    // When the push alone carries the role down past the ground distance, time
                    // comes from that distance over the push and end speeds. Otherwise the
                    // remaining fall is solved as in GetAirTimeByVelocity and the push duration is
                    // added.
                    if(Mathf.Abs(yy) >= hit.distance)
                    {
                        airTime = Mathf.Sqrt(2 * hit.distance / (Mathf.Abs(force) / m_rigidbody2d.mass + currentSpeed));
                    }
                    else
                    {
                        yyy = hit.distance - Mathf.Abs(yy);
                        airTime = (Mathf.Sqrt(2.0f * airAcceleration * targetY + currentSpeed * currentSpeed) - currentSpeed) / airAcceleration;
                        airTime += time;
                    }
                }
                else
                {
                    // An upward push adds its rise to the fall height, then adds the push time and
                    // twice the coast time.
                    yyy += hit.distance;
                    float airAcceleration = Mathf.Abs(gravity);
                    var targetY = Mathf.Abs(yyy);
                    var currentSpeed = Mathf.Abs(velocity);

                    airTime = (Mathf.Sqrt(2.0f * airAcceleration * targetY + currentSpeed * currentSpeed) - currentSpeed) / airAcceleration;
                    airTime += (time + Mathf.Sqrt(Mathf.Abs(downYTimeToVy0) * 2 / airAcceleration) * 2);
                }
            }
            else
            {
                // Unlike the velocity version, a cast that finds no ground predicts zero air time
                // here.
                airTime = 0;
            }
        }
        else
        {
            if (yy <= 0)
            {
                airTime = 0;
            }
            else
            {
                airTime = time + Mathf.Sqrt(Mathf.Abs(downYTimeToVy0) * 2 / Mathf.Abs(gravity)) * 2;
                airUpTime = airTime / 2;
            }
        }


        return airTime;
    }

    /// <summary>
    /// Runs once per fixed step and returns false when there is no stun or the role is dying.
    /// stunTime1 counts down, clamped at zero.
    /// </summary>
    protected virtual bool ApplyStun()
    {
        if (allStunTime <= 0 || IsInDie) return false;

        float standUpTime = 1f;
        if (stunTime1 > 0)
        {
            stunTime1 -= Time.fixedDeltaTime;
            stunTime1 = Mathf.Max(0, stunTime1);
        }

        // stunTime2 is held at two fixed steps (0.04 s at 0.02) while the role is airborne and not
        // Down, so the air stun can only run out after landing.
        if (!isInGround && currentState != Battle.Enum.PossibleStates.Down)
        {
            if (stunTime2 > 0)
            {
                stunTime2 = Time.fixedDeltaTime * 2;
            }
        }
        else
        {
            if (stunTime2 > 0)
            {
                stunTime2 -= Time.fixedDeltaTime;
                stunTime2 = Mathf.Max(0, stunTime2);
            }
        }
        // This local holds the stand-up chosen this step. It is chosen only on the ground, while
        // no stand-up is running, the role is alive, and a hit animation is set but no longer
        // being played.
        string standUpAnimation = string.Empty;

        if (!IsInDie && isInGround && string.IsNullOrEmpty(this.standUpAnimation))
        {
            if (!IsDie)
            {
                standUpTime = 0.5f;
                if (currentHitAnimation != null && !doHitAnimation)
                {
                    if (currentState == Battle.Enum.PossibleStates.Down)
                    {
                        // When Down, a stand-up is picked only once under 0.5 s of stun remains:
                        // KnockBack1 or KnockDown1 gives StandUp1, and KnockBack2 gives StandUp2.
                        // Anything unmatched defaults to StandUp1.
                        if (allStunTime < 0.5f)
                        {
                            standUpTime = 0.5f;

                            if (currentHitAnimation == "KnockBack1" || currentHitAnimation == "FallDown1")
                            {
                                if (allStunTime < 0.5f)
                                {
                                    standUpTime = 0.5f;

                                    standUpAnimation = "StandUp1";
                                }
                            }
                            else if (currentHitAnimation == "KnockBack2" || currentHitAnimation == "FallDown2")
                            {
                                if (allStunTime < 0.7f)
                                {
                                    standUpTime = 0.7f;

                                    standUpAnimation = "StandUp2";
                                }
                            }
                            else if (currentHitAnimation == "KnockBack2" || currentHitAnimation == "FallDown2")
                            {
                                if (allStunTime < 0.8f)
                                {
                                    standUpTime = 0.8f;

                                    standUpAnimation = "StandUp2";
                                }
                            }
                            else if (currentHitAnimation == "KnockDown1")
                            {
                                if (allStunTime < 0.5f)
                                {
                                    standUpTime = 0.5f;

                                    standUpAnimation = "StandUp1";
                                }
                            }
                            else if (currentHitAnimation == "KnockDown2")
                            {
                                if (allStunTime < 0.6f)
                                {
                                    standUpTime = 0.6f;

                                    standUpAnimation = "StandUp2";
                                }
                            }
                            else if (currentHitAnimation == "KnockDown2")
                            {
                                if (allStunTime < 0.7f)
                                {
                                    standUpTime = 0.7f;

                                    standUpAnimation = "StandUp2";
                                }
                            }
                            else if (currentAirAnimation == "FallDown1")
                            {
                                if (allStunTime < 0.5f)
                                {
                                    standUpTime = 0.5f;

                                    standUpAnimation = "StandUp1";
                                }
                            }
                            else if (currentAirAnimation == "FallDown2")
                            {
                                if (allStunTime < 0.6f)
                                {
                                    standUpTime = 0.6f;

                                    standUpAnimation = "StandUp2";
                                }
                            }
                            else if (currentAirAnimation == "FallDown2")
                            {
                                if (allStunTime < 0.7f)
                                {
                                    standUpTime = 0.7f;

                                    standUpAnimation = "StandUp2";
                                }
                            }
                            else
                            {
                                standUpAnimation = "StandUp1";
                            }
                        }
                    }
                    else
                    {
                        // Outside Down, each knockback or knockdown waits until the stun left
                        // drops below its stand-up length: 0.5 s for StandUp1, and 0.7 s
                        // (KnockBack2) or 0.6 s (KnockDown2) for StandUp2.
                        if (currentHitAnimation == "KnockBack1")
                        {
                            if (allStunTime < 0.5f)
                            {
                                standUpTime = 0.5f;

                                standUpAnimation = "StandUp1";
                            }
                        }
                        else if (currentHitAnimation == "KnockBack2")
                        {
                            if (allStunTime < 0.7f)
                            {
                                standUpTime = 0.7f;

                                standUpAnimation = "StandUp2";
                            }
                        }
                        else if (currentHitAnimation == "KnockBack2")
                        {
                            if (allStunTime < 0.8f)
                            {
                                standUpTime = 0.8f;

                                standUpAnimation = "StandUp2";
                            }
                        }
                        else if (currentHitAnimation == "KnockDown1")
                        {
                            if (allStunTime < 0.5f)
                            {
                                standUpTime = 0.5f;

                                standUpAnimation = "StandUp1";
                            }
                        }
                        else if (currentHitAnimation == "KnockDown2")
                        {
                            if (allStunTime < 0.6f)
                            {
                                standUpTime = 0.6f;

                                standUpAnimation = "StandUp2";
                            }
                        }
                        else if (currentHitAnimation == "KnockDown2")
                        {
                            if (allStunTime < 0.7f)
                            {
                                standUpTime = 0.7f;

                                standUpAnimation = "StandUp2";
                            }
                        }
                    }


                    // A FallDown air animation can override the choice: FallDown1 uses 0.5 s with
                    // StandUp1, and FallDown2 uses 0.6 s with StandUp2.
                    if (currentAirAnimation == "FallDown1")
                    {
                        if (allStunTime < 0.5f)
                        {
                            standUpTime = 0.5f;

                            standUpAnimation = "StandUp1";
                        }
                    }
                    else if (currentAirAnimation == "FallDown2")
                    {
                        if (allStunTime < 0.6f)
                        {
                            standUpTime = 0.6f;

                            standUpAnimation = "StandUp2";
                        }
                    }
                    else if (currentAirAnimation == "FallDown2")
                    {
                        if (allStunTime < 0.7f)
                        {
                            standUpTime = 0.7f;
                            standUpAnimation = "StandUp2";
                        }
                    }
                }
            }
        }

        // Starts the stand-up only if it is new and the animator is not already in it. stunTime2
        // becomes 99% of its length (0.7 gives 0.693), so the stun ends just before the clip does.
        // Setting the field blocks reselection at the gate above.
        if (!string.IsNullOrEmpty(standUpAnimation) && this.standUpAnimation != standUpAnimation)
        {
            if (animator.GetCurrentAnimatorStateInfo(0).IsName(standUpAnimation) == false)
            {
                this.standUpAnimation = standUpAnimation;
                this.standUpAnimationSpeed = float.PositiveInfinity;
                this.standUpTime = standUpTime;
                stunTime2 = standUpTime - standUpTime * 0.01f;
                SetStatusNow(this.standUpAnimation);

                currentHitAnimationSpeed = 1;
                currentHitAnimation = string.Empty;
            }
        }

        // With a freeze active, the timers are held at one step and only the hit state is reset,
        // with no Idle status or AI change. Otherwise the full release runs.
        if (allStunTime <= 0)
        {
            if (realIsFreeze)
            {
                stunTime1 = Time.fixedDeltaTime;
                stunTime2 = Time.fixedDeltaTime;
                ReleaseFreezeStun();
                return true;
            }
            else
            {
                ReleaseStun();
            }
        }

        return true;
    }

    /// <summary>
    /// Clears all hit, air, stand-up and juggle state, then returns the role to Idle. tyg records
    /// whether a stand-up was running: if so the AI manager is told the stand-up ended, and if not
    /// the AI is switched directly.
    /// </summary>
    protected virtual void ReleaseStun()
    {
        SetAnimationSpeed(1);
        bool tyg = false;

        if (!standUpAnimation.Equals(string.Empty))
        {
            tyg = true;
        }

        hitAirTime = 0;
        standUpTime = 0;
        currentFallAnimationSpeed = 1;
        standUpAnimationSpeed = 1;
        standUpAnimation = string.Empty;

        currentHitAnimation = string.Empty;
        checkAirAnimation = false;
        currentAirAnimation = string.Empty;

        skillInvincible = false;
        skillGravityScale = 1;
        doHitAnimation = false;
        airJuggleHits = 0;
        airJuggleHitTime = -1f;

        currentState = Battle.Enum.PossibleStates.Stand;
        IsHurt = false;
        IsHitBack = false;

        SetStutus("Idle");
        // Finishes an attack that GetHit marked as cut.
        if (IsCut)
        {
            AttackEnd();
            IsCut = false;
        }

        if (tyg)
        {
            if (aiManager != null) aiManager.OnEndStandUp();
        }
        else
        {
            ChangeAI();
        }
    }

    /// <summary>
    /// Same field reset as ReleaseStun, but it leaves status, cut attacks and AI alone, so a frozen
    /// role stays as it is.
    /// </summary>
    protected void ReleaseFreezeStun()
    {
        SetAnimationSpeed(1);
        hitAirTime = 0;
        standUpTime = 0;
        currentFallAnimationSpeed = 1;
        standUpAnimationSpeed = 1;
        standUpAnimation = string.Empty;

        currentHitAnimation = string.Empty;
        checkAirAnimation = false;
        currentAirAnimation = string.Empty;

        skillInvincible = false;
        skillGravityScale = 1;
        doHitAnimation = false;
        airJuggleHits = 0;
        airJuggleHitTime = -1f;



        currentState = Battle.Enum.PossibleStates.Stand;
        IsHurt = false;
        IsHitBack = false;
    }


    /// <summary>
    /// Plays one random clip under the role's data name, and only for non-3D effects; it returns
    /// true either way.
    /// </summary>
    public override bool ISPlaySoundEffect(Common.SoundEffect soundEffect)
    {
        string name = Util.Random.GetRandom(soundEffect.soundNames);
        if (!soundEffect.isSound3D)
        {
            M.BaseISingleton<InGameSoundManager>.I.PlaySound(Data.name, name);
        }
        return true;
    }
}
