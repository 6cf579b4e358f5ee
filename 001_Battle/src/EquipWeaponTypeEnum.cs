/// <summary>
/// Kind of an entry in the pet weapon list: an equipped pet item ("ep_") or a bag item ("i_").
/// </summary>
public enum EquipWeaponTypeEnum
{
	user_equipPet,
	user_item,
}
