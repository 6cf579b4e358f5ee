/*
 * Fills one row of the guild browser and handles that row's join request. setData works out the
 * member capacity (the table maximum for the guild's level plus its member-science count), builds
 * the requirement text, and sets the apply button. OnClickApply repeats the capacity and
 * requirement checks and adds the leave cooldown before calling Guild.applyGuild. It then closes
 * or reloads the list through Guild_List.instance.
 */
using DB;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using LitJson;

/// <summary>
/// 帮派列表cell
/// </summary>
public class Guild_ListCell : MonoBehaviour {
    [SerializeField]
    private Text txt_name;
    [SerializeField]
    private Text txt_num;
    [SerializeField]
    private Text txt_info;

    [SerializeField]
    private Button btn_Apply;
    [SerializeField]
    private TextMeshProUGUI txt_btn;
    [SerializeField]
    private Guild_IconCell icoCell;

    private User_guild vo;

    private Base_guild baseGuild;
    private User_guild_science usScience;


    void Awake() {

    }

    void Start() {

    }

    public void setData(User_guild _vo) {
        vo = _vo;
        if (vo == null) {
            return;
        }

        usScience = vo.GetUserGuildScience(GuildScienceType.MEMBER);
        baseGuild = DBManager.I.DBH.SelectFirstDB<Base_guild>("base_guild", "lv=" + vo.lv, string.Empty);

        txt_name.text = vo.name;
        // Capacity is the level's base maximum plus the guild's member-science count; a max of 30
        // with 2 entries shows "(n/32)".
        txt_num.text = Language.Get(23107) + "(" + vo.num + "/" + (baseGuild.max + usScience.Count()) + ")";//"人数:3/40";

        string tip = string.Empty;
        // A level line comes first, then the fight requirement; when neither is above 0, message
        // 23110 is shown instead.
        if (vo.lvclaim > 0) {
            tip += Language.Get(23108) + vo.lvclaim + "\n";
        }
        if (vo.fightclaim > 0) {
            tip += Language.Get(23109) + Func.Obj2StringNumber(vo.fightclaim, -1);
        }
        txt_info.text = tip.Equals(string.Empty) ? Language.Get(23110) : tip;

        icoCell.setData(vo.iconid);

        // An existing application takes priority, and the button then shows 23097. A full guild or
        // unmet level/fight requirement keeps the 23098 label but disables and greys the button.
        if (DataPort.guild.GetMyApplyBuyGID(vo.id) != null) {
            txt_btn.text = Language.Get(23097);
            btn_Apply.interactable = false;
            Func.SetGrey(btn_Apply.gameObject, true);
        } else if (vo.num >= baseGuild.max + usScience.Count() || vo.lvclaim > DataPort.user.data.lv || vo.fightclaim > DataPort.user.data.fight) {
            txt_btn.text = Language.Get(23098);
            btn_Apply.interactable = false;
            Func.SetGrey(btn_Apply.gameObject, true);
        } else {
            txt_btn.text = Language.Get(23098);
            btn_Apply.interactable = true;
            Func.SetGrey(btn_Apply.gameObject, false);
        }
    }

    /// <summary>
    /// 申请
    /// </summary>
    public void OnClickApply() {
        if (vo.num >= baseGuild.max + usScience.Count()) {
            DataPort.tip.ViewSys(Language.Get(23111), false);
            return;
        }
        if (vo.lvclaim > DataPort.user.data.lv) {
            DataPort.tip.ViewSys(Language.Get(23112), false);
            return;
        }
        if (vo.fightclaim > DataPort.user.data.fight) {
            DataPort.tip.ViewSys(Language.Get(23113), false);
            return;
        }

        User_guild_member myMenber = DataPort.guild.GetMyMember();
        // Same cooldown formula as Guild_List.updataTime: exitTime minus server time plus 10. The
        // apply is blocked while the result is above 0.
        if (myMenber != null && myMenber.exitTime - Singleton.Instance.curServerTime + 10 > 0) {
            int time = myMenber.exitTime - Singleton.Instance.curServerTime + 10;
            string str_y = "0";
            str_y = Func.dateFormat("h:m", time, false, false);
            DataPort.tip.ViewSys(Language.Get(23114, new string[] { str_y }), false);
            return;
        }
        JsonData jd = new JsonData();
        jd["gid"] = vo.id;

        SocketController.api("Guild.applyGuild", jd, (JsonData p) => {
            User_guild_member myMenbertemp = DataPort.guild.GetMyMember();

            // A nonzero gid after the reply means the player is now in a guild, so the list is
            // closed. Otherwise the list reloads to show the new application state.
            if (myMenbertemp != null && myMenbertemp.gid != 0) {
                DataPort.tip.ViewSys(Language.Get(23115), false);
                Guild_List.instance.OnClickClose();
            } else {
                Guild_List.instance.Reload();
            }
        });
    }

    public void OnClickThis() {
        MainController.OpenUI("GuildApplyInfo", MainController.ContainerTop, vo);
    }

    protected void OnDestroy() {
    }
}
