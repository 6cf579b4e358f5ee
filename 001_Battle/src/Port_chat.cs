using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using LitJson;

public struct ChatData {
	public ChatData(string _name, string _msg, ChatMsgType _type, string _channel, int _chatTime = 0, int _jump = 0, bool _isread = false, string _uid = "") {
		name = _name;
		msg = _msg;
		type = _type;
		channel = _channel;
		chatTime = _chatTime;
		jump = _jump;
		isread = _isread;
		uid = _uid;
	}

	public string name { get; set; }

	public string msg { get; set; }

	public ChatMsgType type { get; set; }

	public string channel { get; set; }

	public int chatTime { get; set; }

	public int jump { get; set; }

	public bool isread { get; set; }

	public string uid { get; set; }
}

public struct ChatUserData {
	public string name;
	public string lv;
	public string vip;
	public int state;
	public int pet;
	public ChatUserData(string _name, string _lv, string _vip, int _state, int _pet) {
		name = _name;
		lv = _lv;
		vip = _vip;
		state = _state;
		pet = _pet;
	}

	public void reset(string _name, string _lv, string _vip, int _state, int _pet) {
		name = _name;
		lv = _lv;
		vip = _vip;
		state = _state;
		pet = _pet;
	}
}

public class ChatUserPrivateData {
	public string name;
	public string lv;
	public string vip;
	public int state;
	public int pet;
	public string channel;
	public List<ChatData> chatData;
	public int isCheck;
	public int phase = 1;

	/// <summary>
	/// The Chat array is optional; without it the list stays empty. Entries are sorted oldest first
	/// by time.
	/// </summary>
	public ChatUserPrivateData(JsonData jsonData) {
		name = (string)jsonData["userName"];
		lv = (string)jsonData["lv"];
		vip = (string)jsonData["vip"];
		state = int.Parse(jsonData["state"].ToString());
		pet = (int)jsonData["pet"];
		channel = (string)jsonData["channel"];
		chatData = new List<ChatData>();
		if(((IDictionary)jsonData).Contains("Chat") && jsonData["Chat"].IsArray) {
			for(int k = 0; k < jsonData["Chat"].Count; k++) {
				chatData.Add(ParseChat(jsonData["Chat"][k]));
			}
		}
		chatData.Sort(CompareByTime);
	}

	private static ChatData ParseChat(JsonData _chat) {
		// Type "0" marks the player's own message and any other value marks the other side.
		// Missing fields or non-numeric time or jump throw.
		return new ChatData(_chat["name"].ToString(), _chat["msg"].ToString(), _chat["type"].ToString() == "0" ? ChatMsgType.MyMsg : ChatMsgType.OtherMsg, _chat["channel"].ToString(), int.Parse(_chat["time"].ToString()), int.Parse(_chat["jump"].ToString()), bool.Parse(_chat["isread"].ToString()), _chat["uid"].ToString());
	}

	private static int CompareByTime(ChatData x, ChatData y) {
		return x.chatTime.CompareTo(y.chatTime);
	}

	public void UpdateData(JsonData jsonData) {
		name = (string)jsonData["userName"];
		lv = (string)jsonData["lv"];
		vip = (string)jsonData["vip"];
		state = int.Parse(jsonData["state"].ToString());
		pet = (int)jsonData["pet"];
		channel = (string)jsonData["channel"];
		// Here "Chat" is a single message object, not an array as in the constructor.
		chatData.Add(ParseChat(jsonData["Chat"]));
		chatData.Sort(CompareByTime);
		// The trim runs after the add and sort. Reaching 20 drops the oldest, so at most 19
		// messages are kept.
		if(chatData.Count >= 20) {
			chatData.RemoveAt(0);
		}
	}

	public void UpdateData(string _name, string _msg, ChatMsgType _type, string _channel, int _chatTime, int _jump, string _uid) {
		chatData.Add(new ChatData(_name, _msg, _type, _channel, _chatTime, _jump, false, _uid));
		chatData.Sort(CompareByTime);
		if(chatData.Count >= 20) {
			chatData.RemoveAt(0);
		}
	}

