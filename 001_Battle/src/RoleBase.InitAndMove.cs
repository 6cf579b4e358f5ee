/*
 * Sets up a battle role and drives its appear sequence, walking, facing, sprinting and
 * normal-attack combo chain. InitData fills the role from a FightRoleVo, registers it with its
 * side and creates the passive and animation helpers. StartSelet, either directly or through
 * AppearEnd after an appear animation, then switches on the AI and combat timers. Input calls
 * (Walk, ClickNormalAttack, Sprint) set velocity and face, and also write the combo queue fields
 * (Next, NextOne, NextName, NextCurrent). NormallAttack polls the animator until the clip
 * finishes, and EndAnimation then routes the finished state to sprint, death, combo or idle
 * handling.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using com.ootii.Physics;
using static Config;
using DG.Tweening;
using LayerM;
using UnityEngine;
using Battle;
using M;
public partial class RoleBase : BattleStageObject, IAIRole, IUIRole, IOnTriggerTest
{
    /// <summary>
    /// Waits for the appear state to finish. The loop breaks when that state reaches 99% of its
    /// normalized time, or ends when something else clears isInStartAnimation. AppearEnd runs in
    /// both cases.
    /// </summary>
    public virtual IEnumerator CheckChooseAppearAnimationEnd()
    {
        // Skips one frame first, so the animator has entered the appear state before its info is
        // read.
        yield return null;

        while (isInStartAnimation)
        {
            AnimatorStateInfo stateInfo = animator.GetCurrentAnimatorStateInfo(0);
            if (stateInfo.IsName(appearState) && stateInfo.normalizedTime >= 0.99f)
            {
                break;
            }
            yield return null;
        }
        AppearEnd();
    }
    /// <summary>
    /// Runs only while the start animation is flagged, so repeat calls do nothing. It ends the
    /// zoom-boss appear, clears the start state, opens the AI and drops appear invincibility.
    /// StartSelet(false) then skips the appear-animation branch and starts combat.
    /// </summary>
    protected virtual void AppearEnd()
    {
        if (isInStartAnimation)
        {
            if (isZoomBoss && Data.isZoomAppear)
            {
                FightPause.onPauseHandle -= OnPauseInAppear;
                AppearManager.BossAppearEnd(this);
            }
            startAnimationState = "";
            isInStartAnimation = false;
            if (aiManager != null)
                aiManager.isOpen = true;
            invincible_appear = false;
            StartSelet(false);
        }
    }

    /// <summary>
    /// Gives 2 seconds of backup invincibility. The body blinks by swapping layers every 0.15 s.
    /// _layer is stored before the first toggle, because the toggle uses it to restore the normal
    /// layer.
    /// </summary>
    public void AppearBackUp()
    {
        invincible_backUp = true;
        Invoke("AppearBackUpEnd", 2f);
        _layer = animator.gameObject.layer;
        InvincibleEff();
    }

    /// <summary>
    /// Each call toggles the animator object and all its children (inactive ones included) between
    /// the "Teach" layer and _layer. It then schedules itself again, so it keeps blinking until the
    /// invoke is cancelled.
    /// </summary>
    void InvincibleEff()
    {
        Transform[] childTransforms = animator.gameObject.GetComponentsInChildren<Transform>(true);
        int layer = animator.gameObject.layer;
        if (layer == LayerMask.NameToLayer("Teach"))
        {
            layer = _layer;
        }
        else
        {
            layer = LayerMask.NameToLayer("Teach");
        }
        animator.gameObject.layer = layer;
        for (int i = 0, n = childTransforms.Length; i < n; i++)
        {
            childTransforms[i].gameObject.layer = layer;
        }
        Invoke("InvincibleEff", 0.15f);
    }

    /// <summary>
    /// After cancelling the blink, it toggles once more if the body was left on the "Teach" layer.
    /// That extra toggle schedules another invoke, so the second CancelInvoke is needed to stop it.
    /// </summary>
    private void AppearBackUpEnd()
    {
        invincible_backUp = false;
        CancelInvoke("InvincibleEff");
        if (_layer != animator.gameObject.layer)
        {
            InvincibleEff();
            CancelInvoke("InvincibleEff");
        }
    }

    /// <summary>
    /// ResetInit runs before the animator check, so a role without an animator is reset but keeps
    /// no data. This must run before StartSelet, because StartSelet uses PassiveManger, which is
    /// created at the end here.
    /// </summary>
    public virtual void InitData(FightRoleVo roleVo)
    {
        ResetInit();
        if (!animator)
        {
            return;
        }
        _data = roleVo;
        if (LayerM.LayerManager.valid)
        {
            LayerM.LayerManager.I.SetLayer(this);
        }
        animator.updateMode = AnimatorUpdateMode.AnimatePhysics;
        if (animatorController)
        {
            animatorController._baseRole = this;
        }
        // Career 11 gets no current attack, so FlagAttack always returns false for it.
        if (_data.career == 11)
        {
            curAtk = null;
        }
        else
        {
            curAtk = _data.skills.ContainsKey("Attack1") ? _data.skills["Attack1"] : null;
        }

        // Enemies at 0 hp are marked dead and never added to OpponentStageObjects. Dead roles of
        // other types go to listRoleDie instead of their side list. Enemies start facing left with
        // half the body width.
        if (_data.type == "enemy")
        {
            if (Data.hp == 0)
            {
                IsDie = true;
            }
            else
            {
                GameInfo.OpponentStageObjects.AddRole(this);
            }

            SetFace("left");
            bodyWide = 0.5f;
        }
        else
        {
            if (Data.hp == 0)
            {
                IsDie = true;
                GameInfo.listRoleDie.Add(this);
            }
            else
            {
                GameInfo.SelfSideStageObjects.AddRole(this);
            }
            bodyWide = 1f;
        }
        SetAppearBeforeState();
        SetAppearState();
        // A boss with no configured hit-recover cap takes ValueBar's initial value. If that is
        // also 0, it falls back to 1500.
        if (_data.IsBoss && _data.hitRecoverMax == 0)
        {
            _data.hitRecoverMax = ValueBar.valueMaxHitRecoverInit;
        }
        if (_data.IsBoss && _data.hitRecoverMax == 0)
        {
            _data.hitRecoverMax = 1500;
        }
        hitRecover = maxHitRecover = _data.hitRecoverMax;
        // Sets the hit-recover time to 0.1 for every role, or 5 for a boss.
        _data.hitRecoverT = 0.1f;
        if (_data.IsBoss)
        {
            _data.hitRecoverT = 5f;
        }
        curretStuts = "Idle";
        // Living roles get attack states, facing, blood bar and change data. Dead roles are made
        // invalid instead.
        if (!IsDie)
        {
            InitAtkState();
            InItFace(roleVo);
            InitBlood();
            InitChange();
        }
        else
        {
            Invalid(true);
        }
        if (body != null && _data.userPet != null)
        {
            body.InitEquipUrl = _data.userPet.BasePet.urlSwf + "_" + _data.userPet.BGrow.GetPhaseUI;
            body.changeDressFight(_data.userPet);
        }
        if (herobody != null && _data.userPet != null && _data.userPet.IsEquipedEquipPet())
        {
            herobody.ChangeSkin();
        }
        // Stores the starting mass and world scale in originalInfo.
        if (m_rigidbody2d != null)
        {
            originalInfo.mass = m_rigidbody2d.mass;
        }
        originalInfo.scale = m_transform.lossyScale;
        // A start animation state, if one is set, is forced on at once.
        if (!string.IsNullOrEmpty(startAnimationState))
        {
            SetStatusNow(startAnimationState);
        }
        CheckBloodTerack();
        CheckNullSprite();
        PassiveManger = new PassiveManagement(this,PassiveList);
        checkRoleAnimation = new CheckRoleAnimation(this);
    }

    protected virtual void AddListRole(bool enemy)
    {

    }

    /// <summary>
    /// Hides every body sprite renderer that has no sprite assigned.
    /// </summary>
    private void CheckNullSprite()
    {
        for (int i = 0,n = bodySprite.Length; i < n; i++)
        {
            if (bodySprite[i].sprite == null)
            {
                bodySprite[i].gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Passes this role's GameObject to every CustomSMB state behaviour on the animator.
    /// </summary>
    public virtual void InitCustomSMBs()
    {
        CustomSMB[] smbs = animator.GetBehaviours<CustomSMB>();
        for (int i = 0; i < smbs.Length; i++)
        {
            smbs[i].Init(m_gameObject);
        }
    }



    /// <summary>
    /// An enemy at posId 1 faces right and any other enemy faces left. Roles of other types keep
    /// their facing. If a "Start" state exists, it plays and IsStartAct is set, and EndAnimation
    /// later clears it.
    /// </summary>
    public virtual void InItFace(FightRoleVo roleVo)
    {
        if (roleVo.type == "enemy")
        {
            if (roleVo.posId == 1)
            {
                SetFace("right");
            }
            else
            {
                SetFace("left");
            }
        }

        if (IsExistStatus("Start"))
        {
            SetStutus("Start");
            IsStartAct = true;
        }
        getHrutHight();
    }

    /// <summary>
    /// Reads the top of the hurt collider in world Y and the collider's width. The blood bar goes
    /// 0.5 above that top, e.g. a bounds max y of 2.3 gives 2.8. Without a collider, the old
    /// bodyPont values are used.
    /// </summary>
    public float getHrutHight()
    {
        if (HurtCollider2d)
        {
            bodyPont.hight = HurtCollider2d.bounds.max.y;
            bodyPont.width = HurtCollider2d.size.x;
        }
        BloodHight = bodyPont.hight + 0.5f;
        return BloodHight;
    }



    public string roleType
    {
        get { return _data.type; }
    }

    public Dictionary<IHit, OnTriggerTest> hitTargets { get; set; }
    public Dictionary<IHit, OnTriggerTest> blockableTargets { get; set; }

    public bool isAfterStartSelet
    {
        get { return _isAfterStartSelet; }
    }

    /// <param name="isOnlyAppear">小怪是否出现时就战斗随便</param>
    public virtual void StartSelet(bool isOnlyAppear = true)
    {
        // _isAfterStartSelet is set only at the end of a full run, so the combat start happens
        // once per role.
        if (_isAfterStartSelet)
        {
            return;
        }
        // If the role has an appear animation and this call allows it, only that animation
        // coroutine starts, and only while the object is active. AppearEnd later calls back with
        // false to finish the start.
        if (isOnlyAppear && hasAppear)
        {
            if (gameObject.activeSelf)
            {
                StartCoroutine(ChooseAppearAnimation());
            }
            return;
        }
        Valid();
        // The start time and start X are recorded here for later timing and position checks.
        timeStart = FightPause.runTime;
        xLast = m_transform.position.x;
        if (findAtkArm != null)
        {
            findAtkArm.Init();
        }
        // The AI is reset before StartAI, so the configured startAi begins from a clean state.
        if (aiManager != null)
        {
            ResetAI();
        }
        //如果配置了_data.startAi会切换到指定的AI
        if (aiManager != null)
        {
            aiManager.StartAI(_data.startAi);
        }
        FindpAarm();
        // Only "Role"-type units run MainRun and set up their passive skills.
        if (_data.type == "Role")
        {
            MainRun();
            if(PassiveManger!=null)
                PassiveManger.P_Init(this);
        }
        SetFirstCd();
        ProChangeHandle();

        _isAfterStartSelet = true;
        FightTeachManager.OnTarget(FightTeachType.StartPet, this);
    }

    /// <summary>
    /// While the unit is outside the scene with AI open, it turns toward its target and runs
    /// forward. Once the scene is reached, the flag latches. A unit not locked to the camera then
    /// loses camera invincibility and switches AI.
    /// </summary>
    protected virtual void CheckInScene()
    {
        if (_targetInScene)
        {
            return;
        }
        if (cameraManager.IsInScene(m_transform))
        {
            _targetInScene = true;
            if (!Data.canLockInCamera)
            {
                invincible_camera = false;
                if (aiM.isOpen)
                {
                    ChangeAI();
                }
            }
        }
        else if (aiM.isOpen)
        {
            if (IsExistStatus("Run"))
            {
                if (curretStuts != "Run")
                {
                    FaceArm();
                    Forward();
                }
            }
            else
            {
                Debug.LogError("该对象没有移动动作");
            }
        }
    }

    /// <summary>
    /// Second stage after CheckInScene, which it needs first. A camera-locked unit keeps camera
    /// invincibility until it enters the camera view. While outside the view under auto AI, it
    /// keeps running toward its target.
    /// </summary>
    protected void CheckInCamera()
    {
        if (_targetInCamera || !_targetInScene)
        {
            return;
        }
        if (cameraManager.IsInCamera(m_transform))
        {
            _targetInCamera = true;
            if (Data.canLockInCamera)
            {
                invincible_camera = false;
            }
            ChangeAI();
        }
        else if (Data.canLockInCamera)
        {
            if (aiM.isAuto)
            {
                if (IsExistStatus("Run"))
                {
                    if (curretStuts != "Run")
                    {
                        FaceArm();
                        Forward();
                    }
                }
            }
        }
    }

    /// <summary>
    /// The main role starts idle with movement stopped, and its blood track is moved to its sibling
    /// slot.
    /// </summary>
    private void MainRun()
    {
        if (IsMainRole)
        {
            IsStopMove = true;
            SetStutus("Idle");
            if (bloodTrack)
            {
                bloodTrack.SetSiblingIndex();
            }
        }
    }

    protected void CalculateAttack()
    {
        // Sets AttackMax to the number of attack states. It is the wrap limit for every combo
        // index, e.g. 3 states give indexes 0, 1 and 2.
        AttackMax = atkState.Length;
    }

    public void FindpAarm()
    {
        if (aiManager == null)
        {
            return;
        }

        IAIRole target = aiManager.curArm;
        if (target == null)
        {
            return;
        }
    }

    /// <summary>
    /// Facing is the sign of localScale.x: positive for right, negative for left. Any string other
    /// than "right" takes the left branch. The early return stops a repeat call from flipping the
    /// particles again.
    /// </summary>
    public override void SetFace(string face = "right")
    {
        if (Face == face)
        {
            return;
        }
        if (face == "right")
        {
            gameObject.transform.localScale = new Vector3(Mathf.Abs(gameObject.transform.localScale.x), gameObject.transform.localScale.y,
                gameObject.transform.localScale.z);
            ParticleLocalScale();
            Face = "right";
        }
        else
        {
            gameObject.transform.localScale = new Vector3(-Mathf.Abs(gameObject.transform.localScale.x), gameObject.transform.localScale.y,
                gameObject.transform.localScale.z);
            ParticleLocalScale(true);
            Face = "left";
        }
    }

    /// <summary>AI专用移动到指定坐标点</summary>
    public virtual void MoveTo(float x)
    {
        if (allStunTime > 0)
        {
            return;
        }
        if (cameraManager != null)    //防止战斗结束报错 crash
        {
            if (cameraManager.leftXBorder > x)
            {
                x = cameraManager.leftXBorder;
            }
            if (cameraManager.rightXBorder < x)
            {
                x = cameraManager.rightXBorder;
            }
        }
        posArm = new Vector3(x, m_transform.position.y, m_transform.position.z);
    }

    public void CancelPosArm()
    {
        posArm = Vector3.zero;
    }

    /// <summary>
    /// Without force, it only stops a unit that is idle or running, so attacks and hurt states are
    /// not cut short.
    /// </summary>
    public void Stand(bool isForce = false)
    {
        if (isForce || curretStuts == "Idle" || curretStuts == "Run")
        {
            SetStutus("Idle");
            m_rigidbody2d.velocity = Vector2.zero;
        }
    }

    /// <summary>走路状态</summary>
    public virtual void Walking()
    {
        if (IsHurt && !IsHitBack && !IsRepel && !IsSprint)
        {
            moveVelocity = Vector2.zero;
        }

        if (IsHurtFly || IsDie || IsHurt)
        {
            return;
        }
        if (pAarm && pAarmBase != null && !pAarmBase.IsDie)
        {
            if (FlagAttack(pAarm))
            {
                if (_data.type == "enemy")
                {
                    SetStutus("Idle");
                    m_rigidbody2d.velocity = Vector2.zero;
                    NormalAttack(false);
                }
            }
            else if (IsAttack)
            {
                if (!IsMainRole)
                {
                    RunUpdate(speedData);
                    SetStutus("Run");
                }
            }
        }
        else
        {
            FindpAarm();
        }
        ControlWalk();
    }

    /// <summary>
    /// Re-applies the signed speedx while in a Run or Back state.
    /// </summary>
    public virtual void Walking2()
    {
        if (curretStuts == "Run" || curretStuts == "Back")
        {
            SetMoveVelocity(speedx);
        }
    }

    //运动中自动纠正动画状态与实际运动方向一致
    public void RunUpdate(float _speedX)
    {
        if ((_speedX != 0) && (_data.type == "Role"))
        {
            if (_speedX > 0)
            {
                if (curretStuts != "Run")
                {
                    SetStutus("Run");
                }
            }
            else if (WalkDir == 0 && curretStuts != "Back")
            {
                SetStutus("Back");
            }
        }
        SetMoveVelocity(_speedX);
    }

    private void SetMoveVelocity(float _speedx)
    {
        moveVelocity = Vector3.right * _speedx;
    }

    /// <summary>
    /// Base speed scaled by the buff bonus, e.g. speedX 2 with MoveSpd 0.5 gives 3. Keyboard
    /// movement multiplies this by 1.6, giving 4.8.
    /// </summary>
    protected float speedData => (_data.speedX) * (1 + m_buffController.MoveSpd);

    /// <summary>抵达摄像机边界</summary>
    private bool reachCameraBorder => reachCameraBorderL || reachCameraBorderR;

    /// <summary>抵达摄像机L边界</summary>
    private bool reachCameraBorderL
    {
        // False for any unit that the camera manager does not limit to the camera.
        get
        {
            if (!cameraManager.IsLimitInCamera(m_transform))
            {
                return false;
            }
            return m_transform.position.x <= cameraManager.leftXBorder;
        }
    }

    /// <summary>抵达摄像机R边界</summary>
    private bool reachCameraBorderR
    {
        get
        {
            if (!cameraManager.IsLimitInCamera(m_transform))
            {
                return false;
            }
            return m_transform.position.x >= cameraManager.rightXBorder;
        }
    }

    /// <summary>
    /// Checks a given position, not the current one, against both camera borders, for
    /// camera-limited units only.
    /// </summary>
    protected bool ReachbBorder(Vector2 postion)
    {
        if (!cameraManager.IsLimitInCamera(m_transform))
        {
            return false;
        }
        if (cameraManager != null)
        {
            return postion.x < cameraManager.leftXBorder || postion.x > cameraManager.rightXBorder;
        }
        return false;
    }

    /// <summary>
    /// Makes the unit run right toward WalkPoint and sets IsWinWalk.
    /// </summary>
    public void SetWalkPosition(float Vector)
    {
        WalkPoint = Vector;
        IsWinWalk = true;
        SetStutus("Run");
        SetFace("right");
    }

    /// <summary>
    /// Compares only horizontal distance, strictly. With atkDis 2, own x 1 and target x 2.5, the
    /// gap is 1.5, so it returns true.
    /// </summary>
    protected bool IsInAtkDis(float atkDis, Vector3 p)
    {
        return atkDis > Vector2.Distance(new Vector2(m_transform.position.x, 0), new Vector2(p.x, 0));
    }

    //是否满足攻击条件
    public bool FlagAttack(GameObject _pAarm)
    {
        // A camera-locked unit with isForwardInSrart set cannot attack until IsLimitInCamera2
        // accepts its position.
        if (!cameraManager.IsLimitInCamera2(m_transform) && Data.canLockInCamera && Data.isForwardInSrart)
        {
            return false;
        }
        if (curAtk == null)
        {
            return false;
        }
        if (_pAarm == null)
        {
            return false;
        }

        if (IsInAtkDis(curAtk.distance, _pAarm.transform.position))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Returns false while sprinting. Otherwise it is true when the horizontal gap is below
    /// distance.
    /// </summary>
    public bool FlagHitMin(GameObject _pAarm, float distance)
    {
        if (_pAarm == null)
        {
            return false;
        }

        if (IsSprint)
        {
            return false;
        }

        float res_x = Vector2.Distance(new Vector2(gameObject.transform.position.x, 0), new Vector2(_pAarm.transform.position.x, 0));
        if (res_x < distance)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Same horizontal test as FlagHitMin, without the sprint check.
    /// </summary>
    public bool FlaySprintAttack(GameObject _pAarm, float distance)
    {
        if (_pAarm == null)
        {
            return false;
        }

        float res_x = Vector2.Distance(new Vector2(gameObject.transform.position.x, 0), new Vector2(_pAarm.transform.position.x, 0));

        if (res_x < distance)
        {
            return true;
        }
        return false;
    }

    public bool GetFlagAttack()
    {
        return FlagAttack(pAarm);
    }

    public bool FlagFace(GameObject _pAarm)
    {
        return FlagFace(_pAarm.transform.position);
    }

    /// <summary>
    /// True when the point is at or ahead of the facing side. A localScale.x of exactly 0 counts as
    /// facing neither way and returns false.
    /// </summary>
    public bool FlagFace(Vector3 _pAarm)
    {
        if (gameObject.transform.localScale.x > 0)
        {
            if (_pAarm.x >= gameObject.transform.position.x)
                return true;
        }
        else if (gameObject.transform.localScale.x < 0)
        {
            if (_pAarm.x <= gameObject.transform.position.x)
                return true;
        }
        return false;
    }

    /// <summary>
    /// Flips facing when the target is behind the unit.
    /// </summary>
    public virtual void FaceArm()
    {
        if (pAarm == null)
        {
            return;
        }

        if (!FlagFace(pAarm))
        {
            if (Face == "right")
            {
                SetFace("left");
            }
            else
            {
                SetFace("right");
            }
        }
    }

    //运行中控制角色行走
    private void ControlWalk()
    {
        if (allStunTime > 0)
        {
            return;
        }

        if (_data.type == "Role")
        {
            if (!IsHitEnmey && WalkDir != 0)
            {
                if (WalkDir > 0)
                {
                    RunUpdate(-speedData * 1.6f);
                }
                else if (WalkDir < 0)
                {
                    RunUpdate(speedData * 1.6f);
                }
                else
                {
                    RunUpdate(0);
                }

                // IsWalkRun latches, so the first keyboard step forces Run once. Later steps only
                // re-set Run if another state replaced it.
                if (!IsWalkRun)
                {
                    SetStutus("Run");
                    IsWalkRun = true;
                }


                if (curretStuts != "Run")
                {
                    SetStutus("Run");
                }
            }
            else if (WalkDir == 0 && curretStuts != "Rush")
            {
                if (!IsMoveArrow || career != 1)
                {
                    if (curretStuts != "Attack5")
                    {
                        RunUpdate(0);
                    }
                }
            }
        }
    }

    /// <summary>键盘操作时候自动行走</summary>
    public void Walk(float i = 0)
    {
        if (i > 0)
        {
            m_rigidbody2d.velocity = Vector2.zero;
            SetMoveVelocity(speedData * 1.6f);
            speedx = speedData * 1.6f;
            WalkDir = -1;
            SetFace("right");
            ParticleLocalScale();
        }
        else if (i < 0)
        {
            m_rigidbody2d.velocity = Vector2.zero;
            SetMoveVelocity(speedData * 1.6f);
            speedx = -speedData * 1.6f; ;
            WalkDir = 1;
            SetFace("left");
            ParticleLocalScale(true);
        }
    }

    /// <summary>
    /// During a skill, the click only queues the next combo step. currentX is the start point that
    /// Sprint_MoveDis measures from.
    /// </summary>
    public void ClickNormalAttack(float _force = 2.0f, bool IsSprint = false)
    {
        if (allStunTime > 0 )
        {
            return;
        }
        if (IsSkill)
        {
            KeyAttackEnd();
            return;
        }

        currentX = gameObject.transform.position.x;
        // IsSprint here is the parameter, which hides the property of the same name. Sprint mode
        // allows 5.5 units of travel and faces by the sign of _force, while a normal click allows
        // 0.2.
        if (IsSprint)
        {
            MoveMax = 5.5f;
            if (_force > 0)
            {
                SetFace("right");
                ParticleLocalScale();
            }
            else if (_force < 0)
            {
                SetFace("left");
                ParticleLocalScale(true);
            }
            IsMoveArrow = true;
        }
        else
        {
            MoveMax = 0.2f;
        }

        // A normal click picks a facing, records the next combo step and plays attack
        // JsAttackOnes.
        if (!IsSprint)
        {
            ClickSetAttackDir();
            KeyAttackEnd();
            ControllerNormalAttack(JsAttackOnes, 1);
        }

        // Career-1 units and sprints also get a velocity push from SetClickMove.
        if (career == 1 || IsSprint)
        {
            SetClickMove(_force);
        }
    }

    /// <summary>点击攻击输入时候计算人物方向</summary>
    protected virtual void ClickSetAttackDir()
    {
        int LeftNum = 0;
        int RightNum = 0;
        // Pharaoh mode counts every enemy, not just those in the camera, using a 6.5 band. With
        // own x 0, enemies at 8 or -3 count in LeftNum, and enemies at 3 or -10 count in RightNum.
        if (PharaohKing.IsPharaoh)
        {
            foreach (RoleBase roleBase1 in findAtkArm.listEnemySide.All)
            {
                float f_x = m_transform.position.x;
                float C_x = roleBase1.transform.position.x;
                if (C_x > f_x)
                {
                    if ((C_x - 6.5f) >= f_x)
                    {
                        LeftNum++;
                    }
                    else
                    {
                        RightNum++;
                    }
                }
                else
                {
                    if ((C_x + 6.5f) >= f_x)
                    {
                        LeftNum++;
                    }
                    else
                    {
                        RightNum++;
                    }
                }
            }
        }
        else
        {
            foreach (var VARIABLE in findAtkArm.listEnemySide.All)
            {
                if (cameraManager == null)
                    continue;

                if ((VARIABLE != null) && cameraManager.IsInCamera(VARIABLE.m_transform))
                {
                    if (VARIABLE.m_transform.position.x >= m_transform.position.x)
                    {
                        LeftNum++;
                    }
                    else
                    {
                        RightNum++;
                    }
                }
            }
        }
        if (RightNum == 0 && LeftNum == 0)
        {
            return;
        }
        if (Next >= 1 || IsSkill || IsAttackAniIng)
        {
            return;
        }

        if (Face == "right" && LeftNum == 0)
        {
            SetFace("left");
        }
        else if (Face == "left" && RightNum == 0)
        {
            SetFace("right");
        }
    }

    /// <summary>
    /// The push direction follows Face, not the sign passed in. Velocity is zeroed first so the
    /// VelocityChange starts from rest, and moveVelocity is cleared so walking does not add to it.
    /// The IsSprint property is false when Sprint calls this, because the Rush state is set only
    /// afterwards.
    /// </summary>
    private void SetClickMove(float _force = 10f)
    {
        if (m_buffController.isChangeAnimal || IsSprint)
        {
            return;
        }

        if (m_rigidbody2d)
        {
            if (Face == "left")
            {
                _force = -Mathf.Abs(_force);
            }
            else
            {
                _force = Mathf.Abs(_force);
            }
            Force _force2 = new Force
            {
                Value = new Vector3(_force, 0, 0),
                Type = ForceMode.VelocityChange,
                StartTime = Time.time
            };
            _rigidbody2d.velocity = Vector3.zero;
            ApplyForce(_force2);
            moveVelocity = Vector3.zero;
        }
    }

    /// <summary>
    /// Ends sprint-arrow movement. Careers 1 to 3 stop once they travel MoveMax from currentX or
    /// come within MinHitDistance of a target they face, e.g. 5.6 units from a start of 0 with
    /// MoveMax 5.5. Other careers stop only within 1.5 of a faced target. Returning to Idle always
    /// stops.
    /// </summary>
    public void Sprint_MoveDis()
    {
        if (IsMoveArrow)
        {
            float res = Vector2.Distance(new Vector2(gameObject.transform.position.x, 0), new Vector2(currentX, 0));

            bool forntPlay = (res >= MoveMax);
            bool _boolAttack = (FlagHitMin(pAarm, MinHitDistance) && FlagFace(pAarm));

            if (career == 1 || career == 3 || career == 2)
            {
                if (forntPlay || _boolAttack)
                {
                    sprintZero();
                }
            }
            else
            {
                _boolAttack = (FlagHitMin(pAarm, 1.5f) && FlagFace(pAarm));

                if (_boolAttack)
                {
                    sprintZero();
                }
            }

            if (curretStuts == "Idle")
            {
                sprintZero();
            }
        }
    }

    /// <summary>
    /// Does nothing when IsvelocityZero is set. Passing true stops motion but keeps IsMoveArrow.
    /// </summary>
    protected void sprintZero(bool Issprint = false)
    {
        if (IsvelocityZero)
        {
            return;
        }
        moveVelocity = Vector3.zero;
        m_rigidbody2d.velocity = Vector3.zero;

        if (!Issprint)
        {
            IsMoveArrow = false;
        }
    }

    /// <summary>
    /// Units in animal form cannot attack. The AI's current target, when it is an IHit, becomes the
    /// only lock target. Horizontal velocity is cleared, while vertical velocity is kept so gravity
    /// still applies.
    /// </summary>
    public void ControllerNormalAttack(int index = 0, int sun = 0)
    {
        if (m_buffController.isChangeAnimal)
        {
            return;
        }

        if (aiManager.curArm is IHit aiRole)
        {
            lockTargets = new IHit[] { aiRole };
        }
        else
        {
            lockTargets = Array.Empty<IHit>();
        }

        moveVelocity = Vector2.zero;
        m_rigidbody2d.velocity = new Vector2(0, m_rigidbody2d.velocity.y);
        bool _bool = IsExistStatus("Attack5");
        // Sprinting with an Attack5 state turns the click into a sprint attack.
        if (IsSprint && _bool)
        {
            SprintAttack();
            return;
        }

        // "Role" units are blocked only by a running attack animation. Other units are also
        // blocked while hurt.
        if (_data.type == "Role")
        {
            if (IsAttackAniIng)
            {
                return;
            }
        }
        else
        {
            if (IsAttackAniIng || IsHurt)
            {
                return;
            }
        }
        

        // Out-of-range indexes wrap to the first attack state.
        if (index >= AttackMax)
        {
            index = 0;
        }

        string str = "Attack1";
        str = atkState[index];

        SetStutus(str);

        // Animation speed is 1 + flat bonus + (percentage bonus + base attack speed), clamped to
        // 0.3–2.5. For example 1 + 0.2 + (0.1 + 0.3) gives 1.6, while very large bonuses cap at
        // 2.5.
        SetAnimationSpeed(Mathf.Clamp(1f + m_buffController.ATKSpeedAdd + 1 * ((m_buffController.ATKSpeedPercentage + Data.property.atkSpeed)), 0.3f, 2.5f));
        IsAttack = false;
        // Adds the rage value set for the attack state just started.
        Rage(NameToSkillData(Data, str).anger);
        CancelInvoke("AtkValidTimeEnd");
    }

    /// <summary>
    /// IsASetAttack blocks repeats until it is cleared.
    /// </summary>
    public void ASetNormalAttack()
    {
        if (!IsASetAttack)
        {
            isToComb = false;
            IsASetAttack = true;
            ControllerNormalAttack(ASetNum, 3);
        }
    }

    /// <summary>
    /// A running poll is stopped before a new one starts, so only one end check exists. An inactive
    /// object only clears the handle, because coroutines cannot start on it.
    /// </summary>
    public virtual void JugeAnimatorEnd()
    {
        endAnimationNow = false;
        if (!isActiveAndEnabled)
        {
            coroutine_JugeAnimatorEnd = null;
            return;
        }
        if (coroutine_JugeAnimatorEnd != null)
        {
            StopCoroutine(coroutine_JugeAnimatorEnd);
        }
        coroutine_JugeAnimatorEnd = StartCoroutine(NormallAttack());
    }

    protected void StopAnimator()
    {
        if (coroutine_JugeAnimatorEnd != null)
        {
            StopCoroutine(coroutine_JugeAnimatorEnd);
            coroutine_JugeAnimatorEnd = null;
        }
    }

    /// <summary>
    /// Waits 0.2 s so the animator has moved into the new state, then polls each frame until
    /// normalizedTime reaches 1.
    /// </summary>
    protected virtual IEnumerator NormallAttack()
    {
        yield return new WaitForSeconds(0.2f);
        AnimatorStateInfo stateInfo = animator.GetCurrentAnimatorStateInfo(0);
        while (stateInfo.normalizedTime < 1f)
        {

            yield return null;
            stateInfo = animator.GetCurrentAnimatorStateInfo(0);
        }
        EndAnimation();
    }

    /// <summary>
    /// Sends the finished state to its follow-up: sprint end, sprint-attack end, death when dead
    /// and grounded, air hit to matching fall-down, Start to Idle, attacks and skills to AttackEnd,
    /// and Enter/Exit to Idle. States not matched here get only HandleNextAiParam.
    /// </summary>
    protected virtual void EndAnimation()
    {
        endAnimationNow = true;
        HandleNextAiParam();

        if (curretStuts.Equals("Rush"))
        {
            SprintEnd();
        }
        else if (curretStuts.Equals("Attack5"))
        {
            SprintAttackEnd();
        }
        else if (curretStuts.Equals("FallDown1") || curretStuts.Equals("FallDown2") || curretStuts.Equals("FallDown2"))
        {
            if (IsDie)
            {
                StartCoroutine(EndDeathAction());
            }
        }
        else if (curretStuts.Equals("AirHit1") || curretStuts.Equals("AirHit2") || curretStuts.Equals("AirHit2"))
        {
            if (IsDie&&isInGround)
            {
                string newState = "";
                switch (curretStuts)
                {
                    case "AirHit1":
                        newState= "FallDown1";
                        break;
                    case "AirHit2":
                        newState = "FallDown2";
                        break;
                    default:
                        newState= "";
                        break;
                }
                SetStatusNow(newState);
            }
        }
        else if (curretStuts.Equals("KnockBack1") || curretStuts.Equals("KnockBack2") || curretStuts.Equals("KnockBack2"))
        {
            if (isInGround && IsDie)
            {
                StartCoroutine(EndDeathAction());
            }
        }
        else if (curretStuts.Equals("Died"))
        {
            StartCoroutine(EndDeathAction(true));
        }
        else if (curretStuts.Equals("Start"))
        {
            IsStartAct = false;
            SetStutus("Idle");
        }
        else if (GameInfo.IsSkill(curretStuts) || GameInfo.IsAtkInSkill(curretStuts) || GameInfo.IsAttack(curretStuts) || curretStuts.Equals("Aoyi") || curretStuts.Equals("Attack_Shoot") || curretStuts.Equals("Attack_Shoot1")
        || curretStuts.Equals("AttackCounter"))
        {
            if (curretStuts.Equals("AttackCounter"))
            {
                steelBody = false;
            }
            AttackEnd();
        }
        else if (curretStuts.Equals("Enter") || curretStuts.Equals("Exit"))
        {
            SetStatusNow("Idle");
        }
    }

    /// <summary>
    /// Works only for the main role or during a skill. It queues the next combo step: Next is the
    /// attack index, NextName its state and NextCurrent the state it was queued in. For example,
    /// with AttackMax 3 and JsAttackOnes 2, Next wraps to 0 and NextName becomes atkState[0].
    /// </summary>
    public void KeyAttackEnd()
    {
        if (IsMainRole || IsSkill)
        {
            if ((GameInfo.IsAttack(curretStuts) && curretStuts != "Attack5") || (IsSkill || (curretStuts.Contains("Idle") && tbNmae != string.Empty)))
            {
                // IsThird allows a second queued step (NextOne), taken once the first queued step
                // is playing. Next values above 10 are special codes, so the second step restarts
                // at 0.
                if (IsThird && !IsNextOneAttack)
                {
                    if (curretStuts == NextCurrent)
                    {
                        if (Next > 10)
                        {
                            NextOne = 0;
                        }
                        else
                        {
                            NextOne = Next + 1;
                            if (NextOne >= AttackMax)
                            {
                                NextOne = 0;
                            }
                        }
                        IsNextOneAttack = true;
                        NextCurrent = string.Empty;
                    }
                }

                if (!IsNextAttack)
                {
                    if (NextOne == 0 && IsNextOneAttack)
                    {
                        IsNextOneAttack = false;
                    }

                    if (!IsNextOneAttack)
                    {
                        if (IsSkill)
                        {
                            Next = 0;
                        }
                        else
                        {
                            Next = JsAttackOnes + 1;
                            if (Next >= AttackMax)
                            {
                                Next = 0;
                            }
                        }

                        NextCurrent = curretStuts;
                        NextName = atkState[Next];
                        IsNextAttack = true;
                    }
                }
            }
        }
        if (tbNmae == string.Empty)
        {
            tbNmae = "next";
        }
    }

    /// <summary>
    /// Resets the combo index to 0 and queues a step named "Rush".
    /// </summary>
    protected void SprintConnect()
    {
        Next = JsAttackOnes = 0;
        IsNextAttack = true;
        NextCurrent = curretStuts;
        NextName = "Rush";
    }

    /// <summary>
    /// Clears every queued combo field and the current combo index.
    /// </summary>
    public void CancelRecord()
    {
        IsNextAttack = IsNextOneAttack = false;
        Next = NextOne = 0;
        NextCurrent = NextName = string.Empty;
        JsAttackOnes = 0;
    }

    public void SetTeach(bool teach = false)
    {
        Isteach = teach;
    }

    /// <summary>
    /// Queues a sprint asked for mid-action under code 15, with its direction in SprintRecordRL. It
    /// uses the second slot if the first was queued in this state, or the first slot if nothing is
    /// queued.
    /// </summary>
    public void CancelSprint(string _face)
    {
        if (!IsNextOneAttack && curretStuts == NextCurrent)
        {
            SprintRecordRL = _face;
            NextOne = 15;
            IsNextOneAttack = true;
            JsAttackOnes = 0;
            NextCurrent = string.Empty;
        }

        if (!IsNextAttack && !IsNextOneAttack)
        {
            SprintRecordRL = _face;
            Next = 15;
            JsAttackOnes = 0;
            IsNextAttack = true;
            NextCurrent = curretStuts;
            NextName = "Rush";
        }
    }

    /// <summary>
    /// Runs the queued action and returns true if one was taken. With IsThird, reaching the queued
    /// state promotes the second slot into the first, or clears both. Codes: under 10 is an attack
    /// index, 15 a sprint, 500 "Aoyi", and other values divided by 10 give a skill number, e.g. 20
    /// gives "Skill2".
    /// </summary>
    public bool AttackRecord()
    {
        if (IsThird)
        {
            if (NextName == curretStuts)
            {
                if (IsNextOneAttack)
                {
                    Next = NextOne;
                    NextOne = 0;
                    IsNextOneAttack = false;
                    IsNextAttack = true;
                }
                else
                {
                    IsNextAttack = IsNextOneAttack = false;
                }
            }
        }
        else
        {
            if (IsNextOneAttack)
            {
                IsNextOneAttack = false;
            }
        }

        if (IsNextAttack)
        {
            IsNextAttack = false;
            SetStutus("Idle");

            if (Next < 10)
            {
                ClickSetAttackDir();
                ControllerNormalAttack(Next, 2);
                JsAttackOnes = Next;
                if (NextOne >= AttackMax)
                {
                    NextOne = 0;
                }
            }
            else
            {
                if (Next == 15)
                {
                    Sprint(SprintRecordRL);
                }
                else if (Next == 500)
                {
                    ClickButtonSkill("Aoyi");
                }
                else
                {
                    Next = Next / 10;
                    string str = "Skill" + Next;
                    ClickButtonSkill(str);
                }
                Next = 0;
            }
            return true;
        }
        return false;
    }

    /// <summary>
    /// Distance of the last sprint. A gap above 10, e.g. 2 to 14, resets both ends and gives 0.
    /// </summary>
    public float sprintDis
    {
        get
        {
            if (Mathf.Abs(xSprintStart - xSprintEnd) > 10)
            {
                xSprintStart = 0;
                xSprintEnd = 0;
            }

            return Mathf.Abs(xSprintStart - xSprintEnd);
        }
    }

    /// <summary>
    /// True only while Rush is the state and its animation has not reached EndAnimation.
    /// </summary>
    protected bool IsSprint => !endAnimationNow && curretStuts.Equals("Rush");

    /// <summary>
    /// Blocked by stun, animal form, cooldown (IsCdEnd is true until SprintCdEnd) or an ongoing
    /// sprint. Outside Idle, Run and Back, or during a skill, the sprint is only queued. Only
    /// "right" and "left" start movement.
    /// </summary>
    public void Sprint(string _face)
    {
        if (allStunTime > 0)
        {
            return;
        }
        if (m_buffController.isChangeAnimal)
        {
            return;
        }
        if (IsCdEnd || IsSprint)
        {
            return;
        }

        if (IsSkill || (curretStuts != "Idle" && curretStuts != "Run" && curretStuts !="Back"))
        {
            //当前状态不为Idle 不能还能冲刺 都不能冲刺
            CancelSprint(_face);
            return;
        }

        if (IsAttackAniIng)
        {
            CancelRecord();
        }

        if (_face == "right")
        {
            ClickNormalAttack(SprintForce,true);
        }
        if (_face == "left")
        {
            ClickNormalAttack(-SprintForce, true);
        }
        // Collisions are ignored for the whole sprint, and the start X feeds sprintDis.
        ignoreCollision = true;
        xSprintStart = m_transform.position.x;
        SetStutus("Rush");

        // Keeps one sprint effect per role. It is loaded from the "fight/eff" bundle the first
        // time, and later sprints reset the same instance.
        if (SprintEff != null && SprintEffEnd == null)
        {
            SprintEffEnd = SprintEff.GetComponent<EffEnd>();
        }

        if (SprintEff)
        {
            SprintEff.SetActive(false);
            SprintEffEnd.Init(this, gameObject);
        }
        else
        {
            var go = LoadManager.GetBundleAsset<GameObject>("fight/eff", "rush");
            SprintEff = Instantiate(go, m_transform.position, Quaternion.identity);
            SprintEffEnd = SprintEff.GetComponent<EffEnd>();
            SprintEffEnd.Init(this, gameObject);
        }
    }

    /// <summary>
    /// Ends any pending appear first. It then records the end X, restores collision, idles and, if
    /// no longer sprinting, hands control back to the AI.
    /// </summary>
    public void SprintEnd()
    {
        if(isInStartAnimation)
        {
            AppearEnd();
        }
        AppearEnd();
        xSprintEnd = m_transform.position.x;
        ignoreCollision = false;
        SetStutus("Idle");
        if (IsSprint)
        {
        }
        else
        {
            ChangeAI();
        }
        // The cooldown is cleared by SprintCdEnd after sprintCd, through DelayActionManager.
        IsCdEnd = true;
        DelayActionManager.I.DelayAction(SprintCdEnd, sprintCd);
    }

    private void SprintCdEnd()
    {
        IsCdEnd = false;
    }
}
