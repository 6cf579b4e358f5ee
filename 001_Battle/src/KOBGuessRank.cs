/*
 * Betting screen where the player picks three players from the top-16 list and sets a stake.
 * OnBeforeShowC creates three hidden portrait cells, then GetData requests the betting data. The
 * reply fills KOBGuessRankData, sets the stake and buttons from flagBet, and draws the portraits
 * and the list. Rows call CheckIsSelected, SelectNumMax, SetSelecedStatus and SetUnSelecedStatus,
 * which read or edit listUsersB, the selected uids, and redraw the portraits and the count. Add
 * and reduce move the stake by betEach within betMin and betMax. Confirm sends the three uids and
 * the stake, then locks the screen.
 */
using System.Collections.Generic;
using LitJson;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 王者之战竞猜排行
/// </summary>
public class KOBGuessRank : DataListController<FSUserVo>
{
	#region Private Property
	[SerializeField]
	TMPro.TextMeshProUGUI num;

	[SerializeField]
	Text txtSelect;

	[SerializeField]
	TMPro.TextMeshProUGUI txtBtnComfirm;

	[SerializeField]
	GameObject[] roles;

	[SerializeField]
	Button btnComfirm;

	[SerializeField]
	Button btnAdd;

	[SerializeField]
	Button btnReduction;
	#endregion

	#region Private Property
	KOBGuessRankData kobGuessRankData;

	int curNum;

	int selectNumMax;

	/// <summary>
	/// Serves as the number of portrait slots, the cap on picks and the count confirm needs.
	/// </summary>
	int roleNumMax = 3;

	List<CommonCell> commonCells = new List<CommonCell>();
	#endregion

	#region MonoBehaviour Lifecycle
	#endregion

	#region Public Function

	#endregion

	#region Private Function
	public void OnBeforeShowC()
	{
		for (int i = 0, n = roleNumMax; i < n; i++)
		{
			CommonCell commonCell = CommonCell.Create(roles[i].transform);
			commonCell.gameObject.SetActive(false);
			commonCells.Add(commonCell);
		}

		GetData();
	}

	private void GetData()
	{
		JsonData data = new JsonData();
		SocketController.api("FightServers.GetBettingData", data, (JsonData d) =>
		{
			kobGuessRankData = new KOBGuessRankData();
			kobGuessRankData.SetData(d);

			if (kobGuessRankData.flagBet == 1)
			{
				btnAdd.gameObject.SetActive(false);
				btnReduction.gameObject.SetActive(false);
				Func.SetGrey(btnComfirm.gameObject, true);
				txtBtnComfirm.text = Language.Get(54030);
				// After a bet, the stake shown is the amount already placed.
				curNum = kobGuessRankData.numBet;
			}
			else
			{
				Func.SetGrey(btnComfirm.gameObject, false);
				// Before a bet, the starting stake is one betEach step.
				curNum = kobGuessRankData.betEach;
				txtBtnComfirm.text = Language.Get(54011);
			}

			SetTxtNum();
			SetTxtSelect();
			LoadRole();

			dataList = kobGuessRankData.listUsers;
			Reload();
		});
	}

	protected override void OnUpdateCell(RectTransform cell, int i)
	{
		KOBGuessRankCell cellScr = cell.GetComponent<KOBGuessRankCell>();
		cellScr.SetContent(dataList[i], kobGuessRankData, this);
	}

