using System.Collections.Generic;
using LitJson;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One task of a seven-day event tab: title, progress, awards and one button. Status 1 claims the
/// award (SevenAct.getAward with the task's line index), 0 jumps to where the task is done, 2 is
/// claimed. A task of a day that is over (sortId 4) only shows greyed.
/// </summary>
public class ActivityCrazyCell : MonoBehaviour
{
	[SerializeField]
	Text txtTitle;
	[SerializeField]
	Text txtProgress;
	[SerializeField]
	Transform awardParent;
	[SerializeField]
	Button btn;
	/// <summary>
	/// Labels of the button for claim, go and claimed.
	/// </summary>
	[SerializeField]
	GameObject objGet;
	[SerializeField]
	GameObject objGo;
	[SerializeField]
	GameObject objDone;

	ActivityCrazyPanelData data;
	List<CommonCell> cells = new List<CommonCell>();

	public void SetContent(ActivityCrazyPanelData _data)
	{
		data = _data;
		txtTitle.text = data.title;
		txtProgress.text = Mathf.Min(data.sum, data.sumMax) + "/" + data.sumMax;

		string[] awards = StringExtensions.ToArray(data.awards, '&', true, true);
		for (int i = 0; i < awards.Length; i++)
		{
			if (i >= cells.Count)
			{
				cells.Add(CommonCell.Create(awardParent));
			}
			cells[i].gameObject.SetActive(true);
			cells[i].Data = new CommonCellData(awards[i], 0);
		}
		for (int i = awards.Length; i < cells.Count; i++)
		{
			cells[i].gameObject.SetActive(false);
		}

		bool over = data.sortId == 4;
		bool grey = over || data.status == 2 || (data.status == 0 && string.IsNullOrEmpty(data.jumpKey));
		btn.interactable = !grey;
		Func.SetGrey(btn.gameObject, grey);
		objGet.SetActive(data.status == 1);
		objGo.SetActive(data.status == 0);
		objDone.SetActive(data.status == 2);
	}

	public void OnClickBtn()
	{
		if (data == null)
		{
			return;
		}
		if (data.status == 1)
		{
			JsonData json = new JsonData();
			json["id"] = data.id;
			json["index"] = data.index;
			SocketController.api("SevenAct.getAward", json, delegate (JsonData d)
			{
				if (d.Keys.Contains("addWards"))
				{
					DataPort.tip.ViewAwardList(d["addWards"].ToString());
				}
				if (ActivityCrazyController.instances != null)
				{
					ActivityCrazyController.instances.SelectDay(-1);
				}
			});
		}
		else if (data.status == 0 && data.sortId != 4 && !string.IsNullOrEmpty(data.jumpKey))
		{
			MainController.CloseUI("ActivityCrazy");
			MissionListController.jumpToStr(data.jumpKey, string.Empty);
		}
	}
}
