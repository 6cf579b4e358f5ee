/*
 * Runs the team-setup screen, where the player moves pets (User_pet) between a sorted pick list
 * and three to five on-stage slots, plus up to two extra slots in LADDER mode, and picks a ride.
 * OnBeforeShow reads ForamtionData from the view pipeline, works out how many slots are open,
 * rebuilds upFormation from stored positions, wires the list callbacks and builds the pick list,
 * then loads models 0.3 s later. Clicks on the pick list, on a model or on an extra slot move
 * entries between upFormation, listFormationOBJ and listFormationAddPosOBJ, reload the lists and
 * recompute the shown power. Saving or closing compares the edited slots with the stored positions
 * and sends a layout only when it differs, through one of three socket APIs chosen by
 * curFormationType. A ride choice is sent as soon as it is made. Switch helpers at the end map
 * each formation type to its stored position, API key and equipped ride.
 */
using System;
using System.Runtime.CompilerServices;
using UnityEngine;
using System.Collections.Generic;
using LitJson;
using UnityEngine.UI;
using DG.Tweening;
using DarkTonic.MasterAudio;

/// <summary>
/// 阵形
/// </summary>
public class Formation : UIViewController
{
    /// <summary>
    /// Set to this view in OnBeforeShow and set back to null in OnDestroy.
    /// </summary>
    public static Formation instance = null;

    #region  角色1阵形变量
    /// <summary>
    /// Model slots for the 常规 layout, for GUILDFIGHT and for any other version type; LoadHeroPet
    /// indexes them from 0 to formationNum - 1, so at least three are needed.
    /// </summary>
    [SerializeField]
    private HeroModel[] heroModels;
    [SerializeField]
    private TMPro.TextMeshProUGUI txt_power;

    [SerializeField]
    private RideModel rideModel;

    [SerializeField]
    private FormationHeroPet formationHeroPet;

    [SerializeField]
    private FormationRide formationRide;
    [SerializeField]
    private FormationPosAdd formationPosAdd;
    [SerializeField]
    private UnityEngine.UI.Button btnComplete, btnBack;
    [SerializeField]
    private GameObject gotoRide;
    [SerializeField]
    private GameObject rideAddBtn;
    [SerializeField]
    private GameObject rideAddImg;
    [SerializeField]
    private UnityEngine.UI.Image bgFight;
    [SerializeField]
    private GameObject recommendPowerObj;
    [SerializeField]
    private UnityEngine.UI.Text recommendPower;
    [SerializeField]
    private GameObject titleObj;
    [SerializeField]
    private UnityEngine.UI.Text titleName;
    /// <summary>
    /// Two entries, for slots 4 and 5. They are filled only in the 台湾版 layout when the user level
    /// is below the level that opens the slot.
    /// </summary>
    [SerializeField]
    private UnityEngine.UI.Text[] txtOpenLv;
    [SerializeField]
    private UnityEngine.UI.Image[] imgOpenLv;
    [SerializeField]
    private GameObject objHero;
    [SerializeField]
    private GameObject objHeroTw;
    /// <summary>
    /// Model slots for the 台湾版 layout; LoadHeroPet indexes up to formationNum - 1, so five are
    /// needed once slot 5 opens.
    /// </summary>
    [SerializeField]
    private HeroModel[] heroModelsTW;

    /// <summary>
    /// 大乱斗底部角色
    /// </summary>
    [SerializeField]
    private GameObject objRideFight;
    [SerializeField]
    private GameObject commonCellIcon;

    /// <summary>
    /// 宠物数据
    /// </summary>
    List<User_pet> listPet = null;
    /// <summary>
    /// 坐骑数据
    /// </summary>
    List<User_ride> listRide = null;

    /// <summary>
    /// 上阵数据
    /// </summary>
    List<FormationOBJ> upFormation = null;
    /// <summary>
    /// 下阵数据
    /// </summary>
    List<FormationOBJ> listFormationOBJ;
    /// <summary>
    /// Extra slots used only in LADDER mode and filled by InitCheckPosAdd. Index 0 stands for
    /// stored position addPos1 and index 1 for addPos2, since ChectFormationPosAddChange subtracts
    /// addPos1 from the position to find the index.
    /// </summary>
    List<FormationAddPosOBJ> listFormationAddPosOBJ = new List<FormationAddPosOBJ>();
    /// <summary>
    /// 当前上阵处理角色（保存时用来获取当前操作角色是哪个）
    /// </summary>
    User_pet curClickPet = null;
    /// <summary>
    /// 上阵数量
    /// </summary>
    int formationNum = 3;
    /// <summary>
    /// Stored position numbers of the two extra slots; 11 maps to list index 0 and 12 to index 1.
    /// </summary>
    int addPos1 = 11;
    int addPos2 = 12;
    /// <summary>
    /// Created once by loadRide in the 台湾版 layout and reused on later calls, together with the cd
    /// data it shows.
    /// </summary>
    CommonCell commonCell;
    CommonCellData cd;
    /// <summary>
    /// User levels at which slots 4 and 5 open, read in OnBeforeShow for the 台湾版 layout.
    /// </summary>
    int openLv4;
    int openLv5;
    /// <summary>
    /// Sum of FightPower over upFormation only, so pets on extra slots add nothing. It is set by
    /// UpdateUIUserFightPower and sent as "ft" or "fight" by the guild and KINGOFBATTLE saves.
    /// </summary>
    int tfightPower;

    #endregion

    /// <summary>
    /// 阵型数据
    /// </summary>
	[HideInInspector]
    public ForamtionData formationData;

