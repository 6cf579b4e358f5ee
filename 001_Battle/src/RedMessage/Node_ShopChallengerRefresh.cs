/*
 * Red while the ShopChallenger refresh count is positive. Open when the challenger shop function
 * is open.
 */
namespace RedMessage
{
	public class Node_ShopChallengerRefresh : Node_Red
	{
		public override bool GetSelfRed()
		{
			return DataPort.redV2.GetShopRefreshData(TypeShopRefresh.ShopChallenger) > 0;
		}

		public override bool SetOpenSelf()
		{
			return OpenFunc.IsOpen(BtnFuncCellType.t挑战者商店);
		}
	}
}
