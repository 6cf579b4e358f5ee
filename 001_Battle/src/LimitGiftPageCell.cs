/*
 * A tab row for one gift, which writes the gift title into both the selected and the unselected
 * label. SetCurrStatus shows obj_btn[0] when selected and obj_btn[1] otherwise, so the array needs
 * two entries. OnClickSelect hands the row's data to OnClickPage when a handler is set.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class LimitGiftPageCell : UIDataController<LimitGiftPageCellVo>
{
    [SerializeField]
    TextMeshProUGUI txt_title;

    [SerializeField]
    TextMeshProUGUI txt_titleNon;

    [SerializeField]
    GameObject[] obj_btn;
    public  System.Action<LimitGiftPageCellVo> OnClickPage;

    public override void UpdateUI()
    {
        base.UpdateUI();
        string title=Data.user_data.title;
        txt_titleNon.text = title;
        txt_title.text = title;
    }

    public void SetCurrStatus(bool isSelect)
    {
        obj_btn[0].SetActive(isSelect);
        obj_btn[1].SetActive(!isSelect);
    }

    public void OnClickSelect()
    {
        if (OnClickPage != null)
        {
            OnClickPage(Data);
        }
    }

}



public class LimitGiftPageCellVo
{
    public User_charge_gift user_data;

}
