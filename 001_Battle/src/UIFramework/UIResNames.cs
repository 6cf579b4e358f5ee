/// <summary>
/// Names of the panels opened by resource name (the same strings as in UIViewName).
/// </summary>
public static class UIResNames
{
	public const string Charge = UIViewName.CHARGE;
	public const string HeroPet = UIViewName.HEROPET;
	public const string HeroPetFoster = UIViewName.HEROPETFOSTER;
	public const string HeroUpExp = UIViewName.HERO_UP_EXP;
	public const string TipStoneConfirm = UIViewName.TIP_STONE_CONFIRM;
	public const string TipSuperEquipEvo = UIViewName.TIP_SUPER_EQUIP_EVO;
	public const string TipSuperEquipEvoFail = UIViewName.TIP_SUPER_EQUIP_EVO_FAIL;
	public const string TipSys = UIViewName.TIP_SYS;
	public const string TipUseGet = UIViewName.TIP_USEGET;
	public const string TipUserInfo = UIViewName.TIP_USERINFO;
}
