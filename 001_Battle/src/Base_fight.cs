/*
 * Turns the JSON text of a Base_fight row into an object tree for a battle: FightsData holds one
 * FightData per stage, each FightData holds waves, traps, things, changes and sneak groups, and
 * every enemy entry becomes a FightEnemy. Parsing runs on the first read of jData and the result
 * is cached on the row. Building a FightEnemy queries DBManager tables for urlSwf and AI keys, and
 * FightData reads VersionInit, so both must be ready before jData is first read. Any key missing
 * from the JSON leaves its field at the initializer value.
 */
using GM;
using UnityEngine;
using LitJson;
using SimpleSQL;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;

[System.Serializable]
public class Base_fight  {

	[PrimaryKey]
	public int id { get; set; }
	/// <summary>
	/// JSON text read by jData; edits made after jData has been read are not seen.
	/// </summary>
	public string data { get; set; }

	private FightsData _jData;
	/// <summary>
	/// With a top-level "fights" key each element becomes a stage; otherwise the whole object is
	/// parsed as the single stage, and in that path listFightsJons stays empty and OnInitBaseFight
	/// is not called.
	/// </summary>
	public FightsData jData {
		get {
			if (_jData == null) {
				JsonData d = JsonMapper.ToObject(this.data);
				if (((IDictionary)d).Contains("fights")) {
					_jData = new FightsData(d);
				} else {
					//旧结构
					_jData = new FightsData();
					_jData.listFights.Add(new FightData(d));
				}
			}
			return _jData;
		}
	}

}

/// <summary>
/// When built from a "fights" array, listFights and listFightsJons hold the same stages at the same
/// indexes; the empty constructor leaves both for the caller to fill.
/// </summary>
public class FightsData
{
	public List<FightData> listFights = new List<FightData>();//关卡数据
	public List<JsonData> listFightsJons = new List<JsonData>();//关卡json数据
	public FightsData(){}

	public FightsData(JsonData d)
	{
		// d["fights"] must be a JSON array. Each stage is added before OnInitBaseFight runs, so
		// listFights[i] there is the stage just parsed, passed with its index and the total, e.g.
		// indexes 0 to 2 with count 3.
		int count = d["fights"].Count;
		for (int i = 0; i < count; i++) 
		{
			listFights.Add(new FightData(d["fights"][i]));
			listFightsJons.Add(d["fights"][i]);
			FightTypeFights.OnInitBaseFight(listFights[i],i,count);
		}
	}
}

//场景出现效果
public class SceneAppearVo
{
	public string sceneAppear;
	public string cameraAnimator;
	public Vector3 pos;
	/// <summary>
	/// Each key is optional: missing strings stay null and pos stays zero. pos is comma-separated
	/// and parsed with the invariant culture, so "1.5,2" gives (1.5, 2, 0) and parts past the third
	/// are ignored.
	/// </summary>
	public SceneAppearVo(JsonData d)
	{
		if(((IDictionary)d).Contains("sceneAppear"))
		{
			sceneAppear = (string)d["sceneAppear"];
		}
		if(((IDictionary)d).Contains("cameraAnimator"))
		{
			cameraAnimator = (string)d["cameraAnimator"];
		}
		if(((IDictionary)d).Contains("pos")){
			string[] posstrs = (d["pos"]+"").ToArray(',',true,true);
			pos = new Vector3(float.Parse(posstrs[0], CultureInfo.InvariantCulture),(posstrs.Length > 1 ? float.Parse(posstrs[1], CultureInfo.InvariantCulture) : 0),(posstrs.Length > 2 ? float.Parse(posstrs[2], CultureInfo.InvariantCulture) : 0));
		}
	}
}
public class FightData  {

