/*
 * Drives a pet's property panel: name, level, stars, fight power, career icon, quality, and six
 * rune cells, plus the requests that equip runes and raise the rune tier through the socket API.
 * SetData shows or hides the panel, picks the rune upgrade table for the configured rune type,
 * assigns Data and subscribes to rune and pet change events once, with isEvent guarding the
 * subscription. UpdateUI looks up the rune row for the next upgrade level into baseRuneUpgrade,
 * which is set nowhere else, so OnValueChangedN and ChangeBtnStatus read whatever the latest
 * UpdateUI stored. A rune rise saves the pre-rise Property in hprud, plays the rune animations,
 * and opens the success view 0.8 seconds later.
 */
using DarkTonic.MasterAudio;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System;
using LitJson;
using UniRx;
using TMPro;

public class HeroPetPropertyController : UIViewController<User_pet>
{
    [SerializeField]
    private HeroModel model;

    [SerializeField]
    private TextMeshProUGUI txtName;
    [SerializeField]
    private TextMeshProUGUI txtlv;
    [SerializeField]
    private TextMeshProUGUI txtPower;
    [SerializeField]
    private Button btnUpgrade;
    [SerializeField]
    private HeroExpProg expProg;
    [SerializeField]
    private StarImageV2 star;

    [SerializeField]
    private Image CareerImg;

    [SerializeField]
    private Button btnWearRune;
    [SerializeField]
    private Button btnRiseRune;
    [SerializeField]
    private Button btnRiseRuneComplete;

    [SerializeField]
    private Sprite[] CareerSpr;

    [SerializeField]
    private RunePropertyCell[] runePropertyCell;
    [SerializeField]
    private Sprite[] addSprites;
    [SerializeField]
    private Outline outLine;

    [SerializeField]
    private HeroPetRuneAni heroPetRuneAni;
    [SerializeField]
    private HeroPetRuneTextAni heroPetRuneTextAni;

    [SerializeField]
    private GameObject[] buttonRise;
    [SerializeField]
    private QualityImage qualityImage;

    [SerializeField]
    private HeroPropertyInfoController heroPropertyInfoController;

    /// <summary>
    /// Filled lazily on the first UpdateUI from Func.getPetColor and kept until destroy.
    /// </summary>
    private Color[] petColor;
    /// <summary>
    /// Snapshot of the pet's rune slot ids taken before the equip request; callBackWearRune
    /// compares it with the refreshed pet to find slots that changed from "0" to a rune.
    /// </summary>
    private string[] runeStrEff;
    /// <summary>
    /// Carries the pre-rise Property and the refreshed pet to the HeroPetRuneUpSucceed view.
    /// </summary>
    private HeroPetRuneUpData hprud = new HeroPetRuneUpData();

    /// <summary>
    /// Highest valid grow index in the upgrade table (row count minus one); stays 10 unless SetData
    /// matches RuneTypeA or RuneTypeB.
    /// </summary>
    private int runeNumMax = 10;

    /// <summary>
    /// Rune row for the upgrade level after the current one, rebuilt on each UpdateUI.
    /// </summary>
    private Base_runeUpgrade baseRuneUpgrade;
    /// <summary>
    /// Trails baseRuneUpgrade: SetData clears it, and the next UpdateUI copies the row in, so the
    /// rise animation shows the runes that were used up before it moves on to the new row.
    /// </summary>
    private Base_runeUpgrade baseRuneUpgradeAni;

    /// <summary>
    /// Grow value at SetData time; OnHeroPetFosterHide compares against it so the model gets new
    /// data only when grow changed.
    /// </summary>
    private int curGrow;
    /// <summary>
    /// True while the change handlers are attached, so repeated SetData calls do not add them
    /// twice.
    /// </summary>
    private bool isEvent;

    protected override void OnBeforeShow()
    {
    }

    protected override void OnBeforeHide()
    {
    }

