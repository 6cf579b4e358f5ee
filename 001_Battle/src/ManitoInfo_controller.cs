/*
 * Shows the popup for one statue slot of the Manito screen and sends the offering request. Awake
 * reads both costs from the base table and splits the award strings held by
 * Manito_controller.Instance, so that controller must have set goldAward and sparAward first.
 * setData binds a player record and its slot index. The two offering buttons check remaining uses
 * and balance, then post Guild_manito.manitoGod. The reply refreshes the controller and plays the
 * slot's effects.
 */
using UnityEngine;
using UnityEngine.UI;
using LitJson;

public class ManitoInfo_controller : MonoBehaviour
{
    [SerializeField]
    private Text txt_name;//名字
    [SerializeField]
    private Text txt_fight;//战力
    [SerializeField]
    private Image img_num;//头像
    [SerializeField]
    private Text[] Txt_sparAward;//钻石奖励
    [SerializeField]
    private Text[] Txt_goldAward;//金币奖励
    [SerializeField]
    private Text txt_costSpar;//供奉
    [SerializeField]
    private Text txt_costGold;//祠拜
    [SerializeField]
    private Sprite[] label;//奖励标签小图
    [SerializeField]
    private Image[] Img_sparAward;
    [SerializeField]
    private Image[] Img_goldAward;
    private string[] awardGold;
    private string[] awardSpar;

    private string costSpar;
    private string costGold;

