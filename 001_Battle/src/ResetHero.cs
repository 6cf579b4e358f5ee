/*
 * Works out what a pet gives back when it is reset, shows those returns as a sorted grid with
 * their price, and sends the reset request. A pet arrives through OnBeforeShow2 or updataPetModle,
 * and only then does UpdateUI run. UpdateUI gathers "key:count" entries from god grades, skill
 * levels, past rune upgrades and equipped runes. It totals them per key, scales them by currSale,
 * splits them into stacks and adds experience items, then fills dataList, prices it in setMoney,
 * sorts it and reloads the grid. The toggles set currSaleIndex and currSale, which both the
 * returns and the price read. onClickReset checks the level, spar and a minimum gap in server
 * time, asks for confirmation and calls the server, and toJavaCB clears the pet and the list on
 * success.
 */
using System;
using System.Collections.Generic;
using DB;
using LitJson;
using UnityEngine;
using UnityEngine.UI;
using M;

/// <summary>
/// 宠物复原界面
/// </summary>
public class ResetHero : GridDataListController<CommonCellData>
{
    /// <summary>
    /// Holds the chosen pet in Data; a null Data means no pet is chosen, which drives addTip and
    /// the stand effects.
    /// </summary>
    [SerializeField]
    private HeroModel model;        //宠物模型
    [SerializeField]
    private GameObject addTip;      //添加宠物提示 add hero
    [SerializeField]
    private Toggle togoo1;          //回收规则一
    [SerializeField]
    private Toggle togoo2;          //回收规则二
    [SerializeField]
    private Text txtTogoo1;
    [SerializeField]
    private Text txtTogoo2;
    [SerializeField]
    private Text txtMoney;
    /// <summary>
    /// One stand effect per pet quality: index quality-1 is lit for a chosen pet, and index 1 when
    /// there is none.
    /// </summary>
    [SerializeField]
    private GameObject[] effStands;

    /// <summary> 选择回收规则1或2 </summary>
    private int currSaleIndex;
    /// <summary> 当前回收比例 </summary>
    private float currSale = 0.3f;
    /// <summary> 消耗金额 </summary> 
    private float money;
    /// <summary>
    /// All base_revive rows, loaded once in Awake; the SALE, SALE_RATIO and QUALITY rows are looked
    /// up from it.
    /// </summary>
    private List<Base_revive> listRevive;
    /// <summary> baseRevive中id为1的数据 </summary>
    private Base_revive baseReviveSale;

    /// <summary>
    /// Set in Awake and cleared in OnDestroy, so it is non-null only while this view exists.
    /// </summary>
    public static ResetHero Instance = null;

    /// <summary> 存放cell的list </summary>
    private List<CommonCell> cellList = new List<CommonCell>();
    protected override void Awake()
    {
        base.Awake();
        // The OPEN_HEROLV row's param is the lowest pet level that may be reset; it replaces the
        // default of 10 in reLv.
        basere = BaseISingleton<DBManager>.I.DBH.SelectFirstDB<Base_revive>("base_revive", "id=" + Base_revive.OPEN_HEROLV, string.Empty);
        reLv = int.Parse(basere.param);
        // Starts with every stand effect hidden; addTip shows while model has no pet.
        setStandEff(true);
        prefabCell.gameObject.SetActive(false);
        Instance = this;
        txtMoney.text = "X0";
        togoo1.onValueChanged.AddListener(onClickTogoo);
        togoo2.onValueChanged.AddListener(onClickTogoo);


        // The condition "1" selects every row of the table.
        listRevive = BaseISingleton<DBManager>.I.DBH.SelectDB<Base_revive>("base_revive", "1", string.Empty);
        baseReviveSale = listRevive.Find((Base_revive p) => { return p.id == Base_revive.SALE; });
        //回收规则1
        currSale = float.Parse(baseReviveSale.paramArr[currSaleIndex]);
        // A rate of 0.3 shows as 30 in the toggle label, filled into text 13046.
        float pc = float.Parse(baseReviveSale.paramArr[0]) * 100;

        txtTogoo1.text = Language.Get(13046, new string[] { pc.ToString() }, '#');
        //回收规则2 
        pc = float.Parse(baseReviveSale.paramArr[1]) * 100;
        txtTogoo2.text = Language.Get(13046, new string[] { pc.ToString() }, '#');
    }
    Base_revive basere;
    /// <summary> 可复原的最低等级 </summary>
    private int reLv = 10;
    /// <summary>
    /// 在展示动画前的处理
    /// </summary>
    public void OnBeforeShow2()
    {
        // Reads what was handed to this view under the "ResetHero" key. With nothing there the
        // empty state shows; a pet below reLv is ignored and the view keeps its previous state.
        object obj = UIViewPipeline.Get("ResetHero", false);
        if (obj == null)
        {
            setStandEff(false);
        }
        else if (obj.GetType() == typeof(User_pet))
        {
            if (((User_pet)obj).lv >= reLv)
            {
                model.Data = (User_pet)obj;
                setStandEff(false);
                UpdateUI();
            }
        }
    }

