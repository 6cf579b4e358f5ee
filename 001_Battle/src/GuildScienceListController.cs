/*
 * Drives the guild science list. It caches every base_guild_science row, builds one
 * GuildScienceCellVo per row, and overlays the guild's learned levels and exp from
 * DataPort.guild.userGuild. The list is first filled when the Guild.open reply arrives, and each
 * bound cell sends its donate click back here. Before a donation is sent as Guild.donation, it is
 * checked locally for max level, guild level and contribution coins. On reply the controller plays
 * a sound and an effect at the clicked icon, calls onUpgradeData and rebuilds the list data.
 */
using DB;
using LitJson;
using M.Common;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GuildScienceListController : DataListController<GuildScienceCellVo> {
    [SerializeField] private GameObject[] preEffSkill;

    public Action onUpgradeData;

    List<Base_guild_science> listBaseGuildScience;  //技能科技表
    /// <summary>
    /// Loaded with no filter on first access and kept until OnDestroy clears it.
    /// </summary>
    public List<Base_guild_science> ListBaseGuildScience {
        get {
            if (listBaseGuildScience == null)
                listBaseGuildScience = DBManager.I.DBH.SelectDB<Base_guild_science>("base_guild_science", string.Empty, string.Empty);
            return listBaseGuildScience;
        }
    }

    [SerializeField] private AudioClip[] ac;

    protected override void Awake() {
        SetTableView();
    }

    // Use this for initialization
    void Start() {
        JsonData data = new JsonData();
        data["idstr"] = string.Empty;
        // The reply content is not read; the callback only starts building the list from local
        // tables and guild data.
        SocketController.api("Guild.open", data, OnDataInit);
    }

    // Update is called once per frame
    void Update() {

    }

    protected override void OnBeforeShow() {
        base.OnBeforeShow();
    }

    protected override void OnAfterShow() {
        base.OnAfterShow();
    }

    void OnDataInit(JsonData jd) {
        BaseInitData();
        SetUserData();
        ReloadToTop();
    }

    // 基础列表数据初始化
    public void BaseInitData() {
        // The list is rebuilt from scratch: every science starts at level 0 with progress 0, so
        // sciences the guild has not learned still get a row.
        if (dataList == null) {
            dataList = new List<GuildScienceCellVo>();
        }
        dataList.Clear();
        for (int i = 0; i < ListBaseGuildScience.Count; i++) {
            Base_guild_science bgs = ListBaseGuildScience[i];
            GuildScienceCellVo data = new GuildScienceCellVo();
            data.sid = bgs.id;
            data.lv = 0;
            data.progress = 0;
            dataList.Add(data);
        }
    }

    // 设置工会科技等级数据
    void SetUserData() {
        User_guild userGuild = DataPort.guild.userGuild;
        if (userGuild != null) {
            // For each science the guild has a record for, level and progress are overwritten,
            // matched by base id.
            for (int i = 0; i < userGuild.ListGuildScience.Count; i++) {
                var item = userGuild.ListGuildScience[i];
                if (item != null) {
                    var obj = dataList.Find(delegate (GuildScienceCellVo x) {
                        return x.sid == item.BaseGuildScience.id;
                    });
                    obj.progress = item.exp;
                    obj.lv = item.lv;
                }
            }
        }
    }

    protected override void OnNewCell(RectTransform cell, int i) {
        base.OnNewCell(cell, i);
    }

    protected override void OnUpdateCell(RectTransform cell, int i) {
        base.OnUpdateCell(cell, i);

        GuildScienceCell tc = cell.GetComponent<GuildScienceCell>();
        tc.Data = dataList[i];
        tc.OnClickAddContribute = OnClickBtnContribute;
    }

    void OnClickBtnContribute(int sid, Vector3 v) {
        Vector3 position = default(Vector3);
        position.x = v.x;
        position.y = v.y;
        position.z = v.z;

        Base_guild_science bgs = ListBaseGuildScience.Find(delegate (Base_guild_science x) {
            return x.id == sid;
        });

        User_guild userGuild = DataPort.guild.userGuild;
        // A science with no guild record yet is at level 0, as its row shows.
        User_guild_science ugs = userGuild.GetUserGuildScience(bgs.id) ?? new User_guild_science(bgs.id, 0, 0); //此条技能数据
        int lvNow = ugs.lv;
        if (ugs != null) {
            string[] exp = ugs.BaseGuildScience.ListExp;
            string[] lv = ugs.BaseGuildScience.ListGuildLv;

            // This is the same bound the cell uses: with 5 exp entries, level 4 gives 5 >= 5 and
            // is reported as max level.
            if (lvNow + 1 >= exp.Length) {
                DataPort.tip.ViewSys(Language.Get(23168), false);
                return;
            }

            int z = DataPort.guild.userGuild.lv;
            // The guild must have reached the guildLv listed for the next level.
            if (int.Parse(lv[lvNow + 1]) > z) {
                DataPort.tip.ViewSys(Language.Get(23169), false);
                return;
            }

            // The cost is the second ':'-separated part of the cost column and is compared with
            // the user's consCoin.
            string[] content = ugs.BaseGuildScience.cost.ToArray(':');
            int cost = int.Parse(content[1]);

            if (DataPort.user.GetUser().consCoin < cost) {
                DataPort.tip.ViewSys(Language.Get(23170), false);
                return;
            }

            JsonData data = new JsonData();
            data["id"] = ugs.BaseGuildScience.id;
            data["gid"] = userGuild.id;
            SocketController.api("Guild.donation", data, delegate (JsonData jd) {
                SoundManager.I.PlayKeySound2D(ac[0]);

                // The level stored for sid after the reply is compared with lvNow, captured before
                // the request, to pick the level-up effect (index 0) or the plain donation effect
                // (index 1).
                int lvAfter = DataPort.guild.userGuild.GetUserGuildScience(sid).lv;
                GameObject go;
                if (lvAfter != lvNow) {
                    go = ObjectPoolManager.Spawn(preEffSkill[0]);
                }
                else {
                    go = ObjectPoolManager.Spawn(preEffSkill[1]);
                }
                Func.SetGameObjectLayer(go, 12);
                Transform goTF = go.transform;
                goTF.parent = transform;
                goTF.position = position;
                // The spawned effect gets ObjectDestroyInPool with delayTime 3 so that it is
                // removed without further calls.
                var destroy = go.AddComponent<ObjectDestroyInPool>();
                destroy.delayTime = 3;
                if (onUpgradeData != null) {
                    onUpgradeData();
                }

                // The data is rebuilt from base rows and guild data again so the new level and exp
                // show; Reload is used here rather than ReloadToTop.
                BaseInitData();
                SetUserData();
                Reload();

                DataPort.redMessage.UpdateMessageByName("guild/science");
                DataPort.redMessage.UpdateMessageByName("guild");
            });
        }
    }

    public override void OnDestroy() {
        base.OnDestroy();
        if (listBaseGuildScience != null) {
            listBaseGuildScience.Clear();
        }
        listBaseGuildScience = null;
        onUpgradeData = null;
    }

    public void OnClickBtnOpenLog() {
        UIViewSwitcher.LoadToState(transform.parent, "GuildScienceLogList", ViewState.Show);
    }
}