    private int rank;
    private User_guild_manito uData;
    void Awake()
    {
        if (costSpar == null)
        {
            costSpar = Manito_port.getBaseDataFirst("SPAR_COST");
        }
        if (costGold == null)
        {
            costGold = Manito_port.getBaseDataFirst("GOLD_COST");
        }
        if (awardGold == null)
        {
            // Each award string is a comma list of "type:amount" pairs; "gexp:100,devote:50" gives
            // two rows labelled gexp and devote with amounts built from 100 and 50.
            awardGold = Manito_controller.Instance.goldAward.Split(',');
        }
        if (awardSpar == null)
        {
            awardSpar = Manito_controller.Instance.sparAward.Split(',');
        }
        // i carries over into the second loop, so spar rows past the last gold entry are hidden.
        int i = 0;
        for (; i < awardGold.Length; i++)
        {
            string[] sparTemp = awardSpar[i].Split(':');
            string[] goldTemp = awardGold[i].Split(':');
            Img_sparAward[i].gameObject.SetActive(true);
            setLabel(Img_sparAward[i], sparTemp[0]);
            setLabel(Img_goldAward[i], goldTemp[0]);
            Txt_sparAward[i].text = "X" + Func.Obj2StringNumber(sparTemp[1]);
            Txt_goldAward[i].text = "X" + Func.Obj2StringNumber(goldTemp[1]);
        }
        for (; i < Img_sparAward.Length; i++)
        {
            Img_sparAward[i].gameObject.SetActive(false);
        }

        txt_costSpar.text = "X" + Func.Obj2StringNumber(costSpar);
        txt_costGold.text = "X" + Func.Obj2StringNumber(costGold);
    }
    /// <summary>
    /// label needs at least four sprites, in the order consCoin, action, devote, gexp; any other
    /// type leaves the image's sprite unchanged.
    /// </summary>
    void setLabel(Image img, string type)
    {
        if (type == "consCoin")
        {
            img.sprite = label[0];
        }
        else if (type == "action")
        {
            img.sprite = label[1];
        }
        else if (type == "devote")
        {
            img.sprite = label[2];
        }
        else if (type == "gexp")
        {
            img.sprite = label[3];
        }
    }
    //设置数据
    public void setData(User_guild_manito data, int num)
    {
        // num is both the index into rankArr and the "pos" sent with an offering, so it must match
        // the slot this player sits in.
        rank = num;
        uData = data;
        txt_name.text = uData.name;
        txt_fight.text = Language.Get(23031, new string[] { Func.Obj2StringNumber(uData.fight) });
        img_num.sprite = Manito_controller.Instance.rankArr[rank];
        img_num.gameObject.SetActive(true);
    }
    //加为追随者
    public void OnClickAdd()
    {
        // Offering yourself as a friend or sending yourself a flower stops with a tip and sends
        // nothing.
        if (uData.uid == DataPort.user.data.uid)
        {
            DataPort.tip.ViewSys(Language.Get(23030), false);
            return;
        }
        DataPort.social.MakeFriendAskFor(uData.uid.ToString(), delegate () { DataPort.tip.ViewSys(Language.Get(23029), false); });
    }
    //送花
    public void OnClickGive()
    {
        if (uData.uid == DataPort.user.data.uid)
        {
            DataPort.tip.ViewSys(Language.Get(23028), false);
            return;
        }
        DataPort.social.SendFlowerPerson(uData.uid.ToString(), delegate () { MainController.CloseUI("TipMenu"); });
    }
    //供奉动作
    public void OnClickSpar()
    {
        // Uses are counted against playNum, the VIP-based limit kept by Manito_controller; at 3 of
        // 3 both offering buttons stop here.
        if (DataPort.manito.userData.num >= Manito_controller.Instance.playNum)
        {
            DataPort.tip.ViewSys(Language.Get(23026), false);
            return;
        }
        if (DataPort.user.GetUser().spar < int.Parse(costSpar))
        {
            DataPort.tip.ViewSys(Language.Get(23027), false);
            return;
        }
        JsonData obj = new JsonData();
        obj["manito"] = uData.uid;
        obj["pos"] = rank;
        // type 1 marks the spar path; OnClickGold sends the same request with type 2.
        obj["type"] = 1;
        obj["gid"] = DataPort.guild.userGuild.id;
        SocketController.api("Guild_manito.manitoGod", obj, OnRoleCallback);
    }
    //祠拜动作
    public void OnClickGold()
    {
        if (DataPort.manito.userData.num >= Manito_controller.Instance.playNum)
        {
            DataPort.tip.ViewSys(Language.Get(23026), false);
            return;
        }
        if (DataPort.user.GetUser().gold < int.Parse(costGold))
        {
            DataPort.tip.ViewSys(Language.Get(23025), false);
            return;
        }
        JsonData obj = new JsonData();
        obj["manito"] = uData.uid;
        obj["pos"] = rank;
        obj["type"] = 2;
        obj["gid"] = DataPort.guild.userGuild.id;
        SocketController.api("Guild_manito.manitoGod", obj, OnRoleCallback);
    }
    //参拜后的回调
    private void OnRoleCallback(JsonData obj)
    {
        string award = string.Empty;
        bool lucky = false;
        bool isFirst = false;
        if (obj.Contains("award"))
        {
            award = obj["award"].ToString();
        }
        // Only the value 1 counts as lucky; a missing field leaves false.
        if (obj.Contains("islucky"))
        {
            lucky = int.Parse(obj["islucky"].ToString()) == 1 ? true : false;
        }
        // The presence of isfirst alone, whatever its value, sets the controller's first_manito to
        // the player's own record.
        if (obj.Contains("isfirst"))
        {
            isFirst = int.Parse(obj["isfirst"].ToString()) == 1 ? true : false;
            Manito_controller.Instance.first_manito = DataPort.manito.userData;
        }
        // The popup is closed before updateUI, so the statues are visible again when
        // SetRoleEffects animates the slot at rank.
        closeInfo();
        Manito_controller.Instance.updateUI();
        Manito_controller.Instance.SetRoleEffects(rank, lucky, award, isFirst);
    }
    //关闭按钮
    public void OnClickClose()
    {
        closeInfo();
    }
    /// <summary>
    /// Hides this popup through the controller's info reference and clears uData by calling
    /// OnDestroy directly; the buttons read uData, so setData must run again before the popup is
    /// reused.
    /// </summary>
    void closeInfo()
    {
        Manito_controller.Instance.info.gameObject.SetActive(false);
        Manito_controller.Instance.SetStatusActive(true);
        Manito_controller.Instance.SetRoleActive(true);
        OnDestroy();
    }
    void OnDestroy()
    {
        uData = null;
    }
}
