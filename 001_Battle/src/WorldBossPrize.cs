/*
 * Shows the reward table from ListBaseWorldbossAward, one WorldBossPrizeCell per rank range, and
 * appends the player's shared rank number to a localized label.
 */
using UnityEngine;
using UnityEngine.UI;

public class WorldBossPrize : DataListController<Base_worldboss_award>
{
	[SerializeField] Text txtInfo;
	
	public void BeforeShowEnter()
	{
		dataList = DataPort.worldBoss.ListBaseWorldbossAward;
		Reload();
		// The rank is 501 when WorldBossController did not find the player in the ranking.
		txtInfo.text = Language.Get("BOSS_DES_TIPS_45")+DataPort.worldBoss.userWorldBossRank.rankNum;
	}
	
	protected override void OnUpdateCell(RectTransform cell, int i) {
		WorldBossPrizeCell bc = cell.GetComponent<WorldBossPrizeCell>();
		bc.SetContent(dataList[i]);
	}

	//点击关闭UI
	public void OnClickCloseUI ()
	{
		MainController.CloseUI ("WorldBossPrize");
	}
}