	public string scene;
	public float enemyFightRatio;
	public int enemyFight;
	public bool changePlay;
	public bool siege;
	public List<string> resources;
	public SceneAppearVo sceneAppearVo;
	public List<FightWave> listWave;
	public List<FightTrap> listTrap;
	public List<FightThing> listThing;
	public List<FightChange> listChange;
	public bool isWildBoar;
	public bool isTowerRune;
	public bool IsShield;
	public List<FightSneak> listSneak;
	public JsonData special;
	public RoleAppearPos rolePos = RoleAppearPos.Middle;
	public bool startZoom = true;
	public bool isCameraLockEnemy = true;
	public int time = 120;
	/// <summary>
	/// Raw JSON of each wave and thing, kept in the same order as listWave and listThing.
	/// </summary>
	public List<JsonData> ListWaveJson = new List<JsonData>();
	public List<JsonData> ListThingJson = new List<JsonData>();

	public FightData(JsonData d)
	{
		this.listWave = new List<FightWave>();
		this.listTrap = new List<FightTrap>();
		// The default of 150 for zh_TW or SERVER_KW is set before the "time" key is read, so an
		// explicit time in the JSON still wins.
		if(VersionInit.Instance.versionVo.languageType == VersionEnum.LanguageType.zh_TW || VersionInit.Instance.versionVo.serverType == VersionEnum.ServerType.SERVER_KW)
		{
			time = 150;
		}
		// IsShield is set only when "Shield" is present and above zero; 0 or a negative value
		// leaves it false.
		if(((IDictionary)d).Contains("Shield") && (int)d["Shield"] > 0)
		{
			IsShield = true;
		}
		if(((IDictionary)d).Contains("scene"))
		{
			this.scene = (string)d["scene"];
		}
		if(((IDictionary)d).Contains("time"))
		{
			this.time = (int)d["time"];
		}
		if(((IDictionary)d).Contains("enemyFight"))
		{
			this.enemyFight = (int)d["enemyFight"];
		}
		if(((IDictionary)d).Contains("enemyFightRatio"))
		{
			this.enemyFightRatio = float.Parse(d["enemyFightRatio"].ToString());
		}
		if(((IDictionary)d).Contains("rolePos"))
		{
			// -1 gives Left and 1 gives Middle; any other number keeps the Middle default.
			int rolePosIndex = (int)d["rolePos"];
			switch(rolePosIndex){
			case -1:
				this.rolePos = RoleAppearPos.Left;
				break;
			case 1:
				this.rolePos = RoleAppearPos.Middle;
				break;
			}
		}
		// These flags are integers in the JSON: only 1 means true, and any other number sets
		// false.
		if(((IDictionary)d).Contains("changePlay"))
		{
			this.changePlay = ((int)d["changePlay"] == 1) ? true : false;
		}
		if(((IDictionary)d).Contains("siege"))
		{
			this.siege = ((int)d["siege"] == 1) ? true : false;
		}
		if(((IDictionary)d).Contains("startZoom"))
		{
			this.startZoom = ((int)d["startZoom"] == 1) ? true : false;
		}
        if (((IDictionary)d).Contains("resources"))
        {
            this.resources = new List<string>();
            for (int i = 0,max = d["resources"].Count; i < max; i++)
            {
                this.resources.Add(d["resources"][i].ToString());
            }
        }
		if(((IDictionary)d).Contains("sceneAppearVo"))
		{
			sceneAppearVo = new SceneAppearVo(d["sceneAppearVo"]);
		}
		// The "wave" key is read without a Contains check, so it must be present; if it is not an
		// array no waves are added. Only the first wave is built with isFirst true.
		if(d["wave"].IsArray)
		{
			for(int i = 0,max = d["wave"].Count;i<max;i++)
			{
				this.listWave.Add(new FightWave(d["wave"][i],i == 0));
				this.ListWaveJson.Add(d["wave"][i]);
			}
		}
		// The whole "trap" array becomes one FightTrap, so listTrap holds zero or one entry.
		if(((IDictionary)d).Contains("trap"))
		{
			this.listTrap.Add(new FightTrap(d["trap"]));
		}
		// listChange and listThing stay null when their keys are missing, while listWave and
		// listTrap are always created.
		if (((IDictionary)d).Contains("change"))
		{
			this.listChange = new List<FightChange>();
			for(int i = 0,max = d["change"].Count;i<max;i++)
			{
				this.listChange.Add(new FightChange(d["change"][i]));
			}
		}
		if (((IDictionary)d).Contains("thing"))
		{
			this.listThing = new List<FightThing>();
			for(int i = 0,max = d["thing"].Count;i<max;i++)
			{
				this.listThing.Add(new FightThing(d["thing"][i]));
                this.ListThingJson.Add(d["thing"][i]);
            }
		}
		if(((IDictionary)d).Contains("special")){
			special = d["special"];
		}
        // A sneak array marks the stage as isTowerRune. It has to be read before isTowerDefense is
        // first used below, because that property rejects stages with listSneak set and caches its
        // first answer.
        if (((IDictionary)d).Contains("sneak")&&d["sneak"].IsArray)
        {
            this.listSneak = new List<FightSneak>();
            this.isTowerRune = true;
            for (int i = 0, max = d["sneak"].Count; i < max; i++)
            {
                this.listSneak.Add(new FightSneak(d["sneak"][i]));
            }
        }
        // Tower defense stages turn camera lock off by default; the "isCameraLockEnemy" key read
        // next still overrides it.
        if(this.isTowerDefense)
        {
            this.isCameraLockEnemy = false;
        }
        if (((IDictionary)d).Contains("isCameraLockEnemy"))
        {
            this.isCameraLockEnemy = ((int)d["isCameraLockEnemy"] == 1) ? true : false;
        }
        if (((IDictionary)d).Contains("isWildBoar"))
        {
            this.isWildBoar = ((int)d["isWildBoar"] == 1) ? true : false;
        }
        // Runs last because it needs the waves, the sneak list and isTowerDefense in their final
        // state.
        this.CheckAppearTip();
	}

