/// <summary>
/// 战斗开始类型
/// 用于判断战斗开始类型
/// Date: 2017-1-13
/// </summary>

public class FightStartType
{
	/// <summary>
	/// Static copy of the last VO passed to Init; every instance shares it, and it keeps its value
	/// when the instance is replaced.
	/// </summary>
	public static FightStartTypeVo fightStartTypeLast = null;
	public FightStartTypeVo fightStartType;
	/// <summary>
	/// Set only by SetType, from the exact runtime class of fightStartType.
	/// </summary>
	public virtual FightStartTypeEnum type { get; private set; }

    public FightStartConfigVo config
    {
        get
        {
            return fightStartType.config;
        }
    }

    /// <summary>
    /// Returns the VO only when isPve holds; the cast still yields null for a VO that is not a
    /// FightStartPve.
    /// </summary>
    public FightStartPve fightStartPve
    {
        get
        {
            if (!isPve)
                return null;
            return fightStartType as FightStartPve;
        }
    }
    /// <summary>
    /// Pve普通战斗,教学，爬塔检查
    /// </summary>
    public FightStartCommon fightStartCommon
    {
        // Returns the VO only in copy or demo fights. SetType matches exact classes, so a
        // FightStartDespair or FightStartKing VO gets its own type, and outside demo mode this
        // returns null for it even though both classes derive from FightStartCommon.
        get
        {
            if(!isCopy && !isDemo)
                return null;
            return fightStartType as FightStartCommon;
        }
    }
    /// <summary>
    /// 天梯
    /// </summary>
    public FightStartLadder fightStartLadder
    {
        get
        {
            if(!isLadder)
                return null;
            return fightStartType as FightStartLadder;
        }
    }
    /// <summary>
    /// 女仆
    /// </summary>
    public FightStartMaid fightStartMaid
    {
        get
        {
            if(!isMaid)
                return null;
            return fightStartType as FightStartMaid;
        }
    }
    /// <summary>
    /// 爬塔
    /// </summary>
    public FightStartTower fightStartTower
    {
        get
        {
            if(!isTower)
                return null;
            return fightStartType as FightStartTower;
        }
    }
    /// <summary>
    /// 演武场
    /// </summary>
    public FightStartBay fightStartBay
    {
        get
        {
            if(!isBay)
                return null;
            return fightStartType as FightStartBay;
        }
    }
    /// <summary>
    /// 眷族副本
    /// </summary>
    public FightStartMine fightStartMine
    {
        get
        {
            if(!isMine)
                return null;
            return fightStartType as FightStartMine;
        }
    }
    /// <summary>
    /// 眷族boss
    /// </summary>
    public FightStartBossGuild fightStartBossGuild
    {
        get
        {
            if(!isBossGuild)
                return null;
            return fightStartType as FightStartBossGuild;
        }
    }
    /// <summary>
    /// 世界第boss
    /// </summary>
    public FightStartBossWorld fightStartBossWorld
    {
        // Returns null for a FightStartBossWorldHelp VO, because SetType gives it the
        // BossWorldHelp type rather than BossWorld.
        get
        {
            if(!isBossWorld)
                return null;
            return fightStartType as FightStartBossWorld;
        }
    }
    /// <summary>
    /// 世界第boss
    /// </summary>
    public FightStartBossWorldHelp fightStartBossWorldHelp
    {
        get
        {
            if(!isBossWorldHelp)
                return null;
            return fightStartType as FightStartBossWorldHelp;
        }
    }
    /// <summary>
    /// 怪物攻城
    /// </summary>
    public FightStartMonster fightStartMonster
    {
        get
        {
            if (!isMonster)
                return null;
            return fightStartType as FightStartMonster;
        }
    }
    /// <summary>
    /// 眷族争霸之争霸赛
    /// </summary>
    public FightStartGuild fightStartGuild
    {
        get
        {
            if (!isGuild)
                return null;
            return fightStartType as FightStartGuild;
        }
    }