    #region 初始化相关
    /// <summary>
    /// Every later step reads formationData, so it is fetched first. The slot count is then set,
    /// upFormation is rebuilt, callbacks and panels are set, and the models are loaded last through
    /// a delayed InitModel.
    /// </summary>
    protected override void OnBeforeShow()
    {
        instance = this;
        // The cast throws if the pipeline holds something other than a ForamtionData under this
        // key.
        formationData = (ForamtionData)UIViewPipeline.Get("Formation", false);
        //显示阵形
        txtOpenLv[0].text = string.Empty;
        txtOpenLv[1].text = string.Empty;
        imgOpenLv[0].gameObject.SetActive(false);
        imgOpenLv[1].gameObject.SetActive(false);
        objRideFight.SetActive(false);
        // GUILDFIGHT always takes the three-slot layout, whatever the version type.
        if (VersionInit.Instance.versionVo.formationNum == VersionEnum.FormationNumType.常规
            || formationData.curFormationType == FormationType.GUILDFIGHT)
        {
            objHero.SetActive(true);
            objHeroTw.SetActive(false);
            formationNum = 3;
        }
        else if (VersionInit.Instance.versionVo.formationNum == VersionEnum.FormationNumType.台湾版)
        {
            objHero.SetActive(false);
            objHeroTw.SetActive(true);
            openLv4 = DataPort.pet.FormationPosOpenLv(4);
            openLv5 = DataPort.pet.FormationPosOpenLv(5);
            // The labels show for each slot that is still locked. Example: openLv4 = 30, openLv5 =
            // 50 and user level 40 give a label for slot 5 only, and formationNum = 4 below.
            if (openLv4 > DataPort.user.data.lv)
            {
                txtOpenLv[0].text = Language.Get(82, new string[] { openLv4.ToString() }); //等级开启
                imgOpenLv[0].gameObject.SetActive(true);
            }
            if (openLv5 > DataPort.user.data.lv)
            {
                txtOpenLv[1].text = Language.Get(82, new string[] { openLv5.ToString() }); //等级开启
                imgOpenLv[1].gameObject.SetActive(true);
            }
            // Three slots while slot 4 is locked, four while only slot 5 is locked, five once both
            // are open.
            if (openLv4 > DataPort.user.data.lv)
            {
                formationNum = 3;
            }
            else if (openLv4 <= DataPort.user.data.lv && openLv5 > DataPort.user.data.lv)
            {
                formationNum = 4;
            }
            else
            {
                formationNum = 5;
            }
        }
        else
        {
            objHero.SetActive(true);
            objHeroTw.SetActive(false);
            formationNum = 3;
        }
        // The on-stage list is rebuilt from stored positions each time the view is shown, so it
        // matches the pick list built in UpdateUI. OnDestroy resets it.
        upFormation = null;
        // Always true after the line above. Positions 1 to formationNum are read through
        // userPetFormationType and empty ones are skipped, so the list is packed. Example: pets
        // stored at positions 1 and 3 end up at indexes 0 and 1, and ChectFormationChange will
        // then treat index 1 as position 2 on save.
        if (upFormation == null)
        {
            upFormation = new List<FormationOBJ>();
            FormationOBJ tempObj;
            User_pet tempPet;
            for (int i = 1; i <= formationNum; i++)
            {
                tempPet = userPetFormationType(i);
                if (tempPet != null)
                {
                    tempObj = new FormationOBJ();
                    // sortId 2 marks a levelled pet, the same value GetFormationOBJ gives to pets
                    // with lv > 0.
                    tempObj.sortId = 2;
                    tempObj.userPet = tempPet;
                    upFormation.Add(tempObj);
                }
            }
        }
        //幻兽布阵
        formationHeroPet.callBack = OnClickFormation;
        //坐骑布阵
        formationRide.callBack = OnClickFormationRide;
        //额外阵位
        formationPosAdd.callBack = OnClickFormationPosAdd;
        //点击角色
        HeroModel.onClickModel = OnClickDownFormation;
        //隐藏坐骑列表
        formationHeroPet.gameObject.SetActive(true);
        // The screen opens on the pet list with the Complete button. OnClickRide and OnClickBack
        // switch these four objects together.
        formationRide.gameObject.SetActive(false);
        btnComplete.gameObject.SetActive(true);
        btnBack.gameObject.SetActive(false);
        // The background and recommended power are optional. recommendPower must not be null,
        // because Equals is called on it.
        if (formationData.bgFight != null)
        {
            bgFight.sprite = formationData.bgFight;
        }
        if (!formationData.recommendPower.Equals(string.Empty))
        {
            recommendPower.text = formationData.recommendPower;
        } else
        {
            recommendPowerObj.SetActive(false);
        }
        // The extra slots are filled from stored positions 11 and 12 before anything reads
        // listFormationAddPosOBJ.
        InitCheckPosAdd();
        UpdateUI();
        SetTitle();
        // Invoke finds InitModel by its name, so renaming that method silently stops the models
        // from loading.
        Invoke("InitModel", 0.3f);
    }

    /// <summary>
    /// Takes a pet off an extra slot. While the ride list is showing, the click only returns to the
    /// pet list. Otherwise the pet goes back into the sorted pick list, its slot is cleared by pid,
    /// and a filled second slot moves into an empty first slot so filled extra slots stay at the
    /// front.
    /// </summary>
    private void OnClickFormationPosAdd(FormationAddPosOBJ obj)
    {
        MasterAudio.PlaySound("Click2");
        // While TeachStepManage.IsTeach() is true the click ends after the sound.
        if (TeachStepManage.IsTeach()) return;
        //Formation.cs 点击额外阵位宠物，下阵
        if (obj.userPet != null)
        {
            if (formationRide.gameObject.activeSelf)
            {
                OnClickBack();
                return;
            }
            //下阵
            FormationOBJ temp = new FormationOBJ();
            temp.sortId = 2;
            temp.userPet = obj.userPet;
            temp.sortQuality = obj.userPet.BasePet.quality;
            temp.sortBaseId = obj.userPet.BasePet.id;
            // The pet comes back with sortId 2 and its quality, and GetFormationSort then puts it
            // in order among the other entries.
            listFormationOBJ.Add(temp);
            formationHeroPet.dataList = GetFormationSort();
            for (int i = 0; i < listFormationAddPosOBJ.Count; i++)
            {              
                if (listFormationAddPosOBJ[i].userPet != null)
                {
                    if (obj.userPet.pid == listFormationAddPosOBJ[i].userPet.pid)
                    {
                        listFormationAddPosOBJ[i].userPet = null;
                        break;
                    }
                }
            }
            // Example: after the pet in slot 0 is removed, [empty, B] becomes [copy of B, empty],
            // so OnClickFormation finds the first free slot at the end.
            if (listFormationAddPosOBJ.Count > 1 && listFormationAddPosOBJ[0].userPet == null && listFormationAddPosOBJ[1].userPet != null)
            {
                listFormationAddPosOBJ[0].userPet = listFormationAddPosOBJ[1].userPet.Copy();
                listFormationAddPosOBJ[1].userPet = null;
            }
            formationPosAdd.dataList = listFormationAddPosOBJ;
            formationPosAdd.Reload();
            formationHeroPet.Reload();
            // The shown power does not change here, because pets on extra slots are not counted.
            UpdateUIUserFightPower();
        }
    }