    /// <summary>
    /// 防线塔防
    /// 兼容默认值 -1.
    /// </summary>
    private int _isTowerDefense = -1;
    /// <summary>
    /// _isTowerDefense caches three states: -1 not computed, 0 false, 1 true. It becomes 1 when
    /// some wave has at least one self building and listSneak is null; e.g. a stage whose second
    /// wave lists a selfbuilding and that has no sneak array yields true. It is computed once, so
    /// later changes to the lists are not seen.
    /// </summary>
    public bool isTowerDefense
    {
        get
        {
            if (this._isTowerDefense == -1)
            {
                this._isTowerDefense = 0;
                for (int i = 0, max = this.listWave.Count; i < max; i++)
                {
                    if (this._isTowerDefense == 0 && this.listWave[i].listSelfBuildings.Count > 0 && this.listSneak == null)
                    {
                        this._isTowerDefense = 1;
                        break;
                    }
                }
            }
            return (this._isTowerDefense == 0) ? false : true;
        }
    }

    /// <summary>
    /// 出现提示检查
    /// </summary>
    private void CheckAppearTip()
    {
        // Tips are set only in tower defense stages. In each wave the first enemy always gets the
        // Next tip, replacing any boss or JSON tip; later enemies at pos 1 that have no tip yet
        // get the Sneak tip.
        if (!this.isTowerDefense) { return; }
        for (int i = 0, max = this.listWave.Count; i < max; i++)
        {
            for (int j = 0, max2 = this.listWave[i].listEnemy.Count; j < max2; j++)
            {
                FightEnemy fightEnemy = this.listWave[i].listEnemy[j];
                if (j == 0)
                {
                    fightEnemy.appearTip = FightWaveTip.Json2Vo(WaveTipType.Next);
                }
                else if (this.isTowerDefense && fightEnemy.pos == 1 && fightEnemy.appearTip == null)
                {
                    fightEnemy.appearTip = FightWaveTip.Json2Vo(WaveTipType.Sneak);
                }
            }
        }
    }

    public bool haveBoss
    {
        get
        {
            return this.bossId > 0;
        }
    }

