/*
 * Renders one day cell of the monthly sign-in grid. setData reads the user's status for that day,
 * and updataUI builds a single award cell, creating it once and reusing it afterwards. When the
 * property string has at least two comma parts, a VIP label is shown. Finished days are greyed
 * with a completed mark. Only the next unsigned day can light the select effect: when today has
 * not been signed yet, or when VIP make-up signs remain. OnDestroy clears the created cell.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 月签到单元
/// </summary>
public class ActivCellSignMth : MonoBehaviour
{
    [SerializeField]
    GameObject vipLabe;
    [SerializeField]
    Text txt_Vip;
    [SerializeField]
    GameObject imgComplete; //已签到
    [SerializeField]
    GameObject cellParent;
    [SerializeField]
    GameObject fxSelect; //光效

    Base_sign data;
    User_sign userData;

    int status; //签到状态;


    CommonCell cell;

    // Use this for initialization
    void Start()
    {

    }

    public void setData(Base_sign _data)
    {
        gameObject.SetActive(true);
        data = _data;
        userData = DataPort.sign.GetDataAll()[0];

        status = userData.GetStatusDaysBuyMth(data.day);
        updataUI();

    }

    void updataUI()
    {
        fxSelect.gameObject.SetActive(false);

        //判断vip
        string info = string.Empty;
        // A property that is null, empty or a single space falls back to the plain prize with no
        // VIP label.
        if (data.property != null && data.property != string.Empty && !data.property.Equals(" "))
        {
            string[] v = data.property.ToArray(',', true, true);
            // With two or more parts, part 0 replaces the prize as the displayed award and part 1
            // fills the VIP label; with one part, data.prize is kept.
            if (v.Length > 1)
            {
                info = v[0];
                txt_Vip.text = Language.Get(17025, new string[] { v[1] });
                vipLabe.gameObject.SetActive(true);
            }
            else
            {
                info = data.prize;
                vipLabe.gameObject.SetActive(false);
            }

        }
        else
        {
            info = data.prize;
            vipLabe.gameObject.SetActive(false);
        }


        CommonCellData commonData = new CommonCellData(info);
        if (cell == null)
        {
            cell = CommonCell.Create(cellParent.transform);
        }
        cell.Data = commonData;

        if (status == 1 || status == 4)
        {
            cell.setGrey(true);
            imgComplete.gameObject.SetActive(true);
        }
        else
        {
            // Only the day right after the number of signed days is checked. For example,
            // mthSignNum 4 checks day 5.
            if (status == 0 && DataPort.sign.data.mthSignNum == data.day - 1)
            {
                bool b = false;
                int signTime = DataPort.sign.data.daysTime;
                System.DateTime time = Func.GetTime(GameVO.TIME_SERVER_TIMESTAMP.ToString());
                string Month = time.Month.ToString().Length == 1 ? "0" + time.Month : time.Month.ToString();
                string Day = time.Day.ToString().Length == 1 ? "0" + time.Day : time.Day.ToString();
                int currTimeM = int.Parse(time.Year + Month + Day);
                // daysTime on or after today's yyyyMMdd value means today's normal sign is already
                // used.
                bool isStime = signTime >= currTimeM;
                if (!isStime)//正常时间未签到
                {
                    b = true;
                }
                else
                {
                    Base_vip baseVip = DataPort.vip.SelectFirstBase(DataPort.user.data.vip);
                    // Remaining VIP signs are the VIP level's signNum minus signs already used.
                    // For example, 3 minus 1 leaves 2.
                    int bvipNumber = baseVip.signNum - DataPort.sign.data.signNum; //vip可签到次数
                    // This is the gap between the day of the month and the days signed. On day 7
                    // with 4 signed the gap is 3, which counts as missed days, so the effect
                    // lights if VIP signs remain. Because isStime is always true in this branch, a
                    // gap of exactly 1 also qualifies.
                    int intval = (time.Day - DataPort.sign.data.mthSignNum); //时间差
                    if (intval > 1 || (intval == 1 && isStime))//断签或者第二天签到
                    {
                        if (bvipNumber > 0)//VIP签到次数
                        {
                            b = true;
                        }

                    }
                }

                if (b)
                {
                    fxSelect.gameObject.SetActive(true);
                }
            }

            // Every other status clears the completed mark and removes the grey.
            imgComplete.gameObject.SetActive(false);
            cell.setGrey(false);
        }
    }

    private void OnDestroy()
    {
        if (cell != null)
        {
            cell.Clear();
        }
        cell = null;
    }

}
