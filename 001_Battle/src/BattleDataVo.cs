/*
 * Holds the data a battle starts with and the level-scaling formulas for skill and equipment
 * values. FightVo carries the fight type, the player's pets, both fight powers and a loose
 * key-value store. The ladder and tower-defense subclasses add the enemy pets and both names, and
 * clear them after the base teardown. Formula reads ratios and level caps from DataPort.gameConfig
 * and turns a level-1 value into the value at a given level, mostly along a geometric curve.
 */
using System.Collections.Generic;
using UnityEngine;

public class FightVo{
	public FightType fightType;
	public List<User_pet> list_userPet_my;
	public int fight_my = 0;
	public int fight_enemy = 0;//服务器没传的话战力为0
	public Dictionary<string,object> fightData;

	/// <summary>
	/// setJsonData is virtual and called from the base constructor, so an override runs before the
	/// derived constructor body; the base version ignores the data.
	/// </summary>
	public FightVo(LitJson.JsonData data){
		fightData = new Dictionary<string, object> ();
		setJsonData (data);
	}

	public FightVo(){
		fightData = new Dictionary<string, object> ();
	}

	protected virtual void setJsonData(LitJson.JsonData data){
	}

	/// <summary>
	/// Afterwards fightData and list_userPet_my are null, so any later use of the instance has to
	/// check them.
	/// </summary>
	public virtual void remove(){
		if (fightData != null) {
			foreach (string key in fightData.Keys) {
				fightData [key] = null;
			}
			fightData.Clear ();
		}
		fightData = null;
		if (list_userPet_my != null) {
			list_userPet_my.Clear ();
		}
		list_userPet_my = null;
	}
}

public class FightVo_Ladder:FightVo{
	//敌方
	public List<User_pet> list_userPet_enemy;
	public List<User_pet> myBackup = null;//主角备份，用于排位赛点再来一次
	public List<User_pet> enemyBackup = null;//敌人备份用于排位赛再来一次
	public string name_enemy;
	public string name_my;

	public string[] awardsDrop;
	public int rid;
	public FightVo_Ladder():base(){

	}
		
	public FightVo_Ladder(LitJson.JsonData jd):base(jd){

	}

	/// <summary>
	/// The base call clears and nulls list_userPet_my; this override adds the enemy list, and the
	/// backup lists are left as they are.
	/// </summary>
	public override void remove ()
	{
		base.remove ();
		if (list_userPet_my != null) {
			list_userPet_my.Clear ();
		}
		if (list_userPet_enemy != null) {
			list_userPet_enemy.Clear ();
		}
		list_userPet_my = null;
		list_userPet_enemy = null;
	}
}
//守卫圣殿信息结构
public class FightVo_TowerDefense:FightVo{
	//敌方
	public List<User_pet> list_userPet_enemy;

	public string name_enemy;
	public string name_my;
	public FightVo_TowerDefense():base(){

	}

	public FightVo_TowerDefense(LitJson.JsonData jd):base(jd){

	}