    //开关筛选  1：规则一  2：规则二
    private void onClickTogoo(bool arg0)
    {
        // Both toggles call this, but only togoo1.isOn is read, so any state in which rule one is
        // off picks rule two (index 1).
        if (togoo1.isOn)
        {
            currSaleIndex = 0;
            currSale = float.Parse(baseReviveSale.paramArr[currSaleIndex]);
        }
        else
        {
            currSaleIndex = 1;
            currSale = float.Parse(baseReviveSale.paramArr[currSaleIndex]);
        }
        // With no pet chosen only the rate is stored; the list is built when a pet arrives.
        if (model == null || model.Data == null)
        {
            return;
        }
        UpdateUI();
    }


    /// <summary>
    /// 更新界面显示
    /// </summary>
    public void UpdateUI()
    {
        // sum collects comma-joined "key:count" entries from every source before they are
        // totalled.
        string sum = string.Empty;
        int num = 0;

        User_pet up = model.Data;
        num = DataPort.pet.ListGodGrade.Count;
        //计算女神
        for (int k = 0; k < up.god.Length; k++)
        {
            for (int i = 0; i < num; i++)
            {
                // A god level matches a grade row by its text form, and each match adds that row's
                // reviveOp entries.
                if (DataPort.pet.ListGodGrade[i].lv.ToString() == up.god[k])
                {
                    if (sum == null || sum.Equals(string.Empty))
                    {
                        sum = DataPort.pet.ListGodGrade[i].reviveOp;
                    }
                    else
                    {
                        sum += "," + DataPort.pet.ListGodGrade[i].reviveOp;
                    }
                }
            }
        }

        //计算sp
        num = DataPort.pet.ListBaseSkillLvUp.Count;
        // up.skill is a comma list of skill levels, one per slot k.
        string[] skill = StringExtensions.ToArray(up.skill, ',', true, true);
        string[] cost = null;
        for (int k = 0; k < skill.Length; k++)
        {
            for (int i = 0; i < num; i++)
            {
                // Every level row whose lv is below the level of skill k counts as paid: its gold
                // cost for slot k and its reviveOp are added. For example, a skill at level 3 adds
                // each row with lv below 3.
                if (DataPort.pet.ListBaseSkillLvUp[i].lv < int.Parse(skill[k]))
                {
                    cost = StringExtensions.ToArray(DataPort.pet.ListBaseSkillLvUp[i].skillCost, ',', true, true);
                    if (sum == null || sum.Equals(string.Empty))
                    {
                        // cost holds one gold price per skill slot, picked by k.
                        sum = "gold:" + cost[k];
                    }
                    else
                    {
                        sum += ",gold:" + cost[k];
                    }

                    if (DataPort.pet.ListBaseSkillLvUp[i].reviveOp != null && !DataPort.pet.ListBaseSkillLvUp[i].reviveOp.Equals(string.Empty))
                    {
                        sum += "," + DataPort.pet.ListBaseSkillLvUp[i].reviveOp;
                    }

                }
            }
        }
        //计算曾经穿过的符文
        string str = runeMth(up);
        if (!str.Equals(string.Empty))
        {
            if (sum == null || sum.Equals(string.Empty))
            {
                sum = str;
            }
            else
            {
                sum += "," + str;
            }
        }

        //计算当前装备的符文
        str = runeMthCurr(up);
        if (!str.Equals(string.Empty))
        {
            if (sum == null || sum.Equals(string.Empty))
            {
                sum = str;
            }
            else
            {
                sum += "," + str;
            }
        }

        string sumRevive = string.Empty;
        string[] arrsum = null;

        if (sum != null && !sum.Equals(string.Empty))
        {
            // Totals counts per key, so "gold:100,gold:50,i_1:2" becomes gold 150 and i_1 2; each
            // entry must have the form key:count.
            Dictionary<string, int> dic = new Dictionary<string, int>();

            arrsum = StringExtensions.ToArray(sum, ',', true, true);
            num = arrsum.Length;
            for (int i = 0; i < num; i++)
            {
                string[] arr = StringExtensions.ToArray(arrsum[i], ':', true, true);
                if (dic.ContainsKey(arr[0]))
                {
                    dic[arr[0]] = dic[arr[0]] + int.Parse(arr[1]);
                }
                else
                {
                    dic.Add(arr[0], int.Parse(arr[1]));
                }
            }
            float refund = 0;
            foreach (string key in dic.Keys)
            {
                // Scales each total by the chosen rate and truncates. With rate 0.3, gold 150
                // gives 45, while a total of 3 gives 0.9 and is dropped because it is below 1.
                refund = dic[key] * currSale;
                if (refund >= 1)
                {
                    if (sumRevive.Equals(string.Empty))
                    {
                        // Large counts are split into several stacks by setNumAward.
                        sumRevive = setNumAward(key, (int)refund);
                    }
                    else
                    {
                        sumRevive += "," + setNumAward(key, (int)refund);
                    }
                }
            }
        }

        // dataList is reused across calls; clearing it keeps cells of an earlier pet out of the
        // new list.
        if (dataList == null)
        {
            dataList = new List<CommonCellData>();
        }
        else
        {
            dataList.Clear();
        }

        // Experience items are added after the scaling step because setExpAward applies currSale
        // itself.
        str = setExpAward();
        if (!str.Equals(string.Empty))
        {
            if (sumRevive.Equals(string.Empty))
            {
                sumRevive = str;
            }
            else
            {
                sumRevive += "," + str;
            }
        }

        // Each "key:count" entry becomes one CommonCellData, whose originData setMoney and sort
        // then read.
        arrsum = StringExtensions.ToArray(sumRevive, ',', true, true);
        for (int i = 0; i < arrsum.Length; i++)
        {
            dataList.Add(new CommonCellData(arrsum[i], 0));
        }
        // The price is a sum, so it is taken before sorting.
        setMoney();
        dataList.Sort(sort);
        Reload();
    }

