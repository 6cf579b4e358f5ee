/*
 * Holds per-role battle data. SkillData keeps a skill's cooldown as an absolute deadline in
 * Time.fixedTime, so the remaining time is the deadline minus now. Pausing snapshots that
 * remainder, and resuming rebuilds the deadline from it. FightRoleVo carries a role's
 * configuration, stats and a skill dictionary keyed by string, with helpers that query cooldown
 * and usability by key. Setup runs SetPro to derive scaled property snapshots and hp, then
 * EndSetting to apply buffChange overrides to skill buffs.
 */
using UnityEngine;
using DG.Tweening;
using M;
using M.Effect;
using System.Collections.Generic;
using System;
using M.Common;
using Battle;

[System.Serializable]
public class SkillData
{
    public int id;			//技能ID
    public string name;
    public string state;	//相对于角色的动作状态	"Skill1","Attack","Skill2"...
    public float timeRecovery; //CD	（cd Fixed）
    public float atk;	//攻击力
    public float atk2; //攻击力2
    public float cdMax; //最大CD 连续使用
    public float distance; //攻击范围
    public User_skill us;
    private float percent; //cd影响
    private float valueD;
    public float cdRestFirst = 1;//第一次CD填满
    public bool isUsed;
    private bool isPause;
    float cdPause;

    public SkillData(User_skill vo, float _cdRestFirst = 1)
    {
        us = vo;
        // Attack range is the base range plus a random float in [0, 1], so two copies of the same
        // skill can differ slightly.
        float dis = bs.distanceAtk;
        dis += UnityEngine.Random.Range(0f, 1f);
        Init(bs.state, us.CD, dis, us.Atk, us.Atk2);
        id = bs.id;
        name = bs.name;
        cdRestFirst = _cdRestFirst;
    }

    public Base_skill bs
    {
        get
        {
            return us.BSkill;
        }
    }

    void Init(string state, float max, float distance, float atk, float atk2)
    {
        this.state = state;
        this.atk = atk;
        this.atk2 = atk2;
        cdMax = max;
        this.distance = distance;
        // A new skill starts on a full cooldown, not ready.
        Reset(1);
    }

    //使用技能之后调用
    public void UseSkill()
    {
        isUsed = true;
        Reset(1);
    }

    //使用技能的时候重置CD 
    public void Reset(float maxR)
    {
        // maxR scales the full cooldown. With cdMax 8 at fixedTime 20, Reset(1) sets the deadline
        // to 28, and Reset(0) makes the skill ready at once.
        timeRecovery = cdMax * maxR + Time.fixedTime;//当前时间
    }

    //剩余CD
    public float cd
    {
        get
        {
            if (isPause)
            {
                return cdPause;
            }
            else
            {
                // The value is clamped so that an expired deadline reads as 0 rather than a
                // negative number.
                return Mathf.Max(0, timeRecovery - Time.fixedTime);
            }
        }
    }

    //根据技能的速度 给CD相应的增加 或则减少
    public void AddCd(float _percent, float _value)
    {
        // Moves the deadline by a fraction of cdMax plus a fixed number of seconds, and negative
        // values shorten it. For example, cdMax 10 with _percent -0.2 and _value 1 gives a net 1
        // second less.
        timeRecovery += cdMax * _percent + _value;
    }

    public void Pause()
    {
        // Freezes the remaining time; while paused, cd returns this snapshot regardless of the
        // clock.
        cdPause = cd;
        isPause = true;
    }
    public void Resume()
    {
        // Rebuilds the deadline from now, so paused time does not count. Called without a prior
        // Pause, it uses the default snapshot of 0 and leaves the skill ready.
        timeRecovery = cdPause + Time.fixedTime;
        isPause = false;
    }

}



[Serializable]
public class FightRoleVo
{
    public int eid; //表ID
    public string nameInfo; //角色姓名
    public string name;	//资源名字
    public string assetBundle; //角色资源捆绑
    public int num = 1;//当前场景出现的数量
    public float speedX = 2.5f;//游戏角色走动速度
    public float viewDis = -1;//视口范围
    public float focusDis = 9999;//搜索范围
    public string type = "Role";//敌方
    public float hp = 1;
    public float maxHp = 1;
    public int hpNum = 1;
    public float delay;//出现间隔   
    public string spineSkin = "default";
    public string roleType = string.Empty;
    public bool controlRole;//是否有操作摇杆
    public int career = 1;//职业
    public bool IsBoss;//是否为BOSS
    public float hitRecover;//硬直
    public float hitRecoverMax;//当前角色最大硬直时间
    public float hitRecoverT = 0.1f;//慢动作时间
    public bool hpTopBar;//是否显示在上面， false为下面
    public bool mainRole;//是否为主角
    public float massDeviation; //质量偏移, 质量随机的时候用这个乘以随机值  1至2	1为随机取值比ColMass小，2为随机取值比ColMass大
    public int posId = 0; //点位ID
    public bool startAi = true;//当前角色开始的时候是否有AI
    public AIAtkType ai = AIAtkType.Common;//当前怪物的AI类型
    public AIIdleType aiIdle = AIIdleType.Stand;//当前怪物的待机AI类型

