using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One mission of the mission panel (a main or a daily mission): name, hint, progress, awards and
/// whether it can be claimed. A click hands the cell to the panel.
/// </summary>
public class MissionCellViewPresenter : MonoBehaviour
{
	[SerializeField]
	private Text txtName;

	[SerializeField]
	private Text txtInfo;

	[SerializeField]
	private Text txtProgress;

	[SerializeField]
	private Transform awardParent;

	[SerializeField]
	private RectTransform awardCell;

	[SerializeField]
	private GameObject canGet;

	private Action<MissionCellViewPresenter> onClick;

	public User_mission UserMission { get; private set; }

	public User_mission_daily UserMissionDaily { get; private set; }

	/// <summary>
	/// Shows the main mission, or the daily one when mission is null.
	/// </summary>
	public void SetMission(User_mission mission, User_mission_daily missionDaily, Action<MissionCellViewPresenter> _onClick)
	{
		UserMission = mission;
		UserMissionDaily = missionDaily;
		onClick = _onClick;
		string award;
		int progress, need;
		if (mission != null)
		{
			txtName.text = mission.BaseMission.name;
			txtInfo.text = mission.BaseMission.info;
			award = mission.BaseMission.award;
			progress = mission.progress;
			need = mission.BaseMission.c_num;
		}
		else
		{
			txtName.text = missionDaily.BaseMissionDaily.name;
			txtInfo.text = missionDaily.BaseMissionDaily.info;
			award = missionDaily.BaseMissionDaily.award;
			progress = missionDaily.progress;
			need = missionDaily.BaseMissionDaily.num;
		}
		txtProgress.text = Mathf.Min(progress, need) + "/" + need;
		canGet.SetActive(progress >= need);
		for (int i = awardParent.childCount - 1; i >= 0; i--)
		{
			Destroy(awardParent.GetChild(i).gameObject);
		}
		string[] awards = (award ?? string.Empty).Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
		for (int i = 0; i < awards.Length; i++)
		{
			RectTransform awardRes = Instantiate(awardCell);
			awardRes.GetComponent<MissionAwardCellViewPresenter>().init(awards[i], awardParent);
		}
	}

	public void OnClick()
	{
		if (onClick != null)
		{
			onClick(this);
		}
	}
}
