/*
 * Fills a career-specific personal-science row, where level rows are matched by both level and
 * Data.type. UpdateUI parses the current level's two property groups. If a next level exists, it
 * shows each next-level key as its current value followed by the increase in white, and reads the
 * next-level costs into the inherited cost fields. At max level it lists the current values and
 * zeroes the costs. OnClickBtn reads bspLvNext and the cost fields left by UpdateUI, adds a
 * player-level check, and passes the science sort and icon position to OnClickBtnAct.
 */
using System;
using M;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class GuildSciencePersonalCell_Career : GuildSciencePersonalBaseCell
{
    [SerializeField] private Image img_icon;
    [SerializeField] private Text txt_name;
    [SerializeField] private Text txt_prop;
    [SerializeField] private Text txt_cost_coin;
    [SerializeField] private Text txt_cost_strength;
    [SerializeField] private Button button_confirm;
    [SerializeField] private TextMeshProUGUI txt_lv;

    private void InitData()
    {
        txt_cost_coin.text = "X0";
        txt_cost_strength.text = "X0";
        txt_prop.text = string.Empty;
    }

    public override void UpdateUI()
    {
        base.UpdateUI();
        InitData();
        // Both old properties are created even when their strings are empty, so the subtraction,
        // GetValue and ToDictionary calls below have an object to work on.
        Property old_property1 = new Property();
        Property old_property2 = new Property();
        txt_lv.text = $"{Language.Get(47)}{Data.lv.ToString()}";
        bsp = DataPort.sciencePerson.BaseSciencePerson.Find(d => d.sort == Data.sort);
        img_icon.sprite = LoadManager.GetBundleAsset<Sprite>("icon/science", bsp.urlPic);
        txt_name.text = bsp.name;
        Base_science_person_lv bsp_lv = null;
        //获取天赋
        bsp_lv = DataPort.sciencePerson.BaseSciencePersonLv.Find(d => d.lv == Data.lv && d.type == Data.type);
        //下一等级天赋
        bspLvNext = DataPort.sciencePerson.BaseSciencePersonLv.Find(d => d.lv == Data.lv + 1 && d.type == Data.type);
        //当前属性
        string proper_str1 = bsp_lv.propertyData(bsp.SortProperty, 0);
        if (proper_str1 != string.Empty)
        {
            old_property1.InitValueFromJson(proper_str1, string.Empty, false, true);
        }

        string proper_str2 = bsp_lv.propertyData(bsp.SortProperty, 1);
        if (proper_str2 != string.Empty)
        {
            old_property2.InitValueFromJson(proper_str2, "%", true);
        }

        // The display strings start empty, so a group with no data reaches formatString as an
        // empty string.
        string property_str1 = string.Empty;
        string property_str2 = string.Empty;
        if (bspLvNext != null)
        {
            //下一级属性
            string proper_true1 = bspLvNext.propertyData(bsp.SortProperty, 0);
            string proper_true2 = bspLvNext.propertyData(bsp.SortProperty, 1);
            // Only one group is previewed: the percent group is used only when the first
            // next-level string is empty.
            if (proper_true1 != string.Empty)
            {
                var new_property1 = new Property();
                new_property1.InitValueFromJson(proper_true1, string.Empty, true, true);
                var new_property1_dictionary = new_property1.ToDictionary();
                var old_property1_dictionary = old_property1.ToDictionary();
                var subProps1 = (new_property1 - old_property1).ToDictionary();
                foreach (var key in new_property1_dictionary.Keys)
                {
                    // For each next-level key, the difference dictionary supplies the increase.
                    // For example, key Atk with old value 100 and difference 50 reads "Atk:100"
                    // followed by a white "+50". A key missing from the difference shows "+0",
                    // with "%" when the next level's keySub is "%".
                    string prop1 = $"<color=#FFFFFF>{(subProps1.ContainsKey(key) ? "+" + subProps1[key] : "+0" + (new_property1.keySub == "%" ? "%" : string.Empty))}</color>";
                    property_str1 += key + ":" + old_property1.GetValue(key) + prop1;
                }
                // The button is enabled and un-greyed inside each of the two preview branches.
                button_confirm.enabled = true;
                Func.SetGrey(button_confirm.gameObject, false, true, true);
            }
            else if(proper_true2 != string.Empty)
            {
                var new_property2 = new Property();
                new_property2.InitValueFromJson(proper_true2, "%", true);
                var new_property2_dictionary = new_property2.ToDictionary(true);
                var old_property2_dictionary = old_property2.ToDictionary(true);
                var subProps2 = (new_property2 - old_property2).ToDictionary(true);
                foreach (var key in new_property2_dictionary.Keys)
                {
                    string prop2 = $"<color=#FFFFFF>{(subProps2.ContainsKey(key) ? "+" + subProps2[key] : "+0" + (new_property2.keySub == "%" ? "%" : string.Empty))}</color>";
                    // Reads the old value by key from the dictionary, falling back to GetValue when
                    // the next level has a key the current level lacks.
                    property_str2 += key + ":" + (old_property2_dictionary.ContainsKey(key) ? old_property2_dictionary[key].ToString() : old_property2.GetValue(key).ToString()) + prop2;
                }
                button_confirm.enabled = true;
                Func.SetGrey(button_confirm.gameObject, false, true, true);
            }

            var costs = bspLvNext.cost.ToArray(',');
            for (int c = 0; c < costs.Length; c++)
            {
                var cost = costs[c].ToArray(':');
                switch (cost[0])
                {
                    case "strength":
                        cost_strengthen = int.Parse(cost[1]);
                        break;
                    case "gold":
                        cost_coin = int.Parse(cost[1]);
                        break;
                    case "consCoin":
                        break;
                }
            }
            UpdateCost(cost_coin,cost_strengthen);
        }
        else
        {
            //满级的读取
            cost_strengthen = 0;
            cost_coin = 0;
            UpdateCost(cost_strengthen,cost_coin);
            button_confirm.enabled = false;
            Func.SetGrey(button_confirm.gameObject, true, true, true);
            // At max level each group is listed as "key:value " with no increase part.
            var old_property1_dictionary = old_property1.ToDictionary();
            foreach (var key in old_property1_dictionary.Keys)
            {
                property_str1 += key + ":" + old_property1_dictionary[key] + " ";
            }
            var old_property2_dictionary = old_property2.ToDictionary(true);
            foreach (var key in old_property2_dictionary.Keys)
            {
                property_str2 += key + ":" + old_property2_dictionary[key] + " ";
            }
        }
        txt_prop.text = formatString(bsp.info,property_str1,property_str2);
    }

    /// <summary>
    /// Both labels are formatted from the cost_strengthen and cost_coin fields with an "X" prefix
    /// and Obj2StringNumber.
    /// </summary>
    private void UpdateCost(int gold,int strengthen)
    {
        txt_cost_strength.text = "X" + cost_strengthen.Obj2StringNumber();
        txt_cost_coin.text = "X" + cost_coin.Obj2StringNumber();
    }

    /// <summary>
    /// Checks run in order: max level, then the player level against the next row's rolelv, then
    /// gold, then strength. If rolelv exceeds the user's level, the tip shows that level and
    /// nothing is invoked.
    /// </summary>
    public void OnClickBtn()
    {
        if (bspLvNext == null)
        {
            DataPort.tip.ViewSys(Language.Get(23181));
            return;
        }

        if (bspLvNext.rolelv>DataPort.user.GetUser().lv)
        {
            DataPort.tip.ViewSys(Language.Get(280, new string[] { bspLvNext.rolelv.ToString() }, '#'),false);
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
        OnClickBtnAct?.Invoke(bsp.sort,img_icon.gameObject.transform.position);
    }
}
