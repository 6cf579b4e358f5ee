/*
 * Drives the guild boss panel. On show it asks the server for the boss config, and the reply fills
 * the inspire slots, the fight count, the rank strings and the member damage list. Rank strings
 * are kept in the static rankData, which the prize rank view reads after this panel opens it. Tab
 * clicks request the ranks again and redraw either the member view or the guild view. The prize
 * and fight buttons hide the hero display and register OnRoleShow on the opened view. The inspire
 * button sends a request whose reply goes back through UpdateInspire.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using LitJson;
using M;
using DB;
using TMPro;

public class GuildBossController : MonoBehaviour
{
    [SerializeField] private Text txtFightNum;
    [SerializeField] private Text txtMyRank;
    [SerializeField] private Text txtMyScore;
    [SerializeField] private Text txtTitleName;
    [SerializeField] private GuildBossHurtRank guildBossHurtRank;
    [SerializeField] private TextMeshProUGUI txtGuildScience;
    [SerializeField] private TextMeshProUGUI txtInspire;
    [SerializeField] private GameObject objHero;
    /// <summary>
    /// txtName, objRole and heroModel are indexed together by slot 0 to 2 in UpdateInspire, so each
    /// array needs at least three elements.
    /// </summary>
    [SerializeField] private Text[] txtName;
    [SerializeField] private GameObject[] objRole;
    [SerializeField] private HeroModel[] heroModel;

    [SerializeField] private Text txtTipInspire;
    [SerializeField] private Text txtTipInspireNext;
    [SerializeField] private Text txtTipInspireNum;
    [SerializeField] private Text txtTipInspireSpar;
    [SerializeField] private GameObject objTipe;
    [SerializeField] private Button btnInspire;

    /// <summary>
    /// This list is rebuilt only when a reply carries an inspire key. It stays null until then, and
    /// UpdateInspire counts null as zero heroes.
    /// </summary>
    private List<InspireData> listInspireData;

    /// <summary>
    /// Static, so GuildBossPrizeRank can read the latest rank strings. It is shared by every
    /// instance and keeps its values between openings of the panel.
    /// </summary>
    public static RankData rankData=new RankData();
    /// <summary>
    /// -1 means no tab is chosen yet. callBack sets it to 0, so a later click on tab 0 does not
    /// send a request.
    /// </summary>
    private int selectTab = -1;

    private void Awake()
    {
        // Blanks the labels so nothing is shown before the config reply fills them.
        txtFightNum.text = txtTitleName.text = txtMyScore.text = txtMyRank.text = txtGuildScience.text = string.Empty;
    }
    public void BeforeShowEnter()
    {
        JsonData data = new JsonData();
        // Sends an empty payload. The panel is filled in callBack when the reply arrives.
        SocketController.api("GuildBoss.config", data, callBack);
    }
    private void callBack(JsonData obj)
    {
        // Inspire runs first, then the member tab is selected. Only rank1 and rank2 are stored
        // here; guildHurt keeps whatever the last GetRank reply set.
        UpdateInspire(obj);
        selectTab = 0;
        txtFightNum.text = Language.Get(23048, new string[] { DataPort.guild.userGuildBoss.num.ToString() });
        rankData.memberRank = obj["rank1"].ToString();
        rankData.guildRank = obj["rank2"].ToString();
        DataPort.guild.LoadGuildBossPrize(obj["config"]);
        // The count is shown with a percent sign appended, e.g. a count of 5 displays as 5%.
        txtGuildScience.text = DataPort.guild.userGuild.GetUserGuildScience(GuildScienceType.COURAGE).Count().ToString() + "%";
        MemberRank();
    }

    public void OnClickSelectTab(int _selectTab)
    {
        // A click on the tab that is already selected sends nothing.
        if (selectTab == _selectTab)
        {
            return;
        }
        selectTab = _selectTab;

        JsonData data = new JsonData();
        data["type"] = selectTab;
        // Both tabs send the same GetRank request with the tab index as type and store all three
        // rank strings. They differ only in which view redraws. Any other index still becomes
        // selectTab but sends no request.
        switch (selectTab)
        {
            case 0:
                SocketController.api("GuildBoss.GetRank", data, delegate (JsonData d)
                {
                    rankData.memberRank = d["rank1"].ToString();
                    rankData.guildRank = d["rank2"].ToString();
                    rankData.guildHurt = d["guildHurt"].ToString();
                    MemberRank();
                });
                break;
            case 1:
                SocketController.api("GuildBoss.GetRank", data, delegate (JsonData d)
                {
                    rankData.memberRank = d["rank1"].ToString();
                    rankData.guildRank = d["rank2"].ToString();
                    rankData.guildHurt = d["guildHurt"].ToString();
                    GuildRank();
                });
                break;
            default:
                break;
        }
    }
    /// <summary>
    /// My rank comes from rankData. The score and the list come from DataPort.guild, not from the
    /// rank reply.
    /// </summary>
    private void MemberRank() {
        txtTitleName.text = Language.Get(23049);
        txtMyRank.text = Language.Get(23051) + "\n" + rankData.memberRank;
        txtMyScore.text = Language.Get(23052) + "\n" + DataPort.guild.userGuildBoss.count;
        guildBossHurtRank.dataList = DataPort.guild.GetUserGuildBossList();
        guildBossHurtRank.Reload();
    }
    /// <summary>
    /// Shows the guild rank and guildHurt from the last GetRank reply. The list is the same member
    /// list that MemberRank uses.
    /// </summary>
    private void GuildRank() {
        txtTitleName.text = Language.Get(23050);
        txtMyRank.text = Language.Get(23053) +  "\n" + rankData.guildRank;
        txtMyScore.text = Language.Get(23042) + "\n" + rankData.guildHurt;
        guildBossHurtRank.dataList = DataPort.guild.GetUserGuildBossList();
        guildBossHurtRank.Reload();
    }
    /// <summary>
    /// Rebuilds the inspire slots when the reply has an inspire array. The buff text and button
    /// state below are recomputed either way, from whatever listInspireData holds.
    /// </summary>
    private void UpdateInspire(JsonData obj)
    {
        //鼓舞
        if (obj.ContainsKey("inspire"))
        {
            listInspireData = new List<InspireData>();
            for (int i = 0, c= obj["inspire"].Count; i < c; i++)
            {
                InspireData data = new InspireData();
                // Each entry's pet, dresses and name are read only if present, so a missing key
                // leaves that field null.
                if (obj["inspire"][i].ContainsKey("user_pet"))
                {
                    data.userPet = new User_pet(obj["inspire"][i]["user_pet"]);
                }
                if (obj["inspire"][i].ContainsKey("user_dress"))
                {
                    data.listUserDress = new List<User_dress>();
                    for (int j = 0, c1= obj["inspire"][i]["user_dress"].Count; j < c1; j++)
                    {
                        User_dress ud = new User_dress(obj["inspire"][i]["user_dress"][j]);
                        data.listUserDress.Add(ud);
                    }
                }
                if (obj["inspire"][i].ContainsKey("name"))
                {
                    data.name =  obj["inspire"][i]["name"].ToString();
                }
                listInspireData.Add(data);
            }
            int count = listInspireData.Count;
            // Only the first three entries are shown. A filled slot gets the pet model with its
            // dresses and name, and its placeholder is hidden. An empty slot clears the model,
            // destroys any spawned person and shows the placeholder.
            for (int i = 0; i < 3; i++)
            {
                if (count > i)
                {
                    listInspireData[i].userPet.UserDresses = listInspireData[i].listUserDress;
                    heroModel[i].Data = listInspireData[i].userPet;
                    txtName[i].text = listInspireData[i].name;
                    objRole[i].SetActive(false);
                }
                else
                {
                    heroModel[i].Data = null;
                    if (heroModel[i].person != null)
                    {
                        Destroy(heroModel[i].person.gameObject);
                    }
                    txtName[i].text = string.Empty;
                    objRole[i].SetActive(true);
                }
            }
        }

        // heroCount picks the rows from base_embrave. With 2 heroes, row id=2 is the current buff
        // and id=3 the next one. Each buff is multiplied by 100 for display, e.g. 0.1 shows as
        // 10%.
        int heroCount = listInspireData == null ? 0 : listInspireData.Count;
        Base_embrave curr = DBManager.I.DBH.SelectFirstDB<Base_embrave>("base_embrave", "id=" + heroCount);
        Base_embrave next = DBManager.I.DBH.SelectFirstDB<Base_embrave>("base_embrave", "id=" + (heroCount + 1));

        string currStr = curr == null ? "0" : (float.Parse(curr.buff) * 100).ToString();
        // A missing next row gives an empty nextStr, which selects the alternate tip text below.
        string nextStr = next == null ? string.Empty : (float.Parse(next.buff) * 100).ToString();

        txtInspire.text = currStr + "%";
        txtTipInspire.text = Language.Get(23054)+ currStr + "%"; 
        txtTipInspireNext.text = nextStr == string.Empty ? Language.Get(23055) : Language.Get(23056, new string[] { nextStr });
        txtTipInspireNum.text = Language.Get(23057, new string[] { heroCount.ToString() });
        // Shows the next level's cost, or the current level's cost when there is no next row.
        txtTipInspireSpar.text = next == null ? curr.cost.ToString() : next.cost.ToString();

        // Three heroes fill every slot, so the button is greyed and disabled and the tip panel is
        // closed.
        if (heroCount >= 3)
        {
            Func.SetGrey(btnInspire.gameObject,true);
            btnInspire.interactable = false;
            OnClickCloseInspire();
        }
        else
        {
            Func.SetGrey(btnInspire.gameObject);
            btnInspire.interactable = true;
        }
    }
    public void OnClickCloseUI()
    {
        MainController.CloseUI("GuildBoss");
    }

    public void OnClickExplain()
    {
        DataPort.tip.ViewExplain(8);
    }
    public void OnClickPrize()
    {
        // The hero display is hidden before the prize view opens. OnRoleShow is registered on that
        // view's Show-state after-enter event, which shows the heroes again when it fires.
        OnRoleShowHide(false);
        MainController.OpenUI("GuildBossPrizeRank", MainController.ContainerMiddle, rankData,true,false, delegate (GameObject o)
        {
            UIView uiV = o.GetComponent<UIView>();
            uiV.stateTransform[(int)ViewState.Show].callAfterEnterState.AddListener(OnRoleShow);
        });
    }
    private void OnRoleShow()
    {
        OnRoleShowHide();
    }
    /// <summary>
    /// Defaults to true, which shows the heroes; false hides them.
    /// </summary>
    private void OnRoleShowHide(bool type=true)
    {
        objHero.gameObject.SetActive(type);
    }
    public void OnClickFight()
    {
        // When the refresh-time check returns true, a notice is shown and the ready view does not
        // open.
        if (DataPort.func.CheckRefreshTime("GuildBoss"))
        {
            DataPort.tip.ViewSys(Language.Get(23058));
            return;
        }
        OnRoleShowHide(false); 
        MainController.OpenUI("GuildBossReadyFight",MainController.ContainerMiddle,null,true,false,delegate(GameObject o) {
            UIView uiV=o.GetComponent<UIView>();
            uiV.stateTransform[(int)ViewState.Show].callAfterEnterState.AddListener(OnRoleShow);
        });
    }
    public  void OnClickOpenInspire()
    {
        objTipe.SetActive(true);
    }
    public void OnClickCloseInspire()
    {
        objTipe.SetActive(false);
    }
    public void OnClickInspire()
    {
        // No request is sent when the user's uid string is already contained in the guild's
        // embrave value.
        if (DataPort.guild.userGuild.embrave.Contains(DataPort.user.data.uid.ToString()))
        {
            DataPort.tip.ViewSys(Language.Get(23059));
            return;
        }
        JsonData data = new JsonData();
        SocketController.api("Embrave.embrave", data, EmbraveCallBack);
    }
    private void EmbraveCallBack(JsonData obj)
    {
        // The reply goes through UpdateInspire, so the slots, buff text and button refresh from
        // it.
        DataPort.tip.ViewSys(Language.Get(23060));
        UpdateInspire(obj);
    }
    void OnDestroy()
    {
    }
}
/// <summary>
/// One inspire slot parsed from the server. Any field stays null when its key is absent from the
/// entry.
/// </summary>
public class InspireData
{
    public string name;
    public User_pet userPet;
    public List<User_dress> listUserDress;
}

/// <summary>
/// Rank values are kept as the server's strings and shown as they are.
/// </summary>
public class RankData {
    public string memberRank;
    public string guildRank;
    public string guildHurt;
}
