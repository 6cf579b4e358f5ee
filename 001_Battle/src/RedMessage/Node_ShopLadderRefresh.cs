/*
 * Red while the ShopLadder refresh count is positive. Open when the arena shop function is open.
 */
namespace RedMessage
{
	public class Node_ShopLadderRefresh : Node_Red
	{
		public override bool GetSelfRed()
		{
			return DataPort.redV2.GetShopRefreshData(TypeShopRefresh.ShopLadder) > 0;
		}

		public override bool SetOpenSelf()
		{
			return OpenFunc.IsOpen(BtnFuncCellType.j竞技商店);
		}
	}
}