    /// <summary>
    /// Returns the bossId of the first wave that has one, in wave order, or 0 when no wave has a
    /// boss; haveBoss builds on it.
    /// </summary>
    public int bossId
    {
        get
        {
            foreach (var item in this.listWave)
            {
                if (item.bossId != 0) { return item.bossId; }
            }
            return 0;
        }
    }
}

	
/// <summary>
/// One wave; the enemies parsed from "enemys" drive numEnemy, parts and the boss lookup.
/// </summary>
public class FightWave
{

	public bool isFirst;
	public string bgm;
	public List<FightEnemy> listEnemy = new List<FightEnemy>();
	public List<JsonData> listEnemyJson = new List<JsonData>();
	public List<FightEnemy> listFriendEnemy = new List<FightEnemy>();
	public List<FightEnemy> listSelfBuildings = new List<FightEnemy>();
	public List<float> parts = new List<float>();
	/// <summary>
	/// -1 means bossId has not been looked up yet; 0 means the wave has no boss.
	/// </summary>
	private int _bossId = -1;

	public FightWave(JsonData d,bool _isFirst)
	{
		isFirst = _isFirst;
		// bgm from waveInfo is read first, so a top-level "bgm" key overrides it when both exist.
		if(((IDictionary)d).Contains("waveInfo") && ((IDictionary)d["waveInfo"]).Contains("bgm")){
			bgm = (d["waveInfo"]["bgm"]).ToString();
		}
		if(((IDictionary)d).Contains("bgm")){
			bgm = (d["bgm"]).ToString();
		}
        FightEnemy _fightEnemy;
		// The "enemys" array is required. Each enemy gets its index as partWave, numEnemy adds its
		// num, and each distinct delay value is recorded once in parts.
		for(int i = 0;i<d["enemys"].Count;i++)
		{
            _fightEnemy = new FightEnemy(d["enemys"][i],i);
			listEnemy.Add(_fightEnemy);
			listEnemyJson.Add(d["enemys"][i]);
			numEnemy += listEnemy[i].num;
            if (!parts.Contains(_fightEnemy.delay))
            {
                parts.Add(_fightEnemy.delay);
            }
		}
        // After sorting, part is the rank of an enemy's delay among the distinct delays: delays 0,
        // 5, 0, 10 give parts [0, 5, 10] and part values 0, 1, 0, 2.
        parts.Sort();
        for (int i = 0; i < listEnemy.Count; i++)
        {
            listEnemy[i].part = parts.IndexOf(listEnemy[i].delay);
            // In a first wave without a boss every enemy gets isInitBeforeWarning; this only sets
            // true and never clears a JSON value. haveBoss here caches bossId from the finished
            // listEnemy.
            if(_isFirst&&!haveBoss)
            {
                listEnemy[i].isInitBeforeWarning = true;
            }
        }
		// Friend enemies and self buildings are optional, get partWave 0, and are not counted in
		// numEnemy, parts or the boss lookup.
		if(d.Keys.Contains("friendenemys"))
		{
			for(int i = 0;i<d["friendenemys"].Count;i++)
			{
				listFriendEnemy.Add(new FightEnemy(d["friendenemys"][i]));
			}
		}
        if(d.Keys.Contains("selfbuildings"))
        {
            for (int i = 0; i < d["selfbuildings"].Count; i++)
            {
                listSelfBuildings.Add(new FightEnemy(d["selfbuildings"][i]));
            }
        }
        // A boss wave with no bgm from either key falls back to "BgmBoss0".
        if(this.haveBoss && this.bgm == null)
        {
            this.bgm = "BgmBoss0";
        }
	}



	public bool haveBoss
	{
		get
		{
			return bossId > 0;
		}
	}

