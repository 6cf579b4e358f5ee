/// <summary>
/// What EquipPort.GetLowLevelEquip sorts by: QH (强化) the strengthen level, XL (精炼) the refine
/// rank (any value but 0).
/// </summary>
public enum EquipEnum
{
	QH = 0,
	XL = 1,
}
