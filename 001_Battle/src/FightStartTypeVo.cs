/*
 * Data passed into a battle to describe how it starts. FightStartTypeVo holds what every mode
 * shares: time limit, fight power, scene name, pets, star missions and a FightStartConfigVo for
 * camera and border settings. The subclasses add per-mode data and set their scene, pause title
 * and win result type in their constructors. PvE modes resolve the current fight from fightData
 * and fightId, and boss modes create a FightTypeBoss when built or re-fought and destroy it in
 * Destroy.
 */
using System.Collections.Generic;
using UnityEngine;

public class FightStartConfigVo
{
    /// <summary>
    /// x 轴 移动的范围   
    /// float类型 key=tipLR（tip=提示,用来开启或关闭战斗界面中的提示功能，因为不是所有的战斗类型都有这种提示，目前默认为关闭状态。
    /// LR 即left（左边）  right（右边），表示敌人距离控制角色的最远距离，开启这个参数后，怪物始终在相应方向的最远距离进行追击，不会
    /// 因为角色移动导致距离进而影响怪物的移动，只能主动离开这个区域进行其他逃窜行为。
    /// </summary>
    public bool tipLR = true;
    /// <summary>
    /// key=cameraFieldMin  窗口移动的最小范围,这个key的值是和Base_scene表的 cameraFieldDown一个意思
    /// </summary>
    public float cameraFieldMin = -1f;
    /// <summary>
    /// key=cameraFieldMax  窗口移动的最大范围,这个key的值是和Base_scene表的 cameraFieldUp一个意思
    /// </summary>
    public float cameraFieldMax = -1f;

    /// <summary>
    /// key=borderL  X轴方向移动的左边范围 ，这个key的值是和Base_scene表的 cameraBorderLeft一个意思
    /// </summary>
    public float borderL = -1f;

    /// <summary>
    /// key=borderR  X轴方向移动的右边范围 ，这个key的值是和Base_scene表的 cameraBorderRight一个意思
    /// </summary>
    public float borderR = -1f;

    /// <summary>
    /// key=defaultFirstEnemy     （defau=defaul  lt=t  first=first  enemy=enemy) 标题 defaultFirstEnemy  默认=第一个敌人  意思是 
    /// 是否在游戏关闭后处于下一轮的时候默认选择第一个敌人，有些关卡类型（比如物魔双修的修行之路关卡）是需要默认选择上一轮最后没死的敌人的。
    /// </summary>
    public bool defaultFirstEnemy = true;

    /// <summary>
    /// 设置默认参数根据战斗中的参数ft值
    /// </summary>
    /// <param name="type"></param>
    public void SetData(FightStartTypeEnum type)
    {
        // Only TowerRune changes a default here; every other type keeps the fields' initial
        // values.
        switch (type)
        {
            case FightStartTypeEnum.TowerRune:
                //符文之塔不需要默认选第一个敌人
                defaultFirstEnemy = false;
                break;
        }
    }
}
/// <summary>
/// 游戏战斗前置条件
/// </summary>
public class FightStartTypeVo
{
    #region 战斗基础参数
    /// <summary>
    /// 战斗类型 没从 GameInfo.cs  class FightStartType拿过来是因为叫数据结构差距太大。
    /// </summary>
    public int ft;

    /// <summary>
    /// 战斗时间.
    /// </summary>
    public virtual int time
    {
        // The base time is fixed at 120 and the setter discards its value; FightStartPve overrides
        // the getter with the current fight's time.
        get { return 120; }
        set { }
    }
    /// <summary>
    /// 胜利抽奖方式
    /// </summary>
    public FightResultWinType winResultVo;

    #endregion

    /// <summary>
    /// Key的Id，是随机数，这样每个新的关卡切换都会刷新这项值，重新设计战斗中的部分事件名字。
    /// </summary>
    public int keyId = Random.Range(0, 100000);
    /// <summary>
    /// 0 means not yet computed; see myFight.
    /// </summary>
    private int _myFight;
    #region 战斗角色战力：我的战力与怪物战力
    public int myFight
    {
        get
        {
            // Computed on first read: the user's fight power raised to at least 1, or 1 when no
            // user data is loaded. A user fight of 0 gives Max(1, 0) = 1. Assigning 0 makes the
            // next read compute it again.
            if (_myFight == 0)
            {
                if (DataPort.user != null && DataPort.user.data != null)
                {
                    _myFight = Mathf.Max(1, DataPort.user.data.fight);
                }
                else
                {
                    _myFight = 1;
                }
            }
            return _myFight;
        }
        set { _myFight = value; }
    }
    /// <summary>
    /// 怪物战力
    /// </summary>
    public int enemyFight;
    #endregion

