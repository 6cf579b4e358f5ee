/*
 * Row for a snatch activity item: award string, unit price, daily purchase limit and VIP
 * requirement.
 */
namespace GM
{
	using SimpleSQL;

	public class  Base_activitySnatch{
		[PrimaryKey]
		public int id {get; set;}
		/*发放的奖品 格式:物品类型,物品id,物品数量*/
		public string award {get; set;}
		/*单价*/
		public int price {get; set;}
		/*单日最大购买量*/
		public int max {get; set;}
		/*VIP购买限制*/
		public int vip {get; set;}
	}
}
