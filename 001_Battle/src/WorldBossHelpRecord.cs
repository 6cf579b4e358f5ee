/*
 * Lists the player's help records from DataPort.worldBoss.queueNotSortLog as the third help tab.
 * SetContent reloads only when the panel is shown. OnClickClear clears the records on the server
 * and, once the server replies, empties the shared log and reloads. txtNoLog is visible whenever
 * the list is empty.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using LitJson;

/// <summary>
/// 世界Boss帮助
/// </summary>
public class WorldBossHelpRecord : DataListController<User_worldboss>
{
	[SerializeField] private Text txtNoLog;
	public void SetContent(bool _isShow)
	{
		base.gameObject.transform.SetLocalScaleX(_isShow?1:0);
		if (!_isShow)
		{
			return;
		}
		dataList = DataPort.worldBoss.queueNotSortLog;
		Reload();
		txtNoLog.transform.SetLocalScaleX(dataList.Count <= 0?1:0);

	}
	
	protected override void OnUpdateCell(RectTransform cell, int i) {
		WorldBossHelpRecordCell bc = cell.GetComponent<WorldBossHelpRecordCell>();
		bc.SetContent(dataList[i]);
	}
	
	public void OnClickClear()
	{
		if (DataPort.worldBoss.queueNotSortLog.Count <= 0)
		{
			return;
		}
		JsonData jdc = new JsonData();
		SocketController.api ("WorldBoss.clear_worldboss", jdc, (d) => {
			// The shared log is replaced with a new list, and dataList is pointed at that list so
			// the view matches DataPort.
			DataPort.worldBoss.queueNotSortLog = new List<User_worldboss>();
			dataList = DataPort.worldBoss.queueNotSortLog;
			Reload();
			txtNoLog.transform.SetLocalScaleX(dataList.Count <= 0?1:0);
		});
	}
	
	private void OnDestroy ()
	{
	}


}