	public override void remove ()
	{
		base.remove ();
		if (list_userPet_my != null) {
			list_userPet_my.Clear ();
		}
		if (list_userPet_enemy != null) {
			list_userPet_enemy.Clear ();
		}
		list_userPet_my = null;
		list_userPet_enemy = null;
	}
}
public class Formula{
	/// <summary>
	/// 技能中心公式(HP:1级值：等级提升值=RATIO_HP_PER：(S2-S1))
	/// </summary>
	/// <param name="data">Old data.</param>
	/// <param name="isRole">true:主角，false：伙伴.</param>
	public static float Formula_Skill_HP(float data,int lv,bool isRole=true){
		// The result is data*ratio*(1/ratio)^((lv-1)/(cap-1)), where cap comes from SKILL_LV_DATA
		// with argument 2 for the role and 3 for a partner. Example data 100, ratio 0.5, cap 11:
		// lv 1 gives 50, lv 6 about 70.7, lv 11 gives 100. A cap of 1 divides the exponent by
		// zero, and data 0 gives 0/0.
		float ratio = DataPort.gameConfig.GetFloatValue (GameConfigName.RATIO_HP_PER);
		int level = isRole?(DataPort.gameConfig.GetIntValue (GameConfigName.SKILL_LV_DATA, 2)):(DataPort.gameConfig.GetIntValue (GameConfigName.SKILL_LV_DATA,3));
		return data * ratio * Mathf.Pow(Mathf.Pow (data / (data * ratio),1f/(level-1)), lv - 1);
	}
	/// <summary>
	/// 技能中心公式(持续时间:(BUFF初始值*Q2)*Q2^[(等级-1)/5-1] (Q2是递增比例BUFF)[只有等级公式]
	/// </summary>
	/// <param name="baseData">Old data.</param>
	public static float Formula_Skill_buff(float baseData,int lv){
		// Scales by the start ratio, then by the inverse ratio rooted and raised by lv-1, e.g.
		// base 10, ratio 0.5, lv 5: 10*0.5 = 5, then 5*(2^(1/4))^4 = 10.
		float ratio = DataPort.gameConfig.GetFloatValue (GameConfigName.RATIO_USER_SKILL_BUFF_START);
		baseData *= ratio;
		baseData *= Mathf.Pow(Mathf.Pow (1/ratio,1f/(lv-1)), lv - 1) ;
		return baseData;
	}
	/// <summary>
	/// 技能中心公式(CD:基础CD值/比例*(1-等级百分比*递减系数))
	/// </summary>
	/// <returns>The F.</returns>
	/// <param name="lv">Lv.</param>
	public static int Formula_CD(int baseData,int lv){
		// Divides the base CD by RATIO_SKILL_CD, then reduces it by lv as a rounded percentage of
		// 210 times the second RATIO_SKILL_CD value, truncating to int. Example base 10, ratio
		// 0.5, lv 21, factor 0.01: 21/210*100 = 10, 1-10*0.01 = 0.9, 10/0.5*0.9 = 18.
		return (int)(baseData / DataPort.gameConfig.GetFloatValue (GameConfigName.RATIO_SKILL_CD) * (1f-Mathf.RoundToInt(lv / 210f * 100) * DataPort.gameConfig.GetFloatValue (GameConfigName.RATIO_SKILL_CD,1))); //比例改变
	}
	/// <summary>
	/// 技能中心公式(角色加成效果:ma+ma特征等级*atkup
	/// </summary>
	/// <param name="baseData">recordMa.</param>
	/// <param name="atkUp">recordUp.</param>
	/// <param name="lv">recordLv.</param>
	public static float Formula_ATK(float baseData,float atkUp,int lv){
		// Level 0 counts as level 1 so it adds no growth; e.g. base 50, atkUp 5, lv 4 gives 65.
		if (lv == 0) {
			lv = 1;
		}
		return baseData + atkUp * (lv-1);
	}
	/// <summary>
	/// 技能中心公式(技能加成效果:ma*RATIO_21(αLV1))*(ma/(ma*RATIO_21))^(1/(x-1)[2级值/1级值])^(等级-1))
	/// </summary>
	/// <param name="baseData">Old data.</param>
	/// <param name="roleType">0:主角，1：伙伴.</param>
	public static float Formula_ATK2(float baseData,int lv,int roleType=0){
		float ratio = DataPort.gameConfig.GetFloatValue (GameConfigName.RATIO_ATK2);
		float result = baseData*ratio;
		if (lv == 0) {
			lv = 1;
		}
		// Only ROLE and HERO apply level growth, on the same curve as Formula_Skill_HP; any other
		// roleType, such as ENEMY, returns baseData*ratio whatever the level.
		switch (roleType) {
		case SkillRoleType.ROLE:
			result *=  Mathf.Pow(Mathf.Pow (baseData / result,1f/((DataPort.gameConfig.GetIntValue (GameConfigName.SKILL_LV_DATA, 2))-1)), lv - 1);
			break;
		case SkillRoleType.HERO:
			result *=  Mathf.Pow(Mathf.Pow (baseData / result,1f/((DataPort.gameConfig.GetIntValue (GameConfigName.SKILL_LV_DATA, 3))-1)), lv - 1);
			break;
		}
		return result;
	}

