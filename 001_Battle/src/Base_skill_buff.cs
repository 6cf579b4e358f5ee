using SimpleSQL;
using System;
using DB;
using M;
[Serializable]
public class Base_skill_buff
{

		public Base_skill_buff ()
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
		 * 
		 类型,主角和宠物状态
		 /1: Debuff = 负面状态 ， 2:Buff= 正面状态， 3:主角状态
		  4:宠物状态 
          5:主角buff隐藏释放
		  6:宠物buff隐藏释放
		 7:状态免疫属性
		 */
		public int type {
				get;
				set;
		}
		/**
		 * 触发条件
		 sameRole的时候可以免疫自己一方的buff，instanceValues{ 实际值}
		 判定战斗坑位来判定触发特殊效果
		 */
		public string trigger {
				get;
				set;
		}
		
		/**
		 * data,
		 * 根据type的不同，效果数据也不同，格式: 具体看buffEffect
		 */
		public string data {
				get;
				set;
		}
		
		/**
		 *效果维持的时间，当为-1的时候效果存在
		 */
		public float time {
				get;
				set;
		}

		/**
		 *物品效果
		 */
		public string eff {
				get;
				set;
		}
		
		/**
		 *技能效果
		 */
		public string eff2 {
				get;
				set;
		}

		/**
		 * 描述
		 */
		public string content {
				get;
				set;
		}
		
		/**
		 * 随机出现百分比(0~1) ，是否应用这个Buff
		 */
		public float ratio {
				get;
				set;
		}
		
		/**
		 * 1.都算 2.都不算 3.物理 4.法系 5.牧师
		 instances 表示实例实际值
		 */
		public int roleType {
				get;
				set;
		}
		
		/**
		 * 1.所有攻击都享受此状态 2.只有特定攻击模式&攻击类型享受此状态
		 */
		public int atkType {
				get;
				set;
		}
		
		/**
		 * 1.攻击状态 2.防守状态
		 */
		public int hurtType {
				get;
				set;
		}
		
		
		
		Base_skill_bufftype _buffType;
	    private Base_skill_bufftype buffType
	    {
				get{
						if (_buffType == null)
						{
								// Loads the matching buff-type row from the database on first use
								// and caches it; if no row matches, name, state and isSteel fail
								// on null.
								_buffType = BaseISingleton<DBManager>.I.DBH.SelectFirstDB<Base_skill_bufftype>("base_skill_bufftype", "id="+this.type);
						}
						return _buffType;
				}
		}
		
		/** 状态名称 */
		public string name{
				get
				{
						return buffType.name;
				}
		}
		
		/// <summary>
		/// 9999 marks "not yet loaded"; the setter can override the database value.
		/// </summary>
		int _state = 9999;
		/** type == 3 时的状态 */
		public int state 
		{
				get{
						if (_state == 9999)
						{
								_state = buffType.state;
						}
						return _state;
				}
				set{
						_state = value;
				}
		}
		/** 是否不能施加buff*/
		public bool isSteel
		{
				get{
						return buffType.isSteel;
				}
		}
		   
}
