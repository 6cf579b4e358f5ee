/*
 * One player row in the betting list, showing name, server, fight power, odds, and a selected mark
 * taken from KOBGuessRank. Clicking toggles the selection through KOBGuessRank. Nothing changes
 * once a bet is placed, and a new pick is refused when three are already selected.
 */
using UnityEngine;
using UnityEngine.UI;

public class KOBGuessRankCell : MonoBehaviour
{
	#region Private Property
	[SerializeField]
	Text txtName;

	[SerializeField]
	Text txtZone;

	[SerializeField]
	Text txtFight;

	[SerializeField]
	Text txtOdds;

	[SerializeField]
	Image imgSelected;
	#endregion

	#region Private Property
	FSUserVo fsUserVo;

	int flagBet;

	KOBGuessRank kobGuessRank;

	KOBGuessRankData kobGuessRankData;
	#endregion

	#region MonoBehaviour Lifecycle
	#endregion

	#region Public Function
	public void SetContent(FSUserVo _fsUserVo, KOBGuessRankData _kobGuessRankData, KOBGuessRank _kobGuessRank)
	{
		fsUserVo = _fsUserVo;
		kobGuessRank = _kobGuessRank;
		kobGuessRankData = _kobGuessRankData;

		txtName.text = fsUserVo.userName;
		txtZone.text = fsUserVo.serverName;
		txtFight.text = Func.NumAddUintComm(fsUserVo.fight);
		txtOdds.text = fsUserVo.ratio.ToString();

		imgSelected.gameObject.SetActive(kobGuessRank.CheckIsSelected(fsUserVo));
	}

	public void OnClickCell()
	{
		if (kobGuessRankData.flagBet == 1)
		{
			return;
		}

		// The mark's active state serves as this row's selected state.
		if (imgSelected.gameObject.activeSelf)
		{
			imgSelected.gameObject.SetActive(false);
			kobGuessRank.SetUnSelecedStatus(fsUserVo);
		}
		else
		{
			if (kobGuessRank.SelectNumMax())
			{
				return;
			}

			imgSelected.gameObject.SetActive(true);
			kobGuessRank.SetSelecedStatus(fsUserVo);
		}
	}
	#endregion

	#region Private Function
	#endregion
}
