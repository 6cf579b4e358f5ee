/*
 * Row for one blacklisted user: it shows the icon with level, name, fight value, and a status
 * badge and label. Tapping the icon opens the user's profile. OnClickRemove sends the removal
 * request. On reply it drops the entry from DataPort.social.BlackFriends and calls the list's
 * refresh callback.
 */
using System.Collections.Generic;
using LitJson;

using M;
using static SocialBLL;
using UnityEngine;
using UnityEngine.UI;
using Server;
using TMPro;
public class Social_Black_Item : MonoBehaviour
{

	[SerializeField] GameObject icon;

	[SerializeField] Text 
	txt_name,
	txt_fight
	;
	[SerializeField] Sprite[] stateImage;
	[SerializeField] Image statusImg;
	[SerializeField] TextMeshProUGUI txt_status;

	CommonCell commonCell;
	System.Action del_cb;
	User_social_black userSocialBlack;
	public void setContent (User_social_black _userSocialBlack, System.Action _del_cb)
	{
		
			userSocialBlack = _userSocialBlack;
			del_cb = _del_cb;
			if (!gameObject.activeSelf) {
				gameObject.SetActive (true);
			}

			Base_pet p = DataPort.pet.SelectFirstBase (userSocialBlack.iconId);
			// The icon cell is created once, when the icon id maps to a pet. Its click handler is
			// removed and re-added so that rebinding keeps a single subscription.
			if (p != null && commonCell == null) {
				commonCell = CommonCell.Create (icon.transform);
			}
			if (commonCell != null) {
				CommonCellData d = new CommonCellData(p, 0);
				d.lv=userSocialBlack.lv;
				commonCell.Data =d;
				commonCell.onPointerClick -= click;
				commonCell.onPointerClick += click;
			}

			txt_name.text = userSocialBlack.name;
			txt_fight.text = Language.Get (34016) + userSocialBlack.fight;
			// status indexes stateImage directly, so it must lie within the array. Status 0 also
			// selects text 55015, and any other value selects 55016.
			statusImg.sprite = stateImage[userSocialBlack.status];
			statusImg.SetNativeSize();
			if (userSocialBlack.status == 0)
			{
				txt_status.text=Language.Get(55015);
			}
			else
			{
				txt_status.text=Language.Get(55016);
			}
	}

	void click (CommonCell item)
	{
		TipUserInfoVo vo = new TipUserInfoVo ();
		vo.uid = userSocialBlack.uid.ToString ();
		DataPort.tip.ViewUserInfo (vo);
		WeakTip.NextStep("XXOOa", false);
	}

	public void OnClickRemove ()
	{
		//发送"Social.removeBlack"协议
		JsonData data=new JsonData();
		data["fid"]=userSocialBlack.fid;
		// The local list and the view change only inside the reply callback, so nothing is removed
		// locally until the server answers.
		SocketController.api("Social.removeBlack",data,(_dd)=>{
			DataPort.social.BlackFriends.Remove(userSocialBlack);
			if (del_cb != null) {
				del_cb();
			}
		}, true);
	}

	void OnDestroy ()
	{
		if (commonCell != null) {
			commonCell.Clear ();
		}
		commonCell = null;

	}
}
