/*
 * Runs scripted tutorials as ordered lists of expected events. The base keeps the list and
 * curStep, the index of the last completed entry, and CanTeachNow accepts only the entry after it.
 * Each script's OnTarget reacts to the accepted event: it advances curStep, pauses or resumes the
 * game under PauseType.Handle, and moves the Teach overlay forward. Delayed callbacks go through
 * DelayActionManager and are removed in Destroy.
 */
using System.Collections.Generic;
using UnityEngine;

public class FightTeach
{
    protected List<FightTeachType> listData;

    /// <summary>
    /// -1 means no step is done, so the first accepted event is listData[0].
    /// </summary>
    public int curStep = -1;
    public FightTeach()
    {
    }


    public virtual void OnTarget(FightTeachType type, object data = null, bool force = false)
    {
    }

    /// <summary>
    /// With 14 entries and curStep 13, nothing is accepted; with curStep 3, only listData[4] is.
    /// </summary>
    protected bool CanTeachNow(FightTeachType type)
    {
        if (listData.Count - 1 <= curStep)
        {
            return false;
        }
        return listData[curStep + 1] == type;
    }

    public virtual List<FightRoleVo> listFriendEnemy
    {
        get
        {
            return null;
        }
    }

    public virtual void Destroy()
    {
    }
}
public class FihgtTeach1 : FightTeach
{
    int atkNum;
    public FihgtTeach1()
    {
        // Positions here matter, because several cases set curStep to a fixed index: InAtkDis is
        // 4, NextWave 6, InSkill2Dis 8, ClickSkill2 9, Skill1Combo 10, ClickSkill1 11 and End 12.
        listData = new List<FightTeachType>();
        listData.Add(FightTeachType.EndInitEnemy);
        listData.Add(FightTeachType.Start);
        listData.Add(FightTeachType.StartControl);
        listData.Add(FightTeachType.Successmove);
        listData.Add(FightTeachType.InAtkDis);
        listData.Add(FightTeachType.Atk);

        listData.Add(FightTeachType.NextWave);

        listData.Add(FightTeachType.StartPet);

        listData.Add(FightTeachType.InSkill2Dis);
        listData.Add(FightTeachType.ClickSkill2);

        listData.Add(FightTeachType.Skill1Combo);
        listData.Add(FightTeachType.ClickSkill1);

        listData.Add(FightTeachType.End);
        listData.Add(FightTeachType.EndClick);
    }