    /// <summary>
    /// Sends the ride choice at once instead of waiting for Save. When arg2 is false the rid is
    /// sent empty. keystr names the per-mode ride field, and the two team modes also send their
    /// current team id. When the server replies, changeRide refreshes the list and the model.
    /// </summary>
    private void OnClickFormationRide(Base_ride arg1, bool arg2)
    {
        JsonData param = new JsonData();
        param["rid"] = (arg2 == true ? arg1.id.ToString() : string.Empty);
        param["keystr"] = curFormationRideTypeAPI();
        //两种大乱斗，传当前队伍ID
        if(formationData.curFormationType == FormationType.GUILDFIGHT)
        {
            param["teamid"] = formationData.guildFightData.curTeam;
        }
        if (formationData.curFormationType == FormationType.KINGOFBATTLE)
        {
            param["teamid"] = formationData.kobFormationData.curTeam;
        }

        SocketController.api("Formation.SetRideFormation", param, (JsonData j) =>
        {
            changeRide();
        });
    }

    /// <summary>
    /// Rebuilds the pick list from pet data. In LADDER mode it also moves the parent of every model
    /// slot, in both layouts, to y = -26 while keeping its x.
    /// </summary>
    private void UpdateUI()
    {
        formationHeroPet.dataList = GetFormationOBJ();
        formationHeroPet.Reload();
        if (formationData.curFormationType == FormationType.LADDER)
        {
            RectTransform rt = null;
            for (int i = 0; i < heroModels.Length; i++)
            {
                rt = heroModels[i].transform.parent.GetComponent<RectTransform>();
                rt.anchoredPosition = new Vector2(rt.anchoredPosition.x, -26);
            }
            for (int i = 0; i < heroModelsTW.Length; i++)
            {
                rt = heroModelsTW[i].transform.parent.GetComponent<RectTransform>();
                rt.anchoredPosition = new Vector2(rt.anchoredPosition.x, -26);
            }
        }
    }

    /// <summary>
    /// 获取阵形的宠物数据
    /// </summary>
    /// <returns></returns>
    private List<FormationOBJ> GetFormationOBJ()
    {
        // The list of candidates depends on the mode: the team modes use the pet lists held in
        // formationData, and every other mode uses all of the user's pets.
        listFormationOBJ = new List<FormationOBJ>();
        List<User_pet> List;
        if (formationData.curFormationType==FormationType.GUILDFIGHT)
        {
            List = formationData.guildFightData.listUserPetG;
        }
        else if (formationData.curFormationType == FormationType.KINGOFBATTLE)
        {
            List = formationData.kobFormationData.listUserPetG;
        }
        else
        {
            List = DataPort.pet.GetAllUserPet();
        }

        int count = List.Count;
        FormationOBJ temp;
        int position = 0;
        bool isRole = false;
        for (int i = 0; i < count; i++)
        {
            temp = new FormationOBJ();
            // In GUILDFIGHT and KINGOFBATTLE this returns 1 for a pet already named in strPet and
            // 0 otherwise; in the other modes it is the stored position.
            position = curFormationTypePosition(List[i]);
            if (formationData.curFormationType == FormationType.GUILDFIGHT || formationData.curFormationType == FormationType.KINGOFBATTLE)
            {
                // The team modes skip the IsRole check, so the role pet can be picked there. In
                // the other modes it is left out of the pick list.
                isRole = false;
            }else
            {
                isRole = List[i].IsRole();
            }
            if (!isRole)
            {
                temp.userPet = List[i];
                temp.sortQuality = List[i].BasePet.quality;
                temp.sortBaseId = List[i].BasePet.id;
                // A levelled pet is listed only if it has no position yet; pets already on stage,
                // or on a LADDER extra slot (positions 11 and 12), are kept out.
                if (List[i].lv > 0)
                {
                    temp.sortId = 2;
                    if (position > 0)
                    {
                        //已经进阵
                    }
                    else
                    {
                        listFormationOBJ.Add(temp);
                    }
                }
                else if (List[i].card >= List[i].BasePet.need)
                {
                    temp.sortId = 1;
                    listFormationOBJ.Add(temp);
                }
            }
        }
        return GetFormationSort();
    }
    /// <summary>
    /// Sorts listFormationOBJ in place by quality, then FightPower, then lv, each from highest to
    /// lowest, and returns the same list object. sortBaseId and sortId play no part in the order.
    /// </summary>
    private List<FormationOBJ> GetFormationSort()
    {
        listFormationOBJ.Sort((x, y) =>
        {
            if (x.sortQuality == y.sortQuality)
            {
                if (x.userPet.FightPower == y.userPet.FightPower)
                {
                    return -x.userPet.lv.CompareTo(y.userPet.lv);
                }
                else
                {
                    return -x.userPet.FightPower.CompareTo(y.userPet.FightPower);
                }
            }
            else
            {
                return -x.sortQuality.CompareTo(y.sortQuality);
            }
        });
        return listFormationOBJ;
    }

    /// <summary>
    /// Called by name through Invoke from OnBeforeShow. It places the pet models, then the ride,
    /// then shows the power of the team.
    /// </summary>
    void InitModel()
    {
        LoadHeroPet();
        loadRide();
        UpdateUIUserFightPower();
    }

    /// <summary>
    /// Example: on-stage pets with 1200, 800 and 500 power give tfightPower 2500, shown after the
    /// text Language.Get(66) and formatted by Func.Obj2StringNumber.
    /// </summary>
    private void UpdateUIUserFightPower()
    {
        int power = 0;
        int count = upFormation.Count;
        for (int i = 0; i < count; i++)
        {
            power += upFormation[i].userPet.FightPower;
        }
        tfightPower = power;
        txt_power.text = (Language.Get(66)) + Func.Obj2StringNumber(tfightPower);
    }

    #endregion

    /// <summary>
    /// 布阵
    /// </summary>
    /// <param name="_userPet"></param>
    private void OnClickFormation(User_pet _userPet,int index)
    {
        // Only levelled pets can be placed. With free main slots the pet is appended to
        // upFormation, removed from the pick list at the clicked index, and the models are
        // reloaded. curClickPet is set so OnLoadModelComplete plays that pet's win sound.
        if (_userPet.lv > 0)
        {
            // When the main slots are full, LADDER mode falls back to the extra slots. Every other
            // mode shows a limit tip with formationNum.
            if (upFormation.Count >= formationNum)
            {
                if (formationData.curFormationType == FormationType.LADDER)
                {
                    for (int i = 0; i < listFormationAddPosOBJ.Count; i++)
                    {
                        // Slots are checked in order, and the first locked slot stops the search.
                        // Example: slot 11 opens at 40 and slot 12 at 60, and the user is level
                        // 50. A filled slot 11 is passed over, then slot 12 is locked, so the
                        // level tip shows and the pet stays in the list.
                        if (listFormationAddPosOBJ[i].openLv > DataPort.user.data.lv)
                        {
                            DataPort.tip.ViewSys(listFormationAddPosOBJ[i].openLv + Language.Get(46002), false); //等级开启第{} 指派槽[号]
                            return;
                        }
                        if (listFormationAddPosOBJ[i].userPet == null)
                        {
                            listFormationAddPosOBJ[i].userPet = _userPet;
                            // index is the entry's place in the pick list given by the callback;
                            // removing it keeps the list in step with the pet now in the slot.
                            formationHeroPet.dataList.RemoveAt(index);
                            formationHeroPet.Reload();
                            formationPosAdd.dataList = listFormationAddPosOBJ;
                            formationPosAdd.Reload();
                            curClickPet = _userPet;
                            return;
                        }
                    }
                    // Reached only when every shown extra slot is open and filled; the tip carries
                    // the number of extra slots.
                    DataPort.tip.ViewSys(Language.Get(46003, new string[] { listFormationAddPosOBJ.Count.ToString() }), false);  //已拥有最大第_id指派槽
                }
                else
                {
                    DataPort.tip.ViewSys(Language.Get(46004, new string[] { formationNum.ToString() }), false);  //只能上阵[pre=value]只幻兽
                }
            }
            else
            {
                //布阵
                FormationOBJ addFormationOBJ = new FormationOBJ();
                addFormationOBJ.sortId = 2;
                addFormationOBJ.userPet = _userPet;
                upFormation.Add(addFormationOBJ);
                formationHeroPet.dataList.RemoveAt(index);
                formationHeroPet.Reload();
                curClickPet = _userPet;

                //更新幻兽模型
                LoadHeroPet();
                UpdateUIUserFightPower();
            }
        }
    }

