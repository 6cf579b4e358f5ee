/*
 * Drives the cells and rows of the activity-copy screens: a dig-map grid cell, two stage-entry
 * rows, and a dig-map chooser row, plus an empty data class. The grid cell reads its state from
 * parallel string arrays in a User_copyActivity_dig record at a fixed index. A click leads to one
 * of three things: a battle scene, a prize-claim request, or a dig request that plays a progress
 * tween before the reply is applied. The stage rows check the player level and remaining attempts
 * before opening the ready-fight panel, and the boar row can also send sweep requests. Server
 * replies arrive in SocketController.api callbacks, which rebuild the record and call setData
 * again.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DarkTonic.MasterAudio;
using LitJson;
using UnityEngine;
using UnityEngine.UI;
using TMPro;


public class Cell_CopyActiv_dig : MonoBehaviour
{
    #region string

    [SerializeField] GameObject Gameobj;
    /// <summary>
    /// 生挖位置
    /// </summary>
    [SerializeField] GameObject DigBG;
    /// <summary>
    /// 还未挖十字架时土表面位置
    /// </summary>
    [SerializeField] GameObject noDigBG;
    /// <summary>
    /// Shows a sprite from arrBG on revealed cells: arrBG[0] behind reward cells and arrBG[1]
    /// behind cells ready to fight.
    /// </summary>
    [SerializeField] Image BG;
    [SerializeField] Sprite[] arrBG;
    [SerializeField] TextMeshProUGUI txt1;
    [SerializeField] TextMeshProUGUI txt2;
    [SerializeField] Transform commonCellTrans;
    /// <summary>
    /// Created by updateCell the first time a reward or enemy is shown, under commonCellTrans, and
    /// reused afterwards by assigning its Data.
    /// </summary>
    CommonCell cell;

    /// <summary>
    /// 完成挖掘状态
    /// </summary>
    [SerializeField] GameObject status;

    /// <summary>
    /// Its text is set once in Awake. It is shown only when updateCell gets isTip true, which
    /// UpdateUI sets for revealed reward and fight cells when vo.isDouble equals 1.
    /// </summary>
    [SerializeField] TextMeshProUGUI tip;

    #region 准备挖掘 可详细根据协议数据  type 0:隐藏付费点 1:物品 2:挖掘矿洞 3:击杀BOSS  status: 0未挖掘 1:准备挖掘 2:挖掘后
    /// <summary>
    /// 相应的结构 user_copyActivity_dig
    /// </summary>
    [SerializeField] User_copyActivity_dig vo;
    #endregion


    /// <summary>
    /// 挖土播放
    /// </summary>
    [SerializeField] GameObject DigPlay;
    //滑动条
    [SerializeField] UISliderController uisliderController;
    //地图挖掘-土块
    [SerializeField] Animator animator;
    [SerializeField] ParticleSystem part;
    [SerializeField] Animator fx_tudi;
    #endregion


    float time;
    /// <summary>
    /// Index of this cell into the record's parallel arrays statusArr, typeArr, awardArr and
    /// fightArr.
    /// </summary>
    int idx;
    /// <summary>
    /// Set when a goFight reply arrives and cleared 0.3 seconds after the tween ends. openDigCell
    /// refuses clicks on every cell in the panel's listCopy while any of them has it set, so only
    /// one dig animation runs at a time.
    /// </summary>
    public bool isPlay = false;
    /// <summary>
    /// Keeps the goFight reply so TweenEnd can apply it once the 0.4-second progress tween has
    /// finished.
    /// </summary>
    LitJson.JsonData rData;
    /// <summary>
    /// Stores the index and record, then redraws. The server callbacks call it with the index
    /// echoed in the reply, not with the current idx.
    /// </summary>
    public void setData(User_copyActivity_dig _vo, int _idx)
    {
        idx = _idx;
        vo = _vo;
        UpdateUI();
    }

    void Awake()
    {
        // Fills the label once from text 359, with "2" as its only argument.
        tip.text = Language.Get(359, new string[] { "2" }, '#');
    }
    /// <summary>
    /// 点击挖掘单元格
    /// </summary>
    public void onClickDig()
    {
        openDigCell();
    }
    /// <summary>
    /// Throttles battle launches. It is cleared when a battle starts and restored by
    /// delaySetBtnClick six seconds later.
    /// </summary>
    bool isCanClickFight = true;
    private void openDigCell()
    {
        // A hidden paid point (type "0") that is already revealed (status "1") only plays a click
        // sound.
        if (vo.statusArr[idx] == "1" && vo.typeArr[idx] == "0")
        {
            MasterAudio.PlaySound("Click");
            return;
        }
        // While any cell in the panel is still playing its dig animation, this click is rejected
        // with text 29025.
        if (Panel_CopyActiv_dig.single.listCopy.Count > 0)
        {
            for (int i = 0; i < Panel_CopyActiv_dig.single.listCopy.Count; i++)
            {
                if (Panel_CopyActiv_dig.single.listCopy[i].isPlay)
                {
                    MasterAudio.PlaySound("Click");
                    DataPort.tip.ViewSys(Language.Get(29025, null, '#'), false);
                    return;
                }
            }

        }

        //准备战斗  vo.typeArr[idx] 0:隐藏付费点 1:物品 2:挖掘矿洞 3:击杀BOSS  vo.statusArr[idx] 0未挖掘 1:准备挖掘 2:挖掘后 vo.awardArr[idx]
        if (vo.statusArr[idx] == "0" && DataPort.user.data.gold < vo.baseData.costDig)
        {
            // Reached only for an unrevealed cell whose dig cost exceeds the player's gold. For
            // example, costDig 50 with gold 40 shows text 65 and sends nothing.
            MasterAudio.PlaySound("Click");
            DataPort.tip.ViewSys(Language.Get(65, null, '#'), false);
            return;
        }
        WeakTip.onClickBtnNext(this, "ClickDig");
        // At status "1", only types "2" and "3" launch a battle. Other types at status "1" fall
        // through to the dig request further down.
        if (vo.statusArr[idx] == "1")
        {
            //先判断是否挖矿再进行判断，因为点击挖矿不需要战斗界面 ，两次return判断

            if (vo.typeArr[idx] == "2" || vo.typeArr[idx] == "3")
            {
                MasterAudio.PlaySound("Click");
                if (!isCanClickFight)
                    return;
                isCanClickFight = false;
                // Uses the string form so the named stop matches the running timer, and stops any
                // earlier timer first so only one is pending.
                StopCoroutine("delaySetBtnClick");
                StartCoroutine("delaySetBtnClick");
                FightStartMine fsm = new FightStartMine();

                fsm.copyID = vo.copyID;
                fsm.index = idx;
                fsm.enemyFight = vo.baseData.fightAdvice;
                fsm.pauseTitle = Language.Get(29019, null, '#');
                // A fightArr entry holds ids separated by ':'. The first id is looked up in
                // base_fight here, and UpdateUI uses the second as a base_enemy id. For example,
                // "12:305" gives fight 12 and enemy 305.
                string[] arr = vo.fightArr[idx].Split(':');
                fsm.fightData = M.BaseISingleton<DB.DBManager>.I.DBH.SelectFirstDB<Base_fight>("base_fight", "id=" + arr[0], string.Empty);
                GameInfo.LoadBattleScene(fsm);
                return;
            }
        }

        // A cell that is already dug or defeated (status "2") claims its prize. The reply replaces
        // the record, redraws this cell, and shows the awards at the index the server returns.
        if (vo.statusArr[idx] == "2")
        {
            MasterAudio.PlaySound("Click");
            LitJson.JsonData obj = new LitJson.JsonData();
            obj["copyID"] = vo.copyID;
            obj["index"] = idx;
            SocketController.api("CopyActivityDig.getCopyPrize", obj, (LitJson.JsonData p) =>
            {
                if (p.Contains("ok"))
                {
                    if (p.Contains("user_copyActivityDig"))
                    {
                        vo = new User_copyActivity_dig(p["user_copyActivityDig"]);
                        setData(vo, (int)p["index"]);
                        DataPort.tip.ViewAwardList(vo.awardArr[(int)p["index"]]);
                    }
                }
            });

            return;
        }
        // In the angleAlong dig mode, the shared record in DataPort.copyDig must also allow
        // digging, or text 271 is shown.
        if (VersionInit.Instance.versionVo.digType == VersionEnum.DigType.angleAlong)
        {
            if (!(DataPort.copyDig.userVo.IsCanDig()))
            {
                DataPort.tip.ViewSys(Language.Get(271, null, '#'), false);
                return;
            }
        }
        MasterAudio.PlaySound("Dig");
        LitJson.JsonData objs = new LitJson.JsonData();
        objs["copyID"] = vo.copyID;
        objs["index"] = idx;//方位id
        // The reply is only stored here and the cell switches to its animation state at once. The
        // record and cell are rebuilt from the reply in TweenEnd, after the progress bar fills.
        SocketController.api("CopyActivityDig.goFight", objs, (LitJson.JsonData p) =>
         {
             rData = p;
             cellDigVo cellDig = new cellDigVo();

             // Animation state: covered soil, status layer and txt2 shown, dug background, txt1
             // and reward background hidden, and DigPlay shown.
             cellDig.isDigBG = false;
             cellDig.isNoDigBG = true;
             cellDig.isStatus = true;
             cellDig.isTxt1 = false;
             cellDig.isTxt2 = true;
             cellDig.isBg = false;

             cellDig.isDigPlay = true;

             updateCell(cellDig);
             isPlay = true;

             // Animates the slider from its current fill up to 1, with 0.4 as the duration. It
             // names updataTween as the per-step callback and TweenEnd as the finish callback.
             Func.TweenValueTo(this.gameObject, uisliderController.fillAmount, 1, 0.4f, 0, "updataTween", "TweenEnd");

             if (p.Contains("user_copyActivityDig"))
             {
                 // Loads the shared dig record right away so UpdateCostDig on the panel can show
                 // the new cost before the animation ends.
                 DataPort.copyDig.Load(p["user_copyActivityDig"]);
             }

             Panel_CopyActiv_dig.single.UpdateCostDig();

         });

    }
    IEnumerator delaySetBtnClick()
    {
        yield return new WaitForSeconds(6);
        isCanClickFight = true;
    }
    void updataTween(float value)
    {
        // Clamps the tweened value so the fill never goes past 1.
        if (value > 1)
            value = 1;
        uisliderController.fillAmount = value;

    }
    /// <summary>
    /// Applies the stored goFight reply. An ok of -1 shows text 29026 and -2 shows text 29027. If
    /// the reply carries a record, it is reloaded into DataPort.copyDig and this cell is redrawn.
    /// </summary>
    void TweenEnd()
    {
        DigPlay.SetActive(false);
        if (rData.Contains("ok"))
        {
            if ((int)rData["ok"] == -1)
            {
                DataPort.tip.ViewSys(Language.Get(29026, null, '#'), false);
            }
            if ((int)rData["ok"] == -2)
            {
                DataPort.tip.ViewSys(Language.Get(29027, null, '#'), false);
            }
            if (rData.Contains("user_copyActivityDig"))
            {
                DataPort.copyDig.Load(rData["user_copyActivityDig"]);
                vo = new User_copyActivity_dig(rData["user_copyActivityDig"]);
                setData(vo, (int)rData["index"]);
            }
        }

        // Plays the soil effect and schedules two callbacks. isPlay clears after 0.3 seconds, so
        // other cells become clickable before the effect hides at 1.2 seconds.
        fx_tudi.gameObject.SetActive(true);
        fx_tudi.Play("fx_土块");
        fx_tudi.speed = 1;
        // Invoke looks up the method by name, so these strings must match TweenEndCB and IsDigCB
        // exactly.
        Invoke("TweenEndCB", 1.2f);
        Invoke("IsDigCB", 0.30f);
    }
    void IsDigCB()
    {
        isPlay = false;
    }
    void TweenEndCB()
    {
        fx_tudi.gameObject.SetActive(false);
    }

    /// <summary>
    /// 刷新单元格显示
    /// </summary>
    void UpdateUI()
    {
        // Maps type and status to display flags. Status "0" shows covered soil. A revealed type
        // "0" shows dug ground. Type "1" at status "1" or "2", and types "2" and "3" at status
        // "2", show the reward on arrBG[0]. Types "2" and "3" at status "1" show the enemy on
        // arrBG[1]. Any other combination hides the soil, dug and status layers. Nothing is
        // redrawn when vo is null.
        cellDigVo cellDig = new cellDigVo();

        string shows = string.Empty;
        if (vo != null)
        {
            switch (vo.typeArr[idx])
            {
                case "0"://type 0:隐藏付费点 1:物品 2:挖掘矿洞 3:击杀BOSS  status: 0未挖掘 1:准备挖掘 2:挖掘后
                    //单元格状态一：状态1，2，3有挖掘和未挖掘
                    if (vo.statusArr[idx] == "0")
                    {
                        cellDig.isNoDigBG = true;
                        cellDig.isDigBG = false;
                        cellDig.isStatus = false;

                        updateCell(cellDig);
                    }
                    else//挖掘了
                    {
                        cellDig.isNoDigBG = false;
                        cellDig.isDigBG = true;
                        cellDig.isStatus = false;
                        updateCell(cellDig);
                    }
                    break;
                case "1":
                    //状态二：未挖    状态12已可领取    状态
                    if (vo.statusArr[idx] == "0")
                    {
                        cellDig.isNoDigBG = true;
                        cellDig.isDigBG = false;
                        cellDig.isStatus = false;

                        updateCell(cellDig);
                    }
                    else if (vo.statusArr[idx] == "1" || vo.statusArr[idx] == "2")
                    {
                        cellDig.isNoDigBG = false;
                        cellDig.isDigBG = false;
                        cellDig.isStatus = true;
                        cellDig.isTxt1 = true;
                        cellDig.txt1 = Language.Get(5, null, '#');
                        cellDig.isTxt2 = false;
                        cellDig.isBg = true;
                        cellDig.BG = arrBG[0];
                        // The reward string is handed to updateCell only when the array entry is
                        // not null.
                        shows = vo.awardArr[idx];
                        if (shows != null)
                        {
                            cellDig.cellShow = shows;
                        }
                        if (vo.isDouble == 1)
                        {
                            cellDig.isTip = true;

                        }
                        else
                        {
                            cellDig.isTip = false;
                        }
                        updateCell(cellDig);
                    }
                    else
                    {
                        cellDig.isNoDigBG = false;
                        cellDig.isDigBG = false;
                        cellDig.isStatus = false;

                        updateCell(cellDig);
                    }
                    break;
                case "2":
                case "3":
                    if (vo.statusArr[idx] == "0")//状态一 未挖堡垒
                    {

                        cellDig.isNoDigBG = true;
                        cellDig.isDigBG = false;
                        cellDig.isStatus = false;

                        updateCell(cellDig);
                    }
                    else if (vo.statusArr[idx] == "1")//状态二：已可以战斗
                    {
                        cellDig.isNoDigBG = false;
                        cellDig.isDigBG = false;
                        cellDig.isStatus = true;
                        // Only a boss cell (type "3") labels the ready state with text 23126. A
                        // mine (type "2") shows no label.
                        if (vo.typeArr[idx] == "3")
                        {
                            cellDig.isTxt1 = true;
                            cellDig.txt1 = Language.Get(23126, null, '#');

                        }
                        else
                        {
                            cellDig.isTxt1 = false;
                        }
                        cellDig.isTxt2 = false;
                        cellDig.isBg = true;
                        cellDig.BG = arrBG[1];
                        shows = vo.fightArr[idx];
                        if (shows != null)
                        {
                            // The second id in the fightArr entry is the enemy id. For "12:305",
                            // base_enemy row 305 is loaded for the icon.
                            string[] arr = shows.Split(':');
                            Base_enemy enemy = M.BaseISingleton<DB.DBManager>.I.DBH.SelectFirstDB<Base_enemy>("base_enemy", "id=" + arr[1], string.Empty);
                            cellDig.enemy = enemy;
                        }
                        if (vo.isDouble == 1)
                        {
                            cellDig.isTip = true;

                        }
                        else
                        {
                            cellDig.isTip = false;
                        }

                        updateCell(cellDig);
                    }
                    else if (vo.statusArr[idx] == "2")//已打到
                    {
                        cellDig.isNoDigBG = false;
                        cellDig.isDigBG = false;
                        cellDig.isStatus = true;
                        cellDig.isTxt1 = true;
                        cellDig.txt1 = Language.Get(5, null, '#');
                        cellDig.isTxt2 = false;
                        cellDig.isBg = true;
                        cellDig.BG = arrBG[0];
                        shows = vo.awardArr[idx];
                        if (shows != null)
                        {
                            cellDig.cellShow = shows;
                        }
                        if (vo.isDouble == 1)
                        {
                            cellDig.isTip = true;

                        }
                        else
                        {
                            cellDig.isTip = false;
                        }

                        updateCell(cellDig);
                    }
                    else
                    {
                        cellDig.isNoDigBG = false;
                        cellDig.isDigBG = false;
                        cellDig.isStatus = false;

                        updateCell(cellDig);
                    }
                    break;

                default:
                    cellDig.isNoDigBG = false;
                    cellDig.isDigBG = false;
                    cellDig.isStatus = false;
                    updateCell(cellDig);
                    break;
            }

        }
    }
    /// <summary>
    /// Applies a cellDigVo to the scene objects. The sprite and the txt1 text are written only when
    /// their flags are on. When a reward string is set, it takes precedence over an enemy for the
    /// shared CommonCell.
    /// </summary>
    void updateCell(cellDigVo cellDig)
    {
        noDigBG.SetActive(cellDig.isNoDigBG);
        DigBG.SetActive(cellDig.isDigBG);
        status.SetActive(cellDig.isStatus);
        BG.gameObject.SetActive(cellDig.isBg);
        if (cellDig.isBg)
        {
            BG.sprite = cellDig.BG;

        }
        txt1.gameObject.SetActive(cellDig.isTxt1);
        if (cellDig.isTxt1)
        {
            txt1.text = cellDig.txt1;

        }
        txt2.gameObject.SetActive(cellDig.isTxt2);
        if (cellDig.cellShow != string.Empty)
        {
            CommonCellData _vo = new CommonCellData(cellDig.cellShow);
            // Shows the reward item without its count.
            _vo.hideNum = true;
            if (cell == null)
            {
                cell = CommonCell.Create(commonCellTrans, _vo);
            }
            else
            {
                cell.Data = _vo;
            }
            // After each data change, the border and default background are turned off and the
            // CommonCell component is disabled.
            cell.SetBoarder(false);
            cell.setDefaultBg(false);
            cell.enabled = false;
        }
        else if (cellDig.enemy != null)
        {
            if (cell == null)
            {
                cell = CommonCell.Create(commonCellTrans, new CommonCellData(cellDig.enemy));
            }
            else
            {
                cell.Data = new CommonCellData(cellDig.enemy);
            }
            cell.SetBoarder(false);
            cell.setDefaultBg(false);
            cell.enabled = false;
        }
        // DigPlay and the double tip follow the flags on every call, so a state built without them
        // hides both.
        DigPlay.SetActive(cellDig.isDigPlay);
        tip.gameObject.SetActive(cellDig.isTip);
    }

    void OnDestroy()
    {
        // Stops the six-second button timer and cancels the effect callbacks that TweenEnd
        // scheduled.
        StopCoroutine("delaySetBtnClick");
        if (IsInvoking("TweenEndCB"))
        {
            CancelInvoke("TweenEndCB");
        }
        if (IsInvoking("IsDigCB"))
        {
            CancelInvoke("IsDigCB");
        }
    }
}


/// <summary>
/// 单元格详细数据
/// </summary>
public class Cell_CopyActivInfoItem : MonoBehaviour
{
    [SerializeField] GameObject bgNormal;
    [SerializeField] GameObject bgElite;
    [SerializeField] GameObject bgBossNormal;
    [SerializeField] GameObject bgBossElite;
    [SerializeField] RectTransform txtCont;
    [SerializeField] Transform bossIcon;
    [SerializeField] Transform bossIconCont;
    [SerializeField] LanguageLabel txt_title;
    [SerializeField] LanguageLabel txt_info;
    [SerializeField] Cell_CopyInfo infoCont;
    [SerializeField] Cell_CopyStarMission missionCont;
    [SerializeField] CellItemList awardCont;

    /// <summary>
    /// The stage data; its dataUserActiv.baseData drives every check and label in this row.
    /// </summary>
    Vo_CellCopy vo;
    /// <summary>
    /// Chooses the detail panel: 0 shows stage info, 1 shows star missions, 2 shows the award list.
    /// </summary>
    int type;
    List<FightEnemy> listIcoStrEnemy;
    /// <summary>
    /// Boss icon created under bossIcon on the first boss stage and reused by assigning Data later.
    /// </summary>
    CommonCell cellBossIco;
    void Start()
    {

    }

    public void setData(Vo_CellCopy _vo, int _type = 0)
    {
        vo = _vo;
        type = _type;
        UpdateUI();
    }

    /// <summary>
    /// 点击UI面板打开
    /// </summary>
    public void OnClickOpen()
    {

        openReadFight();
    }

    /// <summary>
    /// Runs the same level check as openReadFight, but without messages. It returns false when no
    /// stage data is set.
    /// </summary>
    public bool isOpen()
    {
        if (vo == null)
            return false;
        if (DataPort.user.data.lv < vo.dataUserActiv.baseData.openLv)
            return false;
        return true;
    }

    /// <summary>
    /// 点击进入关卡
    /// </summary>
    private void openReadFight()
    {
        // Requires player level of at least openLv and at least one attempt left for the stage's
        // chapter. It then opens the ready-fight panel, destroys the base panel if one exists, and
        // returns the UI to "CopyActivList".
        if (vo == null)
            return;
        if (DataPort.user.data.lv < vo.dataUserActiv.baseData.openLv)
        {
            DataPort.tip.ViewSys(Language.Get(13036, new string[] { vo.dataUserActiv.baseData.openLv.ToString() }, '#'), false);
            return;
        }
        User_copyActNum copyActNum = DataPort.copyAct.GetCopyNumBuyChapter(vo.dataUserActiv.chapter);
        if (copyActNum.num < 1)
        {
            DataPort.tip.ViewSys(Language.Get(24005, null, '#'), false);
            return;
        }
        Panel_ReadyFightAct.showPanel(vo);
        if (Panel_copyActivBase.single)
        {
            Destroy(Panel_copyActivBase.single.gameObject);
        }
        MainController.CloseUIToView("CopyActivList", true, false, false);
    }
    private void UpdateUI()
    {

        if (vo != null)
        {
            if (vo.dataUserActiv.baseData.isBoss == 1)
            {
                // For boss stages, loads each enemy row in order until the first one flagged as
                // boss, then shows that enemy as the icon.
                listIcoStrEnemy = DataPort.copyAct.GetEnemysInCopy(vo.dataUserActiv.baseData);
                {
                    Base_enemy enemy;
                    for (int i = 0; i < listIcoStrEnemy.Count; i++)
                    {
                        enemy = M.BaseISingleton<DB.DBManager>.I.DBH.SelectFirstDB<Base_enemy>("base_enemy", "id=" + listIcoStrEnemy[i].eid, string.Empty);
                        if (listIcoStrEnemy[i].boss)
                        {
                            if (cellBossIco == null)
                            {
                                cellBossIco = CommonCell.Create(bossIcon, enemy);
                            }
                            else
                            {
                                cellBossIco.Data = new CommonCellData(enemy);
                            }
                            // Setting i to the count ends the loop after the first boss, so at
                            // most one boss icon is drawn.
                            i = listIcoStrEnemy.Count;
                        }
                    }
                }
                // baseData.type 1 picks the normal background and 2 picks the elite one, in boss
                // or non-boss form. The text block moves to x -58 to make room for the boss icon,
                // or to -184 without it.
                bgBossNormal.gameObject.SetActive(vo.dataUserActiv.baseData.type == 1);
                bgBossElite.gameObject.SetActive(vo.dataUserActiv.baseData.type == 2);
                bgNormal.gameObject.SetActive(false);
                bgElite.gameObject.SetActive(false);
                bossIconCont.gameObject.SetActive(true);
                txtCont.localPosition = new Vector3(-58, txtCont.localPosition.y, txtCont.localPosition.z);
            }
            else
            {
                bossIconCont.gameObject.SetActive(false);
                bgNormal.gameObject.SetActive(vo.dataUserActiv.baseData.type == 1);
                bgElite.gameObject.SetActive(vo.dataUserActiv.baseData.type == 2);
                bgBossNormal.gameObject.SetActive(false);
                bgBossElite.gameObject.SetActive(false);
                txtCont.localPosition = new Vector3(-184, txtCont.localPosition.y, txtCont.localPosition.z);
            }

            txt_title.text = vo.dataUserActiv.baseData.name;
            txt_info.text = vo.dataUserActiv.baseData.info;
            infoCont.gameObject.SetActive(type == 0);
            missionCont.gameObject.SetActive(type == 1);
            awardCont.gameObject.SetActive(type == 2);
            // The mission and award views hide the boss icon and move the text back to x -184,
            // overriding the boss layout set above.
            if (type == 0)
            {
                infoCont.setData(vo, true);
            }
            else if (type == 1)
            {
                missionCont.setData(vo, true);
                bossIconCont.gameObject.SetActive(false);
                txtCont.localPosition = new Vector3(-184, txtCont.localPosition.y, txtCont.localPosition.z);
            }
            else if (type == 2)
            {
                awardCont.setData(vo.dataUserActiv.baseData.awardShow, ',', true, true, true);
                bossIconCont.gameObject.SetActive(false);
                txtCont.localPosition = new Vector3(-184, txtCont.localPosition.y, txtCont.localPosition.z);
            }
        }
    }
}

/// <summary>
/// 地鼠数据
/// </summary>
public class Cell_CopyActivInfoItem_boar_Vo
{
    public Cell_CopyActivInfoItem_boar_Vo()
    {

    }
}

/// <summary>
/// 打地鼠单元格详细数据
/// </summary>
public class Cell_CopyActivInfoItem_boar : MonoBehaviour
{
    [SerializeField]
    Image BG;
    [SerializeField]
    Sprite[] arrBG;
    [SerializeField]
    LanguageLabel txt_open;
    //=============战力==============

    [SerializeField]
    LanguageLabel txt_fight;

    /// <summary>
    /// 达到等级开启锁定
    /// </summary>
    [SerializeField] GameObject Lock;

    /// <summary>
    /// 扫荡
    /// </summary>
    [SerializeField] GameObject btn_clean;

    [SerializeField] LanguageLabel title;

    [SerializeField] Image[] stars;
    [SerializeField] Image[] starsBar;


    [SerializeField] Vo_CellCopy vo;
    /// <summary>
    /// Number of star missions marked "1", which sets how many stars are lit and whether sweeping
    /// is offered.
    /// </summary>
    int num;
    int vipLimit = 4;
    void Start()
    {

    }

    public void setData(Vo_CellCopy _vo, int _type = 0)
    {
        vo = _vo;
        UpdateUI();
    }

    /// <summary>
    /// 点击UI面板打开
    /// </summary>
    public void OnClickOpen()
    {

        openReadFight();
    }

    /// <summary>
    /// 点击进入关卡
    /// </summary>
    private void openReadFight()
    {
        // Same gates as the plain info row: level text 24004 and attempt text 24005. On success it
        // opens the boar ready panel and returns the UI to "CopyActivList_boar".
        if (vo == null)
            return;

        if (DataPort.user.data.lv < vo.dataUserActiv.baseData.openLv)
        {
            DataPort.tip.ViewSys(Language.Get(24004, new string[] { vo.dataUserActiv.baseData.openLv.ToString() }, '#'), false);
            return;

        }
        User_copyActNum copyActNum = DataPort.copyAct.GetCopyNumBuyChapter(vo.dataUserActiv.chapter);
        if (copyActNum.num < 1)
        {
            DataPort.tip.ViewSys(Language.Get(24005, null, '#'), false);
            return;
        }
        Panel_ReadyFightAct_boar.showPanel(vo);
        if (Panel_copyActivBase.single)
        {
            Destroy(Panel_copyActivBase.single.gameObject);
        }

        MainController.CloseUIToView("CopyActivList_boar", true, true, false);

    }

    private void UpdateUI()
    {

        if (vo != null)
        {
            //BG
            if (vo.dataUserActiv.baseData.pass <= 2)
            {
                BG.sprite = arrBG[0];
            }
            else if (vo.dataUserActiv.baseData.pass > 2 && vo.dataUserActiv.baseData.pass <= 4)
            {
                BG.sprite = arrBG[1];
            }
            else
            {
                BG.sprite = arrBG[2];
            }
            title.text = vo.dataUserActiv.baseData.name;
            // Below the opening level the row shows the lock and the level text. Otherwise it
            // shows the info text in the fight label.
            if (DataPort.user.data.lv < vo.dataUserActiv.baseData.openLv)
            {
                txt_open.text = Language.Get(24004, new string[] { vo.dataUserActiv.baseData.openLv.ToString() }, '#');
                Lock.SetActive(true);
                txt_fight.gameObject.SetActive(false);
            }
            else
            {
                txt_fight.text = vo.dataUserActiv.baseData.info;
                txt_fight.gameObject.SetActive(true);
                Lock.SetActive(false);
            }
            num = 0;
            // Hides one star per status entry while counting the "1" entries, then lights that
            // many stars from the start. Statuses "1","0","1" light stars 0 and 1. stars must be
            // at least as long as starMissionStatus.
            for (int i = 0; i < vo.dataUserActiv.starMissionStatus.Length; i++)
            {
                stars[i].gameObject.SetActive(false);
                if (vo.dataUserActiv.starMissionStatus[i] == "1")
                {
                    num++;
                }
            }
            for (int i = 0; i < num; i++)
            {
                stars[i].gameObject.SetActive(true);
            }
            // The sweep button appears only when all three stars are earned and the version
            // setting opens boar sweeping.
            if (num == 3 && VersionInit.Instance.versionVo.boarSweepType == VersionEnum.BoarSweepType.open)
            {
                //扫荡标记
                btn_clean.SetActive(true);

            }
            else
            {
                btn_clean.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Checks the level gate on the stage named by nextPass, or on this stage when nextPass is 0.
    /// That gate applies only when the VIP row for the player's VIP level has pigClean 0. Next it
    /// checks stamina against needAction, opening TipBuyAction if short, then the chapter attempt
    /// count. Only then does it request a three-star sweep.
    /// </summary>
    public void OnClickClean()
    {
        int pass;
        if (vo.dataUserActiv.baseData.nextPass == 0)
        {
            pass = vo.dataUserActiv.baseData.id;
        }
        else
        {
            pass = vo.dataUserActiv.baseData.nextPass;

        }
        Base_copyActivity baseCopy = M.BaseISingleton<DB.DBManager>.I.DBH.SelectFirstDB<Base_copyActivity>("base_copyActivity", "id=" + pass, string.Empty);

        Base_vip vip = DataPort.vip.SelectFirstBase(DataPort.user.data.vip);
        // Finds the lowest VIP level with pigClean set to 1, so the level message can name it.
        Base_vip basevipCan = M.BaseISingleton<DB.DBManager>.I.DBH.SelectFirstDB<Base_vip>("base_vip", "pigClean=1", "lv Asc");

        if (vip.pigClean == 0)
        {
            if (DataPort.user.data.lv < baseCopy.openLv)
            {
                DataPort.tip.ViewSys(Language.Get(24007, new string[] { basevipCan.lv.ToString(), baseCopy.openLv.ToString() }, '#'), false);
                return;

            }
        }
        if (DataPort.user.data.action < vo.dataUserActiv.baseData.needAction)
        {
            DataPort.tip.ViewSys(Language.Get(24006, null, '#'), false);
            MainController.OpenUI("TipBuyAction");
            return;
        }
        User_copyActNum copyActNum = DataPort.copyAct.GetCopyNumBuyChapter(vo.dataUserActiv.chapter);
        if (copyActNum.num < 1)
        {
            DataPort.tip.ViewSys(Language.Get(24005, null, '#'), false);
            return;
        }
        LitJson.JsonData obj = new LitJson.JsonData();
        obj["cid"] = vo.dataUserActiv.copyID;
        obj["star"] = 3;
        SocketController.api("CopyActivity.sweep_boar", obj, (LitJson.JsonData d) =>
         {
             DataPort.redMessage.UpdateMessageByName("copyAct/boar");
             DataPort.redMessage.UpdateMessageByName("copyAct");
             // addWards holds comma-separated entries. Each entry whose part before '|' starts
             // with the '_'-separated token "pexp" is dropped before showing the bag tip. For
             // example, "pexp_1|100,item_5|2" becomes "item_5|2".
             string name = (string)d["addWards"];
             // The remaining attempt count from the reply updates the boar list panel, if that
             // panel exists.
             int sweepNum = (int)d["user_copyActNum"]["num"];

             string[] arrname = name.Split(',');
             List<string> listName = new List<string>();
             foreach (string n in arrname)
             {
                 string[] arrname2 = n.Split('|');
                 string[] arrname3 = arrname2[0].Split('_');
                 if (arrname3[0] != "pexp")
                 {
                     listName.Add(n);
                 }

             }
             name = string.Join(",", listName.ToArray());
             TipInBag.Show(name); if (Panel_CopyActivList_boar.single != null)
             {
                 Panel_CopyActivList_boar.single.setNum(sweepNum);

             }
             if (Cell_ActivNormal.OnValueChange != null)
             {
                 // Lets the listeners subscribed to Cell_ActivNormal.OnValueChange refresh after
                 // the sweep.
                 Cell_ActivNormal.OnValueChange();
             }
         });


    }

}



/// <summary>
/// 矿洞巢穴出口单个单元
/// </summary>
public class Cell_CopyActivInfoItem_dig : UIViewController<User_pet>
{


    [SerializeField] GameObject bg1;
    [SerializeField] GameObject bg2;
    [SerializeField] GameObject bg3;
    [SerializeField] TextMeshProUGUI txt_title;
    [SerializeField] Text txt_output;
    [SerializeField] Text txt_level;
    [SerializeField] Image imgLock;
    [SerializeField] CellItemList cellItemList;
    /// <summary>
    /// Static config for the dig map this row offers; uVo holds the player's current dig record.
    /// </summary>
    [SerializeField] Base_copyActivity_dig vo;
    User_copyActivity_dig uVo;
    void Start()
    {

    }

    public void setData(Base_copyActivity_dig _vo, int _type = 0)
    {
        // Takes the current dig record from DataPort.copyDig when data is set. Later changes to
        // that record reach this row only through another setData call.
        uVo = DataPort.copyDig.userVo;
        vo = _vo;
        UpdateView();

    }

    /// <summary>
    /// 点击UI面板打开
    /// </summary>
    public void OnClickOpen()
    {
        //如果是本身就是就是选的地图调用选择
        if (uVo.copyID == vo.id)
        {
            // The map already selected opens directly, without cost or confirmation. Otherwise the
            // player needs gold of at least costChange and level of at least openLv, and the
            // switch runs only after confirming the dialog. The map panel goes into the Copy
            // container when one exists.
            MainController.OpenUI("CopyActiv_dig", Copy.single ? Copy.single.ContainerPanel : null, vo);
            UIViewSwitcher.SetState("CopyActivList_dig", ViewState.Hide);
            return;
        }
        //判断挖矿切换所需的金币是否满足
        if (vo.costChange > DataPort.user.data.gold)
        {
            DataPort.tip.ViewSys(Language.Get(29014, null, '#'), false);
            return;
        }
        //判断切换时的等级是否满足
        if (vo.openLv > DataPort.user.data.lv)
        {
            DataPort.tip.ViewSys(Language.Get(29020, null, '#'), false);
            return;
        }
        TipDialogVo _vo = new TipDialogVo();
        _vo.content = Language.Get(29021, null, '#');
        _vo.isAnswer = true;
        _vo.enterBtnName = Language.Get(29022, null, '#');
        _vo.cancelBtnName = Language.Get(29023, null, '#');
        _vo.onEnter = ChangeCopyActivity;
        DataPort.tip.ViewDialog(_vo);

    }

    /// <summary>
    /// 切换活动副本系列
    /// </summary>
    private void ChangeCopyActivity()
    {
        LitJson.JsonData obj = new LitJson.JsonData();
        obj["copyID"] = vo.id;
        // Opens the chosen map when the reply has no "ok" field or when ok equals 1. Any other ok
        // value stops without a message.
        SocketController.api("CopyActivityDig.ChangeCopyActivity", obj, (LitJson.JsonData p) =>
         {
             if (p.Contains("ok"))
                 if ((int)p["ok"] != 1)
                     return;
             MainController.OpenUI("CopyActiv_dig", Copy.single ? Copy.single.ContainerPanel : null, vo);
             UIViewSwitcher.SetState("CopyActivList_dig", ViewState.Hide);
         });

    }

    private void UpdateView()
    {
        // Below the opening level, shows text 29024 with the required level and the lock.
        // Otherwise it shows text 29005. The award list is filled from awardShow, split on ',', in
        // both cases.
        if (vo != null)
        {
            txt_title.text = vo.name;
            if (DataPort.user.data.lv < vo.openLv)
            {
                txt_output.text = Language.Get(29024, new string[] { vo.openLv.ToString() }, '#');
                txt_output.gameObject.SetActive(true);
                txt_level.gameObject.SetActive(false);
                imgLock.gameObject.SetActive(true);
            }
            else
            {

                txt_level.text = Language.Get(29005, null, '#');
                txt_level.gameObject.SetActive(true);
                imgLock.gameObject.SetActive(false);
                txt_output.gameObject.SetActive(false);

            }
            cellItemList.setData(vo.awardShow, ',', false, true, true);
        }


    }
}