    //计算传過的符文
    private string runeMth(User_pet up)
    {
        // An upgrade of 0 means no rune upgrade was done, so there is nothing past to return.
        if (up.upgrade == 0)
        {
            return string.Empty;
        }
        int type = up.BasePet.type;
        string chane = up.BasePet.runeChane;
        //已经升级及升级过的升级规则
        List<Base_runeUpgrade> listTem = new List<Base_runeUpgrade>();
        int num = DataPort.rune.ListBaseRuneUpgrade.Count;
        for (int m = 0; m < num; m++)
        {
            // Keeps every upgrade rule of this pet's type at or below its current upgrade grade;
            // each kept rule's runes are returned.
            if (DataPort.rune.ListBaseRuneUpgrade[m].grow <= up.upgrade
                && DataPort.rune.ListBaseRuneUpgrade[m].type == type)
            {
                listTem.Add(DataPort.rune.ListBaseRuneUpgrade[m]);
            }
        }

        string rune = string.Empty;
        string[] chanes = StringExtensions.ToArray(up.BasePet.runeChane, ',', true, true);
        int runeNum = 0;
        num = listTem.Count;
        string[] arr = null;
        for (int m = 0; m < num; m++)
        {
            // gradeRune lists one rune key per slot; runeNum holds two counts: index 0 for slots
            // 0-3 and index 1 for slots 4 and up.
            arr = StringExtensions.ToArray(listTem[m].gradeRune, ',', true, true);
            for (int j = 0; j < arr.Length; j++)
            {
                string[] arr4 = StringExtensions.ToArray(listTem[m].runeNum, ',', true, true);
                runeNum = 0;
                // Slots 1-3 get chanes[j] times the low count, at least 1, and slot 0 gets what is
                // left. With a low count of 10 and chanes[1..3] of 0.2, 0.3 and 0.05, slots 1-3
                // get 2, 3 and 1 (0.5 raised to 1), and slot 0 gets 10-1-3-2=4.
                if (j < 4)
                {
                    int temFew = int.Parse(arr4[0]);
                    if (j == 0)
                    {
                        float temruneOne = float.Parse(chanes[3]) * temFew;
                        float temruneTwo = float.Parse(chanes[2]) * temFew;
                        float temruneThree = float.Parse(chanes[1]) * temFew;

                        int comOne = (int)(temruneOne < 1 ? 1 : temruneOne);
                        int comTwo = (int)(temruneTwo < 1 ? 1 : temruneTwo);
                        int comThree = (int)(temruneThree < 1 ? 1 : temruneThree);

                        runeNum = temFew - comOne - comTwo - comThree;
                    }
                    else
                    {
                        float comTem = float.Parse(chanes[j]) * temFew;
                        runeNum = (int)(comTem < 1 ? 1 : comTem);
                    }
                }
                else
                {
                    // Slot 4 gets the high count minus the truncated chanes[5] share, with no
                    // minimum of 1, and slots 5 and up get their own share of at least 1. With a
                    // high count of 5 and chanes[5] of 0.4, slot 5 gets 2 and slot 4 gets 3.
                    int temHigh = int.Parse(arr4[1]);
                    if (j == 4)
                    {
                        int comOne = (int)(float.Parse(chanes[5]) * temHigh);
                        runeNum = temHigh - comOne;
                    }
                    else
                    {
                        //因为1星白色符文回收的时候是0，所以进行了判断
                        float comTem = float.Parse(chanes[j]) * temHigh;
                        runeNum = (int)(comTem < 1 ? 1 : comTem);

                    }
                }
                // One entry is added per slot of every kept rule, whatever its count.
                if (rune == null || rune.Equals(string.Empty))
                {
                    rune = arr[j] + ":" + runeNum;
                }
                else
                {
                    rune += "," + arr[j] + ":" + runeNum;
                }
            }
        }
        return rune;
    }

