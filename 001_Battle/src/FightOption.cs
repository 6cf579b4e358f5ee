/*
 * Fills the in-battle options panel each time it is enabled, and toggles InGameManager's UI panel
 * on enable and disable. It shows the stage's pause title, one text per fight mission, and a star
 * for each mission marked passed last time. It hides the tip slots left over, and shows the lock
 * object only in tower fights.
 */
using Battle;
using DarkTonic.MasterAudio;
using DG.Tweening;
using M;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class FightOption : MonoBehaviour
{
	[SerializeField] private GameObject copyMission;
	[SerializeField] private TextMeshProUGUI txtName;
	[SerializeField] private GameObject[] tips;

	[SerializeField] private GameObject[] stars;
	[SerializeField] private TextMeshProUGUI[] txts;

	[SerializeField] private GameObject lockClose;

	private void OnEnable()
	{
		InGameManager.I.ViewUIPanel(true);
		SetCopyMission();
		ViewOthers();
	}


	private void OnDisable()
	{
		InGameManager.I.ViewUIPanel(false);
	}

	private void ViewOthers()
	{
		lockClose.SetActive(GameInfo.fightSType.isTower);
	}

	private void SetCopyMission()
	{
		copyMission.SetActive(true);
		txtName.text = GameInfo.fightSType.fightStartType.pauseTitle;
		var i = 0;
		// `i` is declared outside the loop so the next loop continues from the first slot without
		// a mission.
		for (var c = FightMission.listData.Count; i < c; i++)
		{
			txts[i].text = FightMission.listData[i].missionVo.info;
			var b = false;
			// A mission with no entry in lastPassMission keeps its star hidden.
			if (GameInfo.fightSType.fightStartType.lastPassMission.Count > i)
			{
				b = GameInfo.fightSType.fightStartType.lastPassMission[i];
			}

			stars[i].SetActive(b);
		}

		// The remaining slots up to three get their tips hidden; with 2 missions, only tips[2] is
		// turned off.
		for (; i < 3; i++)
		{
			tips[i].SetActive(false);
		}
	}
}
