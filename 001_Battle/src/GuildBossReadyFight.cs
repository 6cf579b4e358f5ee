/*
 * Prepares a guild boss fight. It picks one of two formation loaders from the version setting,
 * shows the prize, refresh cost, fight count and the boss's challenge heroes, and starts the
 * battle scene. SuperHero rebuilds the challenge hero list whenever the view opens, the list is
 * refreshed, or the formation view finishes. It also counts how many of those heroes the user has
 * placed, and that count decides whether a refresh asks for confirmation. Starting a fight stores
 * boss properties in DataPort.fightProperty before the scene loads with the challenge pet ids.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using LitJson;
using M;
using DB;
using TMPro;

public class GuildBossReadyFight : MonoBehaviour {

    [SerializeField] private Image BG;
    [SerializeField] private TextMeshProUGUI txt_power;
    [SerializeField] private Text txtFightNum;
    [SerializeField] private TextMeshProUGUI txtRefreshCost;
    [SerializeField] private CellItemList cellItemList;
    [SerializeField] private CellItemList cellHeroList;
    [SerializeField] private CopyLoadHeroCH loadHeroCH;
    [SerializeField] private CopyLoadHeroTW loadHeroTW;

    /// <summary>
    /// Set in Awake. Every later ride and hero load goes through this loader.
    /// </summary>
    private CopyLoadHero currLoad;


    private int superRoleNum;
    private void Awake()
    {
        // Any formation setting other than CH or TW falls back to the CH loader.
        if (VersionInit.Instance.versionVo.formationNum == VersionEnum.FormationNumType.CH)
        {
            loadHeroCH.gameObject.SetActive(true);
            loadHeroTW.gameObject.SetActive(false);
            currLoad = loadHeroCH;
        }
        else if (VersionInit.Instance.versionVo.formationNum == VersionEnum.FormationNumType.TW)
        {
            loadHeroCH.gameObject.SetActive(false);
            loadHeroTW.gameObject.SetActive(true);
            currLoad = loadHeroTW;
        }
        else
        {
            loadHeroCH.gameObject.SetActive(true);
            loadHeroTW.gameObject.SetActive(false);
            currLoad = loadHeroCH;
        }
    }

    public void BefofEnter()
    {
        init();
        BG.sprite = LoadManager.GetBundleAsset<Sprite>("town/ui", "2_1");
    }

    private void init()
    {
        DataPort.note.View(false);
        if (MainController.instance)
        {
            MainController.instance.FloorBtns.gameObject.SetActive(false);
        }
        // The prize items and the refresh cost both come from guildBossPrizeData.
        cellItemList.setData(DataPort.guild.guildBossPrizeData.award, ',', false);
        txtRefreshCost.text = DataPort.guild.guildBossPrizeData.cost + Language.Get(23071);
        SuperHero();
        currLoad.loadRide();
        currLoad.loadHero();
        updataUI();
        // The hero list's new-cell callback is assigned at the end of setup.
        cellHeroList.newObjCB = newCellFunc;
    }
    private void newCellFunc(GameObject arg1, CommonCell arg2, int arg3)
    {
        // Moves each new hero cell under the holder's contParent child and labels it by quality 3,
        // 4 or 5. Any other quality leaves the label text unchanged.
        Transform contParent = arg1.transform.Find("contParent");
        arg2.transform.SetParent(contParent, false);
        Transform textTra = arg1.transform.Find("Text");
        TextMeshProUGUI text = textTra.GetComponent<TextMeshProUGUI>();
        switch (arg2.Data.quality) {
            case 3:
                text.text = Language.Get(23072);
                break;
            case 4:
                text.text = Language.Get(23073); break;
            case 5:
                text.text = Language.Get(23074);
                break;

        }
    }
    private void SuperHero()
    {
        // The count is reset, then raised by one for each cell the update callback finds placed. A
        // hero the user lacks, has at level 0 or has not positioned is greyed instead.
        superRoleNum = 0;
        cellHeroList.OnUpdateCommonCell = (int i, CommonCell petItem) =>
        {
            petItem.setDefaultBg(false);
            petItem.setStar(false);
            var p = DataPort.pet.GetUserPetPID(petItem.Data.baseId);
            if (p != null && p.lv > 0 && p.position > 0)
            {
                petItem.setGrey(false);
                superRoleNum++;
            }
            else {
                petItem.setGrey(true, false);
            }
        };
        cellHeroList.setData(GetPetStr(), ',', false);
    }
    private string GetPetStr()
    {
        // Each id split from challenge becomes an item entry, e.g. "12,7" becomes "p_12:1,p_7:1".
        string[] petStrs = DataPort.guild.userGuildBoss.challenge.ToArray(',');
        int leng = petStrs.Length;
        string str = string.Empty;
        for (int i = 0; i < leng; i++)
        {
            str = str == string.Empty ? "p_" + petStrs[i] + ":1" : str + ",p_" + petStrs[i] + ":1";
        }
        return str;
    }
    private void updataUI()
    {
        txt_power.text = Func.Obj2StringNumber(User_pet.UserFightPower);
        txtFightNum.text = Language.Get(23075, new string[] { DataPort.guild.userGuildBoss.num.ToString() });
    }

    public void OnClickRefresh()
    {
        // Spar is checked against the refresh cost before anything else.
        if (DataPort.user.data.spar < DataPort.guild.guildBossPrizeData.cost)
        {
            DataPort.tip.ViewSys(Language.Get(14));
            return;
        }
        // With two or more placed challenge heroes, a confirmation dialog runs Refresh on enter
        // instead of refreshing at once.
        if (superRoleNum >= 2)
        {
            TipDialogVo t = new TipDialogVo();
            t.content = Language.Get(23076);
            t.isAnswer = true;
            t.enterBtnName = Language.Get(27);
            t.cancelBtnName = Language.Get(25);
            t.onEnter = Refresh;
            DataPort.tip.ViewDialog(t);
            return;
        }
        Refresh();
    }
    private void Refresh()
    {
        JsonData data = new JsonData();
        SocketController.api("GuildBoss.refresh", data, delegate (JsonData d)
        {
            // The reply is not read. SuperHero redraws from
            // DataPort.guild.userGuildBoss.challenge.
            DataPort.tip.ViewSys(Language.Get(23077));
            SuperHero();
        });
    }

    public void OnClickFight()
    {
        // When the formation check returns true it handles the flow itself, with OnClickFormation
        // and GoFight as its callbacks. Otherwise the fight starts directly.
        if (DataPort.pet.StartFightCheckFormation(FormationType.NORMAL, OnClickFormation, GoFight))
        {
            return;
        }
        GoFight();
    }
    private void GoFight()
    {
        // At least one fight must remain.
        if (DataPort.guild.userGuildBoss.num < 1)
        {
            DataPort.tip.ViewSys(Language.Get(23078));
            return;
        }

        FightGuildBossPropertyData fightProArr = new FightGuildBossPropertyData();
        Dictionary<string, object> bossPro = new Dictionary<string, object>();
        // plv and the inspire bonus are registered under "Role" before the scene loads, so the
        // battle can read them there. The fight row is looked up by the prize config's fid.
        bossPro.Add("plv", DataPort.user.GetUser().plv);
        bossPro.Add("inspire", DataPort.guild.GetInSpireAddd());
        fightProArr.SetData(bossPro);
        DataPort.fightProperty.Add("Role", FightStartTypeEnum.BossGuild, fightProArr);
        GameInfo.LoadBattleScene(new FightStartBossGuild()
        {
            defalutBgm = "Bgm3",
            pauseTitle = Language.Get(23079),
            specialRoles = GetSuperPets(),
            fightData = DBManager.I.DBH.SelectFirstDB<Base_fight>("base_fight", "id=" + DataPort.guild.guildBossPrizeData.fid)
        });
    }
    /// <summary>
    /// Each challenge entry is parsed as an int, so a non-numeric entry throws.
    /// </summary>
    private List<int> GetSuperPets() {
        List<int> pids = new List<int>();
        string[] petStrs = DataPort.guild.userGuildBoss.challenge.ToArray(',');
        int length = petStrs.Length;
        for (int i = 0; i < length;i++)
        {
            pids.Add(int.Parse(petStrs[i]));
        }
        return pids;
    }

    public void OnClickFormation()
    {

        var data = new ForamtionData();
        data.curFormationType = FormationType.NORMAL;
        data.bgFight = BG.sprite;

        UIViewSwitcher.LoadToState(transform.parent, "Formation", ViewState.Show,data, true,false,false, delegate (GameObject o)
        {
            UIView uiV = o.GetComponent<UIView>();
            // The hero loader is hidden while the formation view is open. FormatCB shows it again
            // and reloads the list, ride, heroes and power after that view's Show state is
            // entered.
            currLoad.gameObject.SetActive(false);
            uiV.stateTransform[(int)ViewState.Show].callAfterEnterState.AddListener(FormatCB);
        });
    }
    private void FormatCB()
    {
        currLoad.gameObject.SetActive(true);
        SuperHero();
        currLoad.loadRide();
        currLoad.loadHero();
        updataUI();
    }
    public void ClickClose()
    {
        MainController.CloseUI("GuildBossReadyFight");
    }

    void OnDestroy()
    {
    }
}