    #region 事件监听
    /// <summary>
    /// Filtered once and reused on later SetData calls; the filter does not depend on the pet
    /// passed in.
    /// </summary>
    private List<Base_runeUpgrade> listRuneUpgrade;
    //设置数据
    public void SetData(User_pet _userPet, bool isShow)
    {
        gameObject.SetActive(isShow);
        // Hiding detaches both handlers and clears RaidsBase.awardNeed, then returns before any
        // data is touched.
        if (isShow == false)
        {
            DataPort.rune.onValueChangedN -= OnValueChangedN;
            DataPort.pet.onValueChanged -= OnValueChanged;
            isEvent = false;
            RaidsBase.awardNeed = string.Empty;
            return;
        }
        if (VersionInit.Instance.versionVo.runeType == VersionEnum.RuneType.RuneTypeA)
        {
            if (listRuneUpgrade == null)
            {
                listRuneUpgrade = DataPort.rune.ListBaseRuneUpgrade.FindAll(d => d.type == 1);
            }
            // For example, 11 upgrade rows give runeNumMax 10.
            runeNumMax = listRuneUpgrade.Count - 1;
        }
        else if (VersionInit.Instance.versionVo.runeType == VersionEnum.RuneType.RuneTypeB)
        {
            // Under RuneTypeB the rows are matched by the id of the first base pet whose lead is
            // 0.
            var _basePet = DataPort.pet.ListBase.Find(d => d.lead == 0);
            if (listRuneUpgrade == null)
            {
                listRuneUpgrade = DataPort.rune.ListBaseRuneUpgrade.FindAll(d => d.type == _basePet.id);
            }
            runeNumMax = listRuneUpgrade.Count - 1;
        }
        // Cleared so the next UpdateUI takes the current row as the animation row.
        baseRuneUpgradeAni = null;
        this.Data = _userPet;
        curGrow = data.grow;
        // The model stays hidden until setShowHero runs 0.3 seconds later; Invoke finds it by
        // name, so the string must match the method.
        model.gameObject.SetActive(false);
        Invoke("setShowHero", 0.3f);
        if (isShow == true && isEvent == false)
        {
            DataPort.rune.onValueChangedN += OnValueChangedN;
            DataPort.pet.onValueChanged += OnValueChanged;
            isEvent = true;
        }

    }

    //数据发生改变刷新UI
    private void OnValueChanged(User_pet obj)
    {
        if (obj.pid == data.pid)
        {
            // The rise button state is worked out from Data as it was before the refresh on the
            // next line.
            SetButtonRiseState(DataPort.pet.IsPetCanRiseUp(Data, -1));
            Data = DataPort.pet.GetUserPetPID(this.data.pid);
            if (HeroPetProperty.instance != null)
            {
                HeroPetProperty.instance.UpdateUIData();
            }
        }
    }

    //数据变化回调
    private void OnValueChangedN()
    {
        // Rebinds all six cells to the rune ids of baseRuneUpgrade, so runeIdList and
        // runePropertyCell need at least six entries each.
        for (int i = 0; i < 6; i++)
        {
            runePropertyCell[i].addSprites = addSprites;
            runePropertyCell[i].heroPetPropertyController = this;
            // The refresh callback is set only when empty, so a callback a cell already has is
            // kept.
            if (runePropertyCell[i].callBackRefresh == null)
            {
                runePropertyCell[i].callBackRefresh = WearOneRuneCB;
            }
            runePropertyCell[i].UserPet = data;
            runePropertyCell[i].BaseRune = DataPort.rune.SelectFirstBase(baseRuneUpgrade.runeIdList[i]);
        }
    }

    #endregion

