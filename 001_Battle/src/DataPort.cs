/*
 * Holds one shared static instance of each feature data port. Each instance is created when the
 * class is first used and is reached from anywhere as DataPort.field. Reset rebuilds this state in
 * three steps: it lets selected ports run their own Destroy, assigns a fresh instance to almost
 * every field, and clears UICache last. Because the fields are public and static, code that copied
 * a reference before Reset keeps the old instance afterwards, so callers must read the field again
 * after a reset. openServerTime, firstCharge and redV2 are left as they are by Reset.
 */
using UnityEngine;
using GetWayTo;

public class DataPort
{
	/// <summary>
	/// Starts at -1, and Reset never touches it, so whatever value it holds carries over a reset.
	/// </summary>
	public static int openServerTime = -1;
	/// <summary>
	/// Has no initializer, so it is null until assigned elsewhere. Reset sets it back to null
	/// rather than creating a new object.
	/// </summary>
	public static Base_init BaseInit;
	public static UserPort user = new UserPort();
	/// <summary>
	/// Has no initializer, so it stays null until assigned, and Reset never reassigns it. Its value
	/// survives resets.
	/// </summary>
	public static PortFirstChargeAward firstCharge;
	public static PetPort pet = new PetPort();
	public static Port_equippet equippet = new Port_equippet();
	public static EquipPort equip = new EquipPort();
	public static Port_EquipMaster equipMaster = new Port_EquipMaster();
	public static Port_PlanBetting planBetting = new Port_PlanBetting();
	public static ItemPort item = new ItemPort();
	public static DressPort dress = new DressPort();
	public static RidePort ride = new RidePort();
	public static Port_copy copy = new Port_copy();
	public static Port_copyActivity copyAct = new Port_copyActivity();
	public static Port_copyActivity_dig copyDig = new Port_copyActivity_dig();
	public static Port_TowerDespair towerDespair = new Port_TowerDespair();
	public static Port_mission mission = new Port_mission();
	public static Port_missionDaily missionDaily = new Port_missionDaily();
	public static Port_sign sign = new Port_sign();
	public static Port_ADS ads = new Port_ADS();
	public static AchievePort achieve = new AchievePort();
	public static NotePort note = new NotePort();
	public static GiftPort gift = new GiftPort();
	public static MailBLL mail = new MailBLL();
	public static OptionBLL option = new OptionBLL();
	public static VipPort vip = new VipPort();
	public static FuncPort func = new FuncPort();
	public static GoldPointingPort goldPointting = new GoldPointingPort();
	public static CompositeBLL composite = new CompositeBLL();
	public static NoticePort notice = new NoticePort();
	public static TipPort tip = new TipPort();
	public static RaidsPort raids = new RaidsPort();
	public static Port_chat chat = new Port_chat();
	public static SocialBLL social = new SocialBLL();
	public static Port_Exchange exchange = new Port_Exchange();
	public static GetWayPortV2 getWay = new GetWayPortV2();
	public static BoxBag box = new BoxBag();
	public static ChargeCardPort chargeCard = new ChargeCardPort();
	public static FarmPort farm = new FarmPort();
    public static StarBoxPort starBox = new StarBoxPort();
    public static Port_Maid maid = new Port_Maid();
    public static Port_Tower tower = new Port_Tower();
    public static Port_OpenBtn OpenBtn = new Port_OpenBtn();
    public static Port_Rune rune = new Port_Rune();
    public static Port_Chest chest = new Port_Chest();
    public static Port_Guild guild = new Port_Guild();
    public static Manito_port manito = new Manito_port();
    public static NoticeAct_port noticeAct = new NoticeAct_port();
    public static Port_Activity activity = new Port_Activity();
    public static Port_ActivitySnatch activitySnatch = new Port_ActivitySnatch();
    public static Port_ActivitySnatchLog activitySnatchLog = new Port_ActivitySnatchLog();
    public static Port_ActivityTreasure activityTreasure = new Port_ActivityTreasure();
    public static Port_ActivityTreasureLog activityTreasureLog = new Port_ActivityTreasureLog();
    public static PuzzlePort puzzle = new PuzzlePort();
    public static Port_GuildFight guildFight = new Port_GuildFight();
    public static BuyBackPort bugBack = new BuyBackPort();
    public static Port_ActivityYY activityYY = new Port_ActivityYY();