	/// <summary>
	/// ChatData is a struct, so each element is copied, changed and written back. Changing the copy
	/// alone would leave the list untouched.
	/// </summary>
	public void UpdateRead() {
		int _num = chatData.Count;
		for(int k = 0; k < _num; k++) {
			ChatData _data = chatData[k];
			_data.isread = true;
			chatData[k] = _data;
		}
		// A value of 2 makes CheckShowRed report false from then on, and SaveRedRecord sends this
		// channel to the server.
		isCheck = 2;
	}

	/// <summary>
	/// isCheck caches the result: 1 means unread and 2 means read. Any other value rescans for an
	/// unread message not sent by the current user.
	/// </summary>
	public bool CheckShowRed() {
		if(isCheck == 1) {
			return true;
		}
		if(isCheck == 2) {
			return false;
		}
		int _num = chatData.Count;
		for(int k = 0; k < _num; k++) {
			ChatData _data = chatData[k];
			// Messages whose uid matches the logged-in user never count as unread.
			if(!_data.isread && !_data.uid.Equals(DataPort.user.data.uid.ToString())) {
				isCheck = 1;
				return true;
			}
		}
		return false;
	}
}


public class Port_chat : IPort {
	public bool isInitPrivate;
	public List<string> privateIndex = new List<string>();
	public Dictionary<string, ChatUserData> privateChatUser = new Dictionary<string, ChatUserData>();

	public Dictionary<string, List<ChatData>> privateChat = new Dictionary<string, List<ChatData>>();
	// 私聊name,index的序列
	public Dictionary<string, int> privateNums = new Dictionary<string, int>();
	// 私聊name,未读数量
	public int privateNum {
		// This is the sum of per-channel unread counts plus the count from login. With counts {3,
		// 2} and 1 from login it gives 6.
		get {
			int totalnum = 0;
			foreach (int _num in privateNums.Values) {
				totalnum += _num;
			}

			totalnum += privateNumForLogin;

			return totalnum;
		}
	} // 未读私聊数量

	public string FriendOpenChannel = string.Empty;

	public Action<string, string> onReceivedWorld;
	public Action<string, string> onReceivedSys;
	public Action<string, string, string> onReceivedPrivate;
	public Action<string, string, int> onReceivedGuild;
	public Action<string> onReceivedFlower;
	public Action<string> MyReceived;

	public List<ChatData> worldChat;
	public List<ChatData> guildChat;
	public List<ChatData> sysChat;

	public bool IsTipOnBaseCamp {
		get {
			return privateNum > 0;
		}
	}

	public void LoadGuildChatData(JsonData jsonData) {
		if(jsonData.IsArray) {
			for(int k = 0; k < jsonData.Count; k++) {
				ReceivedGuild(jsonData[k]);
			}
		} else {
			ReceivedGuild(jsonData);
		}
	}

	~Port_chat() {
		onReceivedWorld = null;
		onReceivedSys = null;
		onReceivedPrivate = null;
		onReceivedGuild = null;
	}

	public void Received(string type, JsonData jsonData) {
		// The world and system flags are set before the handlers run, so listeners already see the
		// red-dot flag. MyReceived fires for every type, including unknown ones.
		if(type == "worldChat") {
			HaveWorldNew = true;
			ReceivedWorld(jsonData);
		} else if(type == "privateChat") {
			ReceivedPrivate(jsonData);
		} else if(type == "sysChat") {
			HaveSysNew = true;
			ReceivedSys(jsonData);
		} else if(type == "guildChat") {
			ReceivedGuild(jsonData);
		}

		if(MyReceived != null) {
			MyReceived(type);
		}
	}

	//社交点击tip跳转
	public void ChatJump(SocialFlowerJumpType chatJumpType) {
		switch(chatJumpType) {
		case SocialFlowerJumpType.SOCIALNOTICE:
			MainController.OpenUI("Social", null, SocialJumpType.NOTICE);
			break;
		case SocialFlowerJumpType.SOCIALFLOWERONE:
			MainController.OpenUI("Social", null, SocialJumpType.FLOWERRECOEDONE);
			break;
		case SocialFlowerJumpType.SOCIALFLOWERTWO:
			MainController.OpenUI("Social", null, SocialJumpType.FLOWERRECOEDTWO);
			break;
		default:
			break;
		}
	}

