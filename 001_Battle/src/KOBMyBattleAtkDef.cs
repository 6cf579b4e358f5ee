/*
 * Team list used both for attack, the top list given a callback, and for defense, the bottom list
 * given none, in KOBMyBattle. Each row gets its team, index and CallBackTeam, which passes a row's
 * click to the stored callback and does nothing when none was given.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using LitJson;

/// <summary>
/// 王者昨日是战况区分攻击和防守
/// </summary>
public class KOBMyBattleAtkDef : DataListController<FSTeamVo>
{
	#region Private Property
	Action<FSTeamVo, int> callBack;
	#endregion

	#region MonoBehaviour Lifecycle
	#endregion

	#region Public Function
	public void SetContent(List<FSTeamVo> _listTeam, Action<FSTeamVo, int> _callBack = null)
	{
		callBack = _callBack;
		dataList = _listTeam;
		Reload();
	}
	#endregion
	#region Private Function
	protected override void OnUpdateCell(RectTransform cell, int i)
	{
		KOBMyBattleAtkDefCell cellScr = cell.GetComponent<KOBMyBattleAtkDefCell>();
		cellScr.SetContent(dataList[i], i, CallBackTeam);
	}

	private void CallBackTeam(FSTeamVo obj, int _index)
	{
		if (callBack != null)
		{
			callBack(obj, _index);
		}
	}
	#endregion

	#region Protected And Public
	#endregion
}
