/*
 * Shows one help record row: a pet icon built from roleId at the record's level, the name, and a
 * line joining the name with localized text that takes the hurt value. Clicking the icon opens
 * user info by uid. The chat and flower buttons use fid.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class WorldBossHelpRecordCell : MonoBehaviour
{
	[SerializeField] private GameObject icon;
	[SerializeField] private Text txt_name;
	[SerializeField] private Text txtInfo;

	private User_worldboss userWorldBoss;
	private CommonCell commonCell;
	public void SetContent(User_worldboss _userWorldBossInvite){
		userWorldBoss = _userWorldBossInvite;
		// A null record leaves the row's previous texts and icon unchanged.
		if(userWorldBoss != null){

			Base_pet bp = DataPort.pet.SelectFirstBase(userWorldBoss.roleId);
			if(bp!=null){
				// The icon and its click handler are created once per cell and reused on later
				// SetContent calls, so the handler is not subscribed twice.
				if(commonCell==null){
					commonCell = CommonCell.Create (icon.transform);
					commonCell.onPointerClick += Click;
				}
			}
			if(commonCell!=null){
				CommonCellData petcell = new CommonCellData (bp);
				petcell.lv = userWorldBoss.lv;
				commonCell.Data = petcell;
				commonCell.setStar (false);
			}
			txt_name.text = userWorldBoss.name;
			txtInfo.text = userWorldBoss.name + Language.Get ("aims68", new[]{userWorldBoss.hurt.ToString()});
		}
	}

	private void Click(CommonCell item)
	{
		TipUserInfoVo tipUserInfoVo = new TipUserInfoVo();
		tipUserInfoVo.uid = userWorldBoss.uid.ToString();
		DataPort.tip.ViewUserInfo(tipUserInfoVo);
	}
	
	public void OnClickPrivateChat()
	{
		DataPort.chat.AddPrivateChat (userWorldBoss.fid.ToString());
	}

	public void OnClickSendFlower()
	{
		DataPort.social.SendFlowerPerson (userWorldBoss.fid.ToString (),() => {
		});
	}
	
	void OnDestroy () {
		if (commonCell != null) {
			commonCell.Clear ();
		}	
		commonCell = null;
	}
}