    /// <summary>
    /// 场景
    /// </summary>
    public string scene = "Scene_Fight_1";

    /// <summary>
    /// 战斗中的宠物 对象集合 <User_pet>
    /// </summary>
    public List<User_pet> pets;
    /// <summary>
    /// 默认的背景音乐
    /// </summary>
    public string defalutBgm = "Bgm1";

    public bool changePlay;

    public bool hpPStart;

    public List<bool> lastPassMission = new List<bool>();

    public string pauseTitle = string.Empty;

    /// <summary>
    /// Starts as the FightMission.starMissionOnly list itself; FightStartCommon's constructor swaps
    /// in starMissionDefault.
    /// </summary>
    public List<CopyMission_Vo> listStarMission = FightMission.starMissionOnly;

    /// <summary>
    /// Stays -1 unless set; the tower, despair, king and king PvP constructors set it from their
    /// arguments.
    /// </summary>
    public int rid = -1;

    public virtual void ReFight()
    {

    }

    public virtual void Destroy()
    {

    }

    /// <summary>
    /// 设置最后通关的任务状态
    /// </summary>
    /// <param name="starMissionStatus"></param>
    public void SetLastPassMission(string[] starMissionStatus)
    {
        // Each entry "1" becomes true and anything else false. Existing entries are overwritten,
        // missing ones are appended, and entries past the input length are left as they were.
        // Example: input ["1", "0"] on [false, true, true] gives [true, false, true].
        for (int i = 0, imax = starMissionStatus.Length; i < imax; i++)
        {
            bool status = (starMissionStatus[i] == "1") ? true : false;

            if (lastPassMission.Count <= i)
            {
                lastPassMission.Add(status);
            }
            else
            {
                lastPassMission[i] = status;
            }
        }
    }

    public FightStartConfigVo config = new FightStartConfigVo();
}

public class FightStartPve : FightStartTypeVo
{
    /// <summary>
    /// 难度 关卡之间支持切换 需要  isAct = true
    /// </summary>
    public string name;
    /// <summary>
    /// 战斗ID，关卡类型战斗中包含多个子战斗，需选 index
    /// </summary>
    public int fightId;

    /// <summary>
    /// PVE直接的数据
    /// </summary>
    public object data;

    /// <summary>
    /// The current fight is entry fightId of fightData's listFights. fightId must therefore be set,
    /// and fightData assigned, before curFight, time or the tower defense and siege flags are read.
    /// </summary>
    public FightData curFight
    {
        get { return fightData.jData.listFights[fightId]; }
    }

    public override int time
    {
        get { return curFight.time; }
        // Forwards to the base setter, which discards the value, so time cannot be set on PvE VOs.
        set { base.time = value; }
    }

    private Base_fight _fightData;
    public virtual Base_fight fightData
    {
        get { return _fightData; }
        // Stores the data first because curFight reads it, then derives enemyFight. A non-zero
        // enemyFight from the fight is used, and a non-zero enemyFightRatio then overrides it as
        // ratio times GameInfo.mineFight, truncated. Example: ratio 1.5 with mineFight 1001 gives
        // (int)1501.5 = 1501. With both values zero, enemyFight keeps its previous value.
        set
        {
            _fightData = value;
            if (curFight.enemyFight != 0)
            {
                enemyFight = curFight.enemyFight;
            }
            //比例设置怪物战力
            if (curFight.enemyFightRatio != 0)
            {
                enemyFight = (int)(curFight.enemyFightRatio * GameInfo.mineFight);
            }
        }
    }

    public FightStartPve()
    {
        // Every PvE VO starts with the user's fight pets; subclass constructors that take a pet
        // list overwrite them afterwards.
        pets = DataPort.pet.GetUserPetsForFight();
    }
}

/// <summary>
/// 战役
/// </summary>
public class FightStartCommon : FightStartPve
{
    public bool isAct;

    public int id;

    public int nextPass;

    public int part;

    public FightStartCommon()
    {
        // Runs after the base field initializer, replacing the starMissionOnly list for campaign
        // fights and their subclasses.
        listStarMission = FightMission.starMissionDefault;
    }

