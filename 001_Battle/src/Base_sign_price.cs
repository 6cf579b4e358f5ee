/*
 * Plain row keyed by id that gives the spar cost of the num-th make-up sign-in.
 */
using SimpleSQL;


/**
 * 补签表
 */
public class Base_sign_price
{
		public Base_sign_price()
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
		 *第几次补签
		 */
		public int num {
				get;
				set;
		}
		/**
		 *花费的神石
		 */
		public int spar {
				get;
				set;
		}
}
