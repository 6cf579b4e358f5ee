/*
 * Drives one battle scene. On Awake it makes sure the cooldown and fight-end components exist. On
 * Start it wires the fight UI callbacks and starts a coroutine that waits for the InGameManager to
 * leave its setup states, then starts the fight, missions, shared cooldowns and guidance. The UI
 * handlers for skills, pause, auto, continue and exit check the global GameInfo flags before
 * acting. JudgeDeath handles every role death: it removes the role from its side's stage list,
 * then chooses between a role change, the next wave, a win or a loss through FightChangePlay,
 * FightWaveManager and FightEndManager.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ChangePlay;
using Battle;
using UnityEngine;
using AssetBundles;
using TeachStep;
using LayerM;

public class FightEntrance : MonoBehaviour
{
    #region  外部参数

    #region 对象组件
    /// <summary>
    /// 战斗界面UI
    /// </summary>
    [SerializeField]
    public FightUI fightUI;
    #region  战斗基础参数

    #region Y轴位置信息，Y轴是个前后位置
    /// <summary>
    /// 这个是用来记住玩家或敌人的位置用的，比如是玩家上面一排的第几个人，那么最前排是0，往后1，2，3，以此类推。
    /// 这样方便于玩家点击和敌人AI的移动。
    /// </summary>
    public int enemyYindex = 0; //0 是前排 1中排 2后排 3临时bj
    /// <summary>
    /// Y轴数组，数组代表上中下排对应的Y轴数值
    /// </summary>
    public float[] enemyYArray = new float[] { -2.0f, -1f, 0f };

    /// <summary>
    /// 按钮区的Y
    /// </summary>
    public float bottonY = 1.0f;
    #endregion

    #region 移动速度及移动对X轴的位置影响
    /// <summary>
    /// 移动的X轴的值
    /// </summary>
    public float PositionX;

    #endregion

    #endregion

    #region 战斗UI 战斗角色 组建等

    #region 战斗UI及场中的角色，组送与角色方法api接口

    /// <summary>
    /// 场景中的玩家主角
    /// </summary>
    public static RoleBase MainPlayer;

    /// <summary>
    /// 对应的战斗镜头
    /// </summary>
    [HideInInspector]
    public CameraManager cameraManager;
    #endregion

    public InGameManager inGameManager;
    #endregion

    #endregion

    public int b;

     /// <summary>
     /// Fetched in Awake, or added to this GameObject when it has none.
     /// </summary>
     FightEndManager endManager;

    public XorFloat rageMine;

    public XorFloat rageEnemy;

     /// <summary>
     /// Runs before Start, so the PublicCdManager and FightEndManager components exist before
     /// GameStart and the UI callbacks use them. A PublicCdManager is added only when
     /// PublicCdManager.IsValid() reports none.
     /// </summary>
     void Awake()
    {
        cameraManager = GetComponent<CameraManager>();

        if (!PublicCdManager.IsValid())
        {
            gameObject.AddComponent<PublicCdManager>();
        }

        endManager = GetComponent<FightEndManager>();
        if (endManager == null)
        {
            endManager = gameObject.AddComponent<FightEndManager>();
        }
    }

     /// <summary>
     /// The UI is initialised first so the skill and ladder callbacks are in place. GameStart is
     /// then started by its name, so StopCoroutine with the same name can stop it.
     /// </summary>
     void Start()
    {
        //初始化战斗界面
        InitFightUI();

        //开始游戏
        StartCoroutine("GameStart");

        PharaohKing.IsPharaoh = false;
    }
    /// <summary>
    /// 初始化战斗界面
    /// </summary>
    private void InitFightUI()
    {
        // Init runs before the callbacks are assigned; afterwards the UI calls back into
        // OnClickSkill and LadderOut.
        fightUI.Init();
        fightUI.onClickSkill = OnClickSkill;
        fightUI.LadderOut = LadderOut;
    }
    /// <summary>
    /// 玩家点击技能
    /// </summary>
    /// <param name="key"></param>
    private void OnClickSkill(string key)
    {
        // Skill clicks are dropped until GameInfo.isStartFight becomes true.
        if (!canClickSkill)
        {
            return;
        }
        // del decides whether the click goes on to the main player; it stays true in every case
        // except the change-play Aoyi case below.
        bool del = true;
        //狂暴判定，点击狂暴，狂暴放完后继续出现狂暴
        if (GameInfo.fightSType.isChangePlay && key == "Aoyi")
        {
            // In change-play fights an Aoyi click is first offered to FightChangePlay. When
            // ChangeToAoyi returns true the click is consumed here; when it returns false the
            // click falls through to the main player like any other skill.
            del = !FightChangePlay.I.ChangeToAoyi();
        }
        if (del)
        {
            // The main player must exist and be alive, and the fight must be running and not
            // ended.
            if (GameInfo.isStartFight && MainPlayer != null && !MainPlayer.IsDie && !GameInfo.isFightEnd)
            {
                MainPlayer.AiHoldOn();
                MainPlayer.ClickButtonSkill(key);
            }
        }
    }
    /// <summary>
    /// Losing application focus goes through OnClickPause, so the same guards decide whether a
    /// pause actually happens.
    /// </summary>
    void OnApplicationFocus(bool focusStatus)
    {
        if (!focusStatus)
        {
            OnClickPause();
        }

    }

    /// <summary>
    /// Shared guard for pause and auto: false while teaching, before the fight starts, while
    /// paused, or after the fight ends.
    /// </summary>
    private bool canClickUi
    {
        get { return !FightTeachManager.isTeach && GameInfo.isStartFight && !FightPause.isPause && !GameInfo.isFightEnd; }
    }

    /// <summary>
    /// Looser than canClickUi: as far as this check goes, skill clicks are allowed during teaching
    /// and pause. OnClickSkill adds its own end-of-fight and main-player checks.
    /// </summary>
    private bool canClickSkill
    {
        get { return GameInfo.isStartFight; }
    }

    public void OnClickPause()
    {
        // The option button's lock blocks the pause even when canClickUi allows it.
        if (!canClickUi || UIOptionButton.I._lock)
        {
            return;
        }
        //设置暂停
        GameInfo.Pause(true, PauseType.Handle);
        // The pause above uses PauseType.Handle, the same type that OnClickContinue and the exit
        // confirmation release; both of them also undo ViewTip(true) with ViewTip(false).
        fightUI.ViewTip(true);
    }
    public void OnClickAuto()
    {
        if (!canClickUi || UIAutoButton.I._lock)
        {
            return;
        }
        // Toggles the global auto flag and copies the new value to the main player's AI, so
        // MainPlayer must be set when this runs. ResetAI is called after every toggle.
        bool isOpen = GameInfo.isAuto = !GameInfo.isAuto;
        MainPlayer.aiM.isOpen = isOpen;
        MainPlayer.ResetAI();
    }

    /// <summary>
    /// Carries no guard of its own; it always releases the Handle pause and hides the tip.
    /// </summary>
    public void OnClickContinue()
    {
        //取消设置暂停
        GameInfo.Pause(false, PauseType.Handle);

        fightUI.ViewTip(false);
    }

    public void OnClickExit()
    {
        // Exit is refused entirely in tower fights.
        if (GameInfo.fightSType.isTower)
        {
            return;
        }

        // Nothing ends until the dialog's confirm callback runs. That callback lifts the Handle
        // pause and hides the tip before FightEndOut is called.
        DataPort.tip.ViewAnswer(Language.Get(44001),
           () =>
           {
               GameInfo.Pause(false, PauseType.Handle);
               fightUI.ViewTip(false);
               FightEndManager.I.FightEndOut();
           });
    }
    /// <summary>
    /// Forwards the hurt role's hp and hitRecover to BossInfo.View.
    /// </summary>
    public void OnHurt(FightRoleVo vo)
    {
        //当前血量和撒花情况
        BossInfo.View(vo.hp, vo.hitRecover);

    }
    /// <summary>
    /// 主角技能
    /// </summary>
    /// <param name="skillName"></param>
    /// <param name="roleVo"></param>
    public void OnSkill(string skillName, FightRoleVo roleVo)
    {
        // Reads the skill entry stored under skillName; the entry's display name, not the key, is
        // what gets shown.
        SkillData skill = roleVo.skills[skillName];
        string skillStr = string.Empty;
        // The side defaults to Friend; only a role whose type string is exactly "enemy" is shown
        // on the Enemy side.
        PlayerSide side = PlayerSide.Friend;

        if (roleVo.type == "enemy")
        {
            side = PlayerSide.Enemy;
        }
        skillStr = skill.name;

        //是否开启技能名显示
        //技能名
        if (!string.IsNullOrEmpty(skillStr) && FightTesting.UseSkillName)
        {
            // The name is placed Up when no BossInfo is valid and Down when one is.
            if (!BossInfo.IsValid())
            {
                SkillNameView.View(skillStr, side, SkillNamePos.Up, fightUI.transform);
            }
            else
            {
                SkillNameView.View(skillStr, side, SkillNamePos.Down, fightUI.transform);
            }
        }

        //骑宠技能，免死次数
        if (skillName == "Mount" && MainPlayer.Data == roleVo && GameInfo.fightSType.isTower)
        {
            // Tower fights only: the main player's own Mount skill is reported to
            // FightTypeTower.UseRideSkill. A Mount skill from any other role is only named.
            FightTypeTower.UseRideSkill(roleVo);
        }
    }

    public void AoBtnEff()
    {
        fightUI.uiAoyi.OnSkill();
    }

    /// <summary>
    /// Assigned to fightUI.LadderOut in InitFightUI; ends the fight as a loss.
    /// </summary>
    public void LadderOut()
    {
        FightEndManager.I.FightEnd(false);
    }

    #endregion
    /// <summary>
    /// 游戏开始
    /// </summary>
    /// <returns></returns>
    IEnumerator GameStart()
    {
        // Polls once per frame until InGameManager exists and its state is no longer INITIALIZE,
        // NORMALBATTLE or NONE. With no InGameManager the coroutine keeps waiting.
        while (!InGameManager.IsValid() || InGameManager.I.m_StateManager.CurrentStateNo == InGameManager.State.INITIALIZE || InGameManager.I.m_StateManager.CurrentStateNo == InGameManager.State.NORMALBATTLE || InGameManager.I.m_StateManager.CurrentStateNo == InGameManager.State.NONE)
        {
            yield return null;
        }

        // After the wait the order is fixed: the Start teaching target, boss cooldown setup, fight
        // start, missions, shared cooldowns, guidance, and finally the StartControl teaching
        // target.
        FightTeachManager.OnTarget(FightTeachType.Start);
        EnemyAppearEndInWave();

        //战斗开始
        FightPause.StartFight();

        //战斗开始,开始任务
        FightMission.OnStart();

        //初始化冷却
        InitPublicCd();

        //开启引导
        LeadManager.CheckLead();

        FightTeachManager.OnTarget(FightTeachType.StartControl);
    }

    /// <summary>
    /// 初始化冷却
    /// </summary>
    void InitPublicCd()
    {
        // Does nothing without a valid PublicCdManager.
        if (!PublicCdManager.IsValid())
        {
            return;
        }
        RoleBase owner = null;
        List<RoleBase> others = new List<RoleBase>();
        // The first role in the self-side list becomes the cooldown owner and the rest form its
        // group. With roles A, B, C the call is Add(A, [B, C]). An empty list passes a null owner
        // and an empty group.
        for (int i = 0; i < GameInfo.SelfSideStageObjects.RoleList.Count; i++)
        {
            if (i == 0)
            {
                owner = GameInfo.SelfSideStageObjects.RoleList[i];
            }
            else
            {
                others.Add(GameInfo.SelfSideStageObjects.RoleList[i]);
            }
        }
        PublicCdManager.I.Add(owner, others);
        // Only PvP registers the opponent side this way; PvE opponents get a group only through
        // SetBossPublicCd.
        if (GameInfo.fightSType.isPvp)
        {
            owner = null;
            others = new List<RoleBase>();
            for (int i = 0; i < GameInfo.OpponentStageObjects.RoleList.Count; i++)
            {
                if (i == 0)
                {
                    owner = GameInfo.OpponentStageObjects.RoleList[i];
                }
                else
                {
                    others.Add(GameInfo.OpponentStageObjects.RoleList[i]);
                }
            }
            PublicCdManager.I.Add(owner, others);
        }
    }
    /// <summary>
    /// GameStart calls this before InitPublicCd registers the side groups.
    /// </summary>
    public void EnemyAppearEndInWave()
    {
        SetBossPublicCd();
    }
    /// <summary>
    /// 设置冷却，主要冷却是关闭AI的问题，但开启AI不打不会出任何问题
    /// </summary>
    private void SetBossPublicCd()
    {
        RoleBase owner = null;
        List<RoleBase> others = new List<RoleBase>();
        bool isBoss = false;
        owner = null;
        others = new List<RoleBase>();
        // A boss role becomes the owner and the non-boss opponents form the group, so [A, Boss, B]
        // gives Add(Boss, [A, B]). If several bosses are present, the last one is the owner and
        // the earlier ones are in neither place. Without a boss nothing is registered.
        for (int i = 0; i < GameInfo.OpponentStageObjects.RoleList.Count; i++)
        {
            RoleBase item = GameInfo.OpponentStageObjects.RoleList[i];
            if (item.Data.IsBoss)
            {
                isBoss = true;
                owner = item;
            }
            else
            {
                others.Add(item);
            }
        }
        if (isBoss)
        {
            PublicCdManager.I.Add(owner, others);
        }
    }



    /// <summary>
    /// LayerManager is ticked from here each frame, but only while it is valid; SetQuality then
    /// polls the key combination.
    /// </summary>
    void Update()
    {
        if (LayerM.LayerManager.valid)
            LayerM.LayerManager.I.Update();

        SetQuality();
    }

    /// <summary>
    /// Pressing Q, A and U within 0.5 s of real time, counted from the first press of the series,
    /// sets screen quality 3. Trace: Q at 10.0 clears the flags and starts timeQ at 10.0; A at 10.2
    /// and U at 10.4 set the other two flags, and all three being true triggers the call. If U came
    /// at 10.6 instead, 10.5 &lt; 10.6 clears the flags, only U is set, and a new series starts at
    /// 10.6.
    /// </summary>
    void SetQuality()
    {
        if (Input.GetKeyDown(KeyCode.Q) || Input.GetKeyDown(KeyCode.A) || Input.GetKeyDown(KeyCode.U))
        {
            if (timeQ + 0.5f < Time.realtimeSinceStartup)
            {
                _lockQ[0] = false;
                _lockQ[1] = false;
                _lockQ[2] = false;

                timeQ = 0f;
            }

            if (Input.GetKeyDown(KeyCode.Q))
            {
                _lockQ[0] = true;
            }
            if (Input.GetKeyDown(KeyCode.A))
            {
                _lockQ[1] = true;
            }
            if (Input.GetKeyDown(KeyCode.U))
            {
                _lockQ[2] = true;
            }

            if (timeQ == 0f)
            {
                timeQ = Time.realtimeSinceStartup;
            }

            // Once all three flags are set, every further press of one of these keys inside the
            // same window calls SetScreenQuality again.
            if (!_lockQ.Contains(false))
            {
                Func.SetScreenQuality(3);
            }

        }
    }

    /// <summary>
    /// 0 means no series is running; otherwise this holds the real time of the series' first key
    /// press.
    /// </summary>
    float timeQ = 0f;
    /// <summary>
    /// One flag per key, in the order Q, A, U.
    /// </summary>
    bool[] _lockQ = new bool[3];

    /// <summary>
    /// 波次结束
    /// </summary>
    public void WaveEnd()
    {
        // Ends the fight as a win.
        FightEndManager.I.FightEnd(true);
    }
    /// <summary>
    /// 角色死亡判定
    /// </summary>
    public void JudgeDeath(RoleBase r)
    {
        // Every death on either side is reported to the cooldown manager and to FightMission
        // before any removal.
        if (PublicCdManager.IsValid())
        {
            PublicCdManager.I.RoleDie(r);
        }
        FightMission.OnEnemyDie(r);
        //记录死去的敌人
        if (r.roleType == "enemy")
        {
            // Only roles whose roleType is "enemy" go into listEnemyDie; the test is by string,
            // not by which side list holds the role.
            GameInfo.listEnemyDie.Add(r);
        }

        //boss音霸特殊结束处理
        if (GameInfo.IsBoarEnd && GameInfo.fightSType.isWildBoarCopy)
        {
            // In wild boar copies, once GameInfo.IsBoarEnd is set, any death ends the fight as a
            // loss and skips every check below.
            FightEndManager.I.FightEnd(false);
            return;
        }

        if (r.IsBoss)
        {
            // A boss death plays a FixedMirror effect, with a reset before it starts and another
            // in its completion callback.
            Battle.FixedMirrorManager.I.ResetFixedMirror();
            Battle.FixedMirrorManager.I.FixedMirror(null, null, 1f, 0.3f, 2f, true, DelayedActionType.None, ()=> {
                 Battle.FixedMirrorManager.I.ResetFixedMirror();
            });
            // _isJudgeNext stays false while the other opponents are killed. If JudgeDeath is
            // entered again during this loop, those nested calls return before the fetters, ladder
            // and wave checks.
            _isJudgeNext = false;
            //boss死后会立即杀死其他所有怪物
            for (int i = 0; i < GameInfo.OpponentStageObjects.RoleList.Count; i++)
            {
                RoleBase role = GameInfo.OpponentStageObjects.RoleList[i];
                if (role == r)
                {
                    continue;
                }
                role.bomb();
                role.HpZero(true);
                role.DeathAction(true);
                GameInfo.OpponentStageObjects.Remove(role);
                // Removing an item shifts the list left, so i steps back to revisit the same
                // index. The boss itself is skipped and stays in the list for the removal loop
                // below.
                i--;
            }
            _isJudgeNext = true;
            //杀完其他怪，死亡
        }

        bool isSingleSkip = true;

        bool isMainRoleDie = false;
        RoleBase role1;
        // Removes r from the opponent list if it is there and marked dead, and also drops it as a
        // camera show target; isSingleSkip stays true in this case.
        for (int i = 0; i < GameInfo.OpponentStageObjects.RoleList.Count; i++)
        {
            role1 = GameInfo.OpponentStageObjects.RoleList[i];

            if (GameInfo.OpponentStageObjects.RoleList[i].IsDie && r == role1)
            {
                cameraManager.SubShowTarget(GameInfo.OpponentStageObjects.RoleList[i].gameObject.transform);
                GameInfo.OpponentStageObjects.Remove(GameInfo.OpponentStageObjects.RoleList[i]);
                isSingleSkip = true;
                i--;


                //吸血鬼数量
                if (Boss_Vampire.Vampire)
                {
                    // VampireNum drops once for each opponent removed while Boss_Vampire.Vampire
                    // is set.
                    Boss_Vampire.VampireNum--;
                }
            }
        }
        // The same removal for the self side. A hit here sets isSingleSkip to false and
        // isMainRoleDie to true, summons included, but only non-summons are added to listRoleDie,
        // and each only once.
        for (int i = 0; i < GameInfo.SelfSideStageObjects.RoleList.Count; i++)
        {
            role1 = GameInfo.SelfSideStageObjects.RoleList[i];
            if (GameInfo.SelfSideStageObjects.RoleList[i].IsDie && r == role1)
            {
                cameraManager.SubShowTarget(GameInfo.SelfSideStageObjects.RoleList[i].gameObject.transform);
                //去除
                GameInfo.SelfSideStageObjects.Remove(GameInfo.SelfSideStageObjects.RoleList[i]);
                //记录死亡角色 召唤兽不记录
                if (!r.Data.isCall && !GameInfo.listRoleDie.Contains(r))
                {
                    GameInfo.listRoleDie.Add(r);
                }

                isSingleSkip = false;
                isMainRoleDie = true;
                i--;
            }
        }

        //死不换人参数，默认为false
        if (isMainRoleDie && !FightChangePlay.I.isEndFightOnMainRoleDie)
        {
            // When a self-side role died and this mode does not end the fight on that death, the
            // death is handled as a role change and no win, loss or wave check runs.
            FightChangePlay.I.Change(true, true);
            return;
        }

        // Past this point only non-summon deaths outside the boss clean-up loop are judged.
        if (!_isJudgeNext || r.Data.isCall) //召唤兽都算杀怪
        {
            return;
        }

        // The fetters data is rebuilt from the roles still on each side after the removals above.
        if (FettersData.needFetters)
        {
            List<FightRoleVo> l1 = new List<FightRoleVo>();
            List<FightRoleVo> l2 = new List<FightRoleVo>();

            for (int i = 0; i < GameInfo.SelfSideStageObjects.RoleList.Count; i++)
            {
                l1.Add(GameInfo.SelfSideStageObjects.RoleList[i].Data);
            }

            for (int i = 0; i < GameInfo.OpponentStageObjects.RoleList.Count; i++)
            {
                l2.Add(GameInfo.OpponentStageObjects.RoleList[i].Data);
            }

            FettersData.ChangeData(l1, l2);
        }

        //天梯战斗后，对手换人，处理
        if (GameInfo.fightSType.isLadder)
        {
            GameInfo.fightSType.fightStartLadder.extra.OnDie(r);
        }
        //主角死亡，双方宠物死亡，再死亡怪物 无尽神塔的死亡处理
        //判断双方宠物是否全死亡
        bool isOneRoleDie = true, isTwoRoleDie = true;
        // isOneRoleDie ends true when the self side holds only summons or nothing; isTwoRoleDie
        // does the same for the opponents, and the first non-summon found breaks the loop. With
        // opponents [summon, summon], isWinEnd is true even though the list is not empty.
        for (int i = 0; i < GameInfo.SelfSideStageObjects.RoleList.Count; i++)
        {
            role1 = GameInfo.SelfSideStageObjects.RoleList[i];
            if (!role1.Data.isCall)
            {
                isOneRoleDie = false;
                break;
            }
        }
        for (int i = 0; i < GameInfo.OpponentStageObjects.RoleList.Count; i++)
        {
            role1 = GameInfo.OpponentStageObjects.RoleList[i];
            if (!role1.Data.isCall)
            {
                isTwoRoleDie = false;
                break;
            }
        }
        bool isWaveEnd = GameInfo.SelfSideStageObjects.RoleList.Count == 0 || isOneRoleDie;
        bool isWinEnd = GameInfo.OpponentStageObjects.RoleList.Count == 0 || isTwoRoleDie;

        //2018.06.01兼容魔塔活动
        if (GameInfo.fightSType.isTowerDefense && r.name.StartsWith("Mota"))
        {
            // Tower defense fights end as a loss when a role whose name starts with "Mota" dies;
            // this is checked ahead of every other branch.
            FightEndManager.I.FightEnd(false);
        }
        else if (isSingleSkip)
        {

            //	如果是符文之塔的种类则
            if (GameInfo.fightSType.isTowerRune)
            {
                // Rune tower fights pass every death that was not removed from the self side to
                // their own type data, and skip the win and wave checks.
                GameInfo.fightSType.fightStartTowerRune.typeData.OnEnemyDie(r);
            }
            else
            {
                // The fight ends or the wave advances when no non-summon opponent remains, or when
                // IsNextWave finds none that must be killed. lastDieRole is kept for OnStarsEnd.
                if (isWinEnd || IsNextWave())
                {
                    FightEndManager.I.lastDieRole = r;
                    if (GameInfo.fightSType.isPvp)
                    {
                        if (GameInfo.fightSType.isLadder)
                        {
                            GameInfo.fightSType.fightStartLadder.extra.CheckLadderAward(r);
                        }
                        // PvP has no further waves: the fight ends as a win, after the award check
                        // in ladder fights.
                        FightEndManager.I.FightEnd(true);
                    }
                    else
                    {
                        // PvE moves on through FightWaveManager, which is passed the dying role.
                        FightWaveManager.I.Next(r);
                    }
                }
            }
        }
        else if (isWaveEnd)
        {
            // Reached only for self-side deaths in modes that end the fight on such a death,
            // because the other case returned above. The fight is lost once the self side holds
            // only summons or nothing.
            FightEndManager.I.FightEnd(false);
        }
    }

    public void OnStarsEnd(RoleBase r)
    {
        // The DieEnd camera is used only after a PvE win, and only for the role that
        // FightEndManager recorded as the last to die.
        if (GameInfo.isWin && !GameInfo.fightSType.isPvp && FightEndManager.I.lastDieRole == r && r != null)
        {
            cameraManager.SetCamera(CameraType.DieEnd);
        }
    }

    /// <summary>
    /// Cleared only during JudgeDeath's boss clean-up loop.
    /// </summary>
    bool _isJudgeNext = true;

    /// <summary>
    /// 判断是否可以进入下一波
    /// </summary>
    /// <returns></returns>
    private bool IsNextWave()
    {
        // Starts from the opponent count and subtracts each role that need not be killed; returns
        // true when none remain that must be. Example: three opponents with one requiring a kill
        // leaves 1, so false. An empty list gives 0, so true.
        int noKillNeedWaveEnemy = GameInfo.OpponentStageObjects.RoleList.Count;
        for (int i = 0; i < GameInfo.OpponentStageObjects.RoleList.Count; i++)
        {
            if (!GameInfo.OpponentStageObjects.RoleList[i].needKillForNextWave)
            {
                noKillNeedWaveEnemy--;
            }
        }

        if (noKillNeedWaveEnemy <= 0)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Clears the static MainPlayer so the reference does not outlive this battle scene.
    /// </summary>
    void OnDestroy()
    {
        fightUI = null;
        MainPlayer = null;
    }
	
}
