/*
 * Fills one world-boss ranking row from a WorldBossRank: a rank badge or rank text, a name and
 * damage for each slot, the total damage, and a pet icon. WorldBossController uses the same
 * component for list rows and for the player's own row. SetContent therefore resets the rank
 * visuals first and can run again on a reused cell. The CommonCell icon is created the first time
 * a pet is found and released in OnDestroy.
 */
using SimpleSQL;
using UnityEngine;
using UnityEngine.UI;
using static Port_WorldBoss;
using TMPro;

public class WorldBossCell : MonoBehaviour
{
	[SerializeField] private GameObject objIcon;
	[SerializeField] private Image imgLeft;
	[SerializeField] private Image imgRankNum;
	[SerializeField] private Text[] txtName;
	[SerializeField] private Text[] txtHurt;
	[SerializeField] private TextMeshProUGUI txtHurtAll;
	[SerializeField] private TextMeshProUGUI txtRankNum;
	[SerializeField] private TextMeshProUGUI txtRankNumSmall;
	

	[SerializeField] private Sprite[] imgLeftSpr;
	[SerializeField] private Sprite[] imgRankNumSpr;
	
	

	private CommonCell commonCell;
	
	private WorldBossRank userWorldbossRank;
	
	private Base_pet bp;
	
	public void SetContent (WorldBossRank _userWorldbossRank)
	{
		userWorldbossRank = _userWorldbossRank;
		// Every rank display is reset before one branch sets it, because a reused cell may still
		// show the previous row's badge or text. Scale X 0 hides the badge while it stays active.
		imgRankNum.gameObject.transform.SetLocalScaleX(0);
		txtRankNum.text = string.Empty;
		txtRankNumSmall.text = string.Empty;
		// Ranks 1 to 3 use index rank-1 in both sprite arrays, so rank 2 picks imgRankNumSpr[1].
		// All other ranks use the last imgLeftSpr entry. Rank 100 and up goes to the small text
		// and is capped, so 501 shows 500+. Rank 0 shows a localized label, and the remaining
		// ranks show the plain number.
		if (userWorldbossRank.rankNum <= 3 && userWorldbossRank.rankNum > 0 )
		{
			imgRankNum.gameObject.transform.SetLocalScaleX(1);
			imgRankNum.sprite = imgRankNumSpr[userWorldbossRank.rankNum - 1];
			imgLeft.sprite = imgLeftSpr[userWorldbossRank.rankNum -1];
		}
		else if(userWorldbossRank.rankNum>=100)
		{
			if (userWorldbossRank.rankNum > 500)
			{
				txtRankNumSmall.text = "500+";
			}
			else
			{
				txtRankNumSmall.text = userWorldbossRank.rankNum.ToString();
			}
			imgLeft.sprite = imgLeftSpr[imgLeftSpr.Length-1];
		}
		else if(userWorldbossRank.rankNum==0)
		{
			txtRankNum.text = Language.Get("BAO_XIE_YUE_JIE_ACT_28");
			imgLeft.sprite = imgLeftSpr[imgLeftSpr.Length-1];
		}
		else
		{
			txtRankNum.text = userWorldbossRank.rankNum.ToString();
			imgLeft.sprite = imgLeftSpr[imgLeftSpr.Length-1];
		}
		
		int i;
		int length = txtName.Length;
		int countA = userWorldbossRank.name.Count;
		// There is one slot per txtName label. An empty name sets both name and damage to ---. A
		// damage string of "0" shows --- only in slot 0; in other slots it is formatted as a
		// number.
		for (i = 0; i < length; i++)
		{
			if (!userWorldbossRank.name[i].Equals(string.Empty))
			{
				txtName[i].text = userWorldbossRank.name[i];
				if (i == 0 )
				{
					txtHurt[i].text = !userWorldbossRank.hurt[i].Equals("0")
						? Func.NumAddUintComm( double.Parse(userWorldbossRank.hurt[i]),true)
						: "---";
				}
				else
				{
					txtHurt[i].text =Func.NumAddUintComm( double.Parse(userWorldbossRank.hurt[i]),true);
				}
				
			}
			else
			{
				txtName[i].text = "---";
				txtHurt[i].text ="---";
			}
		}
		// A total of "0" shows ---; any other total is parsed as a double before formatting.
		txtHurtAll.text = !userWorldbossRank.total.Equals("0") ? Func.NumAddUintComm(double.Parse(userWorldbossRank.total),true) : "---";
		bp = DataPort.pet.SelectFirstBase(userWorldbossRank.roleId);
		// commonCell is created only when a pet base is found, so it is filled only once it exists.
		if (bp != null)
		{
			if (commonCell == null)
			{
				commonCell = CommonCell.Create (objIcon.transform);
			}
		}

		if (commonCell != null)
		{
			CommonCellData petcell = new CommonCellData(bp);
			petcell.lv = userWorldbossRank.lv;
			commonCell.Data = petcell;
			commonCell.setStar(false);
		}
	}

	void OnDestroy () {
		if (commonCell != null) {
			commonCell.Clear ();
			
		}
		commonCell = null;
	}
}
