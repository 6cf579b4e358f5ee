/// <summary>
/// Holds a cell reference, two long-touch flags and a count starting at 1.
/// </summary>
public class EquipMaterialCellBehaviourVo
{
	public EquipMaterialCell cell;

	public bool isLongTouch;

	public bool isFirstLongTouch;

	public int num = 1;
}
