/*
 * Drives the player-controlled role. While Data.controlRole is true, CheckControl keeps the
 * joystick gesture handlers subscribed; they turn drags into walking, swipes into sprints or role
 * changes, and taps into normal attacks. A charge attack grows through two stages through repeated
 * LongPress(time) calls, each stage with its own animation, pooled effect and sound, and
 * LongPressRelease fires the matching shot. An interruption or the end of the fight clears these
 * effects and sounds. Update also feeds the fight tutorial with distance and animation checks, a
 * repeating timer adds rage, and AddExp shows pet experience gained, measured against values saved
 * in InitData.
 */
using UnityEngine;
using HedgehogTeam.EasyTouch;
using Battle;
using Battle.Enum;
using M;
using M.Effect;
using ChangePlay;
using DarkTonic.MasterAudio;
using UniRx;
using Vector3 = UnityEngine.Vector3;

/// <summary>
/// 战斗角色 UI 事件派发
/// 战斗角色状态控制
/// 战斗播放角色动画
/// </summary>
public class MainRole : Role
{
    /// <summary>
    /// True when this object's hash is a key in FightChangeManage.listBeforeChange; such a role
    /// shows no experience.
    /// </summary>
    protected bool IsExp = false; // 魂晶吸收
    /// <summary>
    /// Set once the tutorial has accepted a move, after which a touch-up no longer cancels the
    /// pending success.
    /// </summary>
    private bool isTeachMoveEnd = false;//战斗指引是否滑动
    /// <summary>
    /// Facing recorded when a horizontal walk starts; cleared after each swipe sprint.
    /// </summary>
    private string sprintFace = string.Empty;//冲刺连击方向
    private bool IsLongPress = false;//是否是蓄力状态
    /// <summary>
    /// 0 means not charging; LongPress raises it to 1, then to 2, and release or interruption sets
    /// it back to 0.
    /// </summary>
    private int LongPressStage = 0;//1第一阶段  2第二阶段
    private bool IsLongHurt = false;
    [SerializeField]
    private GameObject LongPress1;//蓄力阶段
    [SerializeField]
    private GameObject LongShoot1;//发射阶段
    [SerializeField]
    private GameObject LongPress2;//蓄力阶段
    [SerializeField]
    private GameObject LongShoot2;//发射阶段
    protected EffectController LongPressStor1 = null;
    protected EffectController LongPressStor2 = null;
    private PlaySoundResult _longPress1Sound;
    private PlaySoundResult _longPress2Sound;

    /// <summary>
    /// Cleared while the tutorial checks a move, and set again 0.5 s after the move is accepted;
    /// horizontal swipes do nothing while it is false.
    /// </summary>
    private bool isCanSprint = true; //冲刺cd控制
    /// <summary>
    /// Subscription state last applied by CheckControl, compared with Data.controlRole so that
    /// handlers are added or removed only when it changes.
    /// </summary>
    bool _isSetControl = false;

