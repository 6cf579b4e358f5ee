/*
 * SimpleSQL row pairing a skill id with its raw hurts text.
 */
using SimpleSQL;
public class Base_skill_fight
{

		public Base_skill_fight ()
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
		 * Array:[秒，伤害]，[秒，伤害]，[秒，伤害]，
		 */
		public string hurts {
				get;
				set;
		}
		
}
