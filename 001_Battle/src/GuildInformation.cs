/*
 * Runs the guild information panel. BeforeShowEnter resets the texts and calls Guild.openSign, and
 * the panel is filled only when the reply arrives. Signing, claiming a reward box and saving the
 * note each send a request and then rebuild everything through UpdateUI, which reads from
 * DataPort.guild. isBlockChangeEvent keeps the note input's change handler quiet while UpdateUI
 * writes text into it. isShowSaveBtn keeps the save button shown across rebuilds. Icon changes
 * arrive through onChangedIcon, which BeforeShowEnter subscribes to and OnDestroy unsubscribes
 * from.
 */
using System.Linq;
using LitJson;
using UnityEngine;
using UnityEngine.UI;

public class GuildInformation : MonoBehaviour
{
    [SerializeField] TabController tabCtrl;
    [SerializeField] GameObject btnTabSoldiers;

    [SerializeField] GameObject panelInfo;
    [SerializeField] GameObject panelSoldiers;

    [SerializeField] Text txtGuildName;
    [SerializeField] Text txtGuildID;
    [SerializeField] UISliderController uiSliderController;
    [SerializeField] Text txtSliderExp;
    [SerializeField] Text txtTodayExpInfo;
    [SerializeField] InputField txtContent;
    [SerializeField] Text txtTodaySignNum;
    [SerializeField] Button btnChangeNote;
    [SerializeField] Button btnSaveNote;
    [SerializeField] Button btnChangeHead;
    [SerializeField] Button btnSign;
    [SerializeField] SliderBoxsController sliderBoxsController;

    [SerializeField] Transform GuildIconCont;
    [SerializeField] GameObject GuildIconRes;
    Guild_IconCell img_icon;
    
    [SerializeField] Text txtGuildScience;

    Base_guild baseGuild;
    Base_guild_sign baseGuildSign;
    /// <summary>
    /// Once the note has been edited, this keeps the save button visible through any UpdateUI
    /// rebuild. Only a successful save, or a save of unchanged text, sets it back to false.
    /// </summary>
    bool isShowSaveBtn;
    /// <summary>
    /// Starts true, so change events fired before the first UpdateUI completes are ignored.
    /// </summary>
    bool isBlockChangeEvent = true;

    public void BeforeShowEnter()
    {
        panelInfo.gameObject.SetActive(true);
        panelSoldiers.gameObject.SetActive(false);
        tabCtrl.OnSwitchTab((int) GuildViewType.INFO);
            
        isBlockChangeEvent = true;
        // Clears the texts while openSign is pending. The block flag is already true, so emptying
        // txtContent does not reach OnClickChange.
        txtGuildName.text = txtTodaySignNum.text = txtContent.text = txtTodayExpInfo.text = txtSliderExp.text = txtGuildID.text = string.Empty;
        
        var dataJ = new JsonData();
        // UpdateUI runs only once the server answers; the reply object itself is not read here.
        SocketController.api("Guild.openSign", dataJ, (j) =>
        {
            UpdateUI();
        });
        
        sliderBoxsController.OnClickCallback = OnClickCallback;
        // OnDestroy removes this handler.
        DataPort.guild.onChangedIcon += ChangeIcon;
    }

    /// <summary>
    /// Sends the clicked box index to Guild.AddAward. Any "addWards" entry in the reply is shown as
    /// a reward list, and the panel is then rebuilt so the box state updates.
    /// </summary>
    private void OnClickCallback(int _index)
    {
        var jd = new JsonData();
        jd["index"] = _index;
        SocketController.api("Guild.AddAward", jd, (j) =>
        {
            if(j.Keys.Contains("addWards")) DataPort.tip.ViewAwardList(j["addWards"].ToString());
            UpdateUI();
        });
    }

