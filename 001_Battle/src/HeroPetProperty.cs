/*
 * Drives a hero/pet detail view with numbered tabs, red-dot hints and a reset button.
 * OnBeforeShowC reads the view data from the pipeline and selects the starting tab. SelectTab
 * builds each sub-panel from its prefab the first time its tab is chosen. After that, it passes
 * the pet to every built panel, together with a flag saying whether that panel's tab is selected.
 * The reset button depends on the feature being open, the hero's level and the selected tab.
 * UpdateReviveButton re-checks it after any data or tab change.
 */
using UnityEngine;
using UnityEngine.UI;

public class HeroPetProperty : UIViewController<HeroPetData>
{
    /// <summary>
    /// Set in Awake and cleared in OnDestroy, so it points at the view most recently awoken.
    /// </summary>
    public static HeroPetProperty instance = null;

    public GameObject[] preEff;

    [SerializeField]
    private GameObject[] redMessage;

    [SerializeField]
    private TabController tabController;

    [SerializeField]
    private HeroPetPropertyController heroPetPropertyController;

    private HeroSkillController heroSkillController;
    private HeroPetGodController heroPetGodController;
    private HeroPetFetterController heroPetFetterController;
    private HeroEquipPetController heroEquipPetController;

    [SerializeField]
    private GameObject heroSkillControllerObj;
    [SerializeField]
    private GameObject heroPetGodControllerObj;
    [SerializeField]
    private GameObject heroPetFetterControllerObj;
    [SerializeField]
    private GameObject heroPetEquipPetControllerObj;
    [SerializeField]
    private GameObject parentObj;
    [SerializeField]
    private Button btnReset;
    /// <summary>
    /// Loaded in Awake. Its param, parsed as an int, is the minimum hero level at which the reset
    /// button appears.
    /// </summary>
    private Base_revive baseRevive;

    private int selectTab;

    /// <summary>
    /// The button shows only when the feature is open, the level reaches the param and tab 5 is not
    /// selected. With param "60", a level-59 hero sees no button.
    /// </summary>
    private void UpdateReviveButton()
    {
        if (OpenFunc.IsOpen(BtnFuncCellType.c重生))
        {
            btnReset.gameObject.SetActive(Data.userPet.lv >= int.Parse(baseRevive.param) && selectTab != 5);
        }
        else
        {
            btnReset.gameObject.SetActive(false);
        }
    }
    #region PublicFunction

    protected override void Awake()
    {
        base.Awake();
        instance = this;
        // The row is read here, before any show, because UpdateReviveButton runs from OnBeforeShow
        // and needs it.
        baseRevive = M.BaseISingleton<DB.DBManager>.I.DBH.SelectFirstDB<Base_revive>("base_revive", "id =" + Base_revive.OPEN_HEROLV, string.Empty);
    }

    protected override void OnBeforeShow()
    {
        UpdateReviveButton();
    }

    public void OnBeforeShowC()
    {
        // The data stays in the pipeline for UpdateUIData, which reads it again on each refresh.
        Data = (HeroPetData)UIViewPipeline.Get("HeroPetProperty", false);
        SelectTab(Data.selectTab);
        // SelectTab counts tabs from 1, but the tab controller counts from 0, so selectTab 3
        // switches to tab index 2.
        tabController.OnSwitchTab(Data.selectTab - 1);
    }

    public void OnBeforeHideC()
    {
        // Index 0 matches no tab, so every sub-panel already built gets false, and the equip-pet
        // panel is deactivated.
        SelectTab(0);
    }

    protected override void OnAfterShow()
    {
        WeakTip.onClickBtnNext(this.gameObject, "HeroPet" + Data.userPet.pid);
    }

    public override void UpdateUI()
    {
        base.UpdateUI();
        UpdateRedMessage();
    }

    public void UpdateUIData()
    {

        Data = (HeroPetData)UIViewPipeline.Get("HeroPetProperty", false);
        UpdateReviveButton();
    }

