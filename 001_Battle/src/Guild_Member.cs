/*
 * Shows the player's own guild members in one of three tabs: by management rank, by activity, and
 * pending applications. All three feed a shared TableView. updataUI is the single redraw path,
 * taking the tab from type_curr. The first two tabs rebuild dataList from DataPort.guild each
 * time. The apply tab keeps whatever toGetApply loaded from the server and only re-sorts it. Audit
 * replies and external updates trim that list through removeApply. Member-change events from
 * DataPort.guild trigger a redraw, and the static Show fetches the member list before opening the
 * view.
 */
using DB;
using LitJson;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 成员列表
/// </summary>
public class Guild_Member : MonoBehaviour {
    /// <summary>
    /// Tab codes stored in type_curr: 0 management, 1 activity, 2 applications.
    /// </summary>
    public static int Type_Manage = 0;
    public static int Type_Activ = 1;
    public static int Type_Apply = 2;

    [SerializeField]
    private TableView tbView;
    [SerializeField]
    private TabController tabCont;
    [SerializeField]
    private GameObject btnFloor;
    [SerializeField]
    private GameObject btnApply;
    [SerializeField]
    private GameObject cellRes;

    [SerializeField]
    private Text txt_member;//成员人数显示

    private int type_curr;

    private List<Guild_ManageVo> dataList = new List<Guild_ManageVo>();
    private User_guild_member dataMy;

    public static Guild_Member instance;
    private Base_guild baseGuild;
    /// <summary>
    /// Number of members with duty 1 in the current list. It is passed to every cell, and it is
    /// counted only outside the apply tab.
    /// </summary>
    private int numZhangLao;//长老数量


    #region 初始化&清理

    void Awake() {
        instance = this;
        //切换帮派消息刷新
        DataPort.guild.onValueChangedMember += changeMenber;
        AwakeView();
    }
    void changeMenber(User_guild_member obj) {
        updataUI();
    }
    void Start() {
        updataUI();
    }
    public void OnBeforeEnter() {
        // The value passed when the view was opened picks the starting tab; with none it defaults
        // to management.
        object _openType = UIViewPipeline.Get("GuildMember", false);
        if (_openType == null) {
            type_curr = Type_Manage;
        } else {
            type_curr = (int)_openType;
        }
    }
    #endregion

    void AwakeView() {
        // Every row is 151 units tall and uses one identifier. Reused cells are refilled, and a
        // new one comes from cellRes only when none can be dequeued.
        tbView.delegateNumberOfCells = (TableView t) => {
            return dataList.Count;
        };
        tbView.delegateSizeOfIndex = (TableView t, int i) => {
            return 151;
        };
        tbView.delegateIdentifierOfIndex = (TableView t, int i) => {
            return "M_Cell";
        };
        tbView.delegateTransformOfIndex = (TableView t, int i) => {
            RectTransform cell = t.DequeueReusabelCell(i);
            if (cell == null) {
                GameObject tcell = Instantiate(cellRes) as GameObject;
                cell = tcell.GetComponent<RectTransform>();
            }
            Guild_MemberCell itemCell = cell.GetComponent<Guild_MemberCell>();
            if (itemCell) {
                itemCell.setData(dataList[i], type_curr, dataMy, numZhangLao);
            }
            return cell;
        };
    }

