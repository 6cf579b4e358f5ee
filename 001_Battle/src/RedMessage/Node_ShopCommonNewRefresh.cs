/*
 * Red while the ShopCommonNew refresh count is positive. Open when the shop function is open.
 */
namespace RedMessage
{
	public class Node_ShopCommonNewRefresh : Node_Red
	{
		public override bool GetSelfRed()
		{
			return DataPort.redV2.GetShopRefreshData(TypeShopRefresh.ShopCommonNew) > 0;
		}

		public override bool SetOpenSelf()
		{
			return OpenFunc.IsOpen(BtnFuncCellType.s商店);
		}
	}
}
