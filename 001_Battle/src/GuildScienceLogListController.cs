/*
 * Loads the guild's science log each time the view is shown: it sends Guild.scienceLog with the
 * guild id, rebuilds dataList from the reply, then reloads the table.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using LitJson;

public class GuildScienceLogListController : DataListController<GuildScienceLogCellVo> {
    // Use this for initialization
    void Start() {

    }

    // Update is called once per frame
    void Update() {

    }

    protected override void OnNewCell(RectTransform cell, int i) {
        base.OnNewCell(cell, i);
    }

    protected override void OnUpdateCell(RectTransform cell, int i) {
        base.OnUpdateCell(cell, i);

        GuildScienceLogCell logCell = cell.GetComponent<GuildScienceLogCell>();
        logCell.Data = dataList[i];
    }

    protected override void OnAfterShow() {
        base.OnAfterShow();
        JsonData data = new JsonData();
        data["gid"] = DataPort.guild.userGuild.id;
        SocketController.api("Guild.scienceLog", data, delegate (JsonData jd) {
            UpdateData(jd);
            Reload();
        });
    }

    public void OnClickClose() {
        MainController.CloseUI("GuildScienceLogList");
    }

    void UpdateData(JsonData jd) {
        if (dataList == null) {
            dataList = new List<GuildScienceLogCellVo>();
        }
        dataList.Clear();
        // A reply without the sciencelogs key leaves the list empty.
        IDictionary dictionary = jd;
        if (dictionary.Contains("sciencelogs")) {
            var sciencelog = jd["sciencelogs"];
            for (int i = 0; i < sciencelog.Count; i++) {
                string str = (string)sciencelog[i]["content"];
                // Each content string holds comma-separated fields: index 0 is unused, 1 is the
                // player name, 2 the science name and 3 the amount, which must parse as an
                // integer.
                string[] content = str.ToArray(',');
                GuildScienceLogCellVo data = new GuildScienceLogCellVo();
                data.playerName = content[1];
                data.sname = content[2].ToString();
                data.num = int.Parse(content[3].ToString());
                // The time comes from its own field, not from content.
                data.time = (int)sciencelog[i]["time"];
                dataList.Add(data);
            }
        }
    }
}
