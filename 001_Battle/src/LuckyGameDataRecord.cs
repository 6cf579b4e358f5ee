/*
 * Formats a row of the player's own draw log. The time elapsed since the entry is shown in red
 * brackets and combined with the entry content through text 48053. The file also declares an empty
 * value class and a colour table.
 */
using UnityEngine;
using UnityEngine.UI;
using LitJson;
using System;

public class LuckyGameVoDataVo
{
}

public class LuckyGameDataRecordColor
{
    public static string[] COLOR_QUALITY = new string[] { "0x00ff00ff", "0x00ff00ff", "0x00ff00ff", "0x00ff00ff", "0x00ff00ff", "0x00ff00ff" };
}

public class LuckyGameDataRecord : UIDataController<User_wheel_log>
{
    [SerializeField]
    Text txt_info;
    public override void UpdateUI()
    {
        base.UpdateUI();
        txt_info.text = FormatString();
    }
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
    }

    /// <summary>
    /// Elapsed time is server time minus entry time, so past entries give a positive value.
    /// </summary>
    protected virtual string FormatString()
    {
        int diffTime = Singleton.Instance.curServerTime - Data.time;

        string str = "[<color=\"#ff0000\">" + Func.dateFormat("about",diffTime,false,true) + "</color>]";
        return Language.Get(48053, new string[] { str, Data.content }, '#');
    }
}