	/// <summary>
	/// Takes the eid of the first enemy flagged boss and caches it; a boss with eid 0 caches 0,
	/// which haveBoss reads as no boss.
	/// </summary>
	public int bossId
	{
		get
		{
			if(_bossId != -1)
			{
				return _bossId;
			}
			for(int i = 0;i < listEnemy.Count;i++)
			{
				if(listEnemy[i].boss)
				{
					_bossId = listEnemy[i].eid;
					return _bossId;
				}
			}
			_bossId = 0;
			return _bossId;
		}
	}

	/// <summary>
	/// Sum of num over listEnemy, e.g. one entry with num 3 and one with no num key give 4.
	/// </summary>
	public int numEnemy{ get; private set;}
}
	

public class FightTrap
{
	public  List<FightEnemy> listEnemy = new List<FightEnemy>();
	/// <summary>
	/// d must be an array; each element becomes a FightEnemy with partWave 0.
	/// </summary>
	public FightTrap(JsonData d)
	{
		for(int i = 0,max = d.Count;i<max;i++)
		{
			listEnemy.Add(new FightEnemy(d[i]));
		}
	}
}

public class FightThing
{
	public string key ;
	/// <summary>
	/// x stays float.PositiveInfinity when the JSON has no x, so it differs from a given 0, while z
	/// defaults to 0 and pos to 8.
	/// </summary>
	public float x = float.PositiveInfinity;
	public float z;
	public float size = 1;
	public int pos = 8;
	public FightThing(JsonData d)
	{
		if(((IDictionary)d).Contains("key"))
		{
			key  = (string)d["key"];
		}
		if(((IDictionary)d).Contains("x"))
		{
			x = float.Parse(d["x"].ToString());
		}
		if(((IDictionary)d).Contains("z"))
		{
			z = float.Parse(d["z"].ToString());
		}
		if(((IDictionary)d).Contains("size"))
		{
			size = float.Parse(d["size"].ToString());
		}
		if(((IDictionary)d).Contains("pos"))
		{
			pos = int.Parse(d["pos"].ToString());
		}
	}
	public FightThing(){}
}

public class ChangePro
{
    public float interval;
    public float atkR;
    public ChangePro() { }
    public ChangePro(JsonData d)
    {
        if(((IDictionary)d).Contains("interval"))
        {
            interval = float.Parse(d["interval"].ToString());
        }
        if(((IDictionary)d).Contains("atkR"))
        {
            atkR = float.Parse(d["atkR"].ToString());
        }
    }
    /// <summary>
    /// Copies both floats into a new instance, so changing the clone leaves this one untouched.
    /// </summary>
    public ChangePro Clone()
    {
        return new ChangePro()
        {
            interval = interval,
            atkR = atkR
        };
    }
}

public class FightSneak
{
    public float appearRatio;
    public List<FightEnemy> listEnemys;
    /// <summary>
    /// appearRatio stays 0 when absent, and "enemys" is required. Each enemy gets partWave -1,
    /// which no wave enemy has, since those take their index from 0 upward.
    /// </summary>
    public FightSneak(JsonData d)
    {
        if(((IDictionary)d).Contains("appearRatio"))
        {
            appearRatio = float.Parse(d["appearRatio"].ToString());
        }
        listEnemys = new List<FightEnemy>();
        for(int i = 0,max = d["enemys"].Count;i<max;i++)
        {
            FightEnemy enemy = new FightEnemy(d["enemys"][i],-1);
            listEnemys.Add(enemy);
        }
    }
}

public class FightEnemy
{
	public bool isEnemy = true;
	public int   eid;
	public int   phase = 1;//设置5 表示使用阶段5的阶段模型
	public string urlSwf;
	public AIAtkType ai = AIAtkType.Common;
	public AIIdleType aiIdle = AIIdleType.Stand;
	public int num = 1;
	public float delay;
	public float size = 1;
	public int pos = 2;
	public int skillLv = 1;
	public float hpR = 1;
	public float atkR = 1;
	public float defWR = 1;
	public float defMR = 1;
	public float recR = 1;
	public float critRate;
    public float hitRate = 1;
    public float missRate;
    public float critDamageRate;
    public float critReductionRate;
	public bool boss;
	public bool hpTopBar;

