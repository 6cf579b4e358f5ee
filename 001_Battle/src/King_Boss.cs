/*
 * Runs a boss whose only job is to absorb damage. Hurt applies boss-mode and passive modifiers to
 * each hit, charges hp, and adds the result to a running total that is pushed to the top UI. The
 * first hit that reaches the end of Hurt starts a sequence of hit-idle animations. FixedUpdate
 * drives HitIdle, which moves one stage further each time FightPause.runTime has advanced by
 * another 15, and SetStutus turns each "Idle" request into the animation for the current stage.
 * When the fight is in king mode, remove writes the total out.
 */
using M;
using Battle;
using Battle.Enum;
using ChangePlay;
using DG.Tweening;
using HedgehogTeam.EasyTouch;
using M.Effect;
using UnityEngine;
using Spine;
using Spine.Unity;
using UnityEngine.UI;

public class King_Boss : RoleBase
{
    /// <summary>
    /// Sum of every hit after modifiers, not capped by the remaining hp; it is shown by KingView
    /// and stored as an int in remove.
    /// </summary>
    float Totmaxhurt;
    /// <summary>
    /// FightPause.runTime when the current hit-idle stage began; 0 means the stage sequence has not
    /// started yet.
    /// </summary>
    int runtime = 0;
    /// <summary>
    /// Current hit-idle stage; SetStutus maps 1 to 4 onto Hit_Idle1 to Hit_Idle4.
    /// </summary>
    int idles = 0;
    /// <summary>
    /// Largest single hit seen so far.
    /// </summary>
    float maxhurt;
    /// <summary>
    /// Set once stage 4 is reached, so that HitIdle keeps forcing Hit_Idle4 from then on.
    /// </summary>
    bool lasthx;
    public King_Boss()
    {

    }
    public override void InitData(FightRoleVo roleVo)
    {
        base.InitData(roleVo);
        // Turns bloodTrack off for this boss and clears the damage total and the stage-4 latch;
        // idles, runtime and maxhurt are not reset here.
        bloodTrack.enabled = false;
        Totmaxhurt = 0;
        lasthx = false;
    }
    /// <summary>
    /// Empty override, so this boss never changes facing through SetFace.
    /// </summary>
    public override void SetFace(string face = "right")
    {


    }
    /// <summary>
    /// Empty override that does not call base, so the base LateUpdate body never runs for this
    /// boss.
    /// </summary>
    protected override void LateUpdate()
    {


    }
    /// <summary>
    /// HitIdle runs after the base step on every physics tick, so it advances the idle stages on
    /// FightPause.runTime.
    /// </summary>
    protected override void FixedUpdate()
    {
        base.FixedUpdate();
        HitIdle();
    }
    public override void Walking2()
    {

    }
    public override void InitBlood()
    {
        base.InitBlood();
    }
    public override void Hurt(HurtVo _hurt, RoleBase _role)
    {
        // An invincible boss, or any hit after the fight ends, changes nothing: no damage, no
        // flash and no idle stage.
        if (realInvincible || GameInfo.isFightEnd)
        {
            return;
        }

        //受击特殊处理
        float hurtValue = _hurt.hurt;
        if (FightTypeBoss.isValid)
        {
            hurtValue = FightTypeBoss.I.SpecialHurtHandle(Data, hurtValue);
        }

        if (IsDie == false && IsStealth == false)
        {
            float pre = hitRecover;

            // A boss loses hitRecover only while its value bar is not recovering and
            // lastHitRecoverTime is 0; other roles lose it on every hit.
            if (_data.IsBoss == false || (!ValueBar.isRecovering && lastHitRecoverTime == 0))
            {
                hitRecover -= _hurt.hitRecover;
            }

            // A NODamage hit still wears down hitRecover, but it returns before any hp loss, the
            // red flash or the start of the idle sequence.
            if (_hurt.hitType == Battle.Enum.HitType.NODamage)
            {
                // 无伤害
                return;
            }

            var isCriThurt = false;
            isCriThurt = hitRecover <= 0 && _data.IsBoss;

            // Once hitRecover is 0 or below, the hit is multiplied by 1.5, e.g. 200 becomes 300.
            // For a boss this is also flagged as a critical hurt for the UI.
            if (hitRecover <= 0)
            {
                hurtValue = hurtValue * 1.5f;
            }

            if (_role != null)
            {
                if (PassiveManger != null)
                {
                    hurtValue = PassiveManger.P_Hurt(_role, this, hurtValue, _hurt);
                }
                _role.Data.atkMax = _role.Data.atkMax >= hurtValue ? _role.Data.atkMax : hurtValue;
            }

            if (maxhurt < hurtValue)
            {
                maxhurt = hurtValue;
            }
            // hurtHp grows by no more than the hp that is left. With hp 80 and a hit of 120,
            // hurtHp gains 80 while Totmaxhurt gains the full 120.
            Data.hurtHp += hurtValue > Data.hp ? Data.hp : hurtValue;

            Totmaxhurt += hurtValue;

            if (BaseISingleton<FightCopyTopUI>.IsValid())
            {
                BaseISingleton<FightCopyTopUI>.I.KingView(Totmaxhurt);
            }



            // Maps the crit flag onto HurtType value 1, and a normal hit onto 0.
            GameInfo.HurtType hurtType = (GameInfo.HurtType)(_hurt.crit ? 1 : 0);

            SetUIBloodHurt(hurtValue, hurtType, isCriThurt);
            HpZero();

            if (_role != null)
            {
                Rage(_hurt.anger);
                // When this hit leaves hp at 0 or below, the main role on the opposing side gets
                // bonus rage: RageArray[2] for an "Aoyi" hit, RageArray[3] for any other.
                if (_data.hp <= 0)
                {
                    //受击目标怒气
                    string next_Type = Data.type == "enemy" ? "Role" : "enemy";

                    RoleBase _roleClass = GameInfo.listAllRole.Find(delegate (RoleBase d) { return d.Data.type == next_Type && d.Data.mainRole; });
                    if (_roleClass != null)
                    {
                        if (_hurt.name == "Aoyi")
                        {
                            _roleClass.Rage(GameConfig.RageArray[2]);
                        }
                        else
                        {
                            _roleClass.Rage(GameConfig.RageArray[3]);
                        }
                    }
                }
            }

            _data.hitRecover = hitRecover;

            if (onChangeHp != null)
            {
                onChangeHp.Invoke(_data);
            }

            if (FightTypeBoss.isValid)
            {
                FightTypeBoss.I.HurtSave(Data, hurtValue);
            }
        }

        if (_data.hp > 0)
        {
            StartCoroutine(RedBody());
        }

        // The first hit that gets here starts the sequence: stage 1 (Hit_Idle1), timed from the
        // current FightPause.runTime.
        if (runtime == 0 && idles == 0)
        {
            idles += 1;
            SetStutus("Idle");

            runtime = FightPause.runTime;
        }

    }