    void updataUI() {
        dataMy = DataPort.guild.GetMyMember();
        // With no member record nothing is drawn, and dataMy stays null.
        if (dataMy == null) {
            return;
        }
        if (dataMy.duty == 0) {
            btnApply.gameObject.SetActive(false);
        }

        tabCont.OnSwitchTab(type_curr);
        // The base_guild row is cached and reloaded only when the guild's level changes.
        if (baseGuild == null || baseGuild.lv != DataPort.guild.userGuild.lv) {
            baseGuild = DBManager.I.DBH.SelectFirstDB<Base_guild>("base_guild", "lv=" + DataPort.guild.userGuild.lv, string.Empty);
        }
        txt_member.text = Language.Get(23116) + DataPort.guild.GetDataAllUserMember().Count + "/" + (baseGuild.max + DataPort.guild.userGuild.GetUserGuildScience(GuildScienceType.MEMBER).Count());  //"成员 :20/40";

        if (type_curr == Type_Manage) {
            dataList.Clear();
            btnFloor.gameObject.SetActive(false);
            List<User_guild_member> list = DataPort.guild.GetDataAllUserMember();
            for (int i = 0; i < list.Count; i++) {
                dataList.Add(new Guild_ManageVo(list[i]));
            }
            dataList.Sort(sortManage);
        } else if (type_curr == Type_Activ) {
            dataList.Clear();
            btnFloor.gameObject.SetActive(false);
            List<User_guild_member> list = DataPort.guild.GetDataAllUserMember();
            for (int i = 0; i < list.Count; i++) {
                dataList.Add(new Guild_ManageVo(list[i]));
            }
            dataList.Sort(sortActiv);
        } else {
            // The apply tab does not rebuild dataList. It keeps the entries toGetApply filled in,
            // sorted by time, oldest first.
            btnFloor.gameObject.SetActive(true);
            dataList.Sort(softApply);
        }


        numZhangLao = 0;
        if (type_curr != Type_Apply) {
            for (int i = 0; i < dataList.Count; i++) {
                if (dataList[i].userMember != null && dataList[i].userMember.duty == 1) {
                    numZhangLao += 1;
                }
            }
        }
        tbView.ReloadData();
        UpdateRedMessage();
    }

    private void UpdateRedMessage() {
        DataPort.redMessage.UpdateMessageByName("guild/member/apply");
        DataPort.redMessage.UpdateMessageByName("guild/member");
        DataPort.redMessage.UpdateMessageByName("guild");
    }
    /// <summary>
    /// 管理
    /// </summary>
    public void OnClickManage() {
        type_curr = Type_Manage;
        updataUI();
    }
    /// <summary>
    /// 活跃
    /// </summary>
    public void OnClickActiv() {
        type_curr = Type_Activ;
        updataUI();
    }
    /// <summary>
    /// 请求
    /// </summary>
    public void OnClickApply() {
        type_curr = Type_Apply;
        toGetApply();
    }
    void toGetApply() {
        // Clears and redraws first so the apply tab shows empty until the reply arrives. updataUI
        // also sets dataMy, which the gid below uses.
        dataList.Clear();
        updataUI();
        JsonData jd = new JsonData();
        jd["gid"] = dataMy.gid;

        SocketController.api("Guild.applyMember", jd, (JsonData _p) => {
            if (_p.Contains("applylist")) {
                dataList.Clear();
                User_guild_apply tav = null;
                JsonData tjds = null;
                JsonData tjd = null;
                if (_p.Contains("userlist")) {
                    tjd = _p["userlist"];
                }
                // Each application is paired with the userlist entry of the same uid. j =
                // tjd.Count ends the inner search at the first match. Applications without a
                // matching user are skipped.
                for (int i = 0; i < _p["applylist"].Count; i++) {
                    tav = new User_guild_apply(_p["applylist"][i]);
                    tjds = null;
                    if (tjd != null && tjd.IsArray) {
                        for (int j = 0; j < tjd.Count; j++) {
                            if (int.Parse((tjd[j]["uid"]).ToString()) == tav.uid) {
                                tjds = tjd[j];
                                j = tjd.Count;
                            }
                        }
                    }
                    if (tjds == null) {
                        continue;
                    }
                    dataList.Add(new Guild_ManageVo(tjds, tav));
                }
                updataUI();
            } else {
                updataUI();
            }
        });
    }
    /// <summary>
    /// 删除指定列表
    /// </summary>
    /// <param name="jd"></param>
    public void removeApply(JsonData jd) {
        if (type_curr != Type_Apply) {
            return;
        }
        // Uids in both deleteuid and adduid are dropped from the pending list, since either way
        // they are no longer waiting.
        if (jd.Contains("deleteuid")) {
            string[] deletes = ((jd["deleteuid"]).ToString()).ToArray(',', true);
            deleteApplyList(deletes);
        }
        if (jd.Contains("adduid")) {
            string[] news = ((jd["adduid"]).ToString()).ToArray(',', true);
            deleteApplyList(news);
        }
    }
    void deleteApplyList(string[] delete) {
        for (int i = 0; i < delete.Length; i++) {
            for (int j = 0; j < dataList.Count; j++) {
                if (delete[i].Equals(dataList[j].uid.ToString())) {
                    dataList.RemoveAt(j);
                    // Stepping j back after RemoveAt re-checks the item that moved into slot j, so
                    // repeated uids are all removed.
                    j = j - 1;
                }
            }
        }
        updataUI();
    }
    #region //设置
    /// <summary>
    /// 设置
    /// </summary>
    public void OnClickSetting() {
        Guild_Setting.Show(MainController.ContainerFrontTop.transform);
    }