    public bool leader;
    public bool isCall;
    public bool isBackUp;
    public int lv;
    public int tilte;
    public float atkR = 1;
    public float size;
    public float physical;
    public Vector3 posOffsets;
    public Property property = null;
    public Property propertyAftFight;
    public Property propertyOrg;
    public Dictionary<string, SkillData> skills = new Dictionary<string, SkillData>();
    [NonSerialized]
    public FightChange change;
    [NonSerialized]
    public Vector3 RP = new Vector3(float.PositiveInfinity, 0f);//初始角色的位置
    public bool isForwardInSrart = true;//出现是否前行
    public bool zoomInFirstWave = true;//是否拉近出现
    public bool canLockInCamera = true;//是否被锁定在相机的两侧
    public bool dieDisappear = true;//是否直接消失
    public string appearState = "";//开局动画的名字
    public bool isZoomAppear;//是否进来的时候去拉近
    public bool isAppear;//是否是开局变化档期 
    public LayerM.LayerVo layerVo;//层级
    private bool _isSkillForStart = true;//看是否还存在技能
    public bool isSkillForStart
    {
        // Once the result turns false it is cached and never recomputed. Otherwise it is true if
        // any skill is unused and has a priority above zero, and an empty skills dictionary leaves
        // it true.
        get
        {
            if (!_isSkillForStart)
                return false;
            foreach (KeyValuePair<string, SkillData> kv in skills)
            {
                _isSkillForStart = !kv.Value.isUsed && kv.Value.bs.priority > 0;
                if (_isSkillForStart)
                    break;
            }
            return _isSkillForStart;
        }
    }
    public User_pet userPet;
    public int awardsId;//掉落表ID
    public string awards;//掉落的东西
    public List<User_skill> skillsPassive;
    public PassiveVo passvieVo;//被动技能的对象
    public int ride;//是否QTE骑乘
    public ChangePro changePro;
    public List<int> unUseSkills;
    public string buffChange;//用来变化的BUFF
    public string cameraLimit;//镜头限制
    public bool isInitBeforeWarning;//进入游戏的时候记录角色的位置
    public bool cameraAnimator;//当前角色是开局镜头动画中
    public int part;//当前处于那一个点位
    public int partWave;//当前处于点位什么波数
    public float disForWild;//当前角色和地图的范围距离
    public float hurtHp;//消耗血量
    public float atkMax;//最大伤害
    public float trapbuffspeed;//陷阱
    public float[] limitBorder;//限制边界

    public bool changAction;//专门用作变色的东西
    public bool changExtra;//专门用作扩散的东西

    public Roletactics rtactics;//战斗战术系统

    /// <summary>
    /// Assigns fields one by one, so reference fields such as limitBorder share the source's
    /// objects. Without total, property, skills and the other fields in that block keep their
    /// defaults, which is null or a fresh empty skills dictionary. Fields not assigned here, such
    /// as lv, hitRecoverMax, layerVo and rtactics, start at their defaults.
    /// </summary>
    public FightRoleVo Clone(bool total = false)
    {
        FightRoleVo vo = new FightRoleVo();
        vo.eid = this.eid;
        vo.nameInfo = this.nameInfo;
        vo.name = this.name;
        vo.assetBundle = this.assetBundle;
        vo.controlRole = this.controlRole;
        vo.mainRole = this.mainRole;
        vo.delay = this.delay;
        vo.num = this.num;
        vo.speedX = this.speedX;
        vo.viewDis = this.viewDis;
        vo.focusDis = this.focusDis;
        vo.type = this.type;
        vo.hp = this.hp;
        vo.maxHp = this.maxHp;
        vo.hpNum = this.hpNum;
        vo.career = this.career;
        vo.IsBoss = this.IsBoss;
        vo.hitRecover = this.hitRecover;
        vo.hitRecoverT = this.hitRecoverT;
        vo.massDeviation = this.massDeviation;
        vo.posId = this.posId;
        vo.posOffsets = this.posOffsets;
        vo.startAi = this.startAi;
        vo.ai = this.ai;
        vo.aiIdle = this.aiIdle;
        vo.leader = leader;
        vo.isCall = isCall;
        vo.tilte = tilte;
        vo.size = size;
        vo.physical = physical;
        vo.awardsId = awardsId;
        vo.awards = awards;

        vo.RP = RP;
        vo.isZoomAppear = isZoomAppear;
        vo.isAppear = isAppear;
        vo.appearState = appearState;
        vo.atkR = atkR;
        vo.isForwardInSrart = isForwardInSrart;
        vo.buffChange = buffChange;
        vo.zoomInFirstWave = zoomInFirstWave;
        vo.canLockInCamera = canLockInCamera;
        vo.cameraLimit = cameraLimit;
        vo.limitBorder = limitBorder;
        vo.isInitBeforeWarning = isInitBeforeWarning;
        vo.cameraAnimator = cameraAnimator;
        vo.part = part;
        vo.partWave = partWave;
        vo.disForWild = disForWild;
        vo.hpTopBar = hpTopBar;
        if (total)
        {
            vo.property = property;
            vo.userPet = userPet;
            vo.change = change;
            // The skills dictionary itself is shared, so cooldowns used through the clone also
            // change the source.
            vo.skills = skills;
            vo.skillsPassive = skillsPassive;
            vo.unUseSkills = unUseSkills;
        }
        return vo;
    }

