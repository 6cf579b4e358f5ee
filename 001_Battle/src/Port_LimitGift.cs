/*
 * Tracks the user's limited charge gift offers, the ggids already seen in loginRed, an open flag
 * and an end time. LoadUserData rebuilds the offer list on each call and reports unseen ggids
 * through OnNewChargeCallBack. It then sorts the list by sort and passes it to OnValueChanged.
 * LoadOpen and SetLoginOpen set the open flag, and IsOpen also treats any loaded offer as open.
 */
using System;
using System.Collections.Generic;
using LitJson;

public class Port_LimitGift:IPort
{
    List<User_charge_gift> _listUserChargeGift = new List<User_charge_gift>();
    
    /// <summary>
    /// Ggids already seen. Entries are only removed when LoadUserData receives no offers.
    /// </summary>
    public List<int> loginRed = new List<int>();
    //结束时间
    public int endTime = -1;
    //是否开启
    private bool isOpen = false;

    public Action<List<User_charge_gift>> OnValueChanged;
    //新品充值
    public Action OnNewChargeCallBack;
    //结束时间
    public Action<int> OnEndTimeNew;
    public Port_LimitGift() { }
    private void LoadUserChargeGiftData(JsonData jd)
    {
        User_charge_gift uc = new User_charge_gift(jd);
        _listUserChargeGift.Add(uc);
    }

    private bool UpdateRedData(JsonData jd)
    {
        // Returns true only for a ggid not yet recorded. With {12} stored, 12 gives false, while
        // 15 is added and gives true.
        var ggid = int.Parse(jd["ggid"].ToString());
        if (loginRed.FindIndex(d => d == ggid) != -1)
        {
            return false;
        }
        loginRed.Add(ggid);

        return true;
    }

    void SortData()
    {
        _listUserChargeGift.Sort(delegate (User_charge_gift x, User_charge_gift y)
        {
            return x.sort.CompareTo(y.sort);
        });
    }

    public void LoadUserData(JsonData jd)
    {

        bool isNewCharge = false;
        // The list is rebuilt from this reply alone, not merged with earlier ones.
        if (_listUserChargeGift != null)
            _listUserChargeGift.Clear();
        if (jd.IsArray)
        {
            for (int i = 0; i < jd.Count; i++)
            {
                LoadUserChargeGiftData(jd[i]);

                if (UpdateRedData(jd[i]))
                {
                    isNewCharge = true;
                }
            }
        }
        else
        {
            LoadUserChargeGiftData(jd);

            if (UpdateRedData(jd))
            {
                isNewCharge = true;
            }


        }


        //记录红黄点的数据
        if (_listUserChargeGift.Count == 0)
        {
            // No offers closes the offer, forgets seen ggids and suppresses the new-charge
            // callback.
            isOpen = false;
            loginRed.Clear();
            isNewCharge = false;
        }

        if (isNewCharge)
        {
            if (OnNewChargeCallBack != null)
            {
                OnNewChargeCallBack();
            }
        }
        SortData();

        // Listeners receive the live list, not a copy.
        if (OnValueChanged != null)
        {
            OnValueChanged(_listUserChargeGift);
        }
    }

    /// <summary>
    /// A non-empty array opens the offer and records its ggids as seen; an empty array closes
    /// it; any value that is not an array opens the offer.
    /// </summary>
    public void LoadOpen(JsonData jd)
    {
        // 如果为空 说明要关闭
        if (jd.IsArray)
        {
            if (jd.Count > 0)
            {
                isOpen = true;
                for (int i = 0; i < jd.Count; i++)
                {
                    int ggid = (int)jd[i];
                    if (loginRed.FindIndex(d => d == ggid) == -1)
                    {
                        loginRed.Add(ggid);
                    }
                }

            }
            else
            {
                isOpen = false;
            }
        }
        else
        {
            isOpen = true;
        }
    }

    //登录后关闭红点
    public void SetLoginOpen()
    {
        isOpen = false;
    }


    public bool IsOpen()
    {
        return isOpen || _listUserChargeGift.Count > 0;
    }

    public List<User_charge_gift> GetListUserChargetGift()
    {
        return _listUserChargeGift;
    }

    public void LoadTime(JsonData jsonData)
    {
        // The value is parsed from its text; -1 is stored but raises no event.
        endTime = int.Parse(jsonData.ToString());
        if (endTime != -1)
        {
            if (OnEndTimeNew != null)
            {
                OnEndTimeNew(endTime);
            }
        }
    }

    public void Destroy()
    {
        // Sets the list to null and resets the callbacks, end time and open flag; loginRed is
        // kept.
        if (_listUserChargeGift != null)
            _listUserChargeGift.Clear();
        _listUserChargeGift = null;
        OnValueChanged = null;
        OnNewChargeCallBack = null;
        OnEndTimeNew = null;
        endTime = -1;
        isOpen = false;
    }
}