    /// <summary>
    /// SLvExp, SLvExpMax and SLv hold the pet's experience and level from InitData, so AddExp can
    /// compare them with the values after the fight.
    /// </summary>
    public float SLvExp;
    public float SLvExpMax;
    public int SLv;
    public User_pet nextUser;
    /// <summary>
    /// Called with the hold time so far. While in stage 2 or during an attack animation, calls at
    /// 0.5 s or later are ignored. Up to 2 s, a stage-0 role enters stage 1; past 2 s, a stage-1
    /// role enters stage 2. A first call that is already past 2 s leaves the stage at 0. Example:
    /// calls at 0.1 s and then 2.1 s go through stage 1 and then stage 2.
    /// </summary>
    public void LongPress(float time)
    {
        if (m_buffController.isChangeAnimal)
        {
            return;
        }

        if (LongPressStage >= 2 || IsAttackAniIng)
        {
            if (time >= 0.5f)
            {
                return;
            }
        }

        if (time <= 2)
        {
            if (LongPressStage == 0)
            {
                SetStutus("Attack_Reserve1");
                string pool_name = "LongPress1";
                // The pool is keyed by the string hash of the pool name, and the same key is used
                // to create the effect attached to this transform.
                BaseINetSingleton<EffectManager>.I.RegisterAssetPool(pool_name.GetHashCode(), LongPress1);
                LongPressStor1 = EffManagers.Create2dEffect(pool_name.GetHashCode(), transform, true);
                LongPressStor1.SetLifeTime(2f);
                LongPressStage = 1;

                _longPress1Sound = InGameSoundManager.I.PlaySound(transform.GetMasterAudioKeySound("xl1"));
                if (_longPress1Sound != null)
                {
                    // The stage-1 sound is set to loop, so it plays until release, interruption or
                    // the end of the fight stops it.
                    _longPress1Sound.ActingVariation.VarAudio.loop = true;
                }
            }

            if (IsLongPress == false)
            {
                IsLongPress = true;

            }
        }
        else
        {
            if (LongPressStage == 1)
            {
                SetStutus("Attack_Reserve2");
                string pool_name = "LongPress2";
                BaseINetSingleton<EffectManager>.I.RegisterAssetPool(pool_name.GetHashCode(), LongPress2);
                LongPressStor2 = EffManagers.Create2dEffect(pool_name.GetHashCode(), transform, true);
                LongPressStor2.SetCheckLoop(true);
                LongPressStage = 2;

                _longPress2Sound = InGameSoundManager.I.PlaySound(transform.GetMasterAudioKeySound("xl2"));
            }

        }
    }

    /// <summary>
    /// Casts the skill only if the role owns it; otherwise only the shot animation plays.
    /// </summary>
    private void HoldForSkill(string skill)
    {
        if (_data.skills.ContainsKey(skill))
        {
            onSkill(skill, _data);
        }
    }
    /// <summary>
    /// Acts only while a reserve animation is current and a stage has been reached. Both charge
    /// sounds stop, and the shot for the current stage is played and cast. Stage 1 destroys the
    /// stage-1 effect; stage 2 destroys only the stage-2 effect.
    /// </summary>
    public void LongPressRelease()
    {
        if (curretStuts == "Attack_Reserve1" || curretStuts == "Attack_Reserve2")
        {
            if (IsLongPress == true)
            {
                if (LongPressStage >= 1)
                {
                    if (_longPress1Sound != null)
                    {
                        _longPress1Sound.ActingVariation.Stop();
                        _longPress1Sound = null;
                    }
                    if (_longPress2Sound != null)
                    {
                        _longPress2Sound.ActingVariation.Stop();
                        _longPress2Sound = null;
                    }
                    if (LongPressStage == 1)
                    {
                        SetStutus("Attack_Shoot");
                        BaseINetSingleton<EffectManager>.I.DestroyEffect(LongPressStor1.gameObject);
                        HoldForSkill("Attack_Shoot");
                        print("第一阶段");
                    }
                    else
                    {
                        SetStutus("Attack_Shoot1");
                        BaseINetSingleton<EffectManager>.I.DestroyEffect(LongPressStor2.gameObject);
                        HoldForSkill("Attack_Shoot1");
                        print("第二阶段");
                    }
                    LongPressStage = 0;
                    IsLongPress = false;
                }
            }
        }
    }

    public void LongPressEnd()
    {
        SetStutus("Idle");
    }
    /// <summary>
    /// Called when the charge is broken. It marks the charge as hurt, removes its effects and
    /// sounds, and lets HurtStateEnd clear the charge state.
    /// </summary>
    public override void BackLongPress()
    {
        if (IsLongPress)
        {
            print("蓄力被打断了");
            IsLongHurt = true;
            LongPressSound();
            HurtStateEnd();
        }
    }

