/*
 * Runs the world boss help window, which has three tabs: friends to invite (1), received invites
 * (2) and help records (3). OnClickTab shows one panel and hides the other two by scale. Opening
 * tab 2 or tab 3 sends WorldBoss.closeReds, with type 1 or type 2, when that tab's red dot is lit.
 * On entry the friend list is loaded first if it is empty, so tab 1 has data when it renders.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System;
using static SocialBLL;
using LitJson;

/// <summary>
/// 世界Boss帮助
/// </summary>
public class WorldBossHelp : MonoBehaviour
{
  [SerializeField] private WorldBossMyFriends worldBossMyFriends;
  [SerializeField] private WorldBossInvite worldBossInvite;
  [SerializeField] private WorldBossHelpRecord worldBossHelpRecord;
  
	
	public void OnBeforeEnter()
	{
		
		// With no cached friends, tab 1 opens only after DataPort.social.Get finishes; otherwise
		// it opens at once. The red dots are updated immediately in both cases, not after the
		// load.
		if (DataPort.social.Friends.Count <= 0)
		{
			DataPort.social.Get(() =>
			{
				OnClickTab(1);
			});
		}
		else
		{
			OnClickTab(1);
		}

		UpdateRedMessage();
	}

	private void UpdateRedMessage()
	{
		DataPort.redMessage.UpdateMessageByName("copyAct/worldBoss/apply/record");
		DataPort.redMessage.UpdateMessageByName("copyAct/worldBoss/apply/battle");
		DataPort.redMessage.UpdateMessageByName("copyAct/worldBoss/apply");
		DataPort.redMessage.UpdateMessageByName("copyAct/worldBoss/times");
		DataPort.redMessage.UpdateMessageByName("copyAct/worldBoss");
	}

	private int selectTab = 1;
	public void OnClickTab(int _selectTab)
	{
		selectTab = _selectTab;
		worldBossMyFriends.SetContent(selectTab == 1);
		worldBossInvite.SetContent(selectTab == 2);
		worldBossHelpRecord.SetContent(selectTab == 3);
		if (selectTab == 2)
		{
			// The empty-invite tip shows only when the first-data flag is still false and the
			// invite log is empty; InitWorldBossHasData runs after this check.
			if (!DataPort.redMessage.firstWorldBossHasData && DataPort.worldBoss.queueNotSortInviteLog.Count == 0)
			{
				DataPort.tip.ViewSys(Language.Get("Activity287"));
			}
			
			DataPort.redMessage.InitWorldBossHasData();
			if (DataPort.redMessage.GetRedStatus(RedType.WorldBossInvite))
			{
				JsonData jdc = new JsonData();
				jdc["type"] = 1;
				SocketController.api("WorldBoss.closeReds",jdc,(d)=>{});
			}
		}
		if (selectTab == 3)
		{
			if (DataPort.redMessage.GetRedStatus(RedType.WorldBossAccept))
			{
				JsonData jdc = new JsonData();
				jdc["type"] = 2;
				SocketController.api("WorldBoss.closeReds",jdc,(d)=>{});
			}
		}
	}
	
	//点击关闭UI
	public void OnClickCloseUI ()
	{
		MainController.CloseUI ("WorldBossHelp");
	}
	
	private void OnDestroy ()
	{
	}


}
