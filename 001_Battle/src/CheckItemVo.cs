/*
 * Holds one cost entry for display. Setting Cost parses it through CommonCellData into an icon
 * bundle, an asset name and a required count, and for items it looks up the owned count in the
 * user bag. MaxNum caps the displayed count and is 99 unless changed.
 */
using System;
public class CheckItemVo
{
    private string cost;
    public int curNum;
    public int needNum;
    private int maxNum = 99;

    public string Cost
    {
        get { return cost; }
        set
        {
            cost = value;
            LoadData();
        }
    }

    public int MaxNum
    {
        get { return maxNum; }
        set
        {
            maxNum = value;
        }
    }

    public bool canClick = true;
    public string assetBundle = string.Empty;
    public string asset = string.Empty;

    public void LoadData()
    {
        CommonCellData ccd = new CommonCellData(cost);
        assetBundle = ccd.urlPicBundle;
        asset = ccd.urlPic;
        Type t = ccd.originData.GetType();
        needNum = ccd.num;
        // curNum is refreshed only for Base_item costs. For other types it keeps its previous
        // value, which is 0 for a new Vo.
        if (t == typeof(Base_item))
        {
            Base_item bi = ccd.originData as Base_item;
            User_item ui = DataPort.item.GetUserBag(bi.id);
            if (ui != null)
            {
                curNum = ui.num;
            }
            else
            {
                curNum = 0;
            }
        }
    }

    public bool IsEnough()
    {
        // A zero owned count never counts as enough, even when needNum is 0.
        return curNum > 0 && curNum >= needNum;
    }
}
