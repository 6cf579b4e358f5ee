/*
 * Drives the world boss pre-fight screen. Awake picks a hero loader by formation type, and
 * BefofEnter reads the passed WorldBossReadyFightData, loading today's boss from the server first
 * when it is not cached. init then fills rewards, the boss-type reminder, the featured pet list,
 * the heroes and the power text. Opening Formation hides the loader, and FormatCB rebuilds
 * everything when that view hides. OnClickFight either starts the player's own boss fight or joins
 * another player's boss, chosen by comparing fid with the user's uid.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class WorldBossReadyFight : MonoBehaviour
{
    [SerializeField] private Image BG;
    [SerializeField] private Image imgRemind;
    [SerializeField] private TMPro.TextMeshProUGUI[] txt_imgRemind;
    [SerializeField] private Sprite[] sprRemind;
    [SerializeField] private GameObject[] standS;
    [SerializeField] private GameObject items;
    [SerializeField] private RideModel standHelp;
    [SerializeField] private HeroModel heroModleRes;
    [SerializeField] private TMPro.TextMeshProUGUI txt_power;
    [SerializeField] private Text txtFightNum;
    [SerializeField] private CellItemList cellItemList;
    [SerializeField] private CellItemList cellHeroList;
    [SerializeField] private CopyLoadHeroCH loadHeroCH;
    [SerializeField]  private CopyLoadHeroTW loadHeroTW;
    private List<HeroModel> listHeroModel;
    private int superRoleNum;
    /// <summary>
    /// Set in BefofEnter, which must run before init or OnClickFight read its fid.
    /// </summary>
    private WorldBossReadyFightData worldBossReadyFightData;

    /// <summary>
    /// Chosen in Awake; any formation type other than HAVEROFESSION falls back to the CH loader.
    /// </summary>
    CopyLoadHero currLoad;

    private void Awake()
    {
        if (VersionInit.Instance.versionVo.formationNum == VersionEnum.FormationNumType.NONEPROFESSION) {
            loadHeroCH.gameObject.SetActive(true);
            loadHeroTW.gameObject.SetActive(false);
            currLoad = loadHeroCH;
        } else if (VersionInit.Instance.versionVo.formationNum == VersionEnum.FormationNumType.HAVEROFESSION) {
            loadHeroCH.gameObject.SetActive(false);
            loadHeroTW.gameObject.SetActive(true);
            currLoad = loadHeroTW;
        }
        else {
            loadHeroCH.gameObject.SetActive(true);
            loadHeroTW.gameObject.SetActive(false);
            currLoad = loadHeroCH;
        }
    }

    public void BefofEnter()
    {
        worldBossReadyFightData = (WorldBossReadyFightData) UIViewPipeline.Get("WorldBossReadyFight", false);

        // When today's boss is not cached, init runs only inside the reply callback of
        // WorldBoss.init.
        if (DataPort.worldBoss.baseWorldbossToday != null) {
            this.init();
        } else {
            var passData = new LitJson.JsonData();
            SocketController.api("WorldBoss.init", passData, delegate(LitJson.JsonData d) {
                this.init();
            }, true);
        }
    }

    private void init()
    {
        DataPort.note.View(false);

        this.cellItemList.setData(DataPort.worldBoss.baseWorldbossToday.award, ',', false, true, true);

        // Scale X of 0 collapses the reward list when fighting one's own boss (fid equals own
        // uid); a helper sees it at scale 1.
        this.items.gameObject.transform.SetLocalScaleX(worldBossReadyFightData.fid == DataPort.user.data.uid ? 0 : 1);

        // Boss type is 1-based: type 1 selects sprRemind[0] and txt_imgRemind[0], so both arrays
        // need at least type entries.
        this.imgRemind.sprite = sprRemind[DataPort.worldBoss.baseWorldbossToday.type - 1];
        for (int i = 0; i < this.txt_imgRemind.Length; i++)
        {
            this.txt_imgRemind[i].gameObject.SetActive(false);
        }

        txt_imgRemind[DataPort.worldBoss.baseWorldbossToday.type - 1].gameObject.SetActive(true);
        this.SuperHero();
        this.currLoad.loadRide();
        this.currLoad.loadHero();

        this.updataUI();
    }

    private void SuperHero()
    {
        // Reset before setData because the cell callback adds one per featured pet that is owned,
        // above level 0 and placed (position > 0); other cells turn grey.
        this.superRoleNum = 0;
        this.cellHeroList.OnUpdateCommonCell = delegate (int i, CommonCell petItem) {
            petItem.setDefaultBg(false);
            petItem.setStar(false);
            var userPet = DataPort.pet.GetUserPetPID(petItem.Data.baseId);
            if (userPet != null && userPet.lv > 0 && userPet.position > 0)
            {
                petItem.setGrey(false, true);
                superRoleNum++;
            }
            else
            {
                petItem.setGrey(true, false);
            }
        };
        this.cellHeroList.setData(this.GetPetStr(), ',', false, true, true);
    }

    /// <summary>
    /// Builds the item string for cellHeroList from the boss's pet list, e.g. ids 3 and 7 give
    /// "p_3:1,p_7:1"; the empty check keeps a leading comma out.
    /// </summary>
    private string GetPetStr()
    {
        var petId = DataPort.worldBoss.baseWorldbossToday.pet.ToArray(',', true, true);
        int len = petId.Length;
        string str = string.Empty;
        for (int i = 0; i < len; i++)
        {
            str = (str == string.Empty) ? ("p_" + petId[i] + ":1") : (str + ",p_" + petId[i] + ":1");
        }
        return str;
    }

    private void updataUI()
    {
        this.txt_power.text = User_pet.UserFightPower.Obj2StringNumber();
    }

    public void OnClickFormation()
    {
        var data = new ForamtionData();
        data.curFormationType = FormationType.NORMAL;
        data.bgFight = this.BG.sprite;
        // While Formation shows, the hero loader is hidden; FormatCB restores it when Formation
        // enters its Hide state.
        UIViewSwitcher.LoadToState(this.transform.parent, "Formation", ViewState.Show, data, true, false, false, delegate (GameObject o)
        {
            var uiView = o.GetComponent<UIView>();
            this.currLoad.gameObject.SetActive(false);
            // Entering the Hide state fires FormatCB.
            uiView.stateTransform[(int)ViewState.Hide].callAfterEnterState.AddListener(this.FormatCB);
        }, false);
    }

    /// <summary>
    /// Rebuilds the pet highlights, ride, heroes and power, since the formation may have changed.
    /// </summary>
    private void FormatCB()
    {
        this.currLoad.gameObject.SetActive(true);
        this.SuperHero();
        this.currLoad.loadRide();
        this.currLoad.loadHero();
        this.updataUI();
    }

    public void OnClickFight()
    {
        // During the WorldBoss refresh window the fight is refused with a tip and no request is
        // sent.
        if (DataPort.func.CheckRefreshTime("WorldBoss"))
        {
            DataPort.tip.ViewSys(Language.Get(23058), false);
            return;
        }
        var data = new LitJson.JsonData();

        if (worldBossReadyFightData.fid == DataPort.user.data.uid)
        {
            // Remaining attempts are allowed times minus used times, e.g. 3 allowed and 3 used
            // gives 0, so tip 50025 shows and no request goes out.
            if (DataPort.worldBoss.baseWorldbossToday.times - DataPort.worldBoss.userWorldBossRank.times <= 0)
            {
                DataPort.tip.ViewSys(Language.Get(50025), false);
                return;
            }

            SocketController.api("WorldBoss.accept_self", data, delegate (LitJson.JsonData d) {
                // Starts the battle only after the server accepts. Uid and fid are both the
                // player's own, and the starting point is parsed from the rank's total string. The
                // fight row is looked up in base_fight by today's boss fid.
                GameInfo.LoadBattleScene(new FightStartBossWorld()
                {
                    uid = DataPort.user.data.uid,
                    fid = DataPort.user.data.uid,
                    point = float.Parse(DataPort.worldBoss.userWorldBossRank.total),
                    defalutBgm = "Bgm3",
                    pauseTitle = Language.Get(50038),
                    fightData = M.BaseISingleton<DB.DBManager>.I.DBH.SelectFirstDB<Base_fight>("base_fight", "id=" + DataPort.worldBoss.baseWorldbossToday.fid, string.Empty)
                });
            }, true);
        }
        else
        {
            // Helping another player sends that owner's fid, and the help battle starts with point
            // 0.
            data["fid"] = worldBossReadyFightData.fid;
            SocketController.api("WorldBoss.accept", data, delegate (LitJson.JsonData d) {
                GameInfo.LoadBattleScene(new FightStartBossWorldHelp()
                {
                    uid = DataPort.user.data.uid,
                    fid = worldBossReadyFightData.fid,
                    point = 0,
                    defalutBgm = "Bgm3",
                    pauseTitle = Language.Get(50038),
                    fightData = M.BaseISingleton<DB.DBManager>.I.DBH.SelectFirstDB<Base_fight>("base_fight", "id=" + DataPort.worldBoss.baseWorldbossToday.fid, string.Empty)
                });

            }, true);
        }

    }

    /// <summary>
    /// Parses the same comma-separated pet list as GetPetStr into ints; a non-numeric entry makes
    /// int.Parse throw.
    /// </summary>
    private List<int> GetSuperPets()
    {
        var heroIDList = new List<int>();

        var petId = DataPort.worldBoss.baseWorldbossToday.pet.ToArray(',', true, true);
        int len = petId.Length;
        for (int i = 0; i < len; i++) {
            heroIDList.Add(int.Parse(petId[i]));
        }

        return heroIDList;
    }

    public void ClickClose()
    {
        MainController.CloseUI("WorldBossReadyFight", false);
    }

    private void OnDestroy()
    {
    }
}

/// <summary>
/// Read in BefofEnter from UIViewPipeline under "WorldBossReadyFight"; fid names the boss owner,
/// compared against the user's uid.
/// </summary>
public class WorldBossReadyFightData
{
    public int fid;
}