    public void LongPressSound()
    {
        // Uses Unity's implicit bool check on the components, so effects that are unset or already
        // destroyed are skipped.
        if (LongPressStor1)
        {
            BaseINetSingleton<EffectManager>.I.DestroyEffect(LongPressStor1.gameObject);
        }
        if (LongPressStor2)
        {
            BaseINetSingleton<EffectManager>.I.DestroyEffect(LongPressStor2.gameObject);
        }
        if (_longPress1Sound != null)
        {
            _longPress1Sound.ActingVariation.Stop();
            _longPress1Sound = null;
        }
        if (_longPress2Sound != null)
        {
            _longPress2Sound.ActingVariation.Stop();
            _longPress2Sound = null;
        }
    }

    /// <summary>
    /// Cancels an ongoing charge entirely: it runs the interruption path, then resets the hurt flag
    /// and the stage and returns to Idle.
    /// </summary>
    private void JudgeLongPress()
    {
        if (IsLongPress)
        {
            BackLongPress();
            IsLongHurt = false;
            LongPressStage = 0;
            LongPressEnd();

        }
    }

    /// <summary>
    /// The charge flag and stage are cleared only when the base hurt state actually ends.
    /// </summary>
    protected override bool HurtStateEnd()
    {
        if (base.HurtStateEnd())
        {
            IsLongPress = false;
            LongPressStage = 0;
            return true;
        }
        return false;
    }

    public override void InitData(FightRoleVo roleVo)
    {
        base.InitData(roleVo);
        // UniRx polls controlRole and calls CheckControl whenever the value changes; the
        // subscription is disposed with this GameObject.
        Data.ObserveEveryValueChanged(x => x.controlRole).Subscribe(x =>
        {
            CheckControl();
        }).AddTo(gameObject);
        // Adds rage every 5 s, starting 5 s after setup.
        InvokeRepeating("RageTime", 5f, 5f);

        IsExp = FightChangeManage.listBeforeChange.ContainsKey(gameObject.GetHashCode());
        if (IsExp == false && Data.userPet != null && !GameInfo.fightSType.isDemo)//都是角色，友军，不是魂兽主人，不是离开状态
        {
            SLv = Data.userPet.lv;
            SLvExp = Data.userPet.LvExp;
            SLvExpMax = Data.userPet.LvExpMax;
        }
    }

    /// <summary>
    /// Control requires UI control, and is blocked during Fight1011 tutorial steps 0 and 1.
    /// </summary>
    bool canControl => GameInfo.canUIControl && !(FightTeachManager.isTeach && FightTeachManager.I.id == FightTeachId.Fight1011 && FightTeachManager.I.curStep < 2);

    private void SkillLauncher_OnCharge(float obj)
    {
        if (canControl == false)
            return;
    }

    private void SkillLauncher_OnChargeUp(float obj)
    {
        if (canControl == false)
            return;
    }

