/*
 * Fills one guild personal-science row and gates its upgrade button. UpdateUI clears the texts,
 * finds the science row by Data.sort and the level rows for Data.lv and Data.lv + 1, then writes
 * the current bonuses, a next-level preview or a guild-level requirement, and the next-level
 * costs. It stores its results in the inherited bsp, bspLvNext, cost_coin and cost_strengthen
 * fields. OnClickBtn reads those same fields, so it depends on UpdateUI having run for the current
 * Data, and passes the science sort and icon position to OnClickBtnAct once its checks pass.
 */
using System;
using M;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class GuildSciencePersonalCell : GuildSciencePersonalBaseCell
{
    [SerializeField] private Image img_icon;
    [SerializeField] private Text txt_name;
    [SerializeField] private Text txt_prop;
    [SerializeField] private Text txt_info;
    [SerializeField] private Text txt_cost_coin;
    [SerializeField] private Text txt_cost_strength;
    [SerializeField] private Button button_confirm;
    [SerializeField] private TextMeshProUGUI txt_lv;

    /// <summary>
    /// Resets the per-row texts so that a branch below that writes nothing shows defaults instead
    /// of text from an earlier UpdateUI call.
    /// </summary>
    private void InitData()
    {
        txt_cost_coin.text = "X0";
        txt_cost_strength.text = "X0";
        txt_info.text = string.Empty;
        txt_prop.text = string.Empty;
    }
    
    public override void UpdateUI()
    {
        base.UpdateUI();
        InitData();
        Property property1 = null;
        Property property2 = null;
        txt_lv.text = $"{Language.Get(47)}{Data.lv.ToString()}";
        // bsp and bspLvNext are inherited fields, not locals, because OnClickBtn reads them after
        // UpdateUI returns.
        bsp = DataPort.sciencePerson.BaseSciencePerson.Find(d => d.sort == Data.sort);
        img_icon.sprite = LoadManager.GetBundleAsset<Sprite>("icon/science", bsp.urlPic);
        txt_name.text = bsp.name;
        Base_science_person_lv bsp_lv = null;
        // Level rows are matched by lv alone here, while the career cell also matches Data.type.
        bsp_lv = DataPort.sciencePerson.BaseSciencePersonLv.Find(d => d.lv == Data.lv);
        bspLvNext = DataPort.sciencePerson.BaseSciencePersonLv.Find(d => d.lv == Data.lv + 1);
        // propertyData gives two JSON strings for this science's SortProperty. Slot 0 is parsed as
        // plain values and slot 1 with a "%" suffix. An empty string means that slot has no bonus,
        // and its Property stays null.
        string proper_str1 = bsp_lv.propertyData(bsp.SortProperty, 0);
        if (proper_str1 != string.Empty)
        {
            property1 = new Property();
            property1.InitValueFromJson(proper_str1, string.Empty, false, true);
        }
        string proper_str2 = bsp_lv.propertyData(bsp.SortProperty, 1);
        if (proper_str2 != string.Empty)
        {
            property2 = new Property();
            property2.InitValueFromJson(proper_str2, "%", true);
        }
        // A null group is passed to formatString as an empty string, so bsp.info gets nothing in
        // that slot.
        txt_prop.text = formatString(bsp.info, property1 != null ? property1.ToStringArray(":+", false).ToString(" ") : string.Empty, property2 != null ? property2.ToStringArray(":+", true).ToString(" ") : string.Empty);
        if (bspLvNext != null)
        {
            string proper_true1 = bspLvNext.propertyData(bsp.SortProperty, 0);
            string proper_true2 = bspLvNext.propertyData(bsp.SortProperty, 1);
            User_guild gm = DataPort.guild.userGuild;
            // The next level can't be bought while the guild's level is below its guildLv. The
            // button is disabled and greyed, and the info text shows the required level instead of
            // the preview.
            if (gm.lv < bspLvNext.guildLv)
            {
                txt_info.text = Language.Get(23179, new string[] { bspLvNext.guildLv.ToString() }, '#');
                button_confirm.enabled = false;
                Func.SetGrey(button_confirm.gameObject, true, true, true);
            }
            else
            {
                string proInfo1 = string.Empty;
                string proInfo2 = string.Empty;
                if (proper_true1 != string.Empty)
                {
                    Property pro = new Property();
                    pro.InitValueFromJson(proper_true1, string.Empty, true, true);
                    var strs1 = pro.ToDictionary();
                    // Each next-level value is appended as "+value ", so entries 50 and 3 give
                    // "+50 +3 ". Both groups are joined into the single argument of the info text.
                    foreach (var item in strs1.Values)
                    {
                        proInfo1 = $"{proInfo1}+{item} ";
                    }
                }
                if (proper_true2 != string.Empty)
                {
                    Property pro = new Property();
                    pro.InitValueFromJson(proper_true2, "%", true);
                    var strs2 = pro.ToDictionary(true);
                    foreach (var item in strs2.Values)
                    {
                        proInfo2 = $"{proInfo2}+{item} ";
                    }
                }
                txt_info.text = Language.Get(23180, new string[] { proInfo1 + proInfo2 }, '#');
                button_confirm.enabled = true;
                Func.SetGrey(button_confirm.gameObject, false, true, true);
            }
            var costs = bspLvNext.cost.ToArray(',');
            // A cost kind absent from the list stays 0, since the fields are reset before this loop.
            cost_strengthen = 0;
            cost_coin = 0;
            // Each comma entry is kind:amount. For example, "strength:10,gold:500" sets
            // cost_strengthen to 10 and cost_coin to 500 and shows both formatted. Kinds not
            // listed in the switch are ignored.
            for (int c = 0; c < costs.Length; c++)
            {
                var cost = costs[c].ToArray(':');
                switch (cost[0])
                {
                    case "strength":
                        cost_strengthen = int.Parse(cost[1]);
                        txt_cost_strength.text = "X" + cost_strengthen.Obj2StringNumber();
                        break;
                    case "gold":
                        cost_coin = int.Parse(cost[1]);
                        txt_cost_coin.text = "X" + cost_coin.Obj2StringNumber();
                        break;
                    // consCoin only changes the coin label, showing its raw amount. cost_coin is
                    // not touched, so OnClickBtn does not test this amount.
                    case "consCoin":
                        txt_cost_coin.text = "X" + (cost.Length > 1 ? cost[1] : string.Empty);
                        break;
                }
            }
        }
        else
        {
            // At max level there is no next row: both costs become zero, the button is disabled,
            // and OnClickBtn answers with a tip.
            txt_cost_strength.text = "X0";
            txt_cost_coin.text = "X0";
            cost_strengthen = 0;
            cost_coin = 0;
            button_confirm.enabled = false;
            Func.SetGrey(button_confirm.gameObject, true, true, true);
            txt_info.text = string.Empty;
        }
    }
    
    /// <summary>
    /// Checks run in order: max level, then gold against cost_coin, then strength against
    /// cost_strengthen. The first failure shows its tip and returns without invoking the callback.
    /// </summary>
    public void OnClickBtn()
    {
        if (bspLvNext == null)
        {
            DataPort.tip.ViewSys(Language.Get(23181));
            return;
        }

        int coin = cost_coin;
        int strengthen = cost_strengthen;
        if (DataPort.user.GetUser().gold < coin)
        {
            DataPort.tip.ViewSys(Language.Get(12013));
            return;
        }
        if(DataPort.user.GetUser().strength < strengthen)
        {
            DataPort.tip.ViewSys(Language.Get(23182));
            return;
        }
        // The icon's world position goes with the sort so the handler can place the upgrade effect
        // on the icon.
        OnClickBtnAct?.Invoke(bsp.sort,img_icon.gameObject.transform.position);
    }
}
