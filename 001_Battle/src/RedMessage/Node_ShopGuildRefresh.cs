/*
 * Red while the ShopGuild refresh count is positive. Open when the guild shop function is open.
 */
namespace RedMessage
{
	public class Node_ShopGuildRefresh : Node_Red
	{
		public override bool GetSelfRed()
		{
			return DataPort.redV2.GetShopRefreshData(TypeShopRefresh.ShopGuild) > 0;
		}

		public override bool SetOpenSelf()
		{
			return OpenFunc.IsOpen(BtnFuncCellType.g公会商店);
		}
	}
}
