/*
 * Shows one rise material as an icon with an owned/needed count. The item string has the form
 * type_id:count, and only type "i" entries get a count, looked up among the user's items of type
 * 5. Tapping the icon opens the item's data tip and stores the string in RaidsBase.awardNeed.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class EquipRiseStoneCellVo
{
    public string item;  // i_4:1
    public EquipRiseStoneCellVo()
    {
    }
}

public class EquipRiseStoneCell : UIViewController<EquipRiseStoneCellVo>
{
    private CommonCell commonCell;

    [SerializeField]
    private Transform transCommonCell;

    [SerializeField]
    private TextMeshProUGUI txtNum;


    public override void UpdateUI()
    {
        base.UpdateUI();
        CommonCellData csd = new CommonCellData(Data.item);
        // The icon's own number is hidden because txtNum shows the owned/needed count.
        csd.hideNum = true;
        if (commonCell == null)
        {
            commonCell = CommonCell.Create(transCommonCell, csd);
            commonCell.onPointerClick = onPointerClick;
        }
        else
        {
            commonCell.Data = csd;
        }

        // Example: "i_2:3" gives type "i", id "2" and a need of "3".
        string[] idTypetNumStr = Data.item.ToArray(':', true, true);  //“i_2:3”
        string[] idTypeStr = idTypetNumStr[0].ToArray('_', true, true);  //['i','2']

        string type = idTypeStr[0];
        string id = idTypeStr[1];
        string neednum = idTypetNumStr[1];

        // For other types txtNum keeps the text from the previous binding.
        if (type == "i") //道具
        {
            int iid = Convert.ToInt32(id);
            User_item ui = DataPort.item.GetAllUserByType(5).Find(delegate (User_item d)
            {
                return d.iid == iid;
            });
            txtNum.text = FormatTextData(ui, int.Parse(neednum));
        }
    }

    void onPointerClick(CommonCell obj)
    {
        WeakTip.onClickBtnNext(this.gameObject,"TipEquipMaterial");
        DataPort.tip.ViewData(obj.Data.originData);
        RaidsBase.awardNeed = Data.item;
    }

    /// <summary>
    /// Examples with a need of 3: owning 2 gives "2/3" with the 2 in red; owning 150 gives "99+/3";
    /// owning nothing gives a red "0/3". The red shortfall check runs before the 99+ cap.
    /// </summary>
    private string FormatTextData(User_item ui, int needNum)
    {
        string str = string.Empty;
        if (ui != null)
        {
            string nnn = ui.num.ToString();
            if (ui.num < needNum)
            {
                nnn = "<color=#ff0000ff>" + nnn + "</color>";
            }
            else if (ui.num > 99)
            {
                nnn = "99+";
            }

            str = nnn + "/" + needNum;
        }
        else
        {
            str = "<color=#ff0000ff>0</color>" + "/" + needNum;
        }

        return str;
    }

    void OnDestroy()
    {
        if (commonCell != null)
        {
            commonCell.Clear();
        }
        commonCell = null;
    }

    public CommonCell CommomCell
    {
        get { return commonCell; }
    }
}
