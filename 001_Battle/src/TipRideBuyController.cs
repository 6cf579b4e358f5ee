/*
 * Tip window for buying a ride. UpdateUI fills the ride info and shows the ride's level-1 stats as
 * text. Sliders show level-1 stats against max-level stats. It also sets up a skill icon with
 * press-and-release brief tips and shows the first price amount. The buy button checks the spar
 * cost locally, sends Ride.Buy and reports through the callbacks on BuyRideVo; the window closes
 * after a purchase reply or when the cost is not enough.
 */
using System;
using LitJson;
using UnityEngine;
using UnityEngine.UI;

public class TipRideBuyController : UIViewController<BuyRideVo>
{
    #region 界面元素

    [SerializeField]
    private Text txtSkillInfo;
    [SerializeField]
    private Slider[] slidProperty;
    [SerializeField]
    private Text[] txtProperty;
    [SerializeField]
    private Text txtSpar;

    [SerializeField]
    private HeroSkillIcon skillIcon;
    [SerializeField]
    private RideInfo rideInfo;

    #endregion

    /// <summary>
    ///    当前坐骑
    /// </summary>
    private Base_ride curBaseRide;

    #region

    /// <summary>
    /// 更新UI
    /// </summary>
    public override void UpdateUI()
    {
        // 基类方法
        base.UpdateUI();
        User_skill userSkill = null;
        User_ride userRide = DataPort.ride.GetUserRideId(Data.ride.id);
        User_ride rProp = (userRide != null) ? (userRide.lv > 0 ? userRide : null) : null;
        rideInfo.Data = Data.ride;
        // A temporary level-1 ride is built only to read its Property for the preview.
        User_ride lvUp = new User_ride();
        lvUp.rid = Data.ride.id;
        lvUp.lv = 1;
        Property propCur = lvUp.Property;
        UpdateUITextProperty(propCur);
        // A copy raised to the ride's maximum level supplies the denominators for the sliders.
        User_ride maxLv = lvUp.Copy();
        maxLv.lv = (XorInt)Data.ride.lvMax;
        Property propMax = maxLv.Property;
        UpdateUISliderProperty(0, propCur, propMax);
        // Only sliders 0 to 3 carry values; 4 to 7 are reset to empty.
        for (int i = 4; i < 8; i++)
        {
            slidProperty[i].value = 0f;
        }
        userSkill = new User_skill(1, DataPort.user.data.roleId, Data.ride.skillId, 5);
        curBaseRide = Data.ride;
        skillIcon.UserSkill = userSkill;
        skillIcon.onPointerDownIcon = onPointerClickDownSkillIcon;
        skillIcon.onPointerUpIcon = onPointerClickUpSkillIcon;
        txtSkillInfo.text = userSkill.Info;
        // The price is a comma-separated list of key:amount pairs, and the first pair's amount is
        // shown. For example, "spar:300,gold:10" shows "300".
        txtSpar.text = Data.ride.price.ToArray(',', true, true)[0].ToArray(':', true, true)[1];
    }

    /// <summary>
    /// 技能点击回调按下
    /// </summary>
    /// <param name="sIcon"></param>
    private void onPointerClickDownSkillIcon(HeroSkillIcon sIcon)
    {
        User_skill us = sIcon.UserSkill;
        string info = us.Info;
        Vector3 pos = new Vector3(sIcon.transform.position.x, sIcon.transform.position.y, sIcon.transform.position.z);
        TipBriefVO vo = new TipBriefVO(us.BSkill.name, info, pos);
        DataPort.tip.ViewBriefShow(vo);
    }
    private void onPointerClickUpSkillIcon(HeroSkillIcon sIcon)
    {
        DataPort.tip.ViewBriefHide();
    }
    private void OnHideSkillComCellTip()
    {
        DataPort.tip.ViewBriefHide();
    }

