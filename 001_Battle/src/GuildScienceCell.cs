/*
 * Renders one guild science row from its base_guild_science table row and a GuildScienceCellVo
 * holding sid, level and progress. UpdateUI works out the current and next effect values from the
 * comma-separated count column and shows upgrade progress against the next level's exp. It enables
 * the donate button only while the guild's level meets the next level's requirement, and at the
 * last level it shows the full marker instead. The button passes the science id and the icon's
 * world position to OnClickAddContribute, which the list controller assigns each time it binds a
 * cell.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using LitJson;
using DB;
using UnityEngine.Events;

public class GuildScienceCell : UIDataController<GuildScienceCellVo> {
    [SerializeField] private Image icon;
    [SerializeField] private Text txt_name;
    [SerializeField] private Text txt_info;
    [SerializeField] private Text txt_condition;
    [SerializeField] private UISliderController slider;
    [SerializeField] private Text txt_prog;
    [SerializeField] private TextMeshProUGUI txt_buttonInfo;
    [SerializeField] private GameObject objFull;
    [SerializeField] private Button objButton;
    [SerializeField] private GameObject objSlider;
    /// <summary>
    /// Receives the science id and the icon's world position, so the caller can spawn a click
    /// effect at the icon.
    /// </summary>
    public Action<int, Vector3> OnClickAddContribute;

    [SerializeField] private Sprite[] boardQuality;
    [SerializeField] private Image board;
    [SerializeField] private TextMeshProUGUI txt_lv;
    void Start() {
    }

    // Update is called once per frame
    void Update() {

    }

    public override void UpdateUI() {
        base.UpdateUI();
        Base_guild_science bgs = DBManager.I.DBH.SelectFirstDB<Base_guild_science>("base_guild_science",
                                                                                    "id=" + Data.sid.ToString(),
                                                                                    string.Empty);
        DataPort.func.IconGuild(icon, bgs.urlPic);
        txt_name.text = bgs.name;

        txt_lv.text = Language.Get(47) + Data.lv;
        string[] content = bgs.count.ToArray(',');
        // The current effect value is count entry lv, clamped to the last entry once lv runs past
        // the list; with count "5,10,15", lv 1 gives "10" and lv 5 gives "15".
        var str = Data.lv + 1 <= content.Length ? content[Data.lv] : content[content.Length - 1];
        var value = DataPort.guild.userGuild.lv;
        var bgData = DBManager.I.DBH.SelectFirstDB<Base_guild>("base_guild", "lv=" + value, string.Empty);
        // Science 1 adds the max column of the base_guild row for the guild's current level to the
        // parsed count, so an entry of 10 with a max of 20 shows "30".
        if(Data.sid == 1)
        {
            str = Data.lv + 1 <= content.Length ? (int.Parse(content[Data.lv]) + bgData.max).ToString() : (int.Parse(content[content.Length - 1]) + bgData.max).ToString() ;
        }
        txt_info.text = FormatInfo(bgs.info, str);

        string[] exp = bgs.exp.ToArray(',');
        string[] gl = bgs.guildLv.ToArray(',');
        int id = Data.lv + 1;

        // Only the second ':'-separated part of the cost column is shown on the button.
        string[] cost = bgs.cost.ToArray(':');
        string num = cost[1];
        txt_buttonInfo.text = Language.Get(23165, new string[] { num }); 

        // A next level exists only while lv + 1 indexes into exp, the same bound the list
        // controller checks before it donates.
        if (id < exp.Length) {
            //升级进度条                
            int max = int.Parse(Data.lv + 1 < exp.Length ? exp[Data.lv + 1] : exp[exp.Length - 1]);
            UpdateSliderProp(Data.progress, max);
            txt_prog.text = Func.Obj2StringNumber(Data.progress) + "/" + Func.Obj2StringNumber(max);

            // The guild level must reach the guildLv entry for the next level; this one flag
            // drives the condition text, the button's enabled state and its grey look.
            bool bl = DataPort.guild.userGuild.lv >= int.Parse(gl[id]);
            string color = "#5F1600FF";
            // Reads content[lv+1] when it exists and falls back to the last entry otherwise.
            string skillNum = Data.lv + 1 < content.Length ? content[Data.lv + 1] : content[content.Length - 1];
            if (Data.sid == 1) {
                skillNum = Data.lv + 1 < content.Length ? (int.Parse(content[Data.lv + 1]) + bgData.max).ToString() : (int.Parse(content[content.Length - 1]) + bgData.max).ToString();
            }
            string info = FormatNextInfo(bgs.nextInfo, skillNum);
            txt_condition.text = bl ? Language.Get(23166, new string[] { color, info }, '*') : Language.Get(23167, new string[] { color, gl[id] }, '*');
            objSlider.SetActive(true);
            objFull.SetActive(false);

            objButton.enabled = bl ? true : false;
            Func.SetGrey(objButton.gameObject, bl ? false : true);
        }
        else {
            //满级
            objSlider.SetActive(false);
            objFull.SetActive(true);
            txt_condition.text = string.Empty;

            Func.SetGrey(objButton.gameObject, true);
            objButton.enabled = false;
        }
        // The frame sprite is picked by the quality listed for the current level, so ListQuility
        // needs an entry for every reachable lv.
        board.sprite = boardQuality[int.Parse(bgs.ListQuility[Data.lv])];
    }

    void UpdateSliderProp(int progress, int max) {
        // Division is done in float: progress 150 over max 100 gives 1.5, which is clamped to a
        // full bar; a max of 0 with non-negative progress also ends at 1 instead of throwing.
        float prop = (1.0f * progress) / max;
        slider.fillAmount = prop < 1 ? prop : 1;
    }

    public void OnClickBtnAddContribute() {
        if (OnClickAddContribute != null) {
            OnClickAddContribute.Invoke(Data.sid, icon.transform.position);
        }
    }

    /// <summary>
    /// Both formatters put the value in place of every "#i" in the template text.
    /// </summary>
    string FormatNextInfo(string data, string str) {
        return data.Replace("#i", str);
    }

    string FormatInfo(string data, string str) {
        return data.Replace("#i", str);
    }
    private void Destroy() {
        OnClickAddContribute = null;
    }
}

public class GuildScienceCellVo {
    public int sid;
    public int progress;
    public int lv;
}
