/*
 * Red while the ShopCallHero refresh count is positive. Open only when the shop function is open
 * and InBoxLimitShop is true.
 */
namespace RedMessage
{
	public class Node_ShopCallHeroRefresh : Node_Red
	{
		public override bool GetSelfRed()
		{
			return DataPort.redV2.GetShopRefreshData(TypeShopRefresh.ShopCallHero) > 0;
		}

		public override bool SetOpenSelf()
		{
			return OpenFunc.IsOpen(BtnFuncCellType.s商店) && DataPort.box.InBoxLimitShop;
		}
	}
}