	public void GetPrivateData(Action _cb) {
		JsonData jd = new JsonData();
		// blackData is requested only when the local blacklist is empty. The reply's "blacks" then
		// fills it.
		if(DataPort.social.BlackFriends.Count <= 0) {
			jd["blackData"] = 1;
		}

		SocketController.api("Chat.getPrivateChat", jd,
			(_dd) => {
				isInitPrivate = true;
				if(!_dd["Chat"].Equals("none")) {
					SetPrivateN(_dd["Chat"]);
				}

				if(_dd.Keys.Contains("blacks")) {
					DataPort.social.PostGetBlackFriendCb(_dd["blacks"]);
				}

				if(_cb != null) {
					_cb();
				}
			});
	}

	#region 世界聊天数据处理
	private void ReceivedWorld(JsonData jsonData) {
		// The name field is comma separated. The third part is the sender checked against the
		// blacklist, and shorter names are never filtered.
		string[] userData = StringExtensions.ToArray((string)jsonData["name"], ',');
		bool _inBlackList = false;
		if(userData.Length > 2) {
			_inBlackList = DataPort.social.CheckInBlack(userData[2]);
		}
		// Horn messages skip the blacklist and are always stored and broadcast.
		if(((IDictionary)jsonData).Contains("horn")) {
			SaveWorld((string)jsonData["name"], (string)jsonData["msg"]);
			if(onReceivedWorld != null) {
				onReceivedWorld((string)jsonData["name"], (string)jsonData["msg"]);
			}
			if(ChatWorldScroll.instance != null) {
				ChatWorldScroll.instance.SetHorn((string)jsonData["name"], (string)jsonData["msg"]);
			}
		} else {
			if(!_inBlackList) {
				SaveWorld((string)jsonData["name"], (string)jsonData["msg"]);
			}

			if(onReceivedWorld != null && !_inBlackList) {
				onReceivedWorld((string)jsonData["name"], (string)jsonData["msg"]);
			}
		}
	}

	public void SaveWorld(string _name, string _msg, ChatMsgType _type = ChatMsgType.OtherMsg) {
		if(worldChat == null) {
			worldChat = new List<ChatData>();
		}

		// Only the latest 50 world messages are kept; the oldest is dropped before the new one is
		// added.
		if(worldChat.Count >= 50) {
			worldChat.RemoveAt(0);
		}

		worldChat.Add(new ChatData(_name, _msg, _type, "world"));
	}
	#endregion

	public bool HaveWorldNew = false;
	public bool HaveSysNew = false;

	public void SaveRedRecord() {
		// Only channels marked read (isCheck 2) are sent, joined by commas. With no such channel,
		// no request is made.
		int _cNum = ListChatUserPrivate == null ? 0 : ListChatUserPrivate.Count;
		string _ss = string.Empty;
		for(int k = 0; k < _cNum; k++) {
			if(ListChatUserPrivate[k].isCheck == 2) {
				_ss = _ss == string.Empty ? ListChatUserPrivate[k].channel : _ss + "," + ListChatUserPrivate[k].channel;
			}
		}

		if(_ss != string.Empty) {
			JsonData tempdata = new JsonData();
			tempdata["fid"] = _ss;
			SocketController.api("Chat.refushStatue", tempdata, (_dd) => {
			});
		}
	}

	public void UpdateAddUserPrivate() {
		int _cNum = ListChatUserPrivate.Count;
		for(int k = 0; k < _cNum; k++) {
			if(ListChatUserPrivate[k].isCheck == 2) {
			}
		}
	}

