/*
 * Row for one candidate friend: it shows the user's icon with level, name and formatted fight
 * value. Tapping the icon opens the user's profile, and makeFriendAskFor sends a friend request.
 * The owning list sets index and AskCallBack so a successful request can remove this row.
 */
using M;
using static SocialBLL;
using UnityEngine;
using UnityEngine.UI;

public class Social_AddMyFriends_Item :MonoBehaviour
{

	[SerializeField] GameObject icon;

	[SerializeField] Text 
	txt_name,
	txt_fight
	;

	/// <summary>
	/// 下标
	/// </summary>
	public int index;

	public System.Action<int> AskCallBack;

	SocialFriendInfo friendInfo;

	CommonCell commonCell;
	public void setContent (SocialFriendInfo _friendInfo)
	{
		friendInfo = _friendInfo;
		if (friendInfo != null) {
			if (!gameObject.activeSelf) {
				gameObject.SetActive (true);
			}

			Base_pet p = DataPort.pet.SelectFirstBase (friendInfo.iconId);
			// The icon cell is created only once, when the icon id maps to a pet, and is reused on
			// later setContent calls.
			if (p != null && commonCell == null) {
				commonCell = CommonCell.Create (icon.transform);
			}
			if (commonCell != null) {
				CommonCellData d = new CommonCellData (p, 0);
				d.lv = friendInfo.lv;
				commonCell.Data = d;
				commonCell.setStar (false);
				// Removing before adding keeps exactly one click handler when the row is rebound.
				commonCell.onPointerClick -= click;
				commonCell.onPointerClick += click;
			}

			txt_name.text = friendInfo.name;
			txt_fight.text = Language.Get (34016) + Func.Obj2StringNumber (friendInfo.fight);
		}

	}

	void click (CommonCell item)
	{
		TipUserInfoVo vo = new TipUserInfoVo ();
		vo.uid = friendInfo.uid.ToString ();
		DataPort.tip.ViewUserInfo (vo);
	}

	public void Del ()
	{
		icon = null;
		txt_name = null;
		txt_fight = null;
		Destroy (gameObject);
	}

	/// <summary>
	/// 增加朋友
	/// </summary>
	public void makeFriendAskFor ()
	{
		if (friendInfo != null) {
			DataPort.social.MakeFriendAskFor (friendInfo.uid.ToString (), makeFriendAskFor_cb);
		}
	}

	void makeFriendAskFor_cb ()
	{
		// A system tip is shown first; then the list gets the row's index so it can drop or refill
		// the entry.
		DataPort.tip.ViewSys (Language.Get (34027), false);
		if (AskCallBack != null) {
			AskCallBack (index);
		}
	}

	void OnDestroy ()
	{
		if (commonCell != null) {
			commonCell.Clear ();
		}
		commonCell = null;
		// Clearing the callback keeps a late request reply from calling back into the list after
		// this row is gone.
		AskCallBack = null;

	}
}
