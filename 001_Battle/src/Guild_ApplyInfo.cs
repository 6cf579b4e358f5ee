/*
 * Shows a guild's details to a player looking to join and sends the join request. Data arrives in
 * one of two ways. Show instantiates the view from the "town/ui" bundle, loading the bundle first
 * if needed, and calls setData. OnEnterBrfor reads the data from UIViewPipeline instead. updataUI
 * fills the name, ID, note and icon, draws experience progress against the guild level's target,
 * and sets the apply button. OnClickApply checks the member cap again before sending.
 */
using LitJson;
using M;
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class Guild_ApplyInfo : MonoBehaviour
{
    [SerializeField] Text txtName;
    [SerializeField] Text txtID;
    [SerializeField] Text txtInfo;
    [SerializeField] UISliderController slide;
    [SerializeField] Text txtSlide;
    [SerializeField] Button btnApply;
    [SerializeField] TextMeshProUGUI txtApply;
    [SerializeField] Transform GuildIconCont;
    [SerializeField] GameObject GuildIconRes;

    Guild_IconCell img_icon;
    User_guild data;
    Base_guild baseData;
    User_guild_science usScience;

    void Start()
    {
        
        
    }

    public void OnEnterBrfor()
    {
        object a = UIViewPipeline.Get("GuildApplyInfo", false);
        // Only a User_guild pipeline value is accepted; anything else leaves the view unfilled.
        if (a.GetType() != typeof(User_guild))
        {
            return;
        }
        data = a as User_guild;
        updataUI();
    }

    void setData(User_guild _vo)
    {
        data = _vo;

        updataUI();
    }

    void updataUI()
    {
        if (data == null)
        {
            return;
        }

        usScience = data.GetUserGuildScience(GuildScienceType.MEMBER);
        // The base row for the guild's level supplies the experience target and the base member
        // cap used below.
        baseData = M.BaseISingleton<DB.DBManager>.I.DBH.SelectFirstDB<Base_guild>("base_guild", "lv=" + data.lv, "");
        txtID.text = Language.Get(23095) + data.id;
        txtInfo.text = data.note;
        txtName.text = data.name + " " + Language.Get(23096) + data.lv;

        // The icon cell is instantiated on the first fill only and reused on later fills.
        if (img_icon == null)
        {
            img_icon = Instantiate(GuildIconRes).GetComponent<Guild_IconCell>();
            img_icon.transform.SetParent(GuildIconCont, false);
        }
        img_icon.setData(data.iconid);

        // A zero experience target would divide by zero, so the bar is drawn full, with a label
        // chosen by the number format.
        if (baseData.exp == 0) //防0
        {
            txtSlide.text = VersionInit.Instance.versionVo.numType == VersionEnum.NumberFormat.International1 ? "M" : "m";
            slide.fillAmount = 1f;
        }
        else
        {
            txtSlide.text = "E:" + Func.Obj2StringNumber(data.exp) + "/" + Func.Obj2StringNumber(baseData.exp);
            // The ratio is clamped to 0..1. For example, 300 of 1200 experience gives 0.25, and
            // 1500 of 1200 fills the bar.
            float m = (float)data.exp / (float)baseData.exp;//当前公会升级所需贡献值
            if (m < 0)
            {
                m = 0;
            }
            if (m > 1)
            {
                m = 1;
            }
            slide.fillAmount = m;
        }

        // Button states are checked in order: existing application, full guild, unmet level or
        // fight requirement, then open. Only the last state enables the button.
        if (DataPort.guild.GetMyApplyBuyGID(data.id) != null) //已经申请
        {
            txtApply.text = Language.Get(23097);
            btnApply.interactable = false;
            Func.SetGrey(btnApply.gameObject, true);
        }
        else if (data.num >= baseData.max + usScience.Count()) 
        {
            txtApply.text = Language.Get(23098); //人数已满
            btnApply.interactable = false;
            Func.SetGrey(btnApply.gameObject, true);
        }
        else if (data.lvclaim>DataPort.user.data.lv|| data.fightclaim > DataPort.user.data.fight)//不满足条件
        {
            txtApply.text = Language.Get(23098); //条件不符合
            btnApply.interactable = false;
            Func.SetGrey(btnApply.gameObject, true);
        }
        else
        {
            txtApply.text = Language.Get(23098); //申请
            btnApply.interactable = true;
            Func.SetGrey(btnApply.gameObject, false);
        }
        
    }

    public void OnClickApply()//接口调用
    {
        if (data == null)
        {
            return;
        }
        // The cap is the base max plus the member science's Count(). For example, max 20 and
        // Count() 5 make the guild full at 25 members.
        if (data.num >= baseData.max + usScience.Count())
        {
            DataPort.tip.ViewSys(Language.Get(23099));
            return;
        }

        JsonData j = new JsonData();
        j["gid"] = Convert.ToInt32(data.id);
        SocketController.api("Guild.applyGuild", j, delegate (JsonData p) {
            // A reply with user_guild_member means the player joined directly, so this view and
            // any open guild list both close. A reply with user_guild_apply closes only this view.
            // Any other reply leaves the view open.
            if (p.Contains("user_guild_member"))//直接入会成功
            {
                DataPort.tip.ViewSys(Language.Get(23100));
                OnClickClose();
                if (Guild_List.instance)
                {
                    Guild_List.instance.OnClickClose();
                }
            }
            else if (p.Contains("user_guild_apply"))//申请成功
            {
                DataPort.tip.ViewSys(Language.Get(23101));
                OnClickClose();
            }
        });
    }

    public void OnClickClose()
    {
        Destroy(gameObject);
    }

    /// <summary>
    /// Uses the bundle asset if it is already loaded; otherwise it loads "town/ui" and instantiates
    /// in the callback. If the asset is still missing at that point, nothing is shown.
    /// </summary>
    public static void Show(Transform _parent,User_guild _vo)
    {
        string viewName = "GuildApplyInfo";
        GameObject tres = LoadManager.GetBundleAsset<GameObject>("town/ui", viewName);
        if (tres)
        {
            GameObject v = GameObject.Instantiate(tres);
            v.transform.SetParent(_parent, false);
            v.GetComponent<Guild_ApplyInfo>().setData(_vo);
        }
        else
        {
            AppLoad.LoadAsset("town/ui", viewName, delegate
            {
                tres = LoadManager.GetBundleAsset<GameObject>("town/ui", viewName);
                if (tres != null)
                {
                    GameObject v = GameObject.Instantiate(tres);
                    v.transform.SetParent(_parent, false);
                    v.GetComponent<Guild_ApplyInfo>().setData(_vo);
                }
            });

        }
    }

    private void OnDestroy()
    {
    }

}