	public bool IsShowRed() {
		int _userChNum = ListChatUserPrivate.Count;
		for(int k = 0; k < _userChNum; k++) {
			if(ListChatUserPrivate[k].CheckShowRed()) {
				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// This fills the older keyed dictionaries, not ListChatUserPrivate.
	/// </summary>
	public void SetPrivate(JsonData jsonData) {
		if(jsonData.IsArray) {
			for(int k = 0; k < jsonData.Count; k++) {
				SavePrivateUser((string)jsonData[k]["userName"], (string)jsonData[k]["lv"], (string)jsonData[k]["vip"], int.Parse(jsonData[k]["state"].ToString()), (int)jsonData[k]["pet"], (string)jsonData[k]["channel"]);
				if(jsonData[k]["Chat"].IsArray) {
					for(int p = 0; p < jsonData[k]["Chat"].Count; p++) {
						SavePrivate((string)jsonData[k]["Chat"][p]["name"], (string)jsonData[k]["Chat"][p]["msg"], (string)(jsonData[k]["Chat"][p]["type"]) == "0" ? ChatMsgType.MyMsg : ChatMsgType.OtherMsg, (string)jsonData[k]["Chat"][p]["channel"]);
					}
				}
			}
		}
	}

	public List<ChatUserPrivateData> ListChatUserPrivate = new List<ChatUserPrivateData>();

	public void SetPrivateN(JsonData jsonData) {
		//--all private
		ListChatUserPrivate = new List<ChatUserPrivateData>();
		if(jsonData.IsArray) {
			for(int k = 0; k < jsonData.Count; k++) {
				ListChatUserPrivate.Add(new ChatUserPrivateData(jsonData[k]));
			}
		} else {
			ListChatUserPrivate.Add(new ChatUserPrivateData(jsonData));
		}
	}


	/// <summary>
	/// A channel not yet in the list is ignored.
	/// </summary>
	public void UpdatePrivateData(string _name, string _msg, ChatMsgType _type, string _channel, int _chatTime, int _jump, string _uid) { //-- 私聊刷新聊天数据
		int _cNum = ListChatUserPrivate.Count;
		for(int k = 0; k < _cNum; k++) {
			if(ListChatUserPrivate[k].channel.Equals(_channel)) {
				ListChatUserPrivate[k].UpdateData(_name, _msg, _type, _channel, _chatTime, _jump, _uid);
				break;
			}
		}
	}

	private void ReceivedPrivate(JsonData jsonData) {
		bool chatJud = false;
		int _privatNum = ListChatUserPrivate.Count;

		for(int k = 0; k < _privatNum; k++) {
			// The first entry with a matching channel gets the message, and an unknown channel
			// adds a new entry. Either way, onReceivedPrivate then passes the channel as both its
			// second and third arguments.
			if(ListChatUserPrivate[k].channel.Equals((string)jsonData["channel"])) {
				ListChatUserPrivate[k].UpdateData(jsonData);
				chatJud = true;
				break;
			}
		}

		if(chatJud == false) {
			ChatUserPrivateData _userData = new ChatUserPrivateData(jsonData);
			ListChatUserPrivate.Add(_userData);
		}

		if(onReceivedPrivate != null) {
			onReceivedPrivate(jsonData["userName"].ToString(), jsonData["channel"].ToString(), jsonData["channel"].ToString());
		}

		// 鲜花的回调
		if(onReceivedFlower != null && ((IDictionary)jsonData).Contains("Chat")) {
			// Only jump values "1" and "2" trigger the flower callback.
			if(jsonData["Chat"]["jump"].ToString().Equals("1") || jsonData["Chat"]["jump"].ToString().Equals("2")) {
				onReceivedFlower(jsonData["Chat"]["jump"].ToString());
			}
		}
	}

	public void SavePrivate(string _name, string _msg, ChatMsgType _type, string _channel) {
		// The first message on a channel sets the count to 1 whatever its type. Later messages
		// count only when they come from the other side.
		if(privateNums.ContainsKey(_channel)) {

			if(_type == ChatMsgType.OtherMsg) {
				privateNums[_channel]++;
			}

			// At 20 stored messages the oldest is dropped before the add, so at most 20 are kept.
			if(privateChat[_channel].Count >= 20) {
				privateChat[_channel].RemoveAt(0);
			}
		} else {
			privateNums.Add(_channel, 1);

			privateChat[_channel] = new List<ChatData>();
		}

		privateChat[_channel].Add(new ChatData(_name, _msg, _type, _channel));
	}

	public void SavePrivateUser(string _name, string _lv, string _vip, int _state, int _pet, string _channel) {
		if(privateChatUser.ContainsKey(_channel)) {
			// ChatUserData is a struct, so reset runs on a copy returned by the indexer and the
			// stored entry keeps its old values.
			privateChatUser[_channel].reset(_name, _lv, _vip, _state, _pet);
		} else {
			privateChatUser.Add(_channel, new ChatUserData(_name, _lv, _vip, _state, _pet));
			privateIndex.Add(_channel);
		}
	}

	public void AddPrivateChat(string _uid, Action CB = null, Action _closeCB = null) {

		// The UI opens only after private data has been fetched from the server. If the chat panel
		// is already open it switches to the private tab; otherwise it opens the panel. In both
		// cases _closeCB runs when the panel hides.
		GetPrivateData(() => {
			FriendOpenChannel = _uid;
			UIView _uIview = UIViewManager.FindPanel("Chat");
			if(_uIview != null) {
				ChatAll _chatCom = _uIview.GetComponent<ChatAll>();
				_chatCom.SetCurJumpTpye(ChatJumpType.PRIVATE);
				_chatCom.JumpType();
				_chatCom.tabController.OnSwitchTab((int)ChatTabType.PRIVATE);
				_uIview.stateTransform[(int)ViewState.Hide].callAfterEnterState.AddListener(() => {
					if(_closeCB != null) {
						_closeCB();
					}
				});
			} else {
				MainController.OpenUI("Chat", null, ChatJumpType.PRIVATE, false, false, (GameObject o) => {
					UIView _uIview1 = o.GetComponent<UIView>();
					_uIview1.stateTransform[(int)ViewState.Hide].callAfterEnterState.AddListener(() => {
						if(_closeCB != null) {
							_closeCB();
						}
					});
				});
			}

			if(CB != null) {
				CB();
			}
		});
	}

	/// <summary>
	/// Nothing is removed unless the channel is in privateChatUser.
	/// </summary>
	public void removePrivateChat(string _channel) {
		if(privateChatUser.ContainsKey(_channel)) {
			privateChatUser.Remove(_channel);
			privateIndex.Remove(_channel);
			privateNums.Remove(_channel);
			privateChat[_channel] = null;
			privateChat.Remove(_channel);
		}
	}

	#region 系统信息
	private void ReceivedSys(JsonData jsonData) {
		// The time is local clock time at receipt, not a server time.
		string _str = GetChatString(ChatStringType.SysName, Language.Get(15034)) + "," + GetChatString(ChatStringType.Time, DateTime.Now.ToString("HH:mm"));
		SaveSys(_str, (string)jsonData["msg"]);

		if(onReceivedSys != null) {
			onReceivedSys(_str, (string)jsonData["msg"]);
		}
	}

	public void SaveSys(string _name, string _msg) {
		if(sysChat == null) {
			sysChat = new List<ChatData>();
		}

		if(sysChat.Count >= 20) {
			sysChat.RemoveAt(0);
		}

		sysChat.Add(new ChatData(_name, _msg, ChatMsgType.SysMsg, "sys"));
	}
	#endregion

	#region 公会
	private void ReceivedGuild(JsonData jsonData) {
		string _name = (string)jsonData["name"];
		string _msgtmp = (string)jsonData["msg"];
		// A guildDice key or type 1 marks a dice result, which is recoloured.
		if(((IDictionary)jsonData).Contains("guildDice") || (((IDictionary)jsonData).Contains("type") && (int.Parse(jsonData["type"].ToString()) == 1))) {
			_msgtmp = GetChatString(ChatStringType.GuildDice, (string)jsonData["msg"]);
		}
		SaveGuild(_name, _msgtmp, ChatMsgType.OtherMsg, int.Parse(jsonData["jump"].ToString()));

		if(onReceivedGuild != null) {
			onReceivedGuild(_name, _msgtmp, int.Parse(jsonData["jump"].ToString()));
		}
	}

	public void SaveGuild(string _name, string _msg, ChatMsgType _type = ChatMsgType.OtherMsg, int _jump = 0) {
		if(guildChat == null) {
			guildChat = new List<ChatData>();
		}

		// Keeps at most 50 guild messages, dropping the oldest first.
		if(guildChat.Count >= 50) {
			guildChat.RemoveAt(0);
		}

		guildChat.Add(new ChatData(_name, _msg, _type, "guild", 0, _jump));
	}

	#endregion

	//--聊天颜色字符拼接-------- 世界频道 私聊频道
	string _str = string.Empty;

	public string GetChatString(ChatStringType type = ChatStringType.Time, string str = "") {
		switch(type) {
		case ChatStringType.Time:
			// Format index 1 is used, so privateNum is passed but never shown.
			_str = string.Format("<color=#da813a>{1}</color>",
				privateNum,
				str
				);
			break;
		case ChatStringType.Lv:
			_str = string.Format("<color=#da813a>[{0}{1}]</color>",
				Language.Get(47),
				str
				);
			break;
		case ChatStringType.Vip:
			_str = string.Format("<color=#FF4A0EFF>[{0}{1}]</color>",
				Language.Get(16),
				str
				);
			break;
		case ChatStringType.MyName:
			_str = string.Format("<color=#da813a>{0}</color>",
				str
				);
			break;
		case ChatStringType.MyMsg:
			_str = string.Format("<color=#361C08FF>{0}</color>",
				str
				);
			break;
		case ChatStringType.OtherName:
			_str = string.Format("<color=#da813a>{0}</color>",
				str
				);
			break;
		case ChatStringType.OtherMsg:
			_str = string.Format("<color=#361C08FF>{0}</color>",
				str
				);
			break;
		case ChatStringType.SysName:
			// The leading space is part of the system name output.
			_str = string.Format(" <color=#da813a>{0}</color>",
				str
				);
			break;
		case ChatStringType.SysMsg:
			_str = string.Format("<color=#ead3a2>{0}</color>",
				str
				);
			break;
		case ChatStringType.GuildDice:
			_str = string.Format("<color=#0000ff>{0}</color>",
				str
				);
			break;
		default:
			_str = string.Empty;
			break;
		}
		return _str;
	}

	//--聊天颜色字符拼接-------- 世界频道 私聊频道
	public string GetPriavteChatString(ChatStringType type = ChatStringType.Time, string str = "") {
		switch(type) {
		case ChatStringType.OtherName:
			_str = string.Format("<color=#da813a>{0}</color>",
				str
				);
			break;
		case ChatStringType.Vip:
			_str = string.Format("<color=#00D4FFFF>[{0}{1}]</color>",
				Language.Get(16),
				str
				);
			break;
		case ChatStringType.MyName:
			_str = string.Format("<color=#da813a>{0}</color>",
				str
				);
			break;
		case ChatStringType.MyMsg:
			_str = string.Format("<color=#a6682c>{0}</color>",
				str
				);
			break;
		case ChatStringType.OtherMsg:
			_str = string.Format("<color=#a6682c>{0}</color>",
				str
				);
			break;
		default:
			_str = string.Empty;
			break;
		}
		return _str;
	}

	public bool isShowRed() {
		// Any new world or system message, or any unread private message, shows the red dot.
		if(HaveWorldNew == true) {
			return true;
		}
		if(HaveSysNew == true) {
			return true;
		}
		if(privateNum > 0) {
			return true;
		}
		return false;
	}

	/// <summary>
	/// Starts at -10 so the first world message is not blocked by a cooldown based on this time.
	/// </summary>
	public float lastWorldChatTime = -10f;
	public int privateNumForLogin;

	public void Destroy() {
		onReceivedWorld = null;
		onReceivedSys = null;
		onReceivedPrivate = null;
	}
}
