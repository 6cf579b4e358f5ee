/*
 * Runs the equipment refine panel: it shows an item's current and next-rank refine properties, a
 * segmented bar of its refine energy, and a row of material cells that hold refine dust or, once
 * the bar is full, breakthrough lucky paper. UpdateUI reads the equipment's rank and energy, picks
 * this rank's and the next rank's refine rows, and sets the panel to refine or breakthrough mode.
 * Cell clicks change the per-slot counts in sldNumMat, which drive the gray preview bars, the
 * experience label and the success-rate label. The two send buttons post those counts to the
 * server, and the responses either open a result view or animate the bar and rebuild the panel.
 */
using DarkTonic.MasterAudio;
using LitJson;
using M.Common;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
/// <summary>
/// Slot i of cellsTipMat, sldNumMat, imgRefineMat and objAdd always refers to the same material. In
/// refine mode that material is ITEM_EQUIP_REFINE_DUST[i], and in breakthrough mode it is
/// ITEM_LUCKY_PAPER[i]. isBreakThrough selects which of the two lists every click and request uses.
/// </summary>
public class EquipRefinePropertyController : EquipRefineBaseController
{
    /// <summary>
    /// 精炼等阶文本
    /// </summary>
    [SerializeField]
    private Text[] txtsRank;
    /// <summary>
    /// 精炼属性文本
    /// </summary>
    [SerializeField]
    private Text[] txtsPropertyRefine;
    /// <summary>
    /// 精炼进度条
    /// </summary>
    [SerializeField]
    private Slider[] slidsRefine;
    /// <summary>
    /// 精炼降低经验后的精炼进度条
    /// </summary>
    [SerializeField]
    private Slider[] slidsRefineGray;
    /// <summary>
    /// 精炼进度条特效
    /// </summary>
    [SerializeField]
    private GameObject[] preEff;
    /// <summary>
    /// 精炼|突破 按钮上的文本
    /// </summary>
    [SerializeField]
    private TMPro.TextMeshProUGUI txtBtnRefine;
    /// <summary>
    /// 突破概率文本
    /// </summary>
    [SerializeField]
    private TMPro.TextMeshProUGUI txtBreakthroughProb;
    /// <summary>
    /// 突破概率文本
    /// </summary>
    [SerializeField]
    private TMPro.TextMeshProUGUI txtBreakthroughProbNum;
    /// <summary>
    /// 突破消耗的金币数量文本
    /// </summary>
    [SerializeField]
    private Text txtBreakthroughCoin;
    /// <summary>
    /// 一键精炼按钮
    /// </summary>
    [SerializeField]
    private GameObject btnOneKey;
    /// <summary>
    /// 底部精炼材料列表 - 两种材料中的一种时精炼|两种材料都存在时突破->精炼
    /// </summary>
    [SerializeField]
    private List<TipMaterialCell> cellsTipMat;
    /// <summary>
    /// 底部精炼材料列表 - 两种材料都存在时突破
    /// </summary>
    [SerializeField]
    private List<GameObject> objAdd;
    /// <summary>
    /// 精炼经验文本
    /// </summary>
    [SerializeField]
    private Text txtRefineEnergy;
    /// <summary>
    /// 精炼材料图片
    /// </summary>
    [SerializeField]
    private Sprite[] spRefineMat;
    /// <summary>
    /// 精炼材料图片
    /// </summary>
    [SerializeField]
    private Image[] imgRefineMat;
    /// <summary>
    /// 飞行目标
    /// </summary>
    [SerializeField]
    private Transform flyTarget;
    /// <summary>
    /// 飞行数字预制体
    /// </summary>
    [SerializeField]
    private GameObject flyNumPre;
    /// <summary>
    /// 可添加材料数量文本
    /// </summary>
    [SerializeField]
    private Text txt_canAdd;
    /// <summary>
    /// 音效
    /// </summary>
    [SerializeField]
    private AudioClip[] audioClips;
    /// <summary>
    /// 已选装备
    /// </summary>
    [SerializeField]
    private GameObject hasSelectEquip;
    /// <summary>
    /// 未选装备
    /// </summary>
    [SerializeField]
    private GameObject hasNonSelectEquip;
    /// <summary>
    /// 是否突破
    /// </summary>
    private bool isBreakThrough;
    /// <summary>
    /// 当前突破概率基础值(突破成功为1不成功减少)
    /// </summary>
    private float breakThroughProb;
    /// <summary>
    /// 选中等级对应的精炼
    /// </summary>
    private Base_equip_refine bERefine;
    /// <summary>
    /// 选中等级的下一级对应的精炼
    /// </summary>
    private Base_equip_refine bERefineNext;
    /// <summary>
    /// 已选材料
    /// </summary>
    private int[] sldNumMat;
    /// <summary>
    /// 当前精炼经验
    /// </summary>
    private int curRefineExp;

    /// <summary>
    /// 特效列表  0:文字 1:动画
    /// </summary>
    [SerializeField]
    private GameObject[] obj_fx;
    /// <summary>
    /// 当前选中装备原来的位置
    /// </summary>
    private int oriPosition = -1;
    /// <summary>
    /// 可添加材料数量
    /// </summary>
    private int MAX_ADD_REFINE_ITEM = 3;