    public override void OnTarget(FightTeachType type, object data = null, bool force = false)
    {
        // force skips the order check, so a caller can run a step out of sequence.
        if (!CanTeachNow(type) && !force)
        {
            return;
        }

        switch (type)
        {
            case FightTeachType.EndInitEnemy:
                // Shifts every opponent 3 units along x once enemies exist.
                foreach (RoleBase tra in GameInfo.OpponentStageObjects.All)
                {
                    Vector3 pos = tra.m_transform.position;
                    pos.x += 3;
                    tra.m_transform.position = pos;
                }
				curStep++;
                break;
            case FightTeachType.Start:
                Battle.InGameManager.I.fightEntrance.fightUI.SetSkillButtonData(null);
                Teach.ShowTeach();
                curStep++;
                break;
            case FightTeachType.StartControl:
                GameInfo.Pause(true, PauseType.Handle);
                // Pauses the game and switches off every opponent's AI until the Atk step turns it
                // back on.
                foreach (RoleBase tra in GameInfo.OpponentStageObjects.All)
                {
                    tra.aiM.isOpen = false;
                }
                Teach.StepNext();
                curStep++;
                break;
            case FightTeachType.Successmove:
                GameInfo.Pause(false, PauseType.Handle);
                Teach.StepNext();
                curStep++;
                break;
            case FightTeachType.InAtkDis:
                GameInfo.Pause(true, PauseType.Handle);
                Teach.StepNext();
                // Setting 4 matches InAtkDis's index, the same as an increment when arriving in
                // order, and it still holds when forced.
                curStep = 4;
                break;
            case FightTeachType.Atk:
                // atkNum is not changed in this class, so this branch runs whenever Atk is
                // accepted.
                if (atkNum == 0)
                {
                    GameInfo.Pause(false, PauseType.Handle);
                    foreach (RoleBase tra in GameInfo.OpponentStageObjects.All)
                    {
                        tra.aiM.isOpen = true;
                    }
                    Teach.StepNext();
                    curStep++;
                }
                break;
            case FightTeachType.AtkCombo:
                break;
            case FightTeachType.NextWave:
                // Moves forward only: if curStep is already 6 or more, the event does nothing.
                if(curStep < 6)
                {
                    curStep = 6;
                    Teach.StepNext(-1,3);
                }
                break;
            case FightTeachType.StartPet:
                // data must be the pet's RoleBase. The pet gets a huge hitRecover and the main
                // player's atkR drops to 0.001 until the InSkill2Dis step restores it to 1.
                RoleBase rb = data as RoleBase;
                rb.hitRecover = 100000;

                FightEntrance.MainPlayer.Data.atkR = 0.001f;

                curStep++;
                break;
            case FightTeachType.InSkill2Dis:
                curStep = 8;
                Battle.InGameManager.I.fightEntrance.fightUI.SetSkillButtonDataWithEff();
                FightEntrance.MainPlayer.Data.atkR = 1f;
                FightEntrance.MainPlayer.Data.property.hitRate = 1;
                FightEntrance.MainPlayer.CancelRecord();
                FightEntrance.MainPlayer.SetTeach(true);
                foreach (RoleBase tra in GameInfo.OpponentStageObjects.All)
                {
                    // Opponents' hitRecover is reset to 1 on both the role and its data.
                    tra.hitRecover = tra.Data.hitRecover = 1;
                }
                GameInfo.Pause(true, PauseType.Handle);
                Teach.StepNext();
                break;
            case FightTeachType.ClickSkill2:
                curStep = 9;
                FightEntrance.MainPlayer.SetTeach(false);
                GameInfo.Pause(false, PauseType.Handle);
                Teach.StepNext();
                float time = 2;
                // After 2 s, Skill1Combo re-enters through the manager; curStep is then 9, so
                // listData[10], Skill1Combo, is accepted. Its step is skipped if the fight has
                // already ended.
                DelayActionManager.I.DelayAction(Skill1Combo, time);
                break;
            case FightTeachType.Skill1Combo:
                if (!GameInfo.isFightEnd)
                {
                    curStep = 10;
                    FightEntrance.MainPlayer.CancelRecord();
                    FightEntrance.MainPlayer.SetTeach(true);
                    Teach.StepNext();
                    GameInfo.Pause(true, PauseType.Handle);
                }
                break;
            case FightTeachType.ClickSkill1:
                curStep = 11;
                FightEntrance.MainPlayer.SetTeach(false);
                Teach.StepNext();
                GameInfo.Pause(false, PauseType.Handle);
                break;
            case FightTeachType.End:
                // Forward-only like NextWave, jumping to 12.
                if(curStep < 12)
                {
                    curStep = 12;
                    Teach.StepNext(-1,6);
                }
                break;
            case FightTeachType.EndClick:
                Teach.StepNext();
                curStep++;
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// AtkCombo is not in the list, so without force CanTeachNow rejects it, and its case does
    /// nothing.
    /// </summary>
    void AtkCombo()
    {
        FightTeachManager.OnTarget(FightTeachType.AtkCombo);
    }

    void Skill1Combo()
    {
        FightTeachManager.OnTarget(FightTeachType.Skill1Combo);
    }

    /// <summary>
    /// Removes a pending Skill1Combo so it cannot fire after teardown.
    /// </summary>
    public override void Destroy()
    {
        DelayActionManager.I.RemoveDelayAction(Skill1Combo);
        base.Destroy();
    }
}
public class FihgtTeach2 : FightTeach
{
    public FihgtTeach2()
    {
        // Order: Start 0, StartPet 1, Skill 2, Sprint 3, InAoyiDisForBoss 4, ClickAoyi 5.
        listData = new List<FightTeachType>();
        listData.Add(FightTeachType.Start);
        listData.Add(FightTeachType.StartPet);
        listData.Add(FightTeachType.Skill);
        listData.Add(FightTeachType.Sprint);

        listData.Add(FightTeachType.InAoyiDisForBoss);
        listData.Add(FightTeachType.ClickAoyi);

        // Stays false until the InAoyiDisForBoss step.
        canAddRage = false;
    }

    public bool canAddRage
    {
        get;
        private set;
    }

    public override void OnTarget(FightTeachType type, object data = null, bool force = false)
    {
        if (!CanTeachNow(type) && !force)
        {
            return;
        }

        switch (type)
        {
            case FightTeachType.Start:
                curStep++;
                Teach.ShowTeach();
                break;
            case FightTeachType.StartPet:
                RoleBase rb = data as RoleBase;
                // Only the role with this fixed name completes StartPet: it targets the main
                // player and resets its Skill1 with 0. Other pets leave the step waiting.
                if (rb.Data.name == "B_Yezitou")
                {
                    curStep++;
                    rb.findAtkArm.FindSelectForRidicule2(FightEntrance.MainPlayer);
                    rb.Data.skills["Skill1"].Reset(0);
                }
                break;
            case FightTeachType.Skill:
                rb = data as RoleBase;
                // This case leaves curStep unchanged; BossSkill1, 1.5 s later, completes the Skill
                // step.
                if (rb.Data.name == "B_Yezitou" && rb.curretStuts == "Skill1")
                {
                    DelayActionManager.I.DelayAction(BossSkill1, 1.5f, true, true);
                }
                break;
            case FightTeachType.Sprint:
                curStep++;
                GameInfo.Pause(false, PauseType.Handle);
                Teach.StepNext();
                break;
            case FightTeachType.InAoyiDisForBoss:
                curStep++;
                canAddRage = true;

                GameInfo.Pause(true, PauseType.Handle);
                FightEntrance.MainPlayer.CancelRecord();
                FightEntrance.MainPlayer.SetTeach(true);
                // Rage is set to 1000 for the guided special attack.
                FightEntrance.MainPlayer.rage = 1000;
                Teach.StepNext();
                break;
            case FightTeachType.ClickAoyi:
                curStep++;
                GameInfo.Pause(false, PauseType.Handle);
                FightEntrance.MainPlayer.SetTeach(false);
                Teach.StepNext();
                break;
            default:
                break;
        }
    }

    void AfterShow()
    {
        GameInfo.Pause(false, PauseType.Handle);
        Teach.StepNext();
        GameObject gobj = GameInfo.SelfSideStageObjects.All[0].gameObject;
        Battle.InGameManager.I.fightEntrance.cameraManager.RemoveTeachTarget(gobj);
    }


    /// <summary>
    /// Completes the Skill step, making Sprint next, and pauses the game until Sprint resumes it.
    /// </summary>
    void BossSkill1()
    {
        curStep++;
        GameInfo.Pause(true, PauseType.Handle);
        Teach.StepNext();
    }
    public override void Destroy()
    {
        // Cancels both delayed callbacks so neither runs after the script is torn down.
        DelayActionManager.I.RemoveDelayAction(AfterShow);
        DelayActionManager.I.RemoveDelayAction(BossSkill1);
        base.Destroy();
    }
}