    /// <summary>
    /// 更新UI属性文本
    /// </summary>
    /// <param name="prop"></param>
    private void UpdateUITextProperty(Property prop)
    {
        txtProperty[0].text = Property.GetFieldName(PropertyField.Hp);
        txtProperty[1].text = Property.GetFieldName(PropertyField.Attack);
        txtProperty[2].text = Property.GetFieldName(PropertyField.PDef);
        txtProperty[3].text = Property.GetFieldName(PropertyField.MDef);
        txtProperty[4].text = Func.Obj2StringNumber(prop.hp);
        txtProperty[5].text = Func.Obj2StringNumber(prop.attack);
        txtProperty[6].text = Func.Obj2StringNumber(prop.pDef);
        txtProperty[7].text = Func.Obj2StringNumber(prop.mDef);
    }
    /// <summary>
    /// 更新UI滑块数值
    /// </summary>
    /// <param name="idx"></param>
    /// <param name="cur"></param>
    /// <param name="max"></param>
    private void UpdateUISliderProperty(int idx, Property cur, Property max)
    {
        // Each slider is current over max, with 0 when max is 0. Hp 100 against 400 gives 0.25.
        slidProperty[idx].value = (max.hp == 0) ? 0 : (float)cur.hp / (float)max.hp;
        slidProperty[idx + 1].value = (max.attack == 0) ? 0 : (float)cur.attack / (float)max.attack;
        slidProperty[idx + 2].value = (max.pDef == 0) ? 0 : (float)cur.pDef / (float)max.pDef;
        slidProperty[idx + 3].value = (max.mDef == 0) ? 0 : (float)cur.mDef / (float)max.mDef;
    }

    private void OnDestroy()
    {
        // The callbacks live on the passed vo, so they are cleared here and cannot fire after this
        // window is destroyed.
        Data.OnSucceed = null;
        Data.OnCostNotEnough = null;
    }

    #endregion

    #region

    /// <summary>
    /// 点击按钮购买坐骑
    /// </summary>
    public void OnClickBtnBuyRide()
    {
        if (IsCostEnough())
        {
            JsonData sd = new JsonData();
            sd["rid"] = Data.ride.id;
            // OnSucceed and the close run only in the reply callback, after the server answers
            // Ride.Buy.
            SocketController.api("Ride.Buy", sd,
                (data) =>
                {
                    if (Data.OnSucceed != null)
                    {
                        Data.OnSucceed(Data.ride);
                    }
                    MainController.CloseUI("TipRideBuy", false);
                }, true);
        }
        else
        {
            // A not-enough handler on the vo replaces the default system message; the window
            // closes in both cases.
            if (Data.OnCostNotEnough != null)
            {
                Data.OnCostNotEnough(Data.ride);
            }
            else
            {
                DataPort.tip.ViewSys(Language.Get(Language.LanKeys.Piece_Not_Enough), false);
            }
            MainController.CloseUI("TipRideBuy", false);
        }
    }
    private bool IsCostEnough()
    {
        bool res = true;
        // Only "spar" entries are checked against the user's spar; other keys count as affordable.
        // An amount that is not an integer makes int.Parse throw.
        string[] items = Data.ride.price.ToArray(',', true, true);
        for (int i = 0; i < items.Length; i++)
        {
            string[] item = items[i].ToArray(':', true, true);
            switch (item[0])
            {
                case "spar":
                    if (DataPort.user.GetUser().spar < int.Parse(item[1]))
                    {
                        res = false;
                    }
                    break;
                default:
                    break;
            }
        }
        return res;
    }

    /// <summary>
    /// 点击按钮关闭界面
    /// </summary>
    public void OnClickBtnClose()
    {
        MainController.CloseUI("TipRideBuy", false);
    }
    #endregion
}

/// <summary>
/// Input for TipRideBuyController: the ride to buy, plus callbacks for a completed purchase and for
/// cost not enough.
/// </summary>
public class BuyRideVo
{
    public Base_ride ride;
    public Action<Base_ride> OnSucceed;
    public Action<Base_ride> OnCostNotEnough;
}
