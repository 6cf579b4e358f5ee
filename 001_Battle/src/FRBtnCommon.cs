/*
 * Builds and drives the button row of the fight-result panel. Init hides the four buttons and
 * shows only btnR1, greyed, with a countdown that ticks once per second. Reset stops that
 * countdown and asks ConfigBtn for the button set that fits the current fight type and outcome. It
 * then shows that set with ViewBtn and may start a tutorial tip through ViewTip. listBtnData is
 * the shared state: the countdown, ConfigBtn and both click handlers read or replace it, and a
 * click acts on the entry whose button matches. Clicks are locked for two seconds after each one,
 * and a greyed entry only shows a tip instead of acting.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class FRBtnCommon : FRBtn
{
    [SerializeField] private GameObject redClose;
    [SerializeField] private Button btnR1;
    [SerializeField] private Button btnR2;
    [SerializeField] private Button btnY1;
    [SerializeField] private Button btnY2;
    /// <summary>
    /// Current button entries, each pairing a button with the result state it triggers and whether
    /// it is greyed. ViewBtnInit, NextSecond and SetBtnState replace the whole list, and both
    /// OnClick overloads search it.
    /// </summary>
    private List<BtnData> listBtnData;

    /// <summary>
    /// 胜利政策为一定次数最后跳转到城镇中，这里做那个跳转菜单按钮逻辑
    /// </summary>
    private Button _btnHold;
    /// <summary>
    /// Label inside the hold button that shows the remaining seconds.
    /// </summary>
    private TextMeshProUGUI _txtHold;
    /// <summary>
    /// Starting count. NextSecond shows 10 down to 0 and unlocks the button one second after
    /// showing 0, so about 11 seconds pass in all.
    /// </summary>
    private const int TIME_HOLD = 10;
    private int _time;
    /// <summary>
    /// Handle of the countdown step that is currently waiting. Each step starts the next one and
    /// stores it here, so Reset can stop whichever step is live.
    /// </summary>
    private Coroutine coroNextSecond;
    /// <summary>
    /// Set to false for two seconds after any click, so repeated taps inside that window are
    /// ignored.
    /// </summary>
    private bool isCanClickFight = true;

    /// <summary>
    /// 配置按钮
    /// - 关卡胜利 - 重战 | 城镇 | 下一关
    /// - 关卡失败 - 重战 | 返回城镇 | 查看
    /// </summary>
    /// <returns></returns>
    private List<BtnData> ConfigBtn()
    {
        BtnData btnData;
        bool nextNotPass = false;
        // Becomes true once a rule below greys the retry button; it stays false otherwise.
        bool retryNotPass = false;
        List<BtnData> result = new List<BtnData>();
        // Entries are added in display order. ViewOnceBtn moves each button to the last sibling,
        // so the entry added last ends up last among its siblings. Which physical button carries a
        // state differs per branch. For example, btnY1 is retry for copies but the ladder entry
        // for ladder fights.
        if (GameInfo.fightSType.isCopy || GameInfo.fightSType.isTowerRune)
        {
            FightStartCommon start;
            if (GameInfo.fightSType.isTowerRune) //符文每层隐藏关卡
            {
                start = GameInfo.fightSType.fightStartTowerRune;
            }
            else
            {
                start = GameInfo.fightSType.fightStartCommon;
            }

            if (start.isAct) //活动关卡
            {
                //再战和下一关判定条件是否能打开关卡：前置口令是否完成），不能打开关卡永久变灰
                bool reCantPass = true;
                // Both branches below overwrite this starting value.
                bool activeCantPass = !Panel_ReadyFightAct.isCanFight(start.id, false);
                //活动解锁处
                switch (start.part)
                {
                    case 1:
                        reCantPass = DataPort.copyAct.IsCopyActivityTimeOpen(CopyActivTimeOpenType.Magic);
                        break;
                    case 2:
                        reCantPass = DataPort.copyAct.IsCopyActivityTimeOpen(CopyActivTimeOpenType.Kill);
                        break;
                    case 3:
                        reCantPass = DataPort.copyAct.IsCopyActivityTimeOpen(CopyActivTimeOpenType.Gold);
                        break;
                    case 4:
                        reCantPass = DataPort.copyAct.IsCopyActivityTimeOpen(CopyActivTimeOpenType.Boar);
                        break;
                    case 5:
                        reCantPass = DataPort.copyAct.IsCopyActivityTimeOpen(CopyActivTimeOpenType.Rune);
                        break;
                    case 6:
                        reCantPass = DataPort.copyAct.IsCopyActivityTimeOpen(CopyActivTimeOpenType.Gulf);
                        break;
                }
                // The result of IsCopyActivityTimeOpen is stored in reCantPass, so true here means
                // the activity window is open. When it is closed, retry and the activity button
                // are both greyed. When it is open, only retry depends on isCanFight and the
                // activity button stays usable. A part outside 1–6 keeps the initial true and
                // takes the open path. Example: part 3 with the Gold activity closed greys both
                // buttons.
                if (!reCantPass)
                {
                    reCantPass = activeCantPass = true;                    
                }
                else
                {
                    reCantPass = !Panel_ReadyFightAct.isCanFight(start.id, false);
                    activeCantPass = false;
                }                                
                //是否能打开关卡：前置口令是否完成），不能打开关卡永久变灰）
                btnData = new BtnData(btnY1, ResultBtnState.ReFight, reCantPass);
                result.Add(btnData);

                btnData = new BtnData(btnR1, ResultBtnState.ToTown, false);
                result.Add(btnData);

                btnData = new BtnData(btnY2, ResultBtnState.ActiveCopy, activeCantPass);
                result.Add(btnData);
            }
            else //正常关卡情况
            {
                // Section record of the stage just fought. Its type, part and copyID drive the
                // lock rules on a win.
                User_copy section = DataPort.copy.GetSection(start.id);
                if (vo.win) //判定l类型是否为符文，后续的关卡是否能打
                {
                    bool allCleared = false;
                    // Until isPassAll(2, TYPE_MAIN) holds, winning a main-type stage of part 1 or
                    // 2 greys both the next and the retry buttons.
                    if (DataPort.copy.isPassAll(2, Base_copy.TYPE_MAIN) == false)
                    {
                        if (section.baseData.type == Base_copy.TYPE_MAIN)
                        {
                            if ((section.baseData.part == 1 || section.baseData.part == 2))
                            {
                                allCleared = true;
                                retryNotPass = true; //在不能打符文时候点击下一关，锁定重玩
                            }
                        }
                    }
                    // Otherwise each button is greyed on its own when Panel_ReadyFight.isCanFight
                    // rejects the stage it would open: start.id for retry, start.nextPass for
                    // next.
                    if (retryNotPass == false && Panel_ReadyFight.isCanFight(start.id, false) == false)
                    {
                        retryNotPass = true;
                    }
                    if (allCleared == false && Panel_ReadyFight.isCanFight(start.nextPass, false) == false)
                    {
                        allCleared = true;
                    }
                    //第二关解锁符文，第二关符文打完之前关卡类型appart应为2，如果此时为1则锁住
                    //这样做可以完整的只点击下一关，不重玩
                    if (section.baseData.type == Base_copy.TYPE_ELITE)
                    {
                        if (section.baseData.part == 1 || section.baseData.part == 2)
                        {
                            // Elite stages of part 1 or 2 with copyID at most 2052 clear both
                            // locks, overriding every rule above. For example, an elite part-1
                            // stage with copyID 2012 shows retry and next as usable.
                            if (section.copyID <= 2052)
                            {
                                allCleared = retryNotPass = false;
                            }
                        }
                    }

                    btnData = new BtnData(btnY1, ResultBtnState.ReFight, retryNotPass);
                    result.Add(btnData);

                    btnData = new BtnData(btnR1, ResultBtnState.ToTown, false);
                    result.Add(btnData);

                    btnData = new BtnData(btnY2, ResultBtnState.NextCopy, allCleared);
                    result.Add(btnData);
                }
                else
                {
                    // On a loss only retry can be greyed, by the same isCanFight check; the
                    // return-to-copy button is never greyed.
                    btnData = new BtnData(btnY1, ResultBtnState.ReFight, !Panel_ReadyFight.isCanFight(start.id, false));
                    result.Add(btnData);

                    btnData = new BtnData(btnR1, ResultBtnState.ToTown, false);
                    result.Add(btnData);

                    btnData = new BtnData(btnY2, ResultBtnState.ToCopy, false);
                    result.Add(btnData);
                }
            }
        }

        else if (GameInfo.fightSType.isLadder) //天梯
        {
            btnData = new BtnData(btnR1, ResultBtnState.ToTown, false);
            result.Add(btnData);

            btnData = new BtnData(btnY1, ResultBtnState.ToLadder, false);
            result.Add(btnData);
        }
        else if (GameInfo.fightSType.isDespair) //绝望的远征
        {
            btnData = new BtnData(btnR1, ResultBtnState.ToTown, false);
            result.Add(btnData);

            btnData = new BtnData(btnY2, ResultBtnState.Despair, false);
            result.Add(btnData);
        }
        else if (GameInfo.fightSType.isTowerRune) //符文塔每层的隐藏关卡
        {
            btnData = new BtnData(btnR1, ResultBtnState.ToTown, false);
            result.Add(btnData);

            btnData = new BtnData(btnY2, ResultBtnState.ActiveCopy, false);
            result.Add(btnData);
        }
        else if (GameInfo.fightSType.isMaid) //女仆
        {
            btnData = new BtnData(btnR1, ResultBtnState.ToTown, false);
            result.Add(btnData);

            btnData = new BtnData(btnY1, ResultBtnState.Maid, false);
            result.Add(btnData);
        }
        else if (GameInfo.fightSType.isMine) //矿
        {
            btnData = new BtnData(btnR1, ResultBtnState.ToTown, false);
            result.Add(btnData);

            btnData = new BtnData(btnY1, ResultBtnState.Mine, false);
            result.Add(btnData);
        }
        else if (GameInfo.fightSType.isTower) //尖塔
        {
            if (vo.win)
            {
                btnData = new BtnData(btnY1, ResultBtnState.Tower, false);
                result.Add(btnData);

                btnData = new BtnData(btnR1, ResultBtnState.ToTown, false);
                result.Add(btnData);

                btnData = new BtnData(btnY2, ResultBtnState.NextTower, false);
                result.Add(btnData);
            }
            else
            {
                btnData = new BtnData(btnY1, ResultBtnState.ReTower, false);
                result.Add(btnData);

                btnData = new BtnData(btnR1, ResultBtnState.ToTown, false);
                result.Add(btnData);

                btnData = new BtnData(btnY2, ResultBtnState.Tower, false);
                result.Add(btnData);
            }
        }
        else if (GameInfo.fightSType.isBay) //圣域
        {
            btnData = new BtnData(btnR1, ResultBtnState.ToTown, false);
            result.Add(btnData);

            btnData = new BtnData(btnY1, ResultBtnState.Bay, false);
            result.Add(btnData);
        }
        else if (GameInfo.fightSType.isBossGuild) //Boss
        {
            // Retry for the guild boss is greyed once the remaining count num drops to zero or
            // below.
            btnData = new BtnData(btnY1, ResultBtnState.ReFightBossGuild, DataPort.guild.userGuildBoss.num <= 0);
            result.Add(btnData);

            btnData = new BtnData(btnR1, ResultBtnState.Guild, false);
            result.Add(btnData);

            btnData = new BtnData(btnY2, ResultBtnState.BossGuild, false);
            result.Add(btnData);
        }
        else if (GameInfo.fightSType.isBossWorld) //Boss
        {
            btnData = new BtnData(btnR1, ResultBtnState.ToTown, false);
            result.Add(btnData);

            btnData = new BtnData(btnY1, ResultBtnState.BossWorld, false);
            result.Add(btnData);
        }
        else if (GameInfo.fightSType.isBossWorldHelp) //Boss
        {
            btnData = new BtnData(btnR1, ResultBtnState.ToTown, false);
            result.Add(btnData);

            btnData = new BtnData(btnY1, ResultBtnState.BossWorld, false);
            result.Add(btnData);
        }
        else if (GameInfo.fightSType.isMonster) //Boss
        {
            btnData = new BtnData(btnR1, ResultBtnState.ToTown, false);
            result.Add(btnData);

            btnData = new BtnData(btnY1, ResultBtnState.Monster, false);
            result.Add(btnData);
        }
        else if (GameInfo.fightSType.isGuild) //公会战（二级联赛）
        {
            // Guild fights get a single button and no return-to-town entry.
            btnData = new BtnData(btnY1, ResultBtnState.GuildFight, false);
            result.Add(btnData);
        }
        else if (GameInfo.fightSType.isKing || GameInfo.fightSType.isKingPvp) //国王决战
        {
            btnData = new BtnData(btnR1, ResultBtnState.ToTown, false);
            result.Add(btnData);

            btnData = new BtnData(btnY2, ResultBtnState.King, false);
            result.Add(btnData);
        }
        else
        {
            // Any fight type not matched above gets only the return-to-town button.
            btnData = new BtnData(btnR1, ResultBtnState.ToTown, false);
            result.Add(btnData);
        }
        return result;
    }

    /// <summary>
    /// 目前按钮隐藏和显示驱动时间有冲突，隐藏驱动中关闭了打开了再显示
    /// </summary>
    private void Awake()
    {
        btnR1.gameObject.SetActive(false);
        btnR2.gameObject.SetActive(false);
        btnY1.gameObject.SetActive(false);
        btnY2.gameObject.SetActive(false);
    }

    public override void Init(FightEndVo _vo)
    {
        // Init only sets up the countdown state; the real button set appears when Reset runs.
        base.Init(_vo);
        ViewBtnInit();
    }

    public override void Reset(FightEndVo _vo)
    {
        base.Reset(_vo);
        // Stopping the countdown first keeps a pending NextSecond step from later replacing the
        // configured list with the single hold entry.
        if (coroNextSecond != null)
        {
            StopCoroutine(coroNextSecond);
            coroNextSecond = null;
        }

        // SetBtnState must run before ViewBtn, because ViewBtn iterates the freshly built
        // listBtnData.
        SetBtnState();
        ViewBtn();
        ViewTip();
    }

    /// <summary>
    /// 1.显示再次挑战按钮（级别1）
    /// 2.显示点击跳转界面（级别1）
    /// 3.恢复所有按钮到显示
    /// 4.把保持胜利显示一段时间，并且计数的按钮显示灰色
    /// </summary>
    private void ViewBtnInit()
    {
        btnR1.gameObject.SetActive(false);
        btnR2.gameObject.SetActive(false);
        btnY1.gameObject.SetActive(false);
        btnY2.gameObject.SetActive(false);

        //添加阻止跳转按钮到后台
        listBtnData = new List<BtnData>();
        listBtnData.Add(new BtnData(_btnHold, ResultBtnState.ToTownNoData, true));

        // btnR1 doubles as the hold button. It is greyed and captioned with the countdown, then
        // enabled by NextSecond.
        _btnHold = btnR1;
        _btnHold.gameObject.SetActive(true);
        _txtHold = _btnHold.gameObject.GetComponentInChildren<TextMeshProUGUI>();
        _time = TIME_HOLD;
        Func.SetGrey(_btnHold.gameObject, true);

        coroNextSecond = StartCoroutine(NextSecond());
    }

    private IEnumerator NextSecond()
    {
        // Each step shows _time with the localized suffix, waits one second, decrements and starts
        // a fresh step. Once _time drops below zero, the step replaces listBtnData with one usable
        // ToTownNoData entry on the hold button and removes its grey.
        if (_time < 0) //倒计时结束，按钮可点击
        {
            listBtnData = new List<BtnData>();
            listBtnData.Add(new BtnData(_btnHold, ResultBtnState.ToTownNoData, false));
            ViewOnceBtn(listBtnData[0]);
            Func.SetGrey(_btnHold.gameObject, false);
            yield break;
        }
        else
        {
            _txtHold.text = _time + I2.Loc.LocalizationManager.GetTranslation("150");
            yield return new WaitForSeconds(1);
            _time--;
            coroNextSecond = null;
            coroNextSecond = StartCoroutine(NextSecond());
        }
    }

    /// <summary>
    /// Shows the buttons again for the current result (FRNextCopy.Refresh).
    /// </summary>
    public void NextCopyReset()
    {
        Reset(vo);
    }

    private void SetBtnState()
    {
        listBtnData = ConfigBtn();
    }

    private void ViewBtn()
    {
        // When MainMissionStatus returns 4, redClose is parented under the ToTown button as a
        // marker, without keeping its world position.
        int hasMainnMissionNotAward = MissionListController.MainMissionStatus(); //领取主线红点

        // Hide the hold button first; if btnR1 is in the new list, ViewOnceBtn shows it again.
        _btnHold.gameObject.SetActive(false);
        //显示按钮
        foreach (BtnData data in listBtnData)
        {
            ViewOnceBtn(data);

            //新手引导战斗结束前，需要强制关闭到主界面
            if (hasMainnMissionNotAward == 4 && data.state == ResultBtnState.ToTown)
            {
                redClose.SetActive(true);
                redClose.transform.SetParent(data.btn.transform, false);
                Func.SetGrey(redClose, false);
            }
        }
        
    }

    ///<summary>
    ///<br>新手引导回主界面问题处理</br>
    ///</summary>
    private void ViewTip() {
        if(GameInfo.fightSType.isCopy) { //肯定是关卡跳转的		
            FightStartCommon vo = GameInfo.fightSType.fightStartCommon;
            // This only applies to non-activity copies where lastPassMission holds no true value.
            // Copy 1012 with a "1" in starMissionStatus starts the next-step weak tip aimed at
            // "Main". Copies 2012, 2022, 2032, 2042 and 2052 with a "1" do so only on Review or
            // Publish server types.
            if (vo.isAct == false && !vo.lastPassMission.Contains(true)) //不是活动关卡，将进入下一关
            {
                User_copy section = vo.data as User_copy;
                if (section.copyID == 1012 && section.starMissionStatus.Contains("1")) {
                    WeakTip.Show();
                    WeakTip.setVOToStep(new Weak.Step.WeakTip_StepFightNext());
                    WeakTip.onClickBtnNext(this.gameObject, "Main");
                }
                else {
                    if (section.copyID == 2012 || section.copyID == 2022 || section.copyID == 2032 || section.copyID == 2042 || section.copyID == 2052) {
                        if (section.starMissionStatus.Contains("1")) {
                            if (VersionInit.Instance.versionVo.serverType == VersionEnum.ServerType.Review || VersionInit.Instance.versionVo.serverType == VersionEnum.ServerType.Publish) {
                                WeakTip.Show();
                                WeakTip.setVOToStep(new Weak.Step.WeakTip_StepFightNext());
                                WeakTip.onClickBtnNext(this.gameObject, "Main");
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// 控制状态显示相应按钮，目前有透明度和显示层级的2种控制方式
    /// </summary>
    private void ViewOnceBtn(BtnData data)
    {
        data.btn.gameObject.SetActive(true);
        // Moving the button to the last sibling makes its order among siblings follow the list
        // order.
        data.btn.transform.SetAsLastSibling();
        var text = data.btn.GetComponentInChildren<TextMeshProUGUI>();
        // The caption comes from FightResult.State2Str; a button without a TextMeshPro child keeps
        // its current text.
        if (text)
        {
            text.text = FightResult.State2Str(data.state);
        }

        // Grey is set or removed on every call, so a button reused for a different entry does not
        // keep an old grey state.
        if (data.grey)
        {
            Func.SetGrey(data.btn.gameObject, true);
        }
        else
        {
            Func.SetGrey(data.btn.gameObject, false);
        }
    }

    public void OnClick(ResultBtnState state)
    {
        // Takes the first entry with that state and forwards its button; if no entry matches, null
        // is forwarded.
        Button btn = null;
        foreach (BtnData item in listBtnData)
        {
            if (item.state == state)
            {
                btn = item.btn;
                break;
            }
        }
        OnClick(btn);
    }

    public void OnClick(Button btn)
    {
        if (!isCanClickFight)
        {
            return;
        }

        // The two-second lock starts even when the click lands on a greyed button or matches no
        // entry.
        isCanClickFight = false;
        StartCoroutine(delaySetBtnClick());
        for (int index = 0, max = listBtnData.Count; index < max; index++)
        {
            if (listBtnData[index].btn == btn)
            {
                // A greyed entry only shows FightResult.TipInGrey, and the panel stays open.
                if (listBtnData[index].grey)
                {
                    FightResult.TipInGrey(listBtnData[index]);
                }
                else
                {
                    WeakTip.onClickBtnNext(null, "FightNextBtn");
                    FightTeachManager.OnTarget(FightTeachType.EndClick);

                    // The panel closes before the result state is dispatched, and only the first
                    // matching entry is acted on.
                    frBase.Close();
                    FightResult.OnResultBtn(listBtnData[index].state);
                }

                break;
            }
        }
    }

    IEnumerator delaySetBtnClick()
    {
        yield return new WaitForSeconds(2);
        // Re-enables clicks two seconds after the lock was taken.
        isCanClickFight = true;
    }
}
