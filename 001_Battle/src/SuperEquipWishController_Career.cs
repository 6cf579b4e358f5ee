/*
 * Shows the wish panel for one artifact: its wish rows, the user's wish level with experience
 * toward the next level, and a countdown for an active wish. The countdown ticks once a second
 * through InvokeRepeating. SetData stores the artifact and calls UpdateAll, which rebinds the
 * rows, refreshes the level bar and timer, then updates red dots. Rows call back into OnStartWish
 * and OnClickGain, which send socket requests whose replies reload the panel through SetData.
 * OnEnable and OnDisable pair the VIP-level subscription and the timer so that neither stays
 * active while the panel is disabled.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

using LitJson;

using TMPro;

public class SuperEquipWishController_Career : SuperEquipWishBaseController
{
    [SerializeField] private GameObject obj_timeGain;
    [SerializeField] private Text txt_timeGain;
    [SerializeField] private UISliderController slider_timeGain;

    [SerializeField] private Text txt_wishLv;

    [SerializeField] private TextMeshProUGUI txt_wishTimes;
    [SerializeField] private UISliderController slider_wish;
    [SerializeField] private TextMeshProUGUI txt_next;
    [SerializeField] private Transform trans_container;
    
    [SerializeField]  private GameObject fx_canGet;

    [SerializeField]  private GameObject pref_Get;
    [SerializeField]  private GameObject pref_cell;

    /// <summary>
    /// Artifact currently shown; it is null until SetData receives one, and UpdateAll and
    /// SetWishingData do nothing while it is null.
    /// </summary>
    private User_artifact curArt;

    [SerializeField] private Button btn_get;


    /// <summary>
    /// Row pool reused across refreshes; surplus rows are hidden, not destroyed.
    /// </summary>
    private List<SuperEquipWishCell_Career> listCell;
    /// <summary>
    /// Upgrade rows for the current wish level and the level above; nextUpgrade is null at the top
    /// level.
    /// </summary>
    private Base_artifact_wish_upgrade curUpgrade;
    private Base_artifact_wish_upgrade nextUpgrade;
    /// <summary>
    /// Active wish log read by the timer ticks; it is re-read on each refresh.
    /// </summary>
    private User_artifact_wish_log wishing;
    private bool isToJava = false;

    /// <summary>
    /// Seconds per hour, used to turn a row's time in hours into seconds.
    /// </summary>
    private int HOUR_TIME = 60 * 60;
    /// <summary>
    /// Server time of the last start or claim request, with -1 letting the first one through. Start
    /// and claim share it, so any request blocks the others for two seconds.
    /// </summary>
    private int curTimec = -1;

    /// <summary>
    /// One effect per artifact slot; index aid − 1 marks the artifact whose wish is running or
    /// ready.
    /// </summary>
    [SerializeField] private GameObject[] fx_wish;

    #region MBMethod

    private void OnEnable()
    {
        // Restarts the countdown after re-enabling if a wish is still running; it does nothing
        // before the first SetData.
        SetWishingData();
        DataPort.user.GetUser().OnVipLvNew += UpdateCurUI;
    }

    private void OnDisable()
    {
        // Stops the timer and unsubscribes, matching OnEnable so that re-enabling does not add a
        // second handler.
        DisWishData();

        DataPort.user.GetUser().OnVipLvNew -= UpdateCurUI;
    }

    #endregion

    public override void SetData(User_artifact ua, bool isShow = false)
    {
        // A null artifact hides the panel; isShow false hides it without replacing the stored
        // artifact.
        if (ua == null)
        {
            gameObject.SetActive(false);
            return;
        }

        gameObject.SetActive(isShow);

        if (!isShow)
        {
            return;
        }

        curArt = ua;

        UpdateAll();
    }

    private void UpdateAll()
    {
        if (curArt == null)
        {
            return;
        }

        UpdateCells();

        User_artifact_wish uaw = DataPort.artifact.userWish;
        if (uaw != null)
        {
            int wishLv = uaw.lv;
            int wishExp = uaw.exp;

            txt_wishLv.text = Language.Get(10042, new string[] { wishLv.ToString() });

            curUpgrade = DataPort.artifact.ListbaseArtifactWishUpgrade.Find(d => d.lv == wishLv);
            nextUpgrade = DataPort.artifact.ListbaseArtifactWishUpgrade.Find(d => d.lv == wishLv + 1);

            float tmpValue = 0;

            txt_next.gameObject.SetActive(true);
            // At the top level the bar is full, and the counter shows a fixed letter picked by the
            // version's number format instead of exp/next.
            if (nextUpgrade == null)
            {
                txt_next.text = Language.Get(189, new string[] { curUpgrade != null ? (curUpgrade.up * 100).ToString() : "0" });
                txt_wishTimes.text = VersionInit.Instance.versionVo.numType == VersionEnum.NumberFormat.Wan ? "M" : "m";
                tmpValue = 1f;
            }
            else
            {
                txt_next.text = Language.Get(10069, new string[] { nextUpgrade.lv.ToString(), (nextUpgrade.up * 100).ToString() });
                txt_wishTimes.text = Func.Obj2StringNumber(wishExp) + "/" + Func.Obj2StringNumber(nextUpgrade.exp);

                // Progress is exp over the next level's requirement; for example, 150 of 300 fills
                // half, and larger values are capped at 1 below.
                tmpValue = 1f * wishExp / nextUpgrade.exp;
            }

            slider_wish.fillAmount = tmpValue >= 1f ? 1f : tmpValue;
        }

        // The timer is drawn once now, then SetWishingData starts the one-second repeat if a wish
        // is running, so the first display does not wait a tick.
        wishing = DataPort.artifact.GetUserArtifactWishOnWishing();
        UpdateTimeGain();
        SetWishingData();

        UpdateRedMessage();
    }

    /// <summary>
    /// 处理红点
    /// </summary>
    private void UpdateRedMessage()
    {
        SuperEquipController.instance.UpdateCurRedStatus();
        DataPort.redMessage.UpdateMessageByName("artifact/wish");
        DataPort.redMessage.UpdateMessageByName("artifact");
    }

    /// <summary>
    /// 更新祝福选择界面
    /// </summary>
    private void UpdateCells()
    {
        // Only wish rows belonging to this artifact's base id are listed.
        List<Base_artifact_wish> listData = DataPort.artifact.ListBaseArtifactWish.FindAll(d => d.aid == curArt.BaseArtifact.id);
        // Rows appear in ascending sort order; reused cells are rebound by index, and extra cells
        // beyond a shorter list are hidden.
        listData.Sort((x, y) => x.sort.CompareTo(y.sort));

        if (listCell == null)
        {
            listCell = new List<SuperEquipWishCell_Career>();
        }

        SuperEquipWishCell_Career tmpUwc = null;
        for (int i = 0; i < listData.Count; i++)
        {
            if (i < listCell.Count)
            {
                tmpUwc = listCell[i];
            }
            else
            {
                GameObject cellObj = UnityEngine.Object.Instantiate(pref_cell);
                tmpUwc = cellObj.GetComponent<SuperEquipWishCell_Career>();
                // Callbacks are wired only when a cell is created, because pooled cells keep them.
                tmpUwc.OnClickBtnAction = OnStartWish;
                tmpUwc.OnClickGain = OnClickGain;
                listCell.Add(tmpUwc);
                tmpUwc.transform.SetParent(trans_container, false);
            }
            tmpUwc.gameObject.SetActive(true);
            tmpUwc.Data = listData[i];
        }
        for (int i = listData.Count; i < listCell.Count; i++)
        {
            listCell[i].gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// 更新祝福进度
    /// </summary>
    /// <param name="value"></param>
    private void UpdateTimeSlider(float value)
    {
        // Clamped to the 0 to 1 range.
        slider_timeGain.fillAmount = value >= 1f ? 1f : (value <= 0f ? 0f : value);
    }

    public void SetData(int aid, bool isShow)
    {
        // Looks up the user's artifact by aid and reuses the other overload; a failed lookup
        // passes null, which hides the panel.
        curArt = DataPort.artifact.queueNotSort.Find(d => d.aid == aid);
        SetData(curArt, isShow);
    }

    private void DisWishData()
    {
        CancelUpdateTimeGain();
    }

    private void SetWishingData()
    {
        if (curArt == null)
        {
            return;
        }


        wishing = DataPort.artifact.GetUserArtifactWishOnWishing();
        // The IsInvoking guard keeps repeated refreshes from stacking a second repeat.
        if (wishing != null && !IsInvoking("UpdateTimeGain"))
        {
            InvokeRepeating("UpdateTimeGain", 1f, 1f);
        }

    }

    /// <summary>
    /// 点击开始祝福
    /// </summary>
    /// <param name="aid"></param>
    private void OnStartWish(int aid)
    {
        int curTemp = Singleton.Instance.curServerTime;
        // Ignores requests less than two seconds after the last one; for example, a last request
        // at 100 blocks 101 and allows 102.
        if (curTemp - curTimec < 2)
        {
            return;
        }
        curTimec = curTemp;

        JsonData jd = new JsonData();
        // The value sent under "aid" is what the cell passed, which is the wish row's id.
        jd["aid"] = aid;
        SocketController.api("Artifact.artifact_wish", jd, (d) =>
        {
            // The reply reloads the whole panel so that rows and timer see the new wish log.
            SetData(curArt.BaseArtifact.id, true);
        });
    }

    /// <summary>
    /// 设置祝福进度
    /// </summary>
    private void UpdateTimeGain()
    {
        if (wishing != null)
        {
            // A wish on another artifact stops this panel's timer and clears the effects.
            if (wishing.BaseData.aid == curArt.aid)
            {
                // The first tick at or past the end (0 or below, as a tick can skip a second) ends
                // the countdown here.
                int time = wishing.endTime - Singleton.Instance.curServerTime;
                if (time > 0)
                {
                    obj_timeGain.SetActive(true);

                    // Uses the VIP level stored on the log, so the total matches the duration the
                    // wish started with, not the user's current level.
                    Base_vip bv = DataPort.vip.ListBase.Find(d => d.lv == wishing.vip);
                    float tmpPlus = bv.wishtime;
                    txt_timeGain.text = Language.Get(10047, new string[] { Func.dateFormat("xx:xx:xx", time) });

                    // Total duration in seconds; the elapsed share is (total − remaining) / total.
                    // For example, 2 hours at 0.1 gives 6480, and 1620 remaining gives 0.75.
                    int maxTime = (int)(1f * wishing.BaseData.time * HOUR_TIME * (1 - tmpPlus));
                    float value = (1f * (maxTime - (wishing.endTime - Singleton.Instance.curServerTime))) / maxTime;
                    UpdateTimeSlider(value);

                    SetFxWishPosition(curArt.aid - 1);
                    fx_canGet.SetActive(false);
                }
                else
                {
                    // Rebinding the rows lets them pick up the finished state, and the claim
                    // effect is shown.
                    UpdateCells();
                    CancelUpdateTimeGain();

                    obj_timeGain.SetActive(false);
                    SetFxWishPosition(curArt.aid - 1);
                    fx_canGet.SetActive(true);
                }
            }
            else
            {
                //暂停祝福
                CancelUpdateTimeGain();

                obj_timeGain.SetActive(false);

                SetFxWishPosition();
                fx_canGet.SetActive(false);
            }
        }
        else
        {
            obj_timeGain.SetActive(false);

            // With no active wish, the effect marks this artifact only if its finished wish is
            // waiting to be claimed.
            User_artifact_wish_log wishLog = DataPort.artifact.GetUserArtifactWishOnWished();
            if (wishLog != null && wishLog.BaseData.aid == curArt.aid)
            {
                SetFxWishPosition(curArt.aid - 1);
                fx_canGet.SetActive(true);
            }
            else
            {
                SetFxWishPosition();
                fx_canGet.SetActive(false);
            }
        }
    }

    public void SetFxWishPosition(int position = -1)
    {
        // Activates only the entry at position and deactivates the rest, so the default -1 or any
        // out-of-range value turns all of them off.
        for (int i = 0; i < fx_wish.Length; i++)
        {
            if (position == i)
            {
                if (!fx_wish[i].activeSelf)
                {
                    fx_wish[i].SetActive(true);
                }
                continue;
            }

            if (fx_wish[i].activeSelf)
            {
                fx_wish[i].SetActive(false);
            }
        }
    }

    /// <summary>
    /// 点击领取
    /// </summary>
    /// <param name="obj"></param>
    private void OnClickGain(Base_artifact_wish obj)
    {
        int curTemp = Singleton.Instance.curServerTime;
        if (curTemp - curTimec < 2)
        {
            return;
        }
        curTimec = curTemp;

        JsonData jd = new JsonData();
        // A claim sends the row's id under "aid".
        jd["aid"] = obj.id;
        SocketController.api("Artifact.artifact_wish_award", jd, (d) =>
        {
            GainCallBack(d);
        });
    }

    /// <summary>
    /// 点击领取
    /// </summary>
    public void OnClickGetGain()
    {
        int curTemp = Singleton.Instance.curServerTime;
        if (curTemp - curTimec < 2)
        {
            return;
        }
        curTimec = curTemp;

        // Claims the user's finished wish, which need not belong to the shown artifact; with none,
        // the click only updates the throttle time.
        User_artifact_wish_log wishLog = DataPort.artifact.GetUserArtifactWishOnWished();
        if (wishLog != null)
        {
            JsonData jd = new JsonData();
            jd["aid"] = wishLog.BaseData.id;
            SocketController.api("Artifact.artifact_wish_award", jd, (d) =>
            {
                GainCallBack(d);
            });
        }
    }

    /// <summary>
    /// 领取奖励的回调
    /// </summary>
    /// <param name="jd"></param>
    private void GainCallBack(JsonData jd)
    {
        // The awards popup opens only when the reply holds an addWards string; the effect and
        // reload always follow.
        if (((IDictionary)jd).Contains("addWards"))
        {
            string tmpAwards = (string)jd["addWards"];
            MainController.OpenUI("TipEggAwards", UIController.instance.canvasFront.gameObject, tmpAwards, true, false, (go2) =>
            {
                UIView uiView = go2.GetComponent<UIView>();
                uiView.stateTransform[(int)ViewState.Hide].callBeforeEnterState.AddListener(() =>
                {
                });
            });
        }

        ObjectPoolManager.Spawn(pref_Get, btn_get.transform, 3f);

        SetData(curArt.BaseArtifact.id, true);
    }

    /// <summary>
    /// 卸载MonoBehaviour
    /// </summary>
    private void OnDestroy()
    {
        if (listCell != null)
        {
            // Destroys the row objects this panel created, then stops the timer.
            listCell.ForEach((d) =>
            {
                Destroy(d.gameObject);
            });

            listCell.Clear();
        }

        CancelUpdateTimeGain();
    }

    /// <summary>
    /// 更新VIP成长加成
    /// </summary>
    /// <param name="vip"></param>
    private void UpdateCurUI(int vip)
    {
        // VIP changes alter row durations and gates, so every row is rebound.
        UpdateCells();
    }

    /// <summary>
    /// 停止循环刷新祝福时间
    /// </summary>
    private void CancelUpdateTimeGain()
    {
        if (IsInvoking("UpdateTimeGain"))
        {
            CancelInvoke("UpdateTimeGain");
        }
    }

    public void OnClickOpenHelp()
    {
        MainController.OpenUI("TipExplain", UIController.instance.canvasFront.gameObject, 19);
    }
}