	/// <summary>
	/// 技能中心公式(被动属性公式:baseP*（2级值/1级值)^(等级-1)   *技能基础属性：1级福建属性：等级的增加值
	/// </summary>
	/// <returns>The PRO.</returns>
	/// <param name="data">Data.</param>
	/// <param name="lv">Lv.</param>
	public static Property Formula_PRO(Property data,int lv,int roleType=0){
		float ratio = DataPort.gameConfig.GetFloatValue (GameConfigName.RATIO_SKILL_LV_PROPERTY);
		// The flag is read before scaling and set back on the product instead of relying on the *
		// operator to carry it.
		bool isRate = data._isUpRate;
		Property result = data * ratio;
		result._isUpRate = isRate;
		// Multiplies by (1/ratio)^((lv-1)/(cap-1)), so at the cap the ratio cancels and data comes
		// back unchanged; roleType values other than ROLE and HERO keep data*ratio.
		switch (roleType) {
		case SkillRoleType.ROLE:
			float level = DataPort.gameConfig.GetIntValue (GameConfigName.SKILL_LV_DATA, 2);
			float levelValue = Mathf.Pow (Mathf.Pow (1f / ratio, 1f / (level - 1)), lv - 1);
			result *= levelValue;
			break;
		case SkillRoleType.HERO:
			float level1 = DataPort.gameConfig.GetIntValue (GameConfigName.SKILL_LV_DATA, 3);
			float levelValue1 = Mathf.Pow (Mathf.Pow (1f / ratio, 1f / (level1 - 1)), lv - 1);
			result *= levelValue1;
			break;
		}

		return result;
	}

	/// <summary>
	/// 观察员公式(装备主属性：1级值+每级增长值*等级
	/// </summary>
	/// <returns>The equip property.</returns>
	/// <param name="be">Base equip.</param>
	/// <param name="lv">Lv.</param>
	public static Property Formula_equipProperty(Base_equip be,int lv){
		Property p = new Property ();
		p.InitValueFromJson (be.property,string.Empty);
		Property up = new Property ();
		up.InitValueFromJson (be.propertyUp, string.Empty);
		// Linear in lv: base 20 and step 3 at lv 5 give 35, and lv 0 gives the base.
		return p + up * lv;
	}
		/// <summary>
	/// 观察员公式(装备主属性：(服务器的公式[也是用初始值和最大值，只有0级才有额外值])
	/// </summary>
	/// <returns>The equip property.</returns>
	/// <param name="be">Base equip.</param>
	/// <param name="lv">Lv.</param>
	public static Property Formula_equipProperty2(Base_equip be,int lv){
		Property p = new Property ();
		p.InitValueFromJson (be.property,string.Empty);
		Property up = new Property ();
		up.InitValueFromJson (be.propertyUp, string.Empty);
		// Same as the overload above but with lv-1, so lv 1 gives the base: base 20, step 3, lv 5
		// gives 32.
		return p + up * (lv-1);
	}
		/// <summary>
	/// 观察员公式(装备主属性：(服务器的公式简化后，不能用这个.)
	/// </summary>
	/// <returns>The equip property.</returns>
	/// <param name="data">Data.</param>
	/// <param name="lv">Lv.</param>
	public static Property Formula_equipProperty(Property data,int lv){
		// Adds a fixed share of data to a share that grows with lv/EQUIP_LV_MAX; 1f*lv keeps the
		// division in floating point.
		Property firstProperty = data * DataPort.gameConfig.GetFloatValue (GameConfigName.RATIO_EQUIP);
		Property value1 = data * (DataPort.gameConfig.GetFloatValue (GameConfigName.RATIO_EQUIP,1) * (1f*lv / DataPort.gameConfig.GetIntValue (GameConfigName.EQUIP_LV_MAX)));
		return firstProperty + value1;
	}
	/// <summary>
	/// 观察员公式(装备大师强化属性：属性的4级开始为属性的最大值的1/10，每加一级增加最大值1/10.)
	/// </summary>
	/// <returns>The equip property.</returns>
	/// <param name="data">Data.</param>
	/// <param name="lv">Lv.</param>
	public static Property Formula_equipMasterStrengthenProperty(Property data,int lv){
		// Linear fraction of data with the strengthen cap as denominator: lv 4 of cap 10 gives
		// 0.4*data; 1.0f*lv avoids integer division.
		return data * (1.0f*lv / DataPort.gameConfig.GetIntValue (GameConfigName.EQUIP_MASTER_DATA,(int)EquipMaster.strengthenLvMax));
	}
	
