/*
 * Drives the property page for one hero bound as a User_pet. UpdateUI fills name, career, quality,
 * base and growth-scaled stats, stars, level, card and experience bar, and decides which action
 * buttons show. OnBeforeShow takes the hero from the "HeroUpgrade" pipeline entry only when none
 * is bound yet. The model stays hidden until OnAfterShow and is hidden again on hide. The
 * experience and decompose flows open other views and, when they finish, call UpdateUI again along
 * with HeroUpgrade's red-dot refresh.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using DB;
using System.Linq;
using Spine.Unity;

/// <summary>
/// Property panel for a non-main hero: stats, stars, level, experience, card and the reset
/// (decompose) button, bound to a User_pet; the property page of the "HeroUpgrade" panel.
/// </summary>
public class HeroPropertyController : UIViewController<User_pet>
{
    [SerializeField]
    private HeroModel model;
    [SerializeField]
    private Text txtName;
    [SerializeField]
    private Text txtCareer;
    [SerializeField]
    private Text txtlv;
    [SerializeField]
    private Text[] txtProperty;
    [SerializeField]
    private Button btnUpgrade;
    [SerializeField]
    private HeroExpProg expProg;
    [SerializeField]
    private StarImageV2 star;
    [SerializeField]
    private StarImageV2 starBg;
    [SerializeField]
    private LanguageLabel txtInfo;
    [SerializeField]
    private GameObject btnDeformation;
    [SerializeField]
    private HeroCard heroCard;
    [SerializeField]
    private Button btnHeroReset;


    public override void UpdateUI()
    {
        Base_pet bpet = data.BasePet;
        txtName.text = LanguageKit.GetLabel(bpet.name);
        // CAREER and QUALITY are indexed directly by the base pet's values, so career and quality
        // must be valid indices into those arrays.
        txtCareer.text = LanguageKit.GetLabel("职业") + ": " + LanguageKit.GetLabel(Number2String.CAREER[bpet.career]) +
            "\n" + LanguageKit.GetLabel("品质") + ": " + LanguageKit.GetLabel(Number2String.QUALITY[bpet.quality]);
        txtProperty[0].text = Property.GetFieldName(PropertyField.Hp) + ": " + data.Property.hp.ToString("f0") + "\n" + Property.GetFieldName(PropertyField.Attack) + ": " + data.Property.attack.ToString("f0")
            + "\n" + Property.GetFieldName(PropertyField.PDef) + ": " + data.Property.pDef.ToString("f0") + "\n" + Property.GetFieldName(PropertyField.MDef) + ": " + data.Property.mDef.ToString("f0");
        // Scales the base property by the product of the current grow row's phaseUp and growUp.
        // For example, phaseUp 1.2 and growUp 1.5 multiply every stat by 1.8, and the result is
        // shown with two decimals.
        Property p = new Property(bpet, true, false);
        Property p2 = p * (data.BGrow.phaseUp * data.BGrow.growUp);

        txtProperty[1].text = p2.hp.ToString("f2") + "\n" + p2.attack.ToString("f2")
            + "\n" + p2.pDef.ToString("f2") + "\n" + p2.mDef.ToString("f2");
        star.Grow = data.grow;
        // star shows the current grow, while the background row shows the highest star count
        // reachable in that grow's phase.
        starBg.Star = GetMaxStarByGrow(data.grow);

        // The shown level is capped: if PET_LV_MAX is 80, a pet at level 85 shows "L80".
        txtlv.text = data.lv <= GameConfig.PET_LV_MAX ? "L" + data.lv.ToString() : "L" + GameConfig.PET_LV_MAX.ToString();

        heroCard.UserPet = data;
        expProg.Data = data;

        // The upgrade button is hidden for a role and shown for any other hero.
        if (data.IsRole())
        {
            btnUpgrade.gameObject.SetActive(false);
        }
        else
        {
            btnUpgrade.gameObject.SetActive(true);
        }

        // Deformation is offered only for a non-role hero whose position is above zero.
        btnDeformation.gameObject.SetActive(!data.IsRole() && data.position > 0);
        txtInfo.text = bpet.info;

        // The reset button appears only when position is zero or less, IsPetInit is false and the
        // hero is not a role. Every other combination hides it.
        if (Data.position > 0)
        {
            btnHeroReset.gameObject.SetActive(false);
        }
        else
        {
            if (!DataPort.pet.IsPetInit(Data))
            {
                if (data.IsRole())
                    btnHeroReset.gameObject.SetActive(false);
                else
                    btnHeroReset.gameObject.SetActive(true);
            }
            else
            {
                btnHeroReset.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Finds the Base_grow row for grow and gathers rows of the same phase (V0) or of phase
    /// GetPhaseUI (V1). It sorts them by star, descending, and returns the first. The grow must
    /// exist in ListBaseGrow and the gathered list must not be empty.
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

    protected override void OnBeforeShow()
    {
        base.OnBeforeShow();
        // Only the first show binds the pet, the model and the card callback; later shows keep the
        // existing binding.
        if (Data == null)
        {
            Data = (User_pet)UIViewPipeline.Get("HeroUpgrade", false);
            model.Data = data;
            heroCard.onClickHeroCard = OnClickHideHeroCard;
        }
        // The model stays off during the show transition and OnAfterShow turns it back on.
        model.gameObject.SetActive(false);
    }
    protected override void OnAfterShow()
    {
        base.OnAfterShow();
        model.gameObject.SetActive(true);
    }

    /// <summary>
    /// Public entry so outside callers can run the protected hide step.
    /// </summary>
    public void OnBeforeHidePropertyController()
    {
        OnBeforeHide();
    }

    protected override void OnBeforeHide()
    {
        base.OnBeforeHide();
        model.gameObject.SetActive(false);
    }


    public void OpenExpAddView()
    {
        // At or above the level cap only a tip is shown and the experience view is not opened.
        if (data.lv >= GameConfig.PET_LV_MAX)
        {
            DataPort.tip.ViewSys(LanguageKit.GetLabel("英雄已满级"), false);
            return;
        }
        UIViewSwitcher.LoadToState(UIController.instance.canvasFront.transform, "HeroUpExp", ViewState.Show, data, false, false, false, delegate (GameObject o)
        {
            var v = o.GetComponent<UIView>();
            // Hooks the experience view's Hide state, so closing that view redraws this page and
            // its red dots.
            v.stateTransform[(int)ViewState.Hide].callAfterEnterState.AddListener(OnHeroUpExpHide);
        }, false);
    }

    public void OnClickHeroReset()
    {
        CommonCellData cd = new CommonCellData(Data, 0);
        // The decompose result for this single pet is split on commas, and each entry becomes one
        // cell in the confirm dialog.
        string[] strArr = ForgeForluma.DecompRemider(new List<CommonCellData>() { cd }).ToArray(',', true, true);

        List<CommonCellData> listCommonCellData = new List<CommonCellData>();
        foreach (string hold in strArr)
        {
            listCommonCellData.Add(new CommonCellData(hold, 0));
        }

        TipForgeDecomposeConfirmVo vo = new TipForgeDecomposeConfirmVo();
        vo.data = listCommonCellData;
        // Nothing is sent to the server until the dialog calls OnDecomposeConfim.
        vo.OnConfirm = OnDecomposeConfim;

        UIViewSwitcher.LoadToState(UIController.instance.canvasFront.transform, "TipForgeDecomposeConfirm", ViewState.Show, vo, false, false, false, null);
    }

    protected void OnDecomposeConfim()
    {
        LitJson.JsonData json = new LitJson.JsonData();
        List<string> listSubs = new List<string>();

        // Each entry has the form "p_<pid>:1"; with one entry the join below yields, for example,
        // "p_57:1" for pid 57.
        listSubs.Add("p_" + Data.pid + ":1");

        var formulaNums = string.Join(",", listSubs.ToArray());

        json["sub"] = formulaNums;
        // On the reply, the "addWards" string is shown as an award list, then red dots and this
        // page are refreshed.
        SocketController.api("Composite.Decomposite", json, (j) =>
        {
            string addWards = (string)j["addWards"];
            DataPort.tip.ViewAwardList(addWards);
            HeroUpgrade.instance.UpdateUIRed();
            UpdateUI();
        }, true);

    }

    void OnHeroUpExpHide()
    {
        UpdateUI();
        HeroUpgrade.instance.UpdateUIRed();
    }

    public void OpenPropertyDetailView()
    {
        UIViewSwitcher.LoadToState(UIController.instance.canvasFront.transform, "HeroUpPropDetail", ViewState.Show, data);
    }

    public void OnClickBtnDeformation()
    {
        // Drops the follow object tied to this pet, then hides the whole HeroUpgrade view.
        HeroController.Instance.OnRemoveFollowObjWithUserPet(data);
        UIViewSwitcher.SetState("HeroUpgrade", ViewState.Hide, null);
    }

    /// <summary>
    /// The card and the model swap visibility so only one shows at a time; OnClickShowHeroCard does
    /// the reverse.
    /// </summary>
    public void OnClickHideHeroCard(HeroCard card)
    {
        model.gameObject.SetActive(true);
        heroCard.gameObject.SetActive(false);
    }

    public void OnClickShowHeroCard()
    {
        model.gameObject.SetActive(false);
        heroCard.gameObject.SetActive(true);
    }
}
