/*
 * On Awake, fills txt_info with text 366 carrying the hatch_time of the first ride whose isHatch
 * is above zero, formatted by Func.dateFormatDay; it uses 0 when there is none.
 */
using System;
using TMPro;
using UnityEngine;

public class TipRideAnimation : MonoBehaviour
{
    [SerializeField]
    TextMeshProUGUI txt_info;

    void Awake()
    {
        var ride = DataPort.ride.ListBase.Find((d)=>d.isHatch > 0);
        int hatch_time = 0;
        if (ride != null)
        {
            hatch_time = ride.hatch_time;
        }
        var str = Func.dateFormatDay(hatch_time);
        txt_info.text = Language.Get(366, new string[] { str }, '#');
    }
}