	/// <summary>
	/// 检查用户是否是被选中的
	/// </summary>
	/// <returns></returns>
	public bool CheckIsSelected(FSUserVo _fsUserVo)
	{
		for (int i = 0, n = kobGuessRankData.listUsersB.Count; i < n; i++)
		{
			// listUsersB holds ints and uid is a string, so each id is compared as text.
			if (_fsUserVo.uid.Equals(kobGuessRankData.listUsersB[i].ToString()))
			{
				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// 检查选中数量是否超过3个
	/// </summary>
	/// <returns></returns>
	public bool SelectNumMax()
	{
		return kobGuessRankData.listUsersB.Count >= roleNumMax;
	}

	public void SetSelecedStatus(FSUserVo _fsUserVo)
	{
		// The uid is parsed to int so it matches the form of the listUsersB entries.
		kobGuessRankData.listUsersB.Add(int.Parse(_fsUserVo.uid));
		LoadRole();
		SetTxtSelect();
	}

	public void SetUnSelecedStatus(FSUserVo _fsUserVo)
	{
		for (int i = 0, n = kobGuessRankData.listUsersB.Count; i < n; i++)
		{
			if (_fsUserVo.uid.Equals(kobGuessRankData.listUsersB[i].ToString()))
			{
				// Only the first match is removed, and the break stops the loop before indices
				// shift.
				kobGuessRankData.listUsersB.RemoveAt(i);
				break;
			}
		}

		LoadRole();
		SetTxtSelect();
	}

	private void SetTxtNum()
	{
		num.text = curNum.ToString();
	}

	private void SetTxtSelect()
	{
		txtSelect.text = Language.Get(54032, new string[] { kobGuessRankData.listUsersB.Count.ToString() });
	}

	private void LoadRole()
	{
		int i = 0, n = roleNumMax;
		string roleId = string.Empty;
		for (i = 0; i < n; i++)
		{
			// Slot i shows the i-th selected user's portrait; a slot past the selection count, or
			// one whose uid is not in listUsers, is hidden.
			roleId = GetRoleId(i);
			if (roleId.Equals(string.Empty))
			{
				commonCells[i].gameObject.SetActive(false);
			}
			else
			{
				commonCells[i].gameObject.SetActive(true);
				CommonCellData data = new CommonCellData("p_" + roleId + ":0");
				commonCells[i].Data = data;
				commonCells[i].setStar(false);
			}
		}
	}

	private string GetRoleId(int _index)
	{
		if (_index >= kobGuessRankData.listUsersB.Count)
		{
			return string.Empty;
		}

		for (int i = 0, n = kobGuessRankData.listUsers.Count; i < n; i++)
		{
			if (kobGuessRankData.listUsers[i].uid.Equals(kobGuessRankData.listUsersB[_index].ToString()))
			{
				return kobGuessRankData.listUsers[i].rid;
			}
		}

		return string.Empty;
	}

	public void OnClickAdd()
	{
		// For example, with betEach 10 and betMax 50, a stake of 50 blocks further adding.
		if (curNum >= kobGuessRankData.betMax)
		{
			return;
		}

		curNum += kobGuessRankData.betEach;
		SetTxtNum();
	}

	public void OnClickReduction()
	{
		if (curNum <= kobGuessRankData.betMin)
		{
			return;
		}

		curNum -= kobGuessRankData.betEach;
		SetTxtNum();
	}

	public void OnClickComfirm()
	{
		if (kobGuessRankData.flagBet == 1)
		{
			return;
		}

		// Rows refuse more than three picks, so confirm goes ahead only with exactly three.
		if (!SelectNumMax())
		{
			DataPort.tip.ViewSys(Language.Get(54031));
			return;
		}

		// The stake is checked against the player's fsCoin before any request is sent.
		if (DataPort.user.data.fsCoin < curNum)
		{
			DataPort.tip.ViewSys(Language.Get(54062));
			return;
		}

		JsonData data = new JsonData();
		data["uid1"] = kobGuessRankData.listUsersB[0];
		data["uid2"] = kobGuessRankData.listUsersB[1];
		data["uid3"] = kobGuessRankData.listUsersB[2];
		data["betting"] = curNum;
		SocketController.api("FightServers.Betting", data, (JsonData d) =>
		{
			// A successful reply marks the bet as placed and locks the controls the same way
			// GetData does when flagBet is 1.
			kobGuessRankData.flagBet = 1;
			btnAdd.gameObject.SetActive(false);
			btnReduction.gameObject.SetActive(false);
			Func.SetGrey(btnComfirm.gameObject, true);
			txtBtnComfirm.text = Language.Get(54030);
			curNum = kobGuessRankData.numBet;
		});
	}

	public void OnClickExplain()
	{
		DataPort.tip.ViewExplain(23);
	}
	#endregion

}
