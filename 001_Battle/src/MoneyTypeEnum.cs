/// <summary>
/// Keys of MainTop.SetMoneyTypeDic, i.e. which currency the top bar shows while a panel is open.
/// target_furniture is the guild contribution (User.consCoin, key 7) shown in the guild hub.
/// </summary>
public static class MoneyTypeEnum
{
	public const int target_furniture = 7;
}
