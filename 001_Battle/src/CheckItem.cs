/*
 * Shows one cost entry from a CheckItemVo as an icon plus an "owned/needed" count. On click it
 * opens the tip view that shows how to obtain that cost, but only if the entry allows clicks.
 * UpdateUI reads assetBundle, asset, curNum, needNum and MaxNum, which the Vo fills in when its
 * Cost is set.
 */
using LitJson;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using TMPro;

public class CheckItem : UIDataController<CheckItemVo>, IPointerClickHandler
{
    [SerializeField]
    private Image img_item;
    [SerializeField]
    private TextMeshProUGUI txt_cost;

    public override void UpdateUI()
    {
        base.UpdateUI();
        img_item.sprite = LoadManager.GetBundleAsset<Sprite>(Data.assetBundle, Data.asset);
        img_item.SetNativeSize();
        // An owned count below needNum is wrapped in a red rich-text tag. An owned count above
        // MaxNum is shown capped with a "+". For example, curNum 120, MaxNum 99 and needNum 5 give
        // "99+/5"; the numbers are formatted by Func.Obj2StringNumber.
        if (Data.curNum >= Data.needNum)
        {
            if (Data.curNum > Data.MaxNum)
            {
                txt_cost.text = Func.Obj2StringNumber(Data.MaxNum, -1) + "+/" + Func.Obj2StringNumber(Data.needNum, -1);
            }
            else
            {
                txt_cost.text = Func.Obj2StringNumber(Data.curNum, -1) + "/" + Func.Obj2StringNumber(Data.needNum, -1);
            }
        }
        else
        {
            if (Data.curNum > Data.MaxNum)
            {
                txt_cost.text = "<color=red>" + Func.Obj2StringNumber(Data.MaxNum, -1) + "+</color>/" + Func.Obj2StringNumber(Data.needNum, -1);
            }
            else
            {
                txt_cost.text = "<color=red>" + Func.Obj2StringNumber(Data.curNum, -1) + "</color>/" + Func.Obj2StringNumber(Data.needNum, -1);
            }
        }
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        if (Data.canClick)
        {
            DataPort.tip.ViewGetWayTo(Data.Cost);
        }
    }
}
