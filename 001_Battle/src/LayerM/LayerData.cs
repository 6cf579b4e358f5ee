/*
 * Numbered layer slots from RoleTop 0 to None 13, mixing role, effect, UI and background entries.
 */
namespace LayerM
{
    public enum LayerData
    {
	    RoleTop	=0,
	    RoleMain =1,
	    RoleLeft =2,
		Boss =3,
	    RoleRightJ =4,
		RoleRightY =5,
		Thing=6,
		Tower=7,
		RoleLast =8,
        UI=9,
        EffFront = 10,
        EffBack = 11,
        Bg = 12,
	    None=13

    }
}
