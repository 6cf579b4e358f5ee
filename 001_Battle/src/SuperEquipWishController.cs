/*
 * Shows the wish panel for one artifact: the wish level and its progress toward the next upgrade,
 * one SuperEquipWishCell per wish entry, and a countdown for a running wish. SetData fills
 * everything in, and every server reply calls it again, so each request path ends with a full
 * refresh. Cells report clicks back through OnStartWish and OnClickGain, which send socket
 * requests throttled by a shared two-second server-time gap. A repeating one-second UpdateTimeGain
 * drives the countdown. SetWishingData starts it, and it stops on disable, on destroy, on expiry,
 * or when the wish belongs to another artifact.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using LitJson;
using System.Linq;
using System;
using TMPro;

public class SuperEquipWishController : SuperEquipWishBaseController
{
    // 领取时间收益
    [SerializeField] private GameObject obj_timeGain;
    [SerializeField] private Text txt_timeGain;
    [SerializeField] private UISliderController slider_timeGain;

    // 洗练数据
    [SerializeField] private Text txt_wishLv;
    [SerializeField] private TextMeshProUGUI txt_wishTimes;
    [SerializeField] private UISliderController slider_wish;
    [SerializeField] private Text txt_next;

    // cell列表
    [SerializeField] private Transform trans_container;
    [SerializeField] private GameObject fx_canGet;
    [SerializeField] private GameObject pref_Get;

    private List<SuperEquipWishCell> listCell;
    [SerializeField] private GameObject pref_cell;

    private User_artifact curArt;

    [SerializeField] private Button btn_get;

    private Base_artifact_wish_upgrade curUpgrade;
    private Base_artifact_wish_upgrade nextUpgrade;

    private User_artifact_wish_log wishing;
    private bool isToJava = false;

    [SerializeField] private GameObject[] fx_wish;

    /// <summary>
    /// Server time of the last accepted request, shared by all three request methods; the initial
    /// -1 lets the first click through.
    /// </summary>
    private int curTimec = -1;

    /// <summary>
    /// Re-enabling restarts the countdown timer that OnDisable cancelled.
    /// </summary>
    private void OnEnable()
    {
        SetWishingData();
    }

    private void OnDisable()
    {
        DisWishData();
    }

    public override void SetData(User_artifact ua, bool isShow = false)
    {
        // A null artifact, or isShow false, hides the panel and skips all refresh work.
        if (ua == null)
        {
            gameObject.SetActive(false);
            return;
        }

        // 显示
        gameObject.SetActive(isShow);
        if (!isShow) { return; }

        curArt = ua;
        UpdateCells();

        User_artifact_wish wishData = DataPort.artifact.userWish;

        if (wishData != null)
        {
            int curWishLv = wishData.lv;
            int curWishTime = wishData.time;

            txt_wishLv.text = Language.Get(10042, new string[] { curWishLv.ToString() });
            curUpgrade = DataPort.artifact.ListbaseArtifactWishUpgrade.Find(d => d.lv == curWishLv);
            nextUpgrade = DataPort.artifact.ListbaseArtifactWishUpgrade.Find(d => d.lv == curWishLv + 1);

            // Progress toward the next wish level, e.g. time 30 of a 120 requirement gives 0.25.
            // With no next level, the bar is full and the max-level text is shown.
            float num = 0f;

            txt_next.gameObject.SetActive(true);
            if (nextUpgrade == null)
            {
                // The up value is multiplied by 100 for display; a missing current level shows 0.
                txt_next.text = Language.Get(189, new string[] { ((curUpgrade != null ? curUpgrade.up * 100f : 0f)).ToString() });
                txt_wishTimes.text = Language.Get(304);
                num = 1f;
            }
            else
            {
                txt_next.text = Language.Get(188,
                    new string[] {((curUpgrade != null ? curUpgrade.up * 100f : 0f)).ToString(),
                ((nextUpgrade.up * 100f).ToString())});
                txt_wishTimes.text = Language.Get(10046,
                    new string[] {Func.Obj2StringNumber(curWishTime),
                Func.Obj2StringNumber(nextUpgrade.time)});
                num = 1f * curWishTime / nextUpgrade.time;
            }

            slider_wish.fillAmount = (num >= 1f ? 1f : num);
        }

        // wishing must be refreshed before UpdateTimeGain, which reads this field rather than
        // querying the log itself.
        wishing = DataPort.artifact.GetUserArtifactWishOnWishing();
        UpdateTimeGain();
        SetWishingData();
        UpdateRedMessage();
    }

    private void UpdateRedMessage()
    {
        SuperEquipController.instance.UpdateCurRedStatus();
        DataPort.redMessage.UpdateMessageByName("artifact/wish");
        DataPort.redMessage.UpdateMessageByName("artifact");
    }

    /// <summary>
    /// Cells are reused by index and only created when more are needed; surplus cells from an
    /// artifact with more entries are hidden.
    /// </summary>
    private void UpdateCells()
    {
        var dataList = DataPort.artifact.ListBaseArtifactWish.FindAll(d => d.aid == curArt.BaseArtifact.id);
        dataList.Sort((x, y) => x.sort.CompareTo(y.sort));

        if (listCell == null)
        {
            listCell = new List<SuperEquipWishCell>();
        }

        SuperEquipWishCell curCell;
        for (int i = 0; i < dataList.Count; i++)
        {
            if (i < listCell.Count)
            {
                curCell = listCell[i];
            }
            else
            {
                var go = Instantiate(pref_cell);
                curCell = go.GetComponent<SuperEquipWishCell>();
                // Callbacks are wired only when a cell is created; reused cells keep the ones they
                // already have.
                curCell.OnClickBtnAction = OnStartWish;
                curCell.OnClickGain = OnClickGain;
                listCell.Add(curCell);

                go.transform.SetParent(trans_container, false);
            }

            curCell.gameObject.SetActive(true);
            curCell.Data = dataList[i];
        }

        for (int i = dataList.Count; i < listCell.Count; i++)
        {
            listCell[i].gameObject.SetActive(false);
        }
    }

    // 更新时间进度条
    private void UpdateTimeSlider(float value) {
        // Clamps the value to the 0..1 range.
        slider_timeGain.fillAmount = value >= 1f ? 1f : value <= 0f ? 0f: value;
    }

    // 设置数据
    public void SetData(int aid, bool isShow)
    {
        // Looks up the artifact by aid in the unsorted queue; if nothing matches, the other
        // overload receives null and hides the panel.
        curArt = DataPort.artifact.queueNotSort.Find(d => d.aid == aid);
        SetData(curArt, isShow);
    }

    // 清理数据
    private void DisWishData() {
        CancelUpdateTimeGain();
    }

    // 使用数据
    private void SetWishingData()
    {
        if (curArt == null) { return; }

        wishing = DataPort.artifact.GetUserArtifactWishOnWishing();

        // The IsInvoking check stops OnEnable and SetData from starting a second repeating timer.
        // The first tick comes one second later, while SetData also ticks once right away.
        if (wishing != null && !IsInvoking("UpdateTimeGain"))
        {
            InvokeRepeating("UpdateTimeGain", 1f, 1);
        }
    }

    // 祈福
    private void OnStartWish(int aid)
    {
        int curTime = Singleton.Instance.curServerTime;

        // Throttle: a request is dropped unless at least 2 seconds of server time have passed. For
        // example, after a request at 100, a click at 101 is ignored and one at 102 goes through.
        if (curTime - curTimec < 2) { return; }

        curTimec = curTime;
        var jd = new JsonData();
        // The value sent as aid is whatever the cell passes, which is its wish entry id.
        jd["aid"] = aid;

        SocketController.api("Artifact.artifact_wish", jd, d =>
        {
            // On reply the panel reloads through the aid overload, passing the artifact's
            // BaseArtifact.id.
            SetData(curArt.BaseArtifact.id, true);
        }, true);
    }

    // 时间加成领取
    private void UpdateTimeGain() {
        if (wishing != null)
        {
            // The countdown and effects apply only when the running wish belongs to the artifact
            // on display.
            if (wishing.BaseData.aid == curArt.aid)
            {
                int dt = wishing.endTime - Singleton.Instance.curServerTime;

                if (dt > 0)
                {
                    obj_timeGain.SetActive(true);
                    txt_timeGain.text = Language.Get(10047, new string[] { Func.dateFormat("xx:xx:xx", dt) });

                    // 更新渐变条
                    int allTime = wishing.BaseData.time * 3600;
                    float num = 1f * (allTime - (wishing.endTime - Singleton.Instance.curServerTime)) / allTime;
                    UpdateTimeSlider(num);
                    SetFxWishPosition(curArt.aid - 1);
                    fx_canGet.gameObject.SetActive(false);
                }
                else
                {
                    // On expiry the cells are rebuilt so they re-read the wish logs, the timer
                    // stops, and the claim effect is shown.
                    UpdateCells();
                    CancelUpdateTimeGain();
                    obj_timeGain.SetActive(false);
                    SetFxWishPosition(curArt.aid - 1);
                    fx_canGet.gameObject.SetActive(true);
                }
            }
            else
            {
                CancelUpdateTimeGain();
                obj_timeGain.SetActive(false);

                SetFxWishPosition(-1);
                fx_canGet.gameObject.SetActive(false);
            }
        }
        else
        {
            obj_timeGain.SetActive(false);

            // 如果已经出于祈福已经结束则显示动画
            var logWished = DataPort.artifact.GetUserArtifactWishOnWished();
            if (logWished != null && logWished.BaseData.aid == curArt.aid)
            {
                SetFxWishPosition(curArt.aid - 1);
                fx_canGet.gameObject.SetActive(true);
            }
            else
            {
                SetFxWishPosition(-1);
                fx_canGet.gameObject.SetActive(false);
            }
        }
    }

    // 设置祈福底部图标渐变色
    public void SetFxWishPosition(int position = -1) {
        // Only fx_wish[position] is active, so -1 hides all of them; each object is toggled only
        // when its state differs.
        for (int i = 0; i < fx_wish.Length; i++) {
            if (position == i) {
                if (!fx_wish[i].activeSelf) {
                    fx_wish[i].SetActive(true);
                }
            } else if (fx_wish[i].activeSelf) {
                fx_wish[i].SetActive(false);
            }
        }
    }

    private void OnClickGain(Base_artifact_wish obj)
    {
        int curTime = Singleton.Instance.curServerTime;

        if (curTime - curTimec < 2) { return; }

        curTimec = curTime;

        var jd = new JsonData();
        // The clicked entry's id is sent under the key aid.
        jd["aid"] = obj.id;

        SocketController.api("Artifact.artifact_wish_award", jd, d =>
        {
            GainCallBack(d);
        }, true);
    }

    public void OnClickGetGain() {
        int curTime = Singleton.Instance.curServerTime;

        if (curTime - curTimec < 2) { return; }

        // The throttle time is recorded even when no finished wish exists and nothing is sent.
        curTimec = curTime;
        var logWished = DataPort.artifact.GetUserArtifactWishOnWished();

        if (logWished != null) {
            var jd = new JsonData();
            jd["aid"] = logWished.BaseData.id;

            SocketController.api("Artifact.artifact_wish_award", jd, d => {
                GainCallBack(d);
            }, true);
        }
    }

    private void GainCallBack(JsonData jd) {
        // The award popup opens only when the reply holds addWards; the button effect and the
        // refresh run either way.
        if (((IDictionary)jd).Contains("addWards")) {
            string addWards = (string)jd["addWards"];

            MainController.OpenUI("TipEggAwards", UIController.instance.canvasFront.gameObject, addWards, true, false, o =>
            {
                UIView uv = o.GetComponent<UIView>();
                uv.stateTransform[(int)ViewState.Hide].callBeforeEnterState.AddListener(() =>
                {
                });
            });
        }
        // Spawns the claim effect at the get button through the object pool.
        ObjectPoolManager.Spawn(pref_Get, btn_get.transform, 3f);
        SetData(curArt.BaseArtifact.id, true);
    }

    private void OnDestroy()
    {
        if (listCell != null)
        {
            // Destroys the cell objects and cancels the timer so no repeating call runs after the
            // panel is gone.
            listCell.ForEach(d => Destroy(d.gameObject));
            listCell.Clear();
        }

        CancelUpdateTimeGain();
    }

    // 取消invoke事件
    private void CancelUpdateTimeGain() {
        if (IsInvoking("UpdateTimeGain"))
        {
            CancelInvoke("UpdateTimeGain");
        }
    }

    // 查看说明
    public void OnClickOpenHelp() {
        MainController.OpenUI("TipExplain", UIController.instance.canvasFront.gameObject, 19);
    }
}