    public static Port_SciencePerson sciencePerson = new Port_SciencePerson();
    public static Port_monsterCard monsterC = new Port_monsterCard();
    public static GM_DataPort GM = new GM_DataPort();
    public static Port_GuessGame guessGame = new Port_GuessGame();
    public static FightProperty fightProperty = new FightProperty();
    
    public static Port_actionGet actionGet = new Port_actionGet();
    public static Port_KingOfBattle kingOfBattle = new Port_KingOfBattle();
    public static Port_ActivityCrazy activityCrazy = new Port_ActivityCrazy();
    public static Port_Ladder ladder = new Port_Ladder();
    public static Port_Title title = new Port_Title();
    public static Port_TitleRecevie titleRecevie = new Port_TitleRecevie();
    public static Port_Loader loader = new Port_Loader();
    public static Port_RedMessage redMessage = new Port_RedMessage();
    /// <summary>
    /// Reset does not replace this field, unlike redMessage, so the same instance lives across
    /// resets.
    /// </summary>
    public static RedMessage.Port_RedMessageV2 redV2 = new RedMessage.Port_RedMessageV2();

    public static Port_gem gem = new Port_gem();
    public static Port_guideStrengthen guideStrengthen = new Port_guideStrengthen();
    public static Port_Artifact artifact = new Port_Artifact();
    public static Port_Charge charge = new Port_Charge();
    public static Port_GameConfig gameConfig = new Port_GameConfig();
    public static Port_Seven seven = new Port_Seven();
    public static Port_newRank newRank = new Port_newRank();
    public static Port_Fetter fetter = new Port_Fetter();

    public static Port_Number2String num2str = new Port_Number2String();
    /// <summary>
    /// Reset destroys this first of all but only recreates it near the end. Until then vt still
    /// points at the torn-down instance.
    /// </summary>
    public static midetec.ValidationTool vt = new midetec.ValidationTool();

