using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A new-server ranking of the activity panel: its text, the time left and its rewards by rank
/// range (Base_newranking_award rows of the ranking's type). Each reward row is a copy of
/// rowTemplate, whose Text shows the ranks and whose awardParent holds the award cells.
/// </summary>
public class NewServerRank : MonoBehaviour
{
	[SerializeField]
	Text txtName;
	[SerializeField]
	Text txtInfo;
	[SerializeField]
	Text txtTime;
	[SerializeField]
	Transform rowParent;
	[SerializeField]
	Text rowTemplate;

	Base_newranking data;

	public void SetContent(string rankName)
	{
		data = DataPort.activity.ListBaseNewranking.Find(d => d.name == rankName);
		if (data == null)
		{
			return;
		}
		txtName.text = data.name;
		txtInfo.text = data.info;
		rowTemplate.gameObject.SetActive(false);
		List<Base_newranking_award> awards = DataPort.activity.ListBaseNewrankingAward.FindAll(d => d.type == data.type);
		awards.Sort((x, y) => x.rmin.CompareTo(y.rmin));
		foreach (Base_newranking_award award in awards)
		{
			Text row = Instantiate(rowTemplate, rowParent, false);
			row.gameObject.SetActive(true);
			row.text = award.rmin == award.rmax ? award.rmin.ToString() : award.rmin + "-" + award.rmax;
			string[] items = StringExtensions.ToArray(award.award, '&', true, true);
			for (int i = 0; i < items.Length; i++)
			{
				CommonCell.Create(row.transform, new CommonCellData(items[i], 0));
			}
		}
		CancelInvoke("UpdateTime");
		InvokeRepeating("UpdateTime", 0f, 1f);
	}

	void UpdateTime()
	{
		int time = data.endtime - Singleton.Instance.curServerTime;
		if (time <= 0)
		{
			txtTime.text = Language.Get(17039);
			CancelInvoke("UpdateTime");
			return;
		}
		txtTime.text = time > 86400 ? Func.dateFormatDay(time) : Func.dateFormat("h:m:s", time, false, false);
	}
}