    public bool isNext
    {
        get
        {
            // A next stage is offered only outside teaching, only when isAct is false, and only
            // when DataPort.copy has a section for nextPass.
            return !TeachStepManage.IsTeach() && !isAct && DataPort.copy.GetSection(nextPass) != null;
        }
    }

    public bool isReFight
    {
        get
        {
            // Reads the global GameInfo.fightSType rather than this object; true only for a lost
            // copy fight where isAct is false.
            return GameInfo.fightSType.isCopy && !GameInfo.isWin && !isAct;
        }
    }
}
/// <summary>
/// 试练之塔
/// </summary>
public class FightStartTower : FightStartPve
{
    public RideSkillState rideSkillState;
    public List<FightTTEnemyVo> enemys;
    public int wave;
    public int towerid;

    private int _part = -1;
    public int part
    {
        get
        {
            // Computed once as the largest part among enemys, or 0 when the list is empty. enemys
            // must be assigned before the first read, and later changes to it are not reflected.
            if (_part == -1)
            {
                _part = 0;
                for (int i = 0, imax = enemys.Count; i < imax; i++)
                {
                    _part = Mathf.Max(_part, enemys[i].part);
                }
            }
            return _part;
        }
    }

    public FightStartTower()
    {
        hpPStart = true;
    }
    public FightStartTower(List<User_pet> _pets, string enemysData, int _rid = 0)
    {
        hpPStart = true;
        scene = "Scene_Fight_tower";
        pets = _pets;
        rid = _rid;
        // Any non-zero ride id starts the ride skill state at Once.
        if (rid != 0)
        {
            rideSkillState = RideSkillState.Once;
        }

        // Saved enemy data is parsed by FightTypeTower.Db2Data, and only its enemys and wave are
        // kept. An empty string starts a new run with no enemies and wave 0, which isNew reports
        // as true.
        if (!string.IsNullOrEmpty(enemysData))
        {
            FightStartTower temp = FightTypeTower.Db2Data(enemysData);
            enemys = temp.enemys;
            wave = temp.wave;
        }
        else
        {
            enemys = new List<FightTTEnemyVo>();
            wave = 0;
        }

        pauseTitle = Language.Get(44002);
    }

    public bool isNew
    {
        get { return wave == 0 && (enemys == null || enemys.Count == 0); }
    }


}

/// <summary>
/// 藏宝阁
/// </summary>
public class FightStartBay : FightStartPve
{
    /// <summary>
    /// 宝箱ID
    /// </summary>
    public int chestID;
}

/// <summary>
/// 五行矿洞
/// </summary>
public class FightStartMine : FightStartPve
{
    public int copyID;
    public int index;
}

/// <summary>
/// Boss战
/// </summary>
public class FightStartBoss : FightStartPve
{
    /// <summary>
    /// 比率
    /// </summary>
    public float point;

    public FightStartBoss()
    {
        // Init is virtual and called from this constructor, so a subclass override runs before the
        // subclass constructor body. The FightTypeBoss created there is not stored on this object.
        Init();
    }

    protected virtual void Init()
    {
        new FightTypeBoss();
    }

    /// <summary>
    /// A re-fight runs Init again, so the subclasses recompute point, rank and winResultVo.
    /// </summary>
    public override void ReFight()
    {
        Init();
        base.ReFight();
    }

    public override void Destroy()
    {
        FightTypeBoss.I.Destroy();
        base.Destroy();
    }

    public const float RATIO_POINT = 1F;

    public List<int> specialRoles = new List<int>();
}

/// <summary>
/// 门派BOSS
/// </summary>
public class FightStartBossGuild : FightStartBoss
{
    public int rank;

    public FightStartBossGuild()
    {

    }

    protected override void Init()
    {
        base.Init();

        //打击率
        point = float.Parse(DataPort.guild.userGuildBoss.count);

        //战队排名
        try
        {
            // Any failure while reading the member rank, including a missing value, leaves rank at
            // 0; the point parse above has no such fallback.
            rank = int.Parse(GuildBossController.rankData.memberRank);
        }
        catch
        {
            rank = 0;
        }

        winResultVo = FightResultWinType.BossGuild;
    }
}

/// <summary>
/// 世界BOSS 
/// </summary>
public class FightStartBossWorld : FightStartBoss
{
    /// <summary>
    /// id
    /// </summary>
    public int uid;
    /// <summary>
    /// findID
    /// </summary>
    public int fid;

    public FightStartBossWorld()
    {
    }

    protected override void Init()
    {
        base.Init();

        //打击率
        point = 0f;

        // World boss fights reuse the BossGuild win result type.
        winResultVo = FightResultWinType.BossGuild;
    }
}

