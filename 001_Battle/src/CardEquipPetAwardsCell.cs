/*
 * Shows one reward slot of an equip-pet draw result. UpdateUI builds or reuses a CommonCell for
 * the award and sets the slot's starting look. Play runs the slot's reveal animation, and
 * OnAnimatorComplete adds effects and reports back through AniComplete. itype is cached in
 * UpdateUI and read by Play and OnAnimatorComplete, so Data must be assigned before Play. In skip
 * mode the slot appears at once with no reveal.
 */
using System;
using UnityEngine;

public class CardEquipPetAwardsCell : UIDataController<CardEquipPetAwardsCellVo>
{
    [SerializeField]
    private RectTransform rect_cell;
    private CommonCell cell;
    /// <summary>
    /// Keeps the pointer handlers from being bound again when UpdateUI runs with new data on the
    /// same cell.
    /// </summary>
    private bool cellSet;

    [SerializeField]
    private GameObject[] pref_fx;

    [SerializeField]
    private Animator anim;

    [SerializeField]
    private GameObject fx_cirlce;
    public Action<CardEquipPetAwardsCellVo> AniComplete;
    public override void UpdateUI()
    {
        base.UpdateUI();
        itype = Data.GetItype();
        cell = cell == null ? CommonCell.Create(rect_cell) : cell;
        CommonCellData ccd = new CommonCellData(Data.awardItem, 0);
        // Equippet awards of both kinds hide the count badge; other awards keep it.
        ccd.hideNum = (itype == EquippetItemType.EQUIPPET_SPECIAL || itype == EquippetItemType.EQUIPPET_NORMAL ? true : false);
        cell.Data = ccd;
        if (!cellSet)
        {
            cell.onPointerClick = delegate (CommonCell d)
            {
                DataPort.tip.ViewData(d.Data.originData);
            };
            cell.onPointerDown = delegate (CommonCell d)
            {

            };
            cell.onPointerUp = delegate (CommonCell d)
            {

            };
            cell.onPointerExit = delegate (CommonCell d)
            {

            };
            cellSet = true;
        }

        // The animator stays off until a reveal is needed, so a non-skip slot stays hidden and
        // still until Play.
        anim.enabled = false;
        if (Data.IsSkip)
        {
            anim.enabled = true;
            rect_cell.gameObject.SetActive(true);
            if (itype == EquippetItemType.EQUIPPET_SPECIAL)
            {
                SetCircleEff(true);
                // In skip mode special awards go straight to the idle pose with the circle effect,
                // which is how they look after a full reveal.
                anim.Play(ANI_IDEL, 0, 0);
            }
            else
            {
                SetCircleEff(false);
            }
        }
        else
        {
            rect_cell.gameObject.SetActive(false);
            SetCircleEff(false);
        }
    }

    private static string ANI_NORMAL = "EquipPetAwards_On_1";
    private static string ANI_ONLY = "EquipPetAwards_On_2";
    private static string ANI_IDEL = "EquipPetAwards_Idle";

    public void Play()
    {
        rect_cell.gameObject.SetActive(true);
        anim.enabled = true;
        anim.Play(itype == EquippetItemType.EQUIPPET_SPECIAL ? ANI_NORMAL : ANI_ONLY, 0, 0);
    }

    private int itype;
    public void OnAnimatorComplete()
    {
        if (itype == EquippetItemType.EQUIPPET_SPECIAL)
        {
            SetEff();
        }
        if (AniComplete != null)
        {
            AniComplete.Invoke(Data);
        }
    }

    private void SetEff()
    {
        ObjectPoolManager.Spawn(pref_fx[0], this.transform, 2f);
        SetCircleEff(true);
    }

    private void SetCircleEff(bool value)
    {
        fx_cirlce.SetActive(value);
    }

    private void OnDestroy()
    {
        if (cell != null)
        {
            cell.Clear();
        }
        AniComplete = null;
    }
}
