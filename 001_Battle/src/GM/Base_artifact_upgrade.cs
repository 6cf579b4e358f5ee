/*
 * Row for one artifact enhancement step. It holds aid and lv, the required role level rolelv, icon
 * and cost strings, role and hero bonuses, career and property, a float success rate, a cooldown
 * in seconds and a float payback.
 */
namespace GM
{
    using SimpleSQL;
	 
	public class Base_artifact_upgrade {
		
		 /* 
		 * ID 
		 */
		public int id {get;set;}
		/* 
		 * 神器ID 
		 */
		public int aid {get;set;}
		/* 
		 * 神器强化阶数
		 */
		public int lv {get;set;}
		/* 
		 * 主角强化等于XX级才能强化
		 */
		public int rolelv {get;set;}
		/* 
		 * icon
		 */
		public string icon {get;set;}
		/* 
		 * 消耗
		 */
		public string cost {get;set;}
		/* 
		 * 人物加成
		 */
		public string property_role {get;set;}
		/* 
		 * 英雄加成
		 */
		public string property_hero {get;set;}
		/* 
		 * 职业
		 */
		public int career {get;set;}
        public string property { get; set; }
		/* 
		 * 成功几率
		 */
		public float rate_success {get;set;}
		/* 
		 * 冷却时间(秒)
		 */
		public int cooldown {get;set;}
		/* 
		 * 返还率
		 */
		public float payback {get;set;}
	}
	
}
