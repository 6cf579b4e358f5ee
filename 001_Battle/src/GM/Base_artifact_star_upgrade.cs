/*
 * Row for one artifact star level. It holds the artifact aid, sort and lv, a cost string, role and
 * hero property strings, icon, a percent chance per, luck, career and property.
 */
namespace GM
{
    using SimpleSQL;
	 
	public class Base_artifact_star_upgrade {
		
		 /* 
		 * ID 
		 */
		public int id {get;set;}
		/* 
		 * 神器ID 
		 */
		public int aid {get;set;}
		/* 
		 * 排序
		 */
		public int sort {get;set;}
		/* 
		 * 当前等级
		 */
		public int lv {get;set;}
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
		 * icon
		 */
		public int icon {get;set;}
		/* 
		 * 几率百分百
		 */
		public int per {get;set;}
		/* 
		 * 藏宝运
		 */
		public int luck {get;set;}
        /* 
         * 职业
         */
        public int career { get; set; }
        public string property { get; set; }

	}
	
}