    /// <summary>
    /// 同意所有
    /// </summary>
    public void OnClickOneKeyYes() {
        // Sends type 1, and OnClickOneKeyNo sends 0, to Guild.Audit. The reply goes to removeApply
        // to trim the list.
        toJava(1);
    }
    /// <summary>
    /// 拒绝所有
    /// </summary>
    public void OnClickOneKeyNo() {
        toJava(0);
    }
    void toJava(int _type) {
        JsonData jd = new JsonData();
        jd["type"] = _type;

        SocketController.api("Guild.Audit", jd, (JsonData _p) => {
            removeApply(_p);
        });
    }
    #endregion
    /// <summary>
    /// 返回
    /// </summary>
    public void OnClickClose() {
        MainController.CloseUI("GuildMember");
    }


    //排序
    private int sortManage(Guild_ManageVo a, Guild_ManageVo b) {
        // Orders highest duty first, then highest todayDevote, then highest fight.
        if (a.userMember.duty > b.userMember.duty) {
            return -1;
        } else if (a.userMember.duty < b.userMember.duty) {
            return 1;
        }
        if (a.userMember.todayDevote > b.userMember.todayDevote) {
            return -1;
        } else if (a.userMember.todayDevote < b.userMember.todayDevote) {
            return 1;
        }
        if (a.fight > b.fight) {
            return -1;
        } else if (a.fight < b.fight) {
            return 1;
        }
        return 0;
    }
    //排序
    private int sortActiv(Guild_ManageVo a, Guild_ManageVo b) {
        if (mathB(a) > mathB(b)) {
            return -1;
        } else if (mathB(a) < mathB(b)) {
            return 1;
        }
        return 0;
    }
    double mathB(Guild_ManageVo a) {
        // Joins todayDevote and fight as text and parses the result, so devote 12 and fight 345
        // give 12.345. sortActiv orders by this value, highest first.
        return Convert.ToDouble(a.userMember.todayDevote + "." + a.fight);
    }
    //排序
    private int softApply(Guild_ManageVo a, Guild_ManageVo b) {
        // Ascending by time, so the earliest application is listed first.
        if (a.time > b.time) {
            return 1;
        } else if (a.time < b.time) {
            return -1;
        }
        return 0;
    }
    protected void OnDestroy() {
        instance = null;
        DataPort.guild.onValueChangedMember -= changeMenber;
    }
    public static void Show(int _openType) {
        User_guild_member myMenber = DataPort.guild.GetMyMember();
        // Without a member record, only message 23117 is shown.
        if (myMenber == null) {
            DataPort.tip.ViewSys(Language.Get(23117), false);
            return;
        }
        JsonData jd = new JsonData();
        jd["gid"] = myMenber.gid;
        // Cached records of other members are cleared before the request, so the view opens only
        // after Guild.guildMember has replied.
        DataPort.guild.DeleteMenberOther();
        SocketController.api("Guild.guildMember", jd, (JsonData p) => {
            GuildMain.OpenUI("GuildMember", null, _openType);
        });
    }
}
