using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Root of the "Chat" panel: its channel tabs, and the tab it was asked to open (a ChatJumpType
/// from the guild screen or from a private-chat request). The world page (Chat) lists the world
/// messages kept so far and those received while the panel lives. The private page lists the
/// private channels, asked for once (Chat.getPrivateChat): a copy of privateCell each, its Text
/// "name Lv.n"; a click shows the channel's messages in privateSender and marks them read.
/// </summary>
public class ChatAll : MonoBehaviour
{
	public TabController tabController;
	public Chat world;
	public Button privateCell;
	public RectTransform privateContent;
	public MsgSender privateSender;

	private ChatJumpType curJumpType = ChatJumpType.NOT;
	private bool isInit;
	private List<Button> privateCells = new List<Button>();

	public void SetCurJumpTpye(ChatJumpType type)
	{
		curJumpType = type;
	}

	/// <summary>
	/// Opens the tab of the jump type set last.
	/// </summary>
	public void JumpType()
	{
		tabController.OnSwitchTab((int)curJumpType);
	}

	public void SwitchPrivateChat()
	{
		SetCurJumpTpye(ChatJumpType.PRIVATE);
		tabController.OnSwitchTab((int)ChatTabType.PRIVATE);
	}

	/// <summary>
	/// Hook of the view's showing: the tab asked for (the view's data), and the first time the
	/// world page with the messages kept so far.
	/// </summary>
	public void OnBeforeShow()
	{
		object jump = UIViewPipeline.Get("Chat");
		if (jump is ChatJumpType)
		{
			SetCurJumpTpye((ChatJumpType)jump);
		}
		if (!isInit)
		{
			isInit = true;
			world.Init();
			List<ChatData> kept = DataPort.chat.worldChat ?? new List<ChatData>();
			for (int i = 0; i < kept.Count; i++)
			{
				world.ReceivedWorld(kept[i].type == ChatMsgType.MyMsg, kept[i].name, kept[i].msg, true);
			}
			DataPort.chat.onReceivedPrivate += OnReceivedPrivate;
			tabController.clickCB = OnSwitchTab;
		}
		JumpType();
	}

	private void OnDestroy()
	{
		DataPort.chat.onReceivedPrivate -= OnReceivedPrivate;
	}

	private void OnSwitchTab(int index)
	{
		if (index != (int)ChatTabType.PRIVATE)
		{
			return;
		}
		if (DataPort.chat.isInitPrivate)
		{
			ListPrivate();
		}
		else
		{
			DataPort.chat.GetPrivateData(ListPrivate);
		}
	}

	private void OnReceivedPrivate(string name, string channel, string channel2)
	{
		if (tabController.CurrIndex == (int)ChatTabType.PRIVATE)
		{
			ListPrivate();
		}
	}

	private void ListPrivate()
	{
		List<ChatUserPrivateData> list = DataPort.chat.ListChatUserPrivate;
		for (int i = 0; i < list.Count; i++)
		{
			if (i == privateCells.Count)
			{
				Button cell = Instantiate(privateCell, privateContent);
				int index = i;
				cell.onClick.AddListener(() => OnClickPrivate(index));
				privateCells.Add(cell);
			}
			privateCells[i].gameObject.SetActive(true);
			privateCells[i].GetComponentInChildren<Text>().text = list[i].name + " Lv." + list[i].lv;
		}
		for (int i = list.Count; i < privateCells.Count; i++)
		{
			privateCells[i].gameObject.SetActive(false);
		}
	}

	private void OnClickPrivate(int index)
	{
		ChatUserPrivateData channel = DataPort.chat.ListChatUserPrivate[index];
		privateSender.Clear();
		for (int i = 0; i < channel.chatData.Count; i++)
		{
			ChatData data = channel.chatData[i];
			bool isMe = data.type == ChatMsgType.MyMsg;
			privateSender.SendMsg(data.msg, Color.white, isMe ? MsgType.Mine : MsgType.Other, data.name, Color.white);
		}
		channel.UpdateRead();
	}
}