    private void SkillLauncher_OnChargeDown(float obj)
    {
        if (canControl == false)
            return;
        if (GetStateType(RoleStateType.Control) == false)
            return;
    }
    private void SkillLauncher_OnControlTouchUp(HedgehogTeam.EasyTouch.Gesture obj)
    {
        // Runs before the control guard, so a pending tutorial move success is cancelled even
        // while control is blocked.
        OnTouchUpForTeach();

        if (canControl == false)
            return;
        if (isInGround == false)
        {
            WalkDir = 0;
            IsWalkRun = false;
            IsHitEnmey = false;
        }
        // A stunned role, or one that is not in the Control state, ignores touch-up; stun also
        // clears any walk in progress.
        if (GetStateType(RoleStateType.Control) == false || allStunTime > 0)
        {
            if (allStunTime > 0)
            {
                WalkDir = 0;
                IsWalkRun = false;
                IsHitEnmey = false;
            }
            return;
        }

        // Releasing a click-drag during a walk returns to Idle and stops the sprint; the walk
        // direction is cleared in every case.
        if (FlagClickDrag())
        {
            if (WalkDir != 0)
            {
                SetStutus("Idle");
                sprintZero(true);
                IsWalkRun = false;
                IsHitEnmey = false;
            }
            WalkDir = 0;
        }
    }
    /// <summary>
    /// Only during step 2 of the Fight1011 tutorial. Each qualifying move blocks sprinting and
    /// schedules a success 0.01 s later, which a touch-up cancels before it fires.
    /// </summary>
    private void OnMoveForTeach()
    {
        if (FightTeachManager.isTeach == false)
        {
            return;
        }

        if (FightTeachManager.I.id != FightTeachId.Fight1011)
        {
            return;
        }

        if (FightTeachManager.I.curStep != 2)
        {
            return;
        }

        if (FightTeachManager.isTeach == true)
        {
            isCanSprint = false;
        }

        BaseISingleton<DelayActionManager>.I.DelayAction(SuccessMoveForTeach, 0.01f, true);
    }
    private void SuccessMoveForTeach()
    {
        isTeachMoveEnd = true;
        FightTeachManager.OnTarget(FightTeachType.Successmove);

        // Sprinting comes back 0.5 s after the move is accepted.
        BaseISingleton<DelayActionManager>.I.DelayAction(CanSprint, 0.5f, true);
    }
    private void CanSprint()
    {
        isCanSprint = true;
    }
    private void OnTouchUpForTeach()
    {
        if (isTeachMoveEnd == true)
        {
            return;
        }
        BaseISingleton<DelayActionManager>.I.RemoveDelayAction(SuccessMoveForTeach);   
    }
    private void SkillLauncher_OnControlSwiftMove(HedgehogTeam.EasyTouch.Gesture arg1, Vector3 arg2)
    {
        if (canControl == false)
            return;
        AiHoldOn();
        if (GetStateType(RoleStateType.Control) == false)
            return;
        // During step 2 of the first fight tutorial, swipes are ignored entirely.
        if (DataPort.user.data != null && TeachStepManage.ID_Fight1 == DataPort.user.data.teachID && FightTeachManager.IsValid() && FightTeachManager.I.curStep == 2)
        {
            return;
        }
        if (!FlagClickDrag())
            return;
        if (IsLongPress == true)
            return;
        BaseISingleton<DelayActionManager>.I.RemoveDelayAction(Teach_Successmove);
        // Ties go to the vertical axis, so a swipe of (3, 3) changes role. Up calls Change(false),
        // down calls Change().
        if (Mathf.Abs(arg2.y) >= Mathf.Abs(arg2.x))
        {
            if (arg2.y > 0)
            {
                //战斗播放换人
                BaseISingleton<FightChangePlay>.I.Change(false);
            }
            else if (arg2.y < 0)
            {
                //战斗播放换人
                BaseISingleton<FightChangePlay>.I.Change();
            }
        }
        else
        {
            if (false == isCanSprint)
                return;

            if (arg2.x > 0)
            {
                Sprint("right");
            }
            else if (arg2.x < 0)
            {
                Sprint("left");
            }
            sprintFace = string.Empty;
            FightTeachManager.OnTarget(FightTeachType.Sprint);
        }
    }

    private void SkillLauncher_OnControlTap(HedgehogTeam.EasyTouch.Gesture obj)
    {
        if (canControl == false)
            return;
        // When FightTypeFights.OnControlRoleAtk returns true, the tap is consumed and no attack
        // happens.
        if (OnClickInWaitToNextFight() == true)
        {
            return;
        }
        AiHoldOn();

        if (GetStateType(RoleStateType.Control) == false)
            return;

        if (FlagClickDrag())
        {
            // During step 2 of the first fight tutorial, taps do nothing.
            if (DataPort.user.data != null && TeachStepManage.ID_Fight1 == DataPort.user.data.teachID && FightTeachManager.I.curStep == 2)
            {
            }
            else
            {
                FightTeachManager.OnTarget(FightTeachType.Atk);
                // A tap during a sprint chains into a sprint combo instead of a normal attack.
                if (IsSprint)//冲刺接冲刺
                {
                    SprintConnect();
                    return;
                }

                ClickNormalAttack(2.0f);
            }
        }
    }

