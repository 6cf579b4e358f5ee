/*
 * Fills the lucky-game explanation text. It takes the base_explain row with eid 11 and replaces
 * its #num, #cost and #least placeholders with values from the plan's '#'-separated property
 * string and a fixed minimum.
 */
using UnityEngine;
using DarkTonic.MasterAudio;
using System;
using DG.Tweening;
using UnityEngine.UI;
using DB;

public class TipLuckyGameExplainController : UIViewController<Base_plan>
{
    [SerializeField]
    private Text txt_info;
    
    void Start()
    {
       
    }

    void Update()
    {
       
    }

    public override void UpdateUI()
    {
        base.UpdateUI();
        updateUITextInfo();
    }

    void updateUITextInfo() {
        string startTime = Func.GetTime(Data.time_s.ToString()).ToString("yyyy年MM月dd日");
        string endTime = Func.GetTime(Data.time_e.ToString()).ToString("yyyy年MM月dd日");
        string[] p = Data.property.ToArray('#');
        string vip = p[3];
        // Property needs at least five '#' fields. Example: a fifth field "a:50,b:60" yields cost
        // "50".
        string cost = p[4].ToArray(',')[0].ToArray(':')[1];
        string least = "2000";
        Base_explain baseExplain = DBManager.I.DBH.SelectFirstDB<Base_explain>("base_explain", "eid=11", "");
        string str = baseExplain.content;
        str = str.Replace("#num",vip);
        str = str.Replace("#cost", cost);
        str = str.Replace("#least", least);
        txt_info.text = str;
    }
}