    public static Port_WorldBoss worldBoss = new Port_WorldBoss();
    public static Port_TipModule tipModule = new Port_TipModule();
    public static Port_LimitGift limitGift = new Port_LimitGift();
    public static Port_Composite compositeP = new Port_Composite();
    public static TimeDelay timeDelay = new TimeDelay();
	/// <summary>
	/// Works through a fixed sequence of steps. A port that has a Destroy step here gets it before
	/// its field is overwritten, so the old instance can tear itself down. The other ports are only
	/// unreferenced from this field. A new object is always assigned afterwards, so every rebuilt
	/// field is non-null once Reset finishes.
	/// </summary>
	public static void Reset()
	{
		// vt and redMessage are torn down before anything else. redMessage keeps pointing at its
		// destroyed instance until it is reassigned after limitGift.
		if(vt!=null)
		{
			vt.OnDestroy();
		}
		if(redMessage!=null)
        {
            redMessage.Destroy();
        }
        // BaseInit is cleared rather than rebuilt, so any reader after Reset gets null until
        // something fills it again.
        BaseInit = null;
		user = new UserPort();
		pet = new PetPort();
		// This guard matters only if the field was set to null from outside. With it, a missing
		// port is simply replaced instead of throwing.
		if(equip!=null)
		{
			equip.Destroy();
		}
		equip = new EquipPort();
		if(equippet!=null)
		{
			equippet.Destroy();
		}
		equippet = new Port_equippet();
		if(item!=null)
		{
			item.Destroy();
		}
		item = new ItemPort();
		if(dress!=null)
		{
			dress.Destroy();
		}
		dress = new DressPort();
		if(ride!=null)
		{
			ride.Destroy();
		}
		ride = new RidePort();
		// These ports get no Destroy step; the fresh object just replaces the old one.
		copy = new Port_copy();
		towerDespair = new Port_TowerDespair();
		mission = new Port_mission();
		missionDaily = new Port_missionDaily();
		sign = new Port_sign();
		ads = new Port_ADS();
		achieve = new AchievePort();
		note = new NotePort();
		gift = new GiftPort();
		mail = new MailBLL();
		option = new OptionBLL();
		vip = new VipPort();
		func = new FuncPort();
		goldPointting = new GoldPointingPort();
		composite = new CompositeBLL();
		notice = new NoticePort();
		tip = new TipPort();
		ladder = new Port_Ladder();
		title = new Port_Title();
		titleRecevie = new Port_TitleRecevie();
		raids = new RaidsPort();
		chat = new Port_chat();
		social = new SocialBLL();
		exchange = new Port_Exchange();
		getWay = new GetWayPortV2();
		box = new BoxBag();
		chargeCard = new ChargeCardPort();
		farm = new FarmPort();
        starBox = new StarBoxPort(); 
        loader = new Port_Loader();
        // equipMaster is torn down here, in the middle of the sequence. Ports replaced before this
        // point are already new while it still holds the old instance.
        if (equipMaster != null)
        {
            equipMaster.Destroy();
        }
        equipMaster = new Port_EquipMaster();
        rune = new Port_Rune();
        chest = new Port_Chest();
        guild = new Port_Guild();
        manito = new Manito_port();
        noticeAct = new NoticeAct_port();
        monsterC = new Port_monsterCard();
        OpenBtn = new Port_OpenBtn();
        maid = new Port_Maid();
        tower = new Port_Tower();
        copyAct = new Port_copyActivity();
        activity = new Port_Activity();
        activitySnatch = new Port_ActivitySnatch();
        activitySnatchLog = new Port_ActivitySnatchLog();
        activityTreasure = new Port_ActivityTreasure();
        activityTreasureLog = new Port_ActivityTreasureLog();
        puzzle = new PuzzlePort();
        bugBack = new BuyBackPort(); 
        planBetting = new Port_PlanBetting();
        guildFight = new Port_GuildFight();
        activityYY = new Port_ActivityYY();
        artifact = new Port_Artifact();
        charge = new Port_Charge();
        seven = new Port_Seven();
        fetter = new Port_Fetter();
        worldBoss = new Port_WorldBoss();
        tipModule = new Port_TipModule();
        kingOfBattle = new Port_KingOfBattle();
        activityCrazy = new Port_ActivityCrazy();
        compositeP = new Port_Composite();
        GM = new GM_DataPort();
        if (gem != null)
        {
            gem.Destroy();
        }
        gem = new Port_gem();
        // Unlike the guarded calls around it, copyDig is torn down without a null check. A null
        // here throws NullReferenceException and leaves every later field in Reset unreplaced,
        // including UICache not being cleared. The method is named Destory on this type.
        copyDig.Destory();
        copyDig = new Port_copyActivity_dig();
        // This is a static teardown on the Property type. No DataPort field belongs to it, so
        // nothing is recreated afterwards.
        Property.Destroy();
        if (guessGame != null)
        {
            guessGame.Destroy();
        }
        guessGame = new Port_GuessGame();

        if(sciencePerson != null)
        {
            sciencePerson.Destroy();
        }
        sciencePerson = new Port_SciencePerson();

        if (fightProperty != null)
        {
           fightProperty.Destroy();
        }
        fightProperty = new FightProperty();
        guideStrengthen = new Port_guideStrengthen();
        // This call is also unguarded. actionGet must be non-null here, or Reset stops with an
        // exception before gameConfig and the fields after it are rebuilt.
        actionGet.Destroy();
        actionGet = new Port_actionGet();
        if (gameConfig != null)
        {
            gameConfig.Destroy();
        }
        gameConfig = new Port_GameConfig();
        if (newRank != null)
        {
            newRank.Destroy();
        }
        newRank = new Port_newRank();
        if (limitGift != null)
        {
            limitGift.Destroy();
        }
        limitGift = new Port_LimitGift();
        // redMessage was already destroyed at the top of Reset, so here it only receives its
        // replacement and needs no second Destroy.
        redMessage = new Port_RedMessage();
        if(num2str != null)
        {
            num2str.Destroy();
        }
        num2str = new Port_Number2String();
        if (timeDelay != null)
        {
            timeDelay.Destroy();
        }
        timeDelay = new TimeDelay();
        // vt's OnDestroy ran at the very start of Reset; this is where its replacement is created.
        vt = new midetec.ValidationTool();
        // Runs last, after every port has been replaced, so the cache is cleared only once the new
        // state is in place.
        UICache.ClearCache();
	}

}
