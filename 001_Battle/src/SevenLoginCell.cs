/*
 * Shows one User_activity_7th entry: its name, its awards, and either a received mark or a claim
 * button. The button is greyed unless islogin is 1, and claim clicks are passed on through the
 * stored callback.
 */
using Spine.Unity;
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class SevenLoginCell : MonoBehaviour
{
    [SerializeField] private LanguageLabel txtName;
    [SerializeField] private Image imgComplete;
    [SerializeField] private Button btnGet;
    [SerializeField] private CellItemList cellItemList;

    private Action<User_activity_7th> callBack;
    private User_activity_7th data;

    public void SetContent(User_activity_7th _data, Action<User_activity_7th> _callBack)
    {
        data = _data;
        callBack = _callBack;
        txtName.text = data.BaseActivity7th.name;

        if (data.isreceive == 1)       //1： 领取
        {
            imgComplete.gameObject.SetActive(true);
            btnGet.gameObject.SetActive(false);
        }
        else
        {
            imgComplete.gameObject.SetActive(false);
            btnGet.gameObject.SetActive(true);

            // A button greyed for an islogin value other than 1 or 0 still passes the click check,
            // because OnClickGetPrize blocks only islogin 0.
            if (data.islogin == 1)       //1/符合条件
            {
                Func.SetGrey(btnGet.gameObject, false, true, true);
            }
            else
            {
                Func.SetGrey(btnGet.gameObject, true, true, true);
            }
        }
        // The awards are rebuilt on every call, in either state.
        cellItemList.setData(data.BaseActivity7th.award, ',', true, true, true);
    }

    public void OnClickGetPrize()
    {
        // Only islogin 0 stops the call; the callback receives the same entry that was given to
        // SetContent.
        if (data.islogin == 0)
        {
            return;
        }

        if (callBack != null)
        {
            callBack(data);
        }
    }
}
