/*
 * Lists the player's friends, sorted by GetMyFriendSort, as the first help tab and sends world
 * boss invites. Each row's invite button calls InvitePlayer with the friend's uid, which sends
 * WorldBoss.invite. The guild and invite-all buttons send WorldBoss.invite_once with type 0 or
 * type 1. Each send is stopped locally with a tip when today's invite limit minus used invites is
 * zero or less.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using static SocialBLL;
using LitJson;

/// <summary>
/// 	世界Boss帮助
/// </summary>
public class WorldBossMyFriends : DataListController<SocialFriendInfo>
{
	public void SetContent(bool _isShow)
	{
		base.gameObject.transform.SetLocalScaleX(_isShow?1:0);
		if (!_isShow)
		{
			return;
		}
		List<SocialFriendInfo> friendList = DataPort.social.Friends;
		friendList = DataPort.social.GetMyFriendSort(friendList);
		dataList = friendList;
		Reload();
	}
	
	protected override void OnUpdateCell(RectTransform cell, int i) {
		WorldBossMyFriendsCell bc = cell.GetComponent<WorldBossMyFriendsCell>();
		// The invite callback is set again before SetContent on every bind, because cells are
		// reused.
		bc.callBackInvite = InvitePlayer;
		bc.SetContent(dataList[i]);
	}

	private void InvitePlayer(string obj)
	{
		// With a limit of 3 and 3 used, the difference is 0, so a tip is shown and no request is
		// sent.
		if (DataPort.worldBoss.baseWorldbossToday.invite-DataPort.worldBoss.userWorldBossRank.invite <= 0)
		{
			DataPort.tip.ViewSys(Language.Get("Activity281"));
			return;
		}
		JsonData jd = new JsonData();
		jd["fid"] = obj;
		SocketController.api("WorldBoss.invite",jd,(data)=>{
			DataPort.tip.ViewSys(Language.Get("Activity282"));
		});
	}

	//点击家族邀请
	public void OnClickGuildInvite()
	{
		// A gid of 0 stops the guild invite before the invite count is checked.
		if (DataPort.user.data.gid == 0)
		{
			DataPort.tip.ViewSys(Language.Get("Activity152"));
			return;
		}
		if (DataPort.worldBoss.baseWorldbossToday.invite-DataPort.worldBoss.userWorldBossRank.invite <= 0)
		{
			DataPort.tip.ViewSys(Language.Get("Activity279"));
			return;
		}
		JsonData jd = new JsonData();
		jd["type"] =0;
		SocketController.api("WorldBoss.invite_once",jd,(data)=>{
			DataPort.tip.ViewSys(Language.Get("Activity280"));
		});
	}
	
	public void OnClickInviteAll()
	{
		if (DataPort.worldBoss.baseWorldbossToday.invite-DataPort.worldBoss.userWorldBossRank.invite <= 0)
		{
			DataPort.tip.ViewSys(Language.Get("Activity283"));
			return;
		}
		JsonData jd = new JsonData();
		jd["type"] =1;
		SocketController.api("WorldBoss.invite_once",jd,(data)=>{
			DataPort.tip.ViewSys(Language.Get("Activity284"));
		});
	}
}
