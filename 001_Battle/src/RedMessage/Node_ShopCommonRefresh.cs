/*
 * Red while the ShopCommon refresh count is positive. Open when the shop function is open.
 */
namespace RedMessage
{
	public class Node_ShopCommonRefresh : Node_Red
	{
		public override bool GetSelfRed()
		{
			return DataPort.redV2.GetShopRefreshData(TypeShopRefresh.ShopCommon) > 0;
		}

		public override bool SetOpenSelf()
		{
			return OpenFunc.IsOpen(BtnFuncCellType.s商店);
		}
	}
}
