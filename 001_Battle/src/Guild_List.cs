/*
 * Drives the guild browser list on top of DataListController, using the shared
 * DataPort.guild.userGuildList as its data. While cells scroll into view, every tenth cell
 * starting at index 9 triggers a Guild.open request for the ids listed, then reloads. A repeating
 * one-second timer shows the cooldown left since the player last left a guild. The static Show
 * decides whether the list or the guild main view opens, and the static instance lets other views
 * close or reload this list. OnDestroy stops the timer and clears the shared list and the player's
 * applications.
 */
using System;
using LitJson;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 帮派列表
/// </summary>
public class Guild_List : DataListController<User_guild> {

    [SerializeField]
    private InputField txtID;
    [SerializeField]
    private Text txt_ColdTime;//退出帮派时间
    [SerializeField]
    private GameObject timeObj;
    private User_guild_member userm;

    public static Guild_List instance;

    /// <summary>
    /// 记录下一次刷新的index
    /// </summary>
    private int nextIndex = 9;
    /// <summary>
    /// 需要更新帮派列表的ID数组
    /// </summary>
    private List<string> listStrID = new List<string>();

    protected override void Awake() {
        instance = this;
        // The template cell is hidden before base.Awake. OnNewCell shows each copy made from it.
        prefabCell.gameObject.SetActive(false);
        base.Awake();
    }
    void Start() {
        init();
    }


    public void OnBeforeEnter() {
        // Uses the shared list object itself, so the Clear in OnDestroy also empties
        // DataPort.guild.userGuildList.
        dataList = DataPort.guild.userGuildList;
    }
    void init() {
        Reload();
        userm = DataPort.guild.GetMyMember();
        // Runs updataTime now and then once per second, until CancelInvoke in OnDestroy.
        InvokeRepeating("updataTime", 0, 1f);
    }

    #region 重写
    public void updataTime() {
        if (userm != null) {
            // Remaining cooldown in seconds, padded by 10. With exitTime 1000 and a server time of
            // 995, this gives 15, so the timer shows. It hides once the value drops below 0.
            int time = userm.exitTime - Singleton.Instance.curServerTime + 10;
            if (time > -1) {
                string str_y = "0";
                str_y = Func.dateFormat("h:m", time, false, false);
                txt_ColdTime.text = Language.Get(23105, new string[] { str_y });
                timeObj.gameObject.SetActive(true);
            }
            else {
                timeObj.gameObject.SetActive(false);
            }
        }
        else {
            timeObj.gameObject.SetActive(false);
        }
    }


    protected override void OnNewCell(RectTransform cell, int i) {
        cell.gameObject.SetActive(true);
    }
    protected override void OnUpdateCell(RectTransform cell, int i) {
        cell.GetComponent<Guild_ListCell>().setData(dataList[i]);
        //更新
        if (i == nextIndex) {
            nextIndex += 10;
            refreshNew();
        }
    }
    #endregion

    /// <summary>
    /// 检测文本变化
    /// </summary>
    public void onChangeText() {
        string str = txtID.text;
        System.Text.RegularExpressions.Regex re = new System.Text.RegularExpressions.Regex("-");
        // Removes every '-' from the ID field, so the field never holds a minus sign.
        txtID.text = re.Replace(str, string.Empty);
    }
    /// <summary>
    /// 创建
    /// </summary>
    public void OnClickCreate() {
	    Guild_Create.Show(transform.parent);
    }
    public void OnClickSearch() {
        if (txtID.text.Length < 1) {
            DataPort.tip.ViewSys(Language.Get(23106), false);
            return;
        }

        JsonData jd = new JsonData();
        // Text that is not a whole number, or is too large for an int, makes Convert.ToInt32
        // throw, and no search is sent.
        jd["id"] = System.Convert.ToInt32(txtID.text);

        SocketController.api("Guild.search", jd, (JsonData p) => {
            if (p.Contains("guild")) {
                User_guild vo = new User_guild(p["guild"]);
                Guild_ApplyInfo.Show(MainController.ContainerTop.transform, vo);
            }
        });
    }

    /// <summary>
    /// 显示（用于判断或操作）
    /// </summary>
    public static new bool Show(object _opendata = null) {
        object _openType = _opendata;
        User_guild_member myMenber = DataPort.guild.GetMyMember();
        // The list opens only for a player with no member record, or with gid 0 (not in a guild).
        // It then returns true; a player already in a guild gets false and no request.
        if (myMenber != null) {
            if (myMenber.gid == 0) {
                RefreshList(_opendata);
                return true;
            }
        } else {
            RefreshList(_opendata);
            return true;
        }
        return false;
    }
    /// <summary>
    /// 刷新列表
    /// </summary>
    /// <param name="_opendata"></param>
    private static void RefreshList(object _opendata = null) {
        JsonData jd = new JsonData();
        //传入想要刷新的guildid
        string guildIDs = string.Empty;
        // Sends an empty id string. The view that opens depends on the reply: GuildMain for
        // user_guild, GuildList for guildlist.
        jd["idstr"] = guildIDs;

        SocketController.api("Guild.open", jd, (JsonData p) => {
            if (p.Contains("user_guild")) {
                MainController.OpenUI("GuildMain", null, _opendata);
            }
            if (p.Contains("guildlist")) {
                MainController.OpenUI("GuildList");
            }
        });
    }
    /// <summary>
    /// 刷新帮派
    /// </summary>
    private void refreshNew() {
        JsonData jd = new JsonData();
        //传入想要刷新的guildid
        string guildIDs = string.Empty;

        // Joins every listed guild id with commas; ids 5, 8 and 13 give "5,8,13".
        for (int i = 0; i < dataList.Count; i++) {
            if (i == 0) {
                guildIDs += dataList[i].id;
            } else {
                guildIDs = guildIDs + "," + dataList[i].id;
            }
        }
        jd["idstr"] = guildIDs;

        SocketController.api("Guild.open", jd, (JsonData p) => {
            if (p.Contains("guildlist")) {
                // Takes the list again from DataPort.guild because the reply may have refreshed it
                // there.
                dataList = DataPort.guild.userGuildList;
                Reload();
            }
        });
    }
    /// <summary>
    /// 返回
    /// </summary>
    public void OnClickClose() {
        MainController.CloseUI("GuildList");
    }
    public override void OnDestroy() {
        base.OnDestroy();
        CancelInvoke();
        instance = null;
        if (DataPort.guild != null) {
            DataPort.guild.DeleteMyApply();
            DataPort.guild.userGuildList.Clear();
        }
    }
}