    //界面刷新符文处理
    private void ChangeBtnStatus()
    {
        // All three buttons are hidden first so exactly one is shown below.
        btnWearRune.gameObject.SetActive(false);
        btnRiseRune.gameObject.SetActive(false);
        btnRiseRuneComplete.gameObject.SetActive(false);

        if (DataPort.rune.isCheckWearRuneEnough(data))
        {
            // With runeNumMax 10, grow 10 still offers the rise button, while grow 11 shows the
            // completed button.
            if (baseRuneUpgrade.grow <= runeNumMax)
            {
                btnRiseRune.gameObject.SetActive(true);
            }
            else
            {
                btnRiseRuneComplete.gameObject.SetActive(true);
            }
        }
        else
        {
            btnWearRune.gameObject.SetActive(true);
        }
    }

    public void setShowHero()
    {
        model.Data = data;
        model.gameObject.SetActive(true);
    }

    public override void UpdateUI()
    {
        var basePet = data.BasePet;
        if (petColor == null)
        {
            petColor = Func.getPetColor();
        }
        // For example, upgrade 3 gives the name followed by "  +3", and upgrade 0 gives the bare
        // name.
        txtName.text = basePet.name + (data.upgrade > 0 ? "  +" + data.upgrade : string.Empty);
        var p = new Property(basePet, true, false);
        Property pa = null;
        // pa is the base Property scaled by grow multipliers: phaseUp 1.2 and growUp 1.5 give a
        // factor of 1.8 under formula A and 1.5 under B; any other formula type leaves pa null.
        switch (VersionInit.Instance.versionVo.roleFormulaType)
        {
            case VersionEnum.RoleFormulaType.RoleFormulaType_A:
                pa = p * (data.BGrow.phaseUp * data.BGrow.growUp);
                break;
            case VersionEnum.RoleFormulaType.RoleFormulaType_B:
                pa = p * (data.BGrow.growUp);
                break;
        }
        heroPropertyInfoController.UpdateUI(data.Property, pa);

        star.Grow = data.grow;
        // Background star count is the highest star within the current grow's phase.
        star.StarNumBG = GetMaxStarByGrow(data.grow);

        // Level text is capped at PET_LV_MAX, so a higher stored level still shows the cap.
        txtlv.text = data.lv <= GameConfig.PET_LV_MAX ? Language.Get(47) + data.lv.ToString() : Language.Get(47) + GameConfig.PET_LV_MAX.ToString();
        expProg.Data = data;

        if (data.IsRole())
        {
            btnUpgrade.gameObject.SetActive(false);
        }
        else
        {
            btnUpgrade.gameObject.SetActive(true);
        }
        // CareerSpr is indexed directly by career, so it needs a sprite for every career value.
        CareerImg.sprite = CareerSpr[basePet.career];
       
        if (VersionInit.Instance.versionVo.runeType == VersionEnum.RuneType.RuneTypeA)
        {
            // RuneTypeA keys the row by pet type and RuneTypeB by pet id; any other rune type
            // keeps the previous row.
            baseRuneUpgrade = DataPort.rune.SelectFirstBaseRuneUpgrade(this.data.upgrade + 1,basePet.type);
        }
        else if(VersionInit.Instance.versionVo.runeType == VersionEnum.RuneType.RuneTypeB)
        {
            baseRuneUpgrade = DataPort.rune.SelectFirstBaseRuneUpgrade(this.data.upgrade + 1, basePet.id);
        }
        // Only the first refresh after SetData sets the animation row; later refreshes leave it
        // trailing.
        if (baseRuneUpgradeAni == null)
        {
            baseRuneUpgradeAni = baseRuneUpgrade;
        }
        for (int i = 0, max = 6; i < max; i++)
        {
            runePropertyCell[i].addSprites = addSprites;
            runePropertyCell[i].heroPetPropertyController = this;
            if (runePropertyCell[i].callBackRefresh == null)
            {
                runePropertyCell[i].callBackRefresh = WearOneRuneCB;
            }
            runePropertyCell[i].UserPet = data;
            runePropertyCell[i].BaseRune = DataPort.rune.SelectFirstBase(baseRuneUpgrade.runeIdList[i]);
        }

        qualityImage.Quality = basePet.quality;

        ChangeBtnStatus();
        SetButtonRiseState(DataPort.pet.IsPetCanRiseUp(Data, -1));

        SetPetFightNum();

        SetRedMessage();
    }

