/// <summary>
/// Holds integer tab constants TAB_HERO, TAB_EQUIP and TAB_EF: 1, 2, 4.
/// </summary>
public class ForgeTip
{
    public const int TAB_HERO = 1;
    public const int TAB_EQUIP = 2;
    public const int TAB_EF = 4;
}