	/// <summary>
	/// 观察员公式(装备大师强化属性)读取配置表、 配置表写死。强化属性
	/// </summary>
	/// <returns>The equip property.</returns>
	/// <param name="lv">Lv.</param>
	public static Property Formula_equipMasterStrengthenProperty(int lv){
		// Looks up the strengthen row for exactly this level; with no match the returned Property
		// gets no values from JSON.
		Base_equip_master be = DataPort.equipMaster.ListBaseEquipMaster.Find (d => d.type == (int)EquipMasterType.strengthen && d.level == lv);
		Property value = new Property ();
		if (be != null) {
			value.InitValueFromJson (be.property, string.Empty);
		}
		return value;
	}
	/// <summary>
	/// 技能中心公式(ATK比例分配： 平滑（属性*初始比例*（1/初始比例）^(等级-1/上限-1)
	/// </summary>
	/// <returns>The PRO.</returns>
	/// <param name="v">Vital.</param>
	/// <param name="lv">Lv.</param>
	/// <param name="initRatio">Init ratio.</param>
	public static float Formula_PROP_SKILL_INFO(float v,int lv,float initRatio,float maxLv){
		float result = v;
		// Level 1 gives v*initRatio and lv equal to maxLv gives v. Example v 200, initRatio 0.25,
		// maxLv 5, lv 3: 200*0.25*4^0.5 = 100. maxLv 1 makes the exponent divide by zero.
		result =  result * initRatio * Mathf.Pow (1f / initRatio, (1f*(lv-1)) / (maxLv-1));
		return result;
	}
		/// <summary>
	/// 观察员公式(装备大师精炼属性：属性的4级开始为属性的最大值的1/10，每加一级增加最大值1/10.)
	/// </summary>
	/// <returns>The equip property.</returns>
	/// <param name="data">Data.</param>
	/// <param name="lv">Lv.</param>
	public static Property Formula_equipMasterRefineProperty(Property data,int lv){
		return data * (1.0f*lv / DataPort.gameConfig.GetIntValue (GameConfigName.EQUIP_MASTER_DATA,(int)EquipMaster.refineLvMax));
	}

	/// <summary>
	/// 观察员公式(装备大师精炼属性)读取配置表、 配置表写死。精炼属性
	/// </summary>
	/// <returns>The equip property.</returns>
	/// <param name="lv">Lv.</param>
	public static Property Formula_equipMasterRefineProperty(int lv){
		Base_equip_master be = DataPort.equipMaster.ListBaseEquipMaster.Find (d => d.type == (int)EquipMasterType.refine && d.level == lv);
		Property value = new Property ();
		if (be != null) {
			value.InitValueFromJson (be.property, string.Empty);
		}
		return value;
	}
}
/// <summary>
/// Values matched in the roleType switches of Formula_ATK2 and Formula_PRO, where ENEMY has no
/// case.
/// </summary>
public class SkillRoleType{
	public const int ROLE = 0;
	public const int HERO = 1;
	public const int ENEMY  = 2;
}