    private void SkillLauncher_OnControlMove(HedgehogTeam.EasyTouch.Gesture arg1, Vector3 arg2, bool arg3)
    {
        if (canControl == false)
            return;
        AiHoldOn();
        if (GetStateType(RoleStateType.Control) == false)
            return;
        if (!FlagClickDrag())
            return;
        if (IsLongPress == true)
            return;
        // Walking is allowed only while not attacking, sprinting, hurt or casting, and only for
        // horizontal-dominant drags; a tie such as (2, 2) does not walk. While busy, any
        // horizontal drag calls CancelRecord instead.
        if (IsAttackAniIng == false && IsSprint == false && IsHurt == false && IsSkill == false)
        {
            if (Mathf.Abs(arg2.y) < Mathf.Abs(arg2.x))
            {
                if (sprintFace == string.Empty)
                    sprintFace = Face;
                Walk(arg2.x);
                OnMoveForTeach();
            }
        }
        else
        {
            if (arg2.x != 0)
                CancelRecord();
        }
    }

    void Teach_Successmove()
    {
        FightTeachManager.OnTarget(FightTeachType.Successmove);
    }

    void CheckControl()
    {
        if (Data == null)
        {
            return;
        }
        // Handlers change only when controlRole flips, so calling this every frame from Update
        // adds no duplicate handlers.
        if (Data.controlRole != _isSetControl)
        {
            if (Data.controlRole)
            {
                VirtualJoyStick.I.SkillLauncher.OnControlSwiftMove += SkillLauncher_OnControlSwiftMove;
                VirtualJoyStick.I.SkillLauncher.OnControlTap += SkillLauncher_OnControlTap;
                VirtualJoyStick.I.SkillLauncher.OnControlMove += SkillLauncher_OnControlMove;
                VirtualJoyStick.I.SkillLauncher.OnControlTouchUp += SkillLauncher_OnControlTouchUp;
                VirtualJoyStick.I.SkillLauncher.OnCharge += SkillLauncher_OnCharge;
                VirtualJoyStick.I.SkillLauncher.OnChargeDown += SkillLauncher_OnChargeDown;
                VirtualJoyStick.I.SkillLauncher.OnChargeUp += SkillLauncher_OnChargeUp;
            }
            else
            {
                VirtualJoyStick.I.SkillLauncher.OnControlSwiftMove -= SkillLauncher_OnControlSwiftMove;
                VirtualJoyStick.I.SkillLauncher.OnControlTap -= SkillLauncher_OnControlTap;
                VirtualJoyStick.I.SkillLauncher.OnControlMove -= SkillLauncher_OnControlMove;
                VirtualJoyStick.I.SkillLauncher.OnControlTouchUp -= SkillLauncher_OnControlTouchUp;
                VirtualJoyStick.I.SkillLauncher.OnCharge -= SkillLauncher_OnCharge;
                VirtualJoyStick.I.SkillLauncher.OnChargeDown -= SkillLauncher_OnChargeDown;
                VirtualJoyStick.I.SkillLauncher.OnChargeUp -= SkillLauncher_OnChargeUp;
            }
            _isSetControl = Data.controlRole;
        }
    }
    // Update is called once per frame
    protected override void Update()
    {
        CheckControl();
        // The left arrow key plays the Skill2 status directly.
        if (Input.GetKeyDown(KeyCode.LeftArrow))
        {
            SetStutus("Skill2");
        }

        //战斗教学检测
        if (FightTeachManager.IsValid())
        {
            // Running minimum of the x-distance to the living enemies checked so far. Each enemy
            // in the loop may fire tutorial targets using the distance reached at that point.
            float minDisForEnamy = 999;
            if (findAtkArm != null && findAtkArm.listEnemySide != null && this == FightEntrance.MainPlayer && IsSprint == false)
            {
                //游戏目标距离检测
                AnimatorStateInfo animatorInfo = animator.GetCurrentAnimatorStateInfo(0);
                for (int i = 0; i < findAtkArm.listEnemySide.All.Count; i++)
                {
                    RoleBase roleb = findAtkArm.listEnemySide.All[i];
                    if (roleb.IsDie)
                        continue;
                    minDisForEnamy = Mathf.Min(minDisForEnamy, Mathf.Abs(m_transform.position.x - roleb.m_transform.position.x));

                    //判断是否进入指定距离
                    //普攻-分职业
                    if (Data.skills.ContainsKey("Attack1"))
                    {
                        // Career 1 uses the Attack1 range; careers 2 and 3 use a fixed distance of
                        // 5.
                        if ((Data.career == 1 && minDisForEnamy < Data.skills["Attack1"].distance) || ((Data.career == 3 || Data.career == 2) && minDisForEnamy < 5))
                        {
                            FightTeachManager.OnTarget(FightTeachType.InAtkDis);
                        }
                    }
                    //技能2
                    if (Data.skills.ContainsKey("Skill2") && animatorInfo.normalizedTime > 0.9f)
                    {
                        // Career 1 uses the Skill2 range plus 1.5; careers 2 and 3 use 6.5. In
                        // both cases the current animation on layer 0 must be past 90%.
                        if ((Data.career == 1 && minDisForEnamy < Data.skills["Skill2"].distance + 1.5f) || ((Data.career == 3 || Data.career == 2) && minDisForEnamy < 6.5f))
                        {
                            FightTeachManager.OnTarget(FightTeachType.InSkill2Dis);
                        }
                    }
                    //二阶大招
                    if (Data.skills.ContainsKey("Aoyi") && minDisForEnamy < Data.skills["Aoyi"].distance + 1f
                        && roleb.Data.name == "B_Yezitou" && roleb.Data.hp < roleb.Data.maxHp * 3f / roleb.Data.hpNum
                        && animatorInfo.normalizedTime > 0.9f)
                    {
                        FightTeachManager.OnTarget(FightTeachType.InAoyiDisForBoss);
                    }
                }
            }
        }
        base.Update();
    }