    /// <summary>
    /// Only "Idle" is remapped. If idles is outside 1 to 4, plain "Idle" is passed on unchanged,
    /// and every other status is passed through as given.
    /// </summary>
    public override void SetStutus(string _curent, float time = 0)
    {
        if (_curent == "Idle")
        {

            switch (idles)
            {
                case 1:
                    _curent = "Hit_Idle1";
                    break;
                case 2:

                    _curent = "Hit_Idle2";
                    break;
                case 3:

                    _curent = "Hit_Idle3";
                    break;
                case 4:
                    _curent = "Hit_Idle4";
                    lasthx = true;
                    break;
            }
        }

        base.SetStutus(_curent, time);

    }

    /// <summary>
    /// After stage 4, any status other than Hit_Idle4 is overridden back to it. Before that, a new
    /// stage begins whenever the time since the last stage is a nonzero multiple of 15. If the
    /// first hit comes at runTime 100, stages 2, 3 and 4 begin at 115, 130 and 145.
    /// </summary>
    void HitIdle()
    {
        if (lasthx && curretStuts != "Hit_Idle4")
        {
            idles = 4;
            SetStutus("Idle");

        }
        if (runtime == 0)
        {
            return;
        }
        if ((FightPause.runTime - runtime) % 15 == 0 && FightPause.runTime - runtime != 0)
        {

            runtime = FightPause.runTime;

            idles += 1;

            SetStutus("Idle");


        }


    }

    public override void remove()
    {
        base.remove();

        // Stores the accumulated damage, cut to an int, as the king-mode total after base removal.
        if (GameInfo.fightSType.isKing)
        {
            GameInfo.fightSType.fightStartKing.tothurt = (int)Totmaxhurt;
        }

    }


}
