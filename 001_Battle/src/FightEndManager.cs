/*
 * Ends a battle and runs everything up to the result panel. FightEnd (normal end) and FightEndOut
 * (escape) are the entry points, and GameInfo.isFightEnd blocks repeat calls. When another wave
 * remains after a win, the FightNext coroutine waits for the main player to reach the right edge
 * of the scene, shows the wave tip and calls GameInfo.ReFightNext. Otherwise the scene slows down,
 * a white background fades in after a delay, and AppearResult clears the enemies, lines up the
 * player's heroes and calls ViewResult. ViewResult creates the result panel at once with only the
 * win flag, then FightEndApi sends a mode-specific request to the server and its reply refills the
 * same panel through frBase.
 */
using UnityEngine;
using M;
using System.Collections;
using System;
using Battle;
using ChangePlay;
using System.Collections.Generic;
using Server;
using M.Effect;
using DB;
using LitJson;
/// <summary>
/// 结算逻辑
/// </summary>
public class FightEndManager : BaseISingleton<FightEndManager>
{
    /// <summary>
    /// Looked up through InGameManager on every access, not cached, so it always reaches the
    /// current fight entrance's UI.
    /// </summary>
    FightUI fightUI
    {
        get
        {
            return InGameManager.I.fightEntrance.fightUI;
        }
    }
    CameraManager cameraManager
    {
        get
        {
            return InGameManager.I.fightEntrance.cameraManager;
        }
    }
    RoleBase mainPlayer
    {
        get
        {
            return FightEntrance.MainPlayer;
        }
    }
    /// <summary>
    /// Result panel component that ViewResult creates when isInit is true and later refills with
    /// Reset once the server replies. This field is the only link between those two calls.
    /// </summary>
    FRBase frBase;
    protected override void Awake()
    {
        base.Awake();
    }
    /// <summary>
    /// Clears the per-fight flags. It has to run before a new fight because FightEndApi reads
    /// outOption to decide realLost.
    /// </summary>
    public void InitData()
    {
        waitToNextFight = false;
        outOption = false;
    }

    /// <summary>
    /// 战斗胜利, win:某些副本战斗失败也去下一波时有传true， 
    /// </summary>
    public void FightEnd(bool win, RoleBase r = null, bool passNextFight = false)
    {
        // Once GameInfo reports the fight as ended, later calls (for example a second death event)
        // do nothing, so the end sequence cannot start twice.
        if (GameInfo.isFightEnd)
        {
            return;
        }

        //世界BOSS、军团BOSS失败时视为胜利
        if (GameInfo.fightSType.isBossGuild ||
            GameInfo.fightSType.isBossWorld ||
            GameInfo.fightSType.isBossWorldHelp ||
            GameInfo.fightSType.isKing)
        {
            // Forcing a win sends these boss modes down the win path: the DieStart camera, the
            // 4-second delay before the white background, and the next-wave check below if
            // GameInfo says another wave exists.
            win = true;
        }
        // Stored globally before branching because AppearWhiteBg, AppearResult, ViewResult and the
        // server reply handlers read GameInfo.isWin rather than the parameter.
        GameInfo.isWin = win;
        //防止截图到游戏暂停
        FightPause.Resume();
        // A new wave starts only if a wave remains, the fight was won and the caller did not ask
        // to skip it. For example, win=true with passNextFight=true goes straight to the result
        // even with waves left, and win=false always goes to the result.
        if (GameInfo.isHaveNextFight && win && !passNextFight)//还有下一波
        {
            StartCoroutine(FightNext());
        }
        else//没有下一波
        {
            // Tower and guild modes finish their own end data here, before FightMission and the
            // later server payloads read it.
            if (GameInfo.fightSType.isTower)
            {
                FightTypeTower.FightEnd();
            }
            if (GameInfo.fightSType.isGuild)
            {
                FightTypeGuild.FightEnd();
            }
            FightMission.OnFightEnd(win);
            // Clears this component's own pending coroutines and Invoke calls, such as a FightNext
            // still waiting for the player, so only the result sequence below keeps running.
            StopAllCoroutines();
            CancelInvoke();//关闭所有延时
            // On a non-PvP win the camera focuses on the last role that died. lastDieRole is a
            // public field that other code fills, so the camera step is skipped when nothing was
            // recorded.
            if (win && !GameInfo.fightSType.isPvp && lastDieRole != null)
            {
                cameraManager.SetCamera(CameraType.DieStart, new object[] { lastDieRole });
            }

            SlowScene();
            // Invoke looks the method up by its name string, so renaming AppearWhiteBg would make
            // this call silently do nothing. GameInfo.isWin equals win here: a win waits 4
            // seconds, a loss starts the fade at once.
            Invoke("AppearWhiteBg", GameInfo.isWin ? 4 : 0);

            // The Unity bool check skips a destroyed or missing player. The cast requires the main
            // player to be a MainRole.
            if (mainPlayer)
            {
                (mainPlayer as MainRole).LongPressSound();
            }
        }
    }
    void SlowScene()
    {
        // Resets any effect already running before starting a new one. The completion callback
        // resets it again when that effect finishes.
        FixedMirrorManager.I.ResetFixedMirror(null);
        FixedMirrorManager.I.FixedMirror(null, null, 1, 0.3f, 2, true, DelayedActionType.None, () =>
        {
            FixedMirrorManager.I.ResetFixedMirror(null);
        });
    }
    /// <summary>
    /// 逃跑
    /// </summary>
    public void FightEndOut()
    {
        // The escape path skips the slow motion and the white background and goes straight to the
        // result.
        if (GameInfo.isFightEnd)
        {
            return;
        }
        // Marks the end as an escape, so FightEndApi sends realLost 0 instead of counting it as a
        // real defeat.
        outOption = true;
        GameInfo.isWin = false;
        //防止截图到游戏暂停
        FightPause.Resume();
        FightMission.OnFightEnd(GameInfo.isWin);
        StopAllCoroutines();
        CancelInvoke();//关闭所有延时
        // False because no white background was faded in on this path, so there is none to hide.
        AppearResult(false);

        if (mainPlayer)
        {
            (mainPlayer as MainRole).LongPressSound();//长按音乐
        }
        GameInfo.GameEndData();
    }

