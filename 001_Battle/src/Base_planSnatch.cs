/*
 * Holds a snatch offer built from a single text record rather than from JSON; its pieces give id,
 * award, price, purchase limit and VIP level, in that order.
 */
using LitJson;
using SimpleSQL;

public class Base_planSnatch
{
  
        /**
         * 名称标识
         */
        public int id
        {
                get;
                set;
        }
        
        /**
         * stone
         */
        public string award
        {
                get;
                set;
        }
        
        /**
         * 价格
         */
        public int price
        {
                get;
                set;
        }
  
        /**
         * 最大购买数
         */
        public int max
        {
                get;
                set;
        }
        /**
         * vip等级
         */
        public int vip
        {
                get;
                set;
        }
		public Base_planSnatch(string data)
		{
				SetData(data);
		}
		
		/// <summary>
		/// Reads the pieces that ToArray('#') yields by position, so "7#stone#50#3#2" gives id 7,
		/// award "stone", price 50, max 3 and vip 2. Fewer than five pieces, or a non-numeric value
		/// in a number slot, throws.
		/// </summary>
		public void SetData(string data)
		{
			string[] str=data.ToArray('#');
			id=int.Parse(str[0]);
			award=str[1];
			price=int.Parse(str[2]);
			max=int.Parse(str[3]);
			vip=int.Parse(str[4]);
		}
}