    //红点
    void SetRedMessage()
    {
        // Red dot at index 6 marks that experience can be added to this pet.
        red[6].SetActive(DataPort.pet.IsHeroCanAddExp(data, null));
        if (HeroPetProperty.instance != null)
        {
            HeroPetProperty.instance.UpdateUIData();
        }
    }

    //穿戴符文回调
    private void WearOneRuneCB()
    {
        UpdateUI();
    }

    /// <summary>
    /// Finds the row for grow, gathers every row in its phase (GetPhaseUI under Rentatra), sorts
    /// them by star from high to low and returns the first; phase rows with stars 1, 2 and 3 return
    /// 3. The grow row must exist and the phase must have rows.
    /// </summary>
    private int GetMaxStarByGrow(int grow)
    {
        Base_grow bg = DataPort.pet.ListBaseGrow.Find(d => d.grow == grow);
        List<Base_grow> arr = DataPort.pet.ListBaseGrow.FindAll(d => d.phase == bg.phase);
        switch (VersionInit.Instance.versionVo.petPhaseType)
        {
            case VersionEnum.PetPhaseType.PetPhaseTypeCyvebex:
                arr = DataPort.pet.ListBaseGrow.FindAll(d => d.phase == bg.phase);
                break;
            case VersionEnum.PetPhaseType.PetPhaseTypeRentatra:
                arr = DataPort.pet.ListBaseGrow.FindAll(d => d.phase == bg.GetPhaseUI);
                break;
        }
        arr.Sort((d1, d2) => d2.star.CompareTo(d1.star));
        return arr[0].star;
    }

    /// <summary>
    /// 设置进阶按钮
    /// </summary>
    void SetButtonRiseState(bool value)
    {
        // Only the first rise object is toggled.
        buttonRise[0].SetActive(value);
    }

    void SetPetFightNum()
    {
        txtPower.text = Language.Get(23031, new string[] { Func.Obj2StringNumber(Data.FightPower, -1) });
    }

    public void OpenExpAddView()
    {
        RaidsBase.awardNeed = string.Empty;
        // At the level cap a tip is shown instead of the exp view; the view otherwise receives a
        // copy of the pet data.
        if (this.data.lv >= GameConfig.PET_LV_MAX)
        {
            DataPort.tip.ViewSys(Language.Get(13013));
            return;
        }
        UIViewSwitcher.LoadToState(UIController.instance.canvasFront.transform, "HeroUpExp", ViewState.Show, this.data.Copy());
    }

    public void OnClickFoster()
    {
        RaidsBase.awardNeed = string.Empty;
        // The foster view opens under the same parent; once it loads, its hide-end event is hooked
        // to OnHeroPetFosterHide, and the model is hidden until that handler shows it again.
        UIViewSwitcher.LoadToState(this.transform.parent, "HeroPetFoster", ViewState.Show, data, true, false, false, (o) =>
        {
            var view = o.GetComponent<UIView>();
            view.stateTransform[(int)ViewState.Hide].callAfterEnterState.AddListener(OnHeroPetFosterHide);
            model.gameObject.SetActive(false);
        });
    }

    #region 符文

    public void OnClickWearRune()
    {
        RaidsBase.awardNeed = string.Empty;
        // Equipping needs at least one cell that can still take a rune.
        if (!CheckCanWear())
        {
            DataPort.tip.ViewSys(Language.Get(13014));
            return;
        }
        JsonData sData = new JsonData();
        sData["pid"] = data.pid;
        runeStrEff = data.rune;
        SocketController.api("Rune.EquipRune", sData, callBackWearRune);
    }

    private bool CheckCanWear()
    {
        for (int i = 0, max = 6; i < max; i++)
        {
            if (runePropertyCell[i].isCanWearRune())
            {
                return true;
            }
        }
        return false;
    }

