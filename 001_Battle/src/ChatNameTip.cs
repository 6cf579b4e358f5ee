/*
 * Player popup opened from chat. Show places it and shows only the tip part. onClickData requests
 * Chat.GetChatPlayerData, and ShowData fills the name, power, captain icon and up to five pet
 * slots, then switches to the data part. onClickSend opens a private chat only for a friend, and
 * onClickFriend sends a friend request; both close the popup afterwards. Five reusable User_pet
 * objects are created lazily and serve as the pet slot data.
 */
using System;
using System.Collections.Generic;
using LitJson;
using SimpleSQL;
using UnityEngine;
using UnityEngine.UI;

public class ChatNameTip : MonoBehaviour
{
	[SerializeField]
	private ChatAll cParent;
	[SerializeField]
	private Transform tip;
	[SerializeField]
	private Transform data;
	private string uid;

	[SerializeField]
	private GameObject icon;
	[SerializeField]
	private List<SocialInfoRole> pets;
	[SerializeField]
	private Text nameTxt;
	[SerializeField]
	private Text fight;
	private User_pet iconPet;

	private List<User_pet> upets;

	private string[] Group = { "暂无组别", "帝王组", "钻石组", "黄金组", "白银组", "见习组", "新兵组" };
	private CommonCell commonCell;

	void OnDestroy()
	{
		if (upets != null)
		{
			// Assumes the five entries created by initPet.
			for (int i = 0; i < 5; i++)
			{
				upets[i] = null;
			}
			upets = null;
		}

		if (commonCell != null)
		{
			commonCell.Clear();
		}
		commonCell = null;
	}

	public void initPet()
	{
		// Creates the five placeholder pets once; later calls keep them.
		if (upets == null)
		{
			upets = new List<User_pet>();
			for (int i = 0; i < 5; i++)
			{
				upets.Add(new User_pet());
			}
		}
	}

	//显示
	public void Show(string _uid, Vector3 pos, float moveX)
	{
		initPet();

		uid = _uid;
		tip.position = pos;
		// Places the popup at the world position, then shifts its local X by moveX.
		tip.SetLocalPositionX(tip.localPosition.x + moveX);
		ShowSwitch(true, true, false);
	}

	/// <summary>
	/// Shows the TipRole view and sets which parts are visible; all = false hides the popup.
	/// </summary>
	private void ShowSwitch(bool all = false, bool _tip = false, bool _data = false)
	{
		if (all)
			UIViewSwitcher.SetState("TipRole", ViewState.Show, null, true);
		// This object's own active state follows all, so all = false hides everything whatever the
		// other flags say.
		gameObject.SetActive(all);
		tip.gameObject.SetActive(_tip);
		data.gameObject.SetActive(_data);
	}

	//关闭
	public void Close()
	{
		ShowSwitch(false, false, false);
	}

	public void onClickSend()
	{
		// uid is parsed with int.Parse, so it must be numeric. The popup closes once the friend
		// check returns, whether or not the pair are friends.
		DataPort.social.chkIsFriend(int.Parse(uid), (isFriend) =>
		{
			if (isFriend)
			{
				DataPort.chat.AddPrivateChat(uid,null, () =>
				{
					cParent.SwitchPrivateChat();
				});
			}
			else
			{
				Debug.Log("你们还不是好友，不能私聊！");
			}
			ShowSwitch(false, false, false);
		});
	}

	public void GetData(string _uid)
	{
		JsonData jd = new JsonData();
		jd["ouid"] = _uid;
		SocketController.api("Chat.GetChatPlayerData", jd, ShowData);
	}

	public void onClickData()
	{
		GetData(uid);
	}

	private void ShowData(JsonData data)
	{
		// A noPlayer reply logs a message and closes the popup without filling anything.
		if (data.Keys.Contains("noPlayer"))
		{
			Debug.Log("网络异常！");
			ShowSwitch(false, false, false);
			return;
		}

		nameTxt.text = (string)data["name"];
		fight.text = "战力：" + (string)data["fight"];
		// The captain id and lv from the reply set the icon's pet and level.
		Base_pet pet = DataPort.pet.SelectFirstBase(int.Parse(data["captain"].ToString()));

		if (commonCell == null)
			commonCell = CommonCell.Create(icon.transform);

        CommonCellData cd = new CommonCellData(pet, 0);
        cd.lv = int.Parse(data["lv"].ToString());
        commonCell.Data = cd;

        for (int a = 0; a < 5; a++)
		{
			// Only the first Count slots are filled; the higher slots are hidden.
			pets[a].gameObject.SetActive(a < data["pets"].Count);
			if (a < data["pets"].Count)
			{
				// pid, grow and lv are cast straight to int from the reply.
				upets[a].pid = (int)data["pets"][a]["pid"];
				upets[a].grow = (int)data["pets"][a]["grow"];
				upets[a].lv = (int)data["pets"][a]["lv"];
				pets[a].Data = new CommonCellData(upets[a], 0);
				pets[a].Data = upets[a];
			}
		}

		// Switches from the tip part to the data part.
		ShowSwitch(true, false, true);
	}

	public void onClickFriend()
	{
		// The popup closes only when the request callback runs.
		DataPort.social.MakeFriendAskFor(uid, () =>
		{
			Debug.Log("申请好友发送成功！！");
			ShowSwitch(false, false, false);
		});
	}
}
