/*
 * Drives the equipment strengthening panel. The player picks materials in an attached selector,
 * and each pick feeds a simulation that previews the resulting level, experience bars, stat lines
 * and gold cost. A level-up click sends the materials to the server and animates the gain.
 * UpdateUI and UpdateUINull empty the selection before anything is previewed, and UpdateSliderExp
 * runs after every selection change, storing coinNum and ueCopy, which the request later reads.
 * The request snapshots the start and target equipment into apiOrgEquip and apiEquipCopy, so the
 * progress animation callbacks that run after the reply replay from those values. When the
 * animation completes, input is unblocked and gem and mastery follow-up views may open.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using LitJson;
using TMPro;

public class EquipUpgradeStrengthenController : UIViewController<User_equip> {
    [SerializeField]
    private TextMeshProUGUI[] txtsLv; // 左边为当前， 右边为升级后
    [SerializeField]
    private Text[] txtsPropertyLvUp; // 0左边当前，1右边升级后
    [SerializeField]
    private Text txtGoldLvUp;
    [SerializeField]
    private GameObject[] preEff;

    [SerializeField]
    private Image imgLvUpCritNum; // 升级属性暴击图标
    [SerializeField]
    private Sprite[] spLvUpCritNum; // 升级属性，1、2、3 倍暴击图

    [SerializeField]
    private GameObject matrialObj;
    /// <summary>
    /// Its add, clear, max, go-to-level and before-add callbacks are wired to this controller in
    /// Awake, so it has to be assigned by then.
    /// </summary>
    public EquipsSelectController equipsSelectController;
    [SerializeField]
    private TextMeshProUGUI txt_strengthMaterialNum;
    [SerializeField]
    private Text txt_cost;
    /// <summary>
    /// Number of picked materials. It rises on add, falls on clear, and is reset to 0 by UpdateUI
    /// and UpdateUINull.
    /// </summary>
    private int currentSelectNum = 0;
    /// <summary>
    /// Selection limit, shown beside the count and handed to the selector. While it stays -1 the
    /// count label is not written.
    /// </summary>
    private int maxSelectNum = -1;
    [SerializeField]UnityEngine.UI.Slider sliderExp;
    [SerializeField]Slider sliderAddExp;
    [SerializeField]TMPro.TextMeshProUGUI txt_exp;
    [SerializeField]Button btnGoToRise;

    [SerializeField]GameObject fx_top;
    //装备升级进度
    [SerializeField]
    EquipExpProg expProg;
    /// <summary>
    /// Static handle set in Awake and reset in OnDestroy. It holds only the most recently awakened
    /// instance.
    /// </summary>
    public static EquipUpgradeStrengthenController Instance;
    private int oriPosition = -1; //记录下原始装备的位置信息
    List<EquipMaterialCellVo> listMaterial = new List<EquipMaterialCellVo>(); //记录下当前选择的素材

    User_equip orgEquip;//能强化的装备
    User_equip ueCopy; //能强化完的装备
    /// <summary>
    /// Server time of the last accepted level-up click. OnEquipLvUpClick drops clicks that come
    /// before curServerTime has moved on by 1.
    /// </summary>
    private int currTime; // 按钮强化时间
    protected override void Awake()
    {
        base.Awake();
        Instance = this;
        //装备选择界面
        equipsSelectController.OnClickAddMaterial = OnClickAddMaterial;
        equipsSelectController.OnClickClearMaterial = OnClickClearMaterial;
        equipsSelectController.OnClickMaxMaterial = OnClickMaxMaterial;
        equipsSelectController.OnClickGoToLevel = OnClickGoToLevel;
        btnGoToRise.gameObject.SetActive(false);
        // Layer 5 is Unity's built-in UI layer. The effect starts hidden, and UpdateSliderExp
        // shows it while any experience is pending.
        Func.SetGameObjectLayer(fx_top, 5);
        fx_top.SetActive(false);
        equipsSelectController.beforeAddEquip = BeforeAddEquip;
    }

    /// <summary>
    /// Guard the selector calls before adding a material. It replays the experience of the
    /// materials already picked on a copy of Data, and refuses with tip 12015 once that copy would
    /// reach the level cap of its rise stage. It returns false without a tip when no equipment is
    /// shown.
    /// </summary>
    public bool BeforeAddEquip(EquipMaterialCell addUe) {
        if (Data == null) return false;

        bool isEq = false;
        float exp = 0;
        User_equip ueCopyt = Data.Copy();
        foreach (EquipMaterialCellVo item in listMaterial)
        {
            var prow = 1f;
            var item2 = item.commonCellData.originData as IEquipStrengthenable;
            // Material value: type 0 gives EquipStrengthenExp plus EquipStrengthenBaseExp times
            // the multiplier, type 1 gives the multiplier times EquipStrengthenExp, and other
            // types give nothing. The multiplier is EquipStrengthenPartExpEx when the material's
            // part type is 0 or matches the equipment's, otherwise 1. Example: Exp 10, BaseExp 50
            // and PartExpEx 1.5 on a matching part give 10 + 75 = 85.
            prow = item2.EquipStrengthenPartType == 0 || (item2.EquipStrengthenPartType == ueCopyt.EquipStrengthenPartType) ? item2.EquipStrengthenPartExpEx : 1;
            if (item2.EquipStrengthenType == 0)
            {
                exp += (item2.EquipStrengthenExp + 1 * item2.EquipStrengthenBaseExp * prow);
            }
            else if(item2.EquipStrengthenType==1)//百分比
            {
                exp += 1 * prow * item2.EquipStrengthenExp;
            }
        }
        // The rise table row matching the current rise level supplies max, the level cap for that
        // rise level.
        Base_equip_rise equipRise = DataPort.equip.ListBaseEquipRise.Find(d => d.lv == ueCopyt.riselv);
        var baseLvMax = equipRise.max;
        var currentEquipExpData = DataPort.equip.ListBaseEquipExp.Find(d => d.lv == ueCopyt.lv);

        // At or above the cap nothing more may be added.
        if (ueCopyt.lv >= baseLvMax)
        {
            isEq = true;
        }
        else
        {
            var attrExp = (int) exp;
            // Each pass spends the experience still missing for the current level. Example: level
            // 3 needs 100 and holds 40, so 150 pending pays 60 and reaches level 4 with 90 left.
            // If level 4 needs 200, the loop stores 90 and allows the add. A level-up that would
            // land on the cap marks the copy full instead.
            while (true)
            {
                var diff = currentEquipExpData.exp - ueCopyt.exp;
                var tempExp = attrExp - diff;
                if (tempExp >= 0)
                {
                    var maxEquipRise = DataPort.equip.ListBaseEquipRise.Find(d => d.lv == ueCopyt.riselv);
                    //超过当前强化等级最大上线
                    if (ueCopyt.lv + 1 >= maxEquipRise.max)
                    {
                        isEq = true;
                        break;
                    }
                    ueCopyt.lv++;
                    ueCopyt.exp = 0;
                    attrExp -= diff;

                    if (ueCopyt.lv > baseLvMax)
                    {
                        isEq = true;
                        break;
                    }
                    if (ueCopyt.lv == baseLvMax)
                    {
                        isEq = true;
                        break;
                    }
                    currentEquipExpData = DataPort.equip.ListBaseEquipExp.Find(d => d.lv == ueCopyt.lv);
                }
                else
                {
                    ueCopyt.exp += attrExp;

                    isEq = false;
                    break;
                }
            }
        }

        if(isEq)
        {
            DataPort.tip.ViewSys(Language.Get(12015, null, '#'), false);
            return false;
        }else
        {
            return true;
        }

    }

    /// <summary>
    /// Acts only while EquipsStrengthenController is open. It closes that panel and
    /// HeroUpgradeMainRole, then opens CopySelect at the last elite copy if that function is
    /// unlocked, otherwise at the last normal copy.
    /// </summary>
    void OnClickGoToLevel() {
        if (EquipsStrengthenController.Instance) {
            MainController.CloseUI("EquipsStrengthen", false);
            MainController.CloseUI("HeroUpgradeMainRole", false);
            //开启标准副本
            if (OpenFunc.IsOpen(BtnFuncCellType.j精英副本)) {
                MainController.OpenUI("CopySelect", null, MissionListController.getCopyLastVO("CopyElite", true), false);
            } else {
                MainController.OpenUI("CopySelect", null, MissionListController.getCopyLastVO("Copy", false), false);
            }

        }
    }
    /// <summary>
    /// Only shows tip 12016; the selection is not changed.
    /// </summary>
    void OnClickMaxMaterial(EquipMaterialCell obj)
    {
        DataPort.tip.ViewSys(Language.Get(12016, null, '#'), false);
    }
    /// <summary>
    /// Lowers the count by one but removes every picked entry with that id, then refreshes the
    /// label and the preview.
    /// </summary>
    void OnClickClearMaterial(EquipMaterialCellVo obj)
    {
        currentSelectNum--;
        listMaterial.RemoveAll(d => d.id == obj.id);
        UpdateUISelectNum(currentSelectNum);
        UpdateSliderExp(Data,listMaterial);
    }
    /// <summary>
    /// 添加装备材料
    /// </summary>
    /// <param name="obj"></param>
    void OnClickAddMaterial(EquipMaterialCell obj)
    {
        //加到selectController中
        if (equipsSelectController.AddMaterialNum(obj))
        {
            // Counted and previewed only when the selector accepted the material into its own
            // list.
            currentSelectNum++;
            listMaterial.Add(obj.Data);
            UpdateUISelectNum(currentSelectNum);
            UpdateSliderExp(Data,listMaterial);
        }


    }
    /// <summary>
    /// 更新UI的提示
    /// </summary>
    /// <param name="currentSelectNum"></param>
    void UpdateUISelectNum(int currentSelectNum)
    {
        // The count label is written as count/limit only once maxSelectNum differs from its
        // initial -1.
        if (maxSelectNum != -1)
        {
            txt_strengthMaterialNum.text = Language.Get(12017, null, '#') + "：" + currentSelectNum + "/" + maxSelectNum;
        }
    }

    /// <summary>
    /// 更新选择界面
    /// </summary>
    void UpdateSelectUI()
    {
        // The selector is cleared and rebuilt for the original equipment's base type, or with -1
        // when no equipment is recorded. The limit is passed after the rebuild.
        if (orgEquip != null)
        {
            equipsSelectController.ClearAndUpdate(orgEquip.BaseEquip.type);
        }
        else
        {
            equipsSelectController.ClearAndUpdate(-1);
        }
        equipsSelectController.limitNum = maxSelectNum;
    }
    public void onClickEquipUp(){
        WeakTip.NextStep("TEquipUp");
    }
    public void onClickEquipStrong() {
        WeakTip.NextStep("XXOOa");
    }
    public override void UpdateUI()
    {
        // Advances the guide step before refreshing. oriPosition and orgEquip are taken from the
        // new Data, and the selection is emptied before the preview runs, so the preview starts
        // from the bare equipment.
        WeakTip.NextStep("EquipUpgrade");
        base.UpdateUI();
        oriPosition = data.position;

        //更新属性和消耗的货币
        orgEquip = Data.Copy();
        listMaterial.Clear();
        currentSelectNum = 0;
        UpdateSliderExp(Data, listMaterial);
        UpdateUISelectNum(currentSelectNum);
        SetEquipNon();
        UpdateSelectUI();
    }

    /// <summary>
    /// When IsEquipNon finds no usable materials, the material panel and rise button are hidden and
    /// the selector gets status true. Otherwise the panel is shown and the selector gets false.
    /// </summary>
    void SetEquipNon(){
        if(IsEquipNon())
        {
            btnGoToRise.gameObject.SetActive(false);
            matrialObj.SetActive(false);
            equipsSelectController.SetUIStatus(true);
        }
        else
        {
            matrialObj.SetActive(true);
            equipsSelectController.SetUIStatus(false);
        }
    }
    /// <summary>
    /// What counts as having no materials depends on the build's equipStrengthenType. E28 needs
    /// both the equipment list for 0 and the equip balls to be empty, E36 only the balls, and any
    /// other type always reports materials present.
    /// </summary>
    bool IsEquipNon(){
        switch (VersionInit.Instance.versionVo.equipStrengthenType)
        {
            case VersionEnum.EquipStrengthenType.E28 :
            {
                return DataPort.equip.GetUserEquipList(0).Count == 0 && DataPort.item.GetAllEquipBalls().Count == 0;
            }
            case VersionEnum.EquipStrengthenType.E36:
            {
                return DataPort.item.GetAllEquipBalls().Count == 0;
            }
            default:
                return false;
        }
    }
    protected override void OnBeforeShow()
    {
        base.OnBeforeShow();
    }

    /// <summary>
    /// Same reset as UpdateUI but without a new snapshot. oriPosition returns to -1 while orgEquip
    /// keeps its previous value, so UpdateSelectUI still uses its type while it is set. With Data
    /// null the preview takes its zeroed branch.
    /// </summary>
    public override void UpdateUINull()
    {
        base.UpdateUINull();

        oriPosition = -1;

        //更新属性和消耗的货币
        listMaterial.Clear();
        currentSelectNum = 0;
        UpdateSliderExp(Data, listMaterial);
        UpdateUISelectNum(currentSelectNum);
        SetEquipNon();
        UpdateSelectUI();
    }

    /// <summary>
    /// Gold cost of the current preview, written by UpdateSliderExp. The request checks the
    /// player's gold against it times the level-up count.
    /// </summary>
    int coinNum;
    /// <summary>
    /// 更新预览的经验和强化预计金币消耗
    /// </summary>
    void UpdateSliderExp(User_equip ue, List<EquipMaterialCellVo> listCommonData)
    {
        // With no equipment, both bars are zeroed and the label reads 0/0; the level, cost and
        // stat texts keep their previous values.
        if (ue == null)
        {
            sliderExp.value = 0;
            sliderAddExp.value = 0;
            txt_exp.text = Language.Get(38016, null, '#') + "0/0";
            return;
        }
        // Reads the field data rather than the parameter, after the null check above.
        txtsLv[0].text = Language.Get(28013, null, '#') + data.lv;
        // Same per-material formula as BeforeAddEquip. The float total is truncated only for the
        // level walk; the untruncated value sets the added bar further down.
        float exp = 0;
        foreach (var item in listCommonData)
        {
            var prow = 1f;
            var item2 = item.commonCellData.originData as IEquipStrengthenable;
            prow = item2.EquipStrengthenPartType == 0 || (item2.EquipStrengthenPartType == ue.EquipStrengthenPartType) ? item2.EquipStrengthenPartExpEx : 1;
            if(item2.EquipStrengthenType == 0 )//经验
            {
                exp += (item2.EquipStrengthenExp + 1 * item2.EquipStrengthenBaseExp * prow);
            }
            else if(item2.EquipStrengthenType == 1)//百分比经验
            {
                exp += 1 * prow * item2.EquipStrengthenExp;
            }
        }
        fx_top.gameObject.SetActive(exp > 0 ? true : false);
        // ueCopy holds the simulated result. It is a field so the level-up request can hand its
        // copy to the animation.
        ueCopy = ue.Copy();
        Base_equip_rise equipRise = DataPort.equip.ListBaseEquipRise.Find(d => d.lv == ue.riselv);
        var maxLv = equipRise.max;
        bool flagMax = false;
        var baseExpData = DataPort.equip.ListBaseEquipExp.Find(d => d.lv == ue.lv);
        int additional = 0;
        if (ueCopy.lv >= maxLv)
        {
            flagMax = true;
        }
        else
        {
            // additional counts the levels gained during the walk. When the pending experience no
            // longer fills a level, the rest is added to the copy's exp.
            var attrExp = (int)exp;
            while (true)
            {
                var diff = baseExpData.exp - ueCopy.exp;
                var tempExp = attrExp - diff;
                if (tempExp >= 0)
                {
                    var maxEquipRise = DataPort.equip.ListBaseEquipRise.Find(d => d.lv == ueCopy.riselv);
                    //超过当前强化等级最大上线
                    if (ueCopy.lv + 1 >= maxEquipRise.max)
                    {
                        // On reaching the rise cap, the copy is pinned at the cap with exp from
                        // the starting level's table row, and the label shows text 304. The added
                        // bar is full if at least one level was gained; otherwise it fills the
                        // rest of the current bar. flagMax then keeps the final bar update from
                        // overwriting this.
                        ueCopy.exp = DataPort.equip.ListBaseEquipExp.Find(d => d.lv == ue.lv).exp;
                        ueCopy.lv = maxEquipRise.max;
                        txt_exp.text = Language.Get(304, null, '#');
                        if (additional >= 1)
                        {
                            sliderAddExp.value = 1;
                            sliderExp.value = 0;
                        }
                        else
                        {
                            sliderAddExp.value = 1 - sliderExp.value;
                        }
                        flagMax = true;
                        break;
                    }
                    ueCopy.lv++;
                    additional++;
                    ueCopy.exp = 0;
                    attrExp -= diff;

                    // Passing the cap clamps level and exp to the cap's table row. Landing on it
                    // exactly keeps the previous table row for the next pass.
                    if (ueCopy.lv > maxLv)
                    {
                        baseExpData = DataPort.equip.ListBaseEquipExp.Find(d => d.lv == maxLv);
                        ueCopy.lv = maxLv;
                        ueCopy.exp = baseExpData.exp;
                        break;
                    }
                    if (ueCopy.lv == maxLv)
                    {
                        ueCopy.lv = maxLv;
                    }
                    else
                    {
                        baseExpData = DataPort.equip.ListBaseEquipExp.Find(d => d.lv == ueCopy.lv);
                    }
                }
                else
                {
                    ueCopy.exp += attrExp;
                    break;
                }
            }
        }

        //属性
        Property propertyPre = Data.BaseProperty;
        var pDictPre = propertyPre.ToDictionary();
        // Stat lines compare Data's base property with the simulated one. EQUIP_LV_MAX from the
        // game config, defaulting to 0, caps the displayed level.
        int maxLvint = DataPort.gameConfig.GetIntValue(GameConfigName.EQUIP_LV_MAX, 0);

        // At or over the global cap, the label shows the cap and the cost covers Data.lv up to it.
        // This stat loop walks the new property's keys and looks each one up in the old one.
        if(ueCopy.lv >= maxLvint)
        {
            txtsLv[1].text = Language.Get(28013, null, '#') + maxLvint;
            coinNum = coinNum = GetCost(Data.lv, maxLvint);
            txtGoldLvUp.text = Func.NumAddUint(coinNum);

            //提升后的属性
            var pDict = ueCopy.BaseProperty.ToDictionary();
            string[] preValues = new string[pDictPre.Keys.Count];
            string[] curValues = new string[pDict.Keys.Count];
            int i = 0;
            foreach (var key in pDict.Keys)
            {
                preValues[i] = key + ": " + pDictPre[key];
                curValues[i] = key + ": " + pDict[key];
                i++;
            }
            txtsPropertyLvUp[0].text = preValues.ToString("\n");
            txtsPropertyLvUp[1].text = curValues.ToString("\n");
        }
        else
        {
            // Below the cap a copy is shown. With nothing picked it previews one level up, but the
            // cost is forced to 0, so an empty selection reaches the request's no-material tip
            // rather than the gold tip.
            var tempU = ueCopy.Copy();
            if (listCommonData.Count == 0)
            {
                tempU.lv += 1;
            }
            txtsLv[1].text = Language.Get(28013, null, '#') + tempU.lv;
            coinNum = GetCost(Data.lv, tempU.lv);
            if(listCommonData.Count == 0)
            {
                coinNum = 0;
            }
            txtGoldLvUp.text = Func.Obj2StringNumber(coinNum);

            //提升后的属性
            var pDict = tempU.BaseProperty.ToDictionary();
            string[] preValues = new string[pDictPre.Keys.Count];
            string[] curValues = new string[pDictPre.Keys.Count];
            int i = 0;
            foreach (var key in pDictPre.Keys)
            {
                preValues[i] = key + ": " + pDictPre[key];
                curValues[i] = key + ": " + pDict[key];
                i++;
            }
            txtsPropertyLvUp[0].text = preValues.ToString("\n");
            txtsPropertyLvUp[1].text = curValues.ToString("\n");

        }


        // Without a cap hit, the bars use the requirement of the simulated level, and gaining a
        // level empties the base bar and shows only the leftover. Example without a level-up:
        // requirement 200, Data.exp 50 and 30 pending give base 0.25, added 0.15 and label 80/200.
        if (!flagMax)
        {
            baseExpData = DataPort.equip.ListBaseEquipExp.Find(d => d.lv == ueCopy.lv);
            if (ueCopy.lv > Data.lv)
            {
                sliderExp.value = 0;
                sliderAddExp.value = 1f * ueCopy.exp / baseExpData.exp;
            }
            else
            {
                sliderExp.value = 1f * Data.exp / baseExpData.exp;
                sliderAddExp.value = exp / baseExpData.exp;
            }
            txt_exp.text = Language.Get(38016, null, '#') + ueCopy.exp + "/" + baseExpData.exp;
        }
    }
    /// <summary>
    /// 获取装备强化金币消耗
    /// </summary>
    private int GetCost(int curLv,int nextLv){
        int cn = 0;
        // Cost depends on the build's equipType. 复活 charges the gold of the target level's row
        // alone. VM sums the gold of rows from curLv up to but excluding nextLv, so 3 to 6 adds
        // levels 3, 4 and 5, and equal levels charge the single row at that level. Any other type
        // costs 0.
        switch (VersionInit.Instance.versionVo.equipType)
        {
            case VersionEnum.EquipType.复活 :
            {
                Base_equip_exp ese = DataPort.equip.ListBaseEquipExp.Find(d=>d.lv == nextLv);
                cn = ese.gold;
                break;
            }
            case VersionEnum.EquipType.VM :
            {
                DataPort.equip.ListBaseEquipExp.ForEach(d=> {
                    if(curLv != nextLv)
                    {
                        if (curLv <= d.lv && d.lv < nextLv) cn += d.gold;
                    }
                    else
                    {
                        if (curLv <= d.lv && d.lv <= nextLv) cn += d.gold;
                    }

                });
                break;
            }
        }
        return cn;
    }

    /// <summary>
    /// 设置强化后下一个装备的属性
    /// </summary>
    void SetNextEquipProperty(User_equip nextEquip)
    {
        //当前property
        Property property = nextEquip.BaseProperty;
        // Only the right-hand level and stat texts are written, and nothing changes at or above
        // EQUIP_LV_MAX. Both dictionaries come from nextEquip itself, so the lines show its stats
        // at nextEquip.lv; the animation calls this for each level it passes.
        var dict = property.ToDictionary();
        if (nextEquip.lv >= DataPort.gameConfig.GetIntValue(GameConfigName.EQUIP_LV_MAX, 0))
        {
        }
        else
        {
            txtsLv[1].text = Language.Get(28013, null, '#') + nextEquip.lv;
            Property pNext = nextEquip.BaseProperty;
            var dictNext = pNext.ToDictionary();
            string[] values = new string[dict.Keys.Count];
            string[] valuesNext = new string[dict.Keys.Count];
            int i = 0;
            foreach (var key in dict.Keys)
            {
                values[i] = key + ": " + dict[key];
                valuesNext[i] = key + ": " + dictNext[key];
                i++;
            }
            txtsPropertyLvUp[1].text = valuesNext.ToString("\n");
        }
    }
    void OnEquipListDidHide()
    {
        // Reloads Data from the recorded position, filtered by the current equipment's career and
        // type. It reads data, so equipment has to be shown when this runs.
        Data = DataPort.equip.GetUserEquipList(oriPosition, data.BaseEquip.career, data.BaseEquip.type);
    }

    //先加入事件
    public void OnEquipLvUpClick(int time)
    {
        // Drops the click unless curServerTime has moved on by at least 1 since the last accepted
        // one.
        if (Singleton.Instance.curServerTime - currTime < 1) return;
        currTime = Singleton.Instance.curServerTime;

        // Any picked equipment of quality 3 or more first needs confirmation through dialog 12018
        // with button 12019. Item materials are not checked.
        bool isHighQ = false;
        foreach (var item in listMaterial)
        {
            User_equip tske = item.commonCellData.originData as User_equip;
            if (tske !=null)
            {
                if  (tske.BaseEquip.quality >= 3 ){
                    isHighQ = true;
                    break;
                }
            }
        }

        if (isHighQ)
        {
            TipDialogVo data = new TipDialogVo();
            data.content = Language.Get(12018, null, '#');
            data.enterContent = Language.Get(12019, null, '#');
            data.isAnswer = true;
            data.onEnter = delegate ()
            {
                EquipLvUpClickCallForApply(time);
            };

            DataPort.tip.ViewDialog(data);

        }
        else
        {
            EquipLvUpClickCallForApply(time);
        }
    }
    void EquipLvUpClickCallForApply(int time)
    {
        // Guards run in order: no equipment (12020), gold below the previewed cost times the count
        // (12013), then no materials (12022).
        if (data == null)
        {
            DataPort.tip.ViewSys(Language.Get(12020, null, '#'), false);
            return;
        }
        long goldSpend = DataPort.user.data.gold;
        if (goldSpend < coinNum * time)
        {
            DataPort.tip.ViewSys(Language.Get(12013, null, '#'), false);
            return;
        }
        if (listMaterial.Count == 0)
        {
            DataPort.tip.ViewSys(Language.Get(12022, null, '#'), false);
            return;
        }

        // Snapshot of the equipment before the server changes it, later handed to the mastery
        // result view as the earlier state.
        User_equip uEquipOri = data.Copy();

        JsonData jd = new JsonData();
        jd.SetJsonType(JsonType.Object);
        jd["id"] = data.id;
        jd["num"] = time;
        List<User_equip> equipMasterLast = new List<User_equip>();
        var listEquip = DataPort.equip.GetUserEquipList(Data.position);
        var RoleLv = DataPort.user.GetUser().lv;
        // Mastery follow-up is tracked only when the position holds exactly 6 equipment and
        // mastery is open for the role level. The old stage is the lowest strengthen level divided
        // by EQUIP_MASTER_DATA, falling back to EquipMaster.strengthenRange; lowest level 25 with
        // range 10 gives stage 2. A result of -1 turns tracking off.
        if (listEquip.Count == 6 && DataPort.equipMaster.IsLvOpen(RoleLv)) {
            isMaster = true;
            oldStrengthenLv = DataPort.equipMaster.GetLowStrengthenEquipLv(listEquip, RoleLv) / DataPort.gameConfig.GetIntValue(GameConfigName.EQUIP_MASTER_DATA, (int)EquipMaster.strengthenRange);
            if (oldStrengthenLv == -1) { //不可点亮则没有数据
                isMaster = false;
            }
            foreach (User_equip item in listEquip) {
                equipMasterLast.Add(item.Copy());
            }
        }

        List<User_equip> ues = new List<User_equip>();
        var dicItem = new Dictionary<string, int>();
        var dicEquip = new Dictionary<string, int>();
        // Materials are counted by id: equipment by its own id, and items by base item id with an
        // i_ prefix. Example: equipment 88 picked once and item 501 twice send stuffid 88:1 and
        // useid i_501:2. Each key is sent only when its group is not empty.
        listMaterial.ForEach(d =>
        {
            var a = d.commonCellData.originData;
            if (a is User_equip)
            {
                var t = a as User_equip;
                var tid = t.id.ToString();
                if (!dicEquip.ContainsKey(tid))
                {
                    dicEquip.Add(tid, 1);
                }
                else
                {
                    var val = dicEquip[tid];
                    val++;
                    dicEquip[tid] = val;
                }
                ues.Add(t);
            }
            else if (a is User_item)
            {
                var t = a as User_item;
                var tid = t.BaseItem.id.ToString();
                if (!dicItem.ContainsKey(tid))
                {
                    dicItem.Add(tid, 1);
                }
                else
                {
                    var val = dicItem[tid];
                    val++;
                    dicItem[tid] = val;
                }
            }
        });



        // Gems on the consumed equipment are looked up before the request and offered in
        // TipStoneConfirm after the animation.
        callBackGems = DataPort.gem.GetUserGemByEquips(ues);
        callBackShowGems = false;
        if (callBackGems.Count > 0)
        {
            callBackShowGems = true;
        }

        if (dicEquip.Count > 0)
        {
            string tempt = string.Empty;
            foreach (var item in dicEquip.Keys)
            {
                tempt = tempt + item + ":" + dicEquip[item].ToString() + ",";
            }
            // The group is not empty here, so cutting the last character only removes the trailing
            // comma.
            tempt = tempt.Substring(0, tempt.Length - 1);
            jd["stuffid"] = tempt;
        }
        if (dicItem.Count > 0)
        {
            string tempt = string.Empty;
            foreach (var item in dicItem.Keys)
            {
                tempt = tempt + "i_" + item + ":" + dicItem[item].ToString() + ",";
            }
            tempt = tempt.Substring(0, tempt.Length - 1);
            jd["useid"] = tempt;
        }
        // These copies carry the snapshot and the preview into the reply handler. A later request
        // overwrites them.
        apiOrgEquip = orgEquip.Copy();
        apiEquipCopy = ueCopy.Copy();
        SocketController.api("Equip.UpdateLv", jd, (json) => {
            // The bars are driven by the snapshots, not by the reply. They rewind to the starting
            // level, and expProg counts from the starting level and exp to the previewed level and
            // exp.
            var eeds = DataPort.equip.ListBaseEquipExp.Find((ed) => ed.lv == apiOrgEquip.lv);

            var beds = DataPort.equip.ListBaseEquipExp.Find((ed) => ed.lv == apiEquipCopy.lv);
            sliderExp.value = 1f * apiOrgEquip.exp / eeds.exp;
            sliderAddExp.value = 0;
            var equipFake = apiOrgEquip.Copy();
            SetNextEquipProperty(equipFake);

            expProg.SetData(apiOrgEquip.lv, apiOrgEquip.exp, eeds.exp, apiEquipCopy.exp, apiEquipCopy.lv);

            // Assigned once and kept across requests. Because they read the apiOrgEquip and
            // apiEquipCopy fields, each play uses the latest request's values. OnLevelUp moves the
            // displayed stats to each reached level and resets the animation's total to that
            // level's requirement.
            if (expProg.OnLevelUp == null) {
                expProg.OnLevelUp = d=> {
                    User_equip ueTemp = apiEquipCopy.Copy();
                    ueTemp.lv = d;
                    beds = DataPort.equip.ListBaseEquipExp.Find((ed) => ed.lv == d);
                    expProg._curExpTotal = beds.exp;
                    SetNextEquipProperty(ueTemp);
                };
            }
            if (expProg.OnProgress == null) {
                expProg.OnProgress = (a,b,c)=> {
                    // Only levels from the starting one onward update the bar. The ratio is
                    // clamped to 1 and the label's current value to the level total.
                    if (apiOrgEquip.lv <= a) {
                        float ff = 1f * b / c;
                        if (ff >= 1) {
                            ff = 1;
                        }
                        sliderExp.value = ff;
                        txt_exp.text = Language.Get(38016, null, '#') + (b >= c ? c : b) + "/" + c;
                    }
                };
            }

            // Input is blocked during the animation and freed in OnLevelComplete, which is set
            // again for each request so it uses this request's values.
            DataPort.tip.ViewBlock();
            {
                expProg.OnLevelComplete = () => {
                    DataPort.tip.ViewUnblock();

                    // UpdateCurrentPosition gets true unless IsCanRiseEquip reports that the
                    // original equipment can rise.
                    var isHomeUpView = true;
                    if (DataPort.equip.IsCanRiseEquip(apiOrgEquip)) {
                        isHomeUpView = false;
                    }
                    if(EquipsStrengthenController.Instance)
                    {
                        EquipsStrengthenController.Instance.UpdateCurrentPosition(isHomeUpView);
                    }
                    WeakTip.NextStep("XXOOa");
                    Teach.StepNext(14);
                    if (callBackShowGems) {
                        TipStoneConfirmVo data = new TipStoneConfirmVo();
                        data.gemData = callBackGems;
                        UIViewSwitcher.LoadToState(UIController.instance.canvasFront.transform, "TipStoneConfirm", ViewState.Show, data, false, false, false);
                    }
                    // RoleLv is the value from before the request. A mastery result view opens
                    // only when the stage rose, and it receives both stages, the earlier snapshot,
                    // the current data and the reply.
                    if (isMaster) {
                        var prop = new Dictionary<string, object>();
                        var listEquip1 = DataPort.equip.GetUserEquipList(Data.position);
                        newStrengthenLV = DataPort.equipMaster.GetLowStrengthenEquipLv(listEquip1, RoleLv) / DataPort.gameConfig.GetIntValue(GameConfigName.EQUIP_MASTER_DATA, (int)EquipMaster.strengthenRange);
                        if (newStrengthenLV - oldStrengthenLv > 0) {

                            prop["master_type"] = (int)EquipMasterType.strengthen;
                            prop["career"] = Data.BaseEquip.career;
                            prop["equipMaster_oldLv"] = oldStrengthenLv;
                            prop["equipMaster_newLv"] = newStrengthenLV;
                            prop["user_equip_pre"] = uEquipOri;
                            prop["user_equip"] = data;
                            prop["json"] = json;

                            UIViewSwitcher.LoadToState(UIController.instance.canvasFront.transform, "EquipUpLvSucceed", ViewState.Show, prop, false, false, false);
                        }
                    }
                };
            }

            // Only the count label is reset here; listMaterial and currentSelectNum keep their
            // entries.
            UpdateUISelectNum(0);

            expProg.Play();
            DarkTonic.MasterAudio.MasterAudio.PlaySound("EquipUpgrade");
            Teach.StepNext();
        }, true);
    }
    /// <summary>
    /// Set in EquipLvUpClickCallForApply before the request and read when the animation completes,
    /// so a second request before completion overwrites them.
    /// </summary>
    private bool callBackShowGems;
    List<User_gem> callBackGems;

    int oldStrengthenLv;
    int newStrengthenLV;
    bool isMaster = false;

    User_equip apiOrgEquip;
    User_equip apiEquipCopy;


    /// <summary>
    /// 切换到突破
    /// </summary>
    public void OnClickSwitchToRiseUpgrade()
    {
        // Does nothing when the strengthen panel is not open.
        if (EquipsStrengthenController.Instance != null)
        {
            EquipsStrengthenController.Instance.UpdateCurrentPosition(true);
        }
    }

    /// <summary>
    /// Hiding the icon's parent hides the whole crit icon group.
    /// </summary>
    private void ImageLvUpCritNumHide()
    {
        imgLvUpCritNum.transform.parent.gameObject.SetActive(false);
    }

    /// <summary>
    /// Drops the held equipment and material list, and resets the static Instance to null.
    /// </summary>
    void OnDestroy() {
        if (listMaterial != null) { listMaterial.Clear(); }
        listMaterial = null;
        orgEquip = null;
        ueCopy = null;
        apiOrgEquip = null;
        apiEquipCopy = null;
        Instance = null;
    }
}
