/*
 * Lists received invites from DataPort.worldBoss.queueNotSortInviteLog as the second help tab.
 * Each row gets Callback, which reloads from the shared log after a row removes its own entry.
 * OnClickClear clears the invites on the server, then empties the shared log.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using LitJson;

/// <summary>
/// 	世界Boss帮助
/// </summary>
public class WorldBossInvite : DataListController<User_worldboss_invite>
{
	[SerializeField] private Text txtNoLog;
	public void SetContent(bool _isShow)
	{
		base.gameObject.transform.SetLocalScaleX(_isShow?1:0);
		if (!_isShow)
		{
			return;
		}
		dataList = DataPort.worldBoss.queueNotSortInviteLog;
		Reload();
		txtNoLog.transform.SetLocalScaleX(dataList.Count <= 0?1:0);

	}
	
	protected override void OnUpdateCell(RectTransform cell, int i) {
		WorldBossInviteCell bc = cell.GetComponent<WorldBossInviteCell>();
		// Callback is passed on every bind, because rows are reused across entries.
		bc.SetContent(dataList[i],Callback);
	}

	//回调
	private void Callback()
	{
		// The shared log is read again because WorldBossInviteCell has already removed the entry
		// through RemoveInviteLog before calling back.
		dataList = DataPort.worldBoss.queueNotSortInviteLog;
		Reload();
	}
	
	public void OnClickClear()
	{
		if (DataPort.worldBoss.queueNotSortInviteLog.Count <= 0)
		{
			return;
		}
		JsonData jdc = new JsonData();
		SocketController.api ("WorldBoss.clear_invite", jdc, (d) => {
			DataPort.worldBoss.queueNotSortInviteLog = new List<User_worldboss_invite>();
			dataList = DataPort.worldBoss.queueNotSortInviteLog;
			txtNoLog.transform.SetLocalScaleX(dataList.Count <= 0?1:0);
			Reload();
		});
	}
	

}
