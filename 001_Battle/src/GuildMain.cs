/*
 * Runs the guild main screen. Awake registers the static instance, turns on a MainTop money type,
 * subscribes updataUI to guild changes and starts the screen's music. A pending GuildJumpVo read
 * in onBefoEnter is opened in Start before the guild name and notice are filled. The static OpenUI
 * picks a parent container for each sub-view, closes views that conflict with it, and gates the
 * guild fight views. OnDestroy undoes each Awake step, closes every sub-view listed in
 * onCloseOther and hands audio back to MainController.
 */
using UnityEngine;
using UnityEngine.UI;
using M;
using M.Common;
using DG.Tweening;
using DB;
using DarkTonic.MasterAudio;
 
 
public class GuildMain : MonoBehaviour
{
	/// <summary>
	/// Set in Awake and cleared in OnDestroy; the static OpenUI only reroutes views while this is
	/// non-null.
	/// </summary>
	public static GuildMain instance;
	
	[SerializeField] private Transform m_contNormal;
	[SerializeField] private Transform m_contTop;
	[SerializeField] private Text txt_name;
	[SerializeField] private Text txt_info;
	[SerializeField] private AudioClip bgm;
	
	public Transform contNormal { get { return m_contNormal; } }
	public Transform contTop { get { return m_contTop; } }
	
	//=============================================
	private GuildJumpVo jumpVo = null;

	void Awake()
	{
		instance = this;

		MainTop.SetMoneyTypeDic(MoneyTypeEnum.target_furniture, true);
		 

		DataPort.guild.onChangedUserGuild += updataUI;
		
		MasterAudio.StopAllPlaylists();
		SoundManager.I.PlayKeyList("PlaylistController", bgm, null, null, true, true);
	}
	
	void Start()
	{
		if (null != jumpVo)
		{
			OpenUI(jumpVo.viewName, null, jumpVo.data);
		}
		
		updataUI();
	}
	
	/// <summary>
	/// Reads the "GuildMain" entry from UIViewPipeline; null or any other object leaves jumpVo
	/// unchanged.
	/// </summary>
	public void onBefoEnter()
	{
		object vo = UIViewPipeline.Get("GuildMain", false);
		 
		if (null == vo)
			return;
			
		// Exact type comparison, so an object of a class derived from GuildJumpVo is ignored.
		if (vo.GetType() == typeof(GuildJumpVo))
		{
			jumpVo = vo as GuildJumpVo;
		}
		 
	}
	
	/// <summary>
	/// Also runs on every onChangedUserGuild event; with no guild both labels are blanked rather
	/// than left holding a previous guild's text.
	/// </summary>
	private void updataUI()
	{
		if (DataPort.guild.userGuild != null)
		{
			txt_info.text = DataPort.guild.userGuild.note;
			txt_name.text = DataPort.guild.userGuild.name;
		}
		else
		{
			txt_info.text = string.Empty;
			txt_name.text = string.Empty;
		}
	}

	public void OnAfterEnter()
	{
		UpdateRedMessage();
	}

	/// <summary>
	/// Each path is refreshed before its shorter prefix paths, ending with the top "guild" path.
	/// </summary>
	private void UpdateRedMessage()
	{
		DataPort.redMessage.UpdateMessageByName("guild/game/battle/bating", null);
		DataPort.redMessage.UpdateMessageByName("guild/game/battle/empty", null);
		DataPort.redMessage.UpdateMessageByName("guild/game/battle", null);
		DataPort.redMessage.UpdateMessageByName("guild/member/apply", null);
		DataPort.redMessage.UpdateMessageByName("guild/member", null);
		DataPort.redMessage.UpdateMessageByName("guild/science", null);
		DataPort.redMessage.UpdateMessageByName("guild/info/sign", null);
		DataPort.redMessage.UpdateMessageByName("guild/info/box", null);
		DataPort.redMessage.UpdateMessageByName("guild/info", null);
		DataPort.redMessage.UpdateMessageByName("guild/game/guess", null);
		DataPort.redMessage.UpdateMessageByName("guild/game/mantio", null);
		DataPort.redMessage.UpdateMessageByName("guild/game/worldBoss", null);

		DataPort.redMessage.UpdateMessageByName("guild/game", null);
		DataPort.redMessage.UpdateMessageByName("guild/chat/gline", null);
		DataPort.redMessage.UpdateMessageByName("guild/chat", null);
		
		DataPort.redMessage.UpdateMessageByName("guild", null);
	}

