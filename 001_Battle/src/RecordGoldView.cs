using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Record side of the gold pointing panel: before the first exchange of the day a hint, after it
/// today's exchanges, newest first, as "spar → gold" with the crit multiple.
/// </summary>
public class RecordGoldView : MonoBehaviour
{
	[SerializeField]
	private GameObject firstTip;
	[SerializeField]
	private GameObject recordList;
	[SerializeField]
	private Text txtRecord;

	public void Show(GoldPointingModel.GoldenType type)
	{
		gameObject.SetActive(true);
		bool first = type == GoldPointingModel.GoldenType.FIRST;
		firstTip.SetActive(first);
		recordList.SetActive(!first);
		if (first)
		{
			return;
		}
		List<User_gold_pointing> records = DataPort.goldPointting.GetAllUserGoldPoint();
		StringBuilder sb = new StringBuilder();
		for (int i = records.Count - 1; i >= 0; i--)
		{
			sb.Append(Func.Obj2StringNumber(records[i].spar, -1)).Append(" → ").Append(Func.Obj2StringNumber(records[i].gold, -1));
			if (records[i].multiple > 1)
			{
				sb.Append(" x").Append(records[i].multiple);
			}
			sb.Append('\n');
		}
		txtRecord.text = sb.ToString();
	}
}