    /// <summary>
    /// 爬塔符石
    /// </summary>
    public FightStartTowerRune fightStartTowerRune
    {
        // Unlike the accessors above, this one and the next three rely only on the cast, with no
        // type-flag check; each returns null when the VO is of another class.
        get
        {
            return fightStartType as FightStartTowerRune;
        }
    }
    public FightStartDespair fightStartDespair
    {
        get
        {
            return fightStartType as FightStartDespair;
        }
    }
    /// <summary>
    /// 西格玛争霸之争霸赛
    /// </summary>
    public FightStartKing fightStartKing
    {
        get
        {
            return fightStartType as FightStartKing;
        }
    }
    public FightStartKingPvP fightStartKingPvp
    {
        get
        {
            return fightStartType as FightStartKingPvP;
        }
    }



    /// <summary>
    /// 转场
    /// </summary>
    public bool isChangePlay
    {
        get
        {
            // No VO means no change-play.
            if (fightStartType == null)
                return false;
            return fightStartType.changePlay;
        }
    }
    /// <summary>
    /// pve
    /// </summary>
    public bool isPve { get { return !isPvp; } }
    /// <summary>
    /// pvp
    /// </summary>
    public bool isPvp
    {
        // PvP covers ladder, maid, guild and king PvP fights. With no VO this is false, which
        // makes isPve true.
        get
        {
            if (fightStartType == null)
                return false;
            return isLadder || isMaid || isGuild || isKingPvp;
        }
    }
    /// <summary>
    /// 试玩
    /// </summary>
    public static bool demo;
    /// <summary>
    /// Reads the static demo flag, so its value is the same for every instance.
    /// </summary>
    public bool isDemo { get { return demo; } }
    /// <summary>
    /// 副本，包括演武场
    /// </summary>
    public bool isCopy { get { return !isDemo&& type == FightStartTypeEnum.Common; } }
    /// <summary>
    /// 爬塔
    /// </summary>
    public bool isTower { get { return type == FightStartTypeEnum.Tower; } }
    /// <summary>
    /// 天梯
    /// </summary>
    public bool isLadder { get { return type == FightStartTypeEnum.Ladder; } }
    /// <summary>
    /// 女仆
    /// </summary>
    public bool isMaid { get { return type == FightStartTypeEnum.Maid; } }
    /// <summary>
    /// 眷族副本
    /// </summary>
    public bool isMine { get { return type == FightStartTypeEnum.Mine; } }
    /// <summary>
    /// 演武场
    /// </summary>
    public bool isBay { get { return type == FightStartTypeEnum.Bay; } }
	/// <summary>
	/// 野猪副本
	/// </summary>
	public bool isWildBoarCopy
	{
		get
		{
			// isCopy means the VO is exactly a FightStartCommon, so the cast inside
			// fightStartCommon succeeds here.
			if(!isCopy)
				return false;
			return fightStartCommon.curFight.isWildBoar;
		}
    }
    //是否是眷族boss
    public bool isBossGuild { get { return type == FightStartTypeEnum.BossGuild; } }
    //世界boss
    public bool isBossWorld { get { return type == FightStartTypeEnum.BossWorld; } }
    //世界boss
    public bool isBossWorldHelp { get { return type == FightStartTypeEnum.BossWorldHelp; } }
    /// <summary>
    /// 眷族争霸
    /// </summary>
    public bool isGuild { get { return type == FightStartTypeEnum.Guild; } }
    /// <summary>
    /// 怪物攻城
    /// </summary>
    public bool isMonster { get { return type == FightStartTypeEnum.Monster; } }


