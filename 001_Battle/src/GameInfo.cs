/*
 * Holds the battle's shared static state and runs a fight's setup and teardown. A LoadBattleScene
 * overload turns its input into a fight-start object. Init and Reset rebuild the static lists,
 * HandleFightStart and HandleBaseFight turn wave data into FightRoleVo lists, and
 * InitBeforeLoadScene collects asset-bundle names before InGameManager loads the scene.
 * CloseBattleScene destroys the scene objects, nulls the fight lists and shuts the helper managers
 * down. ReFight and ReFightNext reuse these paths to retry a fight or move to the next fight of a
 * chain, while hurt numbers, blood tracks, skill-state checks and stat formulas serve the running
 * fight.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;
using DB;
using SimpleSQL;
using Battle;
using M.Effect;
using LayerM;

public partial class GameInfo
{
	

    //total scene objects
    public static SideStageObject SelfSideStageObjects = new SideStageObject();
    /// <summary>
    /// Reset and CloseBattleScene replace both side holders with fresh instances. CloseBattleScene
    /// first destroys the role objects in SelfSideStageObjects.RoleList, and ChangeLowstRole reads
    /// and reorders that same list.
    /// </summary>
    public static SideStageObject OpponentStageObjects = new SideStageObject();
    //list of hurt num
    public static List<HurtNumber> HurtList = new List<HurtNumber>();
    public static float positionY = 1.1f;
    public static bool IsAOYiTip = false;
    public static bool IsBoarEnd = false;
    //Blood subtraction
    public static bool IsBloodSub = false;
    //Blood subtraction number
    public static int BloodSubNum = 0;
    //Whether the first wave has a boss
    public static bool IsFristBoss;
    public const float WAVE_WAIT = 0f;
    /// <summary>
    /// In this class this constant is read only as the base of the power in RatioFightForAtk, so
    /// changing it reshapes that fight-power scaling curve.
    /// </summary>
    public const float COIN_DELAY = 10f;
    /// <summary>
    /// 当前战斗过程
    /// </summary>
	private static FightProcessType _curProcessType = FightProcessType.Other;
    /// <summary>
    /// Both Reset and CloseBattleScene clear this flag.
    /// </summary>
    public static bool isReadyToCloseFight;

    /// <summary>
    /// Reset and CloseBattleScene set this back to Other, and canUIControl refuses input while it
    /// is Result.
    /// </summary>
    public static FightProcessType curProcessType
    {
        get { return _curProcessType; }
        set { _curProcessType = value; }
    }

    public static bool changePlayTest = false;
    /// <summary>
    /// HandleBaseFight copies this from the current FightData after Reset has restored Middle.
    /// </summary>
    public static RoleAppearPos rolePos = RoleAppearPos.Middle;
    /// <summary>
    /// HandleBaseFight also copies startZoom and isCameraLockEnemy from FightData, but Reset does
    /// not restore them, so they keep the previous fight's values until the next HandleBaseFight.
    /// </summary>
    public static bool startZoom = true;
    public static bool isCameraLockEnemy = true;
    public static bool isFirstLost = true;
	/// <summary>
	/// Player-side roles of the current fight. Reset keeps this list while isUseLastData is true,
	/// so a chained fight reuses the same team, and CloseBattleScene nulls it only when
	/// isHaveNextFight is false.
	/// </summary>
	public static List<FightRoleVo> listRole;
	public static List<FightRoleVo> listEnemy;
	public static List<FightRoleVo> listTrap;
	public static List<FightRoleVo> listThing;
	public static List<FightRoleVo> listFriendEnemy;
	public static List<FightRoleVo> listSelfBuildings;
	/// <summary>
	/// These lists hold the role objects that died on each side and every spawned role.
	/// CloseBattleScene destroys the dead ones' objects (or calls remove and removeEnemy on
	/// enemies) before nulling the lists, and Reset recreates them empty.
	/// </summary>
	public static List<RoleBase> listRoleDie = new List<RoleBase>(); 
	public static List<RoleBase> listEnemyDie = new List<RoleBase>(); 
	public static List<RoleBase> listAllRole = new List<RoleBase>(); 
    /// <summary>
    /// Init creates this object, the LoadBattleScene overloads fill it through fightSType.Init, and
    /// CloseBattleScene sets it to null at the end. rideUIId and canUIControl read its members
    /// directly, so they need a loaded fight.
    /// </summary>
    public static FightStartType fightSType;
	public static List<string> uiSkills;
	/// <summary>
	/// Entries are appended through AddPreparation, which keeps an even-length run of lowercased
	/// bundle and asset pairs, for example "fight/ui","Go","fight/eff","AtkTip".
	/// </summary>
	public static List<string> resourcesPreparation;// format:AseetBundle-Name order by AsstBundle
    public static List<string> resourcesPreparationRole;// format:AseetBundle-Name order by AsstBundle
	public static List<string> resourcesOthers;// format:AseetBundle Name
	public static List<string> resourcesOthersUnDestroy;// format:AseetBundle Name
	/// <summary>
	/// Fe2FightRoleVo indexes this list with FightEnemy.awards, and AddAwardNum sizes awardsNum
	/// from its count.
	/// </summary>
	public static List<string> listAwards;
	/// <summary>
	/// Every enemy the fight can spawn. For PVE, FightTotWaveEmneyList builds it from all waves (of
	/// all chained fights when a next fight exists). For PVP it is the same list object as
	/// listEnemy. It is used to register start data and resources up front.
	/// </summary>
	public static List<FightRoleVo> _totWaveEmeny;
	public static FightReturnVo fightReturnVo;
	/// <summary>
	/// Filled for PVE when the fetter type is Close and for ladder PVP, from the two pet lists of
	/// the fight.
	/// </summary>
	public static Dictionary<string, List<string>> RestranitData;
	public static RestraintUI resraint;
	public static List<FightRoleVo> listESafety;
	/// <summary>
	/// Keyed by RoleStartData.GetKey(bundle, asset) and filled only through AddRoleStartData, so
	/// each bundle and asset pair is registered once.
	/// </summary>
	public static Dictionary<string, RoleStartData> listRoleStartData;
	/// <summary>
	/// Returns an empty string when no fight start data exists, so callers can test with
	/// IsNullOrEmpty instead of catching a null reference.
	/// </summary>
	public static string scene
	{
		get
		{
			if(fightSType == null || fightSType.fightStartType == null )
			{
				return string.Empty;
			}
			return fightSType.fightStartType.scene;
		}
	}

    /// <summary>
    /// The value is clamped to at least 1 (myFight 0 reads as 1) because SetRoleDataBeforeFight
    /// passes these values to RatioFightForAtk, which divides by the defending side's fight value.
    /// </summary>
    public static int mineFight
    {
        get
        {
            if (fightSType == null || fightSType.fightStartType == null)
            {
                return 1;
            }
            return Mathf.Max(1, fightSType.fightStartType.myFight);
        }
    }
    public static int enemyFight
    {
        get
        {
            if (fightSType == null || fightSType.fightStartType == null)
            {
                return 1;
            }
            return Mathf.Max(1, fightSType.fightStartType.enemyFight);
        }
    }
	/// <summary>
	/// Returns 0 when the start data is absent. Pet2FightRoleVo treats a value above 0 as a mount
	/// to equip, and CheckVoResources treats any value other than 0 the same way.
	/// </summary>
	public static int rideUIId
	{
		get
		{
			if(fightSType.fightStartType == null)
			{
				return 0;
			}
			return fightSType.fightStartType.rid;
		}
	}
	/// <summary>
	/// Outside tower fights this reports Infinity, so CheckVoResources and Pet2FightRoleVo only
	/// withhold the demo mount when a tower start explicitly sets NoSkill.
	/// </summary>
	public static RideSkillState rideSkillState
	{
		get
		{
			if(fightSType == null || !fightSType.isTower)
				return RideSkillState.Infinity;
			return fightSType.fightStartTower.rideSkillState;
		}
	}
	
	
	/// <summary>
	/// The auto-fight flag is stored per account in PlayerPrefs under the enum name plus the user
	/// id: uid 12345 reads the key "FightAuto12345", and with no user loaded the key ends in 0.
	/// Stored values are 1 for true and 0 for false.
	/// </summary>
	public static bool isAuto
	{
		get
		{
			int key = 0 ;
			if(DataPort.user != null && DataPort.user.data != null)
			{
				key = DataPort.user.data.uid;
			}
			return PlayerPrefs.GetInt(GamePrefs.FightAuto.ToString()+key, 0) == 1;	
		}
		set
		{
			int key = 0 ;
			if(DataPort.user != null && DataPort.user.data != null)
			{
				key = DataPort.user.data.uid;
			}
			PlayerPrefs.SetInt(GamePrefs.FightAuto.ToString()+key, value ? 1 : 0 );
		}
	}


	/// <summary>
	/// A current fight index other than 0 means this is a later fight of a chain, and Reset then
	/// keeps listRole and starts FightPause with false.
	/// </summary>
	public static bool isUseLastData
	{
		get
		{
            return FightTypeFights.curFightId != 0;
		}
	}
	/// <summary>
	/// With maxFight 3, curFightId 1 gives 3 &gt; 2, so there is a next fight; curFightId 2 gives 3
	/// &gt; 3, which is false.
	/// </summary>
	public static bool isHaveNextFight
	{
		get
		{
			return FightTypeFights.maxFight > FightTypeFights.curFightId + 1;
		}
	}
	public static bool isStartFight = false;
	public static bool isLoadFight = false;
	public static bool isLoadingFight = false;
	public static List<int> awardsNum;
	/// <summary>
	/// Reset sets -1 while a fight runs; isWin writes 0 for a loss and 1 for a win. Before the
	/// first Reset the field is 0, so isFightEnd reads true.
	/// </summary>
	private static int _fightState;
	/// <summary>
	/// Each assignment, including a repeated one, stores the result and invokes onFightEnd once.
	/// </summary>
	public static bool isWin
	{
		get
		{
			return _fightState == 1;
		}
		set
		{
			_fightState = value ? 1 : 0;
			if(onFightEnd != null)
			{
				onFightEnd();
			}
		}
	}
	/// <summary>
	/// The fight counts as ended as soon as isWin has been assigned, whatever the result.
	/// </summary>
	public static bool isFightEnd
	{
		get
		{
			return _fightState != -1 ;
		}
	}
	
	

	/// <summary>
	/// True only for an activity copy whose data is a User_copyActivity with baseData.part equal to
	/// 3. Missing start data, non-copy fights, non-activity copies and despair data all return
	/// false before the cast.
	/// </summary>
	public static bool isGoblin
	{
		get
		{
			if(fightSType == null)
				return false;
			if(fightSType.fightStartType == null)
				return false;
			if(!fightSType.isCopy)
				return false;
			if(!fightSType.fightStartCommon.isAct)
				return false;
			if(fightSType.fightStartCommon.data is User_copyactivity_despair)
				return false;
			User_copyActivity uc = fightSType.fightStartCommon.data as User_copyActivity;
			if(uc.baseData.part == 3)
				return true;
			return false;
		}
	}

    /// <summary>
    /// Reset and CloseBattleScene null both callbacks, so subscribers have to register after Reset
    /// has run for the new fight.
    /// </summary>
    public static Action onStartControl;
	public static Action onFightEnd;

	private static FightRoleVo _mainRoleData;
    /// <summary>
    /// Looks up lazily and caches the first listRole entry whose mainRole is set. If there is none
    /// it returns null and searches again on the next read. The cache is cleared only in
    /// CloseBattleScene, so it survives Reset and ReFightNext.
    /// </summary>
    public static FightRoleVo mainRoleData
	{
		get
		{
			if (_mainRoleData == null)
			{
			    foreach (var fightRoleVo in listRole)
			    {
                    if(fightRoleVo.mainRole)
					{	
						_mainRoleData = fightRoleVo;
						break;
					}
			    }
			}
			return _mainRoleData;
		}
	}
    private static RoleBase _mainRole;
	/// <summary>
	/// Works like mainRoleData but scans the spawned roles in listAllRole by their data's mainRole
	/// flag, and is also cleared only by CloseBattleScene.
	/// </summary>
	public static RoleBase mainRole
	{
		get
		{
			if(_mainRole == null)
			{
                foreach (var rb in listAllRole)
                {
                    if(rb.Data.mainRole)
					{
						_mainRole = rb;
						break;
					}
			    }
		
			}
			return _mainRole;
		}

	}
	
	/// <summary>
	/// The UI may act only after the fight has started, when no Aoyi tip is showing, outside PVP,
	/// before the result phase, and not while a change-play swap is running.
	/// </summary>
	public static bool canUIControl
	{
		get
		{
			if(!isStartFight)
				return false;
			if(IsAOYiTip)
				return false;
			if(fightSType.isPvp)
				return false;
			if(curProcessType == FightProcessType.Result)
				return false;
			if(fightSType.isChangePlay && ChangePlay.FightChangePlay.I.isChanging)
				return false;
			return true;
		}
	} 
	/// <summary>
	/// Closes the title receiver, gives fightSType a fresh FightStartType and resets the fight
	/// state. The LoadBattleScene overloads call it before fightSType.Init fills in the data.
	/// </summary>
	private static void Init()
	{
        DataPort.titleRecevie.Close();
		fightSType = new FightStartType();
		Reset ();
		awardsNum = null;
	}

	/// <summary>
	/// Rebuilds the per-fight lists and flags and starts the helper managers for a new fight. It
	/// reads isUseLastData, so FightTypeFights must already hold the fight index for the fight
	/// being loaded.
	/// </summary>
	public static void Reset ()
	{
	    curProcessType = FightProcessType.Other;
		isLoadFight = true;
		isLoadingFight = true;
		isStartFight = false;
		IsFristBoss = false;
	    isReadyToCloseFight = false;
        isFirstLost = false;
		// -1 marks a running fight, so isFightEnd turns false until isWin is set.
		_fightState = -1;
	    rolePos = RoleAppearPos.Middle;
		onFightEnd = null;
		onStartControl = null;
		SelfSideStageObjects = new SideStageObject();
		OpponentStageObjects = new SideStageObject();
		HurtList = new List<HurtNumber>();
		listAllRole = new List<RoleBase>();
		listRoleDie = new List<RoleBase>();
		listEnemyDie = new List<RoleBase> ();
		listEnemy = new List<FightRoleVo>();
		listESafety = new List<FightRoleVo>();
		listTrap = new List<FightRoleVo>();
		listThing = new List<FightRoleVo>();
		listFriendEnemy = new List<FightRoleVo> ();
		listSelfBuildings = new List<FightRoleVo> ();
		resourcesOthers = new List<string> ();
		resourcesOthersUnDestroy = new List<string> ();
		resourcesPreparation = new List<string> ();
		listRoleStartData = new Dictionary<string, RoleStartData>();
		// On a first fight the team list is recreated empty for AddRole; on a chained fight the
		// previous team and its pause state carry over.
		if( ! isUseLastData)
		{
			listRole = new List<FightRoleVo>();
			FightPause.Init(true);
		}
		else
		{
			FightPause.Init(false);
		}
        // These managers are started after the lists above exist, because the rest of the loading
        // path fills those lists.
        AppearManager.Init();
		FightChangeManage.Init();
		FightSoundManager.InitData();
        RolePreb.StartFight();
        EffectManager.I.StartFight();
        RoleEffPreb.I.StartFight();
	}
	
	/// <summary>
	/// Shared setup for every fight type. It ensures a LayerManager exists, starts a teaching fight
	/// when teachFid selects one, loads star missions, resolves the ride id, sets background music
	/// and queues the fight data bundles.
	/// </summary>
	private static void HandleFightStart(FightStartTypeVo data)
    {
        if (!LayerM.LayerManager.valid)
            new LayerM.LayerManager();
        var teachFight = teachFid;
        if (teachFight != FightTeachId.Null)
        {
			new FightTeachManager().SetData(teachFight);
        }
        FightMission.InitData(data.listStarMission);
        // A rid of -1 is replaced by the logged-in player's equipped ride id, or by 0 when no ride
        // is equipped; the replacement happens only when user data is loaded.
        if(data.rid == -1 && DataPort.user != null && DataPort.user.data != null)
		{
			if(DataPort.user.Role.UserRide != null)
			{
				data.rid = DataPort.user.Role.UserRide.BaseRide.id;
			}
			else
			{
				data.rid = 0;
			}
		}
		FightSoundManager.SetBgms(data);
		// These three bundles are queued for every fight type.
		resourcesOthers.Add("fight/data");
		resourcesOthers.Add("fight/roleref");
		resourcesOthers.Add("fight/enemyref");
	}
	
	/// <summary>
	/// Builds the PVE battlefield from the current FightData. Only wave 0 becomes listEnemy, friend
	/// enemies, buildings and traps now, while FightWaveManager receives every wave for later
	/// spawning, so listWave must hold at least one wave.
	/// </summary>
	private static void HandleBaseFight(FightStartPve _fightStart)
	{
		FightData _fightData = _fightStart.curFight;
        rolePos = _fightData.rolePos;
        startZoom = _fightData.startZoom;
		_fightStart.changePlay = changePlayTest;
		ArmorBreak.Init ();
        isCameraLockEnemy = _fightData.isCameraLockEnemy;
		FightWaveManager.InitWaveData(_fightData.listWave);
		// Wave 0 is spawned at load time; later waves are left to FightWaveManager.
		listEnemy = FightwaveList(_fightData.listWave[0]);
        if(_fightData.listTrap != null && _fightData.listTrap.Count > 0)
        {
			listTrap = FightTrapList(_fightData.listTrap[0]);
        }
		// Friend enemies from the wave, plus any the teaching manager supplies, are flagged
		// isCall. LoadBattleScene then appends them to listRole.
		listFriendEnemy = FightwaveListFriendEnemy(_fightData.listWave[0]);

	    if(FightTeachManager.isTeach)
	    {
            var enemies = FightTeachManager.I.listFriendEnemy;
            if(enemies != null)
                listFriendEnemy.AddRange(enemies);
        }
        
        foreach (var rv in listFriendEnemy)
        {
            rv.isCall = true;
        }
		listSelfBuildings = FightwaveListSelfBuilding(_fightData.listWave[0]);
		// _totWaveEmeny is built separately from listEnemy with freshly created data objects.
		// Resources and start data are registered for every enemy the fight can spawn, not only
		// the first wave.
		_totWaveEmeny = FightTotWaveEmneyList(_fightStart);
	    SetThing(_fightData);
	    FightChangeManage.SetChange(_fightData);
		// IsFristBoss depends only on the first wave, while the Bossinfo UI below is queued when
		// the fight as a whole reports a boss or is tower defense.
		if(_fightData.listWave[0].haveBoss)
		{
			IsFristBoss = true;
		}
        
		FightMission.InitData(fightSType.fightStartType.listStarMission);
		
		// Each enemy type registers its start data once (AddRoleStartData ignores repeats) and
		// tells EffManagers which skill states it can use.
		for (int i = 0, iMax = _totWaveEmeny.Count; i < iMax; i++)
		{
			AddRoleStartData(_totWaveEmeny[i].assetBundle, _totWaveEmeny[i].name, false, _totWaveEmeny[i].eid, false);
			EffManagers.SetAtkState(_totWaveEmeny[i].name,new List<string>(_totWaveEmeny[i].skills.Keys));
		}
	    // The boss info UI is preloaded whenever a boss exists anywhere in the fight or the mode
	    // is tower defense.
	    if (_fightData.haveBoss || fightSType.isTowerDefense)
	    {
	        AddPreparation("fight/ui", "Bossinfo");
	    }
		resourcesOthers.Add("materials/uidefaultwhite");
	    if (_fightStart.curFight.resources != null)
	    {
            foreach (string item in _fightStart.curFight.resources)
            {
                resourcesOthers.Add(item);
            }
	    }
		// Tower defense preloads its mission tip and wave effects here, whatever the waves
		// contain.
		if(fightSType.isTowerDefense)
		{
			AddPreparation("fight/eff", "MissionTip");

            AddPreparation("fight/ui", "fx_boshu");
            AddPreparation("fight/ui", "fx_tou");
        }
        if (_fightData.sceneAppearVo != null && !string.IsNullOrEmpty(_fightData.sceneAppearVo.cameraAnimator))
        {
			resourcesOthers.Add("fight/appear_an");
        }
        if (BoarUITip.getView != BoarTipType.Null)
            resourcesOthers.Add("fight/ui");
        CheckTipRes(_fightData);
	}
	
	/// <summary>
	/// Finishes resource gathering before the scene load. It adds result-screen bundles for the
	/// fight type, runs CheckVoResources on every role list and on _totWaveEmeny, clears the UI
	/// cache and marks the main role's bundle to survive unloading.
	/// </summary>
	private static void InitBeforeLoadScene()
	{
		FightSoundManager.AddResources();

	    // Exactly one result-screen resource set is added: ladder, guild or world boss, boss help,
	    // or the common set.
	    if(fightSType.isLadder)
	        resourcesOthers.AddRange(FightResultLadder.resources);
	    else if (fightSType.isBossGuild || fightSType.isBossWorld)
            resourcesOthers.AddRange(FightResultBossGuild.resources);
        else if (fightSType.isBossWorldHelp)
            resourcesOthers.AddRange(FightResultBossWorldHelp.resources);
        else
            resourcesOthers.AddRange(FightResultCommon.resources);
        // listEnemy entries are also in _totWaveEmeny, and the repeated names are absorbed by the
        // duplicate checks in AddPreparation and AddRoleStartData.
        for (int i = 0, iMax = listRole.Count; i < iMax; i++)
		{
			CheckVoResources(listRole[i]);
		}
		for (int i = 0, iMax = listEnemy.Count; i < iMax; i++)
		{
			CheckVoResources(listEnemy[i]);
		}
		for (int i = 0, iMax = listFriendEnemy.Count; i < iMax; i++)
		{
			CheckVoResources(listFriendEnemy[i]);
		}
		for (int i = 0, iMax = listSelfBuildings.Count; i < iMax; i++)
		{
			CheckVoResources(listSelfBuildings[i]);
		}

		for (int i = 0, iMax = _totWaveEmeny.Count; i < iMax; i++)
		{
			CheckVoResources(_totWaveEmeny[i]);
		}
        UICache.ClearCache();
		// The main role's bundle goes into resourcesOthersUnDestroy so it can stay loaded between
		// fights.
		if(mainRoleData != null)
		{
			resourcesOthersUnDestroy.Add(mainRoleData.assetBundle);
		}
	}

	/// <summary>
	/// Tears down a loaded fight. It destroys scene roles and input objects, loads the main scene
	/// unless this is a retry, nulls most fight lists and shuts the helper managers down. With
	/// isReFight true, the main-scene load and the fight bundle unloads are skipped so ReFight can
	/// reload at once.
	/// </summary>
	public static void CloseBattleScene(bool isReFight = false)
	{
		// Does nothing unless a fight is loaded and the loading flag (set true by Reset) has been
		// cleared.
		if(!isLoadFight || isLoadingFight)
			return ;
		if(DefalutBg.IsValid())
		    DefalutBg.I.View(true);

        UnityEngine.Object.DestroyImmediate(HedgehogTeam.EasyTouch.EasyTouch.instance.gameObject);
        UnityEngine.Object.Destroy(InGameManager.I.gameObject);
		for (int i = 0, iMax = SelfSideStageObjects.RoleList.Count; i < iMax; i++)
		{
			RoleBase role = SelfSideStageObjects.RoleList[i];
			UnityEngine.Object.Destroy(role.gameObject);
		}
		foreach (KeyValuePair<int,RoleBase> tipRole in FightChangeManage.listBeforeChange )
		{
			if(tipRole.Value)
				UnityEngine.Object.Destroy(tipRole.Value.gameObject);
		}
		for (int i = 0,iMax = listRoleDie.Count; i < iMax; i++)
        {
			RoleBase role = listRoleDie[i];
			if(role.gameObject != null)
				UnityEngine.Object.Destroy(role.gameObject);
        }
		// Dead enemies are removed through their own remove and removeEnemy calls instead of
		// Destroy.
		for (int i = 0 ; i < listEnemyDie.Count; i++)
		{
			RoleBase role = listEnemyDie[i] ;
			if(role != null)
			{
				role.remove();
				role.removeEnemy();
			}
		}
		// Returning from a copy fight opens the main scene in FIGHT mode; every other fight uses
		// NORMAL, and both use fightReturnVo's view and data.
		if(!isReFight)
		{
			InCityType type = InCityType.NORMAL;
			if(fightSType.isCopy)
			{
				type =  InCityType.FIGHT;
			}
			MainController.loadMainSceneF(fightReturnVo.viewName, fightReturnVo.data, type);

		}
		
		SelfSideStageObjects = new SideStageObject();
		OpponentStageObjects = new SideStageObject();
		// The team list is kept only when another fight of the chain follows.
		if( ! isHaveNextFight)
			listRole = null;
		isStartFight = false;
		_listBloodTrack.Clear();
        _listBloodTrackRole.Clear();
		_mainRoleData = null;
		_mainRole = null;
		isLoadFight = false;
	    isReadyToCloseFight = false;
		listEnemy = null;
		listESafety = null;
		listTrap = null;
		listThing = null;
		listFriendEnemy = null;
		listSelfBuildings = null;
		fightReturnVo = null;
		BloodSubNum = 0;
		IsBloodSub = false;
		// HurtList is nulled here and recreated by Reset, so GetHurtNumber can run only between
		// Reset and the next close.
		HurtList = null;

		listAllRole = null;
		listRoleDie = null;
		resourcesOthers = null;
		resourcesOthersUnDestroy = null;
		resourcesPreparation = null;
		listRoleStartData = null;
		uiSkillsMainRole = null;
		onFightEnd = null;
		onStartControl = null;
		_totWaveEmeny = null;
		curProcessType = FightProcessType.Other;
		listEnemyDie = null ;
        
        ParticleManagers.ListObj.Clear();
		PreparationManager.Clean(false);
		FightPause.Destroy();
		FightChangeManage.Destroy();
		FightWaveManager.DestroyData();
        AppearManager.Destroy();
        if(FightTeachManager.IsValid())
	    {
			FightTeachManager.I.Destroy();
	    }
	    ArmorBreak.Destroy();
		DorpGoods.DeletGoods();
		FightMission.Destroy();
		LayerM.LayerManager.Destroy();
		// The start type's own Destroy has to run before fightSType is cleared below.
		fightSType.fightStartType.Destroy();
		// On a retry the fight bundle groups stay loaded, so the reload does not fetch them again.
		if(!isReFight)
		{
			LoadManager.UnloadAssetBundleGroup("FightAssetBundleKey", true, true);
            LoadManager.UnloadAssetBundleGroup("Fight", true, true);
        }
		fightSType = null;
		AnimatorPrepare.EndFight();
	    RolePreb.EndFight();
	    EffectManager.I.EndFight();
        RoleEffPreb.I.EndFight();
    }
	
	/// <summary>
	/// PVE entry. It records the fight index before Init, because Reset reads isUseLastData. Then
	/// it fills fightSType and runs the shared start setup. It builds the team on the first fight,
	/// builds enemies with HandleBaseFight, merges friend enemies into the team, sorts it, picks
	/// the UI skills, gathers resources and starts the scene load.
	/// </summary>
	public static void LoadBattleScene(bool key,FightStartPve data)
	{
		if(isLoadFight)
			return ;
		// OnLoadBattleScene receives the fight index and the number of fights in the chain.
		// Because it runs before Init, Reset sees whether this is a chained fight.
		FightTypeFights.OnLoadBattleScene( data.fightId , data.fightData.jData.listFights.Count);
		Init();
		fightSType.Init(data);
		if(!string.IsNullOrEmpty(data.curFight.scene))
		{
			data.scene = data.curFight.scene;
		}
		FightSoundManager.SetPveDefalutBgm(data);
		HandleFightStart (data);
		List<User_pet> listAllPet = new List<User_pet>();
		listAllPet.AddRange(data.pets);
		AnimatorPrepare.BeforeFight(listAllPet);
		// A chained fight reuses the team built by the first fight, so pets are converted only
		// when isUseLastData is false.
		if( ! isUseLastData)
		{
			AddRole(DataPort.pet.GetUserPetsForFight( data.pets , false) , listRole , "Role");
		}
		// HandleBaseFight runs after AddRole because enemies with keepPro copy mainRoleData's
		// properties, which need the team in listRole.
		HandleBaseFight (data);
		// Friend enemies join the player list before sorting, so they take part in
		// SortRoleForFight's order.
		listRole.AddRange(listFriendEnemy);
		SortRoleForFight(listRole);
		// In change-play mode the UI skills come from the first sorted role instead of the main
		// role.
		if( ! fightSType.isChangePlay )
		{
			SetSkillsShow(mainRoleData );
		}
		else
		{
			SetSkillsShow(listRole[0] );
		}
		if(VersionInit.Instance.versionVo.fetterType == VersionEnum.FetterType.Close)
		{
			RestranitData = DataPort.pet.GetRestraint(data.pets, new List<User_pet>());
		}
		InitBeforeLoadScene();	
		// The first fight of a demo does not trigger InGameManager's scene load here.
		if(!(fightSType.isDemo && FightTypeFights.curFightId == 0))
			InGameManager.LoadBattleScene();
		
	}
	
	/// <summary>
	/// PVP entry. Both teams come straight from pet lists, the chain is registered as a single
	/// fight (index 0 of 1) so Reset creates a fresh team list, and rage starts at 0.
	/// </summary>
	public static void LoadBattleScene(bool key,FightStartPvp data)
	{
		if(isLoadFight)
			return ;
		FightTypeFights.OnLoadBattleScene( 0 , 1);
		Init();
	    FightTypeFights.rage = 0f;
		fightSType.Init(data);
		HandleFightStart (data);
		List<User_pet> listAllPet = new List<User_pet>();
		listAllPet.AddRange(data.pets);
		listAllPet.AddRange(data.enemy);
		AnimatorPrepare.BeforeFight(listAllPet);
		AddRole(data.pets , listRole , "Role");
		AddRole(data.enemy , listEnemy ,"enemy");
		SortRoleForFight(listRole);
		SortRoleForFight(listEnemy);
		// For PVP the spawnable enemy list is the enemy team itself, the same list object as
		// listEnemy.
		_totWaveEmeny = listEnemy;
		FettersData.ChangeData(listRole , listEnemy);
		if( ! fightSType.isChangePlay )
		{
			SetSkillsShow(mainRoleData);
		}
		else
		{
			SetSkillsShow(listRole[0] );
		}
		if(fightSType.isLadder)
		{
			fightSType.fightStartLadder.extra.Preparation();
			RestranitData = DataPort.pet.GetRestraint(data.pets,data.enemy);
		}
		resourcesOthers.Add("fight/ui");
        InitBeforeLoadScene();

        InGameManager.LoadBattleScene();
	}


	/// <summary>
	/// Converts a copy into FightStartCommon at fight index 0 with the given ft, then loads it as
	/// PVE.
	/// </summary>
	public static void LoadBattleScene(User_copy copy , int ft)
	{
		FightStartCommon fs = Copy2FightStart(copy , 0);
		fs.ft = ft;
		LoadBattleScene(true , fs);
	}
	
	public static void LoadBattleScene(User_copyActivity copy , int myFight)
	{
		FightStartCommon fs = Copy2FightStart(copy , 0 , myFight);
		LoadBattleScene(true , fs);
	}
    
    /// <summary>
    /// These overloads forward typed start objects to LoadBattleScene(bool, …); the compiler picks
    /// the PVE or PVP version from the argument's type.
    /// </summary>
    public static void LoadBattleScene(FightStartTower data)
    {
        LoadBattleScene(true, data);
    }
    
    public static void LoadBattleScene(FightStartBay data)
    {
        LoadBattleScene(true, data);
    }
    
    public static void LoadBattleScene(FightStartMine data)
    {
        LoadBattleScene(true, data);
    }
    
    public static void LoadBattleScene(FightStartCommon data)
    {
        LoadBattleScene(true, data);
    }
    
    public static void LoadBattleScene(FightStartBossWorld data)
    {
        LoadBattleScene(true, data);
    }
    public static void LoadBattleScene(FightStartBossWorldHelp data)
    {
        LoadBattleScene(true, data);
    }
    public static void LoadBattleScene(FightStartBossGuild data)
    {
        LoadBattleScene(true, data);
    }
    
    public static void LoadBattleScene(FightStartMonster data)
    {
        LoadBattleScene(true, data);
    }
	
	
	/// <summary>
	/// A ladder record is first converted by Ladder2FightStart into a FightStartLadder.
	/// </summary>
	public static void LoadBattleScene(FightVo_Ladder data)
	{
		FightStartLadder fs = Ladder2FightStart(data);
		LoadBattleScene(true , fs);
	}
	
	public static void LoadBattleScene(FightStartMaid data)
	{
		LoadBattleScene(true , data);
	}
	
	public static void LoadBattleScene(FightStartGuild data)
	{
		LoadBattleScene(true , data);
	}
	public static void LoadBattleScene(FightStartDespair data , User_copyactivity_despair copy , int myFight)
	{
		LoadBattleScene(true , Copy2FightStart(data , copy , 0 , myFight));
	}
    
    public static void LoadBattleScene(FightStartTowerRune data)
    {
        LoadBattleScene(true, data);
    }
    
    public static void LoadBattleScene(FightStartKing data)
    {
        LoadBattleScene(true, data);
    }
    public static void LoadBattleScene(FightStartKingPvP data)
    {
        LoadBattleScene(true, data);
    }
    
    /// <summary>
    /// Calls removeEnemy on every still-valid spawned role and hides the scene-over wave tip before
    /// the next chained fight is built.
    /// </summary>
    private static void ReFightNextToClean()
	{
        for (int i = 0,iMax = listAllRole.Count; i < iMax; i++)
        {
			RoleBase role = listAllRole[i];
			if(role.valid)
				role.removeEnemy();
        }
        FightWaveTip.I.UnView(WaveTipType.SceneOver);
	}
	
	/// <summary>
	/// Moves to the next fight of a chain inside the loaded scene. It increments the last start
	/// object's fightId and registers it with FightTypeFights before Reset, so Reset keeps
	/// listRole. It then rebuilds enemies, swaps the old friend enemies in the team for the new
	/// ones and sends the game state back to INITIALIZE.
	/// </summary>
	public static void ReFightNext()
	{
		ReFightNextToClean();
		FightStartPve fs= FightStartType.fightStartTypeLast as FightStartPve;
		fs.fightId ++;
		FightTypeFights.OnLoadBattleScene(fs.fightId , fs.fightData.jData.listFights.Count);
		// The old friend-enemy list is captured before Reset replaces listFriendEnemy, so those
		// entries can still be removed from the kept team.
		List<FightRoleVo> lastFriendEnemy = listFriendEnemy;
		Reset();
		HandleBaseFight(fs);
		// Old friend enemies are removed by reference from the carried-over team before the new
		// wave's friend enemies are appended.
		listRole.RemoveAll(lastFriendEnemy.Contains);
		listRole.AddRange(listFriendEnemy);
        InGameManager.I.m_StateManager.Change(InGameManager.State.INITIALIZE);
    }
    
	public static void ReFight(User_copy copy , int ft)
	{
		FightStartCommon fs = Copy2FightStart(copy, 0);
		fs.ft = ft;
		ReFight(fs);
	}
    
	public static void ReFight(User_copyActivity copy , int myFight)
	{
		ReFight(Copy2FightStart(copy , 0 , myFight));
	}
    
	/// <summary>
	/// Retries a PVE fight. CloseBattleScene(true) keeps the fight bundles and skips the main-scene
	/// load, data.ReFight prepares the start object, and the reload runs as a coroutine on
	/// Singleton.
	/// </summary>
	public static void ReFight(FightStartPve data)
	{
		CloseBattleScene (true);
		data.ReFight();
        Singleton.Instance.StartCoroutine(Singleton.Instance.LoadBattleScene(data));
	}
	
	/// <summary>
	/// Fills an existing despair start object from the copy. The display name joins the base name
	/// and the layer, so name "Abyss" with layer 3 gives "Abyss3". The scene of the current fight
	/// wins over the copy's scene when it is set.
	/// </summary>
	public static FightStartCommon Copy2FightStart(FightStartDespair fs , User_copyactivity_despair copy_despair , int _fightId ,int myFight=0)
	{
		fs.id = copy_despair.baseData.id;
		fs.fightId = _fightId; 
		fs.name = copy_despair.baseData.name + copy_despair.baseData.layer;
		fs.isAct = true;
		fs.enemyFight = copy_despair.baseData.fightAdvice;
		fs.fightData = copy_despair.baseData.fData;
		fs.data = copy_despair;
		fs.pauseTitle = copy_despair.baseData.name;
		if( ! string.IsNullOrEmpty(fs.curFight.scene))
		{
			fs.scene = fs.curFight.scene;
		}
		else
		{
			fs.scene = copy_despair.baseData.scene;
		}
		return fs;
	}
	
	private static FightStartCommon Copy2FightStart(User_copy copy , int _fightId)
	{
		FightStartCommon fs = new FightStartCommon();
		fs.id = copy.baseData.id;
		fs.fightId = _fightId; 
		fs.name = copy.baseData.name;
		fs.nextPass = copy.baseData.nextPass;
		fs.listStarMission = copy.baseData.listStarMission;
		fs.SetLastPassMission(copy.starMissionStatus);
		fs.enemyFight = copy.baseData.fightAdvice;
		fs.fightData = copy.baseData.fData;
		fs.data = copy;
		fs.pauseTitle = copy.baseData.name;
		if( ! string.IsNullOrEmpty(fs.curFight.scene))
		{
			fs.scene = fs.curFight.scene;
		}
		else
		{
			fs.scene = copy.baseData.scene;
		}
		FightSoundManager.SetCopyDefalutBgm(fs,copy.baseData);
		return fs;
	}
	
	/// <summary>
	/// Builds the start object for an activity copy. Part 4 takes pets and ride from the PIG
	/// formation with star-mission-only goals, part 5 builds a FightStartTowerRune, and every other
	/// part uses a plain FightStartCommon. The shared fields are then filled the same way for all
	/// three.
	/// </summary>
	public static FightStartCommon Copy2FightStart(User_copyActivity copy , int _fightId , int myFight =0)
	{
		FightStartCommon fs ;
		// listStarMission set in this branch is overwritten by copy.baseData.listStarMission
		// further down.
		if(copy.baseData.part == 4)
		{
            fs = new FightStartCommon();
		    fs.listStarMission = FightMission.starMissionOnly;
		    fs.pets = DataPort.pet.GetUserPetsInPosition(FormationType.PIG);
            User_ride ride = DataPort.ride.GetEquipedUserRide(FormationType.PIG, -1);
		    fs.rid = ride == null ? 0 : ride.BaseRide.id;
		}
		else if(copy.baseData.part == 5)
		{
            fs = new FightStartTowerRune();
		}
		else
		{
			fs = new FightStartCommon();
		}
        fs.part = copy.baseData.part;
		fs.isAct = true;
		fs.id = copy.baseData.id;
		fs.fightId = _fightId;
		fs.myFight = myFight;
		fs.name = copy.baseData.name;
		fs.nextPass = copy.baseData.nextPass;
		fs.listStarMission = copy.baseData.listStarMission;
		fs.SetLastPassMission(copy.starMissionStatus);
		fs.enemyFight = copy.baseData.fightAdvice;
		fs.fightData = copy.baseData.fData;
		fs.data = copy;
		fs.pauseTitle = copy.baseData.name;
		if( ! string.IsNullOrEmpty(fs.curFight.scene))
		{
			fs.scene = fs.curFight.scene;
		}
		else
		{
			fs.scene = copy.baseData.scene;
		}
		return fs;
	}
	
	/// <summary>
	/// Own pets are passed as given, while enemy pets go through GetUserPetsForFight; the player's
	/// rank comes from the current ladder data.
	/// </summary>
	private static FightStartLadder Ladder2FightStart(FightVo_Ladder vo)
	{
		FightStartLadder fsl = new FightStartLadder()
		{
			mName = vo.name_my ,
			pets = vo.list_userPet_my ,
			myFight = vo.fight_my ,
			mRank = DataPort.ladder.userLadder.rank ,
			eName = vo.name_enemy ,
			enemy = DataPort.pet.GetUserPetsForFight(vo.list_userPet_enemy , false) ,
			rid = vo.rid ,
			enemyFight = vo.fight_enemy,
			
			awardsDrop = vo.awardsDrop,
			myBackup = vo.myBackup,
			enemyBackup = vo.enemyBackup
		};
		return fsl;
	}
	
	/// <summary>
	/// Turns a user pet into fight data. It picks the model name, stats and attack skills, adds
	/// equipped or demo skills with a cooldown scale, attaches the mount skill, gathers passives
	/// and applies start-HP and PVP HP rules before EndSetting.
	/// </summary>
	public static FightRoleVo Pet2FightRoleVo(User_pet pet , string roleType , bool firstMainRole)
    {
    	FightRoleVo vo;
		bool key = false;
	    vo = new FightRoleVo();
		vo.type = roleType ;
		key = pet.IsRole();
	    vo.controlRole = firstMainRole;
	    vo.mainRole = key;
		vo.nameInfo = pet.BasePet.name;
	    // A pet for which IsRole holds always uses model suffix _1; other pets use their growth
	    // phase, so urlSwf "Cat" at phase 3 becomes "Cat_3".
	    if (key)
	    {
			vo.name = pet.BasePet.urlSwf + "_1";
	    }
	    else
	    {
			vo.name = pet.BasePet.urlSwf + "_" + pet.BGrow.GetPhaseUI ;
	    }
		// In despair fights the main-role flag (and the key used below for the mount) follows
		// islead instead of IsRole.
		if(fightSType.isDespair)
		{
			if(pet.islead)
			{
				vo.mainRole = key = true ;
			}
			else 
			{
				vo.mainRole = key = false;
			}
		}
	    vo.assetBundle =  "fight/role";
		vo.ai = pet.BasePet.AI ;
		vo.userPet = pet;
		vo.career = pet.BasePet.career;
		vo.hitRecoverMax = vo.hitRecover = pet.BasePet.hitRecover ;
		DataPort.fightProperty.SetData(vo , roleType , fightSType.type);
		vo.SetPro(vo.userPet.FightProperty ,1f , 1f , 1f , 1f , true);
		vo.posId = 2 ;
	    foreach (var bs in pet.FightInfo.ListAtk)
	    {
			if(string.IsNullOrEmpty(bs.state))
				continue;
			User_skill us = new User_skill(-1 , 0 , bs.id , 0);
			vo.skills[bs.state] = new SkillData(us , 1f);
        }
        
        // Cooldown scale passed to SkillData: 0 for the controlled role outside PVP, 0.5 in PVP or
        // for non-player sides, otherwise 1. A controlled PVE hero therefore starts with scale 0,
        // while its teammates keep 1.
        float mainRoleScaleCdSkillCD = 1f;
        if (vo.controlRole && !fightSType.isPvp)
            mainRoleScaleCdSkillCD = 0f;
        else if (fightSType.isPvp || roleType != "Role")
            mainRoleScaleCdSkillCD = 0.5f;
		if(! fightSType.isDemo)
		{
			List<User_skill> listtmp = pet.FightInfo.EquipedSkills;
			foreach (var t in listtmp)
			{
				if(string.IsNullOrEmpty(t.BSkill.state))
					continue;
			    // Equipped skills whose equip value is not 5 are stored under their state. An
			    // equip value of 5 becomes the "Mount" skill, but only when the fight has a ride
			    // id above 0.
			    if(t.equip != 5)
                {
                    vo.skills[t.BSkill.state] = new SkillData(t, mainRoleScaleCdSkillCD);
                    if (t.BSkill.priority > 0)
                        vo.skills[t.BSkill.state].cdRestFirst = 0;
                }
			    else if(GameInfo.rideUIId > 0 )
				{
					vo.ride = pet.UserRide.BaseRide.id ;
					vo.skills["Mount"] = new SkillData(t , mainRoleScaleCdSkillCD);
			    }
			}
			// The player's main role takes the fight's ride instead, replacing any "Mount" set
			// just above.
			if(key && vo.type=="Role"  && GameInfo.rideUIId > 0)
			{
				vo.ride = GameInfo.rideUIId;
				User_ride ride = DataPort.ride.GetUserRideId(GameInfo.rideUIId) ;
				vo.skills["Mount"] = new SkillData(ride.UserSkill ,mainRoleScaleCdSkillCD);
			}
		}
		else
		{
			// Demo pets receive only base skills whose state is "Aoyi" or is listed in uiSkills,
			// so uiSkills must already be non-null here. The controlled role's demo skills get
			// cdMax 1.
			foreach (var bs in pet.BasePet.skills)
		    {
				if(string.IsNullOrEmpty(bs.state))
					continue;
				if(bs.state == "Aoyi" || uiSkills.Contains(bs.state))
                {
				    User_skill us = new User_skill( -1 , 0 , bs.id , 0);
				    vo.skills[bs.state] = new SkillData(us , 1f);
                    if (bs.priority > 0)
                        vo.skills[bs.state].cdRestFirst = 0;
                    if(vo.controlRole)
                        vo.skills[bs.state].cdMax = 1;
                }
		    }
			if(key && rideSkillState != RideSkillState.NoSkill &&  rideUIId  !=  0 )
			{
				vo.ride = rideUIId;
				Base_ride ride =  DBManager.I.DBH.SelectFirstDB<Base_ride>("base_ride", "id=" + rideUIId,string.Empty);
				Base_skill bceshi = DBManager.I.DBH.SelectFirstDB<Base_skill>("base_skill", "id="+ride.skillId,string.Empty);
				User_skill us2 = new User_skill(-1 , 0 , bceshi.id , 0);
				vo.skills["Mount"] = new SkillData(us2 ,1f);
                vo.skills["Mount"].cdMax = 1;
            }
		}
		List<User_skill> listPassive = new List<User_skill>();
		listPassive.AddRange(pet.PassiveSkills);
        // Pet-equipment passives are added only when the version opens that equipment inside the
        // pet.
        if (VersionInit.Instance.versionVo.equippetOpenType == VersionEnum.EquipPetOpenType.InPet)
            listPassive.AddRange(pet.FightInfo.ListEquipPetPassiveSkill);
		vo.skillsPassive = listPassive;
	    if (vo.controlRole)
	    {
		    vo.leader = true;
		    vo.startAi = true;
	    }
	    vo.eid = pet.pid;
		vo.speedX = pet.BasePet.mov;
	    vo.viewDis = pet.BasePet.viewDis;
	    vo.focusDis = pet.BasePet.focusDis;
		vo.canLockInCamera = CameraManager.RoleCanLockInCamera(roleType == "Role" , vo.controlRole);
		// When the start type asks for it, the fight begins with maxHp scaled by the pet's stored
		// ratio; for example 2000 × 0.5 = 1000 HP.
		if(GameInfo.fightSType.fightStartType.hpPStart)
		{
			vo.hp = vo.maxHp * pet.hpPStart;
		}
        
        // In King PVP, ladder, maid and guild fights under the Vip formula, a non-zero
        // RATIO_PVP_HP multiplies max HP and refills HP; for example 1000 × 1.5 = 1500.
        if (fightSType.isKingPvp || fightSType.isLadder || fightSType.isMaid || fightSType.isGuild)
        {
            var roleFormulaType = VersionInit.Instance.versionVo.roleFormulaType;
            if (roleFormulaType == VersionEnum.RoleFormulaType.Vip)
            {
                if (DataPort.gameConfig.GetFloatValue(GameConfigName.RATIO_PVP_HP, 0) != 0 )
                {
                    //PVP副本中血量加成为0时不计算
                    vo.maxHp = vo.maxHp * DataPort.gameConfig.GetFloatValue(GameConfigName.RATIO_PVP_HP, 0);
                    vo.hp = vo.maxHp;
                }
            }
        }
        
		vo.EndSetting();
		Debug.Log(vo.name+":Hp:"+vo.hp+":攻击力: "+ vo.property.attack+":魔防："+vo.property.mDef+":物防："+vo.property.pDef+"\n");
	    return vo;
    }
	
	/// <summary>
	/// Queues the extra assets a role needs: for the main role the mount model (per demo, tower or
	/// normal rules) and its Aoyi animation, then call-buff and effect assets for each skill.
	/// </summary>
	public static void CheckVoResources(FightRoleVo roleVo)
	{
		if(roleVo.mainRole )
		{// Mount
			if(!fightSType.isDemo)
			{
				if(!fightSType.isTower)
				{
					foreach (KeyValuePair<string, SkillData> pair in roleVo.skills)
					{
						if(pair.Key == "Mount"  )
						{
							Base_ride ride =  DBManager.I.DBH.SelectFirstDB<Base_ride>("base_ride", "id=" + roleVo.ride,string.Empty);
							AddRoleStartData("fight/role" , ride.urlSwf.ToLower() , false , ride.id , false);
							break;
						}
					}
				}
				else
				{
					// In towers the mount comes from rideUIId. Without a ride id the main role
					// loses its "Mount" skill, so no mount control appears.
					if(rideUIId != 0)
					{
						User_ride ride = DataPort.ride.GetUserRideId(rideUIId) ;
						AddRoleStartData("fight/role" , ride.BaseRide.urlSwf.ToLower() , false , ride.BaseRide.id , false);
					}
                    else
                    {
                        roleVo.skills.Remove("Mount");
                    }
				}

			}
			else
			{
				if(rideSkillState != RideSkillState.NoSkill  && rideUIId != 0 )
				{
				Base_ride ride =  DBManager.I.DBH.SelectFirstDB<Base_ride>("base_ride", "id=" + rideUIId,string.Empty);
					AddRoleStartData("fight/role" , ride.urlSwf.ToLower() , false , ride.id , false);
				}
			}

		//Aoyi
			string name = roleVo.name.Substring(0 , roleVo.name.LastIndexOf('_'));
			// The Aoyi animation name is the model name before its last underscore, so "Cat_1"
			// gives "Cat". The name needs an underscore, which Pet2FightRoleVo always adds.
			AddPreparation("fight/aoyianimation" , name);
		}
		// Every skill, main role or not, queues the assets of its call-type and effect buffs.
		foreach (var skill in roleVo.skills)
		{
            CheckCallBuff(skill.Value.us);
		}
	}

	
	/// <summary>
	/// Turns a scene thing into fight data. Only the "Transfer" key gets a bundle and asset; any
	/// other key leaves both names empty.
	/// </summary>
	public static FightRoleVo Fe2FightRoleVo(FightThing _fightThing)
	{
		string name = string.Empty;
		string assetBundle = string.Empty;
		FightRoleVo vo = new FightRoleVo();
		switch(_fightThing.key)
		{
			case "Transfer":
				assetBundle = "fight/ui";
				name = "Transfer";
				break;
		}
		vo.name = name;
		vo.assetBundle = assetBundle;
		vo.size = _fightThing.size;
		vo.posId = _fightThing.pos;
		vo.RP = new Vector3(_fightThing.x , 0 , 0);
		vo.EndSetting();
		return vo;
	}
	
	/// <summary>
	/// Turns a wave entry into fight data. It scales HP, attack and defences by mode, reads base
	/// stats from the enemy or pet table, copies the wave's placement and behaviour fields, adds
	/// skills with a cooldown scale and queues call-buff and tip assets.
	/// </summary>
	public static FightRoleVo Fe2FightRoleVo(FightEnemy _fightEnemy, string roleType , FightRoleType enemyType = FightRoleType.Role)
	{
		string name;
		string assetBundle;
		int career;
		float speedX , viewDis , focusDis;
		float hitRecover;
		float hitRecoverT;
		string urlPic;
		List<Base_skill> listAtks;
		List<Base_skill> skills;
		Property pro = null;
		FightRoleVo vo = new FightRoleVo();
		vo.type = roleType ;
		vo.roleType = enemyType.ToString();
		float hpR = _fightEnemy.hpR;
		float atk = _fightEnemy.atkR;
		float phyDef = _fightEnemy.defWR;
		float mDef = _fightEnemy.defMR;
		if(fightSType.isMonster)
		{
			hpR = FightTypeMonster.ProRatio(hpR , "hpR");
			atk = FightTypeMonster.ProRatio(atk , "atkR");
			phyDef = FightTypeMonster.ProRatio(phyDef , "defWR");
			mDef = FightTypeMonster.ProRatio(mDef , "defMR");
		}
		// Tower scaling starts again from the raw wave ratios, so if a start were both monster and
		// tower the tower result would replace the monster one; for example hpR 2 with difficulty
		// 1.5 gives 3.
		if(fightSType.isTower)
		{
			hpR = _fightEnemy.hpR * DataPort.tower.GetMonsterDiff();
			atk = _fightEnemy.atkR * DataPort.tower.GetMonsterDiff();
			phyDef = _fightEnemy.defWR * DataPort.tower.GetMonsterDiff();
			mDef = _fightEnemy.defMR * DataPort.tower.GetMonsterDiff();
		}
		if(_fightEnemy.isEnemy)
		{
		    // Enemy rows come from base_enemy and other entries from base_pet, but both branches
		    // load from "fight/role".
		    Base_enemy be = DBManager.I.DBH.SelectFirstDB<Base_enemy>("base_enemy", "id=" + _fightEnemy.eid, string.Empty);
		    career = be.carrer;
		    name = be.name;
		    if (career == 11)
		    {
		        assetBundle = "fight/role";
		    }
		    else
		    {
		        assetBundle = "fight/role";
		    }
		    speedX = be.mov;
		    viewDis = be.viewDis;
		    focusDis = be.focusDis;
			hitRecover = be.hitRecover;
			// This spawn's hit, miss and crit rates are written onto the looked-up row before the
			// Property is built from it.
			be.missRate = _fightEnemy.missRate;
			be.hitRate = _fightEnemy.hitRate;
			be.critRate = _fightEnemy.critRate;
			be.critDamageRate = _fightEnemy.critDamageRate;
			be.critReductionRate = _fightEnemy.critReductionRate;
			hitRecoverT = be.hitRecoverT;
		    urlPic = be.urlPic;
		    listAtks = be.listAtks;
		    skills = be.skills;
            if (!_fightEnemy.keepPro)
                pro = new Property(be, hpR, atk, phyDef, mDef);
		}
		else
		{
		    Base_pet bp = DBManager.I.DBH.SelectFirstDB<Base_pet>("base_pet", "id=" + _fightEnemy.eid, string.Empty);
		    career = bp.career;
		    name = bp.name;
		    assetBundle = "fight/role";
		    speedX = bp.mov;
		    viewDis = bp.viewDis;
		    focusDis = bp.focusDis;
		    hitRecover = bp.hitRecover;
		    urlPic = bp.urlPic;
		    listAtks = bp.listAtks;
		    skills = bp.skills;
		    if(!_fightEnemy.keepPro)
		    	pro = new Property(bp, hpR, atk, phyDef, mDef);
		}
        
        vo.eid = _fightEnemy.eid;
		vo.nameInfo=name;
        vo.name = _fightEnemy.urlSwf;
        vo.assetBundle = assetBundle;
		// These two model names always get Brave AI, whatever the wave data says.
		if(vo.name == "ZhangPeng" || vo.name == "Car_Camp")
			vo.ai = AIAtkType.Brave;
		else
			vo.ai = _fightEnemy.ai;
		vo.size = _fightEnemy.size;
		vo.aiIdle = _fightEnemy.aiIdle;
		vo.career = career;
		vo.posId = _fightEnemy.pos;
        vo.posOffsets = _fightEnemy.posOffsets;
		vo.IsBoss = _fightEnemy.boss;
		vo.hpTopBar = _fightEnemy.hpTopBar;
		if(vo.IsBoss)
		{
			vo.isZoomAppear = true;
		}
		// Each spawned copy draws its own mass deviation between the wave's lower and upper
		// limits, so copies of one entry can differ.
		vo.massDeviation = UnityEngine.Random.Range(_fightEnemy.massLowerlimit , _fightEnemy.massUpperLimit);
		vo.num = _fightEnemy.num;
		vo.delay = _fightEnemy.delay;
        vo.speedX = speedX;
        vo.viewDis = viewDis;
        vo.focusDis = focusDis;
		vo.hitRecover = vo.hitRecoverMax = hitRecover * _fightEnemy.recR;
		// keepPro enemies copy the main role's original properties scaled by the four ratios, so
		// mainRoleData must exist when they are built.
		if(_fightEnemy.keepPro)
		{
			vo.SetPro(mainRoleData.propertyOrg , hpR , atk , phyDef , mDef , true);
		}
		else
		{
			vo.SetPro(pro ,1f , 1f , 1f , 1f , true);
		}
		vo.hpNum = _fightEnemy.hpNum;
		// A reward applies only when the index is not -1 and lies inside listAwards. For example
		// awards 2 needs at least three entries; with two entries the enemy gets no reward.
		if(_fightEnemy.awards != -1 && listAwards != null && listAwards.Count > _fightEnemy.awards)
		{
			vo.awardsId = _fightEnemy.awards;
			vo.awards = listAwards[_fightEnemy.awards];
		}
		vo.change = _fightEnemy.change;
		if(_fightEnemy.changePro!= null)
		{
			vo.changePro = _fightEnemy.changePro.Clone(); 
		}
		vo.RP = _fightEnemy.RP;
		vo.isForwardInSrart = _fightEnemy.isForwardInSrart;
		vo.unUseSkills = _fightEnemy.unUseSkills;
		vo.buffChange = _fightEnemy.buffChange;
		vo.cameraLimit = _fightEnemy.cameraLimit;
		vo.limitBorder = _fightEnemy.limitBorder;
		vo.isInitBeforeWarning = _fightEnemy.isInitBeforeWarning;
		vo.cameraAnimator = _fightEnemy.cameraAnimator;
        vo.part = _fightEnemy.part;
        vo.partWave = _fightEnemy.partWave;
		vo.disForWild = _fightEnemy.disForWild;
		vo.dieDisappear = _fightEnemy.dieDisappear;
		foreach (Base_skill bs in listAtks)
		{
			if(string.IsNullOrEmpty(bs.state))
				continue;
			User_skill us = new User_skill( -1 , 0 , bs.id , 0);
			vo.skills[bs.state] =new SkillData(us , 1f);
		}
		
		// Non-attack skills use half the cooldown scale in PVP or for non-player sides;
		// player-side roles outside PVP keep 1.
		float mainRoleScaleCdSkillCD = 1f;
		if(fightSType.isPvp  || roleType != "Role")
		{
			mainRoleScaleCdSkillCD = 0.5f;
		}
		vo.skillsPassive = new List<User_skill>();
		foreach (Base_skill bs in skills)
		{
			if(string.IsNullOrEmpty(bs.state))
				continue;
			
			User_skill us = new User_skill( -1 , 0 , bs.id , 0);
			vo.skills[bs.state] = new SkillData(us , mainRoleScaleCdSkillCD);
            if (bs.priority > 0)
                vo.skills[bs.state].cdRestFirst = 0;
			
			// Passive skills stay in skills under their state and are also copied into
			// skillsPassive.
			if(bs.type == (int)SkillType.Passive)
			{
				vo.skillsPassive.Add(new User_skill( -1, 0, bs.id, 0));
			}
		}
		vo.canLockInCamera = CameraManager.RoleCanLockInCamera(false,false);
        if (vo.cameraAnimator)
        {
            resourcesOthers.Add("fight/appear_an");
        }

		vo.EndSetting();
        foreach (var skill in vo.skills)
        {
            CheckCallBuff(skill.Value.us);
        }

        // This one enemy id adds the attack-tip effect to the preparation list.
        if (vo.eid == 70040)
		{
			AddPreparation("fight/eff", "AtkTip");
		}
		return vo;
	}
	
	/// <summary>
	/// Converts a pet list into fight data and appends it to list, choosing which pet starts under
	/// control. Each pet also registers its model start data and its skill states with EffManagers.
	/// </summary>
	public static void AddRole(List<User_pet> pet, List<FightRoleVo> list, string roleType)
	{
		bool isHasMainRole = false;
		for (int i = 0, iMax=pet.Count; i < iMax; i++)
		{
			if(pet[i].IsRole())
			{
				isHasMainRole = true;
				break;
			}
		}
		for (int i = 0, iMax = pet.Count; i < iMax; i++)
		{
			bool firstMainRole = false;
			if (!fightSType.isChangePlay)
            {
				if (fightSType.isDespair)
				{
					if (pet[i].islead)
					{
						firstMainRole = true;
					}
				}
				else
				{
					// Outside change-play and despair, control goes to a pet for which IsRole
					// holds on the player side, or to pet 0 when none does, and
					// forceFirstControlRole overrides both. With three plain pets on the "Role"
					// side, pet 0 gets control.
					firstMainRole = roleType == "Role" && (pet[i].IsRole() || (!isHasMainRole && i == 0));
					if(pet[i].forceFirstControlRole)
						firstMainRole = true;
				}
			}
			else
			{
				firstMainRole = i == 0;
			}
			FightRoleVo rvo = Pet2FightRoleVo(pet[i] , roleType ,firstMainRole);
			rvo.isInitBeforeWarning = true;
			list.Add(rvo);
			AddRoleStartData(rvo.assetBundle , rvo.name , true ,rvo.eid ,true);
			EffManagers.SetAtkState(rvo.name ,new List<string>(rvo.skills.Keys));
		}
	}

    /// <summary>
    /// Scans a skill's buffs until the first one without base data. Call-type buffs (type 31) queue
    /// every model they can summon, and any eff or eff2 name is queued as an effect asset.
    /// </summary>
    public static void CheckCallBuff(User_skill s)
    {
        foreach (var usb in s.UserSkillBuffs)
        {
            Base_skill_buff bsb = usb.BaseSkillBuff;
            if (bsb == null)
                break;
            if (bsb.type == 31)
            {
                LitJson.JsonData jd = LitJson.JsonMapper.ToObject(bsb.data);

                var call = Battle.Buff.CallBuffData.GetResources(bsb.data);
                // GetResources returns a flat list of triples: bundle, asset, id. Six items
                // register two entries; with seven items the extra item is ignored because iMax /
                // 3 rounds down.
                for (int i = 0, iMax = call.Count; i < iMax / 3; i++)
                {
                    AddRoleStartData(call[i * 3], call[i * 3 + 1], false, int.Parse(call[i * 3 + 2]), false);
                }
            }
            if (!string.IsNullOrEmpty(bsb.eff))
            {
                AddPreparation("fight/eff", bsb.eff);
            }
            if (!string.IsNullOrEmpty(bsb.eff2))
            {
                AddPreparation("fight/eff", bsb.eff2);
            }
        }
    }
	
	/// <summary>
	/// listThing is replaced only when the FightData has things; otherwise Reset's empty list
	/// remains. Each thing's bundle is queued as well.
	/// </summary>
	private static void SetThing(FightData _data)
	{
		if(_data.listThing == null)
			return ;
		int i = 0 ;
		listThing = new List<FightRoleVo>();
		foreach (var ft in _data.listThing)
		{
			listThing.Add(Fe2FightRoleVo(ft));
			resourcesOthers.Add(listThing[i].assetBundle);
			i++;
		}
	}

	/// <summary>
	/// Preloads wave-tip effects named by the appear tips of every enemy in every wave, plus the
	/// scene-over, tower wave and Go effects when the fight type or chain needs them.
	/// </summary>
	public static void CheckTipRes(FightData data)
	{
		for(int j = 0, jMax = data.listWave.Count; j < jMax; j++)
		{
            for (int i = 0, iMax = data.listWave[j].listEnemy.Count; i < iMax; i++)
            {
                var e = data.listWave[j].listEnemy[i];
                if (e.appearTip != null)
                {
                    switch (e.appearTip.type)
                    {
                        case WaveTipType.Sneak:
                            AddPreparation("fight/ui", "fx_tou");
                            break;
                        case WaveTipType.Energy:
                            AddPreparation("fight/ui", "fx_energy");
                            break;
                        case WaveTipType.Next:
                        case WaveTipType.Layer:
                            AddPreparation("fight/ui", "fx_boshu");
                            break;
                    }
                }
            }
		}
		if(fightSType.isMoreFight)
	    {
	        AddPreparation("fight/ui" , "SceneOver");
	    }
		if(fightSType.isTower)
		{
			AddPreparation("fight/ui", "fx_boshu");
		}
	    if(isHaveNextFight)
	    {
            AddPreparation("fight/ui" , "Go");
	    }
	}
	
	/// <summary>
	/// Expands every wave of every fight in the chain when a next fight exists, otherwise only the
	/// current fight's waves.
	/// </summary>
	public static List<FightRoleVo> FightTotWaveEmneyList(FightStartPve _data)
	{
		List<FightRoleVo> listRole = new List<FightRoleVo>();
		Action<FightData> act = (f)=>{
			foreach (var wave in f.listWave)
			{
				listRole.AddRange(FightwaveList(wave));
			}
			
		};
		if(isHaveNextFight)
		{
			foreach (var data in _data.fightData.jData.listFights)
			{
				act(data);
			}
		}
		else
		{
			act( _data.curFight);
		}
		return listRole;
	}

	/// <summary>
	/// Expands each wave entry into num separate fight data objects and lets AppearManager decide
	/// whether each one appears with a warning.
	/// </summary>
	public static List<FightRoleVo> FightwaveList(FightWave _list)
	{
		List<FightRoleVo> listRole = new List<FightRoleVo>();

		foreach (var item in _list.listEnemy)
		{
			int num = item.num;
		    bool waveAppearFirstGroup = _list.isFirst;
			int i = 0;
			while (num > 0)
			{
				AppearVo appearWarningVo = new AppearVo();
				appearWarningVo.isFirst = waveAppearFirstGroup;
				FightRoleVo vo = Fe2FightRoleVo(item, "enemy");
				// i counts copies within one entry, while numEnemy is the whole wave's count, so
				// the third copy of an entry passes 2.
				vo.isAppear = AppearManager.IsAppear(vo, appearWarningVo, i, _list.numEnemy);
				listRole.Add(vo);
				num--;
				i++;
			}
		}
		return listRole;
	}
	/// <summary>
	/// Traps are expanded by num like enemies but are typed as Trap on the enemy side.
	/// </summary>
	public static List<FightRoleVo> FightTrapList(FightTrap _list)
	{
		List<FightRoleVo> listRole = new List<FightRoleVo>();
		foreach (var item in _list.listEnemy)
		{
			for (int i = item.num; i > 0 ; i--)
			{
				listRole.Add(Fe2FightRoleVo(item, "enemy", FightRoleType.Trap));
			}
		}
		return listRole;
	}
	
	
	public static List<FightRoleVo> FightwaveListFriendEnemy(FightWave _list)
	{
		List<FightRoleVo> listRole = new List<FightRoleVo>();
		FightRoleVo vo;
		foreach (var item in _list.listFriendEnemy)
		{
			for (int i = item.num; i > 0 ; i--)
			{
			    vo = Fe2FightRoleVo(item, "Role");



                listRole.Add(vo);
			}
		}
		return listRole;
	}

	/// <summary>
	/// One help-change slot: the position where it appears, the role it replaces or follows (null
	/// for a new slot) and the change data.
	/// </summary>
	public struct HelpRole
	{
		public Vector3 pos;
		public RoleBase r;
		public FightChange c;
	}

	/// <summary>
	/// Shared across calls and not cleared by ChangeLowstRole, so each call appends to the results
	/// of earlier calls.
	/// </summary>
	public static List<HelpRole> helpList = new List<HelpRole>();
	/// <summary>
	/// Builds a help slot for each change. A targeted change replaces the weakest own role when
	/// three or more are on stage, or gets a new appear position; an untargeted change uses the
	/// main player.
	/// </summary>
	public static List<HelpRole> ChangeLowstRole(List<FightChange> _listMyChange)
	{
		// The name reads inversely: the value is true when the self side already has three or more
		// roles.
		bool noFull = SelfSideStageObjects.RoleList.Count >= 3 ? true : false;
		RoleBase role = null;
		// h is a struct that is reused across iterations. In the branch without a role, r is
		// cleared.
		HelpRole h = new HelpRole();
		for (int i = 0; i < _listMyChange.Count; i++)
		{
			if (_listMyChange[i].IsTraget)
			{
				var list = SelfSideStageObjects.RoleList;
				if (noFull)
				{
					
					// The sort reorders SelfSideStageObjects.RoleList in place, ascending by the
					// pets' fight power, so other readers of that list see the new order.
					list.Sort((RoleBase cx, RoleBase cy) =>
					{
							return cx.Data.userPet.FightPower.CompareTo(cy.Data.userPet.FightPower);
					});
                    // When the weakest role has eid 1001 or 3000 the next-weakest is replaced
                    // instead; list[1] exists because this branch needs at least three roles.
                    if (list[0].Data.eid == 1001 || list[0].Data.eid == 3000)
                        role = list[1];
                    else
                        role = list[0];
                    h.pos = role.m_transform.position;
                    h.c = _listMyChange[i];
                    h.r = role;
				}
				else
				{
					// The appear position comes from FightChangeManage.listMyChange at the same
					// index, so the passed list has to line up with it.
					FightRoleVo rv = FightChangeManage.Change2FightRoleVo(new FightRoleVo(), FightChangeManage.listMyChange[i]);
					AppearVo aw = new AppearVo();
				    h.pos = AppearManager.AppearPos(rv, aw, SelfSideStageObjects.RoleList.Count);
					h.r = null;
					h.c = _listMyChange[i];
				}
				helpList.Add(h);
			}
			else
			{
				// Untargeted changes appear at the main player's position and record the main
				// player as their role.
				h.pos = FightEntrance.MainPlayer.m_transform.position;
				h.r = FightEntrance.MainPlayer;
				h.c = _listMyChange[i];
				helpList.Add(h);
			}
		}
		return helpList;
	}
	public static List<FightRoleVo> FightwaveListSelfBuilding(FightWave _list)
	{
		List<FightRoleVo> listRole = new List<FightRoleVo>();
		foreach (var item in _list.listSelfBuildings)
		{
			for (int i = item.num; i > 0 ; i--)
			{
				listRole.Add(Fe2FightRoleVo(item, "Role"));
			}
		}
		return listRole;
	}
	
	/// <summary>
	/// Scales a role's stats by the fight-power gap between the sides, in PVP or in PVE where the
	/// player is weaker. Non-activity copies with part 4 or lower are left unchanged.
	/// </summary>
	public static void SetRoleDataBeforeFight(FightRoleVo vo)
	{
		if(fightSType.isCopy)
		{
			FightStartCommon data = fightSType.fightStartCommon;
			if(! data.isAct)
			{
				User_copy uc = data.data as User_copy;
				if(uc.baseData.part <= 4)
				{
					return ;
				}
			}
		}
		// The ratio runs from the role's own side, so in PVE with 1000 against 2000 the player's
		// roles and the enemies get different multipliers.
		if(fightSType.isPvp || (fightSType.isPve && mineFight < enemyFight))
		{
            float fight1, fight2;
			if(vo.type=="Role")
			{
                fight1 = mineFight;
                fight2 = enemyFight;
			}
			else
			{
				fight1 = enemyFight;
				fight2 = mineFight;
			}
			float r = RatioFightForAtk(fight1 , fight2);
			vo.property.hp = vo.propertyOrg.hp * r;
			vo.property.attack = vo.propertyOrg.attack * r;
			vo.property.mDef = vo.propertyOrg.mDef * r;
			vo.property.pDef = vo.propertyOrg.pDef * r;
        }
	}

	/// <summary>
	/// Computes a / (1 + 10^(((defF − atkF) / defF) / b)) with a and b read from config. Equal
	/// fights give a / 2. With a = 2 and b = 0.5, 1000 against 2000 gives 2 / (1 + 10^1) ≈ 0.18.
	/// </summary>
	private static float RatioFightForAtk(float atkF , float defF)
	{
		float a = DataPort.gameConfig.GetFloatValue(GameConfigName.RATIO2_ATK_FIGHT, 0);
		float b = DataPort.gameConfig.GetFloatValue(GameConfigName.RATIO_ATK_FIGHT, 0);
		return a/(1+ Mathf.Pow(COIN_DELAY ,((defF - atkF)/ defF) /b ));
	}

	
	public static void Pause(bool pause , PauseType type = PauseType.Handle)
	{
		FightPause.Pause(pause, type);
	}
	
	/// <summary>
	/// Builds a mount fight object on the rider's side from the ride's model name, with the given
	/// skill as its "Skill1".
	/// </summary>
	public static FightRoleVo AddRide(FightRoleVo vo , int rid, SkillData s)
	{
		FightRoleVo uadtaver = new FightRoleVo();
		Base_ride bride =  DataPort.ride.SelectFirstBase(rid);
		uadtaver.type = vo.type ;
		uadtaver.name =  bride.urlSwf;
        uadtaver.spineSkin = bride.urlSwf;
		uadtaver.assetBundle = "fight/role";
		uadtaver.skills["Skill1"] = s ;
		return uadtaver ;
	}

	/// <summary>
	/// Damage is an alias of Ordinary with the same value, so both are treated as plain damage.
	/// </summary>
	public enum HurtType
	{
		Ordinary, 
		Crit,   
		Miss ,
		AddHp,//add hp
		RealInvincible,//$
		Immune,//#
		Damage = Ordinary,
}
	/// <summary>
	/// Sets the text and style index for special hits: miss uses index 1, healing 2, and both
	/// invincible kinds share index 3 with "$" or "#". Ordinary and crit keep the text and index
	/// they already have.
	/// </summary>
	public static void ShowHurtNum(HurtNumberVo vo)
	{
		switch (vo.hitType)
		{
			case HurtType.Miss:
				vo.hurt = "闪避";
				vo.index = 1;
				break;
			case HurtType.AddHp:
				vo.index = 2;
				break;
			case HurtType.RealInvincible:
				vo.index = 3;
				vo.hurt = "$";
				break;
			case HurtType.Immune:
				vo.index = 3;
				vo.hurt = "#";
				break;
		}
		
		GetHurtNumber().SetActivePosition(vo);
	}
	
	/// <summary>
	/// Pools hurt numbers. With isactive true it reuses the first inactive instance; otherwise, or
	/// when none is free, it instantiates a new one on the UI layer, preloads it when isactive is
	/// false and adds it to the pool.
	/// </summary>
	public static HurtNumber GetHurtNumber(bool isactive=true)
	{	
		if(HurtList.Count > 0 && isactive)
        {	
            foreach (var v in HurtList)
            {
				if(v.isInactive)
				{
					return v;
				}
            }
        } 
		
		GameObject go = UnityEngine.Object.Instantiate(LoadManager.GetBundleAsset<GameObject>("fight/ui","hurtnumber"));
        if (LayerM.LayerManager.valid)
            LayerM.LayerManager.I.SetLayer(go, LayerData.UI);
		HurtNumber vb = go.GetComponent<HurtNumber>();
		if(!isactive)
		{
			vb.PreLoading();
		}
        HurtList.Add(vb);
		return vb;
	}

    public static List<BloodTrack> _listBloodTrack = new List<BloodTrack>();
    public static List<BloodTrack> _listBloodTrackRole = new List<BloodTrack>();
	/// <summary>
	/// Returns a free blood bar from the enemy or role pool, enabling it, and returns null when
	/// none is free, because this method never creates bars.
	/// </summary>
	public static BloodTrack GetBloodTrack(bool enemy=true)
	{	
        List<BloodTrack> listTrack;
        if (enemy)
        {
            listTrack = _listBloodTrack;
        }
        else
        {
            listTrack = _listBloodTrackRole;
        }
		if(listTrack.Count <= 0)
			return null;
        // Destroyed entries compare equal to null in Unity and are removed as the scan goes; i
        // steps back to stay on the shifted element.
        for (int i = 0; i < listTrack.Count; i++)
        {
            var v = listTrack[i];
            if (v == null)
            {
                listTrack.RemoveAt(i);
                i--;
                continue;
            }
			if(v._base == null)
			{
				v.enabled = true;
				return v;
			}
        }
		return null;
	}
	
	/// <summary>
	/// Only enemy blood bars are rescaled here.
	/// </summary>
	public static void SetAllBloodlocalScale(int _s)
	{
		foreach (var v in _listBloodTrack)
		{
			if(v)
				v.SetlocalScale(_s);
		}
	}

    public static bool IsFariy = false;
    public static bool IsOut = false;
    public static int MaxRZ = -10;
    public static int MaxEZ = 20;
    public static float emenyZ = 18f;
    public static bool IsText = false;
    public static List<FightRoleWave> CurrentWaveList = new List<FightRoleWave>();
    public static int currentWaveId = 0;

	/// <summary>
	/// An attack state contains "Attack" but is not one of the five excluded states, so "Attack1"
	/// is true while "Attack_Shoot" and "AttackCounter" are false.
	/// </summary>
	public static bool IsAttack(string state)
	{
        if (state.Contains("Attack") && state != "Attack_Shoot" && state != "Attack_Shoot1"
            && state != "AttackCounter" && state != "Attack_Reserve1"
            && state != "Attack_Reserve2")
			return true;
		return false;
	}

	/// <summary>
	/// "Skill1" counts as a skill, while "Skill20" and "Skill30" do not, because IsAtkInSkill
	/// treats them as attacks.
	/// </summary>
	public static bool IsSkill(string state)
	{
		if(state.Contains("Skill") &&  !state.Equals("Skill20") &&  !state.Equals("Skill30"))
			return true;
		return false;
	}
	
	public static bool IsAtkInSkill(string state)
	{
		if(state.Equals("Skill20") ||  state.Equals("Skill30") || state.Equals("AttackCounter"))
			return true;
		return false;
	}

	/// <summary>
	/// Scales by ratio and then by (1 / ratio) through two powers that cancel for lv other than 1.
	/// For example baseData 0.2, ratio 0.5 and lv 3 give 0.1 × (√2)² = 0.2.
	/// </summary>
	public static float SkillProbility(float baseData, int lv)
	{
		float ratio = DataPort.gameConfig.GetFloatValue(GameConfigName.RATIO_USER_SKILL_BUFF_START, 0);
		baseData = baseData * ratio;
		baseData = baseData * Mathf.Pow(Mathf.Pow(1 / ratio, 1f / (lv - 1)), lv - 1);
		return baseData;
	}
	
	/// <summary>
	/// Level is turned into a rounded percentage of 210, so lv 21 gives 10. The result is baseData
	/// / a × (1 − 10 × b), truncated; with a = 1 and b = 0.01, a base of 100 gives 90.
	/// </summary>
	public static int CDFormula(int baseData , int lv)
	{
		float a = DataPort.gameConfig.GetFloatValue(GameConfigName.RATIO_SKILL_CD, 0);
		float b = DataPort.gameConfig.GetFloatValue(GameConfigName.RATIO_SKILL_CD, 1);
		return (int)(baseData /a * (1 - Mathf.RoundToInt(lv / 210f * 100) * b));
	}
	
	/// <summary>
	/// Restores the wave and depth defaults, destroys pooled hurt numbers and enemy blood bars,
	/// empties both bar pools and the hurt list, and clears the Aoyi tip flag.
	/// </summary>
	public static void GameEndData()
	{
		GameInfo.CurrentWaveList.Clear();
		GameInfo.currentWaveId = 0;
		IsFristBoss = false;
		GameInfo.MaxRZ = -10;
		GameInfo.MaxEZ = 20;
		GameInfo.emenyZ = 18;
		IsFariy = false;
        foreach (var h in HurtList)
        {
            UnityEngine.Object.Destroy(h.gameObject);
        }
		if (_listBloodTrack.Count > 0)
		{
			foreach (var track in _listBloodTrack)
			{
                if (track == null)
                    continue;
                if(track.gameObject)
					UnityEngine.Object.Destroy(track.gameObject);
			}
		}
		_listBloodTrack.Clear();
		_listBloodTrackRole.Clear();
		HurtList.Clear();
		GameInfo.IsAOYiTip = false;
	}
	
}
