/*
 * Shows the player's current King of Battle round. The round label comes from curR: 16, 8, 4 or 2,
 * and any other value leaves it empty. The player's name and server come from KOB16record.user1.
 * Enemy teams appear in the top list and the player's own teams in the bottom list. Clicking fight
 * on an enemy team opens KOBMyBattleAttack with that team, its index and the player's attacking
 * teams, which are built once from KOB16record.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 我的王者之战
/// </summary>
public class KOBMyBattle : MonoBehaviour
{
	#region Private Property
	[SerializeField]
	LanguageLabel txtInfo;

	[SerializeField]
	LanguageLabel txtName;

	[SerializeField]
	LanguageLabel txtZone;

	[SerializeField]
	KOBMyBattleAtkDef kobMyBattleAtkDefTop;

	[SerializeField]
	KOBMyBattleAtkDef KkobMyBattleAtkDefBottom;
	#endregion

	#region Private Property
	List<FSTeamVo> listTeamEnemy;

	List<FSTeamVo> listTeamMy;

	List<FSTeamVo> lsitMyTeamAttack;
	#endregion

	#region MonoBehaviour Lifecycle

	#endregion

	#region Public Function
	public void OnBeforeShowC()
	{
		SetContent();
	}

	public void SetContent()
	{
		string strR = string.Empty;
		if (DataPort.kingOfBattle.KOB16ToChampionData.curR == 16)
		{
			strR = Language.Get(54033);
		}
		else if (DataPort.kingOfBattle.KOB16ToChampionData.curR == 8)
		{
			strR = Language.Get(54034);
		}
		else if (DataPort.kingOfBattle.KOB16ToChampionData.curR == 4)
		{
			strR = Language.Get(54035);
		}
		else if (DataPort.kingOfBattle.KOB16ToChampionData.curR == 2)
		{
			strR = Language.Get(54036);
		}

		txtInfo.text = strR;
		txtName.text = DataPort.kingOfBattle.KOB16record.user1.userName;
		txtZone.text = Language.Get(54037, new string[] { DataPort.kingOfBattle.KOB16record.user1.serverName });

		listTeamEnemy = DataPort.kingOfBattle.KOB16ToChampionData.listEnemyTeam;
		listTeamMy = DataPort.kingOfBattle.KOB16ToChampionData.listMyTeam;

		kobMyBattleAtkDefTop.SetContent(listTeamEnemy, OnClickFight);
		KkobMyBattleAtkDefBottom.SetContent(listTeamMy);
	}
	#endregion
	#region Private Function

	private void OnClickFight(FSTeamVo obj, int _index)
	{
		// Built on the first click and kept for the object's life, so later changes to KOB16record
		// are not picked up.
		if (lsitMyTeamAttack == null)
		{
			lsitMyTeamAttack = GetListTeam(DataPort.kingOfBattle.KOB16record.listTeam1, DataPort.kingOfBattle.KOB16record.listTeam2);
		}

		KOBMyBattleAttackData _data = new KOBMyBattleAttackData();
		_data.listTeam = lsitMyTeamAttack;
		_data.fsTeamVoEnemy = obj;
		_data.teamIndex = _index;

		MainController.OpenUI("KOBMyBattleAttack", MainController.ContainerFrontTop, _data);
	}

	/// <summary>
	/// Takes the first team of each group whose uid matches the current user, from the listTeam1
	/// groups first and then from listTeam2.
	/// </summary>
	private List<FSTeamVo> GetListTeam(List<List<FSTeamVo>> _listTeam1, List<List<FSTeamVo>> _listTeam2)
	{
		List<FSTeamVo> list = new List<FSTeamVo>();
		int i = 0, n = _listTeam1.Count;
		for (i = 0; i < n; i++)
		{
			int j = _listTeam1[i].Count;
			if (j != 0)
			{
				if (_listTeam1[i][0].uid.Equals(DataPort.user.data.uid.ToString()))
				{
					list.Add(_listTeam1[i][0]);
				}
			}
		}

		n = _listTeam2.Count;
		for (i = 0; i < n; i++)
		{
			int j = _listTeam2[i].Count;
			if (j != 0)
			{
				if (_listTeam2[i][0].uid.Equals(DataPort.user.data.uid.ToString()))
				{
					list.Add(_listTeam2[i][0]);
				}
			}
		}

		// Pads with nulls up to the group count of listTeam2, which n still holds. For example, 3
		// groups and 1 match give [team, null, null]; when the matches already reach n, nothing is
		// added.
		int num = list.Count;
		for (i = 0; i < n; i++)
		{
			if (i >= num)
			{
				list.Add(null);
			}
		}

		return list;
	}
	#endregion
}