    public bool isTowerDefense
    {
        get
        {
            // PvP fights return false without touching the cache.
            if (isPvp)
                return false;
            // Cached as -1 for unknown, 0 for false and 1 for true. The first PvE read fills it
            // from fightStartPve.curFight, and Init resets it to -1.
            if (_isTowerDefense == -1)
            {
                _isTowerDefense = fightStartPve.curFight.isTowerDefense ? 1 : 0;
            }
            return _isTowerDefense == 1;
        }
    }
    public bool isSiege
    {
        get
        {
            if (isPvp)
                return false;
            // Uses the same three-state cache as isTowerDefense, filled from curFight.siege.
            if (_isSiege == -1)
            {
                _isSiege = fightStartPve.curFight.siege?1:0;
            }
            return _isSiege == 1;
        }
    }
    private int _isTowerDefense = -1;
    private int _isSiege = -1;
    /// <summary>
    /// 是否是多场战斗
    /// </summary>
    public bool isMoreFight
    {
        get
        {
            // True when FightTypeFights.maxFight is above 1; the VO plays no part.
            return FightTypeFights.maxFight>1;
        }
    }
    /// <summary>
    /// 是否是符石爬塔战斗
    /// </summary>
    public bool isTowerRune
    {
        get
        {
            return type == FightStartTypeEnum.TowerRune;
        }
    }
    public bool isDespair
    {
        get
        {
            return type == FightStartTypeEnum.Despair;
        }
    }
    public bool isKing
    {
        get
        {
            return type == FightStartTypeEnum.King;
        }
    }
    public bool isKingPvp
    {
        get
        {
            return type == FightStartTypeEnum.KingPvp;
        }
    }
    /// <summary>
    /// 战斗类型来源
    /// </summary>
    public void Init(FightStartTypeVo _figthStartType)
    {
		// The VO is stored on the instance and in the static fightStartTypeLast, then classified.
		// The caches are reset afterwards so the next read of isTowerDefense or isSiege uses the
		// new VO.
		fightStartType = fightStartTypeLast = _figthStartType;
        SetType();
        _isTowerDefense = -1;
        _isSiege = -1;
    }
    private void SetType()
    {
        // Compares exact runtime classes, so a subclass never matches its parent's entry:
        // FightStartBossWorldHelp becomes BossWorldHelp. Classes without an entry, such as
        // FightStartBoss, FightStartPvp or FightStartPve itself, become Others.
        if (fightStartType.GetType() == typeof(FightStartCommon))
        {
            type = FightStartTypeEnum.Common;
		}
		else if (fightStartType.GetType() == typeof(FightStartMaid))
		{
			type = FightStartTypeEnum.Maid;
        }
        else if (fightStartType.GetType() == typeof(FightStartTower))
        {
            type = FightStartTypeEnum.Tower;
        }
        else if (fightStartType.GetType() == typeof(FightStartBay))
        {
            type = FightStartTypeEnum.Bay;
        }
        else if (fightStartType.GetType() == typeof(FightStartLadder))
        {
            type = FightStartTypeEnum.Ladder;
        }
        else if (fightStartType.GetType() == typeof(FightStartMine))
        {
            type = FightStartTypeEnum.Mine;
        }
        else if (fightStartType.GetType() == typeof(FightStartBossGuild))
        {
            type = FightStartTypeEnum.BossGuild;
        }
        else if (fightStartType.GetType() == typeof(FightStartBossWorld))
        {
            type = FightStartTypeEnum.BossWorld;
        }
        else if (fightStartType.GetType() == typeof(FightStartBossWorldHelp))
        {
            type = FightStartTypeEnum.BossWorldHelp;
        }
        else if (fightStartType.GetType() == typeof(FightStartMonster))
        {
            type = FightStartTypeEnum.Monster;
        }
        else if (fightStartType.GetType() == typeof(FightStartGuild))
        {
            type = FightStartTypeEnum.Guild;
        }
        else if (fightStartType.GetType() == typeof(FightStartTowerRune))
        {
            type = FightStartTypeEnum.TowerRune;
        }
        else if (fightStartType.GetType() == typeof(FightStartKing))
        {
            type = FightStartTypeEnum.King;
        }
        else if (fightStartType.GetType() == typeof(FightStartKingPvP))
        {
            type = FightStartTypeEnum.KingPvp;
        }
        else if (fightStartType.GetType() == typeof(FightStartDespair))
        {
            type = FightStartTypeEnum.Despair;
        }
        else
        {
            type = FightStartTypeEnum.Others;
        }
        
    }
}
