/*
 * Red while the ShopFighter refresh count is positive. Open when the gladiator shop function is
 * open.
 */
namespace RedMessage
{
	public class Node_ShopFighterRefresh : Node_Red
	{
		public override bool GetSelfRed()
		{
			return DataPort.redV2.GetShopRefreshData(TypeShopRefresh.ShopFighter) > 0;
		}

		public override bool SetOpenSelf()
		{
			return OpenFunc.IsOpen(BtnFuncCellType.j角斗士商店);
		}
	}
}
