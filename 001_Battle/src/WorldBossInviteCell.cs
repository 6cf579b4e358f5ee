/*
 * Shows one received invite and lets the player accept it. OnClickGoto sends
 * WorldBoss.accept_check with the inviter's uid. If the reply contains delete_invite, a tip is
 * shown, that id is removed from the shared log, and the parent list reloads through the callback
 * passed to SetContent. Otherwise the ready-fight screen opens with the inviter's uid as fid.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System;
using System.Collections;
using LitJson;

public class WorldBossInviteCell : MonoBehaviour
{
	[SerializeField] private GameObject icon;
	[SerializeField] private Text txt_name;
	[SerializeField] private Text txtInfo;

	private User_worldboss_invite userWorldBossInvite;
	private CommonCell commonCell;
	private Action callBack;
	public void SetContent(User_worldboss_invite _userWorldBossInvite,Action _callBack){
		userWorldBossInvite = _userWorldBossInvite;
		// The callback is stored on each bind, so it must be set before OnClickGoto can remove an
		// entry.
		callBack = _callBack;
		if(userWorldBossInvite != null){

			Base_pet bp = DataPort.pet.SelectFirstBase(userWorldBossInvite.roleId);
			if(bp!=null){
				if(commonCell==null){
					commonCell = CommonCell.Create (icon.transform);
					// The click handler is added only when the icon is first created, so a reused
					// row does not subscribe it twice.
					commonCell.onPointerClick += Click;
				}
			}
			if(commonCell!=null){
				CommonCellData petcell = new CommonCellData (bp);
				petcell.lv = userWorldBossInvite.lv;
				commonCell.Data = petcell;
				commonCell.setStar (false);
			}
			txt_name.text = userWorldBossInvite.name;
			txtInfo.text = userWorldBossInvite.name+Language.Get("aims69",null);
		}
	}

	private void Click(CommonCell item)
	{
		TipUserInfoVo tipUserInfoVo = new TipUserInfoVo();
		tipUserInfoVo.uid = userWorldBossInvite.uid.ToString();
		DataPort.tip.ViewUserInfo(tipUserInfoVo);
	}
	
	public void OnClickGoto()
	{
		JsonData bc = new JsonData();
		bc["fid"] = userWorldBossInvite.uid;
		SocketController.api ("WorldBoss.accept_check", bc, (d) => {
			//删除我的这条记录
			if (((IDictionary)d).Contains("delete_invite"))
			{
				DataPort.tip.ViewSys(Language.Get("AreaFightUpStar13"));
				DataPort.worldBoss.RemoveInviteLog(int.Parse(d["delete_invite"].ToString()));
				callBack();
				return;
			}
			WorldBossReadyFightData data = new WorldBossReadyFightData();
			data.fid = userWorldBossInvite.uid;
			MainController.OpenUI("WorldBossReadyFight", MainController.ContainerTop, data);
			
		});
	}
	/// <summary>
	/// Clear runs only if an icon was created; rows with no matching pet never create one.
	/// </summary>
	void OnDestroy () {
		if (commonCell != null) {
			commonCell.Clear ();
		}	
		commonCell = null;
	}
}