    //上一次角色死亡位置
    [HideInInspector]
    public RoleBase lastDieRole;

    /// <summary>
    /// 呼叫下一波
    /// </summary>
    IEnumerator FightNext()
    {
        // Pauses the fight timer and shows the go tip before waiting, so the timer does not run
        // while the player walks to the edge.
        OnWinForNextFight();

        // Checks once per frame until the main player's x passes rightXScene - 1. For example,
        // with rightXScene 20 the loop exits once x > 19. There is no timeout, and mainPlayer must
        // exist the whole time.
        while (true)
        {
            bool next = false;
            next = mainPlayer.m_transform.position.x > cameraManager.rightXScene - 1;
            if (!next)
            {
                yield return null;
            }
            else
            {
                break;
            }
        }
        // Shows the scene-over tip and waits for FightWaveTip to report isEnd before loading the
        // next wave.
        BaseISingleton<FightWaveTip>.I.View(new WaveTipVo_sceneOver(true));
        while (!FightWaveTip.I.isEnd)
        {
            yield return null;
        }
        // Waits one extra frame after the tip ends, then GameInfo.ReFightNext starts the next
        // wave.
        yield return null;
        GameInfo.ReFightNext();
    }

    private void OnWinForNextFight()
    {
        // Public flag that other code can read while the next wave is pending. InitData clears it.
        waitToNextFight = true;
        FightPause.PauseFightTime();
        BaseISingleton<FightWaveTip>.I.View(new WaveTipVo_go());
        FightTypeFights.OnEndOnceFight();
    }

