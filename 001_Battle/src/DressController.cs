/*
 * Grid list controller for the dress items on the current page, filtered to open entries usable by
 * the role's career. Its cells route purchase-source buttons to either the card-draw view or an
 * activity view. Instance is set in Awake and cleared on destroy so cells and the detail panel can
 * reach it. OnAfterShow rebuilds dataList before reloading, and clicking a dress fills the shared
 * DressDetailController and activates it.
 */
using System;
using UnityEngine;

public class DressController : GridDataListController<Base_dress>
{
    /// <summary>
    /// Static reference that is null outside the Awake-to-OnDestroy lifetime of the controller.
    /// </summary>
    public static DressController Instance = null;

    public DressDetailController dressDetailController; // 装备数据
    protected User_pet role;
    public int currentPage;
    public Action<bool> OnDressDestroy;

    protected override void Awake()
    {
        base.Awake();

        Instance = this;

        // role is captured once here, and GetData reads the career from this cached pet.
        role = DataPort.user.Role;
    }

    protected override void OnAfterShow()
    {
        base.OnAfterShow();

        // Data is refetched before Reload, so a changed currentPage or ownership shows up each
        // time the view appears.
        GetData();
        Reload();
    }

    protected override void OnBeforeShow()
    {
        base.OnBeforeShow();
    }

    public virtual void GetData()
    {
        int career = role.BasePet.career;
        // Keeps entries whose part equals currentPage, whose isOpen is 1, and whose career is 0 or
        // equals the role's; e.g. with role career 2, entries with career 0 or 2 pass and career 3
        // is dropped.
        dataList = DataPort.dress.ListBaseDress.FindAll((Base_dress d) => {return d.part == currentPage && d.isOpen == 1 && (d.career == 0 || d.career == career); });
    }

    protected override void OnUpdateCell(RectTransform cell, int i)
    {
        // Cells here are DressSuitListCell, and every reload re-assigns both callbacks.
        var cc = cell.GetComponent<DressSuitListCell>();
        cc.Data = dataList[i];
        cc.OnClickGoToCardDrawAct=OnClickGoToCardDraw;
        cc.OnClickGoToPlan=OnClickGoToPlan;
    }
    void OnClickGoToPlan(Base_dress dr)
    {
        // GoToPlan runs only when CommonAPI.IsHas returns false for this handler and dress.
        if (!CommonAPI.IsHas(GoToPlan, dr))
            GoToPlan(dr);
    }
    public void OnClickGoToCardDraw(Base_dress dr)
    {
        // Here IsHas is checked with null instead of the dress.
        if (!CommonAPI.IsHas(GoToCardDraw, null))
            GoToCardDraw(dr);
    }
    void GoToCardDraw(object obj)
    {
        // The argument is ignored; the card-draw view always opens with DrawHeroCardV2.Type_Card.
        MainController.OpenUI(ViewName.ChouCardV2,null, DrawHeroCardV2.Type_Card);
    }
    void GoToPlan(object obj)
    {

        Base_dress dr = obj as Base_dress;
        if (dr != null)
        {
            // A result of 1 opens the activity view for propertyPlan. Otherwise, dresses with
            // isPokedex above 0 fall back to card draw, and the rest show message 48001.
            DataPort.activity.IsOpen(dr.propertyPlan, (int result) =>
            {
                if (result == 1)
                {
                    ActivityYYOpenVo vo = new ActivityYYOpenVo();
                    vo.param = dr.propertyPlan;
                    MainController.OpenUI(ViewName.ActivityYY, null, vo);
                }
                else
                {
                    if (dr.isPokedex > 0)
                    {
                        MainController.OpenUI(ViewName.ChouCardV2, null, DrawHeroCardV2.Type_Card);
                    }
                    else
                        DataPort.tip.ViewSys(Language.Get(48001));
                }
            });


        }
    }



    public void OnClickDressBase(Base_dress d)
    {
        dressDetailController.Data = d;
        dressDetailController.gameObject.SetActive(true);
    }

    public void OnClickDressComCell(DressComCell c)
    {
        dressDetailController.Data = c.Data;
        dressDetailController.gameObject.SetActive(true);
    }

    public override void OnDestroy()
    {
        base.OnDestroy();

        Instance = null;
        // Listeners receive true when the controller is destroyed.
        if (OnDressDestroy != null)
        {
            OnDressDestroy(true);
        }
    }
}
