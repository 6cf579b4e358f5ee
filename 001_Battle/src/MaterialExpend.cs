using TMPro;
using UnityEngine;

/// <summary>
/// One material of a hero foster (grow) step: the item cell and "owned/needed". Data is the cost
/// entry, e.g. "i_27:20".
/// </summary>
public class MaterialExpend : UIDataController<string>
{
	[SerializeField] private RectTransform rect_trans;
	[SerializeField] private TextMeshProUGUI txt_num;

	private CommonCell cell;

	/// <summary>
	/// True when the bag holds at least the amount needed.
	/// </summary>
	public bool isNumEnough { get; private set; }

	public override void UpdateUI()
	{
		base.UpdateUI();
		if (cell == null)
		{
			cell = CommonCell.Create(rect_trans);
		}
		cell.Data = new CommonCellData(Data);

		int need = Func.str2NumberInt(Data.ToArray(':')[1]);
		int has = DataPort.item.GetUserHasNum(Data);
		isNumEnough = has >= need;
		txt_num.text = Func.FormatItemNum(has, need, 99, "red");
	}
}
