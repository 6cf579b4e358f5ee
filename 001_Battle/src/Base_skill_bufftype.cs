/*
 * Serializable buff type row keyed by id, giving a name, an isSteel flag for whether buffs can be
 * applied, and a state number.
 */
using SimpleSQL;
using System;
[Serializable]
public class Base_skill_bufftype
{

		public Base_skill_bufftype ()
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
		 * 名称
		 */
		public string name {
				get;
				set;
		}
		
		/**
		 * 是否不能被施加buff
		 */
		public bool isSteel {
				get;
				set;
		}
		
		/**
		 * 状态
		 */
		public int state {
				get;
				set;
		}
		
}
