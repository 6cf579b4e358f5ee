/// <summary>
/// Indexes into the EQUIP_MASTER_DATA game config: 0 and 1 are the strengthen master's level cap
/// and level step (EquipStrengthenController), 2 and 3 the same for the refine master.
/// </summary>
public enum EquipMaster
{
	strengthenLvMax = 0,
	strengthenRange = 1,
	refineLvMax = 2,
	refineRange = 3,
}
