/*
 * Runs the screen where the player's shared soul pool is absorbed into one artifact to raise its
 * soul level (slv). Each press or hold moves soul locally at once: RequestAddSoul deducts from the
 * user, animates the bar, levels up when full, and chains itself while the pointer stays down. The
 * steps are counted in clickNum, and SendApi sends them to the server in one batch when the
 * pointer is released. A once-per-second timer started after Artifact.init adds regenerated soul
 * by comparing soulTime with server time. SetData must run before any pointer input, since the
 * absorb path reads userArtifact and the cached soul rows.
 */
using GM;
using DG.Tweening;
using System;
using LitJson;
using System.Collections;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class SuperEquipSoul : MonoBehaviour
{

    [SerializeField] private UISliderController uiSliderController;
    [SerializeField] private SuperEquipGetSoul superEquipGetSoul;

    [SerializeField] private Text txtProperty1;
    [SerializeField] private Text txtProperty2;

    [SerializeField] private Text txtInfoLv;
    [SerializeField] private TextMeshProUGUI txtNeedSoul;
    [SerializeField] private Text txtSoul;


    [SerializeField] private PointDownUp pointDownUp;
    [SerializeField] private GameObject addEff;

    private User_artifact userArtifact;

    private Base_vip baseVip;

    private Base_artifact_soul curBaseSoul;
    private Base_artifact_soul nextBaseSoul;
    private Base_artifact_soul nextBaseSoulSp;

    /// <summary>
    /// Stat gain of the next soul level, filled in by SetData and read by AddSoulProperty, so the
    /// two must run in that order.
    /// </summary>
    private Property nextAddProperty = new Property();

    //是否連加
    private bool adding;
    //是否有開始過連加
    private bool isDelayAdd;

    /// <summary>
    /// Absorb steps done locally since the last send; sent as "number" and reset when sent, so steps
    /// made while a reply is pending go out in the next batch.
    /// </summary>
    private int clickNum;
    /// <summary>
    /// Starts true, so RequestAddSoul does nothing until a press sets it false; a release sets it
    /// true again, which ends any running chain.
    /// </summary>
    private bool isPointUp = true;


    //假裝吸收中
    private bool isUp;

    //可以加謎語值狀態
    private bool isCanSoul = true;

    //當前要吸收的謎語值
    private int curNeedSoul;

    [SerializeField] HeroPropertyInfoBase hpib;
    /// <summary>
    /// Wires the press handlers, then asks the server for artifact data; the regen timer starts
    /// only in that reply, so soul never ticks before init returns.
    /// </summary>
    void Awake()
    {
        pointDownUp.onPointerDown = OnPointerDown;
        pointDownUp.onPointerUp = OnPointerUp;

        baseVip = DataPort.vip.SelectFirstBase(DataPort.user.data.vip);
        SocketController.api("Artifact.init", null, (data) =>
        {
            // While the pool is below the VIP cap, each server reply pushes the next regen time
            // forward by one gainSoulSpeed interval.
            if (DataPort.user.data.soul < baseVip.soulMax)
                DataPort.user.data.soulTime += DataPort.BaseInit.gainSoulSpeed;

            InvokeRepeating("RevertSoul", 0, 1);
        },true);
    }

    private void RevertSoul()
    {
        if (baseVip != null)
        {
            // Grants regen once server time has reached soulTime; soulTime 0 means no regen is
            // scheduled.
            if (DataPort.user.data.soul < baseVip.soulMax &&
            DataPort.user.data.soulTime != 0 &&
            DataPort.user.data.soulTime <= Singleton.Instance.curServerTime
                )
            {
                // soulTime moves forward one interval, not up to the current time, so after a long
                // gap one grant is given per one-second tick until soulTime catches up or the cap
                // is reached.
                DataPort.user.data.soulTime += DataPort.BaseInit.gainSoulSpeed;
                DataPort.user.data.soul += baseVip.soulSP;
                UpdateUserSoul();
            }
        }
    }

    /// <summary>
    /// A null artifact always hides the panel; otherwise it shows or hides, then rebuilds every
    /// label from the soul table rows for the current and next slv.
    /// </summary>
    public void SetData(User_artifact _user_artifact, bool isShow)
    {
        if (_user_artifact == null)
        {
            this.gameObject.SetActive(false);
            return;
        }

        this.gameObject.SetActive(isShow);
        if (isShow == false)
            return;
        userArtifact = _user_artifact;

        Debug.Log(userArtifact.slv);


        baseVip = DataPort.vip.SelectFirstBase(DataPort.user.data.vip);

        curBaseSoul = DataPort.artifact.SelectFirstBaseSoul(userArtifact.aid, userArtifact.slv);
        nextBaseSoul = DataPort.artifact.SelectFirstBaseSoul(userArtifact.aid, userArtifact.slv + 1);
        // The sp lookup takes the current row's sp, so nextBaseSoulSp is the next row with a
        // higher sp tier, or null if there is none.
        nextBaseSoulSp = DataPort.artifact.SelectFirstBaseSoulSp(userArtifact.aid, curBaseSoul.sp);

        string info = string.Empty;
        // Text 10012 is used when there is a next level and a higher sp tier, 10011 when there is
        // a next level only, and 10010 at the top level.
        if (nextBaseSoul != null)
        {
            if (nextBaseSoulSp !=null)
            {
                info = Language.Get(10012, new string[] { userArtifact.slv.ToString(), curBaseSoul.sp.ToString(), nextBaseSoulSp.lv.ToString() }, '#') + "<color=green>X" + nextBaseSoulSp.sp + " </color>)";
            }
            else
            {
                info = Language.Get(10011, new string[] { userArtifact.slv.ToString(), curBaseSoul.sp.ToString() }, '#');
            }
        }
        else
        {
            info = Language.Get(10010, new string[] { userArtifact.slv.ToString(), curBaseSoul.sp.ToString() }, '#');
        }

        txtInfoLv.text = info;
        Property[] propertySoul = null;
        Property _propertys, _propertyp;
        switch (VersionInit.Instance.versionVo.superEquipType)
        {
            case VersionEnum.SuperEquipType.SuperEquip:

                propertySoul = DataPort.artifact.GetArtifactPropertySoul(userArtifact.aid, userArtifact.slv);
                _propertys = propertySoul[0];
                _propertyp = propertySoul[1];

                // The next-level gain comes from the role JSON if it is set, otherwise from the
                // pet JSON; it stays all zero at the top level.
                nextAddProperty = new Property();
                if (nextBaseSoul != null)
                {
                    if (nextBaseSoul.property_role != null && !nextBaseSoul.property_role.Equals(string.Empty))
                    {
                        nextAddProperty.InitValueFromJson(nextBaseSoul.property_role, string.Empty, false, false);
                    }
                    else
                    {
                        nextAddProperty.InitValueFromJson(nextBaseSoul.property_pet, string.Empty, false, false);
                    }
                }              

                // Four rows use template 242 with the role values (index 0) and a green next-level
                // gain from AddSoulProperty type 1; the block below does the same with 243, the
                // pet values (index 1) and type 0.
                txtProperty1.text =
                    Language.Get(242, new string[] { Property.GetFieldName(PropertyField.Hp), Func.Obj2StringNumber(_propertys.hp,-1), AddSoulProperty(PropertyField.Hp, 1, nextBaseSoul) }, '#') + "\n" +
                    Language.Get(242, new string[] { Property.GetFieldName(PropertyField.Attack), Func.Obj2StringNumber(_propertys.attack, -1), AddSoulProperty(PropertyField.Attack, 1, nextBaseSoul) }, '#') + "\n" +
                    Language.Get(242, new string[] { Property.GetFieldName(PropertyField.PDef), Func.Obj2StringNumber(_propertys.pDef, -1), AddSoulProperty(PropertyField.PDef, 1, nextBaseSoul) }, '#') + "\n" +
                    Language.Get(242, new string[] { Property.GetFieldName(PropertyField.MDef), Func.Obj2StringNumber(_propertys.mDef, -1), AddSoulProperty(PropertyField.MDef, 1, nextBaseSoul) }, '#') + "\n";

                txtProperty2.text =
                    Language.Get(243, new string[] { Property.GetFieldName(PropertyField.Hp), Func.Obj2StringNumber(_propertyp.hp, -1), AddSoulProperty(PropertyField.Hp, 0, nextBaseSoul) }, '#') + "\n" +
                    Language.Get(243, new string[] { Property.GetFieldName(PropertyField.Attack), Func.Obj2StringNumber(_propertyp.attack, -1), AddSoulProperty(PropertyField.Attack, 0, nextBaseSoul) }, '#') + "\n" +
                    Language.Get(243, new string[] { Property.GetFieldName(PropertyField.PDef), Func.Obj2StringNumber(_propertyp.pDef, -1), AddSoulProperty(PropertyField.PDef, 0, nextBaseSoul) }, '#') + "\n" +
                    Language.Get(243, new string[] { Property.GetFieldName(PropertyField.MDef), Func.Obj2StringNumber(_propertyp.mDef, -1), AddSoulProperty(PropertyField.MDef, 0, nextBaseSoul) }, '#') + "\n";
                break;
            case VersionEnum.SuperEquipType.Disk:
                txtProperty1.text =txtProperty2.text = string.Empty;

                propertySoul = DataPort.artifact.GetArtifactPropertySoul(userArtifact.aid, userArtifact.slv);
                int career = _user_artifact.BaseArtifact.career;



                nextAddProperty = new Property();
                if (nextBaseSoul != null)
                {
                    if (!string.IsNullOrEmpty(nextBaseSoul.property))
                    {
                        nextAddProperty.InitValueFromJson(nextBaseSoul.property, string.Empty, false, false);
                    }
                    // In Disk mode the gain is multiplied here by the current row's sp, while in
                    // SuperEquip mode AddSoulProperty multiplies by the next row's sp.
                    nextAddProperty *= curBaseSoul.sp;
                }

                hpib.UpdateUI(propertySoul[career], nextAddProperty, career);



                break;
        }


        // At the top level the count label is blank, but the bar is still filled from the current
        // row.
        txtNeedSoul.text =
            nextBaseSoul == null ? string.Empty : Func.Obj2StringNumber(userArtifact.soul, -1) + "/" + Func.Obj2StringNumber(curBaseSoul.soul, -1);

        // The ratio is capped at 1: for example, 150 soul against a 100 requirement shows a full
        // bar.
        float amt = (float)userArtifact.soul / curBaseSoul.soul;
        amt = amt > 1 ? 1 : amt;
        uiSliderController.fillAmount = amt;
        UpdateUserSoul();
    }

    /// <summary>
    /// Shows the pool as "soul / VIP cap" and turns the add effect on when
    /// DataPort.artifact.IsCheckSoulSave says so.
    /// </summary>
    public void UpdateUserSoul()
    {
        txtSoul.text = Language.Get(244, new string[] { Func.Obj2StringNumber(DataPort.user.data.soul, -1), Func.Obj2StringNumber(baseVip.soulMax, -1) }, '#');
        addEff.gameObject.SetActive(DataPort.artifact.IsCheckSoulSave());
    }


    /// <summary>
    /// Returns "" when there is no next row, when the JSON for the mode or type is empty, or when
    /// the field is not positive; otherwise it returns the field times the row's sp in green, for
    /// example hp 100 with sp 2 gives "+200".
    /// </summary>
    string AddSoulProperty(PropertyField _propertyT, int _type, Base_artifact_soul base_artifact_soul = null)
    {
        string property = string.Empty;
        if (base_artifact_soul == null)
            return string.Empty;

        switch (VersionInit.Instance.versionVo.superEquipType)
        {
            case VersionEnum.SuperEquipType.SuperEquip:
                // Type 1 checks the role JSON and type 0 the pet JSON, but both read the same
                // nextAddProperty.
                if (_type == 1)
                {
                    if (base_artifact_soul.property_role == null || base_artifact_soul.property_role.Equals(string.Empty))
                        return string.Empty;
                }
                if (_type == 0)
                {
                    if (base_artifact_soul.property_pet == null || base_artifact_soul.property_pet.Equals(string.Empty))
                        return string.Empty;
                }

                switch (_propertyT)
                {
                    case PropertyField.Hp:
                        if (nextAddProperty.hp <= 0)
                            return string.Empty;
                        property = Func.Obj2StringNumber(nextAddProperty.hp * base_artifact_soul.sp, -1);
                        break;
                    case PropertyField.Attack:
                        if (nextAddProperty.attack <= 0)
                            return string.Empty;
                        property = Func.Obj2StringNumber(nextAddProperty.attack * base_artifact_soul.sp, -1);
                        break;
                    case PropertyField.PDef:
                        if (nextAddProperty.pDef <= 0)
                            return string.Empty;
                        property = Func.Obj2StringNumber(nextAddProperty.pDef * base_artifact_soul.sp, -1);
                        break;
                    case PropertyField.MDef:
                        if (nextAddProperty.mDef <= 0)
                            return string.Empty;
                        property = Func.Obj2StringNumber(nextAddProperty.mDef * base_artifact_soul.sp, -1);
                        break;
                }
                property = "<color=green>+" + property + "</color>";

                break;
            case VersionEnum.SuperEquipType.Disk:
                if (string.IsNullOrEmpty(base_artifact_soul.property))
                    return string.Empty;

                switch (_propertyT)
                {
                    case PropertyField.Hp:
                        if (nextAddProperty.hp <= 0)
                            return string.Empty;
                        property = Func.Obj2StringNumber(nextAddProperty.hp * base_artifact_soul.sp, -1);
                        break;
                    case PropertyField.Attack:
                        if (nextAddProperty.attack <= 0)
                            return string.Empty;
                        property = Func.Obj2StringNumber(nextAddProperty.attack * base_artifact_soul.sp, -1);
                        break;
                    case PropertyField.PDef:
                        if (nextAddProperty.pDef <= 0)
                            return string.Empty;
                        property = Func.Obj2StringNumber(nextAddProperty.pDef * base_artifact_soul.sp, -1);
                        break;
                    case PropertyField.MDef:
                        if (nextAddProperty.mDef <= 0)
                            return string.Empty;
                        property = Func.Obj2StringNumber(nextAddProperty.mDef * base_artifact_soul.sp, -1);
                        break;
                }
                property = "<color=green>+" + property + "</color>";

                break;
        }


        return property;
    }

    #region 按鈕區
    public void OnClickAdd()
    {
        superEquipGetSoul.SetData();
    }
    #endregion

    #region 吸收區
    void OnPointerDown()
    {
        // Absorbing needs GetActivityNum for this artifact to be at least 8; below that a tip is
        // shown, and the release handler also returns early.
        isCanSoul = (DataPort.artifact.GetActivityNum(userArtifact.aid) >= 8);
        if (!isCanSoul)
        {
            DataPort.tip.ViewSys(Language.Get(10016),false);
            return;
        }
        // A press held past 0.3 s becomes continuous absorb through delayAdd; an earlier release
        // cancels this Invoke.
        Invoke("delayAdd", .3f);
        isPointUp = false;
    }

    void OnPointerUp()
    {
        if (!isCanSoul)
        {
            
            return;
        }
        // On a short tap, one step is taken here, while isPointUp is still false; setting
        // isPointUp first would make the tap do nothing.
        if (!isDelayAdd)
            RequestAddSoul();
        CancelInvoke("delayAdd");
        isPointUp = true;
        adding = false;
        isDelayAdd = false;
        // Every release sends the steps counted so far, whether from a tap or a hold.
        SendApi();
    }

    void SendApi()
    {
        // Nothing is sent when no step succeeded, for example when the pool was empty.
        if (clickNum <= 0)
            return;
        JsonData data = new JsonData();
        data["aid"] = userArtifact.aid;
        data["number"] = clickNum;
        // The counter is cleared before the request, so steps made while the reply is pending
        // start a new batch.
        clickNum = 0;

        var _curSlv = userArtifact.slv;
        SocketController.api("Artifact.update_soul", data, (data2) =>
        {
            // If a level-up happened locally, the reply sets isUpdatePetFight on the controller
            // and clears isUp.
            if (isUp)
            {
                if (!SuperEquipController.instance.isUpdatePetFight)
                    SuperEquipController.instance.isUpdatePetFight = true;
                isUp = false;
            }
            if (DataPort.user.data.soul < baseVip.soulMax)
                DataPort.user.data.soulTime += DataPort.BaseInit.gainSoulSpeed;      
        },true);
    }


    /// <summary>
    /// Marks the hold as continuous, so the release handler skips its extra single step, and starts
    /// the first delayed step.
    /// </summary>
    void delayAdd()
    {
        adding = true;
        isDelayAdd = true;
        StartCoroutine(RequestRoutine());
    }

    IEnumerator RequestRoutine()
    {
        // With adding false, as after a single-tap level-up, the routine ends without another
        // step.
        if (!adding)
            yield break;
        yield return new WaitForSeconds(.2f);
        RequestAddSoul();
    }

    /// <summary>
    /// One absorb step: the checks stop it on an empty pool, on the top level, or after release,
    /// and only a step that passes them increments clickNum.
    /// </summary>
    void RequestAddSoul()
    {
        if (DataPort.user.data.soul <= 0)
        {
            DataPort.tip.ViewSys(Language.Get(10017), false);
            return;
        }
        if (nextBaseSoul == null)
        {
            DataPort.tip.ViewSys(Language.Get(10018), false);
            return;
        }
        if (isPointUp)
            return;

        clickNum++;

        // Takes the smaller of the pool and the row's cost: with 30 soul and cost 50, 30 moves;
        // with 80 and cost 50, 50 moves.
        curNeedSoul = DataPort.user.data.soul > curBaseSoul.cost ? curBaseSoul.cost : DataPort.user.data.soul;
        DataPort.user.data.soul -= curNeedSoul;
        userArtifact.soul += curNeedSoul;


        // Overflow carries over: with 90 + 20 = 110 soul and a need of 100, slv goes up one and 10
        // soul remains.
        if (userArtifact.soul >= curBaseSoul.soul)
        {
            // The sp is saved before SetData replaces curBaseSoul, so a rise in sp can be found
            // and the sp-up effect played instead of the plain level-up.
            float tempsp = curBaseSoul.sp;
            userArtifact.slv++;
            userArtifact.soul -= curBaseSoul.soul;
            SetData(userArtifact, true);
            if (tempsp < curBaseSoul.sp)
            {
                if (SuperEquipController.instance != null)
                    SuperEquipController.instance.SuperEquipSoulUpSp(curBaseSoul.sp.ToString());
            }
            else
            {
                if (SuperEquipController.instance != null)
                    SuperEquipController.instance.SuperEquipSoulUp();
            }
            isUp = true;
            // After a level-up the chain goes on through RequestRoutine, which waits 0.2 s during
            // a hold and stops on a tap.
            StartCoroutine(RequestRoutine());
        }
        else
        {
            StartCoroutine(AddSoulRoutine());
        }

    }

    /// <summary>
    /// Animates the count and bar from the old value toward the new one, then sets the exact values
    /// and calls RequestAddSoul, which keeps the hold loop going until release or a stop check.
    /// </summary>
    IEnumerator AddSoulRoutine()
    {
        int playNum = 10; //需要跑的次數
        int curPlayNum = 0; //現在跑的次數
        int curSoul = userArtifact.soul - curNeedSoul; //原本擁有的謎語值
        // Integer division: for 25 soul each tick adds 2, and over the 11 ticks the loop runs (0
        // through 10) that gives 22; the exact total is set after the loop.
        int addSoul = curNeedSoul / playNum; //每次增加的謎語值
        float fillAmount = 0f;
        while (playNum >= curPlayNum)
        {
            yield return new WaitForSeconds(.01f);
            curSoul += addSoul;
            txtNeedSoul.text = Func.Obj2StringNumber(curSoul, -1) + "/" + Func.Obj2StringNumber(curBaseSoul.soul, -1);
            fillAmount = (float)curSoul / curBaseSoul.soul;
            fillAmount = fillAmount > 1 ? 1 : fillAmount;
            uiSliderController.fillAmount = fillAmount;
            curPlayNum++;
        }

        txtNeedSoul.text = Func.Obj2StringNumber(userArtifact.soul, -1) + "/" + Func.Obj2StringNumber(curBaseSoul.soul, -1);
        fillAmount = (float)userArtifact.soul / curBaseSoul.soul;
        fillAmount = fillAmount > 1 ? 1 : fillAmount;
        uiSliderController.fillAmount = fillAmount;

        UpdateUserSoul();

        RequestAddSoul();

        yield return null;
    }

    #endregion

    /// <summary>
    /// Stops the repeating RevertSoul timer, so it no longer runs once this view is destroyed.
    /// </summary>
    void OnDestroy()
    {
        CancelInvoke();
    }
}
