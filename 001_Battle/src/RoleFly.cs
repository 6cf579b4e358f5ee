/*
 * Handles how a hovering combat role reacts to being hit, how it counts down the stun that
 * follows, and how it moves under forces each physics step. GetHit applies damage and hit effects,
 * picks a reaction animation, pushes the body and sets stunTime1, stunTime2, currentHitAnimation
 * and doHitAnimation. ApplyPhysic runs the KnockBack or AirHit to Fall to FallDown chain and
 * enters the Down state on landing. ApplyStun counts the stun timers down, starts a StandUp clip
 * near the end, and calls ReleaseStun once no stun is left. ReleaseStun clears every field the
 * other three share and returns the role to Idle with hovering turned back on.
 */
using System;
using System.Linq;
using UnityEngine;
using M;
using M.Common;
using M.Effect;

using com.ootii.Messages;
using com.ootii.Helpers;
using com.ootii.Physics;

using Battle;
using Battle.Enum;
using Battle.Commom;

/// <summary>
/// Overrides the hit reaction, stun countdown and physics step of RoleBase for a role that hovers
/// above the ground by a buoyant force instead of standing on it.
/// </summary>
public class RoleFly : RoleBase
{
    public RoleFly()
    {
        
    }

    /// <summary>
    /// Returns flags for the caller: isHit, isArmor when the reaction was absorbed, isAirHit, and
    /// isPlayAnimation when a reaction or death animation was started. fromAttack is cast to
    /// BattleStageObject and data to Hit with direct casts, so other types throw
    /// InvalidCastException.
    /// </summary>
    public override GetHitResult GetHit(UnityEngine.Object fromAttack, object data, Vector3 position, Quaternion rotation)
    {
        // A fresh result has every flag false, and that is what the early returns below hand back.
        GetHitResult hitResult = new GetHitResult();
        // An invincible or already dying role takes nothing: no damage, no effect and no push, and
        // isHit stays false.
        if (realInvincible||IsInDie)return hitResult;
        // Set before the damage roll, so a miss still reports isHit true even though nothing else
        // happens.
        hitResult.isHit = true;
        Hit hit = (Hit)data;
        BattleStageObject from = (BattleStageObject)fromAttack;
        // GetHurt works out the damage from the attacker's data, its buff controller and the hit;
        // a null result or a miss only shows a Miss number with 0 damage.
        HurtVo damageData = GetHurt(from.Data, from.m_buffController,hit);
        if (damageData==null||damageData.miss)
        {
            SetUIBloodHurt(0, GameInfo.HurtType.Miss);
            return hitResult;
        }
        
        // isInAirKnockBack and isAddStunTimeByVelocity record that a knock-back or air-hit
        // reaction is already playing; both knock-back flags are recomputed from the final
        // animation name further down.
        bool isAirHit = false, isInAirKnockBack = false, isAddStunTimeByVelocity = false, useknockBacksAnimation = false, useAirKnockBacksAnimation = false;
        float pushForceY = 0;
        string animationName = string.Empty;
        // First choice of animation from hit type and strength. KnockBack hits always count as
        // airborne, even from the ground. Crumple maps to KnockBack2. A strength not listed leaves
        // the name empty, and later steps fall back to Hit1.
        if (hit.hitAnimation == HitAnimation.KnockBack)
        {
            if (hit.hitStrength == HitStrengh.Light)
            {
                animationName = "KnockBack1";
            }
            else if(hit.hitStrength== HitStrengh.Medium)
            {
                animationName = "KnockBack2";
            }
            else if (hit.hitStrength == HitStrengh.Heavy)
            {
                animationName = "KnockBack2";
            }
            useAirKnockBacksAnimation = true;
            isAirHit = true;
        }
        else
        {
            // On the ground a hit is either a knock-down or a standing flinch; only knock-down
            // sets useknockBacksAnimation here.
            if (isInGround)
            {
                if (hit.hitStrength == HitStrengh.Crumple)
                {
                    animationName = "KnockBack2";
                }
                else if (hit.hitAnimation == HitAnimation.KnockDown)
                {
                    if (hit.hitStrength == HitStrengh.Light)
                    {
                        animationName = "KnockDown1";
                    }
                    else if (hit.hitStrength == HitStrengh.Medium)
                    {
                        animationName = "KnockDown2";
                    }
                    else if (hit.hitStrength == HitStrengh.Heavy)
                    {
                        animationName = "KnockDown2";
                    }
                    useknockBacksAnimation = true;
                }
                else
                {
                    if (hit.hitStrength == HitStrengh.Light)
                    {
                        animationName = "Hit1";
                    }
                    else if (hit.hitStrength == HitStrengh.Medium)
                    {
                        animationName = "Hit2";
                    }
                    else if (hit.hitStrength == HitStrengh.Heavy)
                    {
                        animationName = "Hit2";
                    }
                }
            }
            else
            {
                
                // Any hit other than KnockBack that lands while airborne gets an AirHit clip and
                // is treated as an air hit.
                if (hit.hitStrength == HitStrengh.Crumple)
                {
                    animationName = "KnockBack2";
                }
                else if (hit.hitStrength == HitStrengh.Light)
                {
                    animationName = "AirHit1";
                }
                else if (hit.hitStrength == HitStrengh.Medium)
                {
                    animationName = "AirHit2";
                }
                else if (hit.hitStrength == HitStrengh.Heavy)
                {
                    animationName = "AirHit2";
                }
                isAirHit = true;
            }
        }
        HitEffectOptions hitEffect = defaultHitParticle != null && defaultHitParticle.hitEffects.Length > 0 ? Util.Random.GetRandom(defaultHitParticle.hitEffects) : null;
        // The hit's own effect list replaces the default particle set when overrideHitEffects is
        // on. An empty or null list gives no effect, which later means a default freeze time of
        // 0.6 or 0.8 seconds.
        if (hit.overrideHitEffects)
        {
            hitEffect = hit.hitEffects != null && hit.hitEffects.Length > 0 ? Util.Random.GetRandom(hit.hitEffects) : null;
        }
        else
        {
            hitEffect = defaultHitParticle != null && defaultHitParticle.hitEffects.Length > 0 ? Util.Random.GetRandom(defaultHitParticle.hitEffects) : null;
        }
        

        RoleBase fromRole = fromAttack as RoleBase;
        bool isHurt = true;



        // Damage is applied before the armor check, so armored or steel-body roles still lose
        // health and show the effect; only the flinch and the push are skipped.
        Hurt(damageData,fromRole);

        // The knock-back direction follows the attacker's facing, not the relative position of the
        // two roles.
        HurtRepelDir = fromRole.Face;
        // The combo counter only advances when this role's data type is "enemy" and the combo
        // manager is valid.
        if (_data.type == "enemy")
        {
            if (InGameComboManager.IsValid())
                InGameComboManager.I.SetCombo();
        }
        if (hitEffect != null)
        {
            // The particle is spawned only when its data is present, and its pool is registered
            // before EffManagers creates the instance from it.
            if (hitEffect.hitParticleVo.hasData)
            {
                EffectManager.I.RegisterAssetPool(hitEffect.hitParticleVo);
                Vector3 pos = Vector3.zero;
                // Anchor for the effect: Bottom uses the transform position, Center uses
                // ActorCenter, and Top uses the top middle of the hurt collider. Any other value
                // keeps the world origin.
                if (hitEffect.effectbasedUpon== EffectBodyBones.Bottom)
                {
                    pos = m_transform.position;
                }
                else if (hitEffect.effectbasedUpon == EffectBodyBones.Center)
                {
                    pos = ActorCenter;
                }
                else if (hitEffect.effectbasedUpon == EffectBodyBones.Top)
                {
                    pos = new Vector3(HurtCollider2d.bounds.center.x, HurtCollider2d.bounds.max.y, HurtCollider2d.bounds.center.z);
                }
                // TransformVector applies the role's rotation and scale to the offset, so a local
                // offset follows the way the role faces.
                pos += m_transform.TransformVector(hitEffect.effectOffset);


                var eff = EffManagers.Create2dEffect(hitEffect.hitParticleVo.id, m_transform, pos, m_transform.rotation);
                BaseISingleton<FixedMirrorManager>.I.CheckFixedOwnerEffect(gameObject, eff.gameObject);
                // Every renderer under the effect is moved to the hit effect's layer, except
                // objects that carry a CustomLayerSet component.
                eff.WalkChildren(eff.gameObject,(GameObject obj) =>
                {
                    if (obj.GetComponent<Renderer>() && obj.GetComponent<CustomLayerSet>() == null)
                    {
                        obj.layer = hitEffect.layer;
                    }
                });
            }
            // The hit sound plays whenever an effect was chosen, even if it had no particle data.
            HitEffectSound(hitEffect, fromAttack);
        }

        // Armor, steel body or a positive hitRecover absorb the reaction: no shake, no push and no
        // animation. hitRecover is loaded from _data.hitRecover when a standing flinch starts,
        // further down.
        if (realArmor || hitRecover > 0 || realSteelBody)
        { 
            hitResult.isArmor = true;

            return hitResult;
        }
        if (isHurt) HurtShake();
        ShakeEvent(hit.hitShakeType, hit.shakeDensity, hit.shakeTime);
        // stunTime2 starts each hit at zero. Only the airborne branch sets it again, to the air
        // time plus half a second.
        stunTime2 = 0;
        pushForceY = hit.pushForce.Value.y;
        // Looks at the reaction already playing: an air-hit clip sets isAddStunTimeByVelocity, and
        // a knock-back clip sets isInAirKnockBack. Both make the new hit continue the current
        // airborne reaction.
        if ((string.IsNullOrEmpty(currentHitAnimation) == false && currentHitAnimation == currentAirAnimation) || currentHitAnimation== "AirHit1" 
            || currentHitAnimation == "AirHit2" || currentHitAnimation == "AirHit2")
        {
            isAddStunTimeByVelocity = true;
        }
        else if(currentHitAnimation=="KnockBack1" || currentHitAnimation == "KnockBack2"
            || currentHitAnimation == "KnockBack2")
        {
            isInAirKnockBack = true;
        }
        // The airborne branch runs for air hits, for pushes with an upward part, and for roles
        // still inside an air reaction.
        if (isAirHit || pushForceY > 0 || isInAirKnockBack || isAddStunTimeByVelocity)
        {
            if (pushForceY > 0)
            {
                // Juggle decay: each earlier juggle hit takes 20% of the base upward push away,
                // with a floor of 20%. With push y 10: 0 earlier hits give 10, 1 gives 8, 3 gives
                // 4, and 5 would give 0 but is clamped to 2.
                pushForceY = hit.pushForce.Value.y - hit.pushForce.Value.y * airJuggleHits * .2f;
                pushForceY = Mathf.Max(hit.pushForce.Value.y * .2f, pushForceY);
                airJuggleHits++;
            }
            // The helpers return the total air time and, through out, the rising part of it. The
            // start is either zero vertical velocity or the current one, depending on
            // resetPreviousYPush.
            hitAirTime = 0;
            hitAirUpTime = 0;
            
            if (hit.pushForce.Type == UnityEngine.ForceMode.Force)
            {
                hitAirTime = GetAirTimeByForce(hit.resetPreviousYPush ? 0 : m_rigidbody2d.velocity.y, pushForceY, UnityEngine.Physics2D.gravity.y, hit.pushForce.Duration, m_rig_gravityScale, out hitAirUpTime);
            }
            else if (hit.pushForce.Type == UnityEngine.ForceMode.Impulse)
            {
                hitAirTime = GetAirTimeByImpulseForce(hit.resetPreviousYPush ? 0 : m_rigidbody2d.velocity.y, pushForceY, UnityEngine.Physics2D.gravity.y, m_rig_gravityScale, out hitAirUpTime);
            }
            else if (hit.pushForce.Type == UnityEngine.ForceMode.VelocityChange)
            {
                // With VelocityChange the push is a velocity itself, so it is either used on its
                // own or added to the current vertical speed.
                hitAirTime = GetAirTimeByVelocity(hit.resetPreviousYPush ? pushForceY : m_rigidbody2d.velocity.y + pushForceY, UnityEngine.Physics2D.gravity.y, m_rig_gravityScale, out hitAirUpTime);
            }

            // A knock-back that would barely rise (0.1 s or less) gets an extra impulse so it
            // still pops up. Here upTime = sqrt(1/(g*scale)) and the impulse gives a velocity of
            // upTime*g*scale, which takes exactly upTime to stop rising.
            if (hitAirUpTime <= .1f && useAirKnockBacksAnimation)
            {
                Force upForce = Force.Allocate();
                upForce.Type = UnityEngine.ForceMode.Impulse;
                float gravity = Mathf.Abs(UnityEngine.Physics2D.gravity.y);
                // Example with g 9.81 and scale 1: upTime is about 0.319 s and the lift is about
                // 3.13 units/s, so hitAirTime grows by about 0.64 s to cover the rise and the
                // fall.
                float upTime = Mathf.Sqrt(1f / (gravity * m_rig_gravityScale));
                upForce.Value.y = upTime * gravity * m_rig_gravityScale * m_rigidbody2d.mass;
                AddForce(upForce, false, false, false);
                Force.Release(upForce);
                hitAirUpTime = upTime;
                hitAirTime += hitAirUpTime * 2f;
            }
            // A knock-back already playing is kept instead of being restarted with a new name.
            if (isInAirKnockBack)
            {
                animationName = currentHitAnimation;
            }

            // With real air time, moveForce is the estimated horizontal travel over hitAirTime,
            // worked out from the push, the mass and, unless the push resets x, the current x
            // velocity.
            if (hitAirUpTime > .1f)
            {
                float moveForce = 0;
                if (hit.pushForce.Type == UnityEngine.ForceMode.Force)
                {
                    if (hit.resetPreviousXPush)
                    {
                        moveForce = hitAirTime + (.5f * hit.pushForce.Value.x / m_rigidbody2d.mass) * hitAirTime;
                    }
                    else moveForce = m_rigidbody2d.velocity.x * hitAirTime + (.5f * hit.pushForce.Value.x / m_rigidbody2d.mass) * hitAirTime;
                }
                else if (hit.pushForce.Type == UnityEngine.ForceMode.Impulse)
                {
                    if (hit.resetPreviousXPush)
                    {
                        moveForce = (hit.pushForce.Value.x / m_rigidbody2d.mass) * hitAirTime;
                    }
                    else moveForce = (m_rigidbody2d.velocity.x + hit.pushForce.Value.x / m_rigidbody2d.mass) * hitAirTime;
                }
                else if (hit.pushForce.Type == UnityEngine.ForceMode.VelocityChange)
                {
                    if (hit.resetPreviousXPush)
                    {
                        moveForce = (hit.pushForce.Value.x) * hitAirTime;
                    }
                    else moveForce = (m_rigidbody2d.velocity.x + hit.pushForce.Value.x) * hitAirTime;
                }

                // Travel over one unit turns the reaction into KnockBack1. Example: an Impulse
                // push with x 6, mass 2, reset x and hitAirTime 0.5 gives 3 * 0.5 = 1.5, which
                // selects KnockBack1.
                if (Mathf.Abs(moveForce) > 1)
                {
                    animationName = "KnockBack1";
                }
                // A flinch, or no animation, while airborne becomes a fresh AirHit picked by
                // strength if no air animation is running. Otherwise the current air animation
                // continues.
                if (animationName == "Hit1" || animationName == "Hit2" || animationName == "Hit2" || string.IsNullOrEmpty(animationName))
                {
                    if (string.IsNullOrEmpty(currentAirAnimation))
                    {
                        if (hit.hitStrength == HitStrengh.Light)
                        {
                            animationName = "AirHit1";
                        }
                        else if (hit.hitStrength == HitStrengh.Medium)
                        {
                            animationName = "AirHit2";
                        }
                        else if (hit.hitStrength == HitStrengh.Heavy)
                        {
                            animationName = "AirHit2";
                        }
                        currentHitAnimationSpeed = Mathf.Infinity;
                    }
                    else
                    {
                        animationName = currentAirAnimation;
                    }

                }
                else if (string.IsNullOrEmpty(currentAirAnimation))
                {
                    if (useAirKnockBacksAnimation)
                    {
                        currentHitAnimationSpeed = Mathf.Infinity;
                    }
                }
                else
                {
                    animationName = currentAirAnimation;
                }
            }
            else
            {
                // With a short rise the current air animation, if there is one, is kept instead of
                // starting a new clip.
                if (string.IsNullOrEmpty(currentAirAnimation))
                {
                    currentHitAnimationSpeed = Mathf.Infinity;
                }
                else
                {
                    animationName = currentAirAnimation;
                }
                
            }

            // Juggle lift: while airborne inside the same air animation, each hit adds the same
            // fixed impulse as above. This stops once maxAirJuggleHitTime seconds have passed
            // since the first juggle hit.
            if ((string.IsNullOrEmpty(currentAirAnimation) == false && animationName == currentAirAnimation) || isInAirKnockBack)
            {
                if (!isInGround)
                {
                    // A value of zero or less means no juggle window is open; ReleaseStun sets it
                    // to -1, so the first juggle hit stamps the start time.
                    if (airJuggleHitTime <= 0)
                    {
                        airJuggleHitTime = Time.fixedTime;
                    }
                    if (Time.fixedTime - airJuggleHitTime < maxAirJuggleHitTime)
                    {
                        Force juggleForce = Force.Allocate();
                        juggleForce.Type = UnityEngine.ForceMode.Impulse;
                        float gravity = Mathf.Abs(UnityEngine.Physics2D.gravity.y);
                        float upTime = Mathf.Sqrt(1f / (gravity * m_rig_gravityScale));
                        juggleForce.Value.y = upTime * gravity * m_rig_gravityScale * m_rigidbody2d.mass;
                        // The third flag is in the position that receives resetPreviousYPush at
                        // the final AddForce call, so this lift is passed with a Y reset, unlike
                        // the knock-back lift above.
                        AddForce(juggleForce, false, true, false);
                        Force.Release(juggleForce);
                    }
                }
            }
                

            // Closing choice. Grounded with no name gives Hit1. Any air or knock-back clip sets
            // stunTime2 = hitAirTime + 0.5 (for example 0.64 gives 1.14) and flags an air hit.
            // Anything else drops the vertical push so the target stays down.
            if (string.IsNullOrEmpty(animationName) && isInGround)
            {
                if (string.IsNullOrEmpty(animationName))
                {
                    animationName = "Hit1";
                }
                currentHitAnimationSpeed = 1;
            }
            else if (animationName == "AirHit1" || animationName == "AirHit2" || animationName == "AirHit2" || animationName == "KnockBack1" || animationName == "KnockBack2" || animationName == "KnockBack2" || animationName == currentAirAnimation)
            {
                stunTime2 = hitAirTime + .5f;
                if (!isAirHit)
                {
                    isAirHit = true;
                }
            }
            else
            {
                pushForceY = 0;
            }
        }
        else
        {
            // Off the airborne path every hit plays as a grounded flinch, with Hit1 as the
            // fallback.
            if (string.IsNullOrEmpty(animationName))
            {
                animationName = "Hit1";
            }
            currentHitAnimationSpeed = 1f;
        }

        // The Hit's pushForce is cloned so that replacing its y with the decayed value does not
        // change the Hit shared by later targets.
        Force force = CloneObject.Clone(hit.pushForce) as Force;


        force.Value = new Vector3(force.Value.x, pushForceY);
        AddForce(force, hit.resetPreviousXPush, hit.resetPreviousYPush, hit.resetPreviousZPush);

        // Recomputed from the final animation name, because the air logic above may have swapped
        // KnockDown, KnockBack and AirHit names.
        useknockBacksAnimation = animationName == "KnockDown1" || animationName == "KnockDown2" || animationName == "KnockDown2";
        useAirKnockBacksAnimation = animationName == "KnockBack1" || animationName == "KnockBack2" || animationName == "KnockBack2";
        if (useknockBacksAnimation)
        {
            // A knock-down sets the hit stun to infinity; it is not ended by a timer in this
            // class.
            currentHitStunTime = Mathf.Infinity;
        }

        // While idle, running or backing off, the role's own move speed is removed from x velocity
        // when both point the same way, clamped at zero. Velocity 5 with move 3 leaves 2; move 7
        // leaves 0.
        if (curretStuts == "Idle" || curretStuts == "Run" || curretStuts== "Back")
        {
            Vector3 velocity = m_rigidbody2d.velocity;
            if (moveVelocity.x > 0 && velocity.x > 0)
            {
                if (moveVelocity.x > velocity.x)
                {
                    velocity.x = 0;
                }
                else velocity.x -= moveVelocity.x;
            }
            else if (moveVelocity.x < 0 && velocity.x < 0)
            {
                if (moveVelocity.x < velocity.x)
                {
                    velocity.x = 0;
                }
                else velocity.x -= moveVelocity.x;
            }
            m_rigidbody2d.velocity = velocity;
        }
          

        // Living roles, and dead ones still in the air, play a reaction. A grounded dead role that
        // is not in a knock-down goes straight to DeathAction.
        if (!IsDie||isAirHit)
        {
            hitResult.isAirHit = isAirHit;

            // During an ongoing air reaction only the freeze time is extended, to the effect's
            // freezingTime or 0.6 s. The clip name is stored only if no hit animation is currently
            // marked as playing.
            if (isInAirKnockBack || isAddStunTimeByVelocity)
            {
                stunTime1 = Mathf.Max(hitEffect == null ? .6f : hitEffect.freezingTime, stunTime1);
                if (!doHitAnimation) currentHitAnimation = animationName;
            }
            else if (useAirKnockBacksAnimation == false && useknockBacksAnimation == false)
            {
                if (hitRecover <= 0 || isAirHit)
                {
                    // A missing state falls back to Hit1, but only for airborne hits; a grounded
                    // hit passes its name to SetStutus unchanged.
                    if (IsExistStatus(animationName) == false && isAirHit)
                    {
                        animationName = "Hit1";
                    }

                    CancelAIInvoke();
                    // IsCut marks an interrupted attack, so ReleaseStun later calls AttackEnd to
                    // close it.
                    if (IsAttackAniIng)
                    {
                        IsCut = true;
                    }
                    // A sprinting role keeps its sprint: the AI is cancelled, but no flinch
                    // animation or hit stun is started.
                    if (!IsSprint)
                    {
                        if (IsASetAttack)
                        {
                            IsASetAttack = false;
                            ASetNum = 0;
                            Debug.Log("连击被打断了");
                        }
                        BreakeSkillAndAttack();
                        // A frozen animator (speed 0) is resumed only when the state actually
                        // changes; otherwise the freeze frame stays.
                        if (animator.speed == 0 && curretStuts != animationName)
                        {
                            SetAnimationSpeed(1);
                        }
                        SetStutus(animationName);
                        BackLongPress();
                        stunTime1 = Mathf.Max(hitEffect == null ? .6f : hitEffect.freezingTime, stunTime1);
                        IsHurt = true;
                        // From here hitRecover is positive, so the armor check at the top absorbs
                        // later hits until it drops back to zero elsewhere.
                        hitRecover = _data.hitRecover;
                        currentHitAnimation = animationName;
                        doHitAnimation = true;
                        hitResult.isPlayAnimation = true;
                    }
                }
            }
            else if (useAirKnockBacksAnimation || useknockBacksAnimation)
            {
                // Bosses never get knocked back or down. For others, movement is zeroed and the
                // state is forced at once with SetStatusNow.
                if (!IsBoss && !IsInDie)
                {
                    CancelAIInvoke();
                    moveVelocity = Vector2.zero;
                    SetAnimationSpeed(1f);
                    bool temp = IsExistStatus(animationName);
                    if (temp == false)
                    {
                        animationName = "Hit1";
                    }
                    SetStatusNow(animationName);
                    // Only roles whose data type is "enemy" have their skill or attack broken by a
                    // knock-back.
                    if (_data.type == "enemy")
                    {
                        BreakeSkillAndAttack();
                    }
                    // Knock reactions freeze for at least 0.8 s when no hit effect was chosen,
                    // longer than the 0.6 s of a flinch.
                    stunTime1 = Mathf.Max(hitEffect == null ? .8f : hitEffect.freezingTime, stunTime1);
                    currentHitAnimation = animationName;
                    doHitAnimation = true;
                    BackLongPress();
                    hitResult.isPlayAnimation = true;
                }
            }
        }
        else if(useknockBacksAnimation ==false)
        {

            // The argument true marks a death that happens during a hit; ApplyStun calls
            // DeathAction(false) once a grounded death clip has finished.
            DeathAction(true);
            hitResult.isPlayAnimation = true;
        }
        
        // A dead role gets a stun so long that the timers cannot release it; only the death
        // handling moves it on.
        if (IsDie)
        {
            stunTime1 = 99999;
        }
        return hitResult;

    }
    /// <summary>
    /// 减少眩晕时间和播放眩晕动作
    /// </summary>
    protected override bool ApplyStun()
    {
        // Runs on the fixed step, since the timers use fixedDeltaTime. It returns false without
        // touching timers when no stun remains, the role is dying, or it is frozen.
        if (allStunTime <= 0 || IsInDie || realIsFreeze)
            return false;
        float lenght = 1;
        // stunTime1 is the freeze part and counts down to zero.
        if (stunTime1 > 0)
        {
            stunTime1 -= Time.fixedDeltaTime;
            stunTime1 = Mathf.Max(0, stunTime1);
        }
        // While airborne, not Down and not hovering, a positive stunTime2 is pinned to two fixed
        // steps (0.04 s at a 0.02 s step), so it cannot run out mid-air. It resumes counting down
        // after landing.
        if (!isInGround && currentState != PossibleStates.Down && !useBuoyantForce)
        {
            if(stunTime2 > 0)
                stunTime2 = Time.fixedDeltaTime*2;
        }
        else {
            if (stunTime2 > 0)
            {
                stunTime2 -= Time.fixedDeltaTime;
                stunTime2 = Mathf.Max(0, stunTime2);
            }
        }

        
        string standUpName = string.Empty;
        // A stand-up is chosen only on the ground, outside the dying state, and when no stand-up
        // is already running.
        if (IsInDie == false && isInGround && string.IsNullOrEmpty(standUpAnimation))//不是死亡状态，失去地上，不存在站起动作
        {
            if(IsDie)
            {
                AnimatorStateInfo animatorStateInfo = animator.GetCurrentAnimatorStateInfo(0);
                // A dead role finishes with DeathAction(false) once its fall-down clip is at least
                // 99% through in the Down state, or right away after a knock-down.
                if ((IsDie && currentState == PossibleStates.Down && animatorStateInfo.IsName(currentAirAnimation) && animatorStateInfo.normalizedTime > .99f)//死亡到地上的动作ab
                    || currentHitAnimation == "KnockDown1" || currentHitAnimation == "KnockDown2" || currentHitAnimation == "KnockDown2")
                {
                    DeathAction(false);
                }
            }
            else
            {
                // lenght is the time kept back for the stand-up clip; the stand-up starts once the
                // remaining stun drops below it. For example, KnockBack2 waits until less than 0.7
                // s is left.
                lenght = .5f;
                // Only after the hit clip has been marked finished, since doHitAnimation must be
                // false.
                if (currentHitAnimation != null && doHitAnimation == false)
                {
                    // In the Down state the whole table is checked only once less than half a
                    // second is left; any clip not listed then gets StandUp1.
                    if (currentState == PossibleStates.Down)
                    {
                        if (allStunTime < .5f)
                        {
                            lenght = .5f;
                            if (currentHitAnimation == "KnockBack1" || currentHitAnimation == "FallDown1")
                            {
                                if (allStunTime < .5f)//预留0.5秒作为站起的动作
                                {
                                    lenght = .5f;
                                    standUpName = "StandUp1";
                                }
                            }
                            else if (currentHitAnimation == "KnockBack2" || currentHitAnimation == "FallDown2")
                            {
                                if (allStunTime < .7f)
                                {
                                    lenght = .7f;
                                    standUpName = "StandUp2";
                                }
                            }
                            else if (currentHitAnimation == "KnockBack2" || currentHitAnimation == "FallDown2")
                            {
                                if (allStunTime < .8f)
                                {
                                    lenght = .8f;
                                    standUpName = "StandUp2";
                                }
                            }
                            else if (currentHitAnimation == "KnockDown1")
                            {
                                if (allStunTime < .5f)//预留0.5秒作为站起的动作
                                {
                                    lenght = .5f;
                                    standUpName = "StandUp1";
                                }
                            }
                            else if (currentHitAnimation == "KnockDown2")
                            {
                                if (allStunTime < .6f)
                                {
                                    lenght = .6f;
                                    standUpName = "StandUp2";
                                }
                            }
                            else if (currentHitAnimation == "KnockDown2")
                            {
                                if (allStunTime < .7f)
                                {
                                    lenght = .7f;
                                    standUpName = "StandUp2";
                                }
                            }
                            else if (currentAirAnimation == "FallDown1")
                            {
                                if (allStunTime < .5f)//预留0.5秒作为站起的动作
                                {
                                    lenght = .5f;
                                    standUpName = "StandUp1";
                                }
                            }
                            else if (currentAirAnimation == "FallDown2")
                            {
                                if (allStunTime < .6f)
                                {
                                    lenght = .6f;
                                    standUpName = "StandUp2";
                                }
                            }
                            else if (currentAirAnimation == "FallDown2")
                            {
                                if (allStunTime < .7f)
                                {
                                    lenght = .7f;
                                    standUpName = "StandUp2";
                                }
                            }
                            else
                            {
                                standUpName = "StandUp1";
                            }
                        }
                    }
                    else
                    {
                        // Outside Down, the hit clip is checked first and the fall-down clip
                        // second, so a matching FallDown name overrides the hit clip's pick.
                        if (currentHitAnimation == "KnockBack1")
                        {
                            if (allStunTime < .5f)//预留0.5秒作为站起的动作
                            {
                                lenght = .5f;
                                standUpName = "StandUp1";
                            }
                        }
                        else if (currentHitAnimation == "KnockBack2")
                        {
                            if (allStunTime < .7f)
                            {
                                lenght = .7f;
                                standUpName = "StandUp2";
                            }
                        }
                        else if (currentHitAnimation == "KnockBack2")
                        {
                            if (allStunTime < .8f)
                            {
                                lenght = .8f;
                                standUpName = "StandUp2";
                            }
                        }
                        else if (currentHitAnimation == "KnockDown1")
                        {
                            if (allStunTime < .5f)//预留0.5秒作为站起的动作
                            {
                                lenght = .5f;
                                standUpName = "StandUp1";
                            }
                        }
                        else if (currentHitAnimation == "KnockDown2")
                        {
                            if (allStunTime < .6f)
                            {
                                lenght = .6f;
                                standUpName = "StandUp2";
                            }
                        }
                        else if (currentHitAnimation == "KnockDown2")
                        {
                            if (allStunTime < .7f)
                            {
                                lenght = .7f;
                                standUpName = "StandUp2";
                            }
                        }
                        if (currentAirAnimation == "FallDown1")
                        {
                            if (allStunTime < .5f)//预留0.5秒作为站起的动作
                            {
                                lenght = .5f;
                                standUpName = "StandUp1";
                            }
                        }
                        else if (currentAirAnimation == "FallDown2")
                        {
                            if (allStunTime < .6f)
                            {
                                lenght = .6f;
                                standUpName = "StandUp2";
                            }
                        }
                        else if (currentAirAnimation == "FallDown2")
                        {
                            if (allStunTime < .7f)
                            {
                                lenght = .7f;
                                standUpName = "StandUp2";
                            }
                        }
                    }
                }
            }
        }
        // Each stand-up starts only once, and not while its state is already playing.
        if (string.IsNullOrEmpty(standUpName) == false && standUpAnimation != standUpName)
        {
            if (animator.GetCurrentAnimatorStateInfo(0).IsName(standUpName) == false)
            {
                standUpAnimation = standUpName;
                standUpAnimationSpeed = Mathf.Infinity;
                standUpTime = lenght;
                // stunTime2 is set just under the clip length (0.7 gives 0.693) so the stun runs
                // out as the stand-up finishes. Clearing currentHitAnimation keeps the same
                // stand-up from being picked again.
                stunTime2 = lenght - (lenght * .01f);
                SetStutus(standUpAnimation);
                currentHitAnimationSpeed = 1;
                currentHitAnimation = string.Empty;
            }
        }
        // Release happens on the same tick the remaining stun reaches zero.
        if (allStunTime <= 0)
        {
            ReleaseStun();
        }
        return true;
    }