    //计算当前装备的符文的回收
    private string runeMthCurr(User_pet up)
    {
        string rune = string.Empty;
        string[] equip = up.rune;
        bool isCreate = false;
        // Returns empty when every rune slot holds "0", meaning nothing is equipped.
        for (int s = 0; s < up.rune.Length; s++)
        {
            if (!up.rune[s].Equals("0"))
            {
                isCreate = true;
                break;
            }
        }


        if (!isCreate)
        {
            return string.Empty;
        }
        Base_runeUpgrade temRuneUpgrade = null;
        int num = DataPort.rune.ListBaseRuneUpgrade.Count;
        // Takes the first rule whose grade is upgrade+1 and whose type is the pet's type.
        int temLv = up.upgrade + 1;
        for (int i = 0; i < num; i++)
        {
            if (DataPort.rune.ListBaseRuneUpgrade[i].grow == temLv
                && DataPort.rune.ListBaseRuneUpgrade[i].type == up.BasePet.type)
            {
                temRuneUpgrade = DataPort.rune.ListBaseRuneUpgrade[i];
                break;
            }
        }
        int runeNum = 0;
        string[] chanes = StringExtensions.ToArray(up.BasePet.runeChane, ',', true, true);
        // A rule for upgrade+1 and this pet type exists whenever a rune is equipped: runes are put
        // on only by that rule (PetPort.IsCanEquipRune).
        string temGradeRUne = temRuneUpgrade.gradeRune;
        string temRuneNum = temRuneUpgrade.runeNum;

        string[] tempDRune = StringExtensions.ToArray(temGradeRUne, ',', true, true);
        string[] tempDrune = StringExtensions.ToArray(temRuneNum, ',', true, true);
        // Uses the same slot formula as runeMth, but only for slots whose entry isn't "0". Slot 0
        // still subtracts the shares of slots 1-3 whether or not those slots are equipped.
        for (int s = 0; s < equip.Length; s++)
        {

            if (!equip[s].Equals("0"))
            {
                if (s < 4)
                {
                    int temFew = int.Parse(tempDrune[0]);
                    if (s == 0)
                    {
                        float temruneOne = float.Parse(chanes[3]) * temFew;
                        float temruneTwo = float.Parse(chanes[2]) * temFew;
                        float temruneThree = float.Parse(chanes[1]) * temFew;

                        int comOne = (int)(temruneOne < 1 ? 1 : temruneOne);
                        int comTwo = (int)(temruneTwo < 1 ? 1 : temruneTwo);
                        int comThree = (int)(temruneThree < 1 ? 1 : temruneThree);

                        runeNum = temFew - comOne - comTwo - comThree;
                    }
                    else
                    {
                        float comTem = float.Parse(chanes[s]) * temFew;
                        runeNum = (int)(comTem < 1 ? 1 : comTem);
                    }
                }
                else
                {
                    int temHigh = int.Parse(tempDrune[1]);
                    if (s == 4)
                    {
                        int comOne = (int)(float.Parse(chanes[5]) * temHigh);
                        runeNum = temHigh - comOne;
                    }
                    else
                    {
                        float comTem = float.Parse(chanes[s]) * temHigh;
                        runeNum = (int)(comTem < 1 ? 1 : comTem);

                    }
                }
                if (rune == null || rune.Equals(string.Empty))
                {
                    rune = tempDRune[s] + ":" + runeNum;
                }
                else
                {
                    rune += "," + tempDRune[s] + ":" + runeNum;
                }
            }
        }

        return rune;
    }

