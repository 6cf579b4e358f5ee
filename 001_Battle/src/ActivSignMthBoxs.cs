/*
 * Shows the monthly sign-in reward boxes and the overall progress bar. Awake subscribes to sign
 * data changes and OnDestroy unsubscribes. setData therefore runs in Start and after every change,
 * reloading the user record and box statuses, while the box config is cached on the first call.
 * updataUI sets progress as signed days over the last box's day. For each box it picks that box's
 * colour sprite set and one of three states. A claimable box click sends GetAddupAward, throttled
 * by server time; other boxes show a prize preview.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

/// <summary>
/// 月签到宝箱
/// </summary>
public class ActivSignMthBoxs : MonoBehaviour {
    [SerializeField]
    TextMeshProUGUI[] txtNums; //天数
    [SerializeField]
    GameObject[] fxOpens; //宝箱光效
    [SerializeField]
    Sprite[] boxStatus; //宝箱状态-紫
    [SerializeField]
    Sprite[] boxStatus1; //宝箱状态-蓝
    [SerializeField]
    Sprite[] boxStatus2; //宝箱状态-绿
    [SerializeField]
    Sprite[] boxStatus3; //宝箱状态-橙
    [SerializeField]
    Sprite[] boxStatus4; //宝箱状态-红
    [SerializeField]
    Image[] boxs;//0,1,2,3,4
    [SerializeField]
    UISliderController slide;

    User_sign userData;
    List<Base_sign> baseData;
    string[] status;

    /// <summary>
    /// Server time of the last claim request, used to throttle repeated clicks.
    /// </summary>
    private int currentClickTime;


    private void Awake()
    {
        DataPort.sign.onValueChanged += changeData;
        for (int i = 0; i < fxOpens.Length; i++)
        {
            fxOpens[i].gameObject.SetActive(false);
        }
    }

    // Use this for initialization
    void Start ()
    {
        setData();
    }

    void changeData(User_sign obj)
    {
        setData();
    }

    public void setData()
    {
        userData = DataPort.sign.data;
        status = userData.addUpStatus;
        // Box config is loaded once and kept for later refreshes.
        if (baseData == null)
        {
            baseData = DataPort.sign.BaseSignMthBox;
        }
        updataUI();
    }

    void updataUI()
    {
       // For example, 12 signed days with the last box at day 28 gives about 0.43, clamped to
       // 0..1.
       float sliderNum = (float)userData.mthSignNum / (float)baseData[baseData.Count - 1].day;
        if (sliderNum < 0)
        {
            sliderNum = 0;
        }
        else if (sliderNum > 1)
        {
            sliderNum = 1;
        }
        slide.fillAmount = sliderNum;
        // Index i addresses txtNums, boxs, fxOpens and baseData, so each needs at least as many
        // entries as status; boxes 0 to 4 use their own sprite arrays.
        for (int i = 0; i < status.Length; i++)
        {
            Sprite[] boxStatusTemp = new Sprite[5];
            if (i == 0)
            {
                boxStatusTemp = boxStatus;
            }
            else if (i == 1)
            {
                boxStatusTemp = boxStatus1;
            }
            else if (i == 2)
            {
                boxStatusTemp = boxStatus2;
            }
            else if (i == 3)
            {
                boxStatusTemp = boxStatus3;
            }
            else if (i == 4)
            {
                boxStatusTemp = boxStatus4;
            }

            txtNums[i].text = baseData[i].day + Language.Get(141);
            // Every box's open animation is reset to its start and paused; only claimable boxes
            // resume at speed 1.
            boxs[i].gameObject.GetComponent<Animator>().PlayInFixedTime("baoxiang_open", 0, 0f);
            boxs[i].gameObject.GetComponent<UnityEngine.Animator>().speed = 0;
            // Status 0 with enough signed days is claimable (sprite 1 plus the effect), status 1
            // is claimed (sprite 2), and anything else is locked (sprite 0).
            if (int.Parse(status[i]) == 0 && (userData.mthSignNum >= baseData[i].day))
            {
                boxs[i].sprite = boxStatusTemp[1];
                fxOpens[i].gameObject.SetActive(true);
                boxs[i].gameObject.GetComponent<UnityEngine.Animator>().speed = 1;
            }
            else if (int.Parse(status[i]) == 1)
            {
                boxs[i].sprite = boxStatusTemp[2];
                fxOpens[i].gameObject.SetActive(false);
            }
            else
            {
                boxs[i].sprite = boxStatusTemp[0];
                fxOpens[i].gameObject.SetActive(false);
            }
        }
    }

    public void onClickBox(int index)
    {
        // This uses the same claimable test as updataUI.
        if ((status[index].Equals("0") && (userData.mthSignNum >= baseData[index].day)))
        {
            // Clicks less than 3 curServerTime units after the previous request are ignored.
            if((Singleton.Instance.curServerTime - currentClickTime) < 3)
            {
                return;
            }
            currentClickTime = Singleton.Instance.curServerTime;
            LitJson.JsonData json = new LitJson.JsonData();
            json["index"] = index;
            SocketController.api("Sign.GetAddupAward", json, callback, true);
        }
        else
        {
            // A non-claimable box shows its prize, with a text built from the box's required day.
            TipAwardBox.Show(baseData[index].prize, Language.Get(17034, new string[] { baseData[index].day.ToString() }, '?') + "\n" + Language.Get(17035));
        }
    }

    void callback(LitJson.JsonData obj)
    {
        if (obj != null && obj.Keys.Contains("addWards"))
        {
            DataPort.tip.ViewAwardList(obj["addWards"].ToString());
        }
    }

    public void onClickClose()
    {
        Destroy(gameObject);
    }

    private void OnDestroy()
    {
        DataPort.sign.onValueChanged -= changeData;
    }

}