/// <summary>
/// 世界BOSS 协战
/// </summary>
public class FightStartBossWorldHelp : FightStartBossWorld
{
    public FightStartBossWorldHelp()
    {
    }
    protected override void Init()
    {
        base.Init();

        //打击率
        point = 0f;

        // Runs after the world boss Init, so this winResultVo replaces the one set there.
        winResultVo = FightResultWinType.BossWorldHelp;
    }
}


/// <summary>
/// 怪物奇袭
/// </summary>
public class FightStartMonster : FightStartPve
{
    public int part;
    public int cid;
    public LitJson.JsonData ratio;
    public FightStartMonster()
    {
        pauseTitle = Language.Get(44003);
    }
}

/// <summary>
/// pvp
/// </summary>
public class FightStartPvp : FightStartTypeVo
{
    public string mName;
    public string eName;
    public List<User_pet> enemy;

    public FightStartPvp()
    {

    }

}

/// <summary>
/// 天梯比武
/// </summary>
public class FightStartLadder : FightStartPvp
{
    public int mRank;
    public string[] awardsDrop;
    public FightTypeLadder extra;

    public FightStartLadder()
    {
        pauseTitle = Language.Get(44004);
        scene = "Scene_Fight_pk";

        winResultVo = FightResultWinType.Ladder;

        // extra is created here because the myBackup and enemyBackup setters write straight into
        // it.
        extra = new FightTypeLadder();
    }

    public List<User_pet> myBackup
    {
        set { extra._myBackup = value; }
    }

    public List<User_pet> enemyBackup
    {
        set { extra._enemyBackup = value; }
    }
}

public class FightStartMaid : FightStartPvp
{
    public int outNum;
    public FightStartMaid()
    {
        scene = "Scene_Fight_pk";
    }
}

/// <summary>
/// 门派竞技UI使用
/// </summary>
public class FightStartGuild : FightStartPvp
{
    /// <summary>
    /// 门派比赛ID
    /// </summary>
    public int id;
    /// <summary>
    /// 敌方ID
    /// </summary>
    public int enemyid;

    public List<int> petsSort;
    public List<int> enemysSort;

    public List<User_pet> left
    {
        set
        {
            // Sets pets and rebuilds petsSort from each pet's BasePet.id in list order, reusing
            // the existing list; the value must not be null.
            pets = value;

            if (petsSort == null)
            {
                petsSort = new List<int>();
            }
            else
            {
                petsSort.Clear();
            }
            foreach (var p in pets)
            {
                petsSort.Add(p.BasePet.id);
            }

        }
    }

    public List<User_pet> right
    {
        set
        {
            // Same as left, for the enemy list and enemysSort.
            enemy = value;

            if (enemysSort == null)
            {
                enemysSort = new List<int>();
            }
            else
            {
                enemysSort.Clear();
            }
            foreach (var p in enemy)
            {
                enemysSort.Add(p.BasePet.id);
            }
        }
    }

    public FightStartGuild()
    {
        hpPStart = true;
        pauseTitle = Language.Get(50001);
        scene = "Scene_Fight_pk";

        winResultVo = FightResultWinType.Common;
    }
}

public class FightStartDespair : FightStartCommon
{
    public int towerid;
    public bool isdespair;

    public FightStartDespair(List<User_pet> lpet, int uRide)
    {
        // The FightStartPve base constructor has already loaded the user's pets, and lpet replaces
        // them here; the FightStartCommon constructor has already set the default star missions.
        rid = uRide;
        pets = lpet;
        winResultVo = FightResultWinType.Despair;
    }
}

public class FightStartKing : FightStartCommon
{
    public int towerid;
    public bool isking;

    public bool IsPvp;

    public int tid;

    public int tothurt;

    public FightStartKing(List<User_pet> lpet, int uRide)
    {
        rid = uRide;
        pets = lpet;
        winResultVo = FightResultWinType.King;
    }
}
public class FightStartKingPvP : FightStartPvp
{
    public int towerid;
    public bool isking;

    public bool IsPvp;

    public int zid;

    public int tidM;
    public int tidE;
    public int dieM;
    public int dieE;

    public FightStartKingPvP(List<User_pet> lpet, int uRide)
    {
        rid = uRide;
        // Both death counters start at 0 for each new VO.
        dieE = dieM = 0;
        pets = lpet;
        winResultVo = FightResultWinType.KingPvp;
    }
}
