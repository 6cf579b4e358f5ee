/*
 * Shows the result of one King of Battle match record from DataPort.kingOfBattle.KOB16record: both
 * players' names, servers, win count, score, portraits and which side won. OnBeforeShowC calls
 * GetData, which fills the labels, creates or reuses the two CommonCell portraits, moves the win
 * marker under the winner's slot, then gives the two players' team lists to the base list and
 * calls Reload. Each row goes to KOBBattleResultCell with its index, 0 for user1 and 1 for user2.
 * OnDestroy clears both portraits.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DarkTonic.MasterAudio;
using LitJson;

/// <summary>
/// 王者之战战报界面
/// </summary>
public class KOBBattleResult : DataListController<List<List<FSTeamVo>>>
{
	#region Private Property
	/// <summary>
	/// 2个主将根节点
	/// </summary>
	[SerializeField]
	GameObject[] objRole;

	/// <summary>
	/// 主将名称
	/// </summary>
	[SerializeField]
	LanguageLabel[] txtName;

	/// <summary>
	/// 主将服名
	/// </summary>
	[SerializeField]
	LanguageLabel[] txtServerName;

	/// <summary>
	/// 比分
	/// </summary>
	[SerializeField]
	TMPro.TextMeshProUGUI txtNum;

	/// <summary>
	/// 积分
	/// </summary>
	[SerializeField]
	TMPro.TextMeshProUGUI txtSocre;

	/// <summary>
	/// 提示图片
	/// </summary>
	[SerializeField]
	GameObject[] objTipSpr;

	/// <summary>
	/// 提示
	/// </summary>
	[SerializeField]
	GameObject objTip;
	#endregion

	#region Private Property
	/// <summary>
	/// Holds two entries, user1's team groups and then user2's; each entry becomes one row.
	/// </summary>
	List<List<List<FSTeamVo>>> listData;
	CommonCell commonCellLeft;
	CommonCell commmonCellRight;
	#endregion

	#region MonoBehaviour Lifecycle
	#endregion

	#region Public Function
	#endregion

	#region Private Function
	public void OnBeforeShowC()
	{
		GetData();
	}

	private void GetData()
	{
		listData = new List<List<List<FSTeamVo>>>();
		listData.Add(DataPort.kingOfBattle.KOB16record.listTeam1);
		listData.Add(DataPort.kingOfBattle.KOB16record.listTeam2);

		txtName[0].text = DataPort.kingOfBattle.KOB16record.user1.userName;
		txtName[1].text = DataPort.kingOfBattle.KOB16record.user2.userName;

		txtServerName[0].text = DataPort.kingOfBattle.KOB16record.user1.serverName;
		txtServerName[1].text = DataPort.kingOfBattle.KOB16record.user2.serverName;

		txtNum.text = DataPort.kingOfBattle.KOB16record.user1.numWin + ":" + DataPort.kingOfBattle.KOB16record.user2.numWin;
		txtSocre.text = DataPort.kingOfBattle.KOB16record.user1.record + ":" + DataPort.kingOfBattle.KOB16record.user2.record;

		// The portraits are created once and reused, so a later GetData call does not stack extra
		// cells.
		if (commonCellLeft == null)
		{
			commonCellLeft = CommonCell.Create(objRole[0].transform);
		}

		if (commmonCellRight == null)
		{
			commmonCellRight = CommonCell.Create(objRole[1].transform);
		}

		// The portrait id is "p_" + rid + ":0", so rid 1024 gives "p_1024:0", the same form the
		// pet strings in KOBBattleResultCellC use.
		CommonCellData cellDataLeft = new CommonCellData("p_" + DataPort.kingOfBattle.KOB16record.user1.rid + ":0");
		CommonCellData cellDataRight = new CommonCellData("p_" + DataPort.kingOfBattle.KOB16record.user2.rid + ":0");
		commonCellLeft.Data = cellDataLeft;
		commonCellLeft.setStar(false);
		commmonCellRight.Data = cellDataRight;
		commmonCellRight.setStar(false);

		// A win value of 1 puts the marker under the first slot, which is user1's side; any other
		// value puts it under the second.
		if (DataPort.kingOfBattle.KOB16record.win == 1)
		{
			// worldPositionStays false keeps the marker's local offset, so it sits in the same
			// place inside either slot.
			objTip.transform.SetParent(objTipSpr[0].transform, false);
		}
		else
		{
			objTip.transform.SetParent(objTipSpr[1].transform, false);
		}

		// This must be set before Reload, because rows are drawn from dataList through
		// OnUpdateCell.
		dataList = listData;
		Reload();
	}

	protected override void OnUpdateCell(RectTransform cell, int i)
	{
		KOBBattleResultCell cellScr = cell.GetComponent<KOBBattleResultCell>();
		cellScr.SetContent(dataList[i], i);
	}
	#endregion
	#region Protected And Public
	public override void OnDestroy()
	{
		if (commonCellLeft != null)
		{
			commonCellLeft.Clear();
		}
		commonCellLeft = null;

		if (commmonCellRight != null)
		{
			commmonCellRight.Clear();
		}
		commmonCellRight = null;
	}
	#endregion
}
