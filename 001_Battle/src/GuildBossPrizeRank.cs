/*
 * Holds the list views and cells for guild boss damage ranks and prize ranks. GuildBossHurtRank
 * and GuildBossPrizeRank pass their dataList entries to cells through OnUpdateCell. The prize rank
 * view loads member or guild prize rows from the local base_prize_rank table and shows the
 * matching rank string from GuildBossController.rankData. Each damage cell can send a remind
 * request for a member and redraws itself from the reply. GuildBossPrizeData fills itself from a
 * prize config object.
 */
using LitJson;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DB;
using M;
using UnityEngine.UI;

public class GuildBossPrizeData
{
    public GuildBossPrizeData() { }
    public GuildBossPrizeData(JsonData data)
    {
        SetData(data);
    }

    public int id { get; set; }
    public int fid { get; set; }
    public int count { get; set; }
    public string award { get; set; }
    public int cost { get; set; }
    public string info { get; set; }
    public void SetData(JsonData data)
    {
        // A key missing from the object leaves that property at its previous value. Numeric fields
        // are parsed from the value's text, so a non-numeric value throws.
        var dict = ((IDictionary)data);
        if (dict.Contains("id")) id = int.Parse(data["id"].ToString());
        if (dict.Contains("fid")) fid = int.Parse(data["fid"].ToString());
        if (dict.Contains("count")) count = int.Parse(data["count"].ToString());
        if (dict.Contains("award")) award = (string)data["award"];
        if (dict.Contains("cost")) cost = int.Parse(data["cost"].ToString());
        if (dict.Contains("info")) info = data["info"].ToString();

    }
}

public class GuildBossHurtCell : MonoBehaviour {
    [SerializeField]
    private Text txtRankNum,txtName,txtHurtScore;
    [SerializeField]
    private Image imgBg;
    [SerializeField]
    private Sprite[] sprBg;
    [SerializeField]
    private Button btnRemind;

    private User_guild_boss userGuildBoss;
    private int index;

    public void SetContent(User_guild_boss _userGuildBoss,int _index) {
        userGuildBoss = _userGuildBoss;
        index = _index;
        // Rank 0 shows a localized text instead of a number.
        txtRankNum.text = userGuildBoss.rank==0?Language.Get(23268):userGuildBoss.rank.ToString();
        txtName.text = userGuildBoss.name;
        txtHurtScore.text = userGuildBoss.count.ToString();
        // The remind button starts hidden. It is shown only for another member whose count equals
        // "0", when the current user's duty is above zero and hitBoss is not -1. A hitBoss of 1 or
        // more shows it greyed.
        btnRemind.gameObject.SetActive(false);
        if (userGuildBoss.uid != DataPort.user.data.uid && userGuildBoss.count.Equals("0") && DataPort.guild.GetMyMember().duty>0&&userGuildBoss.hitBoss!=-1)
        {
            btnRemind.gameObject.SetActive(true);
            if (userGuildBoss.hitBoss >= 1)
            {
                Func.SetGrey(btnRemind.gameObject, true, true, true);
            }
            else
            {
                Func.SetGrey(btnRemind.gameObject, false, true, true);
            }
        }
        // Even rows use the first background sprite and odd rows the second, e.g. index 3 uses
        // sprBg[1].
        imgBg.sprite = sprBg[index%2==0?0:1];
    }
    public void OnClickRemind()
    {
        // A member who was already reminded gets a notice and no request is sent.
        if (userGuildBoss.hitBoss >= 1)
        {
            DataPort.tip.ViewSys(Language.Get(23269));
            return;
        }
        JsonData data = new JsonData();
        data["fid"] = userGuildBoss.uid;
        SocketController.api("GuildBoss.remind", data, delegate(JsonData d) {
            // On success hitBoss is set to 1 locally and the cell is redrawn, which greys the
            // remind button.
            userGuildBoss.hitBoss = 1;
            SetContent(userGuildBoss, index);
            DataPort.tip.ViewSys(Language.Get(23270));
        });
    }
}

public class GuildBossHurtRank :DataListController<User_guild_boss>
{
    protected override void OnUpdateCell(RectTransform cell, int i)
    {
        GuildBossHurtCell item = cell.GetComponent<GuildBossHurtCell>();
        item.SetContent(dataList[i], i);
    }
}
public class GuildBossPrizeRank : DataListController<Base_prize_rank>
{
    [SerializeField] private Text txtInfo;

    private List<Base_prize_rank> memberList;
    private List<Base_prize_rank> guildList;

    private int selectTab = -1;
    public void BeforeShowEnter()
    {
        var rankData = (RankData)UIViewPipeline.Get("GuildBossPrizeRank");
        // On first opening selectTab is -1, so this call to tab 0 is not skipped.
        OnClickSelectTab(0);
    }

    public void OnClickSelectTab(int _selectTab)
    {
        if (selectTab == _selectTab)
        {
            return;
        }

        selectTab = _selectTab;

        // Each list is read from base_prize_rank once and then cached. Tab 0 uses type 2 rows and
        // tab 1 uses type 1 rows. Any other index still calls Reload with the current dataList.
        switch (selectTab)
        {
            case 0:
                if (memberList == null)
                {
                    memberList = DBManager.I.DBH.SelectDB<Base_prize_rank>("base_prize_rank", "type = 2");
                }
                dataList = memberList;
                txtInfo.text = Language.Get(23064)+ GuildBossController.rankData.memberRank;
                break;
            case 1:
                if (guildList == null)
                {
                    guildList = DBManager.I.DBH.SelectDB<Base_prize_rank>("base_prize_rank", "type = 1");
                }
                dataList = guildList;
                txtInfo.text = Language.Get(23065)+ GuildBossController.rankData.guildRank;
                break;
        }

        Reload();
    }
    protected override void OnUpdateCell(RectTransform cell, int i)
    {
        GuildBossPrizeRankCell item = cell.GetComponent<GuildBossPrizeRankCell>();
        item.SetContent(dataList[i]);
    }
    public void OnClickCloseUI()
    {
        MainController.CloseUI("GuildBossPrizeRank");
    }
}

public class GuildBossPrizeRankCell : DataListController<CommonCellData>
{
    [SerializeField] private Text txtName;

    private Base_prize_rank basePrizeRank;

    public void SetContent(Base_prize_rank _basePrizeRank)
    {
        basePrizeRank = _basePrizeRank;
        txtName.text = basePrizeRank.name;
        // The award string is split on commas, giving one item cell per entry.
        string[] strs = basePrizeRank.award.ToArray(',');
        List<CommonCellData> datas = new List<CommonCellData>();
        for (int i = 0, c = strs.Length; i < c; i++)
        {
            datas.Add(new CommonCellData(strs[i]));
        }
        dataList = datas;
        // Reload runs 0.1 seconds later through ShowPrize, not right away.
        Invoke("ShowPrize", 0.1f);
    }
    private void ShowPrize()
    {
        Reload();
    }

    protected override void OnUpdateCell(RectTransform cell, int i)
    {
        CommonCellContainer item = cell.GetComponent<CommonCellContainer>();
        item.SetContent(dataList[i]);
    }
}
