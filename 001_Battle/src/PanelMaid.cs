/*
 * Runs a maid detail panel that shows the selected User_maid's name, level, experience bar, train
 * or unlock buttons and a spawned maid prefab, and turns head touches into a love bar that asks
 * for an affection gain. Start subscribes to maid selection and data-change events; every incoming
 * maid passes through setData, which reloads the prefab only when the maid id changes, tracks
 * level per mid to spot level-ups, then refreshes the widgets through updataUI. Touch callbacks
 * fill loveNum; at full, TouchToJava sends the request, and its callback cb spawns floating gain
 * texts through showExpEff. compAll counts those texts down and plays the heart effects once all
 * have finished. Every data refresh is skipped while a fight is loading and not yet ended.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Maid;
using TMPro;

public class PanelMaid : MonoBehaviour
{
    [SerializeField]
    Image lockIco;
    [SerializeField]
    Image heartIco;
    [SerializeField]
    Text txt_name;
    [SerializeField]
    TextMeshProUGUI txt_lv;
    [SerializeField]
    Text txt_slide;
    [SerializeField]
    private UISliderController slide;
    [SerializeField]
    RectTransform Btnlist;
    [SerializeField]
    CellHeadList ViweList;
    [SerializeField]
    Transform live2dCont;
    [SerializeField]
    MaidTrainBtns btnTrains;
    [SerializeField]
    MaidUnLockBtns btnUnLocks;
    [SerializeField]
    CellTalk talkCell;
    [SerializeField]
    GameObject loveSlideUI;
    [SerializeField]
    UISliderController loveSlide;
    [SerializeField]
    CellMaidProperty property;
    [SerializeField]
    TextMeshProUGUI tweenTxtRes;
    [SerializeField]
    GameObject tweenCritRes;
    [SerializeField]
    GameObject tipTop;
    [SerializeField]
    Text txt_tipTop;
    [SerializeField]
    GameObject fxHeartLvUp;
    [SerializeField]
    GameObject fxHeart;

    /// <summary>
    /// Goes false once the love bar fills, so further moves add nothing until touchEndCB resets it.
    /// </summary>
    private bool candShowLove = true;
    /// <summary>
    /// Love bar fill from 0 to 1; each head move adds loveCoe, so with 0.03 it takes about 34 moves
    /// to fill.
    /// </summary>
    private float loveNum = 0;
    /// <summary>
    /// Set in Start and cleared in OnDestroy.
    /// </summary>
    public static PanelMaid instance;

    User_maid vo;
    Base_maidExp expVo;
    GameObject maidPrefab;
    /// <summary>
    /// Bumped on each prefab load; a load callback whose captured number no longer matches is
    /// dropped, so only the newest request instantiates.
    /// </summary>
    int loadSeq = 0;
    /// <summary>
    /// Maps a maid mid to the last level seen, used by setData to detect a level-up.
    /// </summary>
    Dictionary<int, int> dict = new Dictionary<int, int>();
    Base_vip vipBase;

    [SerializeField]
    GameObject[] obj_haveNon;
    [SerializeField]
    TextMeshProUGUI txt_open;
    [SerializeField]
    TextMeshProUGUI txt_tip;

    int oldExp;
    public float loveCoe = 0.03f;

    /// <summary>
    /// Counts of floating texts and crit tweens still running; compAll decrements them and fires
    /// effects when both reach zero.
    /// </summary>
    int addNum = 0;
    int addCrit = 0;

    bool isPlayLove = false;
    bool isPlayLvUp = false;
    /// <summary>
    /// Hides the transient widgets so they appear only when triggered later.
    /// </summary>
    private void Awake()
    {
        tipTop.gameObject.SetActive(false);
        tweenTxtRes.gameObject.SetActive(false);
        tweenCritRes.gameObject.SetActive(false);
        loveSlideUI.gameObject.SetActive(false);
        talkCell.gameObject.SetActive(false);
        ViweList.gameObject.SetActive(false);
        fxHeartLvUp.gameObject.SetActive(false);
        if(txt_tip != null)
        {
            txt_tip.text = Language.Get(369);
        }
    }

    void Start()
    {
        MaidMain.instance.EventSelectMaidUI += new Action<User_maid>(setData);
        DataPort.maid.onValueChanged += new Action<User_maid>(changeData);
        DataPort.user.onValueChanged += new Action<User>(changeUser);

        // Assigned after the subscriptions but before the first setData.
        instance = this;
        ViweList.gameObject.SetActive(false);
        setData(DataPort.maid.GetBestNew());
        LAppModel.touchMoveEventCB += touchMoveCB;
        LAppModel.touchEndEventCB += touchEndCB;
    }

    /// <summary>
    /// Setting the counters to -1 makes compAll from tweens still running do nothing, because
    /// neither counter is above 0 or equal to 0; showExpEff puts them back to 0.
    /// </summary>
    void OnDisable()
    {
        addNum = -1;
        addCrit = -1;
        isPlayLove = false;
        isPlayLvUp = false;
        fxHeartLvUp.gameObject.SetActive(false);
        fxHeart.gameObject.SetActive(false);
        tipTop.gameObject.SetActive(false);
    }

    public void playLove()
    {
        isPlayLove = true;
    }

    public User_maid currVo { get { return vo; } }

    /// <summary>
    /// Re-reads the current maid by base id so the panel shows fresh data; if the lookup returns
    /// null, vo is left null and later refreshes from these handlers stop until setData gets a
    /// maid.
    /// </summary>
    void changeUser(User _vo)
    {
        if(GameInfo.isLoadFight && GameInfo.isFightEnd == false)
        {
            return;
        }
        if (vo != null)
        {
            vo = DataPort.maid.GetDataBuyBaseID(vo.baseData.id);
            if(vo == null)
            {
                return;
            }
            setData(vo);
        }
    }

    /// <summary>
    /// Same refresh as changeUser, triggered by maid data changes; the passed maid is ignored in
    /// favour of the lookup.
    /// </summary>
    void changeData(User_maid _vo)
    {
        if (GameInfo.isLoadFight && GameInfo.isFightEnd == false)
        {
            return;
        }
        if (vo != null)
        {
            vo = DataPort.maid.GetDataBuyBaseID(vo.baseData.id);
            if (vo == null)
            {
                return;
            }
            setData(vo);
        }
    }

    void setData(User_maid _vo)
    {
        if (GameInfo.isLoadFight && GameInfo.isFightEnd == false)
        {
            return;
        }
        // A different maid id needs a full prefab reload; the same id only pushes the new data
        // into the existing prefab.
        if (vo == null || (vo != null && vo.id != _vo.id))
        {
            loadMaid(_vo);
        }
        else if (vo != null && maidPrefab != null)
        {
            maidPrefab.GetComponent<MaidPrefabScript>().setData(_vo);
        }

        vo = _vo;

        if (vo == null)
            return;

        // Example: the first time mid 5 is seen at lv 3 it is recorded; a later lv 4 updates the
        // entry and, if the panel is visible, flags isPlayLvUp for compAll to play fxHeartLvUp.
        if (dict.ContainsKey(vo.mid))
        {
            if (dict[vo.mid] != vo.lv)
            {
                dict[vo.mid] = vo.lv;
                if (gameObject.activeInHierarchy)
                {
                    isPlayLvUp = true;
                }
            }
        }
        else
        {
            dict.Add(vo.mid, vo.lv);
        }
        // The VIP row for the user's VIP level supplies the touch limit checked by the touch
        // handlers and shown in cb.
        vipBase = DataPort.vip.SelectFirstBase(DataPort.user.data.vip);
        property.setData(vo);
        updataUI();
    }

    /// <summary>
    /// Destroys the old prefab, then loads the shared "town/personmaid" bundle plus the maid's
    /// lowercased sound bundle and instantiates the asset named resName from the first bundle.
    /// </summary>
    void loadMaid(User_maid _vo)
    {
        if (_vo == null)
            return;
        if (maidPrefab != null)
        {
            Destroy(maidPrefab.gameObject);
            maidPrefab = null;
        }

        List<string> abStrList = new List<string>();
        abStrList.Add("town/personmaid");
        string soundPath = "maid/"
                             + _vo.baseData.resName
                             + "_sounds";
        abStrList.Add(soundPath.ToLower());
        string[] abStr = abStrList.ToArray();
        int seq = ++loadSeq;
        AppLoad.LoadAsset(abStr, _vo.baseData.resName, () =>
        {
            if (seq != loadSeq)
                return;
            print(_vo.baseData.resName);
            GameObject res = LoadManager.GetBundleAsset<GameObject>(abStr[0], _vo.baseData.resName);
            maidPrefab = Instantiate(res);
            maidPrefab.GetComponent<MaidPrefabScript>().setData(_vo);
            // Passing false keeps the prefab's local position, rotation and scale under
            // live2dCont.
            maidPrefab.transform.SetParent(live2dCont, false);
        });

    }

    /// <summary>
    /// Reads the exp row for the maid's level and mid (its exp is the amount needed for the next
    /// level), then picks the cost UI according to the version's maid open type.
    /// </summary>
    void updataUI()
    {
        expVo = DB.DBManager.I.DBH.SelectFirstDB<Base_maidExp>("base_maid_exp", "lv=" + vo.lv + " and mid=" + vo.mid, string.Empty);
        switch (VersionInit.Instance.versionVo.maidOpenType)
        {
            case VersionEnum.MaidOpenType.Normal:
                SetCostUI(true);
                SetUICostData();
                break;
            case VersionEnum.MaidOpenType.Copy:
                // In Copy mode, a locked maid linked to a copy (cid not 0) can only be unlocked
                // after that copy is passed with at least 3 stars; otherwise txt_open names the
                // copy. If the copy row is missing, neither branch changes the cost UI.
                if (vo.lv < 1)
                {
                    bool isOpenCopy = false;
                    if (vo.baseData.cid != 0)
                    {
                        Base_copy baseCpoy = DB.DBManager.I.DBH.SelectFirstDB<Base_copy>("base_copy", "id=" + vo.baseData.cid, string.Empty);
                        if (baseCpoy != null)
                        {
                            User_copy userCpoy = DataPort.copy.GetCopyAll().Find(delegate (User_copy data) {
                                return data.baseData.id == baseCpoy.id;
                            });
                            if (userCpoy != null)
                            {
                                if (userCpoy.isPass == 1 && userCpoy.starNum >= 3)
                                {
                                    isOpenCopy = true;
                                }
                            }
                            if (isOpenCopy)
                            {
                                SetCostUI(true);
                                SetUICostData();
                            }
                            else
                            {
                                SetCostUI(false);
                                txt_open.text = Language.Get(254, new string[] { baseCpoy.name });
                            }
                        }

                    }
                    else
                    {
                        SetCostUI(true);
                        SetUICostData();
                    }
                }
                else
                {
                    SetCostUI(true);
                    SetUICostData();
                }
                break;
        }
        oldExp = vo.exp;
        // Shows the level as "lv/max" after the text Language.Get(47).
        txt_lv.text = Language.Get(47) + vo.lv + "/" + vo.baseData.max;
        txt_name.text = vo.baseData.name;
        UpdateTip();
    }

    void UpdateTip()
    {
        if (txt_tip != null)
        {
            // The tip shows only when the maid is at or above max level.
            txt_tip.gameObject.SetActive(vo.lv >= vo.baseData.max);
        }
    }

    /// <summary>
    /// Element 0 is shown when the cost UI is visible and element 1 otherwise; with fewer than two
    /// entries nothing changes.
    /// </summary>
    void SetCostUI(bool visible)
    {
        if (obj_haveNon != null && obj_haveNon.Length > 1)
        {
            if (obj_haveNon[0] != null)
            {
                obj_haveNon[0].SetActive(visible);
            }
            if (obj_haveNon[1] != null)
            {
                obj_haveNon[1].SetActive(!visible);
            }
        }
    }

    void SetUICostData()
    {
        // Level below 1 means locked, so the unlock buttons and lock icon replace the train
        // buttons and heart icon.
        if (vo.lv < 1)
        {
            btnTrains.gameObject.SetActive(false);
            btnUnLocks.gameObject.SetActive(true);
            btnUnLocks.setData(vo);
            heartIco.gameObject.SetActive(false);
            lockIco.gameObject.SetActive(true);
        }
        else
        {
            btnTrains.gameObject.SetActive(true);
            btnUnLocks.gameObject.SetActive(false);
            btnTrains.setData(vo);
            heartIco.gameObject.SetActive(true);
            lockIco.gameObject.SetActive(false);
        }
        // At max level the bar tweens to full; otherwise the fill is exp over needed exp, e.g. 30
        // / 120 = 0.25.
        if (vo.lv >= vo.baseData.max)
        {
            txt_slide.text = Language.Get(31013);
            Func.TweenValueTo(this.gameObject, slide.fillAmount, 1, 0.4f, 0f, "updataTween", "TweenEnd");
        }
        else
        {
            txt_slide.text = (Func.Obj2StringNumber(vo.exp) + "/" + Func.Obj2StringNumber(expVo.exp));
            float fillTo = (float)vo.exp / (float)expVo.exp;
            // If the bar is already past the target, as after a level-up resets exp, it jumps to 0
            // so the tween runs upward.
            if (slide.fillAmount > fillTo)
            {
                slide.fillAmount = 0;
            }
            Func.TweenValueTo(this.gameObject, slide.fillAmount, fillTo, 0.4f, 0f, "updataTween", "TweenEnd");
        }
    }

    /// <summary>
    /// Tween callback; clamps the value so the bar never overfills.
    /// </summary>
    void updataTween(float value)
    {
        if (value > 1)
        {
            value = 1;
        }

        slide.fillAmount = value;
    }

    void TweenEnd()
    {

    }

    //前往副本按钮
    public void OnClickGoTo()
    {
        switch (VersionInit.Instance.versionVo.maidOpenType)
        {
            case VersionEnum.MaidOpenType.Normal:
                break;
            case VersionEnum.MaidOpenType.Copy:

                Base_copy baseCpoy = DB.DBManager.I.DBH.SelectFirstDB<Base_copy>("base_copy", "id=" + vo.baseData.cid, string.Empty);
                User_copy userCpoy = DataPort.copy.GetCopyAll().Find(delegate (User_copy data) {
                    return data.baseData.id == baseCpoy.id;
                });
                if (userCpoy != null)
                {
                    OrderCopyVo cpoyVo = new OrderCopyVo();
                    cpoyVo.cid = baseCpoy.id;
                    cpoyVo.partType = Base_copy.TYPE_ELITE;
                    MainController.OpenUI("CopySelect", null, new Vo_CopySelect(cpoyVo));
                }
                else
                {
                    MainController.OpenUI("CopySelect",null, MissionListController.getCopyLastVO("CopyElite", false));
                }
                break;
        }

    }

    //打开和关闭详细列表
    public void onClickListBtn()
    {
        // The list button's arrow is turned to 90 when the list opens and -90 when it closes.
        Vector3 vec = Btnlist.eulerAngles;
        if (ViweList.gameObject.activeSelf)
        {
            vec.z = -90;

            ViweList.gameObject.SetActive(false);
        }
        else
        {
            vec.z = 90;

            ViweList.gameObject.SetActive(true);
        }
        Btnlist.eulerAngles = vec;
    }

    /// <summary>
    /// 加成说明ui
    /// </summary>
    public void onClickRule()
    {
        DataPort.tip.ViewExplain(2);
    }

    #region 触摸接口

    /// <summary>
    /// 触摸
    /// </summary>
    void touchMoveCB(string HIT)
    {
        if (!HIT.Equals("head"))
            return;
        if (vo.lv < 1)
            return;
        if (!candShowLove || loveNum >= 1)
            return;
        if (DataPort.user.data.touchNum >= vipBase.touch)
        {
            return;
        }
        if (!loveSlideUI.activeSelf)
            loveSlideUI.SetActive(true);
        loveNum += loveCoe;

        // Full bar clamps to 1 and sends the request once; candShowLove blocks repeats until the
        // touch ends.
        if (loveNum >= 1)
        {
            loveNum = 1;
            candShowLove = false;
            TouchToJava();
        }
        print("loveNum " + loveNum);
        loveSlide.fillAmount = loveNum;
    }

    /// <summary>
    /// 触摸结束回调
    /// </summary>
    void touchEndCB()
    {
        loveSlideUI.SetActive(false);
        candShowLove = true;
        loveNum = 0;
    }

    /// <summary>
    /// 爱心进度条满后请求增加爱慕度
    /// </summary>
    void TouchToJava()
    {
        if (DataPort.user.data.touchNum >= vipBase.touch)
        {
            return;
        }
        MaidMain.instance.onClickUnLockTrain(vo.baseData.id, 0, cb);
    }

    /// <summary>
    /// Shows the remaining touches as limit minus touchNum over limit, e.g. limit 10 and touchNum 4
    /// gives "6/10", sliding the tip from y 433 to 504 over 1.5 seconds before tipTweenEnd hides
    /// it.
    /// </summary>
    void cb(LitJson.JsonData obj)
    {
        tipTop.gameObject.SetActive(true);
        tipTop.transform.localPosition = new Vector3(0, 433, 0);
        txt_tipTop.text = Language.Get(31014) + (vipBase.touch - DataPort.user.data.touchNum) + "/" + vipBase.touch;
        Func.TweenTo(tipTop, 0f, 1.5f, new Vector2(0, 504), "tipTweenEnd", this.gameObject);
        showExpEff(obj);
        loveSlideUI.SetActive(false);
    }

    void tipTweenEnd()
    {
        tipTop.gameObject.SetActive(false);
    }

    /// <summary>
    /// 显示爱慕度增加效果
    /// </summary>
    public void showExpEff(LitJson.JsonData obj)
    {
        // Nothing is spawned while the panel is inactive, so no completions arrive and pending
        // effect flags stay set.
        if (!this.gameObject.activeSelf || !gameObject.activeInHierarchy)
            return;

        DarkTonic.MasterAudio.MasterAudio.PlaySound("MaidLoveUp");

        string[] ary = null;
        if (((System.Collections.IDictionary)obj).Contains("cirt"))
        {
            string critStr = (string)obj["cirt"];
            if (!critStr.Equals(string.Empty))
            {
                ary = critStr.ToArray(',', true, true);
            }
        }

        if (((System.Collections.IDictionary)obj).Contains("addExp"))
        {
            int num = (int)obj["addExp"];
            // A zero or negative gain, or a missing "cirt" list, spawns nothing.
            if (num <= 0)
                return;

            const float time = 0.1f;
            int sum = 0;
            addNum = 0;
            addCrit = 0;

            if (ary != null)
            {
                for (int i = 0; i < ary.Length; i++)
                {
                    int n = int.Parse(ary[i]);
                    sum += n;
                }

                for (int i = 0; i < ary.Length; i++)
                {
                    int n = int.Parse(ary[i]);
                    if (n > 1)
                    {
                        var cirt = GameObject.Instantiate(tweenCritRes).GetComponent<MaidTweenCrit>();

                        if (cirt != null)
                        {
                            addCrit++;
                            cirt.gameObject.SetActive(true);
                            cirt.transform.SetParent(tweenCritRes.transform.parent, false);
                            cirt.TweenTo(int.Parse(ary[i]), i * time, 0.3f, compAll);
                        }
                    }

                    var tx = GameObject.Instantiate(tweenTxtRes).GetComponent<MaidTweenTxt>();
                    if (tx != null)
                    {
                        addNum++;
                        tx.gameObject.SetActive(true);
                        tx.transform.SetParent(tweenTxtRes.transform.parent, false);
                        int share = int.Parse(ary[i]);
                        float f = (float)share / (float)sum;
                        float monuy = f * num;
                        int monuyRound = (int)Math.Round(monuy);
                        tx.text = "+" + Func.Obj2StringNumber(monuyRound, 0);
                        tx.TweenTo(i * time, 0.3f, 35f, compAll);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Called once per finished text or crit tween; toggling an effect off then on restarts it.
    /// </summary>
    public void compAll()
    {
        if (addCrit > 0)
            addCrit--;
        if (addNum > 0)
            addNum--;

        if (addCrit == 0 && addNum == 0)
        {
            addCrit = addNum = 0;
            if (isPlayLove)
            {
                fxHeart.gameObject.SetActive(false);
                fxHeart.gameObject.SetActive(true);
                isPlayLove = false;
            }

            if (isPlayLvUp) {
                fxHeartLvUp.gameObject.SetActive(false);
                fxHeartLvUp.gameObject.SetActive(true);
                isPlayLvUp = false;
            }
        }
    }

    public void ShowTalkInfo(int touchType)
    {
        System.Random r = new System.Random();
        // Next(1, 100) returns 1 to 99, so values 1 to 29 give a 29 in 99 chance; touchType 0
        // picks talk1, any other value talk2.
        if (r.Next(1, 100) < 30)
        {
            talkCell.setData(vo.baseData, touchType == 0 ? vo.baseData.talk1 : vo.baseData.talk2, touchType);
        }
    }
    #endregion

    /// <summary>
    /// Removes the data and touch handlers added in Start and clears the static instance.
    /// </summary>
    void OnDestroy()
    {
        dict.Clear();
        dict = null;
        DataPort.maid.onValueChanged -= new Action<User_maid>(changeData);
        DataPort.user.onValueChanged -= new Action<User>(changeUser);
        
        LAppModel.touchMoveEventCB -= touchMoveCB;
        LAppModel.touchEndEventCB -= touchEndCB;
        expVo = null;
        instance = null;
    }
}
