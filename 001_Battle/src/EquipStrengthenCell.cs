/*
 * Shows one equipment piece with its level against a target level, as text and as a fill bar.
 * Clicking it closes the EquipMaster view and asks HeroEquipController to open strengthening for
 * that equipment type.
 */
using FluorineFx;
using UnityEngine;
using UnityEngine.UI;

public class EquipStrengthenCell : UIViewController<EquipStrengthenCellVo>
{
    private CommonCell cell;
    [SerializeField]
    Transform cellTransform;
    [SerializeField]
    Text txt_level;
    [SerializeField]
    UISliderController slider;

    #region
    #endregion

    #region Logic Method

    public override void UpdateUI()
    {
        base.UpdateUI();
        // The inner cell is created once and afterwards only given new data.
        if (cell == null)
        {
            CommonCellData data = new CommonCellData(Data.uEquip);
            cell = CommonCell.Create(cellTransform, data);
        }
        else
        {
            cell.Data = new CommonCellData(Data.uEquip);
        }
        cell.onPointerClick = onCellPointerClick;

        int nextLv = GetNextLv(Data.uEquip.lv, Data.minLv);
        txt_level.text = Language.Get(12068, new string[] { Data.uEquip.lv.ToString(), nextLv.ToString() }, '#');
        // Example: lv 30 with minLv 40 gives 0.75; a level above the target is capped at 1.
        float p = ((float)Data.uEquip.lv) / nextLv;
        slider.fillAmount = p > 1 ? 1 : p;
    }

    void onCellPointerClick(CommonCell obj)
    {
        //选择栏位时，关闭该界面，表示挑选完栏位装备
        MainController.CloseUI("EquipMaster", true);

        if (HeroEquipController.instance != null)
        {
            HeroEquipController.instance.OpenStrengthenUI(Data.uEquip.BaseEquip.type);
        }
    }

    /// <summary>
    /// Returns the target minLv unchanged; the current level is ignored.
    /// </summary>
    int GetNextLv(int lv, int currentMinLv)
    {
        return currentMinLv;
    }
    void OnDestroy()
    {
        if (cell != null)
        {
            cell.Clear();
        }
    }
    #endregion
}

public class EquipStrengthenCellVo
{
    public User_equip uEquip;
    public int minLv;

    public void Clear()
    {
        uEquip = null;
    }
}