    //由胜利转换为白色背景
    void AppearWhiteBg()
    {
        // Fades the white background in over TIME_WHITE_BG seconds. When the fade finishes,
        // AppearResult runs only if ArtifactMovie.JudgeArtifactMovie returns false; when it
        // returns true, this callback does not call AppearResult.
        fightUI.AppearEndBg(true, TIME_WHITE_BG, () =>
        {
            if (!ArtifactMovie.JudgeArtifactMovie(GameInfo.isWin))
            {
                AppearResult();
            }
        });
    }
    //出现结算
    public void AppearResult(bool disappearWhiteBg = true)
    {
        // Any exception in the result sequence is reported with its stack trace through
        // SocketServer.ReportErr and then swallowed. Every step after the failing one is skipped,
        // including ViewResult.
        try
        {
            GameInfo.curProcessType = FightProcessType.Result;

            EffectManager.I.DeactivateAllEffectsForVictory();
            // Enemies are removed before RoleShow lays out the player's heroes, so both sides are
            // never arranged on the stage at once.
            CleanEnemy();
            GameInfo.GameEndData();
            RoleShow(GameInfo.isWin);
            cameraManager.SetCamera(CameraType.FightResult);

            //BOSS战时，结束战斗时清除一个可能存在的喷吐动画。
            //在战斗中死了吐场外会卡住
            if (BoarUIRoad.roarIU)
            {
                BoarUIRoad.roarIU.delete();
            }

            // Hides the background that AppearWhiteBg showed. FightEndOut passes false because it
            // never showed one.
            if (disappearWhiteBg)
            {
                fightUI.AppearEndBg(false, TIME_WHITE_BG);
            }
            // When GameInfo.IsText is set, the battle scene is closed and the scene named "Test"
            // is loaded instead of showing a result. Application.LoadLevel is Unity's older
            // scene-loading call.
            if (GameInfo.IsText)
            {
                fightUI.CleanUI();
                GameInfo.CloseBattleScene();
                Application.LoadLevel("Test");
            }
            else
            {
                ViewResult();
            }
        }
        catch (Exception ex)
        {
            SocketServer.ReportErr(ex.StackTrace);
        }
    }
    void CleanEnemy()
    {
        // The count is read once, so this loop relies on remove and removeEnemy leaving RoleList
        // the same length. Destroyed or null entries fail the Unity bool check and are skipped,
        // and the list is cleared afterwards.
        int d = GameInfo.OpponentStageObjects.RoleList.Count;
        for (int i = 0; i < d; i++)
        {
            RoleBase role = GameInfo.OpponentStageObjects.RoleList[i];
            if (role)
            {
                role.remove();
                role.removeEnemy();
            }
        }
        GameInfo.OpponentStageObjects.Clear();
    }
    /// <summary>
    /// 展示获胜或失败英雄,排列
    /// </summary>
    void RoleShow(bool win)
    {
        // position_x is the base x of the lineup, offset is the spacing between heroes, and time
        // counts heroes placed so far across both the alive and the dead loops.
        float position_x = 0;
        float offset = 2.2f;
        float time = 0;
        
        //取消召唤物和临时上阵英雄
        int d = GameInfo.SelfSideStageObjects.RoleList.Count;
        // Summoned roles are moved off stage to x = -1000 but stay in the list. Backup heroes are
        // removed and invalidated, and d-- with i-- keeps the loop from skipping the element that
        // shifts down. For example, in [A, B(backup), C], B is removed at i=1, C moves to index 1,
        // i drops to 0 and the loop increment brings it back to 1 to visit C.
        for (int i = 0; i < d; i++)
        {
            RoleBase role = GameInfo.SelfSideStageObjects.RoleList[i];
            if (role.Data.isCall)
            {
                Vector3 p = role.m_transform.position;
                p.x = -1000;
                role.m_transform.position = p;
            }
            else if (role.Data.isBackUp)
            {
                GameInfo.SelfSideStageObjects.Remove(role);
                role.Invalid();
                d--; i--;
            }
        }

        //切换角色
        if (GameInfo.fightSType.isChangePlay)
        {
            GameInfo.listRoleDie.Clear();
            GameInfo.SelfSideStageObjects.RoleList.Clear();
            GameInfo.SelfSideStageObjects.RoleList.AddRange(FightChangePlay.I.listRole.ToArray());
        }

        // Odd or even total of alive plus dead heroes. An even total moves the base x by half a
        // spacing (1.1), so the pairs sit symmetrically around 0. An odd total keeps the first
        // hero at 0.
        int temp = (GameInfo.SelfSideStageObjects.RoleList.Count + GameInfo.listRoleDie.Count) % 2;
        if (temp == 0)
        {
            position_x = offset / 2f;
        }

        //活着的
        int dSelfAlive = GameInfo.SelfSideStageObjects.RoleList.Count;
        for (int i = 0; i < dSelfAlive; i++)
        {
            RoleBase role = GameInfo.SelfSideStageObjects.RoleList[i];
            if (role.Data.isCall || role.Data.isBackUp)
            {
                continue;
            }
            
            role.FightEnd();

            role.SetStatusNow(win ? "Win" : "Lose");
            Vector3 p = role.m_transform.position;
            // x = base + offset * floor((time+1)/2) * (-1)^time, so heroes alternate left and
            // right of the center. With an odd total: time 0 → 0, 1 → -2.2, 2 → 2.2, 3 → -4.4, 4 →
            // 4.4. With an even total, base 1.1: 1.1, -1.1, 3.3, -3.3. Setting y to 0 puts every
            // hero on the ground line.
            p.x = position_x + offset * (int)((time + 1) / 2f) * Mathf.Pow(-1, time);
            p.y = 0;
            role.m_transform.position = p;
            time += 1;
        }

        //死了的
        int dSelfDie = GameInfo.listRoleDie.Count;
        for (int i = 0; i < dSelfDie; i++)
        {
            RoleBase role = GameInfo.listRoleDie[i];
            if (role.Data.isCall || role.Data.isBackUp)
            {
                continue;
            }

            role.FightEnd();
            role.SetStatusNow(win ? "Win" : "Lose");
            Vector3 p = role.m_transform.position;
            // time carries on from the alive loop, so dead heroes continue the same alternating
            // line outward instead of overlapping the living ones.
            p.x = position_x + offset * (int)((time + 1) / 2f) * Mathf.Pow(-1, time);
            p.y = 0;
            role.m_transform.position = p;
            time += 1;
        }

        #region 换回来
        // If a role swap was recorded during the fight, the original roles are restored as a
        // coroutine. The coroutine stops if StopAllCoroutines runs before it finishes.
        if (FightChangeManage.listBeforeChange.Count > 0)
        {
            StartCoroutine(RecoveryChangeRole());
        }
        #endregion
    }
    /// <summary>
    /// 结算替换更换之前的角色
    /// </summary>
    IEnumerator RecoveryChangeRole()
    {
        // Waits 1 second, hides the swap effect, then waits another second before swapping the
        // roles back.
        yield return new WaitForSeconds(1f);
        FightChangeManage.ShowChangeEff(false);
        yield return new WaitForSeconds(1f);
        int dSelfAlive = GameInfo.SelfSideStageObjects.RoleList.Count;
        for (int i = 0; i < dSelfAlive; i++)
        {
            RoleBase role = GameInfo.SelfSideStageObjects.RoleList[i];
            // listBeforeChange is keyed by the hash of the swapped-in role's gameObject. The
            // swapped-in role is invalidated, and the original takes its position and status:
            // "Lose" stays "Lose", anything else becomes "Win". Only a "Win" original gains exp.
            // If the stored original is null, the swapped-in role is still invalidated and nothing
            // replaces it.
            if (FightChangeManage.listBeforeChange.ContainsKey(role.gameObject.GetHashCode()))
            {
                role.Invalid();
                string status = role.curretStuts == "Lose" ? "Lose" : "Win";
                Vector3 lastPos = role.m_transform.position;
                role = FightChangeManage.listBeforeChange[role.gameObject.GetHashCode()];
                if (role == null)
                {
                    continue;
                }
                role.FightEnd();
                role.SetStatusNow(status);
                role.m_transform.position = lastPos;
                if (status == "Win")
                {
                    role.AddExp();
                }
            }
        }

        //死了的
        int dSelfDie = GameInfo.listRoleDie.Count;
        for (int i = 0; i < dSelfDie; i++)
        {
            // Same restore for roles in the dead list, using the same key and status rules.
            RoleBase role = GameInfo.listRoleDie[i];
            if (FightChangeManage.listBeforeChange.ContainsKey(role.gameObject.GetHashCode()))
            {
                role.Invalid();
                string status = role.curretStuts == "Lose" ? "Lose" : "Win";
                Vector3 lastPos = role.m_transform.position;
                role = FightChangeManage.listBeforeChange[role.gameObject.GetHashCode()];
                if (role == null)
                {
                    continue;
                }
                role.FightEnd();
                role.SetStatusNow(status);
                role.m_transform.position = lastPos;
                if (status == "Win")
                {
                    role.AddExp();
                }
            }
        }
    }
        

