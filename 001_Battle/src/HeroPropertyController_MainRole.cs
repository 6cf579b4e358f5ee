/*
 * Shows the main role's panel: name, career icon, stars, level, fight power, equipped special
 * title, a rise button, and a property breakdown passed to HeroPropertyInfoController. UpdateUI
 * recomputes everything from the bound User_pet, rebinds the model and ends by refreshing a fixed
 * list of red-dot keys. The last instance to run Awake is kept in a static field and cleared on
 * destroy. Some screens opened on top shrink this panel to zero scale, then restore it and rebind
 * DataPort.user.Role when they hide. Others hide the model and close HeroUpgradeMainRole outright.
 */
using System;
using DB;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class HeroPropertyController_MainRole : UIDataController<User_pet>
{
    [SerializeField]
    private HeroModel model;
    [SerializeField]
    private Text txtName;
    [SerializeField]
    private TextMeshProUGUI txtlv;
    [SerializeField]
    private HeroExpProg expProg;
    [SerializeField]
    private StarImageV2 star;
    [SerializeField]
    private Sprite[] spr_career;
    [SerializeField]
    private Image img_Career;
    [SerializeField]
    private Image imgTitle;
    [SerializeField]
    private Text titleName;
    [SerializeField]
    private TextMeshProUGUI txtFight;
    /// <summary>
    /// SetButtonRiseState toggles only index 0.
    /// </summary>
    [SerializeField]
    private GameObject[] buttonRise;
    /// <summary>
    /// Holds the grow value from the latest UpdateUI; -1 until the first one runs.
    /// </summary>
    private int beforeGrow = -1;
    public static HeroPropertyController_MainRole instance;
    [SerializeField]
    private HeroPropertyInfoController heroPropertyInfoController;

    /// <summary>
    /// Once set, the career icon is not reassigned for the life of this instance.
    /// </summary>
    private bool _isSetCareer;

    private void SetButtonRiseState(bool value)
    {
        buttonRise[0].SetActive(value);
    }

    private void Awake()
    {
        instance = this;
    }

    private void Start()
    {

    }

    public override void UpdateUI()
    {
        Base_pet bpet = data.BasePet;
        txtName.text = bpet.name;
        SetHeroCareer(bpet.career);
        Property p = new Property(bpet, true, false);

        Property p2 = null;
        // V0 scales the base by phaseUp times growUp and V1 by growUp alone. With phaseUp 1.2 and
        // growUp 1.5, V0 gives 1.8 times and V1 gives 1.5 times. Any other value leaves p2 null
        // when it is passed on.
        switch (VersionInit.Instance.versionVo.roleFormulaType)
        {
            case VersionEnum.RoleFormulaType.V0:
                p2 = p * (data.BGrow.phaseUp * data.BGrow.growUp);
                break;
            case VersionEnum.RoleFormulaType.V1:
                p2 = p * (data.BGrow.growUp);
                break;
        }
        heroPropertyInfoController.UpdateUI(data.Property, p2);
        // The chained assignment stores the grow in both star and beforeGrow.
        star.Grow = beforeGrow = data.grow;
        star.StarNumBG = GetMaxStarByGrow(data.grow);

        // A level above PET_LV_MAX is shown as the cap itself.
        txtlv.text = data.lv <= GameConfig.PET_LV_MAX ? Language.Get(47) + data.lv.ToString() : Language.Get(47) + GameConfig.PET_LV_MAX.ToString();

        expProg.Data = data;
        txtFight.text = Language.Get(106) + Func.Obj2StringNumber(Data.FightPower, 0);
        SetSpecialTitle(DataPort.title.GetUserSpecialEquipTitle());
        // The rise button is visible only when IsPetCanRiseUp holds for the bound pet.
        SetButtonRiseState(DataPort.pet.IsPetCanRiseUp(Data));

        model.Data = Data;
        model.SetHeroContainer();
        UpdateRedMessage();
    }

    private void SetSpecialTitle(Base_title bt)
    {
        if (bt != null)
        {
            // With a title, its name shows in white and the image returns to full scale with a
            // sprite from the "icon/title" bundle. Without one, a red label shows and the image is
            // shrunk to zero instead of being deactivated.
            titleName.text = "<color=#ffffff>" + bt.name + "</color>";
            imgTitle.transform.localScale = Vector3.one;
            imgTitle.sprite = LoadManager.GetBundleAsset<Sprite>(string.Format("icon/title"), bt.urlPic);
        }
        else
        {
            titleName.text = "<color=#ff0000>" + Language.Get(12031) + "</color>";
            imgTitle.transform.localScale = Vector3.zero;
        }
    }

    private void SetHeroCareer(int career)
    {
        if (!_isSetCareer)
        {
            // Career values are 1-based: career 1 picks spr_career[0].
            img_Career.sprite = spr_career[career - 1];
            _isSetCareer = true;
        }
    }

    /// <summary>
    /// Same lookup as the hero page: take the grow's row, gather rows of its phase (or GetPhaseUI
    /// under V1), sort by star descending, and return the top star. The grow must exist and the
    /// list must be non-empty.
    /// </summary>
    private int GetMaxStarByGrow(int grow)
    {
        Base_grow curr_bg = DataPort.pet.ListBaseGrow.Find(d => d.grow == grow);
        var bgList = DataPort.pet.ListBaseGrow.FindAll(d => d.phase == curr_bg.phase);
        switch (VersionInit.Instance.versionVo.petPhaseType)
        {
            case VersionEnum.PetPhaseType.V0:
                bgList = DataPort.pet.ListBaseGrow.FindAll(d => d.phase == curr_bg.phase);
                break;
            case VersionEnum.PetPhaseType.V1:
                bgList = DataPort.pet.ListBaseGrow.FindAll(d => d.phase == curr_bg.GetPhaseUI);
                break;
        }

        bgList.Sort((d1, d2) =>
        {
            return d2.star.CompareTo(d1.star);
        });
        return bgList[0].star;
    }


    void DelayAddModel()
    {
        model.Data = Data;
    }

    public void OnAfterShow()
    {
        model.SetHeroContainer();
    }

    public void OnBeforeHidePropertyController()
    {
        model.gameObject.SetActive(false);

        // The foster view is closed only when its controller instance exists.
        if (HeroFosterController.Instance != null)
        {
            MainController.CloseUI("HeroUpgradeFoster", false);
        }


    }

    public void OnBeforeHide()
    {
        model.gameObject.SetActive(false);
    }


    void OnHeroUpExpHide()
    {
        UpdateUI();
        UpdateRedMessage();
    }


    /// <summary>
    /// The keys go from nested paths up to their parents and end with "role".
    /// </summary>
    private void UpdateRedMessage()
    {
        DataPort.redMessage.UpdateMessageByName("menu/ride/rise");
        DataPort.redMessage.UpdateMessageByName("role/ride");
        DataPort.redMessage.UpdateMessageByName("role/maid");
        DataPort.redMessage.UpdateMessageByName("role/property/title");
        DataPort.redMessage.UpdateMessageByName("role/property/grow");
        DataPort.redMessage.UpdateMessageByName("role/property");
        DataPort.redMessage.UpdateMessageByName("role/bag/material");
        DataPort.redMessage.UpdateMessageByName("role/bag/card");
        DataPort.redMessage.UpdateMessageByName("role/bag");
        DataPort.redMessage.UpdateMessageByName("role");
    }

    public void OpenPropertyDetailView()
    {
        UIViewSwitcher.LoadToState(UIController.instance.canvasFront.transform, "HeroUpPropDetail", ViewState.Show, data);
    }

    public void OnClickOpenHeroUpgradeFoster()
    {
        // Opens foster under this panel's parent for DataPort.user.Role, not the current Data. It
        // shrinks this panel just before foster shows and restores it after foster hides.
        UIViewSwitcher.LoadToState(transform.parent, "HeroUpgradeFoster", ViewState.Show, DataPort.user.Role, true, true, false, (o) =>
        {
            var v = o.GetComponent<UIView>();
            v.stateTransform[(int)ViewState.Show].callBeforeEnterState.AddListener(() =>
            {
                HideUI();
            });
            v.stateTransform[(int)ViewState.Hide].callAfterEnterState.AddListener(OnOtherUIHide);
        });
    }

    void OnOtherUIHide()
    {
        transform.localScale = Vector3.one;
        // After the overlay closes, the panel is rebound to the user's current role.
        Data = DataPort.user.Role;
    }

    void HideUI()
    {
        transform.localScale = Vector3.zero;
    }

    public void OnClickOpenTitle()
    {
        // Clears the title record to 0 and refreshes the title, property and role keys before
        // opening the "special" title view, which uses the same shrink-and-restore hooks as
        // foster.
        DataPort.redMessage.onUpdateTitleRec("role/property/title", 0);
        DataPort.redMessage.UpdateMessageByName("role/property/title");
        
        DataPort.redMessage.UpdateMessageByName("role/property");
        DataPort.redMessage.UpdateMessageByName("role");
        MainController.OpenUI("title", UIController.instance.canvasFront.gameObject, "special", false, false, (o) =>
        {
            var v = o.GetComponent<UIView>();
            v.stateTransform[(int)ViewState.Show].callBeforeEnterState.AddListener(() =>
            {
                HideUI();
            });
            v.stateTransform[(int)ViewState.Hide].callAfterEnterState.AddListener(() =>
            {
                OnOtherUIHide();
            });
        });
    }

    public void OnClickOpenDress()
    {
        // The dress, ride, maid and bag openers share one sequence: hide the model, close
        // HeroUpgradeMainRole, then open the target view.
        model.gameObject.SetActive(false);
        MainController.CloseUI("HeroUpgradeMainRole");
        MainController.OpenUI("DressUp", null, null, false, false);
    }

    public void OnClickOpenRide()
    {
        model.gameObject.SetActive(false);
        MainController.CloseUI("HeroUpgradeMainRole");
        MainController.OpenUI("RideDressUp", null, null, false, false);
    }

    public void OnClickOpenMaid()
    {
        model.gameObject.SetActive(false);
        MainController.CloseUI("HeroUpgradeMainRole");
        MainController.OpenUI("MaidLive2D", null, null, false, false);
    }

    public void OnClickOpenBag()
    {
        model.gameObject.SetActive(false);
        MainController.CloseUI("HeroUpgradeMainRole");
        MainController.OpenUI("Bag", null, null, false, false);
    }

    void OnDestroy()
    {
        // Clears the static reference so it never points at a destroyed panel.
        instance = null;
    }
}
