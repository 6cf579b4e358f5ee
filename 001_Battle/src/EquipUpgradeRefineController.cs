/*
 * Drives an equipment refine panel with two modes. In the first, dust items add refine energy
 * until the current rank's exp requirement is met. In the second, a breakthrough spends gold and
 * optional lucky-paper items for a chance at the next rank. UpdateUI reads the selected equip and
 * looks up the refine rows for its current and next rank, fills a chain of segmented sliders from
 * energy/exp, and picks dust mode or breakthrough mode, which sets isBreakThrough. Cell clicks
 * edit sldNumMat, preview gray sliders and update running exp or probability text. The two request
 * methods send the selection to the server, and their callbacks either show result views or run
 * RoutineRefineProgress, which ends by calling UpdateUI again. sldNumMat, curRefineExp,
 * breakThroughProb, cost and bERefine are shared state that UpdateUI and the mode setters reset,
 * so the click handlers rely on UpdateUI having run first.
 */
using System.Collections;
using LitJson;
using M.Common;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System;
using System.Collections.Generic;

public class EquipUpgradeRefineController : EquipRefineBaseController
{
    [SerializeField]
    Text[] txtsRank;

    [SerializeField]
    Text[] txtsPropertyRefine;
    [SerializeField]
    Slider[] slidsRefine;
    [SerializeField]
    Slider[] slidsRefineGray;
    [SerializeField]
    GameObject[] preEff;

    //突破
    [SerializeField]
    LanguageLabel txtBtnRefine;
    [SerializeField]
    Text txtBreakthroughProb;
    [SerializeField]
    Text txtBreakthroughProbNum;
    [SerializeField]
    Text txtBreakthroughCoin;

    [SerializeField]
    GameObject btnOneKey;
    [SerializeField]
    List<TipMaterialCell> cellsTipMat;

    [SerializeField]
    List<GameObject> objAdd;

    [SerializeField]
    Text txtRefineEnergy;
    [SerializeField]
    Sprite[] spRefineMat;
    [SerializeField]
    Image[] imgRefineMat;

    [SerializeField]
    Transform flyTarget;
    [SerializeField]
    GameObject flyNumPre;
    [SerializeField]
    Text[] txtBottleNum;

    [SerializeField]
    AudioClip[] audioClips;

    [SerializeField]
    GameObject hasSelectEquip;
    [SerializeField]
    GameObject hasNonSelectEquip;

    /// <summary>
    /// True while the equip's energy has filled every slider segment; switches the cells, button
    /// text and request between breakthrough and dust refining.
    /// </summary>
    bool isBreakThrough;
    /// <summary>
    /// Running breakthrough chance: the refine row's base prob plus the prob of each selected lucky
    /// paper. It is shown capped at 100%.
    /// </summary>
    float breakThroughProb;
    /// <summary>
    /// Refine rows for the equip's quality at the current rank and at rank + 1; a null next row
    /// means the equip is at its highest rank.
    /// </summary>
    Base_equip_refine bERefine;
    Base_equip_refine bERefineNext;
    /// <summary>
    /// Selected count per material cell; index i matches cellsTipMat[i] and slot i of
    /// ITEM_EQUIP_REFINE_DUST or ITEM_LUCKY_PAPER, depending on mode.
    /// </summary>
    int[] sldNumMat;

    /// <summary>
    /// data.energy plus the exp of the currently selected dust; compared against bERefine.exp to
    /// stop adding more.
    /// </summary>
    int curRefineExp;
    /// <summary>
    /// Gold needed for the breakthrough, copied from the refine row's coin in
    /// UpdateUIBreakThroughReady and checked against the user's gold before sending.
    /// </summary>
    int cost;