    protected override void ReleaseStun()
    {
        // Hovering is turned back on, and the juggle count, juggle window, air and hit animations
        // and Down state are all cleared, so the next hit starts from scratch.
        useBuoyantForce = true;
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
        // -1 marks the juggle window as closed; GetHit opens a new one on the next air juggle.
        airJuggleHitTime = -1;
        currentState = PossibleStates.Stand;

        IsHurt = false;
        IsHitBack = false;
        SetAnimationSpeed(1);
        SetStutus("Idle");
        // An attack cut by a hit is closed here, after the stun, not at the moment of the hit.
        if (IsCut)
        {
            AttackEnd();
            IsCut = false;
        }
        // The AI gets a new decision only after all reaction state has been reset.
        ChangeAI();
    }
    /// <summary>
    /// 施加物理效果
    /// </summary>
    public override void ApplyPhysic()
    { 
        // Runs every physics step. Gravity scale is set again each time, so changes to
        // gravityScale take effect on the next step.
        m_rigidbody2d.gravityScale = gravityScale;
        pullInGravityScale = 1;
        Vector2 _velocity = moveVelocity;
        // Outside Run, Back and Rush the role's own movement is zeroed, unless it is Attack5 with
        // career 2, or IsMoveArrow is set and career is not 1.
        if (curretStuts != "Run" && curretStuts !="Back" && curretStuts != "Rush")
        {
            bool isSetMoveZreo = false;
            if (curretStuts == "Attack5" && career != 2)
            {
                isSetMoveZreo = true;
            }
            if (!isSetMoveZreo && !IsMoveArrow && career!=1)
            {
                isSetMoveZreo = true;
            }
            if (isSetMoveZreo)
            {
                _velocity = Vector2.zero;
            }
        }
        // Movement is applied only when no stun is left, no skill or attack is running, no sprint
        // is on, and the target is non-zero.
        if (allStunTime <= 0 && !IsInSkillAndAttack()&&!IsSprint && !Mathf.Approximately(_velocity.magnitude, 0))
        {
            Force force = Force.Allocate();
            force.Type = ForceMode.VelocityChange;
            // Reversing direction adds the whole target velocity: target 4 with current -2 gives
            // 2. Same direction adds only the gap to the target: current 3 gives +1, and current 5
            // gives -1.
            if ((_velocity.x > 0 && m_rigidbody2d.velocity.x < 0) || (_velocity.x < 0 && m_rigidbody2d.velocity.x > 0))
            {
                force.Value = _velocity;
            }
            else
            {
                // The change is capped at the target's own size, so one step never adds more than
                // the move velocity itself.
                Vector2 newVelocity = _velocity - new Vector2(m_rigidbody2d.velocity.x, 0);
                newVelocity = newVelocity.magnitude > _velocity.magnitude ? _velocity : newVelocity;
                force.Value = newVelocity;
            }
            ApplyForce(force, false, false, false);
            Force.Release(force);
        }

        Vector2 value = Vector2.zero;
        // Hover: for each ground raycast the vertical force needed to hold buoyantHeight is worked
        // out. value is overwritten on every pass, so the last hit's result is the one applied.
        if (useBuoyantForce && buoyantHeight > 0)
        {
            ApplyRayCastHitGroundInfo();

            for (int i = 0; i< raycastHitGroundInfoNum; i++)
            {
                // Positive when the body is below its hover height, negative when above it.
                float heightBuoyancy = buoyantHeight - raycastHitGroundInfo[i].distance;
                float forceBuoyancy = buoyantForce;//初始化先等于需要抵消重力的力

                // Guards the divisions below when the fixed step is zero.
                float fS = Time.fixedDeltaTime == 0 ? .00000001f : Time.fixedDeltaTime;
                // Predicted vertical speed after one step under gravity plus the full buoyant
                // force. If it would exceed buoyantVecocity, the force is cut to reach exactly
                // that speed.
                float nextTimeV = m_rigidbody2d.velocity.y + ((Physics2D.gravity.y*m_rigidbody2d.gravityScale+ forceBuoyancy/m_rigidbody2d.mass) * fS);
                if (nextTimeV > buoyantVecocity)
                {
                    forceBuoyancy = ((buoyantVecocity - m_rigidbody2d.velocity.y) / fS - Physics2D.gravity.y * m_rigidbody2d.gravityScale) * m_rigidbody2d.mass;
                }
                // Predicted vertical travel over the next step, from s = v*t + a*t²/2.
                float hDis = m_rigidbody2d.velocity.y * fS + .5f * (Physics2D.gravity.y * m_rigidbody2d.gravityScale + forceBuoyancy / m_rigidbody2d.mass) * Mathf.Pow(fS, 2);
                bool flog = IsInSkillAndAttack();
                if (!flog)
                {
                    // Within about 0.03 units of the hover height, vertical speed is cancelled and
                    // gravity exactly balanced. Reaching balance also ends an attack-type AI
                    // change and clears IsHurt.
                    if (heightBuoyancy * heightBuoyancy < .001f)//平衡力，不受力
                    {
                        Force force = Force.Allocate();
                        force.StartTime = Time.time;
                        force.Value = new Vector3(0, -m_rigidbody2d.velocity.y);
                        force.Type = ForceMode.VelocityChange;
                        ApplyForce(force, false, false, false);
                        Force.Release(force);
                        value.y = -Physics2D.gravity.y * m_rigidbody2d.gravityScale * m_rigidbody2d.mass;

                        if (curAiCvo != null)
                        {
                            if (curAiCvo.type == AIChangeType.Attack || curAiCvo.type == AIChangeType.AttackCur)
                            {
                                ChangeAI();
                            }
                        }
                        if (IsHurt)
                        {
                            IsHurt = false;
                        }
                    }
                    else if (heightBuoyancy > 0)
                    {
                        // Below height and about to overshoot: solving s = v*t + a*t²/2 for the
                        // acceleration that ends exactly at hover height, plus a gravity offset.
                        // With m 1, gap 0.1, v 0, t 0.02 and g 9.81 this gives 500 + 9.81 =
                        // 509.81.
                        if (raycastHitGroundInfo[i].distance + hDis > buoyantHeight)//下一帧的时候位置低于
                        {
                            float tempForce = 2 * m_rigidbody2d.mass * (heightBuoyancy - m_rigidbody2d.velocity.y * fS) / Mathf.Pow(fS, 2);
                            tempForce -= Physics2D.gravity.y * m_rigidbody2d.gravityScale * m_rigidbody2d.mass;
                            value.y = tempForce;
                        }
                        else if (raycastHitGroundInfo[i].distance + hDis < buoyantHeight)
                        {
                            // If it will not reach the height this step it keeps climbing on the
                            // capped buoyant force; landing exactly on it only cancels gravity.
                            value.y =  forceBuoyancy;
                        }
                        else value.y = -Physics2D.gravity.y * m_rigidbody2d.gravityScale * m_rigidbody2d.mass;//到达最低点
                    }
                    else if (heightBuoyancy < 0)//平稳着地
                    {
                        // Above height, the same formula gives a downward correction. If that
                        // needs more than gravity, no force is added and gravity pulls the body
                        // down; otherwise the correction is applied net of gravity.
                        float tempForce = 2 * m_rigidbody2d.mass * (heightBuoyancy - m_rigidbody2d.velocity.y * fS) / Mathf.Pow(fS, 2);//顶出去需要的物力
                        float nextMoveForce = tempForce / m_rigidbody2d.mass;//下一帧的位移
                        if (Mathf.Abs(nextMoveForce) > Mathf.Abs(Physics2D.gravity.y * m_rigidbody2d.gravityScale))
                        {
                            value.y = 0;
                        }
                        else if (Mathf.Abs(nextMoveForce) < Mathf.Abs(Physics2D.gravity.y * m_rigidbody2d.gravityScale))
                        {
                            value.y = tempForce - Physics2D.gravity.y * m_rigidbody2d.gravityScale * m_rigidbody2d.mass;
                        }
                        else value.y = -Physics2D.gravity.y * m_rigidbody2d.gravityScale * m_rigidbody2d.mass;
                    }
                    else
                    {
                        value.y = -Physics2D.gravity.y * m_rigidbody2d.gravityScale * m_rigidbody2d.mass;
                    }
                }
                else
                {
                    // During a skill or attack the hover only cancels gravity, using
                    // m_rig_gravityScale, so the body holds its height without correcting it.
                    value.y = value.y = -Physics2D.gravity.y * m_rig_gravityScale * m_rigidbody2d.mass;
                }

            }

        }
        //加入受力
        m_rigidbody2d.AddForce(value, ForceMode2D.Force);
        Vector3 currentPushForce = Vector3.zero;
        Vector3 otherPushForces = Vector3.zero;
        Vector3 relativePushForces = Vector3.zero;
        // A lasting push is re-added every step until its duration ends below.
        // CalculateAcceleration then splits all applied forces into a direct velocity change, an
        // impulse and a continuous force.
        if (pushForce != null)
        {
            mAppliedForces.Add(pushForce);
        }
        CalculateAcceleration(out otherPushForces, out currentPushForce, out relativePushForces);
        Vector2 currentPushForceVector = new Vector2(currentPushForce.x, currentPushForce.y);
        Vector2 otherPushForceVector = new Vector2(otherPushForces.x, otherPushForces.y);
        Vector2 relativePushForceVector = new Vector2(relativePushForces.x, relativePushForces.y);
        m_rigidbody2d.velocity += relativePushForceVector;
        m_rigidbody2d.AddForce(currentPushForceVector, ForceMode2D.Impulse);
        m_rigidbody2d.AddForce(otherPushForceVector, ForceMode2D.Force);
        // If next step's predicted position reaches the border, horizontal velocity is zeroed;
        // vertical motion is untouched.
        if (ReachbBorder(m_rigidbody2d.position + m_rigidbody2d.velocity * Time.fixedDeltaTime))
        {
            Vector3 velocity = m_rigidbody2d.velocity;
            velocity.x = 0;
            m_rigidbody2d.velocity = velocity;
        }
        if (pushForce != null && pushForce.StartTime + pushForce.Duration <= Time.time)
        {
            pushForce = null;
        }

        // Pushes on other targets are applied, then this step's list is cleared so each target is
        // pushed at most once per step.
        ApplyTargetPush();
        pushForceTargetOnThisFixedUpdate1.Clear();

        // After any vertical push, air time is recomputed from the new velocity. A non-zero
        // verticalTotalForce is what later signals a landing after a launch.
        if (currentPushForceVector.y != 0f || otherPushForceVector.y != 0f || relativePushForceVector.y != 0f)//受到外力影响进行的上升或者下降阶段（包括受伤害，或者其他角色撞击）
        {
            float hitAirUpTime = 0;
            airTime = GetAirTimeByVelocity(m_rigidbody2d.velocity.y, Physics2D.gravity.y, m_rig_gravityScale, out hitAirUpTime);
            verticalTotalForce = m_rigidbody2d.velocity.y * airTime;
        }

        AnimatorStateInfo currentAnimatorStateInfo = animator.GetCurrentAnimatorStateInfo(0);
        // Infinity is used as a marker meaning "fit the fall clip to the air time": speed = clip
        // length * animator speed / airTime. A 1 s clip at speed 1 with 0.5 s of air plays at
        // speed 2.
        if (currentFallAnimationSpeed == Mathf.Infinity)
        { 
            
            if (animator.GetCurrentAnimatorStateInfo(0).IsName(currentAirAnimation))
            {
                float hitAirUpTime = 0;
                airTime = GetAirTimeByVelocity(m_rigidbody2d.velocity.y, Physics2D.gravity.y, m_rig_gravityScale, out hitAirUpTime);
                if (airTime>0)
                {
                    currentFallAnimationSpeed = (currentAnimatorStateInfo.length* animator.speed / (airTime>0?airTime:.025f));
                    SetAnimationSpeed(currentFallAnimationSpeed);
                    currentAnimatorStateInfo = animator.GetCurrentAnimatorStateInfo(0);
                }
                else currentFallAnimationSpeed = 1;
                checkAirAnimation = false;
            }
        }
        // In the Down state no transitions happen here; ApplyStun owns the stand-up.
        if (currentState == PossibleStates.Down)//动作等待站起时，时间刷新时长
        {
            return;
        }

        string nextAnimation = string.Empty;
        if (isInGround && currentState != PossibleStates.Down)
        {
            // Fall3 also lands into FallDown2, so two names lead to the same fall-down clip.
            bool fall = currentAirAnimation == "Fall1" || currentAirAnimation == "Fall2" || currentAirAnimation == "Fall3";
            // Landing needs no hit clip marked as playing, vertical speed at or below zero, and
            // either a recorded launch or a Fall clip that is at least 99% through.
            if (!doHitAnimation && (verticalTotalForce != 0 || (fall
                && currentAnimatorStateInfo.IsName(currentAirAnimation) && currentAnimatorStateInfo.normalizedTime >= .99f))
                && m_rigidbody2d.velocity.y <= .0001f)
            {
                //受伤害的时候第一个完成的就是倒地动作，所以用第一个匹配的条件进行下去
                currentFallAnimationSpeed = 1;
                checkAirAnimation = false;
                verticalTotalForce = 0;
                airTime = 0;
                if (fall)
                {
                    if (currentAnimatorStateInfo.normalizedTime > 0.99f)
                    {
                        if (currentAirAnimation == "Fall1")
                        {
                            nextAnimation = "FallDown1";
                        }
                        else if (currentAirAnimation == "Fall2")
                        {
                            nextAnimation = "FallDown2";
                        }
                        else if (currentAirAnimation == "Fall3")
                        {
                            nextAnimation = "FallDown2";
                        }
                        // Entering Down starts a stunTime2 of half a second plus two fixed steps,
                        // which ApplyStun counts down before any stand-up.
                        currentState = PossibleStates.Down;
                        stunTime2 = .5f + Time.fixedDeltaTime * 2;
                    }
                }
                if (!string.IsNullOrEmpty(nextAnimation) && !currentAnimatorStateInfo.IsName(nextAnimation))
                {
                    SetStutus(nextAnimation);
                    currentAirAnimation = nextAnimation;
                    checkAirAnimation = true;
                }

            }
            else if (string.IsNullOrEmpty(currentHitAnimation) == false && currentAnimatorStateInfo.normalizedTime >= .99f && currentAnimatorStateInfo.IsName(currentHitAnimation))
            {
                // On the ground, a finished knock-back clip moves into its Fall clip, with the
                // speed marker set so it stretches over the remaining air time.
                if (currentHitAnimation == "KnockBack1" || currentHitAnimation == "KnockBack2" || currentHitAnimation == "KnockBack2")
                {
                    if (!doHitAnimation)
                    {
                        if (currentHitAnimation == "KnockBack1")
                        {
                            nextAnimation = "Fall1";
                        }
                        else if (currentHitAnimation == "KnockBack2")
                        {
                            nextAnimation = "Fall2";
                        }
                        else if (currentHitAnimation == "KnockBack2")
                        {
                            nextAnimation = "Fall3";
                        }
                    }
                    if (!string.IsNullOrEmpty(nextAnimation) && !currentAnimatorStateInfo.IsName(nextAnimation))
                    {
                        SetStutus(nextAnimation);
                        currentFallAnimationSpeed = Mathf.Infinity;
                        checkAirAnimation = true;
                        currentAirAnimation = nextAnimation;
                    }
                }
            }
        }
        else if (m_rigidbody2d.velocity.y > 0 || !isInGround)
        {
            // In the air, a finished KnockBack or AirHit clip moves to a Fall clip only once the
            // role stops rising.
            if (string.IsNullOrEmpty(currentHitAnimation) == false && doHitAnimation == false && currentAnimatorStateInfo.normalizedTime >= .99f)
            {
                if (m_rigidbody2d.velocity.y <= 0)
                {
                    if (currentHitAnimation == "KnockBack1" || currentHitAnimation == "AirHit1")
                    {
                        nextAnimation = "Fall1";
                    }
                    else if (currentHitAnimation == "KnockBack2" || currentHitAnimation == "AirHit2")
                    {
                        nextAnimation = "Fall2";
                    }
                    else if (currentHitAnimation == "KnockBack2" || currentHitAnimation == "AirHit2")
                    {
                        nextAnimation = "Fall3";
                    }
                }
            }
            // The switch happens once. The fall speed marker and currentAirAnimation are set, so
            // the fitting step above and the landing check pick it up on later steps.
            if (!string.IsNullOrEmpty(nextAnimation) && !currentAnimatorStateInfo.IsName(nextAnimation))
            {
                SetStutus(nextAnimation);
                currentFallAnimationSpeed = Mathf.Infinity;
                checkAirAnimation = true;
                currentAirAnimation = nextAnimation;

            }
        }
    }
}
