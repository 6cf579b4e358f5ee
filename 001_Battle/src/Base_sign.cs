/*
 * Plain SimpleSQL sign-in row keyed by id, holding a day number, a type code, prize and property
 * text, and a month number.
 */
using SimpleSQL;

public class Base_sign
{
		public Base_sign()
		{

		}


		/**
		 *id
		 */
		[PrimaryKey]
		public int id {
				get;
				set;
		}
		/**
		 *name
		 */
		public string name {
				get;
				set;
		}
		/**
		 *天
		 */
		public int day {
				get;
				set;
		}
		/**
		 *0连续
		 1每天
		 2补签
		 */
		public int type {
				get;
				set;
		}

		/**
		 *奖励
		 */
		public string prize {
				get;
				set;
		}

		/**
		 *技能属性
		 */
		public string property {
				get;
				set;
		}
		
		/**
		 * 月份
		 */
		public int month {
				get;
				set;
		}
}