    /// <summary>
    /// 增加经验
    /// </summary>
    void ExpShow()
    {
        //活着的
        int dSelfAlive = GameInfo.SelfSideStageObjects.RoleList.Count;
        // Adds exp to every non-summon in the alive and dead lists. It runs only from the Common
        // win reply; backup heroes were already removed from the alive list by RoleShow.
        for (int i = 0; i < dSelfAlive; i++)
        {
            RoleBase role = GameInfo.SelfSideStageObjects.RoleList[i];
            if (role.Data.isCall)
            {
                continue;
            }

            role.AddExp();
        }
        //死了的
        int dSelfDie = GameInfo.listRoleDie.Count;
        for (int i = 0; i < dSelfDie; i++)
        {
            RoleBase role = GameInfo.listRoleDie[i];
            if (role.Data.isCall)
            {
                continue;
            }
            //增加英雄经验
            role.AddExp();
        }
    }
    void FightEndApi(bool win, Action<JsonData> callback)
    {
        #region API遗留数据
        // keyId is captured now so both server replies can check they still belong to this fight.
        FightStartTypeVo _vo = GameInfo.fightSType.fightStartType;
        int key = _vo.keyId;
        //检验数据是否正确
        if (!DataPort.vt.ValidDataOK())
        {
            DataPort.tip.ShowCheat();
            return;
        }
        #endregion
        // The mode-specific request is sent only inside the reply to this first call, so the two
        // requests always go out in this order.
        SocketController.api("W.CL", null, (_data) =>
        {
            //用KEY ID
            if (GameInfo.fightSType == null || GameInfo.fightSType.fightStartType == null || GameInfo.fightSType.fightStartType.keyId != key)
            {
                return;
            }

            // 1 only for a real defeat. An escape (outOption true) or a win gives 0; for example,
            // win=false with outOption=true sends 0.
            int realLost = (!win && !outOption) ? 1 : 0;
            Action<JsonData> fightEndCom = delegate (JsonData data)
            {
                // Adds the safety detection string, prefixed with "#", and realLost to the
                // payload. Each branch calls this on its data before sending, except the two King
                // branches.
                SafetyDetectionData safetyData = new SafetyDetectionData();
                data["_roleData"] = "#" + safetyData.GetString();
                data["realLost"] = realLost;
            };
            //用于初始化10级之前掉落
            int lostTips = DataPort.user.data.lostTips;
            Action<JsonData> afterApi = delegate (JsonData data)
            {
                if (GameInfo.fightSType == null || GameInfo.fightSType.fightStartType == null || GameInfo.fightSType.fightStartType.keyId != key)
                {
                    return;
                }

                if (lostTips == 0 && lostTips != DataPort.user.data.lostTips)
                {
                    GameInfo.isFirstLost = true;
                }
                callback(data);
            };

            #region 副本
            // The branches are tested in order and the first matching flag wins. A tower-rune
            // fight is handled here, using fightStartTowerRune instead of fightStartCommon.
            if (GameInfo.fightSType.isCopy || GameInfo.fightSType.isWildBoarCopy || GameInfo.fightSType.isTowerRune)
            {
                FightStartCommon vo;
                if (GameInfo.fightSType.isTowerRune)
                {
                    vo = GameInfo.fightSType.fightStartTowerRune;
                }
                else
                {
                    vo = GameInfo.fightSType.fightStartCommon;
                }
                JsonData data = new JsonData();
                data["cid"] = vo.id;
                data["FT"] = vo.ft;
                data["star"] = FightMission.GetResult();//通关评价
                // Dropped item ids are joined with commas. The field is sent as an empty string
                // when GameInfo.awardsNum is null.
                data["awards"] = GameInfo.awardsNum != null ? GameInfo.awardsNum.ToArray().ToString(",") : string.Empty;//掉落的装备
                data["win"] = win ? 1 : 0;
                string url = "Copy.endFight";
                // Activity copies are sent to the activity endpoint, normal copies to
                // Copy.endFight.
                if (vo.isAct)
                {
                    url = "CopyActivity.endFight";
                }
                fightEndCom(data);
                SocketController.api(url, data, (_data1) =>
                {
                    afterApi(_data1);
                }, true);
            }
            #endregion
            #region 绝望试炼
            else if (GameInfo.fightSType.isDespair)
            {
                FightStartCommon vo = GameInfo.fightSType.fightStartDespair;
                JsonData data = new JsonData();
                data["cid"] = vo.id;
                data["FT"] = vo.ft;
                data["win"] = win ? 1 : 0;
                string url = "Despair.endFight";
                fightEndCom(data);
                SocketController.api(url, data, (_data1) =>
                {
                    afterApi(_data1);
                }, true);
            }
            #endregion
            #region 时空裂痕
            else if (GameInfo.fightSType.isTowerRune)
            {
                FightStartCommon vo = GameInfo.fightSType.fightStartCommon;
                JsonData data = new JsonData();
                data["cid"] = vo.id;
                data["FT"] = vo.ft;
                data["star"] = FightMission.GetResult();//通关评价
                data["awards"] = GameInfo.awardsNum != null ? GameInfo.awardsNum.ToArray().ToString(",") : string.Empty;//掉落的装备
                data["win"] = win ? 1 : 0;
                string url = "CopyActivity.endFight";
                fightEndCom(data);
                SocketController.api(url, data, (_data1) =>
                {
                    afterApi(_data1);
                }, true);
            }
            #endregion
            #region 女仆对决 Maid
            else if (GameInfo.fightSType.isMaid)
            {
                FightStartMaid vo = GameInfo.fightSType.fightStartMaid;
                JsonData data = new JsonData();
                // Requires at least one entry in vo.enemy, because the first enemy's uid
                // identifies the opponent.
                data["ouid"] = vo.enemy[0].uid;
                data["num"] = vo.outNum; //赛季次数，第几轮 
                data["result"] = win ? 1 : 0;
                fightEndCom(data);
                SocketController.api("Maid.MaidFightEnd", data, (_data1) =>
                {
                    afterApi(_data1);
                }, true);
            }
            #endregion
            #region 梦境竞技场 Ladder
            else if (GameInfo.fightSType.isLadder)
            {
                FightStartLadder vo = GameInfo.fightSType.fightStartLadder;
                JsonData data = new JsonData();
                // Requires at least one entry in vo.enemy, because the first enemy's uid is sent
                // as puid.
                data["puid"] = vo.enemy[0].uid;
                data["star"] = FightMission.GetResult();
                data["isWin"] = win ? 1 : 0;
                fightEndCom(data);
                SocketController.api("Ladder.fightEnd", data, (_data1) =>
                {
                    afterApi(_data1);
                }, true);
            }
            #endregion
            #region 遗迹挖宝
            else if (GameInfo.fightSType.isMine)
            {
                FightStartMine vo = GameInfo.fightSType.fightStartMine;
                JsonData data = new JsonData();
                data["copyID"] = vo.copyID;
                data["index"] = vo.index;
                data["isWin"] = win ? 1 : 0;
                fightEndCom(data);
                SocketController.api("CopyActivityDig.endFight", data, (_data1) =>
                {
                    afterApi(_data1);
                }, true);
            }
            #endregion
            #region 苍蓝海湾 CopyBay
            else if (GameInfo.fightSType.isBay)
            {
                FightStartBay vo = GameInfo.fightSType.fightStartBay;
                JsonData data = new JsonData();
                data["result"] = win ? 1 : 0;
                data["id"] = vo.chestID;
                fightEndCom(data);
                SocketController.api("Chest.OpenBox", data, (_data1) =>
                {
                    afterApi(_data1);
                }, true);
            }
            #endregion
            #region 破碎之塔 Tower
            else if (GameInfo.fightSType.isTower)
            {
                FightTypeTower.FightEnd();
                FightStartTower vo = GameInfo.fightSType.fightStartTower;
                JsonData data = new JsonData();
                data["isWin"] = GameInfo.isWin;
                data["towerid"] = vo.towerid;
                data["fightPro"] = FightTypeTower.Data2Db(GameInfo.isWin);
                // Sends the pid and hp of up to four of the player's heroes as numbered fields,
                // with hp cast to double for JsonData. For example, with two heroes only pid1,
                // blood1, pid2 and blood2 are sent.
                if (FightTypeTower.fightEndVo.mine.Count > 0)
                {
                    data["pid1"] = FightTypeTower.fightEndVo.mine[0].pid;
                    data["blood1"] = (double)FightTypeTower.fightEndVo.mine[0].hp;
                }
                if (FightTypeTower.fightEndVo.mine.Count > 1)
                {
                    data["pid2"] = FightTypeTower.fightEndVo.mine[1].pid;
                    data["blood2"] = (double)FightTypeTower.fightEndVo.mine[1].hp;
                }
                if (FightTypeTower.fightEndVo.mine.Count > 2)
                {
                    data["pid3"] = FightTypeTower.fightEndVo.mine[2].pid;
                    data["blood3"] = (double)FightTypeTower.fightEndVo.mine[2].hp;
                }
                if (FightTypeTower.fightEndVo.mine.Count > 3)
                {
                    data["pid4"] = FightTypeTower.fightEndVo.mine[3].pid;
                    data["blood4"] = (double)FightTypeTower.fightEndVo.mine[3].hp;
                }
                //坐骑技能
                if (FightTypeTower.fightEndVo.rideSkillState == 0 && GameInfo.rideUIId != 0)//坐骑有技能而没发动
                {
                    data["rideid"] = GameInfo.rideUIId;//坐骑技能升级时的坐骑id--不是技能编号
                }
                fightEndCom(data);
                SocketController.api("Tower.EndFight", data, (_data1) =>
                {
                    afterApi(_data1);
                }, true);
            }
            #endregion
            #region 军团BOSS GuildBoss
            else if (GameInfo.fightSType.isBossGuild)
            {
                JsonData data = new JsonData();
                data["num"] = FightTypeBoss.I.point;
                // Highest atkMax across GameInfo.listRole, each truncated to int. Stays 0 when the
                // list is empty.
                int atkMax = 0;
                foreach (var item in GameInfo.listRole)
                {
                    atkMax = Mathf.Max((int)item.atkMax, atkMax);
                }
                data["atkMax"] = atkMax;
                fightEndCom(data);
                SocketController.api("GuildBoss.fightEnd", data, (_data1) =>
                {
                    afterApi(_data1);
                }, true);
            }
            #endregion
            #region 世界BOSS WorldBoss
            else if (GameInfo.fightSType.isBossWorld || GameInfo.fightSType.isBossWorldHelp)
            {
                JsonData data = new JsonData();
                FightStartBossWorld vo;
                // A direct world-boss fight uses its own start data; the help variant uses
                // fightStartBossWorldHelp. Both send the boss point total as the hurt field.
                if (GameInfo.fightSType.isBossWorld)
                {
                    vo = GameInfo.fightSType.fightStartBossWorld;
                }
                else
                {
                    vo = GameInfo.fightSType.fightStartBossWorldHelp;
                }
                data["uid"] = vo.uid;
                data["fid"] = vo.fid;
                data["hurt"] = FightTypeBoss.I.point;
                fightEndCom(data);
                SocketController.api("WorldBoss.endfight", data, (_data1) =>
                {
                    afterApi(_data1);
                }, true);
            }
            #endregion
            #region 魔物袭击 MonsterCity
            else if (GameInfo.fightSType.isMonster)
            {
                FightStartMonster vo = GameInfo.fightSType.fightStartMonster;
                JsonData data = new JsonData();
                data["cid"] = vo.cid;
                data["result"] = win ? 1 : 0;
                fightEndCom(data);
                SocketController.api("Monster.endFight", data, (_data1) =>
                {
                    afterApi(_data1);
                }, true);
            }
            #endregion
            #region 军团交战 Guild
            else if (GameInfo.fightSType.isGuild)
            {
                FightStartGuild vo = GameInfo.fightSType.fightStartGuild;
                JsonData data = new JsonData();
                data["win"] = win ? 1 : 0;
                data["id"] = vo.id;
                data["enemyid"] = vo.enemyid;
                data["wft"] = 0;
                data["blood"] = FightTypeGuild.fightEndVo.teamHp;

                fightEndCom(data);
                SocketController.api("GuildFight.endFight", data, (_data1) =>
                {
                    afterApi(_data1);
                }, true);
            }
            #endregion
            #region 王座争夺--PVE KingBoss
            else if (GameInfo.fightSType.isKing)
            {
                FightStartKing vo = GameInfo.fightSType.fightStartKing;
                JsonData data = new JsonData();
                // Always sends win true, which matches FightEnd forcing a win for this mode.
                data["win"] = true;
                data["tid"] = vo.tid;
                data["hurt"] = vo.tothurt;
                SocketController.api("FightServers.FightEnd", data, (_data1) =>
                {
                    afterApi(_data1);
                }, true);
            }
            #endregion
            #region 王座争夺--PVP KingPvp
            else if (GameInfo.fightSType.isKingPvp)
            {
                FightStartKingPvP vo = GameInfo.fightSType.fightStartKingPvp;
                JsonData data = new JsonData();
                data["win"] = win ? 1 : 0;
                data["id"] = vo.zid;
                data["tidM"] = vo.tidM;
                data["tidE"] = vo.tidE;
                data["dieE"] = vo.dieE;
                // The player's dead count is taken from GameInfo.listRoleDie at send time; the
                // enemy's count comes from the start data.
                data["dieM"] = GameInfo.listRoleDie.Count;
                SocketController.api("FightServers.Fight16End", data, (_data1) =>
                {
                    afterApi(_data1);
                }, true);
            }
            #endregion
        }, true);

    }
    private void ViewResult()
    {
        // The pet's exp and the user's level are read before any server call, so the reply handler
        // can compare the old values with the new ones. The pet for roleId must exist.
        User_pet pet = DataPort.pet.GetUserPetPID(DataPort.user.data.roleId);
        int lastExp = pet.exp;
        int lv = DataPort.user.data.lv;
        fightUI.CleanUI();
        InGameManager.I.ViewUIPanel(true);

        //结算奖励获得了preExp后面再计算
        switch (GameInfo.fightSType.fightStartType.winResultVo)
        {
            case FightResultWinType.Common:
                FightEndCommonVo vo1 = new FightEndCommonVo();
                vo1.win = GameInfo.isWin;
                ViewResult(vo1, fightUI.transform, true);
                break;
            case FightResultWinType.Ladder:
                FightEndLadderVo vo2 = new FightEndLadderVo();
                vo2.win = GameInfo.isWin;
                ViewResult(vo2, fightUI.transform, true);
                break;
            case FightResultWinType.BossGuild:
                FightEndBossGuildVo vo3 = new FightEndBossGuildVo();
                vo3.win = GameInfo.isWin;
                ViewResult(vo3, fightUI.transform, true);
                break;
            case FightResultWinType.BossWorldHelp:
                FightEndBossWorldHelpVo vo4 = new FightEndBossWorldHelpVo();
                vo4.win = GameInfo.isWin;
                ViewResult(vo4, fightUI.transform, true);
                break;
            case FightResultWinType.Despair:
                FightEndCommonVo vo5 = new FightEndCommonVo();
                vo5.win = GameInfo.isWin;
                ViewResult(vo5, fightUI.transform, true);
                break;
            case FightResultWinType.King:
                FightEndCommonVo vo6 = new FightEndCommonVo();
                vo6.win = GameInfo.isWin;
                ViewResult(vo6, fightUI.transform, true);
                break;
            case FightResultWinType.KingPvp:
                FightEndCommonVo vo7 = new FightEndCommonVo();
                vo7.win = GameInfo.isWin;
                ViewResult(vo7, fightUI.transform, true);
                break;
        }

        // The reply builds a filled vo and calls ViewResult without isInit, which calls Reset on
        // the panel created above.
        FightEndApi(GameInfo.isWin, (data) =>
        {
            //战斗结束新手引导目标
            FightTeachManager.OnTarget(FightTeachType.End);

            if (M.BaseISingleton<BossInfo>.IsValid())
            {
                M.BaseISingleton<BossInfo>.I.SetView(false);
            }
            FightEndVo vo = new FightEndVo();
            switch (GameInfo.fightSType.fightStartType.winResultVo)
            {
                case FightResultWinType.Common:
                    FightEndCommonVo vo1 = new FightEndCommonVo();
                    if (GameInfo.isWin)
                    {
                        //tip组队升级
                        Tip_TeamLvUp.CheckOldLvUp(null);
                        if (GameInfo.fightSType.isCopy)
                        {
                            FightStartCommon _vo = GameInfo.fightSType.fightStartCommon;
                            // Sets tipSkillNum for a non-activity main-type copy whose previous
                            // pass left some mission unfinished, and whose star missions now
                            // contain no "0" after this win.
                            if (!_vo.isAct && _vo.lastPassMission.Contains(false))
                            {
                                User_copy copy = DataPort.copy.GetCopyBuyID(_vo.id);
                                if (copy != null && copy.baseData.type == Base_copy.TYPE_MAIN)
                                {
                                    if (!copy.starMissionStatus.Contains("0"))
                                    {
                                        vo1.tipSkillNum = true;
                                    }
                                }
                            }
                        }
                        string[] list = new string[] { };
                        // Copies send their rewards under addWards and Despair under addAwards.
                        // The string is split on commas.
                        if (data.Contains("addWards"))//副本
                        {
                            list = data["addWards"].ToString().ToArray(',', true);
                        }
                        else if (data.Contains("addAwards"))
                        {
                            //绝望试炼是addAwards字段
                            list = data["addAwards"].ToString().ToArray(',', true);
                        }
                        List<string> awards = new List<string>();
                        // Items containing "exp" are split on ':' and their number becomes expGet,
                        // with the last such item winning. Every other item is kept as an award.
                        // For example, "exp:120,a:3" gives expGet 120 and awards "a:3".
                        foreach (var item in list)
                        {
                            if(!item.Contains("exp"))
                            {
                                awards.Add(item);
                            }
                            else if (item.Contains("exp"))
                            {
                                string[] exp = item.ToArray(':',true);
                                vo1.expGet = int.Parse(exp[1]);
                            }
                        }
                        vo1.star = FightMission.GetResultNum();
                        vo1.awards = awards.ToArray().ToString(",");

                        //最后是查看角色升级用的2个整体经验值
                        Base_exp baseExp = BaseISingleton<DBManager>.I.DBH.SelectFirstDB<Base_exp>("base_exp", "lv=" + lv, string.Empty);
                        vo1.lastExpSum = lastExp + baseExp.exp2;

                        User_pet petTemp = DataPort.pet.GetUserPetPID(DataPort.user.data.roleId);
                        baseExp = BaseISingleton<DBManager>.I.DBH.SelectFirstDB<Base_exp>("base_exp", "lv=" + DataPort.user.data.lv, string.Empty);
                        vo1.curExpSum = petTemp.exp + baseExp.exp2;
                        vo = vo1;
                        // Role exp is added only on a Common win, after the vo is filled.
                        ExpShow();
                    }
                    break;
                case FightResultWinType.Ladder:
                    FightEndLadderVo vo2 = new FightEndLadderVo();

                    //处理梦境积分spar奖励
                    if (GameInfo.isWin && data.Contains("data"))
                    {
                        // The reply's "data" field is a comma list. curRank is at index 1, and
                        // bestRank is at index 5 if the string contains "spar" and at index 4 if
                        // it does not.
                        string dataStr = (string)data["data"];
                        string[] dataArr = dataStr.Split(',');
                        if (dataStr.IndexOf("spar") != -1)
                        {
                            vo2.bestRank = Convert.ToInt32(dataArr[5]);
                        }
                        else
                        {
                            vo2.bestRank = Convert.ToInt32(dataArr[4]);
                        }

                        vo2.curRank = Convert.ToInt32(dataArr[1]);

                        if (data.Contains("addWards"))
                        {
                            string addWards = (string)data["addWards"];
                            //获取胜利奖励
                            string[] aw = addWards.ToArray(',', true);
                            // Each reward is name:count. Counts for "spar" are added to spar, and
                            // counts matching the ladder badge prize string are added to honor.
                            // Other names are ignored.
                            foreach (string item in aw)
                            {
                                string[] wards = item.ToArray(':', true);
                                string key = wards[0];
                                int num = Convert.ToInt32(wards[1]);
                                if (key == "spar")
                                {
                                    vo2.spar += num;
                                }
                                else if (key == DataPort.ladder.GetBadgePrizeString())
                                {
                                    vo2.honor += num;
                                }
                            }
                        }

                        //最后是查看角色升级用的2个整体经验值
                        Base_exp baseExp = BaseISingleton<DBManager>.I.DBH.SelectFirstDB<Base_exp>("base_exp", "lv=" + lv, string.Empty);
                        vo2.lastExpSum = lastExp + baseExp.exp2;
                        // Unlike the Common case, the current total uses the user's exp rather
                        // than the pet's, together with the old level's base_exp row.
                        vo2.curExpSum = DataPort.user.data.exp + baseExp.exp2;
                        vo2.star = FightMission.GetResultNum();
                    }
                    vo = vo2;
                    break;
                case FightResultWinType.Despair:
                    FightEndCommonVo vo5 = new FightEndCommonVo();
                    vo5.IsDespair = true;
                    if (data.Contains("addWards"))
                    {
                        // The Despair reward string is passed through as received, without
                        // splitting.
                        vo5.awards = data["addWards"].ToString();//2个奖励
                    }
                    Base_exp baseExp2 = BaseISingleton<DBManager>.I.DBH.SelectFirstDB<Base_exp>("base_exp", "lv=" + lv, string.Empty);
                    vo5.lastExpSum = lastExp + baseExp2.exp2;
                    vo5.curExpSum = DataPort.user.data.exp + baseExp2.exp2;
                    vo = vo5;
                    break;
                case FightResultWinType.King://王座pve
                    FightEndCommonVo vo6 = new FightEndCommonVo();
                    if (data.Contains("addWards"))
                    {
                        vo6.awards = data["addWards"].ToString();
                    }
                    // The King and KingPvp totals are the raw before and after exp values, with no
                    // base_exp row added.
                    vo6.lastExpSum = lastExp;
                    vo6.curExpSum = DataPort.user.data.exp;
                    vo = vo6;
                    break;
                case FightResultWinType.KingPvp://王座pvp
                    FightEndCommonVo vo7 = new FightEndCommonVo();
                    if (data.Contains("addWards"))
                    {
                        vo7.awards = data["addWards"].ToString();
                    }
                    vo7.lastExpSum = lastExp;
                    vo7.curExpSum = DataPort.user.data.exp;
                    vo = vo7;
                    break;
                case FightResultWinType.BossGuild:
                    FightEndBossGuildVo vo3 = new FightEndBossGuildVo();
                    // The guild boss uses the rank from the server reply and the guild count. The
                    // world boss reads both values from local world boss data. Any other mode
                    // leaves both fields at their defaults.
                    if (GameInfo.fightSType.isBossGuild)
                    {
                        vo3.curPoint = DataPort.guild.userGuildBoss.count;
                        vo3.curRank = (int)data["rank"];
                    }
                    else if (GameInfo.fightSType.isBossWorld)
                    {
                        vo3.curPoint = DataPort.worldBoss.userWorldBossRank.total;
                        vo3.curRank = DataPort.worldBoss.userWorldBossRank.rankNum;
                    }

                    // The empty catch swallows any error from reading kickout, so vo3.kickout
                    // stays false when the field is missing or is not a bool.
                    try
                    {
                        //这个字段不一定存在
                        if (data.Contains("kickout") && (bool)data["kickout"])
                        {
                            vo3.kickout = true;
                        }
                    }
                    catch
                    {
                    }

                    vo = vo3;
                    break;
                case FightResultWinType.BossWorldHelp:
                    //此时胜利，所以用最后的hp
                    FightEndBossWorldHelpVo vo4 = new FightEndBossWorldHelpVo();
                    // Uses the boss point total kept locally by FightTypeBoss instead of a value
                    // from the reply.
                    vo4.curPoint = FightTypeBoss.I.point;
                    if (data.Contains("addWards"))//2个奖励
                    {
                        vo4.awards = data["addWards"].ToString();
                    }
                    vo = vo4;
                    break;
            }
            // Set after the switch, so every vo type carries GameInfo.isWin whichever case built
            // it.
            vo.win = GameInfo.isWin;
            ViewResult(vo, fightUI.transform);
        });
    }
    private void ViewResult(FightEndVo _vo,Transform parent, bool isInit = false)
    {
        if (isInit)
        {
            // The new object is stretched to fill its parent: anchors at 0 and 1 with zero
            // offsets.
            GameObject go = new GameObject("FightResult");
            go.transform.SetParent(parent, false);
            RectTransform rt = go.AddComponent<RectTransform>();
            rt.anchorMin = Vector2.zero;
            rt.anchorMax = Vector2.one;
            rt.offsetMax = Vector2.zero;
            rt.offsetMin = Vector2.zero;
            // Compares exact runtime types, so a subclass of these vo types falls through to the
            // error log. A Common vo in a tower fight gets the tower panel.
            if (_vo.GetType() == typeof(FightEndCommonVo))
            {
                if (GameInfo.fightSType.isTower)
                {
                    frBase = go.AddComponent<FightResultTower>();
                }
                else
                {
                    frBase = go.AddComponent<FightResultCommon>();
                }

            }
            else if (_vo.GetType() == typeof(FightEndLadderVo))
            {
                frBase = go.AddComponent<FightResultLadder>();
            }
            else if (_vo.GetType() == typeof(FightEndBossGuildVo))
            {
                frBase = go.AddComponent<FightResultBossGuild>();
            }
            else if (_vo.GetType() == typeof(FightEndBossWorldHelpVo))
            {
                frBase = go.AddComponent<FightResultBossWorldHelp>();
            }
            else
            {
                Debug.LogError("FightEndVo error");
            }
            // If no type matched, frBase keeps whatever value it already had.
            if (frBase != null)
            {
                frBase.Init(_vo);
            }
        }
        else 
        {
            // Reset only reaches a panel that an earlier isInit call created and stored in frBase.
            if (frBase != null)
            {
                frBase.Reset(_vo);
            }
        }
    }

    /// <summary>
    /// Set only by FightEndOut and cleared by InitData. It sets realLost to 0 for escapes.
    /// </summary>
    bool outOption = false;//手动点逃跑

    protected override void OnDestroy()
    {
        // Stops FightNext and RecoveryChangeRole so they do not run against a destroyed manager.
        StopAllCoroutines();
        base.OnDestroy();
    }

    /// <summary>
    /// Used both for fading the white background in (AppearWhiteBg) and out (AppearResult).
    /// </summary>
    const float TIME_WHITE_BG = 2;//双方死亡后白色背景出现时间
    const float TIME_SLOW_SCENE = 2; //死亡后一波子弹慢动作时间


    // 等待下一场战斗
    public bool waitToNextFight = false;
}