    /// <summary>
    /// Position of the shown equip, or -1 when no equip is selected.
    /// </summary>
    int oriPosition = -1;
    /// <summary>
    /// Registers the add and clear callbacks on each material cell and sizes sldNumMat to the cell
    /// count, so both must stay the same length as the cell list.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();
        cost = 0;
        sldNumMat = new int[cellsTipMat.Count];
        for (int i = 0; i < cellsTipMat.Count; i++)
        {
            cellsTipMat[i].onAddNum = this.OnClickTipMatCellAddNum;
            cellsTipMat[i].onClearNum = this.OnClickTipMatCellClearName;
            sldNumMat[i] = 0;
        }
    }

    /// <summary>
    /// Advances the WeakTip step named in the call; no panel state changes.
    /// </summary>
    public void onClickEquipUp()
    {
        WeakTip.NextStep("TEquipUp", false);
    }
	public void onClickEquipStrong()
	{
		WeakTip.NextStep ("XXOOa", false);
	}

    /// <summary>
    /// In breakthrough mode, adding is refused once any cell has a count, so only one lucky paper
    /// can be selected in total. In dust mode, adding is refused once curRefineExp reaches the
    /// row's exp or the count would exceed the owned amount. Example: exp 100, curRefineExp 90,
    /// dust worth 20: the add is allowed, curRefineExp becomes 110, and the next add is refused.
    /// </summary>
    void OnClickTipMatCellAddNum(TipMaterialCell c)
    {
        int idx = cellsTipMat.IndexOf(c);
        User_item uitem = c.Data.originData as User_item;
        Base_item bitem = uitem.BaseItem;
        if (isBreakThrough)
        {
            bool hasRefine = false;
            for (int i = 0; i < sldNumMat.Length; i++)
            {
                if (sldNumMat[i] > 0)
                {
                    hasRefine = true;
                    break;
                }
            }
            if (hasRefine)
            {
                DataPort.tip.ViewSys(Language.Get(12003));
                return;
            }
            sldNumMat[idx]++;
            UpdatePreAddExp(sldNumMat);
            if (bitem.propertyData != null)
            {
                UpdateUIBreakThroughProbability(Func.str2NumberFloat(bitem.propertyData["prob"].ToString()));
                c.SetSelectNumber(sldNumMat[idx]);
            }
        }
        else
        {
            if (curRefineExp >= bERefine.exp)
            {
                DataPort.tip.ViewSys(Language.Get(12004));
                return;
            }
            int newNum = sldNumMat[idx] + 1;
            if (newNum > uitem.num)
            {
                DataPort.tip.ViewSys(Language.Get(12005));
                return;
            }
            sldNumMat[idx]++;
            UpdatePreAddExp(sldNumMat);
            if (bitem.propertyData != null)
            {
                UpdateUIRefineExp((int)bitem.propertyData["exp"]);
                c.SetSelectNumber(sldNumMat[idx]);
            }
        }
    }
    /// <summary>
    /// Zeroes one cell and subtracts count × per-item value from the running total. Example: 3 dust
    /// worth 10 exp each gives UpdateUIRefineExp(-30).
    /// </summary>
    void OnClickTipMatCellClearName(TipMaterialCell c)
    {
        int idx = cellsTipMat.IndexOf(c);
        int num = sldNumMat[idx];
        sldNumMat[idx] = 0;
        UpdatePreAddExp(sldNumMat);
        Base_item b = (c.Data.originData as User_item).BaseItem;
        if (isBreakThrough)
        {
            if (b.propertyData != null)
            {
                // The prob taken off is the per-item prob times the count that was selected before
                // the reset.
                UpdateUIBreakThroughProbability(-float.Parse(b.propertyData["prob"].ToString()) * (float)num);
                c.SetSelectNumber(0);
            }
        }
        else
        {
            if (b.propertyData != null)
            {
                UpdateUIRefineExp(-(int)b.propertyData["exp"] * num);
                c.SetSelectNumber(0);
            }
        }
    }

    /// <summary>
    /// Shows the item tip for slot idx, taken from the lucky-paper id list in breakthrough mode and
    /// from the dust id list otherwise.
    /// </summary>
    public void OnClickMatAdd(int idx)
    {
        if (isBreakThrough)
        {
            Base_item b = DataPort.item.ListBaseItem.Find(d => d.id == BaseIDSet.ITEM_LUCKY_PAPER[idx]);
            DataPort.tip.ViewData(b, null);
        }
        else
        {
            Base_item b = DataPort.item.ListBaseItem.Find(d => d.id == BaseIDSet.ITEM_EQUIP_REFINE_DUST[idx]);
            DataPort.tip.ViewData(b, null);
        }
    }
    public override void UpdateUINull()
    {
        base.UpdateUINull();
        oriPosition = -1;
        hasSelectEquip.gameObject.SetActive(false);
        hasNonSelectEquip.gameObject.SetActive(true);
    }
    
    /// <summary>
    /// Rebuilds the panel for the selected equip. It resets slider previews, rank and property
    /// text, the mode and the running totals.
    /// </summary>
    public override void UpdateUI()
    {
        WeakTip.NextStep("EquipUpgrade", false);
        base.UpdateUI();
        ClearAllGraySlider();
        hasSelectEquip.gameObject.SetActive(true);
        hasNonSelectEquip.gameObject.SetActive(false);
        oriPosition = data.position;
        Property p = data.BaseProperty;
        Dictionary<string, string> dpro = p.ToDictionary(false);

        txtsRank[0].text = Language.Get(12007) + " +" + data.rank;
        bERefine = DataPort.equip.ListBaseEquipRefine.Find(d => d.quality == data.BaseEquip.quality && d.rank == data.rank);
        bERefineNext = DataPort.equip.ListBaseEquipRefine.Find(d => d.quality == data.BaseEquip.quality && d.rank == data.rank + 1);
        // The row's coe field is split on '|'; entries from index 1 on are shown on the bottle
        // labels below the sliders.
        string[] eprobs = bERefine.coe.ToArray('|');
        // No next-rank row: the equip is at its highest rank, so both rank labels and both
        // property columns show the current values, every slider is full and only placeholder
        // images are shown.
        if (bERefineNext == null)
        {
            txtBtnRefine.text = Language.Get(12008);
            txtsRank[1].text = Language.Get(12007) + " +" + data.rank;

            int i = 0;
            foreach (string s in dpro.Keys)
            {
                // Label i holds the current-rank value and label i + 2 holds the next-rank value
                // for the same property key.
                txtsPropertyRefine[i].text = s + "：+" + (data.RankCoefficient * 100).ToString("f1") + "%";
                txtsPropertyRefine[i + 2].text = s + "：+" + (data.RankCoefficient * 100).ToString("f1") + "%";
                i++;
            }
            foreach (Slider sld in slidsRefine)
            {
                sld.value = 1;
            }

            for (i = 0; i < cellsTipMat.Count; i++)
            {
                cellsTipMat[i].gameObject.SetActive(false);
                imgRefineMat[i].gameObject.SetActive(true);
                imgRefineMat[i].sprite = spRefineMat[i];
            }
            foreach (Text t in txtBottleNum)
            {
                t.gameObject.SetActive(false);
            }
            txtBreakthroughCoin.gameObject.SetActive(false);
            btnOneKey.gameObject.SetActive(true);
            txtBreakthroughProb.gameObject.SetActive(false);
            txtBreakthroughProbNum.gameObject.SetActive(false);
        }
        else
        {
            txtsRank[1].text = Language.Get(12007) + " +" + (data.rank + 1);
            // A copy with rank + 1 and zero energy supplies the next rank's coefficient without
            // touching data.
            User_equip copyEquip = data.Copy();
            copyEquip.energy = 0;
            copyEquip.rank += 1;
            float nextCo = copyEquip.RankCoefficient;
            int i = 0;
            foreach (string s in dpro.Keys)
            {
                txtsPropertyRefine[i].text = s + "：+" + (data.RankCoefficient * 100).ToString("f1") + "%";
                txtsPropertyRefine[i + 2].text = s + "：+" + (nextCo * 100).ToString("f1") + "%";
                i++;
            }

            // Fraction of the rank's exp already held. EQUIP_REFINE_EXP_TOTAL holds cumulative
            // segment ends and EQUIP_REFINE_EXP_SPAN holds segment widths. Example: if the ends
            // were 0.25, 0.5, 0.75 and 1 with each width 0.25, a fraction of 0.6 fills sliders 0
            // and 1, sets slider 2 to (0.6 − 0.5)/0.25 = 0.4 and sets slider 3 to 0.
            float per = 1f * data.energy / bERefine.exp;
            i = 0;
            int sldNum = GameConfig.EQUIP_REFINE_EXP_TOTAL.Length;
            for (; i < sldNum; i++)
            {
                if (per < GameConfig.EQUIP_REFINE_EXP_TOTAL[i])
                {
                    slidsRefine[i].value = (per - (i == 0 ? 0 : GameConfig.EQUIP_REFINE_EXP_TOTAL[i - 1])) / GameConfig.EQUIP_REFINE_EXP_SPAN[i];
                    for (int j = i + 1; j < sldNum; j++)
                    {
                        slidsRefine[j].value = 0;
                    }
                    break;
                }
                else
                {
                    slidsRefine[i].value = 1;
                }
            }
            // The loop runs to the end only when the fraction reaches the last segment end, which
            // means every slider is full and the equip is ready for breakthrough.
            if (i == sldNum)
            {
                UpdateUIBreakThroughReady(bERefine);
            }
            else
            {
                UpdateUIBreakThroughNotReady();
            }
            
            // Each coe entry is shown as a percentage with one decimal, so 0.05 becomes "+5.0".
            for (i = 1; i < eprobs.Length; i++)
            {
                txtBottleNum[i - 1].gameObject.SetActive(true);
                if (i == 1)
                {
                    double b = double.Parse(eprobs[i]);
                    txtBottleNum[i - 1].text = "+" + (b * 100).ToString("f1");
                }
                else
                {
                    double eB = double.Parse(eprobs[i]);
                    txtBottleNum[i - 1].text = "+" + (eB * 100).ToString("f1");
                }

            }
        }
        
        // Restarts the running exp from the equip's stored energy; the call with 0 only redraws
        // the energy text.
        curRefineExp = data.energy;
        UpdateUIRefineExp(0);
    }
    /// <summary>
    /// Sums the exp of the selected counts and draws it on the gray sliders as a preview layer over
    /// the real fill. Slot i is matched to owned dust of quality i + 1.
    /// </summary>
    void UpdatePreAddExp(int[] value)
    {
        int totalAdd = 0;
        List<User_item> userList = DataPort.item.GetAllEquipRefineDust();
        for (int i = 0; i < value.Length; i++)
        {
            if (value[i] > 0)
            {
                User_item u = userList.Find(d => d.BaseItem.quality == (i + 1));
                if (u != null)
                {
                    Base_item b = u.BaseItem;
                    JsonData p = b.propertyData;
                    totalAdd += (int)(p["exp"]) * value[i];
                }
            }
        }
        //预显示经验槽  
        if (totalAdd > 0)
        {
            // The same segment mapping as UpdateUI, applied to energy plus the previewed exp.
            float per = 1f * (data.energy + totalAdd) / bERefine.exp;
            int sldNum = GameConfig.EQUIP_REFINE_EXP_TOTAL.Length;
            for (int i = 0; i < sldNum; i++)
            {
                if (per < GameConfig.EQUIP_REFINE_EXP_TOTAL[i])
                {
                    float finalV = (per - (i == 0 ? 0 : GameConfig.EQUIP_REFINE_EXP_TOTAL[i - 1])) / GameConfig.EQUIP_REFINE_EXP_SPAN[i];
                    // If the real slider for the partial segment is already full, the gray value
                    // there is set to 0.
                    if (slidsRefine[i].value >= 1)
                    {
                        finalV = 0;
                    }
                    slidsRefineGray[i].value = finalV;
                    for (int j = i + 1; j < sldNum; j++)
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
            ClearAllGraySlider();
        }
    }

    /// <summary>
    /// Hides the whole preview layer by setting every gray slider to 0.
    /// </summary>
    void ClearAllGraySlider()
    {
        for (int i = 0; i < slidsRefineGray.Length; i++)
        {
            slidsRefineGray[i].value = 0;
        }
    }

    /// <summary>
    /// Dust mode: each slot shows a cell for the dust the user owns. A slot with no owned dust
    /// shows the placeholder sprite at 0.85 scale and its add button instead. All selected counts
    /// reset to 0.
    /// </summary>
    void UpdateUIBreakThroughNotReady()
    {
        btnOneKey.SetActive(true);
        txtBreakthroughProb.gameObject.SetActive(false);
        txtBreakthroughProbNum.gameObject.SetActive(false);
        txtBreakthroughCoin.gameObject.SetActive(false);
        txtBtnRefine.text = Language.Get(12008);
        isBreakThrough = false;
        for (int i = 0; i < cellsTipMat.Count; i++)
        {
            User_item uitem = DataPort.item.GetUserBag(BaseIDSet.ITEM_EQUIP_REFINE_DUST[i]);
            if (uitem != null)
            {
                cellsTipMat[i].gameObject.SetActive(true);
                cellsTipMat[i].Data = new CommonCellData(uitem, 0);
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
            sldNumMat[i] = 0;
        }
    }

    /// <summary>
    /// Breakthrough mode: the chance starts at the row's base prob and the cost at its coin. Slots
    /// show owned lucky papers; empty slots use the placeholder sprites, which start at index 4 of
    /// spRefineMat, after the four dust sprites.
    /// </summary>
    void UpdateUIBreakThroughReady(Base_equip_refine bERefine)
    {
        txtBreakthroughProb.gameObject.SetActive(true);
        txtBreakthroughProbNum.gameObject.SetActive(true);
        breakThroughProb = bERefine.prob;
        UpdateUIBreakThroughProbability(0);
        btnOneKey.SetActive(false);
        txtBtnRefine.text = Language.Get(12009);
        txtBreakthroughCoin.gameObject.SetActive(true);
        cost = bERefine.coin;
        txtBreakthroughCoin.text = Func.Obj2StringNumber(bERefine.coin);
        isBreakThrough = true;
        for (int i = 0; i < cellsTipMat.Count; i++)
        {
            User_item uitem = DataPort.item.GetUserBag(BaseIDSet.ITEM_LUCKY_PAPER[i]);
            if (uitem != null)
            {
                cellsTipMat[i].gameObject.SetActive(true);
                cellsTipMat[i].Data = new CommonCellData(uitem, 0);
                cellsTipMat[i].SetSelectNumber(0);
                imgRefineMat[i].gameObject.SetActive(false);

                objAdd[i].SetActive(false);
            }
            else
            {
                cellsTipMat[i].gameObject.SetActive(false);
                imgRefineMat[i].gameObject.SetActive(true);
                imgRefineMat[i].sprite = spRefineMat[i + 4];

                objAdd[i].SetActive(true);
            }
            sldNumMat[i] = 0;
        }
    }

    /// <summary>
    /// Adds span to the running exp. The text clamps to the requirement, so 110 of 100 is shown as
    /// 100/100.
    /// </summary>
    void UpdateUIRefineExp(int span) 
    {
        curRefineExp += span;
        txtRefineEnergy.text = Language.Get(12010) + ":" + Func.Obj2StringNumber(Mathf.Min(curRefineExp,bERefine.exp)) + "/" + Func.Obj2StringNumber(bERefine.exp);
    }

    /// <summary>
    /// Adds span to the chance. A value at or above 1 is shown as 100%; below that it is formatted
    /// as a whole percent, so 0.35 shows as about 35%.
    /// </summary>
    void UpdateUIBreakThroughProbability(float span)
    {
        breakThroughProb += span;
        txtBreakthroughProb.gameObject.SetActive(true);
        txtBreakthroughProbNum.gameObject.SetActive(true);
        txtBreakthroughProb.text = Language.Get(12009) + Language.Get(12011) + ":";
        txtBreakthroughProbNum.text = breakThroughProb >= 1 ? "100%" : breakThroughProb.ToString("p0");
    }

    /// <summary>
    /// Picks dust automatically to fill the remaining exp and sends it in one refine request. It
    /// works on Copy() results of the owned dust. The first pass takes descending iid and takes as
    /// many whole items as fit. The second pass takes ascending iid and adds single items until the
    /// exp is covered, which may overshoot.
    /// </summary>
    public void OnOneKeyClick()
    {
        if (bERefineNext == null)
        {
            DataPort.tip.ViewSys(Language.Get(12012));
            return;
        }
        JsonData jd = new JsonData();
        jd.SetJsonType(JsonType.Object);
        jd["eid"] = data.id;
        int[] addNum = new int[BaseIDSet.ITEM_EQUIP_REFINE_DUST.Length];
        for (int i = 0; i < addNum.Length; i++)
        {
            addNum[i] = 0;
        }
        int leftExp = bERefine.exp - data.energy;
        List<User_item> matHave = DataPort.item.GetAllEquipRefineDust();
        List<User_item> matHaveCopy = new List<User_item>();
        foreach (User_item u in matHave)
        {
            matHaveCopy.Add(u.Copy());
        }
        matHaveCopy.Sort((x, y) =>
        {
            return y.iid.CompareTo(x.iid);
        });
        for (int i = 0; i < matHaveCopy.Count; i++)
        {
            User_item u = matHaveCopy[i];
            int idx = BaseIDSet.IndexOfID(BaseIDSet.ITEM_EQUIP_REFINE_DUST, u.iid);
            if (u.BaseItem.propertyData != null && u.BaseItem.propertyData.Keys.Contains("exp"))
            {
                int per = (int)u.BaseItem.propertyData["exp"];
                // Integer division takes only whole items that fit. Example: 250 exp left and 100
                // per item gives 2, leaving 50.
                int cost = leftExp / per;
                // When more would fit than are owned, every owned item is taken and the entry is
                // removed. The i-- keeps the loop from skipping the next entry, and the removal
                // keeps the item out of the second pass.
                if (cost > u.num)
                {
                    cost = u.num;
                    matHaveCopy.RemoveAt(i);
                    i--;
                }
                leftExp -= (cost * per);
                u.num -= cost;
                if (cost > 0)
                {
                    addNum[idx] += cost;
                }
            }
        }
        matHaveCopy.Sort((x, y) =>
        {
            return x.iid.CompareTo(y.iid);
        });
        for (int i = 0; i < matHaveCopy.Count; i++)
        {
            User_item u = matHaveCopy[i];
            int idx = BaseIDSet.IndexOfID(BaseIDSet.ITEM_EQUIP_REFINE_DUST, u.iid);
            if (u.BaseItem.propertyData != null && u.BaseItem.propertyData.Keys.Contains("exp"))
            {
                int per = (int)u.BaseItem.propertyData["exp"];
                // Example: 20 exp left and the next entry is worth 100 per item, so one item is
                // added and leftExp becomes −80. The outer loop then stops.
                while (leftExp > 0)
                {
                    if (u.num <= 0)
                        break;

                    leftExp -= per;
                    u.num--;
                    addNum[idx]++;
                }
            }
            if (leftExp <= 0)
            {
                break;
            }
        }
        // Builds "i_<id>:<count>" pairs joined by commas. The leading comma is dropped by
        // Substring(1), and an empty result sends nothing.
        string key = string.Empty;
        for (int i = 0; i < addNum.Length; i++)
        {
            if (addNum[i] > 0)
            {
                key += ",i_" + BaseIDSet.ITEM_EQUIP_REFINE_DUST[i] + ":" + addNum[i];
            }
        }
        key = key.Length > 0 ? key.Substring(1) : string.Empty;
        if (key.Length > 0)
        {
            jd["iids"] = key;
            // The fill fraction is captured before the request so that the animation starts from
            // the old position.
            float rankPerOri = 1f * data.energy / bERefine.exp;
            // On reply, input is blocked, dust mode and red dots are refreshed, and the slider
            // animation runs; the coroutine unblocks input when it finishes.
            SocketController.api("Equip.GrownUpEquip", jd, j => {

                DataPort.tip.ViewBlock();
                UpdateUIBreakThroughNotReady();
                UpdateRedMessage();
                StartCoroutine(RoutineRefineProgress(rankPerOri));
            });
        }
    }

    /// <summary>
    /// Sends the manual selection as either a breakthrough or a dust refine request. At the highest
    /// rank it only shows a message. Breakthrough needs enough gold. Dust refining needs at least
    /// one selected item, which is detected by curRefineExp still equaling the stored energy.
    /// </summary>
    public void OnEquipRefineClick()
    {
        if (bERefineNext == null)
        {
            DataPort.tip.ViewSys(Language.Get(12012));
            return;
        }
        if (isBreakThrough)
        {
            //判断元宝是否足够  
            if (DataPort.user.data.gold < cost)
            {
                DataPort.tip.ViewSys(Language.Get(12013));
                return;
            }
        }
        else if (curRefineExp == data.energy)
        {
            DataPort.tip.ViewSys(Language.Get(12014));
            return;
        }
  
        JsonData jd = new JsonData();
        jd.SetJsonType(JsonType.Object);
        jd["eid"] = data.id;
        string api = string.Empty;
        string key = string.Empty;
        if (isBreakThrough)
        {
            api = "Equip.BreakThroughEquip";
            for (int i = 0; i < sldNumMat.Length; i++)
            {
                if (sldNumMat[i] > 0)
                {
                    key += ",i_" + BaseIDSet.ITEM_LUCKY_PAPER[i] + ":" + sldNumMat[i];
                }
            }
        }
        else
        {
            api = "Equip.GrownUpEquip";
            for (int i = 0; i < sldNumMat.Length; i++)
            {
                if (sldNumMat[i] > 0)
                {
                    key += ",i_" + BaseIDSet.ITEM_EQUIP_REFINE_DUST[i] + ":" + sldNumMat[i];
                }
            }
        }
        // The item string uses the same format as in OnOneKeyClick. Breakthrough may send an empty
        // string, because lucky papers are optional.
        key = key.Length > 0 ? key.Substring(1) : string.Empty;
        jd["iids"] = key;
        // The rank, mode and a copy of the equip are snapshotted before the request, because the
        // callback compares them with data after the server has updated it.
        float rankPerOri = 1f * data.energy / bERefine.exp;
        int rankOri = data.rank;
        bool isBreakThroughOri = isBreakThrough;
        User_equip uEquipOri = data.Copy();
        
        DataPort.titleRecevie.Close();
        List<User_equip> UserOriEquipList = new List<User_equip>();
        bool isMaster = false;
        List<User_equip> UserNewEquipList = DataPort.equip.GetUserEquipList(Data.position);
        int oldStrengthenLv = 0;
        int roleLv = DataPort.user.GetUser().lv;
        // The master tier is checked only when six equips sit at this position and the role level
        // has the feature open. The tier is the lowest refine rank divided by refineRange using
        // integer division; for example, rank 7 with range 3 gives tier 2. A result of −1 turns
        // off the later comparison.
        if (UserNewEquipList.Count == 6 && DataPort.equipMaster.IsLvOpen(roleLv))
        {
            isMaster = true;
            oldStrengthenLv = DataPort.equipMaster.GetLowRefineEquipRank(UserNewEquipList,roleLv)/DataPort.gameConfig.GetIntValue(GameConfigName.EQUIP_MASTER_DATA, (int)EquipMaster.refineRange);
            if (oldStrengthenLv == -1)
            {
                isMaster = false;
            }
            foreach (var euqip in UserNewEquipList)
            {
                UserOriEquipList.Add(euqip.Copy());
            }

        }
        SocketController.api(api, jd, j => {

            if (isBreakThroughOri)
            {
                //突破  
                if (rankOri == data.rank)
                {
                    SoundManager.I.PlayKeySound2D(audioClips[0]);
                    UIViewSwitcher.LoadToState(UIController.instance.canvasFront.transform, "EquipUpRefineFailed",
                        ViewState.Show);
                    EquipsRefineController.Instance.UpdateCurrentPosition();
                }
                else
                {
                    SoundManager.I.PlayKeySound2D(audioClips[1]);
                    for (int i = 0; i < slidsRefine.Length; i++)
                    {
                        ObjectPoolManager.Spawn(preEff[2], slidsRefine[i].transform, 3);
                    }
                    Dictionary<string, object> req = new Dictionary<string, object>();
                    if (isMaster)
                    {
                        
                        List<User_equip> UserEquipList = DataPort.equip.GetUserEquipList(Data.position);
                        int newStrengthenLv = DataPort.equipMaster.GetLowRefineEquipRank(UserEquipList,roleLv) / DataPort.gameConfig.GetIntValue(GameConfigName.EQUIP_MASTER_DATA, (int)EquipMaster.refineRange);
                        // If the tier went up, the master fields are added to the success view's
                        // request data alongside the before and after equip.
                        if (newStrengthenLv - oldStrengthenLv > 0)
                        {
                            req["master_type"] = (int)EquipMasterType.refine;
                            req["career"] = Data.BaseEquip.career;
                            req["equipMaster_oldLv"] = oldStrengthenLv;
                            req["equipMaster_newLv"] = newStrengthenLv;
                        }

                    }

                    req["user_equip_pre"] = uEquipOri;
                    req["user_equip"] = data;
                    UIViewSwitcher.LoadToState(
                        UIController.instance.canvasFront.transform, "EquipUpRefineSucceed",
                        ViewState.Show, req,
                        false, false, false, UIViewRefineSucceedAction);
                }
                EquipsRefineController.Instance.UpdateCurrentPosition();
            }
            else
            {
                // The dust refine result follows the same path as the one-click reply: block
                // input, return to dust mode and animate from the old fill.
                DataPort.tip.ViewBlock();

                UpdateUIBreakThroughNotReady();
                StartCoroutine(RoutineRefineProgress(rankPerOri));
            }
            UpdateRedMessage();
        });
    }
    /// <summary>
    /// Refreshes the red-dot markers along the equip path, from the most specific names up to
    /// "role".
    /// </summary>
    private void UpdateRedMessage()
    {
        DataPort.redMessage.UpdateMessageByName("role/equip/strengthen", null);
        DataPort.redMessage.UpdateMessageByName("role/equip/stone", null);
        DataPort.redMessage.UpdateMessageByName("role/equip/refine", null);
        DataPort.redMessage.UpdateMessageByName("role/equip", null);
        DataPort.redMessage.UpdateMessageByName("role", null);
    }
    /// <summary>
    /// When the success view finishes hiding, titleRecevie, which was closed before the request, is
    /// reopened and advanced.
    /// </summary>
    void UIViewRefineSucceedAction(UnityEngine.GameObject o)
    {
        UIView ui = o.GetComponent<UIView>();
        ui.stateTransform[(int)ViewState.Hide].callAfterEnterState.AddListener(() =>
        {
            DataPort.titleRecevie.Open();
            DataPort.titleRecevie.NextStep();
        });
    }

    /// <summary>
    /// Animates the sliders from the old fill fraction to the new one. idxMin is the segment
    /// holding the old fraction and idxMax the segment holding the new one; both stay at the last
    /// segment when the fraction has passed every end. Each segment in between is raised to 1 by
    /// 0.02 per frame, about 50 frames, then plays an effect and flies its bottle text to
    /// flyTarget. The last segment is then raised to targetV. At the end the panel is rebuilt and
    /// input is unblocked.
    /// </summary>
    IEnumerator RoutineRefineProgress(float rankPerOri)
    {
        float rankPer = 1f * data.energy / bERefine.exp;
        float targetV = 1f;
        int length = GameConfig.EQUIP_REFINE_EXP_TOTAL.Length;
        int idxMin = length - 1;
        int idxMax = length - 1;
        for (int t = 0; t < length; t++)
        {
            if (rankPerOri < GameConfig.EQUIP_REFINE_EXP_TOTAL[t])
            {
                idxMin = t;
                break;
            }
        }
        for (int t = 0; t < length; t++)
        {
            if (rankPer < GameConfig.EQUIP_REFINE_EXP_TOTAL[t])
            {
                targetV = (rankPer - (t == 0 ? 0 : GameConfig.EQUIP_REFINE_EXP_TOTAL[t - 1])) / GameConfig.EQUIP_REFINE_EXP_SPAN[t];
                idxMax = t;
                break;
            }
        }
        for (int j = idxMin; j < idxMax; j++)
        {
            SoundManager.I.PlayKeySound2D(audioClips[2]);
            while (slidsRefine[j].value < 1)
            {
                slidsRefine[j].value += 0.02f;
                yield return null;
            }
            SoundManager.I.PlayKeySound2D(audioClips[3]);
            ObjectPoolManager.Spawn(preEff[1], slidsRefine[j].transform, 3);
            HeroFlyNum hfy = Instantiate(flyNumPre).GetComponent<HeroFlyNum>();
            hfy.transform.SetParent(slidsRefine[j].transform, false);
            hfy.OnMoveEnd = d =>
            {
                Destroy(d.gameObject);
            };
            hfy.FlyTo(txtBottleNum[j].text, flyTarget, 2);
        }
        // The fill sound plays only when the last segment actually has to move.
        if (slidsRefine[idxMax].value < targetV)
        {
            SoundManager.I.PlayKeySound2D(audioClips[2]);
        }
        while (slidsRefine[idxMax].value < targetV)
        {
            slidsRefine[idxMax].value += 0.02f;
            yield return null;
        }
        // targetV stays 1 when the new fraction reached the last segment end, so the last segment
        // also gets the full-segment effect.
        if (targetV >= 1)
        {
            SoundManager.I.PlayKeySound2D(audioClips[3]);
            ObjectPoolManager.Spawn(preEff[1], slidsRefine[idxMax].transform, 3);
            HeroFlyNum hfy = Instantiate(flyNumPre).GetComponent<HeroFlyNum>();
            hfy.transform.SetParent(slidsRefine[idxMax].transform, false);
            hfy.OnMoveEnd = d =>
            {
                Destroy(d.gameObject);
            };
            hfy.FlyTo(txtBottleNum[idxMax].text, flyTarget, 2);
        }
        // UpdateUI recomputes the sliders from the new energy and may switch to breakthrough mode.
        // ViewUnblock releases the ViewBlock from the request callback.
        UpdateUI();
        DataPort.tip.ViewUnblock();

        if (EquipsRefineController.Instance != null)
            EquipsRefineController.Instance.UpdateCurrentPosition();
    }

    /// <summary>
    /// Besides the base cleanup, steps Teach with −1 for both arguments.
    /// </summary>
    public override void OnDestroy()
    {
        base.OnDestroy();
        Teach.StepNext(-1, -1);
    }
}
