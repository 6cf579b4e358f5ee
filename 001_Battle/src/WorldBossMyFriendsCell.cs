/*
 * Shows one friend row in the invite tab. The row has a pet icon built from iconId at the friend's
 * level, the name and fight value, a helped label, and a status sprite with its text. The invite
 * button sends nothing itself; it passes the friend's uid to callBackInvite, which
 * WorldBossMyFriends sets before each SetContent.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System;
using SimpleSQL;
using TMPro;
using DG.Tweening;

public class WorldBossMyFriendsCell : MonoBehaviour
{
	[SerializeField] private GameObject icon;
	[SerializeField] private Text txt_name;
	[SerializeField] private Text txt_fight;
	[SerializeField] private Text txtHelped;
	[SerializeField] private Sprite[] stateImage;
	[SerializeField] private Image statusImg;
	[SerializeField] private TextMeshProUGUI txt_status;

	private SocialBLL.SocialFriendInfo friendInfo;
	private CommonCell commonCell;

	public Action<string> callBackInvite;

	public void SetContent(SocialBLL.SocialFriendInfo _friendInfo){
		friendInfo = _friendInfo;
		if(friendInfo != null){
			
			Base_pet bp = DataPort.pet.SelectFirstBase (friendInfo.iconId);
			if(bp!=null){
				if(commonCell==null){
					commonCell = CommonCell.Create (icon.transform);
					commonCell.onPointerClick += Click;
				}
			}
			if (commonCell != null) {
				CommonCellData petcell = new CommonCellData (bp);
				petcell.lv = friendInfo.lv;
				commonCell.Data = petcell;
				commonCell.setStar (false);
			}
			txt_name.text = friendInfo.name;
			txt_fight.text = Language.Get ("near5",null)+friendInfo.fight.ToString ();
			// When IndexOf finds the friend's uid text in the player's rank fid, the helped label
			// is shown. Otherwise the label is cleared so a reused row does not keep it.
			if (DataPort.worldBoss.userWorldBossRank.fid.IndexOf(friendInfo.uid.ToString()) != -1)
			{
				txtHelped.text = Language.Get("aims107");
			}
			else
			{
				txtHelped.text = string.Empty;
			}
			// status is used directly as an index into stateImage, so it must be within that
			// array. Status 0 shows Home6; any other value shows Home7.
			statusImg.sprite = stateImage[friendInfo.status];
			statusImg.SetNativeSize();
			if (friendInfo.status == 0)
			{
				txt_status.text = Language.Get("Home6");
			}
			else
			{
				txt_status.text = Language.Get("Home7");
			}
		}
	}

	private void Click(CommonCell item)
	{
		TipUserInfoVo tipUserInfoVo = new TipUserInfoVo();
		tipUserInfoVo.uid = friendInfo.uid.ToString();
		DataPort.tip.ViewUserInfo(tipUserInfoVo);
	}
	
	public void OnClickPrivateChat()
	{
		DataPort.chat.AddPrivateChat (friendInfo.uid.ToString());
	}
	
	public void OnClickInvite()
	{
		// With no callback set, the click does nothing.
		callBackInvite?.Invoke(friendInfo.uid.ToString());
		
	}
	
	void OnDestroy () {
		if (commonCell != null) {
			commonCell.Clear ();
		}	
		commonCell = null;
	}
}
