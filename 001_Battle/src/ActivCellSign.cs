/*
 * Shows one day of the weekly or monthly sign-in list. setData splits the day's normal prizes and
 * VIP prize entries. It also reads the day status, last sign date and sign count from the first
 * user sign record, picking week or month fields by config type. updataUI sets the title and the
 * combined award list, and chooses whether the sign button, the disabled button or the completed
 * mark is shown. For each award cell, newObjCB labels the cells that come after the normal prizes
 * as VIP rewards. Clicking sends the week or day sign request, and the reply only displays the
 * awards received.
 */
using UnityEngine;
using UnityEngine.UI;
using LitJson;

/// <summary>
/// 月签到 ,周签到
/// </summary>
public class ActivCellSign : MonoBehaviour
{
    [SerializeField]
    LanguageLabel txt_title;
    [SerializeField]
    CellItemList viewAward;
    [SerializeField]
    Button btnEnter;
    [SerializeField]
    GameObject btnGetDisable;
    [SerializeField]
    TMPro.TextMeshProUGUI txt_btn;
    [SerializeField]
    GameObject imgComplete;


    int day;
    bool isWeek;
    Base_sign dataBase;

    int statusSign;
    int markTime;
    int signNum;

    string[] prizes;
    string[] prizesVip;

    // Use this for initialization
    void Awake()
    {
        Func.SetGrey(btnGetDisable.gameObject, true);
        viewAward.newObjCB += newObjCB;
    }

    public void setData(Base_sign _baseData)
    {
        dataBase = _baseData;
        day = dataBase.day;
        // Type 0 means weekly; any other type is treated as monthly.
        isWeek = dataBase.type == 0 ? true : false;

        // The length of prizes is the cell index where VIP cells start in newObjCB.
        prizes = dataBase.prize.ToArray(',', true ,true);
        // Each '|'-separated VIP entry is itself comma-separated. Its part 0 is used as the award
        // and its part 1 as the label argument.
        prizesVip = dataBase.property.ToArray('|',true, true);
        string[] statusArr = isWeek ? DataPort.sign.GetDataAll()[0].weekStatus : DataPort.sign.GetDataAll()[0].daysStatus;
        markTime = isWeek ? DataPort.sign.GetDataAll()[0].weekTime : DataPort.sign.GetDataAll()[0].daysTime;
        signNum = isWeek ? DataPort.sign.GetDataAll()[0].weekSignNum : DataPort.sign.GetDataAll()[0].daysSignNum;
        // Statuses are indexed from day 1, so day must be between 1 and the length of the status
        // array.
        string statusStr = statusArr[day - 1];
        statusSign = int.Parse(statusStr);
        updataUI();
    }

    void updataUI()
    {
        imgComplete.gameObject.SetActive(false);
        txt_title.text = isWeek ? Language.Get(17021, new string[] { day.ToString() }) : Language.Get(17022, new string[] { day.ToString() });
        string pv = dataBase.prize;
        // One award is added per VIP entry after the normal prizes, so cell indexes run through
        // prizes first and then prizesVip.
        for (int i = 0; i < prizesVip.Length; i++)
        {
            pv += "," + prizesVip[i].ToArray('|',true,true)[0].ToArray(',', true,true)[0];
        }
        viewAward.setData(pv,',',true,true);

        // Status 1 or 4 shows the completed mark and hides both buttons.
        if (statusSign == 1 || statusSign == 4)
        {
            imgComplete.gameObject.SetActive(true);
            btnEnter.gameObject.SetActive(false);
            btnGetDisable.gameObject.SetActive(false);
        }
        else if (statusSign == 0)
        {
            txt_btn.text = Language.Get(17023);
            btnEnter.gameObject.SetActive(true);

            // Server time becomes a yyyyMMdd integer with month and day zero-padded (month 3
            // becomes "03"), so it can be compared numerically with markTime.
            System.DateTime time = Func.GetTime(GameVO.TIME_SERVER_TIMESTAMP.ToString());
            string Month = time.Month.ToString().Length == 1 ? "0" + time.Month : time.Month.ToString();
            string Day = time.Day.ToString().Length == 1 ? "0" + time.Day : time.Day.ToString();
            int markMaxTime = markTime;
            int currentTime = int.Parse(time.Year + Month + Day);
            // Signing is enabled only if the last sign date is before today and this day directly
            // follows signNum. For example, signNum 2 enables only day 3; every other status-0 day
            // shows the greyed disabled button.
            if (!(markMaxTime >= currentTime) && (signNum + 1) == day && statusSign == 0)
            {
                btnEnter.gameObject.SetActive(true);
                btnGetDisable.gameObject.SetActive(false);
            }
            else if (statusSign == 0)
            {
                btnEnter.gameObject.SetActive(false);
                btnGetDisable.gameObject.SetActive(true);
            }
        }
        else if (statusSign == 3)
        {
            // Status 3 keeps the button active with its own label, and newObjCB greys this day's
            // non-VIP award cells.
            txt_btn.text = Language.Get(17024);
            btnEnter.gameObject.SetActive(true);
            btnGetDisable.gameObject.SetActive(false);
        }
    }

    void newObjCB(GameObject _parent, CommonCell comCell, int index)
    {
        comCell.setGrey(false);
        comCell.transform.SetParent(_parent.transform.Find("contParent"), false);
        GameObject contTxt = _parent.transform.Find("contTxt").gameObject;
        // An index past the normal prizes maps into prizesVip. With 3 prizes, index 4 is VIP entry
        // 1; indexes past both lists are treated like normal cells.
        if (index >= prizes.Length)
        {
            int i = index - prizes.Length;
            if (i < prizesVip.Length)
            {
                string pv = prizesVip[i];
                contTxt.gameObject.SetActive(true);
                Text txt = contTxt.transform.Find("Text").gameObject.GetComponent<Text>();
                txt.text = Language.Get(17025, new string[] { pv.ToArray(',',true,true)[1] });
            }
            else
            {
                if (statusSign == 3)
                {
                    comCell.setGrey(true);
                }
                contTxt.gameObject.SetActive(false);
            }
        }
        else
        {
            if (statusSign == 3)
            {
                comCell.setGrey(true);
            }
            contTxt.gameObject.SetActive(false);
        }
    }

    public void OnClickBtn()
    {
        JsonData json = new JsonData();
        if (isWeek)
        {
            // The weekly request sends an empty payload; the monthly one also sends the day.
            SocketController.api("Sign.signWeek", json, callback, true);
        }
        else
        {
            json["day"] = day;
            print("天数" + day);
            SocketController.api("Sign.signDays", json, callback, true);
        }
    }

    void callback(JsonData p)
    {
        // The award list is shown only when the reply carries "addWards".
        if (p != null && p.Keys.Contains("addWards"))
        {
            DataPort.tip.ViewAwardList(p["addWards"].ToString());
        }
    }
}
