/*
 * Shows one wish cost. It parses costData into an item id and a required count, looks up the
 * amount the user owns, and sets the icon from the item's index property.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class WishCellMatrial : UIDataController<WishCellMatrialVo>
{
    [SerializeField] private Sprite[] spr_icon;
    [SerializeField] private Image img_icon;
    [SerializeField] private TextMeshProUGUI txt_num;
    
    public override void UpdateUI()
    {
        base.UpdateUI();

        var cd = new CommonCellData(Data.costData);

        int num = cd.num;
        int iid = cd.baseId;

        Base_item baseItem = DataPort.item.ListBaseItem.Find(d => d.id == iid);
        User_item userItem = DataPort.item.GetUserBag(iid); 

        if (userItem != null)
        {
            // The owned amount must exceed the required count to show normally, so 5/5 is shown in
            // red. Owned amounts above 99 show as 99+, e.g. 150 owned against 10 needed reads
            // 99+/10.
            if (userItem.num > num)
            {
                if (userItem.num > 99)
                {
                    txt_num.text = "99+/" + num;
                }
                else
                {
                    txt_num.text = userItem.num + "/" + num;
                }
            }
            else
            {
                txt_num.text = "<color=#ff0000ff>" + userItem.num + "</color>/" + num;
            }
        }
        else
        {
            // An item that is not in the bag shows a red 0.
            txt_num.text = "<color=#ff0000ff>0</color>/" + num;
        }

        int index = int.Parse(baseItem.propertyData["index"].ToString());
        img_icon.sprite = spr_icon[index];
    }
}

public class WishCellMatrialVo
{
    public string costData;
}