    /// <summary>
    /// Running count of lucky paper picked in breakthrough mode, keyed by base item id. It is
    /// checked against the bag so the picks never exceed what the player owns. UpdateUI empties it.
    /// </summary>
    private Dictionary<int, int> listUserItems = new Dictionary<int, int>();
    /// <summary>
    /// Sizes sldNumMat to one counter per material cell and routes each cell's add and clear events
    /// here. This must run before any UpdateUI call, because the later methods index sldNumMat by
    /// cell position.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();
        // The counters track the cell list length, so adding a cell in the inspector needs no
        // change to this code.
        sldNumMat = new int[cellsTipMat.Count];
        for (int i = 0; i < cellsTipMat.Count; i++)
        {
            cellsTipMat[i].onAddNum = OnClickTipMatCellAddNum;
            cellsTipMat[i].onClearNum = OnClickTipMatCellClearName;
            sldNumMat[i] = 0;
        }
    }

    /// <summary>
    /// 升级按钮点击
    /// </summary>
    public void onClickEquipUp()
    {
        WeakTip.NextStep("TEquipUp", false);
    }

    public void onClickEquipStrong()
    {
        WeakTip.NextStep("XXOOa", false);
    }

    /// <summary>
    /// Adds one of the clicked cell's item to the selection. The limits differ by mode:
    /// breakthrough mode checks bag stock and a total cap, while refine mode checks the experience
    /// still needed and the stack size.
    /// </summary>
    void OnClickTipMatCellAddNum(TipMaterialCell c)
    {
        // The position of the cell in the list is the slot used in sldNumMat.
        int idx = cellsTipMat.IndexOf(c);
        User_item u = c.Data.originData as User_item;
        Base_item b = u.BaseItem;
        if (isBreakThrough)
        {
            // Breakthrough path. Stock is checked first, so a cell with no spare items fails
            // silently, without the cap message.
            if (!CheckForItemEnough(u.BaseItem.id))
            {
                return;
            }

            // The cap counts every lucky paper across all slots, not just this cell. For example,
            // with 2 picked in slot 0 and 1 picked in slot 1, the total is 3 and no more can be
            // added.
            if (!CheckCanAddMat())
            {
                DataPort.tip.ViewSys(Language.Get(267, new string[] { MAX_ADD_REFINE_ITEM.ToString() }, '#'), false);
                return;
            }

            // CheckForItemEnough has already created this key, so the increment cannot miss.
            listUserItems[u.BaseItem.id]++;


            sldNumMat[idx]++;
            UpdateAddR(GetCurAddMat(), true);
            UpdatePreAddExp(sldNumMat);
            if (b.propertyData != null)
            {
                // Each paper adds its configured "prob" value to the running success chance, which
                // is the base chance from the refine row plus every added paper.
                UpdateUIBreakThroughProbability(float.Parse(b.propertyData["prob"].ToString()));
                c.SetSelectNumber(sldNumMat[idx]);
            }

        }
        else
        {
            // curRefineExp already includes the dust picked so far. Once it reaches the rank's
            // requirement, no more dust is accepted, although the last piece may overshoot it.
            if (curRefineExp >= bERefine.exp)
            {
                DataPort.tip.ViewSys(Language.Get(12004), false);
                return;
            }
            // Refine mode compares against this one stack's num rather than listUserItems, because
            // each dust slot maps to a single bag item.
            int nextNum = (sldNumMat[idx] + 1);
            if (nextNum > u.num)
            {
                DataPort.tip.ViewSys(Language.Get(12005), false);
                return;
            }
            sldNumMat[idx]++;
            UpdatePreAddExp(sldNumMat);
            if (b.propertyData != null)
            {
                // Adds one dust's "exp" to curRefineExp and refreshes the capped experience label.
                UpdateUIRefineExp((int)b.propertyData["exp"]);
                c.SetSelectNumber(sldNumMat[idx]);
            }
        }
    }


    /// <summary>
    /// 检测当前选中的精华是否足够
    /// </summary>
    /// <param name="iid"></param>
    /// <returns></returns>
    bool CheckForItemEnough(int iid)
    {
        // Creates the key with zero so the later lookup and the caller's increment both work on
        // the first pick of an item.
        if (!listUserItems.ContainsKey(iid))
        {
            listUserItems.Add(iid, 0);
        }

        int rn = listUserItems[iid];

        User_item item = DataPort.item.GetUserBag(iid);

        // The check passes only when the bag holds at least one more than already picked. For
        // example, a bag count of 2 with 2 picked gives false.
        if (item != null && item.num >= (rn + 1))
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// 清理精怪材料信息
    /// </summary>
    /// <param name="iid"></param>
    void ClearMat(int iid = -1)
    {
        // The default -1 drops every entry, as on a full panel refresh. Any other id only resets
        // that item's count to zero and keeps its key.
        if (iid == -1)
        {
            listUserItems.Clear();
            return;
        }

        if (listUserItems.ContainsKey(iid))
        {
            listUserItems[iid] = 0;
        }

    }

    /// <summary>
    /// 判断是否可以添加进阶材料
    /// </summary>
    /// <returns></returns>
    bool CheckCanAddMat()
    {
        // Sums the picks in every slot. Adding is allowed only while the sum is below
        // MAX_ADD_REFINE_ITEM, so a total of 3 against the cap of 3 returns false.
        int curR = 0;
        for (int i = 0; i < sldNumMat.Length; i++)
        {
            if (sldNumMat[i] > 0)
            {
                curR += sldNumMat[i];
            }
        }
        if (curR < MAX_ADD_REFINE_ITEM)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// 获取当前添加的数量
    /// </summary>
    /// <returns></returns>
    int GetCurAddMat()
    {
        // Same sum as CheckCanAddMat, but returned as a number for the "added / max" label.
        int curR = 0;
        for (int i = 0; i < sldNumMat.Length; i++)
        {
            if (sldNumMat[i] > 0)
            {
                curR += sldNumMat[i];
            }
        }
        return curR;
    }

    /// <summary>
    /// Clears one cell's selection and undoes its whole effect in a single step. The old count n is
    /// needed to reverse n times the item's experience or probability.
    /// </summary>
    void OnClickTipMatCellClearName(TipMaterialCell c)
    {
        int idx = cellsTipMat.IndexOf(c);
        int n = sldNumMat[idx];
        sldNumMat[idx] = 0;
        // This refreshes the gray preview bar from the updated counters before the mode-specific
        // labels are changed.
        UpdatePreAddExp(sldNumMat);
        User_item u = c.Data.originData as User_item;
        Base_item b = u.BaseItem;
        if (isBreakThrough)
        {
            ClearMat(b.id);
            UpdateAddR(GetCurAddMat(), true);
            if (b.propertyData != null)
            {
                // Subtracts n times the per-paper probability. For example, removing 2 papers of
                // 0.05 each lowers the chance by 0.1.
                UpdateUIBreakThroughProbability(-float.Parse(b.propertyData["prob"].ToString()) * n);
                c.SetSelectNumber(0);
            }

        }
        else
        {
            // Refine mode has no pick cap, so the "can add" label is hidden rather than updated.
            UpdateAddR(0, false);
            if (b.propertyData != null)
            {
                UpdateUIRefineExp(-(int)b.propertyData["exp"] * n);
                c.SetSelectNumber(0);
            }
        }
    }

    /// <summary>
    /// Opens the item info tip for the material slot at idx. In breakthrough mode the lucky paper
    /// list is used, otherwise the dust list. This lets an empty slot still show what belongs
    /// there.
    /// </summary>
    public void OnClickMatAdd(int idx)
    {
        if (isBreakThrough)
        {
            Base_item b = DataPort.item.ListBaseItem.Find(d => d.id == BaseIDSet.ITEM_LUCKY_PAPER[idx]);
            DataPort.tip.ViewData(b);
        }
        else
        {
            Base_item b = DataPort.item.ListBaseItem.Find(d => d.id == BaseIDSet.ITEM_EQUIP_REFINE_DUST[idx]);
            DataPort.tip.ViewData(b);
        }
    }

    /// <summary>
    /// Puts the panel into its "no equipment selected" state. oriPosition is reset to -1 so no
    /// stale slot position remains.
    /// </summary>
    public override void UpdateUINull()
    {
        base.UpdateUINull();
        oriPosition = -1;
        hasSelectEquip.gameObject.SetActive(false);
        hasNonSelectEquip.gameObject.SetActive(true);
    }
    /// <summary>
    /// Rebuilds the whole panel from data. It resets the picks and the preview, looks up this
    /// rank's and the next rank's refine rows, fills the property and bar widgets, and chooses
    /// refine or breakthrough mode.
    /// </summary>
    public override void UpdateUI()
    {
        WeakTip.NextStep("EquipUpgrade", false);
        base.UpdateUI();
        // Clearing the lucky paper counts and the gray bars here keeps leftovers from a previous
        // item or request from being shown.
        ClearMat();
        ClearAllGraySlider();
        hasSelectEquip.gameObject.SetActive(true);
        hasNonSelectEquip.gameObject.SetActive(false);
        oriPosition = data.position;
        txtsRank[0].text = Language.Get(12007) + " +" + data.rank.ToString();
        // bERefine must exist for the current type and rank, because its exp and prob are used
        // everywhere below. bERefineNext is null at the top rank.
        bERefine = DataPort.equip.ListBaseEquipRefine.Find(d => d.type == data.BaseEquip.type && d.rank == data.rank);
        bERefineNext = DataPort.equip.ListBaseEquipRefine.Find(d => d.type == data.BaseEquip.type && d.rank == (data.rank + 1));
        string[] percents = bERefine.coe.ToArray('|');

        // Top rank: both rank labels show the same value, every bar is full, and the material
        // cells are swapped for static placeholder images.
        if (bERefineNext == null)
        {
            txtBtnRefine.text = Language.Get(12008);
            txtsRank[1].text = Language.Get(12007) + " +" + data.rank.ToString();
            int index = 0;
            Dictionary<string, string> dic = Data.RefineProperty.ToDictionary(false);
            foreach (string key in dic.Keys)
            {
                txtsPropertyRefine[index].text = key + "：+" + dic[key];
                // Property k is written to label k on the current side and to label k + 2 on the
                // next-rank side, so both columns show the same values here.
                txtsPropertyRefine[index + 2].text = key + "：+" + dic[key];
                index++;
            }
            foreach (Slider slid in slidsRefine)
            {
                slid.value = 1;
            }
            index = 0;
            for (; index < cellsTipMat.Count; index++)
            {
                cellsTipMat[index].gameObject.SetActive(false);
                imgRefineMat[index].gameObject.SetActive(true);
                imgRefineMat[index].sprite = spRefineMat[index];
            }
            txtBreakthroughCoin.gameObject.SetActive(false);
            btnOneKey.gameObject.SetActive(true);
            txtBreakthroughProb.gameObject.SetActive(false);
            txtBreakthroughProbNum.gameObject.SetActive(false);
        }
        else
        {
            txtsRank[1].text = Language.Get(12007) + " +" + (data.rank + 1).ToString();
            // A copy at the next rank with zero energy gives the next-rank property values without
            // changing data.
            User_equip temData = data.Copy();
            temData.energy = 0;
            temData.rank += 1;
            int index = 0;
            Dictionary<string, string> dicOri = Data.RefineProperty.ToDictionary(false);
            Dictionary<string, string> dic = temData.RefineProperty.ToDictionary(false);

            // An item with no refine properties yet still gets labels, showing "+0%" on the
            // current side for every property the next rank brings.
            if (dicOri.Count == 0)
            {
                foreach (string key in dic.Keys)
                {
                    txtsPropertyRefine[index].text = key + "：+" + 0 + "%";
                    txtsPropertyRefine[index + 2].text = key + "：+" + dic[key];
                    index++;
                }
            }
            else
            {
                foreach (string key in dicOri.Keys)
                {
                    txtsPropertyRefine[index].text = key + "：+" + dicOri[key];
                    txtsPropertyRefine[index + 2].text = key + "：+" + dic[key];
                    index++;
                }
            }
            // Fraction of this rank's requirement already filled. Each bar segment i covers the
            // part between threshold i-1 (or 0) and threshold i, scaled by SPAN[i]. For example,
            // if the thresholds were 0.5 and 1 with spans of 0.5, a per of 0.6 gives segment 0 a
            // value of 1 and segment 1 a value of (0.6 - 0.5) / 0.5 = 0.2.
            float per = 1f * data.energy / bERefine.exp;
            index = 0;
            int num = GameConfig.EQUIP_REFINE_EXP_TOTAL.Length;
            for (; index < num; index++)
            {
                if (per < GameConfig.EQUIP_REFINE_EXP_TOTAL[index])
                {
                    slidsRefine[index].value = (per - (index == 0 ? 0 : GameConfig.EQUIP_REFINE_EXP_TOTAL[index - 1])) / GameConfig.EQUIP_REFINE_EXP_SPAN[index];
                    // Every segment after the partly filled one is emptied, so values from an
                    // earlier item don't remain.
                    for (int i = index + 1; i < num; i++)
                    {
                        slidsRefine[i].value = 0;
                    }
                    break;
                }
                else
                {
                    slidsRefine[index].value = 1;
                }
            }
            // The loop only runs to the end without a break when per has reached the last
            // threshold, so index == num means the bar is full and breakthrough mode applies.
            if (index == num)
            {
                // 精炼进度已满可突破
                UpdateUIBreakThroughReady(bERefine);
            }
            else
            {
                UpdateUIBreakThroughNotReady();
            }
        }
        // curRefineExp restarts at the stored energy. The picks have just been reset, so calling
        // UpdateUIRefineExp(0) only redraws the label.
        curRefineExp = data.energy;
        UpdateUIRefineExp(0);
    }
    /// <summary>
    /// 更新可添加
    /// </summary>
    /// <param name="curNum"></param>
    /// <param name="vis"></param>
    void UpdateAddR(int curNum, bool vis)
    {
        // The label is optional in the inspector, and a missing one turns this method into a
        // no-op.
        if (txt_canAdd == null)
        {
            return;
        }
        if (vis)
        {
            if (!txt_canAdd.gameObject.activeSelf)
            {
                txt_canAdd.gameObject.SetActive(true);
            }

            // Shows the current total of picks against MAX_ADD_REFINE_ITEM.
            txt_canAdd.text = Language.Get(269, new string[] { Func.Obj2StringNumber(curNum), Func.Obj2StringNumber(MAX_ADD_REFINE_ITEM) });
        }
        else
        {
            if (txt_canAdd.gameObject.activeSelf)
            {
                txt_canAdd.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// 更新预添加精炼度
    /// </summary>
    /// <param name="value"></param>
    void UpdatePreAddExp(int[] value)
    {
        // 预添加的精炼值
        int uPdst = 0;
        // Slot i is matched to the owned dust whose quality is i + 1, and that dust's "exp" is
        // multiplied by the slot's count. Slots with no matching owned dust add nothing.
        List<User_item> listUpdusts = DataPort.item.GetAllEquipRefineDust();
        for (int i = 0; i < value.Length; i++)
        {
            if (value[i] > 0)
            {
                User_item uPost = listUpdusts.Find(d => d.BaseItem.quality == i + 1);
                if (uPost != null)
                {
                    Base_item b = uPost.BaseItem;
                    JsonData jd = b.propertyData;
                    uPdst += (((int)jd["exp"]) * value[i]);
                }
            }
        }
        if (uPdst > 0)
        {
            // Predicted fraction after the picked dust is used, split into gray segment values the
            // same way as in UpdateUI.
            float per = 1f * (data.energy + uPdst) / bERefine.exp;
            int num = GameConfig.EQUIP_REFINE_EXP_TOTAL.Length;
            for (int i = 0; i < num; i++)
            {
                if (per < GameConfig.EQUIP_REFINE_EXP_TOTAL[i])
                {
                    float v = (per - (i == 0 ? 0 : GameConfig.EQUIP_REFINE_EXP_TOTAL[i - 1])) / GameConfig.EQUIP_REFINE_EXP_SPAN[i];
                    // When the real segment is already full, its gray value is set to 0 because
                    // the preview adds nothing visible there. Later segments still get their
                    // values.
                    if (slidsRefine[i].value >= 1)
                        v = 0;
                    slidsRefineGray[i].value = v;
                    for (int j = i + 1; j < num; j++)
                    {
                        slidsRefineGray[j].value = 0;
                    }
                    break;
                }
                else
                {
                    slidsRefineGray[i].value = 1;
                }
            }
        }
        else
        {
            // With no experience picked, the whole preview is removed.
            ClearAllGraySlider();
        }
    }
    void ClearAllGraySlider()
    {
        for (int i = 0; i < slidsRefineGray.Length; i++)
        {
            slidsRefineGray[i].value = 0;
        }
    }

    /// <summary>
    /// Switches the panel to refine mode. It hides the breakthrough widgets, restores the one-key
    /// button and fills each cell with the owned dust for its slot. Slots with no owned dust show a
    /// scaled placeholder image and an add marker instead.
    /// </summary>
    void UpdateUIBreakThroughNotReady()
    {
        UpdateAddR(0, false);
        btnOneKey.SetActive(true);
        txtBreakthroughProb.gameObject.SetActive(false);
        txtBreakthroughProbNum.gameObject.SetActive(false);
        txtBreakthroughCoin.gameObject.SetActive(false);
        txtBtnRefine.text = Language.Get(12008);
        // This has to be set before the loop, because click handlers read the mode as soon as the
        // cells appear.
        isBreakThrough = false;
        for (int i = 0; i < cellsTipMat.Count; i++)
        {
            User_item u = DataPort.item.GetUserBag(BaseIDSet.ITEM_EQUIP_REFINE_DUST[i]);
            if (u != null)
            {
                cellsTipMat[i].gameObject.SetActive(true);
                cellsTipMat[i].Data = new CommonCellData(u);
                cellsTipMat[i].SetSelectNumber(0);
                imgRefineMat[i].gameObject.SetActive(false);
                objAdd[i].SetActive(false);
            }
            else
            {
                cellsTipMat[i].gameObject.SetActive(false);
                imgRefineMat[i].gameObject.SetActive(true);
                imgRefineMat[i].sprite = spRefineMat[i];
                objAdd[i].SetActive(true);
                imgRefineMat[i].GetComponent<RectTransform>().localScale = Vector2.one * 0.85f;
            }
            // Counters are reset for every slot, including slots that only show a placeholder.
            sldNumMat[i] = 0;
        }
    }
    /// <summary>
    /// Switches the panel to breakthrough mode. The success chance starts at the row's prob, the
    /// coin cost is shown, the one-key button is hidden, and the cells hold lucky paper.
    /// </summary>
    void UpdateUIBreakThroughReady(Base_equip_refine bERefine)
    {
        UpdateAddR(0, true);
        txtBreakthroughProb.gameObject.SetActive(true);
        txtBreakthroughProbNum.gameObject.SetActive(true);
        breakThroughProb = bERefine.prob;
        // A span of 0 only redraws the label from the freshly set base chance.
        UpdateUIBreakThroughProbability(0);
        btnOneKey.SetActive(false);
        txtBtnRefine.text = Language.Get(12009);
        txtBreakthroughCoin.gameObject.SetActive(true);
        // The shown coin text is later parsed back by OnEquipRefineClick for the gold check.
        txtBreakthroughCoin.text = Func.Obj2StringNumber(bERefine.coin);
        isBreakThrough = true;
        for (int i = 0; i < cellsTipMat.Count; i++)
        {
            User_item u = DataPort.item.GetUserBag(BaseIDSet.ITEM_LUCKY_PAPER[i]);
            if (u != null)
            {
                cellsTipMat[i].gameObject.SetActive(true);
                cellsTipMat[i].Data = new CommonCellData(u);
                cellsTipMat[i].SetSelectNumber(0);
                imgRefineMat[i].gameObject.SetActive(false);
                objAdd[i].SetActive(false);
            }
            else
            {
                cellsTipMat[i].gameObject.SetActive(false);
                imgRefineMat[i].gameObject.SetActive(true);
                // Lucky paper placeholders use sprites from index 4 onward, while dust
                // placeholders use index i.
                imgRefineMat[i].sprite = spRefineMat[i + 4];
                objAdd[i].SetActive(true);
            }
            sldNumMat[i] = 0;
        }
    }
    /// <summary>
    /// Adds span to the running experience and redraws the label. The shown value is capped at the
    /// requirement, so 1200 against 1000 is shown as 1000 / 1000.
    /// </summary>
    void UpdateUIRefineExp(int span)
    {
        curRefineExp += span;
        txtRefineEnergy.text = Language.Get(12010) + ":" + Func.Obj2StringNumber(Mathf.Min(curRefineExp, bERefine.exp)) + "/" + Func.Obj2StringNumber(bERefine.exp);
    }
    /// <summary>
    /// 更新突破条件概率
    /// </summary>
    /// <param name="span"></param>
    void UpdateUIBreakThroughProbability(float span)
    {
        // breakThroughProb holds the base chance plus every added paper. Values of 1 or more are
        // shown as 100%; anything lower is formatted as a whole percentage, so 0.355 shows as
        // roughly 36%.
        breakThroughProb += span;
        txtBreakthroughProb.gameObject.SetActive(true);
        txtBreakthroughProbNum.gameObject.SetActive(true);
        txtBreakthroughProb.text = Language.Get(12009) + Language.Get(12011) + ":";
        txtBreakthroughProbNum.text = breakThroughProb >= 1 ? "100%" : breakThroughProb.ToString("p0");
    }

    /// <summary>
    /// 一键精炼 
    /// </summary>
    public void OnOneKeyClick()
    {
        // At the top rank there is no next rank to fill toward, so the request is refused.
        if (bERefineNext == null)
        {
            DataPort.tip.ViewSys(Language.Get(12012), false);
            return;
        }
        JsonData js = new JsonData();
        js.SetJsonType(JsonType.Object);
        js["eid"] = data.id;
        //精华各个品质的数量,对应的index
        int[] alldustNumNow = new int[BaseIDSet.ITEM_EQUIP_REFINE_DUST.Length];
        for (int i = 0; i < alldustNumNow.Length; i++)
        {
            alldustNumNow[i] = 0;
        }
        //当前装备需要的经验
        int curEquipNeedExp = bERefine.exp - data.energy;
        //当前拥有的精华
        List<User_item> curHaveDust = DataPort.item.GetAllEquipRefineDust();

        //当前拥有精华的拷贝,排序用
        List<User_item> curHaveDustCopy = new List<User_item>();
        foreach (User_item i in curHaveDust)
        {
            curHaveDustCopy.Add(i.Copy());
        }

        //把使用数量小于使用该精华后缺少经验/精华的经验值的精华排除,减少发给服务器的信息,且减轻服务器判定压力
        curHaveDustCopy.Sort((x, y) => { return y.iid.CompareTo(x.iid); });
        for (int i = 0; i < curHaveDustCopy.Count; i++)
        {
            User_item dust = curHaveDustCopy[i];
            int index = BaseIDSet.IndexOfID(BaseIDSet.ITEM_EQUIP_REFINE_DUST, dust.iid);
            if (dust.BaseItem.propertyData != null && dust.BaseItem.propertyData.Keys.Contains("exp"))
            {
                int everyDustExp = (int)dust.BaseItem.propertyData["exp"];
                // Integer division rounds down, so this pass never overshoots the need.
                int thisTotalNeedExp = curEquipNeedExp / everyDustExp;
                if (thisTotalNeedExp > dust.num)
                {
                    thisTotalNeedExp = dust.num;
                    curHaveDustCopy.RemoveAt(i);
                    i--;
                }
                curEquipNeedExp -= thisTotalNeedExp * everyDustExp;
                dust.num -= thisTotalNeedExp;
                if (thisTotalNeedExp > 0)
                {
                    alldustNumNow[index] += thisTotalNeedExp;
                }
            }
        }

        // 按精华ID升序添加材料
        curHaveDustCopy.Sort((x, y) => { return x.iid.CompareTo(y.iid); });
        for (int i = 0; i < curHaveDustCopy.Count && curEquipNeedExp > 0; i++)
        {
            User_item dust = curHaveDustCopy[i];
            int index = BaseIDSet.IndexOfID(BaseIDSet.ITEM_EQUIP_REFINE_DUST, dust.iid);
            if (dust.BaseItem.propertyData != null && dust.BaseItem.propertyData.Keys.Contains("exp"))
            {
                int everyDustExp = (int)dust.BaseItem.propertyData["exp"];
                while (curEquipNeedExp > 0 && dust.num > 0)
                {
                    curEquipNeedExp -= everyDustExp;
                    dust.num--;
                    alldustNumNow[index]++;
                }
            }
        }

        // Builds the "i_<id>:<count>" list joined by commas. Substring(1) removes the leading
        // comma, and an empty result means nothing is sent.
        string iids = string.Empty;
        for (int i = 0; i < alldustNumNow.Length; i++)
        {
            if (alldustNumNow[i] > 0)
            {
                iids += ",i_" + BaseIDSet.ITEM_EQUIP_REFINE_DUST[i] + ":" + alldustNumNow[i];
            }
        }

        iids = iids.Length > 0 ? iids.Substring(1) : string.Empty;
        if (iids.Length > 0)
        {
            js["iids"] = iids;

            // The fraction before the request is saved so the animation can start from where the
            // bar was.
            float rankPerOri = 1f * data.energy / bERefine.exp;
            SocketController.api("Equip.GrownUpEquip", js, (JsonData j) =>
            {
                // Input stays blocked until RoutineRefineProgress ends and calls ViewUnblock.
                DataPort.tip.ViewBlock();
                UpdateUIBreakThroughNotReady();
                UpdateRedMessage();
                StartCoroutine(RoutineRefineProgress(rankPerOri));
            }, true);
        }
    }
    /// <summary>
    /// 精炼|突破
    /// </summary>
    public void OnEquipRefineClick()
    {
        // Checks the preconditions for each mode. Breakthrough needs at least the coin amount
        // shown, and refine needs some dust picked; in refine mode curRefineExp only differs from
        // energy when dust has been picked.
        if (bERefineNext == null)
        {
            DataPort.tip.ViewSys(Language.Get(12012), false);
            return;
        }
        if (isBreakThrough)
        {
            if (DataPort.user.data.gold < Func.str2NumberInt(txtBreakthroughCoin.text))
            {
                DataPort.tip.ViewSys(Language.Get(12013), false);
                return;
            }
        }
        else
        {
            if (curRefineExp == data.energy)
            {
                DataPort.tip.ViewSys(Language.Get(12014), false);
                return;
            }
        }
        JsonData js = new JsonData();
        js.SetJsonType(JsonType.Object);
        js["eid"] = data.id;
        string protocol = string.Empty;
        string iids = string.Empty;
        // The mode decides both the protocol and which id list the slot counts map to. The counts
        // come directly from sldNumMat.
        if (isBreakThrough)
        {
            protocol = "Equip.BreakThroughEquip";
            for (int i = 0; i < sldNumMat.Length; i++)
            {
                if (sldNumMat[i] > 0)
                    iids += ",i_" + BaseIDSet.ITEM_LUCKY_PAPER[i] + ":" + sldNumMat[i];
            }
        }
        else
        {
            protocol = "Equip.GrownUpEquip";
            for (int i = 0; i < sldNumMat.Length; i++)
            {
                if (sldNumMat[i] > 0)
                {
                    iids += ",i_" + BaseIDSet.ITEM_EQUIP_REFINE_DUST[i] + ":" + sldNumMat[i];
                }
            }
        }
        iids = iids.Length > 0 ? iids.Substring(1) : string.Empty;
        js["iids"] = iids;

        //当前装备精炼的百分比
        float rankPerOri = 1f * data.energy / bERefine.exp;
        int rankOri = data.rank;
        bool isBreakThroughOri = isBreakThrough;
        User_equip uEquipOri = data.Copy();
        // Closed here and reopened only when the success view hides, through
        // UIViewRefineSucceedAction.
        DataPort.titleRecevie.Close();

        //当前装备拥有的精炼加成
        List<User_equip> allEquipUser = new List<User_equip>();
        //当前角色是否开启了套装大师
        bool isMaster = false;
        List<User_equip> curAllEquip = DataPort.equip.GetUserEquipList(Data.position);
        //当前装备精通的等级
        int oldStrengthenLv = 0;
        int roleLv = DataPort.user.GetUser().lv;
        //当前角色身上穿的装备是否满足装备大师 
        if (curAllEquip.Count == 6 && DataPort.equipMaster.IsLvOpen(roleLv))
        {
            isMaster = true;
            //当前装备精通数量最低的精通度//保底的精通度
            oldStrengthenLv = DataPort.equipMaster.GetLowRefineEquipRank(curAllEquip, roleLv) / DataPort.gameConfig.GetIntValue(GameConfigName.EQUIP_MASTER_DATA, (int)EquipMaster.refineRange);
            if (oldStrengthenLv == -1)
            {
                isMaster = false;
            }
            foreach (User_equip e in curAllEquip)
            {
                allEquipUser.Add(e.Copy());
            }
        }
        SocketController.api(protocol, js, (JsonData j) =>
        {
            if (isBreakThroughOri)
            {
                // A breakthrough that leaves the rank unchanged is treated as a failure.
                if (rankOri == data.rank)
                {
                    //突破失败
                    M.Common.SoundManager.I.PlayKeySound2D(audioClips[0]);
                    UIViewSwitcher.LoadToState(UIController.instance.canvasFront.transform, "EquipUpRefineFailed", ViewState.Show);
                    EquipsRefineController.Instance.UpdateCurrentPosition();
                }
                else
                {
                    // 突破成功
                    M.Common.SoundManager.I.PlayKeySound2D(audioClips[1]);
                    // On success, every bar segment gets the burst effect, each one returned to
                    // the pool after 3 seconds.
                    for (int i = 0; i < slidsRefine.Length; i++)
                    {
                        ObjectPoolManager.Spawn(preEff[2], slidsRefine[i].transform, 3.0f);
                    }
                    Dictionary<string, object> dic = new Dictionary<string, object>();
                    if (isMaster)
                    {
                        //当前装备精通数量最低的精通度
                        List<User_equip> curAllEquipAfter = DataPort.equip.GetUserEquipList(Data.position);
                        int newStrengthenLV = DataPort.equipMaster.GetLowRefineEquipRank(curAllEquipAfter, roleLv) / DataPort.gameConfig.GetIntValue(GameConfigName.EQUIP_MASTER_DATA, (int)EquipMaster.refineRange);
                        // Master fields are added only when the master level actually rose, so the
                        // success view shows the master part only in that case.
                        if (newStrengthenLV - oldStrengthenLv > 0)
                        {
                            dic["master_type"] = (int)EquipMasterType.refine;
                            dic["career"] = Data.BaseEquip.career;
                            dic["equipMaster_oldLv"] = oldStrengthenLv;
                            dic["equipMaster_newLv"] = newStrengthenLV;
                        }
                    }
                    dic["user_equip_pre"] = uEquipOri;
                    dic["user_equip"] = data;
                    UIViewSwitcher.LoadToState(UIController.instance.canvasFront.transform, "EquipUpRefineSucceed", ViewState.Show, dic, false, false, false, UIViewRefineSucceedAction);
                }
                EquipsRefineController.Instance.UpdateCurrentPosition();
            }
            else
            {
                // Refine: input is blocked and the panel is reset to refine mode first. The
                // animation then runs from the saved old fraction, so the bar grows instead of
                // jumping.
                DataPort.tip.ViewBlock();
                UpdateUIBreakThroughNotReady();
                // 播放进度条进度增加
                // 因为回调先更新UI 导致进度条跳跃 所以放在更新UI后播
                StartCoroutine(RoutineRefineProgress(rankPerOri));
            }
            // Notification entries are refreshed after both kinds of result.
            UpdateRedMessage();

        }, true);
    }
    /// <summary>
    /// Refreshes the notification state for each equip tab and then for the parent equip and role
    /// entries.
    /// </summary>
    void UpdateRedMessage()
    {
        DataPort.redMessage.UpdateMessageByName("role/equip/strengthen");
        DataPort.redMessage.UpdateMessageByName("role/equip/stone");
        DataPort.redMessage.UpdateMessageByName("role/equip/refine");
        DataPort.redMessage.UpdateMessageByName("role/equip");
        DataPort.redMessage.UpdateMessageByName("role");
    }
    /// <summary>
    /// 突破升级成功弹出框初始化之前
    /// </summary>
    /// <param name="o"></param>
    void UIViewRefineSucceedAction(GameObject o)
    {
        // Runs before the success view opens. It hooks the view's hide transition so the title
        // popup closed by OnEquipRefineClick reopens and moves on once the player closes the view.
        UIView view = o.GetComponent<UIView>();
        view.stateTransform[(int)ViewState.Hide].callAfterEnterState.AddListener(() =>
        {
            DataPort.titleRecevie.Open();
            DataPort.titleRecevie.NextStep();
        });
    }
    /// <summary>
    /// 装备精炼进度条增加
    /// </summary>
    /// <param name="rankPerOri"></param>
    /// <returns></returns>
    IEnumerator RoutineRefineProgress(float rankPerOri)
    {
        // Animates the bar from the old fraction to the new one. idxMin is the segment holding the
        // old value and idxMax the segment holding the new one; both default to the last segment
        // when the fraction has reached the final threshold.
        float rankPer = 1f * data.energy / bERefine.exp;
        // targetV stays at 1 when the new fraction fills the whole bar, because the search loop
        // then never finds a segment.
        float targetV = 1;
        int num = GameConfig.EQUIP_REFINE_EXP_TOTAL.Length;
        int idxMin = num - 1, idxMax = num - 1;
        for (int i = 0; i < num; i++)
        {
            if (rankPerOri < GameConfig.EQUIP_REFINE_EXP_TOTAL[i])
            {
                idxMin = i;
                break;
            }
        }
        for (int i = 0; i < num; i++)
        {
            if (rankPer < GameConfig.EQUIP_REFINE_EXP_TOTAL[i])
            {
                targetV = (rankPer - (i == 0 ? 0 : GameConfig.EQUIP_REFINE_EXP_TOTAL[i - 1])) / GameConfig.EQUIP_REFINE_EXP_SPAN[i];
                idxMax = i;
                break;
            }
        }
        // Every segment from idxMin up to but not including idxMax fills to 1 in steps of 0.02 per
        // frame, about 50 frames from empty. Each one then plays the completion sound, effect and
        // flying number. For example, going from segment 1 to segment 3 completes segments 1 and
        // 2, then fills segment 3 to targetV.
        for (int i = idxMin; i < idxMax; i++)
        {
            float v = i == idxMax - 1 ? targetV : 1;
            M.Common.SoundManager.I.PlayKeySound2D(audioClips[2]);
            while (slidsRefine[i].value < 1)
            {
                slidsRefine[i].value += 0.02f;
                yield return null;
            }
            // After each completed segment, the current-side property labels are updated to the
            // values at that step.
            UpdateCurLeftText(i);
            M.Common.SoundManager.I.PlayKeySound2D(audioClips[3]);
            MasterAudio.PlaySound("EquipAddDustSucceed");
            ObjectPoolManager.Spawn(preEff[1], slidsRefine[i].transform, 3.0f);
            SetFlyObj(slidsRefine[i].transform, GetCurEquipPosition(data.BaseEquip.type));
        }
        // The rising sound plays only when the last segment actually has to move.
        if (slidsRefine[idxMax].value < targetV)
        {
            M.Common.SoundManager.I.PlayKeySound2D(audioClips[2]);
        }
        while (slidsRefine[idxMax].value < targetV)
        {
            slidsRefine[idxMax].value += 0.02f;
            yield return null;
        }
        // A full last segment gets the same completion feedback as the earlier ones.
        if (targetV >= 1)
        {
            M.Common.SoundManager.I.PlayKeySound2D(audioClips[3]);
            MasterAudio.PlaySound("EquipAddDustSucceed");
            ObjectPoolManager.Spawn(preEff[1], slidsRefine[idxMax].transform, 3.0f);
            SetFlyObj(slidsRefine[idxMax].transform, GetCurEquipPosition(data.BaseEquip.type));
        }
        // UpdateUI runs only after the animation, so it then replaces the animated values with the
        // real state and picks the mode. The input block is lifted afterwards.
        UpdateUI();
        DataPort.tip.ViewUnblock();
        if (EquipsRefineController.Instance != null)
        {
            EquipsRefineController.Instance.UpdateCurrentPosition();
        }
    }

    /// <summary>
    /// Writes to the current-side labels the property values the item would have with energy set to
    /// j quarters of this rank's requirement. For example, j = 1 with a requirement of 1000 gives
    /// energy 250. A copy is used so data keeps its real energy.
    /// </summary>
    void UpdateCurLeftText(int j)
    {
        User_equip temData = Data.Copy();

        float a = j * 0.25f;
        Base_equip_refine bERefine = DataPort.equip.ListBaseEquipRefine.Find(d => d.rank == temData.rank && d.type == temData.BaseEquip.type);
        if (bERefine != null)
        {
            temData.energy = (int)(bERefine.exp * a);

            int index = 0;
            Dictionary<string, string> dic = temData.RefineProperty.ToDictionary(false);
            if (dic.Count > 0)
            {
                foreach (string key in dic.Keys)
                {
                    txtsPropertyRefine[index].text = key + "：+" + dic[key];
                    index++;
                }
            }
        }

    }

    /// <summary>
    /// 创建飞行object
    /// </summary>
    /// <param name="trans"></param>
    void SetFlyObj(Transform trans, Vector3 target)
    {
        // flyTarget is moved to the destination first, because the end effect below is parented to
        // it.
        flyTarget.position = target;
        HeroFlyObject a = GameObject.Instantiate(flyNumPre).GetComponent<HeroFlyObject>();
        a.transform.SetParent(trans, false);
        // When the flight ends, the flying object is destroyed and the obj_fx[1] effect is spawned
        // at the target. That effect is removed after a delay of 2.
        a.OnMoveEnd = (d, v) =>
        {
            GameObject.Destroy(d.gameObject);
            GameObject texFx = GameObject.Instantiate(obj_fx[1]);
            texFx.transform.SetParent(flyTarget, false);
            texFx.transform.localPosition = Vector3.zero;
            texFx.AddComponent<ObjectDestroyInPool>().delayTime = 2;
        };
        // Flies obj_fx[0] to flyTarget in 1 second.
        a.FlyTo(obj_fx[0], flyTarget, 1f, target);
    }
    /// <summary>
    /// 获取装备对应的位置信息
    /// </summary>
    /// <param name="type"></param>
    /// <returns></returns>
    Vector3 GetCurEquipPosition(int type)
    {
        // Looks up the screen position stored for this equipment type. Without an entry, the
        // current flyTarget position is returned.
        if (listEquipList != null && listEquipList.ContainsKey(type))
        {
            return listEquipList[type];
        }
        else
        {
            return flyTarget.transform.position;
        }

    }

    public override void OnDestroy()
    {
        base.OnDestroy();
        Teach.StepNext(-1, -1);
    }
}