    void UpdateUI()
    {
        isBlockChangeEvent = true; //关闭诸如input field的onValueChanged事件时的误触发
        
        // Shows the count of ATTEND science entries, followed by a percent sign.
        txtGuildScience.text = Language.Get("Guild_053") +
                               DataPort.guild.userGuild.GetUserGuildScience(GuildScienceType.ATTEND).Count() + "%";
        
        // Caches the base_guild row for one level and queries it again only when the guild level
        // differs from the cached one, for example after going from level 3 to level 4.
        if(baseGuild == null || baseGuild.lv != DataPort.guild.userGuild.lv)
            baseGuild = DB.DBManager.I.DBH.SelectFirstDB<Base_guild>("base_guild", "lv = " + DataPort.guild.userGuild.lv, string.Empty);
        // The sign config row is read once and then reused for the life of the panel.
        if (baseGuildSign == null)
            baseGuildSign = DB.DBManager.I.DBH.SelectFirstDB<Base_guild_sign>("base_guild_sign", "1", string.Empty);
            
        txtGuildName.text = DataPort.guild.userGuild.name + " " + Language.Get("Guild_019") + DataPort.guild.userGuild.lv;
        txtGuildID.text = Language.Get("Guild_056") + DataPort.guild.userGuild.id;

        // An exp cap of 0 shows "M" instead of a current/max ratio.
        txtSliderExp.text =
            baseGuild.exp == 0 ? "M"
                : Func.Obj2StringNumber(DataPort.guild.userGuild.exp, unit: -1) + "/" +
                  Func.Obj2StringNumber(baseGuild.exp, unit: -1);
        
        // Progress is current exp divided by the level's exp, clamped to 1. For example 250/1000
        // gives 0.25, and 1500/1000 gives 1.
        var sliderProgress = (float) DataPort.guild.userGuild.exp / baseGuild.exp;
            sliderProgress = sliderProgress > 1 ? 1 : sliderProgress;
        uiSliderController.fillAmount = sliderProgress;
            
        txtTodayExpInfo.text = Language.Get("Guild_057") + DataPort.guild.userGuild.todayExp + "/" + baseGuild.todayExp + ")";
        txtContent.text = DataPort.guild.userGuild.note;
        // Every rebuild first resets to the locked, non-chairman state; the chairman branch below
        // then unlocks editing.
        btnChangeNote.gameObject.SetActive(false);
        btnSaveNote.gameObject.SetActive(isShowSaveBtn);
        btnChangeHead.gameObject.SetActive(false);    
        txtContent.interactable = false;
        User_guild_member myMember = DataPort.guild.GetMyMember();
        if (myMember.duty == (int)GDUTY.CHAIRMAN)
        {
            btnChangeNote.gameObject.SetActive(true);
            btnChangeHead.gameObject.SetActive(true);
            txtContent.interactable = true;
        }
        
        txtTodaySignNum.text = Language.Get("Guild_058") + DataPort.guild.userGuild.signNum + "/" + DataPort.guild.userGuild.num;
        
        // Hands the box config, the sign thresholds, the player's claimed awards and today's guild
        // sign count to the box controller, which decides each box's state.
        sliderBoxsController.SetData(baseGuildSign.award, baseGuildSign.signNum, myMember.signAward, DataPort.guild.userGuild.signNum);
        
        // The icon cell is created from the prefab on first use only, then reused by later
        // rebuilds and by ChangeIcon.
        if(img_icon == null)
        {
            img_icon = GameObject.Instantiate(GuildIconRes).GetComponent<Guild_IconCell>();
            img_icon.transform.SetParent(GuildIconCont, false);
        }
        img_icon.setData(DataPort.guild.userGuild.iconid);

        // Greys the sign button once today's signing is complete.
        Func.SetGrey(btnSign.gameObject, DataPort.guild.IsChectSignComplete());
        
        UpdateRedMessage();

        // Unblocked last, after every field has been written, so only later user edits reach
        // OnClickChange.
        isBlockChangeEvent = false;
    }
    