    /// <summary>
    /// 设置宠物站立后的特效
    /// </summary>
    /// <param name="isHide"><c>true</c>隐藏所有特效</param>
    private void setStandEff(bool isHide = false)
    {
        // addTip shows only when no pet is chosen, whatever isHide is.
        addTip.SetActive(model.Data == null);
        if (isHide)
        {
            for (int i = 0; i < effStands.Length; i++)
            {
                effStands[i].SetActive(false);
            }
        }
        else if (model.Data == null)
        {
            for (int i = 0; i < effStands.Length; i++)
            {
                effStands[i].SetActive(false);
            }
            // With no pet, only effect 1 is lit.
            effStands[1].SetActive(true);
        }
        else
        {
            for (int i = 0; i < effStands.Length; i++)
            {
                // quality counts from 1, so quality 3 lights effStands[2].
                if (i == model.Data.BasePet.quality - 1)
                {
                    effStands[i].SetActive(true);
                }
                else
                {
                    effStands[i].SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// 设置回收金钱或物品数量
    /// </summary>
    /// <param name="key">物品type</param>
    /// <param name="num">数量</param>
    private string setNumAward(string key, int num)
    {
        string str = string.Empty;
        // Stacks hold at most 999, or 9990000 for gold. For example, 2500 of an item gives
        // key:999,key:999,key:502, while a count of exactly 999 stays one entry.
        int maxNumKey = 999;
        if (key.Equals("gold"))
        {
            maxNumKey = 9990000;
        }
        if (num > maxNumKey)
        {
            int temNum = num / maxNumKey;
            for (int i = 0; i < temNum; i++)
            {
                if (i == 0)
                {
                    str += key + ":" + maxNumKey;
                }
                else
                {
                    str += "," + key + ":" + maxNumKey;
                }
            }
            temNum = num % maxNumKey;
            if (temNum > 0)
            {
                if (str.Equals(string.Empty))
                {
                    str += key + ":" + temNum;
                }
                else
                {
                    str += "," + key + ":" + temNum;
                }
            }
        }
        else
        {
            str = key + ":" + num;
        }
        return str;
    }

    //消耗经验
    private string setExpAward()
    {
        string str = string.Empty;
        // The pet's experience at its level, pexp2 from base_exp, is scaled by currSale and
        // truncated.
        Base_exp temnum = BaseISingleton<DBManager>.I.DBH.SelectFirstDB<Base_exp>("base_exp", "lv=" + model.Data.lv, string.Empty);
        int num = (int)(temnum.pexp2 * currSale);
        // Items 1000-1004 are ordered by id and walked from the highest id down. Each takes as
        // many whole items as fit, and whatever is left below every pexp is dropped.
        List<Base_item> listProp = BaseISingleton<DBManager>.I.DBH.SelectDB<Base_item>("base_item", "id>=1000 and id<=1004 ORDER BY id", string.Empty);
        Base_item baseitem = null;
        for (int j = listProp.Count - 1; j >= 0; j--)
        {
            baseitem = listProp[j];
            // pexp is the experience one item holds.
            int expBase = int.Parse(baseitem.propertyData["pexp"].ToString());
            if (num < expBase)
            {
                continue;
            }
            else if (num >= expBase)
            {
                // For example, 2350 against a pexp of 1000 gives 2 items and leaves 350 for the
                // next item.
                int temprop = num / expBase;
                if (temprop > 0)
                {
                    if (str.Equals(string.Empty))
                    {
                        str = "i_" + baseitem.id + ":" + temprop;
                    }
                    else
                    {
                        str += ",i_" + baseitem.id + ":" + temprop;
                    }
                }
                num = num % expBase;
            }
        }
        return str;
    }

    //设置需要的money
    private void setMoney()
    {
        money = 0;
        // With an empty list the price shows X0, money stays 0, and model.Data is not read.
        if (dataList.Count == 0)
        {
            txtMoney.text = "X0";
            return;
        }
        for (int i = 0; i < dataList.Count; i++)
        {
            // Only items and runes add to the price, as count times the row's reviveCost; other
            // data adds nothing.
            if (dataList[i].originData.GetType() == typeof(Base_item))
            {
                money += dataList[i].num * (((Base_item)dataList[i].originData).reviveCost);
            }
            else if (dataList[i].originData.GetType() == typeof(Base_rune))
            {
                money += dataList[i].num * (((Base_rune)dataList[i].originData).reviveCost);
            }
        }
        Base_revive baseRevive = listRevive.Find((Base_revive p) => { return p.id == Base_revive.SALE_RATIO; });
        Base_revive baseRevive2 = listRevive.Find((Base_revive p) => { return p.id == Base_revive.QUALITY; });
        // The sum is scaled by the toggle's SALE_RATIO rate and by the QUALITY rate at index
        // quality-1, then raised to at least 1. For example, a cost of 200, a ratio of 0.5 and a
        // quality rate of 1.2 give 120.
        float ruleRate = float.Parse(baseRevive.paramArr[currSaleIndex]);
        float qualityRate = float.Parse(baseRevive2.paramArr[model.Data.BasePet.quality - 1]);
        money = money * ruleRate * qualityRate;
        if (money < 1)
        {
            money = 1;
        }
        // A non-empty list shows the truncated price without the X prefix.
        txtMoney.text = ((int)money).ToString();
    }

    /// <summary>
    /// 排序函数
    /// 1:物品排在符文前，物品根据ID排序，小的排在左侧
    /// 2:符文根据品质->type排序，品质高在左侧
    /// </summary>
    private int sort(CommonCellData a, CommonCellData b)
    {
        // Returns a negative value when a goes first. Data that isn't a Base_item sorts after
        // items, and pairs that are neither items nor both runes compare as equal.
        bool aType = a.originData.GetType() == typeof(Base_item);
        bool bType = b.originData.GetType() == typeof(Base_item);

        if (aType && !bType)
        {
            return -1;
        }
        else if (aType && bType)
        {

            // type 0 items go after other items. If both are type 0, they are ordered by id.
            if (((Base_item)a.originData).type == 0 && ((Base_item)b.originData).type != 0)
            {
                return 1;
            }
            else if (((Base_item)b.originData).type == 0 && ((Base_item)a.originData).type != 0)
            {
                return -1;
            }
            else
            {
                if (((Base_item)a.originData).id < ((Base_item)b.originData).id)
                {
                    return -1;
                }
                else if (((Base_item)a.originData).id > ((Base_item)b.originData).id)
                {
                    return 1;
                }
                else
                {
                    return 0;
                }
            }
        }
        else if (!aType && bType)
        {
            return 1;
        }
        else if (!aType && !bType && a.originData.GetType() == typeof(Base_rune) && b.originData.GetType() == typeof(Base_rune))
        {
            if (((Base_rune)a.originData).quality > ((Base_rune)b.originData).quality)
            {
                return -1;
            }
            else if (((Base_rune)a.originData).quality < ((Base_rune)b.originData).quality)
            {
                return 1;
            }
            else
            {
                if (((Base_rune)a.originData).type < ((Base_rune)b.originData).type)
                {
                    return -1;
                }
                else if (((Base_rune)a.originData).type > ((Base_rune)b.originData).type)
                {
                    return 1;
                }
                else
                {
                    return 0;
                }
            }
        }
        return 0;
    }

    /// <summary>
    /// Runs for each shown row i. A CommonCell is created once under the row's "cont" child, then
    /// reused, and kept in cellList so OnDestroy can clear it; rows without "cont" are left as they
    /// are.
    /// </summary>
    protected override void OnUpdateCell(RectTransform cell, int i)
    {
        Transform tran = cell.Find("cont");
        CommonCell commonCell = null;
        if (tran != null)
        {
            // The search covers the whole row, not only cont.
            commonCell = cell.GetComponentInChildren<CommonCell>();
            if (commonCell == null)
            {
                commonCell = CommonCell.Create(tran);
                commonCell.onPointerClick = ClickItem;
                cellList.Add(commonCell);
            }
            
        }
        if (commonCell != null)
        {
            commonCell.Data = dataList[i];
        }
        
    }

    private void ClickItem(CommonCell obj)
    {
        // The model is hidden while the tip shows the clicked data.
        showHideModel(false);
        DataPort.tip.ViewData(obj.Data.originData, null);
    }

    /// <summary>
    /// 在宠物容器中选择宠物后,更新宠物信息
    /// </summary>
    /// <param name="up">宠物信息</param>
    public void updataPetModle(User_pet up)
    {
        // Sets the pet, lights the stand effect for its quality and rebuilds the list.
        model.Data = up;
        setStandEff(false);
        UpdateUI();
    }

    //隐藏或显示宠物模型
    public void showHideModel(bool isShow)
    {
        // Hiding the model also hides every stand effect; showing it restores the effects from
        // model.Data.
        setStandEff(!isShow);
        if (model)
        {
            model.gameObject.SetActive(isShow);
        }
    }

    /// <summary>
    /// 点击hero 界面
    /// </summary>
    public void onClickHero()
    {
        showHideModel(false);
        MainController.OpenUI("TipSelectHero", UIController.instance.canvasFront.gameObject, null, true, false, null);
    }

    //计算复原选择的数据
    public int currTime;
    public void onClickReset()
    {
        
        // Ignores a click that comes less than 2 in server time after the last accepted one.
        if (Singleton.Instance.curServerTime - currTime < 2)
        {
            return;
        }
        currTime = Singleton.Instance.curServerTime;
        if (model.Data == null || model.Data.lv < reLv)
        {
            DataPort.tip.ViewSys(Language.Get(13047, null, '#'), false);
            return;
        }
        // The spar must cover the truncated price from setMoney, which reflects the list built
        // last.
        if (DataPort.user.data.spar < (int)money)
        {
            DataPort.tip.ViewSys(Language.Get(14, null, '#'), false);
            return;
        }
        showHideModel(false);
        DataPort.tip.ViewAnswer(Language.Get(13048, new string[] { ((int)money).ToString() }, '#'), delegate ()
        {
            showHideModel(true);
            JsonData data = new JsonData();
            data["pid"] = model.Data.BasePet.id;
            // Sends type 0 when currSale is below 0.5 and 1 otherwise, so the type follows the
            // rate's value rather than currSaleIndex.
            data["type"] = currSale < 0.5f ? 0 : 1;
            SocketController.api("Revive.petRevive", data, toJavaCB, true);
        }, delegate ()
        {
            showHideModel(true);
        }
        );
    }

    

    //复原成功
    private void toJavaCB(JsonData obj)
    {
        // Success is judged by an "addWards" key; without it nothing changes.
        if (obj.Keys.Contains("addWards"))
        {
            DataPort.tip.ViewAwardList(obj["addWards"].ToString(), null);
            model.DestroyHero();
            dataList.Clear();
            setStandEff(false);
            // The list is empty by now, so setMoney shows X0 without reading the destroyed pet.
            setMoney();
            Reload();
        }
    }

    //查看帮助
    public void OnClickHelp()
    {
        showHideModel(false);
        DataPort.tip.ViewExplain(14);
    }

    public void onClickClose()
    {
        MainController.CloseUIToView("ResetHero", true, true, false);
    }

    //销毁
    public override void OnDestroy()
    {
        base.OnDestroy();
        // Removes the toggle listeners, clears every created cell and resets Instance to null.
        togoo1.onValueChanged.RemoveListener(onClickTogoo);
        togoo2.onValueChanged.RemoveListener(onClickTogoo);
        for (int i = 0; i < cellList.Count; i++)
        {
            cellList[i].Clear();
        }
        cellList = null;
        Instance = null;
    }
}
