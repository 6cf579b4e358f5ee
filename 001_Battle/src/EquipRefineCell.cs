/*
 * A list cell for one equip's refine progress. It shows the equip in a CommonCell, a text of its
 * rank against the level it must reach, and a slider of that ratio; clicking the cell closes the
 * EquipMaster window and opens the refine view for that equip's type. EquipRefineCellVo carries
 * the equip and the target level.
 */
using UnityEngine;
using UnityEngine.UI;

public class EquipRefineCell : UIViewController<EquipRefineCellVo>
{
    private CommonCell cell;
    [SerializeField]
    Transform cellTransform;
    [SerializeField]
    Text txt_level;
    [SerializeField]
    UISliderController slider;

    /// <summary>
    /// 更新界面
    /// </summary>
    public override void UpdateUI()
    {
        base.UpdateUI();
        // The CommonCell is created once and reused on later updates by swapping its data.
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
        int nextMinLv = GetNextLv(Data.uEquip.rank, Data.minLv);
        txt_level.text = Language.Get(Language.LanKeys.Equip_RefineLv, Data.uEquip.rank.ToString(), nextMinLv.ToString());
        // Fill is rank over target, capped at 1: rank 15 against 20 gives 0.75, and rank 25 gives
        // 1.
        float value = (float)Data.uEquip.rank / nextMinLv;
        slider.fillAmount = value > 1 ? 1 : value;

    }

    private void onCellPointerClick(CommonCell obj)
    {
        MainController.CloseUI("EquipMaster", true);
        if (HeroEquipController.instance != null)
        {
            HeroEquipController.instance.OpenRefinethenUI(Data.uEquip.BaseEquip.type);
        }
    }

    private int GetNextLv(int lv, int currentMinLv)
    {
        // Returns the passed target unchanged; lv is not used.
        return currentMinLv;
    }
    void OnDestroy()
    {
        if (cell != null)
        {
            cell.Clear();
        }

    }


}

public class EquipRefineCellVo
{
    public User_equip uEquip;
    public int minLv;
    public void Clear()
    {
        uEquip = null;
    }
}
