/*
 * Serializable skill row keyed by id, holding targeting, damage, trigger, cost and display fields
 * as raw columns. The comma lists hurts and buffIds become int arrays, and the three property
 * texts become LitJson objects; each is built on first read and then cached for the life of the
 * object. distanceAtk turns a zero distance into unlimited range. Reading listHurts is also what
 * sets hurtTotal.
 */
using SimpleSQL;
using System;
using LitJson;
[Serializable]
public class Base_skill
{

		public Base_skill ()
		{

		}

		/**
		 * 父技能 id
		 */
		[SimpleSQL.PrimaryKey]
		public int id {
				get;
				set;
		}
		
		/**
		 * 技能名称
		 */
		public string name {
				get;
				set;
		}
		
		/**
		 * 状态
		 技能应用在自己身上： Self
		 技能应用在敌方身上：Enemy
		 技能应用在盟友身上：Friend
		 */
		public string state {
				get;
				set;
		}
		
		/**
		 * 应用技能的效果 Array
		 */
		public string buffIds {
				get;
				set;
		}
		
		/**
		 * 相对于当前攻击力的倍数
		 */
		public float atk {
				get;
				set;
		}

		/**
		 * 相对于当前攻击力的倍数
		 */
		public float atkUp {
				get;
				set;
		}
		/**
		 * 相对于相对于技能基础属性加成
		 */
		public float atk2 {
				get;
				set;
		}
		
		/**
		 * 1.按单攻类型算伤害  2.按群攻算 
		 */
		public int atkType {
				get;
				set;
		}
		
		/**
		 * Array:[秒，伤害]，[秒，伤害]，[秒，伤害]， 
		 */
		public string hurts {
				get;
				set;
		}
	

		/**
		 * 1: 按atkRatioMin算伤害 2:  伤害值按[ atkRatioMin 到 atkRatioMin]之间的百分比来计算
		 */
		public int hurtType {
				get;
				set;
		}
		
		
		/*
		 * 1:开场攻击 2:优先攻击
		 3:正面击打 
		 4: 阻挡击打
		 5:主人死亡
		 6:敌方超过10宠
		 7:血量小于26%
		 8:血量小于13%
		 9:血量小于7%
		 10:血量大于12%
		 */
		public int type {
				get;
				set;
		}
		/**
		 * 属性加成
		 */
		public string property {
				get;
				set;
		}
		
		public string property2 {
				get;
				set;
		}
		
		public string sproperty {
				get;
				set;
		}

		/**
		 * 优先级
		 */
		public int priority {
				get;
				set;
		}
		
		/**
		 * 秒
		 */
		public int cd {
				get;
				set;
		}
		
		/**
		 * 1.1=atkRatioMin =atkRatioMax 2.技能libao(全部技能都有0的) 3.物理 4.法系 5.牧师 6.今晚的技能
		 */
		public int roleType {
				get;
				set;
		}
		
		/**
		 * 技能影响范围距离
		 */
		public float distance {
				get;
				set;
		}
		
		/// <summary>
		/// A distance of 0 reads as float.PositiveInfinity, so any range comparison against it
		/// passes. Every other value, negatives included, comes back unchanged.
		/// </summary>
		public float distanceAtk
		{
			get
			{
				if (distance == 0)
				{
					return float.PositiveInfinity;
				}
				return distance;
			}
		}
		
		/**
		 * 是否撞到对象 1是  2否
		 */
		public int toDistance {
				get;
				set;
		}

		/**
		 * urlPic
		 */
		public string urlPic {
				get;
				set;
		}

		/**
		 * 文本
		 */
		public string info {
				get;
				set;
		}
		
		/**
		 * 排序
		 */
		public int sort {
				get;
				set;
		}
		
		/**
		 * 怒气消耗
		 */
		public int anger {
				get;
				set;
		}
		
		/**
		 * 击中恢复怒气
		 */
		public int hitRecover {
				get;
				set;
		}
		
		
		private int[] _listHurts;
		
		/// <summary>
		/// Stays 0 until listHurts is first read, because only that getter assigns it.
		/// </summary>
		public int hurtTotal
		{
				get;
				private set;
		}
		public int[] listHurts
		{
				get {
						if(_listHurts == null){
								// hurts "10,20,30" gives [10, 20, 30] and hurtTotal 60. A
								// non-integer piece throws FormatException before the cache is
								// assigned, so the next read tries again.
								var ary = hurts.ToArray(',');
								_listHurts = Array.ConvertAll<string, int>(ary, delegate(string x) {
										return int.Parse(x);
								});
								hurtTotal = 0;
								Array.ForEach<int>(_listHurts , delegate(int x) {
										hurtTotal += x;
								});
						}
						return _listHurts;
				}
		}
		private int[] _listBuffs;
		public int[] listBuffs
		{
				get {
						if(_listBuffs == null){
								// Uses the same parse as listHurts, applied to buffIds, and keeps
								// no total.
								var ary = buffIds.ToArray(',');
								_listBuffs = Array.ConvertAll<string, int>(ary, delegate(string x) {
										return int.Parse(x);
								});
						}
						return _listBuffs;
				}
		}
		
		private JsonData propertyJson;
		private JsonData property2Json;
		private JsonData sproperty2Json;
		
		public JsonData PropertyJson
		{
				get {
						// Parses with no empty check, unlike the ride row's views. Text that is
						// not valid JSON makes JsonMapper throw, and because nothing is cached the
						// throw repeats on each read. SProperty2Json reads the sproperty column.
						if (propertyJson == null)
						{
								propertyJson = JsonMapper.ToObject(property);
						}
						return propertyJson;
				}
		}
		
		public JsonData Property2Json
		{
				get {
						if (property2Json == null)
						{
								property2Json = JsonMapper.ToObject(property2);
						}
						return property2Json;
				}
		}
		
		public JsonData SProperty2Json
		{
				get {
						if (sproperty2Json == null)
						{
								sproperty2Json = JsonMapper.ToObject(sproperty);
						}
						return sproperty2Json;
				}
		}
		
}
