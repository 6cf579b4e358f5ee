/*
 * Drives the god panel of a hero pet's property screen: four god slots, each with a level and
 * grade, up to three gem sockets, and a bag of gems that can be equipped or merged. SetData shows
 * the view and picks a slot, and OnValueChange makes that slot current through curToggleIndex,
 * which every other method reads. UpdateUIGod must run before UpdateUIGodGem, because it loads
 * baseGod, baseGodGrade and openNeed, which the socket, bag and click handlers then use. Each
 * button sends one SocketController.api request, and its callback refreshes the affected panels
 * and red dots.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using LitJson;
using System.Collections;
using TMPro;
using DarkTonic.MasterAudio;

public class HeroPetGodController : UIViewController<User_pet>
{
    [SerializeField]
    private HeroModel model;

    [SerializeField]
    private TextMeshProUGUI[] lvTxts;

    /// <summary>
    /// Indexed by gem socket; UpdateUIGodGem creates each socket's CommonCell under the matching
    /// entry the first time that socket is seen.
    /// </summary>
    [SerializeField]
    private GameObject[] stoneObjs;
    /// <summary>
    /// Indexed by god slot; the upgrade success effect is parented to the entry for curToggleIndex.
    /// </summary>
    [SerializeField]
    private GameObject[] godObjs;
    /// <summary>
    /// Selection highlights; ChangeSelectedEff turns on only the entry whose index equals the
    /// chosen slot.
    /// </summary>
    [SerializeField]
    private GameObject[] godObjsEffectSelect;
    [SerializeField]
    private Text[] gemTxts;
    [SerializeField]
    private GameObject[] gemLocks;
    [SerializeField]
    private GameObject godCells;
    [SerializeField]
    private Text gemsOpenTxt;

    [SerializeField]
    private GameObject UpLvObj;
    [SerializeField]
    private TextMeshProUGUI UpLvObjName;
    [SerializeField]
    private TextMeshProUGUI UpLvObjLv;
    [SerializeField]
    private Text UpLvObjProperty;
    [SerializeField]
    private Text UpLvObjPropertyAdd;
    [SerializeField]
    private Text UpLvObjNeedGold;
    [SerializeField]
    private TextMeshProUGUI UpLvObjOneKey;

    [SerializeField]
    private GameObject UpGradeObj;
    [SerializeField]
    private Text UpGradeObjProperty;
    [SerializeField]
    private Text UpGradeObjPropertyAdd;
    [SerializeField]
    private GameObject UpGradeObjNeedItem;
    [SerializeField]
    private UISliderController UpGradeObjSlider;
    [SerializeField]
    private Text UpGradeObjSliderTxt;
    [SerializeField]
    private Text UpGradeObjNeedItemNum;

    #region 所有英雄精灵皆可强化的部分
    [SerializeField]
    private HeroPetGodProperty heroPetGodProperty;
    #endregion

    [SerializeField]
    private GameObject UpMaxObj;
    [SerializeField]
    private TextMeshProUGUI UpMaxObjName;
    [SerializeField]
    private TextMeshProUGUI UpMaxObjLv;
    [SerializeField]
    private Text UpMaxObjProperty;

    [SerializeField]
    private HeroPetGodWearGem heroPetGodWearGem;

    [SerializeField]
    GameObject heroPetGod;

    [SerializeField]
    private Button BtnBack;
    [SerializeField]
    private Text heroPetGodWearGemInfo;     //当前神灵说明

    [SerializeField]
    private GameObject BtnGotoGbj;         //去挑战宝石猎人按钮
    [SerializeField]
    private Button BtnCompose;      //一键合成按钮

    /// <summary>
    /// Assigned in UpdateUI from data.BasePet.
    /// </summary>
    private Base_pet bPet;
    /// <summary>
    /// Current god slot, 0 to 3 in practice, since GetCurPro and the red-dot loop cover exactly
    /// four slots.
    /// </summary>
    private int curToggleIndex;
    /// <summary>
    /// Grade row whose lv equals the current slot's level; its petLv, needGold, isUpdate and
    /// upgrade item drive the upgrade checks.
    /// </summary>
    private Base_god_grade baseGodGrade;
    /// <summary>
    /// Single reused cell showing the grade-advance item; it is created once and only its Data
    /// changes after that.
    /// </summary>
    private CommonCell commonCellItem;  //升级道具
    private Base_god baseGod;
    private bool isEnoughItem;      //是否有足够的等级道具
    /// <summary>
    /// Comma-split socket unlock thresholds of baseGod, compared with data.upgrade when a socket is
    /// clicked.
    /// </summary>
    private string[] openNeed;
    /// <summary>
    /// One cell per gem socket, appended in socket order, so the list index equals the socket
    /// index.
    /// </summary>
    private List<CommonCell> commonCells = new List<CommonCell>();

    /// <summary>
    /// Whether the pet can pay for the next upgrade; UpdateUIGod resets it to true, the version One
    /// grade branch clears it when items are short, and the version Two callback overwrites it.
    /// </summary>
    private bool isEoungh;

    /// <summary>
    /// Open-function row for the gem feature; its lv gates socket texts, socket clicks and the
    /// gem-related red dots.
    /// </summary>
    private Base_openFunc baseOpenFunc;
    /// <summary>
    /// needNum and userNum are the required and owned counts of the grade-advance item; their
    /// difference is the amount offered for purchase.
    /// </summary>
    private int needNum;
    private int userNum;
    /// <summary>
    /// Shop row whose award matches the advance item; its price and id feed the purchase tip and
    /// the buy request.
    /// </summary>
    private Base_shop baseShop;

    /****************红色信息显示****************/
    [SerializeField]
    private GameObject[] redGodArr;

    [SerializeField]
    private GameObject[] redGemArr;

    [SerializeField]
    private GameObject redGrade;                //阶级红点
    /****************红色信息显示end****************/

    [SerializeField]
    private AudioClip wrongAnswerAudio;

    /// <summary>
    /// Highest god level, taken as the row count minus one; for example, 51 grade rows give 50, and
    /// a slot at level 50 shows the max panel.
    /// </summary>
    private int godMax;

    protected override void Awake()
    {
        base.Awake();
        // Computed once in Awake, so later changes to ListGodGrade are not reflected.
        godMax = DataPort.pet.ListGodGrade.Count - 1;
    }

    /// <summary>
    /// With isShow false the view is hidden and nothing else runs, so the cached rows and Data stay
    /// as they were.
    /// </summary>
    public void SetData(User_pet _userPet, bool isShow)
    {
        gameObject.SetActive(isShow);
        if (!isShow)
        {
            return;
        }
        // Both database rows are fetched on the first shown call and cached for the life of the
        // controller; OnClickGotoGems depends on tDataDig being set here.
        if (baseOpenFunc == null)
        {
            baseOpenFunc = DB.DBManager.I.DBH.SelectFirstDB<Base_openFunc>("base_openfunc", "typeID=" + (int)BtnFuncCellType.y英雄宝石 + " and enterType=1", string.Empty);
        }

        if (tDataDig == null)
        {
            tDataDig = DB.DBManager.I.DBH.SelectFirstDB<Base_copyActivity_dig>("base_copyActivityDig", "id=1", string.Empty);
        }

        Data = _userPet;
        model.Data = _userPet;
        if (heroPetGodWearGem.onClickCell == null)
        {
            heroPetGodWearGem.onClickCell = OnClickBagStoneCell;    //神灵中宝石包裹中点击宝石的回调
        }
        heroPetGodWearGem.gameObject.SetActive(false);
        heroPetGod.SetActive(true);
        BtnBack.gameObject.SetActive(false);
        if (isShow)
        {

            //强新手引导进来的
            if (WeakTip.instances && WeakTip.instances.STEP_VO != null && WeakTip.instances.STEP_VO.GetType() == typeof(Weak.Step.WeakTip_StMisHeroGodsUp))
            {
                int changeIndex = 0;
                for (int i = 0; i < _userPet.god.Length; i++)
                {
                    if (_userPet.god[i].Equals("10"))
                    {
                        changeIndex = i;
                        i = 100;
                    }
                }
                OnValueChange(changeIndex);
            }
            else
            {
                OnValueChange(0);
            }
        }

        //根据玩家等级及战力判断，宝石界面是否开启
        if (baseOpenFunc.lv > DataPort.user.data.lv)
        {
            gemsOpenTxt.text = Language.Get(13024) + baseOpenFunc.lv;
        }
        else
        {
            gemsOpenTxt.text = Language.Get(13025) + "\n" + "<color=" + Func.PetNameColor()[data.BasePet.quality] + ">" + data.BasePet.name + "+" + data.upgrade + "</color>";
        }
    }

    /// <summary>
    /// Assumes data.god has at least as many entries as there are level labels, since each label
    /// indexes it directly.
    /// </summary>
    public override void UpdateUI()
    {
        bPet = data.BasePet;
        for (int i = 0, l = lvTxts.Length; i < l; i++)
        {
            lvTxts[i].text = Language.Get(213, new string[] { data.god[i] });
        }
        UpdateUIGod();
        UpdateUIGodGem();

        UpdateRedMessage();
    }

    /// <summary>
    /// 更新红点信息提示
    /// </summary>
    private void UpdateRedMessage()
    {
        foreach (var go in redGodArr)
        {
            go.SetActive(false);
        }
        int i = 0;
        bool isOpenGodUp = OpenFunc.IsOpen(BtnFuncCellType.y英雄神灵);
        bool isOpenGemUp = OpenFunc.IsOpen(BtnFuncCellType.y英雄宝石);
        for (i = 0; i < 4; i++)
        {

            bool isGodUp = DataPort.redMessage.CheckForHeroGemRedMessage(Data, i);
            // A god dot lights when the gem check reports something or, with the god feature open,
            // either kind of upgrade is possible.
            bool isUp = isOpenGodUp && (DataPort.pet.IsGodCanUpgrade(Data, i) || DataPort.pet.IsPetGodCanUpgrade(Data, i));

            if (isGodUp || isUp)
            {
                redGodArr[i].SetActive(true);
            }
            else
            {
                redGodArr[i].SetActive(false);
            }
        }
        for (i = 0; i < 3; i++)
        {
            if (isOpenGemUp && DataPort.pet.IsCanGemUpLv(Data, curToggleIndex, i))
            {
                redGemArr[i].SetActive(true);
            }
            else
            {
                redGemArr[i].SetActive(false);
            }
        }

        if (isOpenGemUp)
        {
            bool isGrade = DataPort.pet.IsGodCanUpgrade(Data, curToggleIndex);
            bool isPetGradeUp = DataPort.pet.IsPetGodCanUpgrade(Data, curToggleIndex);
            if (isGrade || isPetGradeUp)
            {
                redGrade.SetActive(true);
            }
            else
            {
                redGrade.SetActive(false);
            }
        }
        else
        {
            redGrade.SetActive(false);
        }
        if (HeroPetProperty.instance != null)
        {
            HeroPetProperty.instance.UpdateRedMessage();
        }
    }

    /// <summary>
    /// Single entry point for switching slots; UpdateUIGod runs first because UpdateUIGodGem reads
    /// the baseGod it loads.
    /// </summary>
    public void OnValueChange(int index)
    {
        curToggleIndex = index;
        UpdateUIGod();
        UpdateUIGodGem();
        ChangeSelectedEff(index);
        UpdateRedMessage();
    }

    private void UpdateUIGod()
    {
        // The slot level is stored as a string and parsed on every lookup; the grade row is
        // matched on lv.
        baseGodGrade = DataPort.pet.ListGodGrade.Find(p => p.lv == int.Parse(data.god[curToggleIndex]));

        // Passes the slot index plus one, so slot 0 queries 1.
        baseGod = DataPort.pet.SelectFirstBaseGod(curToggleIndex + 1);

        openNeed = baseGod.openNeed.ToArray(',');

        // All three panels are hidden first so that exactly one branch below turns its panel back
        // on; under version Two only the property component is shown.
        UpLvObj.gameObject.SetActive(false);
        UpGradeObj.gameObject.SetActive(false);
        UpMaxObj.gameObject.SetActive(false);
        if (heroPetGodProperty != null)
        {
            heroPetGodProperty.gameObject.SetActive(false);
        }

        heroPetGodWearGemInfo.text = baseGod.info;

        Property pro = new Property();
        pro.InitValueFromJson(GetCurPro(baseGodGrade));

        // Reset here so a shortfall left from another slot does not carry over.
        isEoungh = true;
        //满阶，仅展示属性和名称
        if (baseGodGrade.lv >= godMax)
        {
            UpMaxObj.gameObject.SetActive(true);
            UpMaxObjName.text = baseGod.name;
            UpMaxObjLv.text = Language.Get(213, new string[] { data.god[curToggleIndex] });
            UpMaxObjProperty.text = pro.ToStringArray().ToString("\n");
            //end .仅展示属性和名称
        }
        else
        {
            // The next grade is the row at current level plus one; its stats are shown as the
            // gain.
            Base_god_grade nexGodGrade = DataPort.pet.ListGodGrade.Find(p => p.lv == int.Parse(data.god[curToggleIndex]) + 1);

            Property proAdd = new Property();
            proAdd.InitValueFromJson(GetCurPro(nexGodGrade));

            // isUpdate 0 means a plain level step paid with gold; any other value is a grade
            // advance that consumes items.
            if (baseGodGrade.isUpdate == 0)//升级
            {
                UpLvObj.gameObject.SetActive(true);
                UpLvObjName.text = baseGod.name;
                UpLvObjLv.text = Language.Get(213, new string[] { data.god[curToggleIndex] });
                // At level 0 a zero-valued stat line for the slot's main attribute is shown
                // instead of the parsed properties.
                UpLvObjProperty.text = (baseGodGrade.lv == 0 ? GetCurProInitLv() : pro.ToStringArray().ToString(":"));
                UpLvObjPropertyAdd.text = proAdd.ToStringArrayValueOnly();
                UpLvObjNeedGold.text = baseGodGrade.needGold.ToString();
                // CanUpLvNum gives how many levels the one-key button would climb.
                UpLvObjOneKey.text = "x " + CanUpLvNum();
            }
            else//阶级晋升
            {
                //进炼
                //强化神灵第一版
                if (VersionInit.Instance.versionVo.godType == VersionEnum.GodType.One)
                {
                    UpGradeObj.gameObject.SetActive(true);
                    UpGradeObjProperty.text = pro.ToStringArray().ToString(":");
                    UpGradeObjPropertyAdd.text = proAdd.ToStringArrayValueOnly();
                    if (commonCellItem == null)
                    {
                        commonCellItem = CommonCell.Create(UpGradeObjNeedItem.transform);
                    }
                    CommonCellData comCellData = new CommonCellData(baseGodGrade.upGradeItem, 0);
                    comCellData.hideNum = true;
                    commonCellItem.Data = comCellData;
                    User_item userItem = DataPort.item.GetUserBag(commonCellItem.Data.baseId);
                    baseShop = DB.DBManager.I.DBH.SelectFirstDB<Base_shop>("base_shop", "award = 'i_" + commonCellItem.Data.baseId + "'", String.Empty);//获取物品信息


                    // Success chance is the base chance plus the stored bonus for the slot, where
                    // "0" means no bonus. For example, 0.3 with bonus "0.25" gives 0.55, shown as
                    // 55%.
                    float fillParam = 0;
                    float s = 0;
                    if (data.godRate[curToggleIndex] == "0")//不存在折扣
                    {
                        fillParam = baseGodGrade.successChance;
                        s = baseGodGrade.successChance * 100;
                    }
                    else
                    {
                        fillParam = float.Parse(data.godRate[curToggleIndex]) + baseGodGrade.successChance;
                        s = fillParam * 100;
                    }

                    // Only the bar is clamped; 0.8 plus 0.4 fills the bar fully but the text reads
                    // 120%.
                    UpGradeObjSlider.fillAmount = fillParam > 1 ? 1 : fillParam;
                    UpGradeObjSliderTxt.text = Language.Get(13026) + s.ToString("f0") + "%";

                    // A missing bag entry counts as zero owned and marks the upgrade as
                    // unaffordable, like owning too few.
                    needNum = commonCellItem.Data.num;
                    userNum = 0;
                    if (userItem != null)
                    {
                        userNum = userItem.num;
                        if (userItem.num < commonCellItem.Data.num)
                        {
                            isEoungh = false;
                        }
                    }
                    else
                    {
                        isEoungh = false;
                    }
                    UpGradeObjNeedItemNum.text = Func.FormatItemNum(userNum, needNum, 999, "red");
                }
                else if (VersionInit.Instance.versionVo.godType == VersionEnum.GodType.Two)
                {
                    if (heroPetGodProperty != null)
                    {
                        heroPetGodProperty.gameObject.SetActive(true);
                        // The component handles the version Two advance UI; its callback stores
                        // its own affordability result and immediately runs the normal upgrade
                        // checks.
                        heroPetGodProperty.SetContent(data, baseGodGrade, nexGodGrade, curToggleIndex, (bool d) =>
                        {
                            this.isEoungh = d;
                            OnClickUpLvGrade();
                        });
                    }
                }
            }
        }
    }

    /// <summary>
    /// 神灵等级可升级最大的数值
    /// </summary>
    /// <returns></returns>
    private int CanUpLvNum()
    {
        Base_god_grade baseGodGradeNext = DataPort.pet.ListGodGrade.Find(p => p.lv > int.Parse(data.god[curToggleIndex]) && p.isUpdate == 1);
        int curLv = int.Parse(data.god[curToggleIndex]);
        int nextLv = 0;
        if (baseGodGradeNext == null)//最大等级
        {
            nextLv = DataPort.pet.ListGodGrade.Count - 1;
        }
        else//不是最大等级
        {
            nextLv = baseGodGradeNext.lv;
        }
        return nextLv - curLv;
    }

    /// <summary>
    /// Each socket ends in one of three states: locked when its unlock threshold exceeds
    /// data.upgrade, empty when its gem id is 0, or filled with a clickable gem cell.
    /// </summary>
    private void UpdateUIGodGem()
    {
        string[] gemIDs = data.godGem[curToggleIndex].ToArray(',');

        for (int i = 0, l = gemIDs.Length; i < l; i++)
        {
            //初始化commoncell
            if (commonCells.Count == i)
            {
                commonCells.Add(CommonCell.Create(stoneObjs[i].transform));
            }
            gemLocks[i].gameObject.SetActive(false);
            if (int.Parse(baseGod.OpenNeed[i]) > data.upgrade)//未开格子
            {
                commonCells[i].gameObject.SetActive(false);
                gemLocks[i].gameObject.SetActive(true);
                // The locked text uses openNeed[i], while the lock test reads baseGod.OpenNeed[i].
                gemTxts[i].text = Language.Get(13027, new string[] { "+" + openNeed[i] });
            }
            else if (int.Parse(gemIDs[i]) == 0)//为0放下
            {
                commonCells[i].gameObject.SetActive(false);
                commonCells[i].Data = null;
                // An empty socket shows a hint while the gem feature is still locked for the
                // player, and a yellow prompt once it is open.
                if (baseOpenFunc.lv > DataPort.user.data.lv)
                {
                    gemTxts[i].text = Language.Get(13028);
                }
                else
                {
                    gemTxts[i].text = "<color=yellow>" + Language.Get(13029) + "</color>";
                }
            }
            else
            {
                commonCells[i].gameObject.SetActive(true);
                // Cell data is built from the gem id as "g_<id>:0"; clicks on filled cells open
                // the worn-gem popup.
                commonCells[i].Data = new CommonCellData("g_" + gemIDs[i] + ":0", 0);
                commonCells[i].onPointerClick = OnClickUserGem;
                gemTxts[i].text = String.Empty;
            }
        }
    }

    /// <summary>
    /// 点击已经穿戴在身上的宝石
    /// </summary>
    /// <param name="obj"></param>
    private void OnClickUserGem(CommonCell obj)
    {
        Dictionary<string, Action> dic = new Dictionary<string, Action>();
        Base_gem baseGem = obj.Data.originData as Base_gem;
        string nameStr = baseGem.name;

        Property proEq = new Property();
        proEq.InitValueFromJson(baseGem.property);

        string proDescribe = proEq.ToStringArray().ToString("\n");

        string[] gemIDs = data.godGem[curToggleIndex].ToArray(',');
        int l = gemIDs.Length;
        int slotIndex = 0;
        for (int i = 0; i < l; i++)
        {
            // Empty sockets hold null Data and are skipped, so only filled cells are compared with
            // the clicked one.
            if (commonCells[i].Data == null)
            {
                continue;
            }
            commonCells[i].gameObject.SetActive(true);
            if (commonCells[i] == obj)
            {
                slotIndex = i;
                break;
            }
        }
        WeakTip.onClickBtnNext(this, "OpenDownStone");
        //下一级宝石大于当前宝石，且合成所需物品除装备宝石以外大于或等于2
        if (IsShowUpStone(baseGem))
        {
            dic.Add(Language.Get(12061), () =>
            {
                JsonData data1 = new JsonData();
                data1["godIndex"] = curToggleIndex;                 //神灵第几个格子
                data1["index"] = slotIndex;       //宝石格子
                data1["pid"] = data.pid;                            //英雄精灵pid

                // After a gem level-up the sockets, bag and red dots are refreshed and the popup
                // is closed.
                SocketController.api("Gem.Lvup", data1, (d) =>
                {
                    MainController.CloseUI("TipEquipStoneConfirm", true);
                    UpdateUIGodGem();
                    UpdateGodBag();
                    UpdateRedMessage();
                    MasterAudio.PlaySound("EquipUpgrade");
                });
            });
        }
        dic.Add(Language.Get(12062), () =>
        {
            JsonData data1 = new JsonData();
            data1["godIndex"] = curToggleIndex;                 //神灵第几个格子
            data1["index"] = slotIndex;                         //宝石格子
            data1["pid"] = data.pid;                            //英雄精灵pid

            SocketController.api("God.UnEquip", data1, (d) =>
            {
                MainController.CloseUI("TipEquipStoneConfirm", true);
                UpdateUIGodGem();
                UpdateGodBag();
                UpdateRedMessage();
            });
        });

        TipEquipStoneConfirmVo vo = new TipEquipStoneConfirmVo(nameStr, proDescribe, dic, obj.transform.position, String.Empty);
        UIViewSwitcher.LoadToState(UIController.instance.canvasFront.transform, "TipEquipStoneConfirm", ViewState.Show, vo, true, true);
        OnClickGemBtn();

    }

    /// <summary>
    /// 是否满足宝石继续升级教学，合成所需物品除装备宝石以外大于或等于2
    /// 升级宝石升级，当前宝石的3倍（不同类型宝石需求不同）
    /// </summary>
    /// <param name="baseGem">当前穿戴宝石</param>
    /// <returns>满足升级返回true</returns>
    private bool IsShowUpStone(Base_gem baseGem)
    {
        List<User_gem> userAllGem = DataPort.gem.GetAllUserGem();
        for (int i = 0, l = userAllGem.Count; i < l; i++)
        {
            if (userAllGem[i].BaseGem.type == baseGem.type)         //宝石类型一致
            {
                if (baseGem.nextStoneID == 0)
                {
                    return false;
                }
                if (userAllGem[i].BaseGem.lv == baseGem.lv)         //当前宝石等级
                {
                    if (userAllGem[i].num >= 2)        //用户宝石数量大于等于2.当前穿戴不算在此数量中
                    {
                        return true;
                    }
                }
                else if (userAllGem[i].BaseGem.lv > baseGem.lv)
                {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Picks the property JSON column for the current slot: 0 heart, 1 body, 2 sprite, 3 eye; any
    /// other index yields an empty string.
    /// </summary>
    private string GetCurPro(Base_god_grade _baseGodgrade)
    {
        string pro = string.Empty;
        switch (curToggleIndex)
        {
            case 0:
                pro = _baseGodgrade.heartPro;
                break;
            case 1:
                pro = _baseGodgrade.bodyPro;
                break;
            case 2:
                pro = _baseGodgrade.spritePro;
                break;
            case 3:
                pro = _baseGodgrade.eyePro;
                break;
        }
        return pro;
    }

    /// <summary>
    /// Zero-value label used at level 0: slot 0 attack, 1 HP, 2 physical defence, 3 magic defence.
    /// </summary>
    private string GetCurProInitLv()
    {
        string pro = string.Empty;
        switch (curToggleIndex)
        {
            case 0:
                pro = Property.GetFieldName(PropertyField.Attack) + ": 0";
                break;
            case 1:
                pro = Property.GetFieldName(PropertyField.Hp) + ": 0";
                break;
            case 2:
                pro = Property.GetFieldName(PropertyField.PDef) + ": 0";
                break;
            case 3:
                pro = Property.GetFieldName(PropertyField.MDef) + ": 0";
                break;
        }
        return pro;
    }

    /// <summary>
    /// Offers to buy the shortfall of the advance item at the shop price; for example, need 5 and
    /// own 2 gives 3 items costing 3 times price. Relies on needNum, userNum and baseShop from the
    /// last version One grade refresh.
    /// </summary>
    private void OpenRaidsTip()
    {
        List<string> raidsStrList = new List<string>();
        List<int> raidsGoldList = new List<int>();
        int lastNum = needNum - userNum;
        raidsStrList.Add(Language.Get(13060) + lastNum);
        raidsGoldList.Add(lastNum * baseShop.price);

        RaidsTipVO _raidsTipVO = new RaidsTipVO(raidsStrList, raidsGoldList, RaidsTipCallBack);
        RaidsTip.Show(MainController.ContainerFrontTop, _raidsTipVO);
    }

    /// <summary>
    /// Buys the same shortfall and then reruns UpdateUIGod, so the owned count and isEoungh are
    /// recomputed from the new bag.
    /// </summary>
    private void RaidsTipCallBack()
    {
        JsonData jd = new JsonData();
        jd["iid"] = baseShop.id;
        jd["num"] = needNum - userNum;
        jd["tableType"] = 2;
        SocketController.api("Item.BuyItem", jd, js =>
        {
            // The reward list is shown only when the response carries the addWards key.
            if (((IDictionary)js).Contains("addWards"))
            {
                DataPort.tip.ViewAwardList(js["addWards"].ToString(), null);
            }
            UpdateUIGod();
            UpdateRedMessage();
        });
    }


    /// <summary>
    /// 升级或进炼回调
    /// </summary>
	public void OnClickUpLvGrade()
    {
        if (baseGodGrade.petLv > data.lv)
        {
            DataPort.tip.ViewSys(Language.Get(13030, new string[] { baseGodGrade.petLv.ToString() }));
            return;
        }
        if (isEoungh == false)
        {
            if (VersionInit.Instance.versionVo.godTipType == VersionEnum.GodTipType.Two)
            {
                DataPort.tip.ViewSys(Language.Get(12030));
            }
            else
            {
                OpenRaidsTip();
            }
            return;
        }
        if (baseGodGrade.needGold > DataPort.user.data.gold)//是否有足够金币
        {
            DataPort.tip.ViewSys(Language.Get(65));
            return;
        }
        JsonData data1 = new JsonData();
        data1["pid"] = data.pid;
        data1["index"] = curToggleIndex;
        SocketController.api("God.UpdateLv", data1, callBackUpLvGrade);
    }

    /// <summary>
    /// 一键升级回调
    /// </summary>
    public void OnClickOneKeyUpLvGrade()
    {

        if (baseGodGrade.petLv > data.lv)//是否满足精灵等级升级
        {
            DataPort.tip.ViewSys(Language.Get(13030, new string[] { baseGodGrade.petLv.ToString() }));
            return;
        }
        if (isEoungh == false)
        {
            OpenRaidsTip();
            return;
        }
        if (baseGodGrade.needGold > DataPort.user.data.gold)//是否有足够金币
        {
            DataPort.tip.ViewSys(Language.Get(65));
            return;
        }
        JsonData data1 = new JsonData();
        data1["pid"] = data.pid;
        data1["onekey"] = 1;
        data1["index"] = curToggleIndex;
        SocketController.api("God.UpdateLv", data1, callBackUpLvGrade);
    }

    /// <summary>
    /// Data is replaced by the pet record looked up by pid before the outcome is shown. A response
    /// with a failure key plays the error sound; otherwise the guide advances and an effect is
    /// spawned on the current slot.
    /// </summary>
    private void callBackUpLvGrade(JsonData obj)
    {
        Data = DataPort.pet.GetUserPetPID(data.pid);
        if (((IDictionary)obj).Contains("failure"))
        {
            DataPort.tip.ViewSys(Language.Get(13031));
            M.BaseINetSingleton<M.Common.SoundManager>.I.PlayKeySound2D(wrongAnswerAudio);
        }
        else
        {
            WeakTip.onClickBtnNext(gameObject, "UpLvGrade");
            GameObject eff = ObjectPoolManager.Spawn(HeroPetProperty.instance.preEff[1]);
            eff.transform.parent = godObjs[curToggleIndex].transform;
            eff.transform.localPosition = Vector3.zero;
            // The spawned effect is scaled by 50 under the slot object, and ObjectDestroyInPool
            // receives a 1.67 second delay.
            eff.transform.localScale = new Vector3(50, 50, 50);
            eff.AddComponent<ObjectDestroyInPool>().delayTime = 1.67f;

            MasterAudio.PlaySound (Constants.CommonVoice.HeroExpUp.ToString ());
        }
    }

    /// <summary>
    /// 点击背包中的宝石
    /// </summary>
    /// <param name="obj"></param>
    private void OnClickBagStoneCell(CommonCell obj)
    {
        User_gem ug = obj.Data.originData as User_gem;
        string nameStr = ug.BaseGem.name;

        Property proEq = new Property();
        proEq.InitValueFromJson(ug.BaseGem.property);

        string proDescribe = proEq.ToStringArray().ToString("\n");

        Dictionary<string, Action> dic = new Dictionary<string, Action>();
        User_gem user_gem = DataPort.gem.GetUserGemByGid(ug.BaseGem.id);
        if (user_gem != null)
        {
            //如果确实有空，前往魂珠装备
            int slotIndex = curSlotIndex(ug.BaseGem.type);
            if (slotIndex != -1)
            {
                dic.Add(Language.Get(12059), () =>
                {
                    if (slotIndex == -1)
                    {
                        DataPort.tip.ViewSys(Language.Get(13032));
                        return;
                    }
                    JsonData data1 = new JsonData();
                    data1["godIndex"] = curToggleIndex;                 //神灵第几个格子
                    data1["gid"] = ug.gid;                              //宝石gid
                    data1["index"] = slotIndex;       //宝石格子
                    data1["pid"] = data.pid;                            //英雄精灵pid
                    SocketController.api("God.EquipGem", data1, (d) =>
                    {
                        MainController.CloseUI("TipEquipStoneConfirm", true);
                        UpdateUIGodGem();
                        UpdateGodBag();
                        if (HeroPetProperty.instance != null)
                        {
                            HeroPetProperty.instance.UpdateUIData();
                        }
                        UpdateRedMessage();
                        MasterAudio.PlaySound("EquipUpgrade");
                    });
                });
            }
            if (VersionInit.Instance.versionVo.stoneOpenType == VersionEnum.StoneOpenType.One && user_gem.num >= 3)//数量大于等于3可以升级宝石
            {
                if (ug.BaseGem.nextStoneID != 0)
                {
                    dic.Add(Language.Get(12060), () =>
                    {
                        JsonData jd = new JsonData();
                        jd["gid"] = ug.gid;
                        jd["type"] = 0;
                        // type 0 merges the clicked gem, while OnClickAllCompose sends type 1
                        // without a gid.
                        SocketController.api("Gem.Composite", jd, (d) =>
                        {
                            MainController.CloseUI("TipEquipStoneConfirm", true);
                            UpdateGodBag();
                            if (HeroPetProperty.instance != null)
                            {
                                HeroPetProperty.instance.UpdateUIData();
                            }
                        });
                    });
                }
            }
        }

        TipEquipStoneConfirmVo vo = new TipEquipStoneConfirmVo(nameStr, proDescribe, dic, obj.transform.position, String.Empty);
        UIViewSwitcher.LoadToState(UIController.instance.canvasFront.transform, "TipEquipStoneConfirm", ViewState.Show, vo, true, true);

    }

    /// <summary>
    /// 返回神灵目前开启格子
    /// </summary>
    /// <param name="_index">宝石在格子中对应类型</param>
    /// <returns>当前可开启格子</returns>
    private int curSlotIndex(int _index)
    {
        //首先得到神灵格子
        string[] gemsGrid = data.godGem[curToggleIndex].ToArray(',');
        for (int i = 0; i < 3; i++)
        {
            int curState = int.Parse(gemsGrid[i]);//当前格子的宝石，0：空
            int curOpenNeed = int.Parse(baseGod.OpenNeed[i]);//当前格子所需精灵等级
            if (curOpenNeed <= data.upgrade)//满足开启条件
            {
                if (curState == 0)
                {
                    return i;
                }
            }
        }
        return -1;//失败打印语言包
    }

    /// <summary>
    /// Lists bag gems of the current god's gem type, sorted by level descending and then by id
    /// ascending, and swaps the go-to-hunt button for the merge button when any exist. Stone open
    /// type Two hides the merge button in all cases.
    /// </summary>
    private void UpdateGodBag()
    {
        List<User_gem> user_gem = DataPort.gem.GetTypeUserGem(baseGod.gem);    //得到对应的宝石

        user_gem.Sort((x, y) =>
        {
            return x.BaseGem.lv == y.BaseGem.lv ? x.BaseGem.id.CompareTo(y.BaseGem.id) : -x.BaseGem.lv.CompareTo(y.BaseGem.lv);
        });

        if (user_gem != null && user_gem.Count > 0)
        {
            BtnGotoGbj.SetActive(false);
            BtnCompose.gameObject.SetActive(true);
        }
        else
        {
            BtnGotoGbj.SetActive(true);
            BtnCompose.gameObject.SetActive(false);
        }

        //神灵第一种类型宝石  一键合成不不足三个无法升级
        if (VersionInit.Instance.versionVo.stoneOpenType == VersionEnum.StoneOpenType.Two)
        {
            BtnCompose.gameObject.SetActive(false);
        }

        heroPetGodWearGem.dataList = user_gem;
        heroPetGodWearGem.ReloadToTop();
    }

    private void ChangeSelectedEff(int curIndex)
    {
        for (int i = 0, l = godObjsEffectSelect.Length; i < l; i++)
        {
            godObjsEffectSelect[i].SetActive(curIndex == i);
        }
    }

    /// <summary>
    /// A socket click opens the bag only when the player has reached the gem feature level and the
    /// socket's threshold is within data.upgrade.
    /// </summary>
    public void OnClickGemCell(int _index)
    {
        if (baseOpenFunc.lv > DataPort.user.data.lv)
        {
            DataPort.tip.ViewSys(Language.Get(13033, new string[] { baseOpenFunc.lv.ToString() }));
            return;
        }
        if (int.Parse(openNeed[_index]) > data.upgrade)
        {
            DataPort.tip.ViewSys(Language.Get(13034));
            return;
        }

        OnClickGemBtn();
    }

    /// <summary>
    /// Requests a bulk merge only when some gem that has a next stone is owned at least three
    /// times; otherwise the same message is shown as for an empty list.
    /// </summary>
    public void OnClickAllCompose()
    {
        List<User_gem> list = DataPort.gem.GetAllUserGem();
        list = list.FindAll(d => d.BaseGem.nextStoneID != 0);
        if (list.Count <= 0)
        {
            DataPort.tip.ViewSys(Language.Get(13035));
            return;
        }

        bool composeSuccess = false;
        foreach (var lt in list)
        {
            if (lt.num >= 3)
            {
                composeSuccess = true;
                break;
            }
        }
        if (composeSuccess)
        {
            JsonData jd = new JsonData();
            jd["type"] = 1;
            SocketController.api("Gem.Composite", jd, (data) =>
            {
                UpdateGodBag();
            });
        }
        else
        {
            DataPort.tip.ViewSys(Language.Get(13035));
        }
    }

    /// <summary>
    /// The god panel and the bag panel swap visibility, and the back button is shown only with the
    /// bag; OnClickReturn swaps them back.
    /// </summary>
    public void OnClickGemBtn()
    {
        heroPetGodWearGem.gameObject.SetActive(true);
        heroPetGod.SetActive(false);
        BtnBack.gameObject.SetActive(true);
        UpdateGodBag();
    }

    public void OnClickReturn()
    {
        heroPetGodWearGem.gameObject.SetActive(false);
        heroPetGod.SetActive(true);
        BtnBack.gameObject.SetActive(false);
    }

    /// <summary>
    /// Requires tDataDig from a previous shown SetData; the hunt screen opens inside the copy
    /// container when Copy.single exists.
    /// </summary>
    public void OnClickGotoGems()
    {
        if (DataPort.user.data.lv < tDataDig.openLv)
        {
            DataPort.tip.ViewSys(Language.Get(13036, new string[] { tDataDig.openLv.ToString() }));
            return;
        }
        //2.关闭当前界面
        //3.跳转宝石猎人的档位
        MainController.CloseUI("HeroPetProperty");
        MainController.OpenUI("CopyActiv_dig", Copy.single ? Copy.single.ContainerPanel : null);
    }

    //点击关闭该控制器前的回调
    public void OnBeforeHidePropertyController()
    {
        model.gameObject.SetActive(false);
        godCells.SetActive(false);
    }

    /*销毁所有回调*/
    void OnDestroy()
    {
        for (int i = 0, l = commonCells.Count; i < l; i++)
        {
            if (commonCells[i] != null)
            {
                commonCells[i].Clear();
                commonCells[i] = null;
            }
        }

        if (commonCellItem != null)
        {
            commonCellItem.Clear();
        }
        commonCellItem = null;
        commonCells = null;
        openNeed = null;
        baseGodGrade = null;
        baseGod = null;
    }


    /// <summary>
    /// Dig activity row cached by SetData; its openLv gates OnClickGotoGems.
    /// </summary>
    Base_copyActivity_dig tDataDig;
}
