/*
 * Drives the tower-climbing panel: on wake it asks the server for tower state, then fills the
 * layer range, friend markers, rank, raid button, reward preview and red dots from the locally
 * cached tower data. A per-second tick in Update counts down to the weekly award reset and the
 * five-minute rank refresh, and asks the server again when either runs out. Ranking data is cached
 * in rankVo, filled either by the periodic refresh or on demand when the ranking tip is opened.
 * Button handlers open tips or formation views, or send raid requests, and refresh the panel from
 * their callbacks.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using LitJson;
using DB;

public class TowerPanel : MonoBehaviour {

    [SerializeField] private TextMeshProUGUI txt_Layer = null;
    [SerializeField] private TextMeshProUGUI txt_LayerTip = null;
    [SerializeField] private TextMeshProUGUI txt_rank = null;
    [SerializeField] private Text txt_time = null;
    [SerializeField] private TextMeshProUGUI txt_unLock = null;
    [SerializeField] private Text txt_raidNum = null;
    [SerializeField] private Text txt_LayerBetween = null;
    [SerializeField] private CellItemList itemList = null;
    [SerializeField] private Transform unLockIcon = null;
    [SerializeField] private Transform tipCont = null;
    [SerializeField] private Button btnRaid = null;
    [SerializeField] private GameObject btnRaidDisable = null;
    [SerializeField] private TowerProgress towerProgress = null;
    [SerializeField] private Toggle toggle = null;
    [SerializeField] private TowerLayerView layerView = null;
    [SerializeField] private TextMeshProUGUI txt_layerDiff = null;
    private int layerBetween = 5;
    /// <summary>
    /// Current layer record from DataPort.tower; updataUI returns early when it is null.
    /// </summary>
    private User_copyActTower voMine = null;
    private User_tower voTower = null;
    /// <summary>
    /// Ride icon cell, created once under unLockIcon and reused on every later refresh.
    /// </summary>
    private CommonCell cellRide = null;
    /// <summary>
    /// Set in Start and cleared in OnDestroy.
    /// </summary>
    public static TowerPanel instance = null;
    /// <summary>
    /// Server time at which the weekly award countdown ends; set from "awardTime".
    /// </summary>
    private int endTime = 0;
    /// <summary>
    /// Server time of the next rank refresh; set from "refreshTime" and then advanced in
    /// five-minute steps.
    /// </summary>
    private int halfTime = 0;
    private TowerUI.TowerRankVO rankVo = null;
    /// <summary>
    /// Seconds since the last tick; Update runs its body once this passes 1.
    /// </summary>
    private float t = 1f;
    /// <summary>
    /// Server-time stamps of the last raid request, award reset and rank refresh, used to throttle
    /// repeat requests.
    /// </summary>
    private int currTimeSweep = 0;
    private int currTimeWeek = 0;
    private int currTimeMin = 0;
    [SerializeField] private GameObject obj_ride = null;
    [SerializeField] private GameObject obj_awards = null;
    [SerializeField] private CellItemList itemList_award = null;
    
    /// <summary>
    /// Friends' tower positions from the last "Tower.Open" reply; rebuilt on every reply.
    /// </summary>
    private List<TowerCellLayerVO> listFriendVo = new List<TowerCellLayerVO>();
    private void Awake() {
        Func.SetGrey(btnRaidDisable.gameObject, true, true, true);
        SocketController.api("Tower.Open", new JsonData(), openCB);
    }
    private void Start() {
        if (Copy.single) {
            Copy.single.setShow(false);
        }

        instance = this;
        // The toggle is set before the listener is attached, so loading the saved value does not
        // write it back.
        toggle.isOn = isNextAuto;
        toggle.onValueChanged.AddListener(onChangeToggle);
    }

    void onChangeToggle(bool arg0) {
        isNextAuto = arg0;
    }

    /// <summary>
    /// Stored per user under the uid followed by "isNextAuto"; the default of 1 makes it true for a
    /// user who never changed it.
    /// </summary>
    public static bool isNextAuto {
        get {
            return PlayerPrefs.GetInt(DataPort.user.data.uid + "isNextAuto", 1) == 1;
        }
        set {
            PlayerPrefs.SetInt(DataPort.user.data.uid + "isNextAuto", value ? 1 : 0);
        }
    }

    private void openCB(JsonData obj) {
        // Both times are read only when "awardTime" is present. Resetting t to 1 and calling
        // Update at once makes the countdown text appear now instead of after the next second.
        if (((IDictionary)obj).Contains("awardTime")) {
            this.halfTime = (int)obj["refreshTime"];
            this.endTime = (int)obj["awardTime"];
            t = 1f;
            Update();
        }

        listFriendVo.Clear();
        if (((IDictionary)obj).Contains("friendlist") && obj["friendlist"].Count > 0) {
            for (int i = 0; i < obj["friendlist"].Count; i++) {
                listFriendVo.Add(new TowerCellLayerVO(obj["friendlist"][i]));
            }
        }

        updataUI();
    }

    /// <summary>
    /// Builds one row per layer from start to end inclusive, adding one entry for each friend on
    /// that layer, or a single empty entry if none. Example: start 6, end 10, two friends on 7
    /// gives six rows: 6, 7, 7, 8, 9, 10.
    /// </summary>
    void updataFriendLayer(int start, int end) {
        List<TowerCellLayerVO> list = new List<TowerCellLayerVO>();
        int indexFriendLayer = start;
        bool isFind = false;
        for (int i = start; i <= end; i++) {
            isFind = false;
            for (int j = 0; j < listFriendVo.Count; j++) {
                if (listFriendVo[j].layerFriend == i) {
                    list.Add(new TowerCellLayerVO(listFriendVo[j], i));
                    isFind = true;
                }
            }
            if (!isFind) {
                list.Add(new TowerCellLayerVO(null, i));
            }
        }

        layerView.setData(list);
    }

    /// <summary>
    /// Once a second, updates the award countdown and handles expiry. On expiry it moves endTime
    /// one week ahead (86400 × 7 = 604800 s) and requests a reset. The early returns, within 60 s
    /// of the last request, also skip the rank check and the ranking tip update for that tick.
    /// </summary>
    void Update() {
        t += Time.deltaTime;
        if (t > 1) {
            t = 0f;
            int time1 = endTime - Singleton.Instance.curServerTime;
            if (time1 >= 0) {
                txt_time.text = Language.Get(27015) + Func.dateFormat("d/h/m/s", time1);
            }
            if (time1 <= 0) {
                if (Singleton.Instance.curServerTime - currTimeWeek < 60) {
                    return;
                }
                currTimeWeek = Singleton.Instance.curServerTime;
                // Provisional value so the countdown does not stay at zero; ResetAwardCB
                // overwrites it with the server's time.
                endTime = Singleton.Instance.curServerTime + 86400 * 7;
                SocketController.api("Tower.ResetAward", new JsonData(), ResetAwardCB);
            }

            int time2 = halfTime - Singleton.Instance.curServerTime;
            if (time2 <= 0) {
                if (Singleton.Instance.curServerTime - currTimeMin < 60) {
                    return;
                }
                currTimeMin = Singleton.Instance.curServerTime;
                // Same pattern for ranks: the next refresh is set 300 s ahead and RefreshRankCB
                // updates the cached rankVo.
                halfTime = Singleton.Instance.curServerTime + 300;
                SocketController.api("Tower.RefreshRank", new JsonData(), RefreshRankCB);
            }
            if (TowerUI.TipTowerRanking.instance) {
                TowerUI.TipTowerRanking.instance.updataTime(time1);
            }
        }
    }

    private void ResetAwardCB(JsonData obj) {
        if (((IDictionary)obj).Contains("awardTime")) {
            endTime = (int)obj["awardTime"];
        }
    }

    /// <summary>
    /// Rebuilds the panel from DataPort.tower; nothing happens until the current layer is known.
    /// </summary>
    private void updataUI() {
        voMine = DataPort.tower.getCurrLayer();//获取当前层数
        voTower = DataPort.tower.GetMainTower();
        if (voMine == null) {
            return;
        }

        // Looks up the row for the current layer, then all rows of its part sorted by layer. The
        // first and last of these give the range shown and the range of friend rows. This expects
        // a row for the current layer to exist.
        Base_copyActivityTower basedataTow = M.BaseISingleton<DBManager>.I.DBH.SelectFirstDB<Base_copyActivityTower>("base_copyActivity_tower", "layer=" + voMine.layer, string.Empty);
        List<Base_copyActivityTower> baseda1 = M.BaseISingleton<DBManager>.I.DBH.SelectDB<Base_copyActivityTower>("base_copyActivity_tower", "part=" + basedataTow.part + " ORDER BY layer", string.Empty);
        txt_LayerBetween.text = Language.Get(27016, new string[] { baseda1[0].layer.ToString(), baseda1[baseda1.Count - 1].layer.ToString(), voMine.layer.ToString() });

        updataFriendLayer(baseda1[0].layer, baseda1[baseda1.Count - 1].layer);

        txt_Layer.text = Language.Get(27017, new string[] { voMine.layer.ToString() });
        txt_LayerTip.text = Language.Get(27018);
        UpdateDiffUI();
        // A rank of 0 is shown with text 43 instead of a number.
        txt_rank.text = Language.Get(45) + (voTower.rank == 0 ? Language.Get(43) : voTower.rank.ToString());

        // Rounds the tower layer down to a multiple of 5, with 5 as the floor. Example: layer 23
        // gives 20; layer 3 gives 0, so layerBetween becomes 5.
        int r = voTower.layer / 5;
        int rlayer = r * 5;

        itemList.setData(voMine.baseData.awardShow, ',', false, true, true);

        layerBetween = rlayer < 5 ? 5 : rlayer;
        // Raiding is never offered at layer 5 or below. Above that, the button needs both a raid
        // count and a previous part.
        if (voMine.layer <= 5) {
            btnRaid.gameObject.SetActive(false);
            btnRaidDisable.gameObject.SetActive(true);
            txt_raidNum.text = Language.Get(27020);
        }
        else {
            if (voTower.num == 0 || voTower.oldpart == 0) {
                btnRaid.gameObject.SetActive(false);
                btnRaidDisable.gameObject.SetActive(true);
            }
            else {
                btnRaid.gameObject.SetActive(true);
                btnRaidDisable.gameObject.SetActive(false);
            }

            // The upper bound is part × 5, or 5 when part is 0 or less. Example: part 3 gives "1"
            // and "15", followed by the raid count and "/1".
            txt_raidNum.text = Language.Get(27021, new string[] { "1", (voTower.part <= 0 ? 5 : voTower.part * 5).ToString() }) + voTower.num + "/1";
        }

        // After a pass, shows the interval award and ride unlock of the layer at layerBetween, if
        // it has either. TipToJavaCB, which sends "Tower.ShowPass", is passed as the tip's
        // callback.
        if (voTower.isPass) {
            Base_copyActivityTower tipVo = M.BaseISingleton<DBManager>.I.DBH.SelectFirstDB<Base_copyActivityTower>("base_copyActivity_tower", "layer=" + layerBetween, string.Empty);
            if (tipVo != null) {
                if (tipVo.intervalAward != null || tipVo.openRide != null) {
                    TipInBag.Show(new TipInBagVO(tipVo.intervalAward, tipVo.openRide, Language.Get(27022, new string[] { layerBetween.ToString() })), TipToJavaCB);
                }
            }
        }

        UpdateAwards();

        UpdateRedMessage();
    }

    /// <summary>
    /// 更新奖励
    /// </summary>
    void UpdateAwards() {
        // The version setting picks the preview. Type0 shows the next ride unlock; Type1 shows the
        // interval award of the current part.
        VersionEnum.TowerType towerType = VersionInit.Instance.versionVo.towerType;
        switch (towerType) {
            case VersionEnum.TowerType.Type0:
                // Loads every row, drops those without a ride unlock, and sorts the rest by
                // ascending layer.
                List<Base_copyActivityTower> listTower = M.BaseISingleton<DBManager>.I.DBH.SelectDB<Base_copyActivityTower>("base_copyActivity_tower", "1", string.Empty);
                if (listTower != null) {
                    for (int i = 0; i < listTower.Count; i++) {
                        if (listTower[i].openRide == null || listTower[i].openRide.Equals(string.Empty)) {
                            listTower.RemoveAt(i);
                            i--;
                        }
                    }
                    listTower.Sort((Base_copyActivityTower a, Base_copyActivityTower b) => {
                        if (a.layer > b.layer) {
                            return 1;
                        }
                        if (a.layer < b.layer) {
                            return -1;
                        }
                        return 0;
                    });
                    // Keeps a copy of all ride rows before dropping those below the current layer.
                    // If none are left, it falls back to the highest ride layer. Example: ride
                    // rows at 10, 30 and 50: layer 23 previews 30, and layer 60 previews 50.
                    List<Base_copyActivityTower> list = new List<Base_copyActivityTower>();
                    list.AddRange(listTower);
                    for (int i = 0; i < listTower.Count; i++) {
                        if (listTower[i].layer < voMine.layer) {
                            listTower.RemoveAt(i);
                            i--;
                        }
                    }
                    if (listTower.Count == 0 && list.Count > 0) {
                        listTower.Add(list[list.Count - 1]);
                    }
                    if (listTower.Count > 0) {
                        int id = 0;
                        txt_unLock.text = Language.Get(27023, new string[] { listTower[id].layer.ToString() });
                        if (cellRide == null) {
                            cellRide = CommonCell.Create(unLockIcon);
                        }
                        CommonCellData cellData = new CommonCellData(listTower[id].openRide, 0);
                        cellData.num = 0;
                        cellRide.Data = cellData;
                    }
                }
                break;
            case VersionEnum.TowerType.Type1:
                obj_ride.SetActive(false);
                obj_awards.SetActive(true);
                // Layer 0 is treated as layer 1. The award shown is that of the first row in the
                // same part that has an interval award, taken from the list that OnDestroy clears.
                int curlayer = voMine.layer > 0 ? voMine.layer : 1;
                Base_copyActivityTower tips = DataPort.tower.ListBaseCopyActivityTower.Find(d => d.layer == curlayer);
                if (tips != null) {
                    Base_copyActivityTower awardTower = DataPort.tower.ListBaseCopyActivityTower.Find(d => d.part == tips.part && !string.IsNullOrEmpty(d.intervalAward));
                    if (awardTower != null) {
                        itemList_award.setData(awardTower.intervalAward, ',', true, true, true);
                        txt_unLock.text = Language.Get(27023, new string[] { awardTower.layer.ToString() });
                    }
                }
                break;
        }
    }

    private void UpdateDiffUI() {
        VersionEnum.TowerType towerType = VersionInit.Instance.versionVo.towerType;
        switch (towerType) {
            case VersionEnum.TowerType.Type0:
                break;
            case VersionEnum.TowerType.Type1:
                // Only Type1 shows the monster level; Type0 leaves the text as it is.
                txt_layerDiff.text = Language.Get(265, new string[] { DataPort.tower.GetMonsterLv().ToString() });
                break;
        }
    }

    private void UpdateRedMessage() {
        //爬塔周奖励红点
        DataPort.redMessage.UpdateMessageByName("copyAct/tower/getWeek/awards");
        //每周第一次进爬塔红点
        DataPort.redMessage.UpdateMessageByName("copyAct/tower/getWeek");
        //爬塔扫荡红点
        DataPort.redMessage.UpdateMessageByName("copyAct/tower/sweep");
        // Refreshes the parent tower red dot after its three children.
        DataPort.redMessage.UpdateMessageByName("copyAct/tower");
    }

    public void OnClickRide() {
        UIViewSwitcher.LoadToState(tipCont.transform, "TipTowerUnLock", ViewState.Show, null, true, false, false,
                                   (GameObject o) => {
                                       UIView view = o.GetComponent<UIView>();
                                       view.stateTransform[(int)ViewState.Hide].callAfterEnterState.AddListener(OnTowerProgress);
                                   },
                                   false);
    }

    public void OnClickRanking() {
        // With no cached ranking, the tip is opened from RankingCB once the server replies.
        // Otherwise the cached data is shown without a request.
        if (rankVo == null) {
            SocketController.api("Tower.RefreshRank", new JsonData(), RankingCB);
        } else {
            UIViewSwitcher.LoadToState(tipCont.transform, "TipTowerRanking", ViewState.Show, rankVo, true, false, false,
                                   (GameObject o) => {
                                       UIView view = o.GetComponent<UIView>();
                                       view.stateTransform[(int)ViewState.Hide].callAfterEnterState.AddListener(OnTowerProgress);
                                   },
                                   false);
        }
    }




    /// <summary>
    /// Empty handler attached to each tip's hide state.
    /// </summary>
    void OnTowerProgress() {
    }




    /// <summary>
    /// 爬塔扫荡按钮点击事件
    /// </summary>
    public void OnClickSaoDang() {
        // Checks the raid count, then the previous part, then a two-second gap since the last
        // request. Only after all three pass is "Tower.Raids" sent.
        if (voTower.num <= 0) {
            DataPort.tip.ViewSys(Language.Get(27024), false);
            return;
        }
        if (voTower.oldpart <= 0) {
            DataPort.tip.ViewSys(Language.Get(27025), false);
            return;
        }
        if (Singleton.Instance.curServerTime - currTimeSweep < 2) {
            return;
        }
        currTimeSweep = Singleton.Instance.curServerTime;
        SocketController.api("Tower.Raids", new JsonData(), SaoDangCB);
    }

    public void OnClickFight() {
        UIViewSwitcher.LoadToState(transform.parent, "TowerFormation", ViewState.Show, voMine, true, false, false, null, false);
    }


    public void onClickRule() {
        DataPort.tip.ViewExplain(4);
    }

    /// <summary>
    /// 关闭爬塔窗口
    /// </summary>
    public void OnClickClose() {
        if (Copy.single) {
            Copy.single.setShowActiv(true);
        }
        MainController.CloseUI("TowerPanel");
    }

    /// <summary>
    /// Replies without "boxaward" are ignored. Otherwise the box tip opens and the panel is
    /// rebuilt.
    /// </summary>
    private void SaoDangCB(JsonData obj) {
        if (((IDictionary)obj).Contains("boxaward")) {
            UIViewSwitcher.LoadToState(transform.parent, "TipTowerOpenBox", ViewState.Show, obj["boxaward"].ToString(), true, false, false,
                                   (GameObject o) => {
                                       UIView view = o.GetComponent<UIView>();
                                       view.stateTransform[(int)ViewState.Hide].callAfterEnterState.AddListener(OnTowerProgress);
                                   },
                                   false);
            updataUI();
        }
    }

    /// <summary>
    /// Periodic refresh: creates rankVo on first use, replaces its list, and pushes it to the
    /// ranking tip if one is open.
    /// </summary>
    private void RefreshRankCB(JsonData obj) {
        if (((IDictionary)obj).Contains("towerlist")) {
            if (rankVo == null) {
                rankVo = new TowerUI.TowerRankVO();
            }
            rankVo.setData(obj["towerlist"]);
            if (((IDictionary)obj).Contains("refreshTime")) {
                rankVo.timeReresh = (int)obj["refreshTime"];
            }
            if (TowerUI.TipTowerRanking.instance) {
                TowerUI.TipTowerRanking.instance.setData(rankVo);
            }
        }
    }

    /// <summary>
    /// Same update as RefreshRankCB, but it then opens the ranking tip with the result.
    /// </summary>
    private void RankingCB(JsonData obj) {
        if (((IDictionary)obj).Contains("towerlist")) {
            if (rankVo == null) {
                rankVo = new TowerUI.TowerRankVO();
            }
            rankVo.setData(obj["towerlist"]);
            if (((IDictionary)obj).Contains("refreshTime")) {
                rankVo.timeReresh = (int)obj["refreshTime"];
            }

            UIViewSwitcher.LoadToState(tipCont.transform, "TipTowerRanking", ViewState.Show, rankVo, true, false, false,
                                   (GameObject o) => {
                                       UIView view = o.GetComponent<UIView>();
                                       view.stateTransform[(int)ViewState.Hide].callAfterEnterState.AddListener(OnTowerProgress);
                                   },
                                   false);
        }
    }

    void TipToJavaCB() {
        SocketController.api("Tower.ShowPass", new JsonData(), p => { return; });
    }

    void OnDestroy() {
        toggle.onValueChanged.RemoveAllListeners();
        MainBarShowHide.SetStatus("TowerPanel", false);
        MainBarShowHide.SetStatusScene("TowerPanel", false);
        // Clears the shared tower row list that UpdateAwards reads for Type1.
        DataPort.tower.ListBaseCopyActivityTower = null;
        instance = null;
    }
}