    public override void ClickButtonSkill(string key)
    {
        // The attack direction is set only when control is allowed, but the skill is always passed
        // on to base.
        if (canControl)
            ClickSetAttackDir();

        if (key != "Mount")
            ClickNotesSkill(key);

        base.ClickButtonSkill(key);
    }

    private void RageTime()
    {
        if (GameInfo.isFightEnd == false)
        {
            // Rage ticks only while the fight is running.
            Rage(GameConfig.RageArray[4]);
        }
    }

    public override void FightEnd()
    {
        // The charge effects and sounds are removed before the base end-of-fight logic.
        LongPressSound();
        base.FightEnd();
    }

    public override void AddExp()
    {
        // Only an own-side "Role" that has a pet and is not in the before-change list shows
        // experience.
        if (_data.type != "Role" || IsExp || Data.userPet == null)
            return;
        var pos = transform.position;
        // Shifts the popup outward from the centre: +0.35 or -0.45 with three roles, ±0.2
        // otherwise. A role at x = 0 is not moved, and the popup always sits at y = 0.
        if (pos.x > 0)
        {
            if (GameInfo.SelfSideStageObjects.RoleList.Count == 3)
            {
                pos.x += 0.35f;
            }
            else
            {
                pos.x += 0.2f;
            }

        }
        else if (pos.x < 0)
        {

            if (GameInfo.SelfSideStageObjects.RoleList.Count == 3)
            {
                pos.x -= 0.45f;
            }
            else
            {
                pos.x -= 0.2f;
            }
        }
        pos.y = 0;
        GameObject obj = Instantiate(LoadManager.GetBundleAsset<GameObject>("fight/ui", "exp"), pos, Quaternion.identity);
        // Fetches the pet's current record by pid, so the popup can animate from the saved level
        // and experience to the new ones.
        nextUser = DataPort.pet.GetUserPetPID(Data.userPet.pid);
        obj.GetComponent<WinLevelShow>().SetData(this, SLvExp, nextUser.LvExp, SLvExpMax, nextUser.LvExpMax, SLv, nextUser.lv);
        obj.transform.rectTransform().SetAnchorPositionY(0);
    }

    bool OnClickInWaitToNextFight()
    {
        return FightTypeFights.OnControlRoleAtk();
    }
}
