/*
 * Drives the world boss main screen. On opening it calls WorldBoss.init, and the reply callback
 * fills the ranking list from DataPort.worldBoss.queueNotSort, looks up the player's rank, and
 * shows the boss name, the remaining invites and fights, and a background chosen by boss type.
 * List rows and the player's own row both go through WorldBossCell.SetContent. Buttons open the
 * prize, help and ready-fight screens. Hiding the help screen runs UpdateRedMessage again so the
 * red-dot badges refresh.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using LitJson;

/// <summary>
/// 世界Boss界面
/// </summary>
public class WorldBossController : DataListController<Port_WorldBoss.WorldBossRank> {

    [SerializeField] private Image imgBg;
    [SerializeField] private Sprite[] sprBg;
    
    
	
	[SerializeField] private TextMeshProUGUI txtBossName;

	[SerializeField] private WorldBossCell worldBossCell;

	[SerializeField] private Text txtHelp;
	[SerializeField] private Text txtFight;

	//界面开启
	public void BeforeShowEnter() {
		JsonData jd = new JsonData();
		SocketController.api("WorldBoss.init", jd, (data) => {
		     dataList = DataPort.worldBoss.queueNotSort;
		     Reload();
		     
		     DataPort.redMessage.InitWorldBossRedMessage();

		// The rank defaults to 501 so a player missing from the queue shows as 500+ in
		// WorldBossCell. The loop replaces it with the first entry whose uid matches.
		DataPort.worldBoss.userWorldBossRank.rankNum = 501;
		     for (int i = 0; i < DataPort.worldBoss.queueNotSort.Count; i++)
		     {
			     if (DataPort.worldBoss.userWorldBossRank.uid == DataPort.worldBoss.queueNotSort[i].uid)
			     {
				     DataPort.worldBoss.userWorldBossRank.rankNum = DataPort.worldBoss.queueNotSort[i].rankNum;
				     break;
			     }
		     }
		     worldBossCell.SetContent(DataPort.worldBoss.userWorldBossRank);
		     txtBossName.text = DataPort.worldBoss.baseWorldbossToday.name;
		     // Both counters show remaining over the daily limit: a limit of 5 with 2 used gives
		     // 3/5.
		     txtHelp.text = Language.Get("Activity276")+
		                    (DataPort.worldBoss.baseWorldbossToday.invite- DataPort.worldBoss.userWorldBossRank.invite)
		                     +"/"
		     +DataPort.worldBoss.baseWorldbossToday.invite;
		     txtFight.text = Language.Get("Activity276") +
		                       (DataPort.worldBoss.baseWorldbossToday.times - DataPort.worldBoss.userWorldBossRank.times)
		                       + "/"
		                       + DataPort.worldBoss.baseWorldbossToday.times;
		     // type counts from 1, so type 1 selects sprBg[0].
		     imgBg.sprite = sprBg[DataPort.worldBoss.baseWorldbossToday.type-1];
		     UpdateRedMessage();
		});
	}

	protected override void OnUpdateCell(RectTransform cell, int i) {
		WorldBossCell bc = cell.GetComponent<WorldBossCell>();
		bc.SetContent(dataList[i]);
	}


	//点击奖励
	public void OnClickPrize()
	{
		MainController.OpenUI("WorldBossPrize", MainController.ContainerTop);
	}

	//点击帮助
	public void OnClickHelp() {
		MainController.OpenUI("WorldBossHelp", MainController.ContainerTop,null,false,false,(o)=> {
			UIView uiView = o.GetComponent<UIView>();
			// The red dots are refreshed after the help view finishes its hide transition.
			uiView.stateTransform[(int)ViewState.Hide].callAfterLeaveState.AddListener(UpdateRedMessage);
		});
	}

	private void UpdateRedMessage()
	{
		// The paths are updated from the most specific entries up to the parent worldBoss entry.
		DataPort.redMessage.UpdateMessageByName("copyAct/worldBoss/apply/record");
		DataPort.redMessage.UpdateMessageByName("copyAct/worldBoss/apply/battle");
		DataPort.redMessage.UpdateMessageByName("copyAct/worldBoss/apply");
		DataPort.redMessage.UpdateMessageByName("copyAct/worldBoss/times");
		DataPort.redMessage.UpdateMessageByName("copyAct/worldBoss");
	}

	//点击战斗
	public void OnClickFight()
	{
		// Remaining fights are the limit minus fights used. Zero or less shows a tip and returns
		// without opening the ready screen.
		if (DataPort.worldBoss.baseWorldbossToday.times-DataPort.worldBoss.userWorldBossRank.times <= 0)
		{
			DataPort.tip.ViewSys(Language.Get("Activity277"));
			return;
		}
		
		WorldBossReadyFightData data = new WorldBossReadyFightData();
		// A fight started here sends the player's own uid as fid. WorldBossInviteCell sends the
		// inviter's uid instead.
		data.fid = DataPort.user.data.uid;
		MainController.OpenUI("WorldBossReadyFight", MainController.ContainerTop, data);
	}

	//点击说明
	public void OnClickExplain() 
	{
		DataPort.tip.ViewExplain(16);
	}

	//点击关闭
	public void OnClickClose ()
	{
		MainController.CloseUI ("WorldBoss");
	}
}
