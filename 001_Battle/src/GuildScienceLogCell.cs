/*
 * Shows one guild science log entry as a single localized line built from the player name, science
 * name, amount and time, the time formatted as year-month-day hours:minutes:seconds.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class GuildScienceLogCell : UIViewController<GuildScienceLogCellVo> {
    [SerializeField] private TextMeshProUGUI txt_info;

    // Use this for initialization
    void Start() {

    }

    // Update is called once per frame
    void Update() {

    }

    public override void UpdateUI() {
        base.UpdateUI();
        txt_info.text = Language.Get(23171, new string[] { Data.playerName, Data.sname, Data.num.ToString(), Func.GetTime(Data.time.ToString()).ToString("yyyy-MM-dd HH:mm:ss") });
    }
}

public class GuildScienceLogCellVo {
    public int sid;
    public string sname;
    public string playerName;
    public int time;
    public int num;
}