    /// <summary>
    /// 点击幻兽模型撤阵
    /// </summary>
    /// <param name="_heroModel"></param>
    private void OnClickDownFormation(HeroModel _heroModel)
    {
        MasterAudio.PlaySound("Click2");
        if (TeachStepManage.IsTeach()) return;
        if (_heroModel.Data != null)
        {
            if (formationData.curFormationType != FormationType.GUILDFIGHT && formationData.curFormationType != FormationType.KINGOFBATTLE && _heroModel.Data.pid == DataPort.user.data.roleId)
            {
                DataPort.tip.ViewSys(Language.Get(46005), false); //不能使用角色
                return;
            }
            if (formationRide.gameObject.activeSelf)
            {
                OnClickBack();
                return;
            }
            
            // count is the last filled index. Slots past it hold no pet, so the loop only checks
            // pids in upFormation, up to formationNum slots.
            int count = upFormation.Count - 1;
            for (int i = 0; i < formationNum; i++)
            {
                if (i <= count)
                {
                    if (upFormation[i].userPet.pid == _heroModel.Data.pid)
                    {
                        //下阵
                        FormationOBJ temp = new FormationOBJ();
                        temp.sortId = 2;
                        temp.userPet = _heroModel.Data;
                        temp.sortQuality = _heroModel.Data.BasePet.quality;
                        temp.sortBaseId = _heroModel.Data.BasePet.id;
                        listFormationOBJ.Add(temp);
                        formationHeroPet.dataList = GetFormationSort();
                        // The pet is added to the pick list before it is removed from upFormation.
                        // LoadHeroPet then fills the slots again, so later pets move one slot left
                        // and the last slot is cleared.
                        upFormation.RemoveAt(i);

                        //更新幻兽模型
                        LoadHeroPet();

                        formationHeroPet.Reload();
                        UpdateUIUserFightPower();
                        return;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Builds the GuildFight.setFormation request: pids joined with commas, padded with "0" up to
    /// formationNum. Example: formationNum 3 and pets 101 and 205 give "101,205,0". It returns null
    /// when that string equals strPet[0..2] joined the same way, so callers close without a
    /// request.
    /// </summary>
    private JsonData GetFormationJsGuild()
    {
        JsonData param = new JsonData();
        param["id"] = formationData.guildFightData.curTeam;
        string position = string.Empty;
        int i, j = upFormation.Count;
        for (i = 0; i < formationNum; i++)
        {
            if (j > i)
            {
                position = position == string.Empty ? upFormation[i].userPet.pid.ToString() : position + "," + upFormation[i].userPet.pid;
            }
            else
            {
                position = position == string.Empty ? "0" : position + ",0";
            }
        }
        param["pid"] = position;
        param["ft"] = tfightPower;
        string positionStr = formationData.guildFightData.strPet[0] + "," + formationData.guildFightData.strPet[1] + "," + formationData.guildFightData.strPet[2];
        // Both sides are compared as JsonData strings, so the order of pids matters: "205,101,0"
        // counts as a change from "101,205,0".
        if (param["pid"].Equals((JsonData)positionStr))
        {
            //没有阵型变化，不用传值
            return null;
        } else
        {
            return param;
        }
    }

    /// <summary>
    /// Builds the Formation.SetFormation request for the pet-list modes. Keys "1" to "3", or "1" to
    /// "5" in the 台湾版 layout, hold the changes to main slots, "11" and "12" hold changes to extra
    /// slots, and keystr names the stored position field. A slot with no change adds no key.
    /// </summary>
    private JsonData GetFormationJs()
    {
        JsonData param = new JsonData();
        if (VersionInit.Instance.versionVo.formationNum == VersionEnum.FormationNumType.常规
            || formationData.curFormationType == FormationType.GUILDFIGHT)
        {
            JsonData pos1 = ChectFormationChange(0);
            JsonData pos2 = ChectFormationChange(1);
            JsonData pos3 = ChectFormationChange(2);
            bool isNoChange1 = true;
            bool isNoChange2 = true;
            bool isNoChange3 = true;
            bool isNoChangeAdd1 = true;
            bool isNoChangeAdd2 = true;
            if (pos1 != null)
            {
                param["1"] = pos1;
            }
            else
            {
                isNoChange1 = false;
            }
            if (pos2 != null)
            {
                param["2"] = pos2;
            }
            else
            {
                isNoChange2 = false;
            }
            if (pos3 != null)
            {
                param["3"] = pos3;
            }
            else
            {
                isNoChange3 = false;
            }
            JsonData posAdd1 = ChectFormationPosAddChange(addPos1);
            JsonData posAdd2 = ChectFormationPosAddChange(addPos2);
            if (posAdd1 != null)
            {
                param["11"] = posAdd1;
            }
            else
            {
                isNoChangeAdd1 = false;
            }
            if (posAdd2 != null)
            {
                param["12"] = posAdd2;
            }
            else
            {
                isNoChangeAdd2 = false;
            }
            param["keystr"] = curFormationTypeAPI();
            // Each flag is set to false when its slot has no change, so null is returned only when
            // every checked slot is unchanged.
            if (!isNoChange1 && !isNoChange2 && !isNoChange3 && !isNoChangeAdd1 && !isNoChangeAdd2)
            {
                //没有阵型变化，不用传值
                return null;
            }
        }
        else if (VersionInit.Instance.versionVo.formationNum == VersionEnum.FormationNumType.台湾版)
        {
            // All five positions are checked even when fewer are open. A position past
            // formationNum has no pet in upFormation, so it yields a change only if a pet is still
            // stored there.
            JsonData pos1 = ChectFormationChange(0);
            JsonData pos2 = ChectFormationChange(1);
            JsonData pos3 = ChectFormationChange(2);
            JsonData pos4 = ChectFormationChange(3);
            JsonData pos5 = ChectFormationChange(4);
            bool isNoChange1 = true;
            bool isNoChange2 = true;
            bool isNoChange3 = true;
            bool isNoChange4 = true;
            bool isNoChange5 = true;
            if (pos1 != null)
            {
                param["1"] = pos1;
            }
            else
            {
                isNoChange1 = false;
            }
            if (pos2 != null)
            {
                param["2"] = pos2;
            }
            else
            {
                isNoChange2 = false;
            }
            if (pos3 != null)
            {
                param["3"] = pos3;
            }
            else
            {
                isNoChange3 = false;
            }
            if (pos4 != null)
            {
                param["4"] = pos4;
            }
            else
            {
                isNoChange4 = false;
            }
            if (pos5 != null)
            {
                param["5"] = pos5;
            }
            else
            {
                isNoChange5 = false;
            }
            bool isNoChangeAdd1 = true;
            bool isNoChangeAdd2 = true;
            JsonData posAdd1 = ChectFormationPosAddChange(addPos1);
            JsonData posAdd2 = ChectFormationPosAddChange(addPos2);
            if (posAdd1 != null)
            {
                param["11"] = posAdd1;
            }
            else
            {
                isNoChangeAdd1 = false;
            }
            if (posAdd2 != null)
            {
                param["12"] = posAdd2;
            }
            else
            {
                isNoChangeAdd2 = false;
            }
            param["keystr"] = curFormationTypeAPI();
            if (!isNoChange1 && !isNoChange2 && !isNoChange3 && !isNoChange4 && !isNoChange5 && !isNoChangeAdd1 && !isNoChangeAdd2)
            {
                //没有阵型变化，不用传值
                return null;
            }
        }
        return param;
    }
    /// <summary>
    /// Compares the pet stored at position index + 1 with upFormation[index]. Both empty gives
    /// null; a stored pet with an empty slot gives {"remove": 1}; the same pid gives null; any
    /// other case gives {"pid": the new pid}. Example: stored 101 at position 2 and upFormation[1]
    /// holding 205 give {"pid": 205}.
    /// </summary>
    private JsonData ChectFormationChange(int index)
    {
        JsonData param = new JsonData();
        User_pet curPet = userPetFormationType(index + 1);
        int count = upFormation.Count - 1;
        if (curPet == null && index > count)
        {
            return null;
        }
        else if (curPet != null && index > count)
        {
            param["remove"] = 1;  //下阵
        }
        else if (curPet != null && index <= count && curPet.pid == upFormation[index].userPet.pid)
        {
            return null;
        }
        else
        {
            param["pid"] = upFormation[index].userPet.pid;
        }
        return param;
    }
    /// <summary>
    /// Same as GetFormationJsGuild, but for FightServers.SetFormation with keys tid, f and fight.
    /// It compares against every entry of strPet, not just the first three.
    /// </summary>
    private JsonData GetFormationJsKOB()
    {
        JsonData param = new JsonData();
        param["tid"] = formationData.kobFormationData.curTeam;
        string position = string.Empty;
        int i, j = upFormation.Count;
        for (i = 0; i < formationNum; i++)
        {
            if (j > i)
            {
                position = position == string.Empty ? upFormation[i].userPet.pid.ToString() : position + "," + upFormation[i].userPet.pid;
            }
            else
            {
                position = position == string.Empty ? "0" : position + ",0";
            }
        }
        param["f"] = position;
        param["fight"] = tfightPower;
        string positionStr = string.Empty;
        j = formationData.kobFormationData.strPet.Length;
        for (i = 0; i < j; i++)
        {
            if (positionStr == string.Empty)
            {
                positionStr = formationData.kobFormationData.strPet[i];
            }
            else
            {
                positionStr = positionStr + "," + formationData.kobFormationData.strPet[i];
            }
        }
        if (param["f"].Equals((JsonData)positionStr))
        {
            //没有阵型变化，不用传值
            return null;
        }
        else
        {
            return param;
        }
    }
    /// <summary>
    /// index is a stored position, 11 or 12, and i is the list index. Slots that are not shown, and
    /// every mode other than LADDER, report no change. Otherwise the four cases match
    /// ChectFormationChange, with the extra slot's pet in place of upFormation[index].
    /// </summary>
    private JsonData ChectFormationPosAddChange(int index)
    {
        JsonData param = new JsonData();
        User_pet curPet = userPetFormationType(index);
        int i = index - addPos1;
        if (i >= listFormationAddPosOBJ.Count)
        {
            return null;
        }
        if (formationData.curFormationType == FormationType.LADDER)
        {
            if (curPet == null && listFormationAddPosOBJ[i].userPet == null)
            {
                return null;
            }
            else if (curPet != null && listFormationAddPosOBJ[i].userPet == null)
            {
                param["remove"] = 1;  //下阵
            }
            else if (curPet != null && listFormationAddPosOBJ[i].userPet != null)
            {
                if (curPet.pid == listFormationAddPosOBJ[i].userPet.pid)
                {
                    return null;
                }
                else
                {
                    param["pid"] = listFormationAddPosOBJ[i].userPet.pid;
                }
            }
            else if (curPet == null && listFormationAddPosOBJ[i].userPet != null)
            {
                param["pid"] = listFormationAddPosOBJ[i].userPet.pid;
            }
        }
        else
        {
            return null;
        }
        return param;
    }

    /// <summary>
    /// 加载角色幻兽
    /// </summary>
    private void LoadHeroPet()
    {
        //更新幻兽排序
        GameInfo.SortRoleFormation(upFormation);

        // Model slot i shows upFormation[i] while i <= k and is cleared past that, so the models
        // follow the current list order, which is the order that save uses. The layout choice
        // matches the one in OnBeforeShow, and the unknown case falls back to heroModels.
        int i, j = formationNum, k = upFormation.Count - 1;
        for (i = 0; i < j; i++)
        {
            if (i <= k)
            {
                if (VersionInit.Instance.versionVo.formationNum == VersionEnum.FormationNumType.常规
                    || formationData.curFormationType == FormationType.GUILDFIGHT)
                {
                    heroModels[i].onLoadModelComplete = OnLoadModelComplete;
                    heroModels[i].Data = upFormation[i].userPet;
                }
                else if (VersionInit.Instance.versionVo.formationNum == VersionEnum.FormationNumType.台湾版)
                {
                    heroModelsTW[i].onLoadModelComplete = OnLoadModelComplete;
                    heroModelsTW[i].Data = upFormation[i].userPet;
                }
                else
                {
                    heroModels[i].onLoadModelComplete = OnLoadModelComplete;
                    heroModels[i].Data = upFormation[i].userPet;
                }
            }
            else
            {
                if (VersionInit.Instance.versionVo.formationNum == VersionEnum.FormationNumType.常规
                    || formationData.curFormationType == FormationType.GUILDFIGHT)
                {
                    // The model's object is destroyed, not just hidden, when its slot becomes
                    // empty.
                    heroModels[i].Data = null;
                    if (heroModels[i].person != null)
                    {
                        UnityEngine.Object.Destroy(heroModels[i].person.gameObject);
                    }
                }
                else if (VersionInit.Instance.versionVo.formationNum == VersionEnum.FormationNumType.台湾版)
                {
                    heroModelsTW[i].Data = null;
                    if (heroModelsTW[i].person != null)
                    {
                        UnityEngine.Object.Destroy(heroModelsTW[i].person.gameObject);
                    }
                }
                else
                {
                    heroModels[i].Data = null;
                    if (heroModels[i].person != null)
                    {
                        UnityEngine.Object.Destroy(heroModels[i].person.gameObject);
                    }
                }
            }
        }
    }
    /// <summary>
    /// Plays the win sound only for the model of the pet placed last. curClickPet is then cleared,
    /// so later reloads of the same model stay silent.
    /// </summary>
    private void OnLoadModelComplete(HeroModel obj)
    {
        if (curClickPet != null && curClickPet.pid == obj.Data.pid)
        {
            obj.person.PlayPetWinSound();
            curClickPet = null;
        }
    }
    /// <summary>
    /// 刷新坐骑
    /// </summary>
    private void changeRide()
    {
        if (formationData.curFormationType == FormationType.GUILDFIGHT)
        {
            formationRide.dataList = DataPort.ride.GetLastStatusUserRides(formationData.guildFightData.curTeam);
        }
        else if (formationData.curFormationType == FormationType.KINGOFBATTLE)
        {
            formationRide.dataList = DataPort.ride.GetLastStatusUserRidesKOB(formationData.kobFormationData.curTeam);
        }
        else
        {
            formationRide.dataList = DataPort.ride.GetLastStatusUserRides();
        }
        formationRide.Reload();
        loadRide();
        UpdateUIUserFightPower();
    }
    /// <summary>
    /// 加载坐骑
    /// </summary>
    private void loadRide()
    {
        Base_ride vo = baseRideFormationType();
        rideAddBtn.SetActive(vo == null);
        rideAddImg.SetActive(vo != null);
        if (VersionInit.Instance.versionVo.formationNum == VersionEnum.FormationNumType.常规
            || formationData.curFormationType == FormationType.GUILDFIGHT)
        {
            rideModel.Data = vo;
        }
        else if (VersionInit.Instance.versionVo.formationNum == VersionEnum.FormationNumType.台湾版)
        {
            // The cell and its click handler are created once, so repeated calls do not stack
            // handlers that would call OnClickRide more than once.
            if (commonCell == null)
            {
                commonCell = CommonCell.Create(commonCellIcon.transform);
                commonCell.onPointerClick += (CommonCell cc) =>
                {
                    OnClickRide();
                };
            }
            if (vo == null)
            {
                commonCellIcon.SetActive(false);
            }
            else
            {
                commonCellIcon.SetActive(true);
                // objRideFight, hidden in OnBeforeShow, is turned on here once a ride is present
                // in the 台湾版 layout.
                objRideFight.SetActive(true);
                cd = new CommonCellData(vo, 0);
                commonCell.Data = cd;
            }
        }
        else
        {
            rideModel.Data = vo;
        }
    }
    /// <summary>
    /// 初始化额外阵位对象
    /// </summary>
    private void InitCheckPosAdd()
    {
        if (formationData.curFormationType == FormationType.LADDER)
        {
            string[] openString = DataPort.BaseInit.ladderPosAdd.ToArray(',');
            string[] openString1 = openString[0].ToArray('-');
            string[] openString2 = openString[1].ToArray('-');
            int showLv1 = int.Parse(openString1[0]);
            int openLv1 = int.Parse(openString1[1]);
            int showLv2 = int.Parse(openString2[0]);
            int openLv2 = int.Parse(openString2[1]);
            FormationAddPosOBJ tempObj;
            // The list is a field that persists across shows, so it is cleared before slots are
            // added again.
            listFormationAddPosOBJ.Clear();
            if (DataPort.user.data.lv >= showLv1)
            {
                tempObj = new FormationAddPosOBJ();
                tempObj.showLv = showLv1;
                tempObj.openLv = openLv1;
                tempObj.userPet = userPetFormationType(addPos1);
                listFormationAddPosOBJ.Add(tempObj);
            }
            if (DataPort.user.data.lv >= showLv2)
            {
                tempObj = new FormationAddPosOBJ();
                tempObj.showLv = showLv2;
                tempObj.openLv = openLv2;
                tempObj.userPet = userPetFormationType(addPos2);
                listFormationAddPosOBJ.Add(tempObj);
            }
            // The extra-slot panel is turned on only when at least one slot is shown, and SetData
            // gets the slot count before the data is given.
            if (listFormationAddPosOBJ.Count > 0)
            {
                formationPosAdd.gameObject.SetActive(true);
                formationPosAdd.SetData(listFormationAddPosOBJ.Count);
                formationPosAdd.dataList = listFormationAddPosOBJ;
                formationPosAdd.Reload();
            }
        }
    }

    #region 按钮事件
    /// <summary>
    /// Saves the edited layout through the API of the current mode and closes the view once the
    /// server replies. If nothing changed, it closes without a request.
    /// </summary>
    public void OnClickSave()
    {
        if (formationData.curFormationType == FormationType.GUILDFIGHT)
        {
            // A guild team must be full before it can be saved; otherwise a tip shows and the view
            // stays open.
            if (upFormation.Count < formationNum)
            {
                DataPort.tip.ViewSys(Language.Get(173), false); //幻兽不足，无法阵型调整
                return;
            }
            JsonData param = GetFormationJsGuild();
            if (param == null)
            {
                CloseUI();
                return;
            }
            SocketController.api("GuildFight.setFormation", param, (JsonData j) =>
            {
                CloseUI();
            });
        }
        else if (formationData.curFormationType == FormationType.KINGOFBATTLE)
        {
            JsonData param = GetFormationJsKOB();
            if (param == null)
            {
                CloseUI();
                return;
            }
            SocketController.api("FightServers.SetFormation", param, (JsonData j) =>
            {
                CloseUI();
            });
        }
        else
        {
            JsonData param = GetFormationJs();
            if (param == null)
            {
                CloseUI();
                return;
            }
            SocketController.api("Formation.SetFormation", param, (JsonData j) =>
            {
                CloseUI();
            });
        }
    }

    /// <summary>
    /// 点击坐骑
    /// </summary>
    public void OnClickRide()
    {

		// The ride list opens only once the ride feature is open.
		if (!OpenFunc.IsOpen (BtnFuncCellType.z坐骑)) {
			DataPort.tip.ViewSys (Language.Get (36), false); //系统暂未开启
			return;
		}



        // Does nothing if the ride list is already showing. Otherwise it swaps the pet list for
        // the ride list, loads the rides for the mode and team, and offers gotoRide when the list
        // has no entries.
        if (!formationRide.gameObject.activeSelf)
        {
            formationHeroPet.gameObject.SetActive(false);
            formationRide.gameObject.SetActive(true);
            btnComplete.gameObject.SetActive(false);
            btnBack.gameObject.SetActive(true);
            if (formationData.curFormationType == FormationType.GUILDFIGHT)
            {
                formationRide.dataList = DataPort.ride.GetLastStatusUserRides(formationData.guildFightData.curTeam);
            }
            else if (formationData.curFormationType == FormationType.KINGOFBATTLE)
            {
                formationRide.dataList = DataPort.ride.GetLastStatusUserRidesKOB(formationData.kobFormationData.curTeam);
            }
            else
            {
                formationRide.dataList = DataPort.ride.GetLastStatusUserRides();
            }
            formationRide.Reload();
            // gotoRide stays hidden when dataList is null; it is shown only for a list with zero
            // entries.
            if(formationRide.dataList != null && formationRide.dataList.Count <= 0)
            {
                gotoRide.SetActive(true);
            }
            else
            {
                gotoRide.SetActive(false);
            }
        }
    }
    /// <summary>
    /// 点击返回
    /// </summary>
    public void OnClickBack()
    {
        // Undoes OnClickRide's panel swap; the click handlers above also call it to leave the ride
        // list.
        formationHeroPet.gameObject.SetActive(true);
        formationRide.gameObject.SetActive(false);
        btnComplete.gameObject.SetActive(true);
        btnBack.gameObject.SetActive(false);
        gotoRide.SetActive(false);
    }

    /// <summary>
    /// 点击去坐骑按钮
    /// </summary>
    public void OnClickGotoRide()
    {
        // The jump needs MainController.instance; without it a tip shows and the view stays open.
        if (MainController.instance == null)
        {
            DataPort.tip.ViewSys(Language.Get(46006), false); //当前为剧情关卡,此功能暂不可用.
            return;
        }
        CloseUI();
        MainController.OpenUI("RideDressUp");
    }

    /// <summary>
    /// 关闭当前界面
    /// </summary>
    public void OnClickCloseUI()
    {
        // Closing runs the same change check as OnClickSave. If anything changed, ViewAnswer asks
        // first: the first action sends the layout and closes after the reply, and the second
        // closes without sending. An incomplete guild team closes at once, and its edits are not
        // sent.
        if (formationData.curFormationType == FormationType.GUILDFIGHT)
        {
            if (upFormation.Count < formationNum)
            {
                CloseUI();
            }
            else
            {
                JsonData param = GetFormationJsGuild();
                if (param == null)
                {
                    CloseUI();
                    return;
                }
                DataPort.tip.ViewAnswer(Language.Get(46007), () =>
                {
                    SocketController.api("GuildFight.setFormation", param, (JsonData j) =>
                    {
                        CloseUI();
                    });
                }, () =>
                {
                    CloseUI();
                });
            }
        }
        else if (formationData.curFormationType == FormationType.KINGOFBATTLE)
        {
            JsonData param = GetFormationJsKOB();
            if (param == null)
            {
                CloseUI();
                return;
            }
            DataPort.tip.ViewAnswer(Language.Get(46007), () =>
            {
                SocketController.api("FightServers.SetFormation", param, (JsonData j) =>
                {
                    CloseUI();
                });
            }, () =>
            {
                CloseUI();
            });
        }
        else
        {
            JsonData param = GetFormationJs();
            if (param == null)
            {
                CloseUI();
                return;
            }
            DataPort.tip.ViewAnswer(Language.Get(46007), () =>
            {
                SocketController.api("Formation.SetFormation", param, (JsonData j) =>
                {
                    CloseUI();
                });
            }, () =>
            {
                CloseUI();
            });
        }
    }
    #endregion

    #region 私有方法
    /// <summary>
    /// 根据阵形类型，阵形顺序，获取幻兽
    /// </summary>
    /// <param name="_index">阵形顺序</param>
    /// <returns></returns>
    private User_pet userPetFormationType(int _index)
    {
        // Finds the pet stored at position _index for the current mode. The list modes read a
        // different position field on each pet and return the first match or null. The team modes
        // parse strPet[_index - 1] as a pid, so there _index must be from 1 to strPet.Length.
        User_pet tempPet = null;
        switch (formationData.curFormationType)
        {
            case FormationType.NORMAL:
                tempPet = DataPort.pet.GetAllUserPet().Find((User_pet p) =>
                {
                    return p.position == _index;
                });
                break;
            case FormationType.PIG:
                tempPet = DataPort.pet.GetAllUserPet().Find((User_pet p) =>
                {
                    return p.positionPig == _index;
                });
                break;
            case FormationType.MAID:
                tempPet = DataPort.pet.GetAllUserPet().Find((User_pet p) =>
                {
                    return p.positionMaid == _index;
                });
                break;
            case FormationType.LADDER:
                tempPet = DataPort.pet.GetAllUserPet().Find((User_pet p) =>
                {
                    return p.positionLadder == _index;
                });
                break;
            case FormationType.GUILDFIGHT:
                tempPet = DataPort.pet.GetUserPetPID(int.Parse(formationData.guildFightData.strPet[_index - 1]));
                break;
            case FormationType.KINGOFBATTLE:
                tempPet = DataPort.pet.GetUserPetPID(int.Parse(formationData.kobFormationData.strPet[_index - 1]));
                break;
        }
        return tempPet;
    }
    /// <summary>
    /// 根据阵形类型获取幻兽阵位
    /// </summary>
    /// <param name="_userPet"></param>
    /// <returns></returns>
    private int curFormationTypePosition(User_pet _userPet)
    {
        // Outside the team modes this returns the stored position. Inside them it returns 1 if the
        // pet's pid appears in strPet and 0 otherwise, which is enough for the > 0 test in
        // GetFormationOBJ.
        int curPosition = 0;
        switch (formationData.curFormationType)
        {
            case FormationType.NORMAL:
                curPosition = _userPet.position;
                break;
            case FormationType.PIG:
                curPosition = _userPet.positionPig;
                break;
            case FormationType.MAID:
                curPosition = _userPet.positionMaid;
                break;
            case FormationType.LADDER:
                curPosition = _userPet.positionLadder;
                break;
            case FormationType.GUILDFIGHT:
                int i, j = formationData.guildFightData.strPet.Length;
                for (i = 0; i < j; i++)
                {
                    if (formationData.guildFightData.strPet[i].Equals(_userPet.pid.ToString()))
                    {
                        return 1;
                    }
                }
                break;
            case FormationType.KINGOFBATTLE:
                j = formationData.kobFormationData.strPet.Length;
                for (i = 0; i < j; i++)
                {
                    if (formationData.kobFormationData.strPet[i].Equals(_userPet.pid.ToString()))
                    {
                        return 1;
                    }
                }
                break;
        }
        return curPosition;
    }
    /// <summary>
    /// 根据阵形类型获取幻兽阵位参数API
    /// </summary>
    /// <returns></returns>
    private string curFormationTypeAPI()
    {
        // Names the stored position field sent as keystr by GetFormationJs. GUILDFIGHT and
        // KINGOFBATTLE get an empty string, since they save through their own APIs.
        string position = string.Empty;
        switch (formationData.curFormationType)
        {
            case FormationType.NORMAL:
                position = "position";
                break;
            case FormationType.PIG:
                position = "positionPig";
                break;
            case FormationType.MAID:
                position = "positionMaid";
                break;
            case FormationType.LADDER:
                position = "positionLadder";
                break;
        }
        return position;
    }
    /// <summary>
    /// 根据阵形类型获取坐骑阵位参数API
    /// </summary>
    /// <returns></returns>
    private string curFormationRideTypeAPI()
    {
        // Names the ride field sent as keystr by OnClickFormationRide, one per formation type. A
        // type not listed gets an empty string.
        string ride = string.Empty;
        switch (formationData.curFormationType)
        {
            case FormationType.NORMAL:
                ride = "equip";
                break;
            case FormationType.PIG:
                ride = "equipPig";
                break;
            case FormationType.MAID:
                ride = "equipMaid";
                break;
            case FormationType.LADDER:
                ride = "equipLadder";
                break;
            case FormationType.GUILDFIGHT:
                ride = "equipGuild";
                break;
            case FormationType.KINGOFBATTLE:
                ride = "equipFs";
                break;
        }
        return ride;
    }
    /// <summary>
    /// 根据阵形类型，获取当前坐骑
    /// </summary>
    /// <returns></returns>
    private Base_ride baseRideFormationType()
    {
        // NORMAL reads the ride of the user's role. The other list modes ask GetEquipedUserRide
        // with team -1, and the team modes pass their current team. The result is null when no
        // ride is set.
        Base_ride vo = null;
        User_ride tempRide = null;
        switch (formationData.curFormationType)
        {
            case FormationType.NORMAL:
                vo = DataPort.user.Role.UserRide != null ? DataPort.user.Role.UserRide.BaseRide : null;
                break;
            case FormationType.PIG:
                tempRide = DataPort.ride.GetEquipedUserRide(FormationType.PIG, -1);
                if (tempRide != null)
                {
                    vo = tempRide.BaseRide;
                }
                break;
            case FormationType.MAID:
                tempRide = DataPort.ride.GetEquipedUserRide(FormationType.MAID, -1);
                if (tempRide != null)
                {
                    vo = tempRide.BaseRide;
                }
                break;
            case FormationType.LADDER:
                tempRide = DataPort.ride.GetEquipedUserRide(FormationType.LADDER, -1);
                if (tempRide != null)
                {
                    vo = tempRide.BaseRide;
                }
                break;
            case FormationType.GUILDFIGHT:
                tempRide = DataPort.ride.GetEquipedUserRide(FormationType.GUILDFIGHT, formationData.guildFightData.curTeam);
                if (tempRide != null)
                {
                    vo = tempRide.BaseRide;
                }
                break;
            case FormationType.KINGOFBATTLE:
                tempRide = DataPort.ride.GetEquipedUserRide(FormationType.KINGOFBATTLE, formationData.kobFormationData.curTeam);
                if (tempRide != null)
                {
                    vo = tempRide.BaseRide;
                }
                break;
        }
        return vo;
    }

    /// <summary>
    /// Tells whether the given ride is equipped in the current mode: equip == 1 for NORMAL, a flag
    /// for PIG, MAID and LADDER, and for the team modes whether the stored team equals curTeam.
    /// </summary>
    public bool isShowDown(User_ride vo)
    {
        bool isOk = false;
        switch (formationData.curFormationType)
        {
            case FormationType.NORMAL:
                isOk = vo.equip == 1;
                break;
            case FormationType.PIG:
                isOk = vo.equipPig;
                break;
            case FormationType.MAID:
                isOk = vo.equipMaid;
                break;
            case FormationType.LADDER:
                isOk = vo.equipLadder;
                break;
            case FormationType.GUILDFIGHT:
                isOk = vo.equipGuild == formationData.guildFightData.curTeam ? true : false;
                break;
            case FormationType.KINGOFBATTLE:
                isOk = vo.equipFs == formationData.kobFormationData.curTeam ? true : false;
                break;
        }
        return isOk;
    }

    /// <summary>
    /// A title shows only for PIG, MAID and LADDER; every other type hides titleObj.
    /// </summary>
    private void SetTitle()
    {
        titleObj.SetActive(true);
        switch (formationData.curFormationType)
        {
            case FormationType.PIG:
                titleName.text = Language.Get(46008);
                break;
            case FormationType.MAID:
                titleName.text = Language.Get(46009);
                break;
            case FormationType.LADDER:
                titleName.text = Language.Get(46010);
                break;
            default:
                titleObj.SetActive(false);
                break;
        }
    }

    /// <summary>
    /// Every exit path goes through here, so the view is closed by its name, "Formation".
    /// </summary>
    void CloseUI()
    {
        MainController.CloseUI("Formation");
    }
    /// <summary>
    /// Clears the static click handler and instance, so neither keeps pointing at this destroyed
    /// view. upFormation is also cleared, and OnBeforeShow rebuilds it on the next show.
    /// </summary>
    void OnDestroy()
    {
        HeroModel.onClickModel = null;
        instance = null;
        listFormationOBJ = null;
        upFormation = null;
        listPet = null;
        listRide = null;
    }
    #endregion
}