    public int hpNum = 1;//分段条组
    public int awards = -1;
    public WaveTipVo appearTip;
    public FightChange change;
	public float massLowerlimit = -0.1f;//-0.1为角色的默认值  有值就使用这个值，没有就使用在base_角色表配置的值
	public float massUpperLimit = 0.1f;//-0.1为角色的默认值  有值就使用这个值，没有就使用在base_角色表配置的值
	public Vector3 posOffsets;
	public List<int> unUseSkills;
	public Vector3 RP = new Vector3(float.PositiveInfinity, 0);
	public bool keepPro;//怪物是否保持上一波怪物的属性
	public string buffChange;//根据当前波数替换怪物BUFF
	public string cameraLimit;//摄像机聚焦目标的移动范围:{"maxX":10,"minX":-8,"maxZ":-1,"minZ":-3}
	public bool isInitBeforeWarning; //是否提前加载资源（用于8-2的第三波野猪）
	public bool cameraAnimator;//是否播放摄像机动画
	public bool isForwardInSrart = true;
	public int part;
    public int partWave;//在era2，6-4特质。每波的怪物分波出现。7-8也需要。
    public ChangePro changePro;
    public float disForWild = 46;//野猪刷出的距离
    public float[] limitBorder;//8-1限制出生半圆的边界，目前的配置是[40,360]
    public bool dieDisappear = true;
	/// <summary>
	/// Keys are read in a set order: eid, isEnemy and phase come first because the database lookups
	/// below use them, and boss comes before hpTopBar and appearTip, which default from it.
	/// </summary>
	public FightEnemy(JsonData d,int _partWave = 0)
	{
        this.partWave = _partWave;
		if(((IDictionary)d).Contains("eid"))
		{
			eid = (int)d["eid"];
		}
		if(((IDictionary)d).Contains("isEnemy"))
		{
			isEnemy = (((int)d["isEnemy"] == 1)) ? true : false;
		}
		if(((IDictionary)d).Contains("phase"))
		{
			phase = (int)d["phase"];
		}
		// Enemies take urlSwf from base_enemy; other entries take it from base_pet and append the
		// phase, e.g. phase 5 adds "_5".
		if(isEnemy)
		{
			urlSwf = M.BaseISingleton<DB.DBManager>.I.DBH.SelectFirstDB<Base_enemy>("base_enemy", "id="+eid,  string.Empty).urlSwf;
		}
		else
		{
			urlSwf = M.BaseISingleton<DB.DBManager>.I.DBH.SelectFirstDB<Base_pet>("base_pet", "id="+eid,  string.Empty).urlSwf
				+ "_" + phase;
		}
		//不能使用空的id , id = 0 select 回是随机一笔
		if(((IDictionary)d).Contains("ai")){
			// The "ai" id selects a base_ai row whose key must be an AIAtkType member name, or
			// Enum.Parse throws. Without "ai", enemies use Common and pets use the ai id from
			// their base_pet row.
			string _ai = M.BaseISingleton<DB.DBManager>.I.DBH.SelectFirstDB<Base_ai>("base_ai", "id="+d["ai"] ,  string.Empty).key;
			ai = (AIAtkType)System.Enum.Parse(typeof(AIAtkType), _ai);
		}
		else if(isEnemy)
		{
			ai = AIAtkType.Common;
		}
		else
        {
            Base_pet _pet = M.BaseISingleton<DB.DBManager>.I.DBH.SelectFirstDB<Base_pet>("base_pet", "id=" + eid, string.Empty);
            string _ai = M.BaseISingleton<DB.DBManager>.I.DBH.SelectFirstDB<Base_ai>("base_ai", "id=" + _pet.ai, string.Empty).key;
            ai = (AIAtkType)System.Enum.Parse(typeof(AIAtkType), _ai);
        }
		if(((IDictionary)d).Contains("aiIdle")){
			// Same lookup for the idle AI: the key must name an AIIdleType member; without
			// "aiIdle" it is Stand.
			string _ai = M.BaseISingleton<DB.DBManager>.I.DBH.SelectFirstDB<Base_ai>("base_ai", "id="+d["aiIdle"] ,  string.Empty).key;
			aiIdle = (AIIdleType)System.Enum.Parse(typeof(AIIdleType), _ai);
		}
		else
		{
			aiIdle = AIIdleType.Stand;
		}

		if(((IDictionary)d).Contains("keepPro"))
		{
			keepPro = ((int)d["keepPro"] == 1) ? true : false;
		}


		if(((IDictionary)d).Contains("num")){
			num = (int)d["num"];
		}
		if(((IDictionary)d).Contains("delay")){
			delay = float.Parse(d["delay"].ToString());
		}
		if(((IDictionary)d).Contains("pos"))
		{
			pos = (int)d["pos"];
		}
		if(((IDictionary)d).Contains("size"))
		{
			size = float.Parse(d["size"].ToString());
		}
		if(((IDictionary)d).Contains("skillLv"))
		{
			skillLv = (int)d["skillLv"];
		}

		// Stat multipliers default to 1 when absent, as does hitRate; critRate, missRate,
		// critDamageRate and critReductionRate default to 0.
		if(((IDictionary)d).Contains("hpR"))
		{
			hpR = float.Parse(d["hpR"].ToString());
		}
		if(((IDictionary)d).Contains("atkR"))
		{
			atkR = float.Parse(d["atkR"].ToString());
		}
		if(((IDictionary)d).Contains("defWR"))
		{
			defWR = float.Parse(d["defWR"].ToString());
		}
		if(((IDictionary)d).Contains("defMR"))
		{
			defMR = float.Parse(d["defMR"].ToString());
		}
		if(((IDictionary)d).Contains("recR"))
		{
			recR = float.Parse(d["recR"].ToString());
		}
		if(((IDictionary)d).Contains("critRate"))
		{
			critRate = float.Parse(d["critRate"].ToString());
		}
		if(((IDictionary)d).Contains("hitRate"))
		{
            this.hitRate = float.Parse(d["hitRate"].ToString());
        }
        if(((IDictionary)d).Contains("missRate"))
        {
            this.missRate = float.Parse(d["missRate"].ToString());
        }
        if (((IDictionary)d).Contains("critDamageRate"))
        {
            this.critDamageRate = float.Parse(d["critDamageRate"].ToString());
        }
        if (((IDictionary)d).Contains("critReductionRate"))
        {
            this.critReductionRate = float.Parse(d["critReductionRate"].ToString());
        }


		if(((IDictionary)d).Contains("boss"))
		{
			this.boss = ((int)d["boss"] == 1) ? true : false;
		}
		// An explicit hpTopBar wins; otherwise bosses get the bar and other enemies do not.
		if(((IDictionary)d).Contains("hpTopBar"))
        {
			this.hpTopBar = ((int)d["hpTopBar"] == 1) ? true : false;
		}
		else if(boss)
		{
			hpTopBar = true;
		}
		// The else branches restore the initializer values, hpNum 1 and awards -1.
		if(((IDictionary)d).Contains("hpNum"))
		{
			hpNum = (int)d["hpNum"];
		}
		else
		{
			hpNum = 1;
		}
		if(((IDictionary)d).Contains("awards"))
		{
			awards = (int)d["awards"];
		}
		else
		{
			awards = -1;
		}
		if(((IDictionary)d).Contains("RP")){
			// RP is replaced only when the string splits into exactly three numbers; other lengths
			// keep x at PositiveInfinity.
			string[] posstrs = (d["RP"]+"").ToArray(',',true,true);
			if(posstrs.Length == 3)
			{
				this.RP = new Vector3(float.Parse(posstrs[0], CultureInfo.InvariantCulture),float.Parse(posstrs[1], CultureInfo.InvariantCulture),float.Parse(posstrs[2], CultureInfo.InvariantCulture));
			}
		}
		if(((IDictionary)d).Contains("posOffsets"))
		{
			// posOffsets takes one to three numbers, with missing ones set to 0, e.g. "2" gives
			// (2, 0, 0).
			string[] posstrs = (d["posOffsets"]+"").ToArray(',',true,true);
			posOffsets = new Vector3(float.Parse(posstrs[0], CultureInfo.InvariantCulture),posstrs.Length > 1 ?float.Parse(posstrs[1], CultureInfo.InvariantCulture) : 0,posstrs.Length > 2 ?float.Parse(posstrs[2], CultureInfo.InvariantCulture) : 0);
		}
		// The JSON keys are massUpLimit and massLowLimit and are cast to int, so they must hold
		// integer values; the ±0.1 defaults remain only when the keys are absent.
		if (((IDictionary)d).Contains ("massUpLimit")) {
			massUpperLimit = (int)d ["massUpLimit"];
		}
		if (((IDictionary)d).Contains ("massLowLimit")) {
			massLowerlimit = (int)d ["massLowLimit"];
		}
		if (((IDictionary)d).Contains ("change")) {
			change = new FightChange (d ["change"]);
		}
		// Bosses get the Warning tip, an explicit appearTip replaces it, and
		// FightData.CheckAppearTip may later replace either for the first enemy of a tower defense
		// wave.
		if(this.boss)
		{
			appearTip = FightWaveTip.Json2Vo(WaveTipType.Warning);
		}
		if(((IDictionary)d).Contains("appearTip"))
		{
			appearTip = FightWaveTip.Json2Vo(d["appearTip"].ToString());
		}

		if (((IDictionary)d).Contains("isForwardInSrart"))
		{
            isForwardInSrart = ((int)d["isForwardInSrart"] == 1) ? true : false;
		}

		if (((IDictionary)d).Contains("unUseSkills")) {
			unUseSkills = new List<int>();
			// A comma-separated list such as "3,7" becomes [3, 7]; each piece must parse as an
			// int.
			string[] unUseSkillsStr = d ["unUseSkills"].ToString().ToArray (',', true, true);
			for(int i = 0,max = unUseSkillsStr.Length;i<max;i++)
			{
				unUseSkills.Add(int.Parse(unUseSkillsStr[i]));
			}
		}

		if (((IDictionary)d).Contains("buffChange")) {
			// buffChange and cameraLimit keep the raw JSON of their values as text.
			buffChange = d ["buffChange"].ToJson();
		}

		if (((IDictionary)d).Contains("cameraLimit")) {
			cameraLimit = d ["cameraLimit"].ToJson();
		}

		if(((IDictionary)d).Contains("limitBorder")){
			// limitBorder is set only when exactly two numbers are given; otherwise it stays null.
			string[] posArr = d["limitBorder"].ToString().ToArray(',',true,true);
			if(posArr.Length == 2){
				this.limitBorder = new float[]{float.Parse(posArr[0], CultureInfo.InvariantCulture),float.Parse(posArr[1], CultureInfo.InvariantCulture)};
			}
		}

		if(((IDictionary)d).Contains("isInitBeforeWarning"))
		{
			// FightWave may still set this to true for enemies of a boss-less first wave.
			this.isInitBeforeWarning = ((int)d["isInitBeforeWarning"] == 1) ? true : false;
		}

		if (((IDictionary)d).Contains("cameraAnimator"))
		{
			this.cameraAnimator = ((int)d["cameraAnimator"] == 1) ? true : false;
		}
        if (((IDictionary)d).Contains("changePro"))
        {
            this.changePro = new ChangePro(d["changePro"]);
        }
        if(((IDictionary)d).Contains("disForWild"))
        {
            this.disForWild = float.Parse(d["disForWild"].ToString());
        }
		if (((IDictionary)d).Contains("dieDisappear"))
		{
			this.dieDisappear = ((int)d["dieDisappear"] == 1) ? true : false;
		}
	}
}