	///=======================================
	/// ui event
	///=======================================
	public void OnClickFloorBtn(string ViewName)
	{
		// Names not listed here do nothing; GuildMember goes through Guild_Member.Show and Chat
		// goes straight to MainController, so neither passes through the routing in OpenUI.
		switch(ViewName)
		{
		case "GuildMember":
			Guild_Member.Show(Guild_Member.Type_Manage);
			break;
		case "GuildPlay":
			OpenUI("GuildPlay");
			break;
		case "GuildInformation":
			OpenUI("GuildInformation");
			break;
		case "GuildScienceList":
			OpenUI("GuildScienceList");
			break;
		case "Exchange":
			OpenUI("Exchange", null,  new ExchangeOpenVO(Exchange.TYPE_Guild, true, string.Empty));
			break;
		case "Chat":
			MainController.OpenUI("Chat", null, ChatJumpType.GUILD);
			break;
		default:break;
		}	
	}
	
	/// <summary>
	/// Without a live instance no case below runs, so the view opens under the caller's _parent (or
	/// null) with no gating or closing.
	/// </summary>
	public static void OpenUI(string uiName, Transform _parent = null, object _data = null, bool isAdd = false)
	{
		if (null != instance)
		{
			switch(uiName)
			{
			case "GuildBoss":
				_parent = instance.contTop;
				MainController.CloseUIToView("GameGuess");
				MainController.CloseUIToView("Manito",true);
				break;
			// Opening Manito or GameGuess first closes GuildBoss and any open Manito or GameGuess,
			// including an already open copy of the same view.
			case "Manito":
			case "GameGuess":
				_parent = instance.contTop;
				MainController.CloseUIToView("GuildBoss");
				MainController.CloseUIToView("GameGuess");
				MainController.CloseUIToView("Manito",true);
				break;
			case "GuildInformation":
			case "GuildMember":
			case "GuildScienceList":
			case "GuildPlay":
				_parent = MainController.ContainerFrontTop.transform;
				break;
			case "GuildFightList":
			case "GuildFightMyTeam":
			case "GuildFightToFight":
			case "GuildFightGood":
			case "GuildFightRank":
				_parent = MainController.ContainerTop.transform;
				// guildFight 0 means a level check applies: with openLv 5, a guild at level 3 gets
				// the tip and no view opens. -1 always blocks; any other value opens without a
				// check.
				if (DataPort.BaseInit.guildFight == 0)
				{
					if (DataPort.guild.userGuild.lv < DataPort.guildFight.openLv)
					{
						DataPort.tip.ViewSys(Language.Get(22015), false);
						return;
					}
				}
				else if (DataPort.BaseInit.guildFight == -1)
				{
					DataPort.tip.ViewSys(Language.Get(22015), false);
					return;
				}
				break;
			default:break;
			}
		}
		// A null parent is passed on as a null GameObject.
		MainController.OpenUI(uiName, _parent != null ? _parent.gameObject : null, _data, isAdd);
	}
	 
	
	// Update is called once per frame
	void Update () 
	{
	
	}
	
	public void OnClickHelp()
	{
		DataPort.tip.ViewExplain(10);
	}
	
	
	public void OnClickClose()
	{
		onCloseOther();
		
		MainController.CloseUI("GuildMain");
	}
	
	 
	
	public void onCloseOther()
	{
		MainController.CloseUIToView("Manito",true);
		MainController.CloseUIToView("GuildBoss");
		MainController.CloseUIToView("GuildMember");
		MainController.CloseUIToView("GuildInformation");
		MainController.CloseUIToView("GuildScienceList");
		MainController.CloseUIToView("GuildBossReadyFight");
		MainController.CloseUIToView("Formation"); // 组队的formation
		MainController.CloseUIToView("GuildFightList");
		MainController.CloseUIToView("GuildFightMyTeam");
		MainController.CloseUIToView("GuildFightToFight");
		MainController.CloseUIToView("GuildFightGood");
		MainController.CloseUIToView("GuildFightRank");
	}

	/// <summary>
	/// Unsubscribing first keeps the guild event from calling updataUI on a destroyed object; the
	/// audio restore only happens when MainController.instance still exists.
	/// </summary>
	void OnDestroy()
	{
		DataPort.guild.onChangedUserGuild -= updataUI;

		onCloseOther();
		MainTop.SetMoneyTypeDic(MoneyTypeEnum.target_furniture, false);

		instance = null;
		
		MasterAudio.StopAllPlaylists();
		if (MainController.instance)
		{
			MainController.instance.setAudio();
		}
	}
}
