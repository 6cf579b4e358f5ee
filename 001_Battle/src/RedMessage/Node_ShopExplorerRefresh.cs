/*
 * Red while the ShopExplorer refresh count is positive. Open when the challenger shop function is
 * open.
 */
namespace RedMessage
{
	public class Node_ShopExplorerRefresh : Node_Red
	{
		public override bool GetSelfRed()
		{
			return DataPort.redV2.GetShopRefreshData(TypeShopRefresh.ShopExplorer) > 0;
		}

		public override bool SetOpenSelf()
		{
			return OpenFunc.IsOpen(BtnFuncCellType.t挑战者商店);
		}
	}
}