    /// <summary>
    /// Red dot 0 covers runes, rise-up and hero experience, dot 1 covers skills and dot 2 covers
    /// gods. The first checks to succeed skip the later ones.
    /// </summary>
    public void UpdateRedMessage()
    {
        //符文提升
        if (DataPort.pet.IsCanEquipRune(Data.userPet) || DataPort.pet.IsPetCanRiseUp(Data.userPet))
        {
            SetRedMessage(0, true);
        }
        else
        {
            //英雄升级
            if (OpenFunc.IsOpen(BtnFuncCellType.y英雄升级))
            {
                SetRedMessage(0, DataPort.pet.IsHeroCanAddExp(Data.userPet));
            }
            else
            {
                SetRedMessage(0, false);
            }
        }

        //神灵
        if (OpenFunc.IsOpen(BtnFuncCellType.y英雄神灵))
        {
            // The two upgrade checks run only when the gem check finds nothing to flag.
            if (DataPort.redMessage.CheckForHeroGemRedMessage(Data.userPet))
            {
                SetRedMessage(2, true);
            }
            else
            {
                var is1 = DataPort.pet.IsGodCanUpgrade(Data.userPet);
                var is2 = DataPort.pet.IsPetGodCanUpgrade(Data.userPet);
                if (is1 || is2)
                {
                    SetRedMessage(2, true);
                }
                else
                {
                    SetRedMessage(2, false);
                }
            }
        }
        else
        {
            SetRedMessage(2, false);
        }

        //技能
        if (DataPort.redMessage.CheckHeroSkillRedMessage(Data.userPet))
        {
            SetRedMessage(1, true);
        }
        else
        {
            SetRedMessage(1, false);
        }
    }

    #endregion

    #region Tab
    public void SelectTab(int selectIndex)
    {
        selectTab = selectIndex;
        // The property panel always exists and gets the data on every call. Its flag is true only
        // for tab 1.
        heroPetPropertyController.SetData(Data.userPet, selectIndex == 1);
        // A panel is built only on its first selection. Once built, it gets the data again on
        // every later call, with false when another tab is chosen.
        if (selectIndex == 2 || heroSkillController != null)
        {
            if (heroSkillController == null)
            {
                GameObject tabObj = GameObject.Instantiate(heroSkillControllerObj);
                tabObj.transform.SetParent(parentObj.transform, false);
                heroSkillController = tabObj.GetComponent<HeroSkillController>();
            }
            heroSkillController.SetData(Data.userPet, selectIndex == 2);
        }
        if (selectIndex == 3 || heroPetGodController != null)
        {
            if (heroPetGodController == null)
            {
                GameObject tabObj = GameObject.Instantiate(heroPetGodControllerObj);
                tabObj.transform.SetParent(parentObj.transform, false);
                heroPetGodController = tabObj.GetComponent<HeroPetGodController>();
            }
            heroPetGodController.SetData(Data.userPet, selectIndex == 3);
        }
        if (selectIndex == 4 || heroPetFetterController != null)
        {
            if (heroPetFetterController == null)
            {
                GameObject tabObj = GameObject.Instantiate(heroPetFetterControllerObj);
                tabObj.transform.SetParent(parentObj.transform, false);
                heroPetFetterController = tabObj.GetComponent<HeroPetFetterController>();
            }
            heroPetFetterController.SetData(Data.userPet, selectIndex == 4);
        }
        if (selectIndex == 5 || heroEquipPetController != null)
        {
            if (heroEquipPetController == null)
            {
                GameObject tabObj = GameObject.Instantiate(heroPetEquipPetControllerObj);
                tabObj.transform.SetParent(parentObj.transform, false);
                heroEquipPetController = tabObj.GetComponent<HeroEquipPetController>();
            }
            // This panel is switched with SetActive instead of a flag. Each time tab 5 is chosen,
            // it gets a new data object carrying the pet's base id.
            if (selectIndex == 5)
            {
                heroEquipPetController.gameObject.SetActive(true);
                heroEquipPetController.SetVisible(true);
                HeroEquippetVo heroEquippetVo = new HeroEquippetVo();
                heroEquippetVo.petid = Data.userPet.BasePet.id;
                heroEquipPetController.Data = heroEquippetVo;
            }
            else
            {
                heroEquipPetController.gameObject.SetActive(false);
            }
        }
        // The selected tab changed, and tab 5 hides the reset button, so its state is re-checked
        // here.
        UpdateReviveButton();
    }
    #endregion

    #region Button
    public void OnClickReset()
    {
        // Each click adds a listener to the opened reset view's Hide state. When that view
        // finishes hiding, this view reloads its data from the pipeline and re-selects the current
        // tab so the panels show the reset hero.
        MainController.OpenUI("ResetHero", null, Data.userPet, false, false, o =>
        {
            UIView uiView = o.GetComponent<UIView>();
            uiView.stateTransform[(int)ViewState.Hide].callAfterEnterState.AddListener(() =>
            {
                UpdateUIData();
                SelectTab(selectTab);
            }
        );
        });
    }

    public void OnClickCloseUI()
    {
        // Clears the shared award requirement before the view closes.
        RaidsBase.awardNeed = string.Empty;
        MainController.CloseUI("HeroPetProperty");
    }

    private void OnDestroy()
    {
        instance = null;
    }
    #endregion

    /// <summary>
    /// The index must be within redMessage. The calls in this view use 0, 1 and 2.
    /// </summary>
    public void SetRedMessage(int index, bool value)
    {
        redMessage[index].SetActive(value);
    }
}