    public SkillData GetSkill(int id)
    {
        // Does a linear scan that matches the numeric skill id, not the dictionary key, and
        // returns the first match or null.
        foreach (KeyValuePair<string, SkillData> kv in skills)
        {
            if (kv.Value.id == id)
                return kv.Value;
        }
        return null;
    }

    //技能释放了
    public void UseSkill(string id)
    {
        if (skills.ContainsKey(id))
            skills[id].UseSkill();
    }

    //获取技能的Cd
    public float GetCd(string id)
    {
        if (skills.ContainsKey(id))
        {
            return skills[id].cd;
        }
        // An unknown key reads as no remaining cooldown.
        return 0;
    }

    //获取技能的CDMax
    public float GetCdMax(string id)
    {
        if (skills.ContainsKey(id))
        {
            return skills[id].cdMax;
        }
        // An unknown key returns 1 rather than 0.
        return 1;
    }

    //是否能使用技能
    public bool IsCanUseSkill(string id)
    {
        if (!skills.ContainsKey(id))
            return false;

        // A skill whose base id is listed in unUseSkills is blocked even when its cooldown has run
        // out.
        if (unUseSkills != null && unUseSkills.Contains(skills[id].bs.id))
            return false;

        return skills[id].cd <= 0;  //技能剩余CD
    }


    //设置属性
    public void SetPro(Property keep, float hpR = 1, float atkR = 1, float defWR = 1, float defMR = 1, bool beforeFight = true)
    {
        // A null source leaves property, the snapshots and hp untouched.
        if (keep == null)
            return;
        property = keep.Copy();
        property.hp *= hpR;
        property.attack *= atkR;
        property.pDef *= defWR;
        property.mDef *= defMR;
        // propertyOrg is taken after scaling but before the pre-fight changes, and
        // propertyAftFight is taken after them. The two snapshots therefore bracket
        // GameInfo.SetRoleDataBeforeFight.
        propertyOrg = property.Copy();
        //战前属性修改
        if (beforeFight)
        {
            GameInfo.SetRoleDataBeforeFight(this);
        }
        propertyAftFight = property.Copy();

        // Both current and maximum hp come from the final property, so hp starts full.
        hp = maxHp = property.hp;
    }
    void CheckData()
    {
        if (buffChange != null)
        {
            // buffChange is read as a JSON array whose entries carry a numeric id and a data
            // object. A non-numeric id makes int.Parse throw.
            LitJson.JsonData da = LitJson.JsonMapper.ToObject(buffChange);
            for (int i = 0; i < da.Count; i++)
            {
                
                foreach (KeyValuePair<string, SkillData> kv in skills)
                {
                    bool flag = false;
                    for (int j = 0, jMax=  kv.Value.us.UserSkillBuffs.Count; j < jMax; j++)
                    {
                        var usb = kv.Value.us.UserSkillBuffs[j];
                        if (int.Parse(da[i]["id"].ToString()) == usb.bid)
                        {
                            usb.ReSetData(da[i]["data"].ToJson());
                            flag = true;
                            break;
                        }
                    }
                    // Each entry overrides only the first matching buff found across all skills,
                    // in dictionary enumeration order.
                    if (flag)
                        break;
                }
            }

        }
    }

    public void EndSetting()
    {
        CheckData();
        ResetRolePro();
    }

    public void ResetRolePro()
    {

    }

    public Roletactics Rtactics()
    {
        // Tactics are returned only for roles that have a userPet; otherwise the result is null.
        if (userPet == null)
            return null;

        return rtactics;
    }
}