    public void OnClickWearRuneComplete()
    {
        DataPort.tip.ViewSys(Language.Get(13015));
    }

    private void callBackWearRune(JsonData obj)
    {
        // The loop runs over the snapshot's length, so the refreshed rune array must be at least
        // as long.
        var tempMax = runeStrEff.Length;
        Data = DataPort.pet.GetUserPetPID(data.pid);
        for (var i = 0; i < tempMax; i++)
        {
            // A slot that went from "0" to a rune gets a pooled effect on its cell, returned to
            // the pool after 1.67 seconds.
            if (runeStrEff[i] == "0" && Data.rune[i] != "0")
            {
                var go = ObjectPoolManager.Spawn(HeroPetProperty.instance.preEff[0]);
                go.transform.parent = runePropertyCell[i].cellObj.transform;
                go.transform.localPosition = Vector3.zero;
                go.transform.localScale = Vector3.one;
                go.AddComponent<ObjectDestroyInPool>().delayTime = 1.67f;
            }
        }
        MasterAudio.PlaySound("wearRune", 1f);
    }

    public void OnClickRiseRune()
    {
        RaidsBase.awardNeed = string.Empty;
        // The reverse of the wear check: rising is refused while any cell can still take a rune.
        if (CheckCanWear())
        {
            DataPort.tip.ViewSys(Language.Get(13016));
            return;
        }
        JsonData sData = new JsonData();
        sData["pid"] = data.pid;
        hprud.pty = data.Property;
        SocketController.api("Rune.RiseRune", sData, callBackRiseRune);
    }

    private void callBackRiseRune(JsonData obj)
    {
        // Both animations use the trailing row, which then moves to the current row for the next
        // rise.
        heroPetRuneAni.StarPlay(baseRuneUpgradeAni.runeIdList);
        heroPetRuneTextAni.StarPlay(baseRuneUpgradeAni.runeIdList);
        baseRuneUpgradeAni = baseRuneUpgrade;

        Data = DataPort.pet.GetUserPetPID(data.pid);
        var go = ObjectPoolManager.Spawn(HeroPetProperty.instance.preEff[2]);
        go.transform.parent = model.gameObject.transform;
        // The effect sits at z -20 under the model.
        go.transform.localPosition = new Vector3(0, 0, -20);
        go.transform.localScale = Vector3.one;
        go.AddComponent<ObjectDestroyInPool>().delayTime = 1.67f;
        MasterAudio.PlaySound("ChouCardShow", 1f);
        hprud.userPet = data;
        // Shows the success view 0.8 seconds later; Invoke finds it by name.
        Invoke("ShowHeroUpSucceed", 0.8f);
    }

    private void ShowHeroUpSucceed()
    {
        UIViewSwitcher.LoadToState(UIController.instance.canvasFront.transform, "HeroPetRuneUpSucceed", ViewState.Show, hprud);
    }
    #endregion

    #region 界面切换处理

    /// <summary>
    /// The model is shown again either way, but new model data is assigned only when grow changed;
    /// Data is refreshed either way.
    /// </summary>
    private void OnHeroPetFosterHide()
    {
        var userPet = DataPort.pet.GetUserPetPID(data.pid);
        model.gameObject.SetActive(true);
        if (curGrow != userPet.grow)
        {
            curGrow = userPet.grow;
            model.Data = userPet;
        }
        Data = userPet;
    }

    public void OnBeforeHidePropertyController()
    {
        model.gameObject.SetActive(false);
    }

    #endregion

    private void OnDestroy()
    {
        hprud = null;
        baseRuneUpgrade = null;
        petColor = null;
        // Detaching here covers a panel destroyed while still subscribed; removing a handler that
        // is not attached does nothing.
        DataPort.rune.onValueChangedN -= OnValueChangedN;
        DataPort.pet.onValueChanged -= OnValueChanged;
    }

    /// <summary>
    /// Red-dot objects indexed by slot; this class uses index 6.
    /// </summary>
    [SerializeField]
    private GameObject[] red;
}
