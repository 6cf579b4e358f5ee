/*
 * Shows world chat and sends it. Init subscribes ReceivedWorld to incoming world messages and
 * builds the sender name; every message goes to MsgSender with mine or other colors, and to
 * ChatFly when the toggle is on. sendWorld enforces a 10-second gap unless isWorldTalk is set,
 * posts to the server, and on success records the time, saves, echoes the server's text and calls
 * Handler.
 */
using LitJson;
using System;
using UnityEngine;
using UnityEngine.UI;

public class Chat : MonoBehaviour
{
	public Toggle KeyChatFly;
	public ChatFly chatFly;
	public MsgSender sender;
	public ChatNameTip tip;
	public ChatWorldTalk worldTalk;

	private bool isChatFly = false;

	private Color myNameColor;
	private Color myMsgColor;
	private Color otherNameColor;
	private Color otherMsgColor;
	private Color sysMsgColor;

	private void Awake()
	{
		KeyChatFly.isOn = isChatFly;
		sender.selfName = "";
	}

	public void Init()
	{
		otherNameColor = Color.white;
		otherMsgColor = Color.white;
		// Colors are given as 0–255 channel values divided by 255.
		myNameColor = new Color(255 / 255f, 146 / 255f, 146 / 255f);
		myMsgColor = new Color(255 / 255f, 208 / 255f, 255 / 255f);
		sysMsgColor = new Color(255 / 255f, 0 / 255f, 255 / 255f);

		// The subscription added here is removed in OnDestroy.
		DataPort.chat.onReceivedWorld += ReceivedWorld;
		// Adds a VIP prefix when vip is non-zero; e.g. vip 3 gives "Vip3 Name".
		sender.selfName = DataPort.user.data.vip == 0 ? DataPort.user.data.name : "Vip" + DataPort.user.data.vip + " " + DataPort.user.data.name;
	}
	public void OnDestroy()
	{
		DataPort.chat.onReceivedWorld -= ReceivedWorld;
	}

	public void updateKeyChatFly(bool _isOn)
	{
		// Reads the toggle itself; the argument is ignored.
		isChatFly = KeyChatFly.isOn;
	}


	void ReceivedWorld(string name, string msg)
	{
		ReceivedWorld(false, name, msg);
	}

	public void ReceivedWorld(bool isMe, string name, string msg, bool isInit = false)
	{
		sender.SendMsg(msg, isMe ? myMsgColor : otherMsgColor, isMe ? MsgType.Mine : MsgType.Other, name, isMe ? myNameColor : otherNameColor);
		// isInit suppresses the flying copy of the message.
		if (!isInit) sendChatFly(msg);
	}

	//发世界聊天
	public void sendWorld(string name, string msg, bool isWorldTalk = false, Action<string, string> Handler = null)
	{
		// Uses realtimeSinceStartup; lastWorldChatTime is updated only after a successful send, so
		// rejected or failed sends don't restart the wait.
		if (Time.realtimeSinceStartup - DataPort.chat.lastWorldChatTime < 10 && !isWorldTalk)
		{
			Debug.Log("发言过于频繁，请稍后再试");
			return;
		}

		JsonData worldChat = new JsonData();
		// Name field is "[HH:mm] name,uid", e.g. "[09:05] Name,1234".
		worldChat["name"] = "[" + DateTime.Now.ToString("HH:mm") + "] " + name + "," + DataPort.user.data.uid;
		worldChat["msg"] = msg;
		worldChat["isWorldTalk"] = isWorldTalk ? 1 : 0;

		SocketController.api("Chat.worldChat", worldChat, cb =>
		{
			// ChatErr "0" and "1" each log a message; any other value is ignored, and nothing is
			// saved.
			if (cb.Keys.Contains("ChatErr"))
			{
				if ((string)cb["ChatErr"] == "0")
				{
					Debug.Log("发言过于频繁，请稍后再试");
				}
				else if ((string)cb["ChatErr"] == "1")
				{
					Debug.Log("缺少喇叭，请到商店购买");
				}
			}
			else
			{
				DataPort.chat.lastWorldChatTime = Time.realtimeSinceStartup;
				DataPort.chat.SaveWorld((string)worldChat["name"], (string)cb["msg"], ChatMsgType.OtherMsg);
				// The echo and the saved copy use the msg returned by the server, not the text
				// that was sent.
				ReceivedWorld(true, (string)worldChat["name"], (string)cb["msg"]);
				if (Handler != null)
					Handler((string)worldChat["name"], (string)cb["msg"]);
			}
		});
	}

	//发送飘屏信息
	private void sendChatFly(string msg)
	{
		if (isChatFly)
		{
			chatFly.sendChatFly(msg);
		}
	}
	
	public void ReceivedSys(string msg)
	{
		// Uses system type, red text and the name "sys".
		sender.SendMsg(msg, Color.red, MsgType.SysMsg, "sys", otherNameColor, 2);
	}

	public void onClickWorldTalk()
	{
		worldTalk.Show();
	}

	public void Close()
	{
	}
}