    /// <summary>
    /// Refreshes the red-dot markers from the most specific paths up to the "guild" root.
    /// </summary>
    void UpdateRedMessage()
    {
        DataPort.redMessage.UpdateMessageByName("guild/info/sign");
        DataPort.redMessage.UpdateMessageByName("guild/info/box");
        DataPort.redMessage.UpdateMessageByName("guild/info");
        DataPort.redMessage.UpdateMessageByName("guild");
    }

    //切换头像
    public void ChangeIcon(int _id)
    {
        // The cell may not exist yet if the icon event fires before the first UpdateUI has run.
        if (img_icon != null)
            img_icon.setData(_id);
    }

    //切换头像
    public void OnClickGuildChangeHead()
    {
        MainController.OpenUI("GuildChangeIcon", MainController.ContainerFrontTop, DataPort.guild.userGuild.iconid);
    }

    //切换公告
    public void OnClickGuildChangeNote()
    {

        txtContent.Select();
    }

    //保存公告
    public void OnClickGuildSaveNote()
    {
        // If the text is unchanged, the panel just leaves edit mode and sends no request.
        if(txtContent.text.Equals(DataPort.guild.userGuild.note))
        {
            isShowSaveBtn = false;
            btnChangeNote.gameObject.SetActive(true);
            btnSaveNote.gameObject.SetActive(false);
            return;
        }
        
        var jd = new JsonData();
        jd["gid"] = DataPort.guild.userGuild.id;
        jd["note"] = txtContent.text;
        // The flag is cleared before UpdateUI so that the rebuild hides the save button.
        SocketController.api("Guild.changeNote", jd, (d) =>
        {
            DataPort.tip.ViewSys(Language.Get("Guild_059"));
            isShowSaveBtn = false;
            UpdateUI();
        });
    }

    /// <summary>
    /// Reacts to edits only after UpdateUI has unblocked it. The first edit swaps the change button
    /// for the save button; later edits do nothing because isShowSaveBtn is already true.
    /// </summary>
    public void OnClickChange()
    {
        if (isBlockChangeEvent)
            return;

        if (!isShowSaveBtn)
        {
            isShowSaveBtn = true;
            btnChangeNote.gameObject.SetActive(false);
            btnSaveNote.gameObject.SetActive(true);
        }
    }

    //点击公会签到
    public void OnClickGuildSign()
    {
        // This local check avoids sending a request when the player has already signed today.
        if (DataPort.guild.IsChectSignComplete())
        {
            DataPort.tip.ViewSys(Language.Get("Guild_060"));
            
            return;
        }
        var jd = new JsonData();
        jd["gid"] = DataPort.guild.userGuild.id;
        SocketController.api("Guild.sign", jd,(j) =>
        {
            if(j.Keys.Contains("addWards")) DataPort.tip.ViewAwardList(j["addWards"].ToString());
            UpdateUI();
        });   
    }

    //点击公会日志
    public void OnClickGuildLog()
    {
        MainController.OpenUI("GuildLog", MainController.ContainerFrontTop);
    }

    //点击公会聊天
    public void OnClickGuildChat()
    {
        // Closes this panel before opening the chat on its guild channel.
        OnClickCloseUI();
        MainController.OpenUI("Chat", null, ChatJumpType.GUILD);
    }

    //点击关闭界面
    public void OnClickCloseUI()
    {
        MainController.CloseUI("GuildInformation");
    }

    /// <summary>
    /// The info and soldiers panels are shown one at a time; each handler turns one on and the
    /// other off.
    /// </summary>
    public void onClickInfo()
    {
        panelSoldiers.gameObject.SetActive(false);
        panelInfo.gameObject.SetActive(true);
    }
    public void onClickFormat()
    {
        panelSoldiers.gameObject.SetActive(true);
        panelInfo.gameObject.SetActive(false);
    }

    void OnDestroy()
    {
        // Unsubscribes so the guild data no longer calls into a destroyed panel.
        DataPort.guild.onChangedIcon -= ChangeIcon;
        //关闭诸如TipAwardBox的界面
        if (TipAwardBox.instance) TipAwardBox.instance.OnClose();
    }
}
