/*
 * Drives the chapter-selection map for one copy type (main, elite or hard). It fills chapter
 * titles and lock icons from the base_copy table and the player's copy records, updates each star
 * box, and toggles three groups of backlight and character-light effects. setData picks the copy
 * type and calls updataUI, which also places a shared marker under the last open chapter and asks
 * a MapDragAb on the same object to move the camera there. setEliteEff switches the effect groups:
 * instantly for its first two calls, and after that through a half-second coroutine that blocks
 * view input and runs an optional callback. The static single field exposes the live instance
 * until it is destroyed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DB;
using UnityEngine;
using UnityEngine.UI;

public class CopySelectMap : MonoBehaviour {
    #region UI属性
    //移动中心点
    [SerializeField]
    GameObject activObj;
    [SerializeField]
    GameObject easyTouch;
    //标题UI
    [SerializeField]
    private GameObject[] titleObjs;
    [SerializeField]
    private TMPro.TextMeshProUGUI[] titles;
    //关卡星盒
    [SerializeField]
    Cell_CopyBoxTip[] starboxs;
    #endregion

    #region 数据属性
    //关卡数据
    private Vo_CopySelect vo;
    //以开启的Copy
    private List<User_copy> listUserOpen;
    #endregion

    /// <summary>
    /// Set in Awake and cleared in OnDestroy; when two instances exist, the last one to wake holds
    /// it.
    /// </summary>
    public static CopySelectMap single;

    #region 引导的提示属性

    [SerializeField]
    private GameObject tipRes;
    [SerializeField]
    private Sprite[] tipImgs;

    #endregion

    // 特效相关逻辑
    // 特效包括 背光(底光) 角色光(主画面) 云(材质替换)
    // 普通、精英、困难 三组背光
    // 背光分为按顺序从前、后开启的，和同时开启的(以 Base 区分)
    #region 特效对象

    [SerializeField]
    GameObject[] effBaseAll;
    [SerializeField]
    GameObject[] effBaseMain;
    [SerializeField]
    GameObject[] effBaseElite;
    [SerializeField]
    GameObject[] effBaseHard;

    [SerializeField]
    GameObject[] effMain;
    [SerializeField]
    GameObject[] effElite;
    [SerializeField]
    GameObject[] effHard;

    [SerializeField]
    GameObject changeEff;

    #endregion


    //引导提示管理对象
    GameObject tipImgUP;
    //播放特效的回调函数
    Action CB;
    private int copyType = Base_copy.TYPE_MAIN;   //当前状态
    /// <summary>
    /// Counts down instant effect switches: Awake and Start each call setEliteEff once, taking it
    /// from 2 to 0, so later calls go through the delayed path.
    /// </summary>
    private int isFrist = 2;   //是否第一次进入(0表示第一次进入，1表示附设Copy标签打开界面，2是第一次打开)
    private bool isMain = true;
    //初始化位置
    #region 函数逻辑
    void Awake() {
        single = this;
        setEliteEff(Base_copy.TYPE_MAIN);
    }
    //--------播放特效------------
    private void Start() {
        setEliteEff(copyType);
    }
    /// <summary>
    /// A null vo falls back to the main copy type; otherwise its typePass decides which chapters,
    /// star boxes and titles are shown.
    /// </summary>
    public void setData(Vo_CopySelect _vo = null) {
        vo = _vo;
        if (vo != null) {
            copyType = vo.typePass;
        } else {
            copyType = Base_copy.TYPE_MAIN;
        } 

        updataUI();
    }
    public void setData(int _copyType) {
        copyType = _copyType;
        updataUI();
    }

    //播放特效
    public void setEliteEff(int _type, Action _CB = null) {
        // Stored before either branch. A second call within the half-second delay replaces it, so
        // the first coroutine to finish runs the latest callback and clears it.
        CB = _CB;
        if (isFrist > 0) {   //第一次进窗口不播没有顺序的背光
            setEffShow(_type);
            isFrist--;
            changeEff.gameObject.SetActive(false);
        } else {
            // StartCoroutine only runs on an object active in the hierarchy, so the input block
            // and the delay are taken only then; otherwise the method returns with the cloud
            // effect hidden.
            if (gameObject && gameObject.activeSelf && gameObject.activeInHierarchy) {
                DataPort.tip.ViewBlock();
                //播放背光指示特效
                StartCoroutine(delayShowEff(_type));
            } else {
                delayShowEff(_type);
                changeEff.gameObject.SetActive(false);
                return;
            }

            //播放云消失动画
            changeEff.gameObject.SetActive(false);
            // Turning the cloud effect off and then on makes it enabled anew on every call, even
            // when it was already active.
            changeEff.gameObject.SetActive(true);
        }
    }
    //是否播放特效
    IEnumerator delayShowEff(int _type) {
        //特效播放时间
        yield return new WaitForSeconds(0.5f);
        // Runs after the 0.5 second wait; the callback fires only after the effects are switched,
        // and ViewUnblock pairs with the ViewBlock taken in setEliteEff.
        setEffShow(_type);


        if (CB != null) {
            CB();
            CB = null;
        }

        DataPort.tip.ViewUnblock();
    }
    //消失动画状态
    public void setYunEffVisable(bool isShow) {
        changeEff.gameObject.SetActive(isShow);
    }

    /// <summary>
    /// Base lights in effBaseAll are on, except the first one when the version's map activity type
    /// is cest. Each per-type group is on only for its own type, so TYPE_ELITE shows effBaseElite
    /// and effElite and hides the main and hard groups.
    /// </summary>
    private void setEffShow(int _type) {
        // 背光
        for (int i = 0; i < effBaseAll.Length; i++) {
            bool isVisible = true;
            #region 隐藏第一个主线的特效
            if (i == 0) {
                if (VersionInit.Instance.versionVo.mapActivityOpenType == VersionEnum.MapActivityOpenType.cest) {
                    isVisible = false;
                }
            }
            #endregion

            effBaseAll[i].gameObject.SetActive(isVisible);
        }

        for (int i = 0; i < effBaseMain.Length; i++) {
            effBaseMain[i].gameObject.SetActive((_type == Base_copy.TYPE_MAIN));
        }

        for (int i = 0; i < effMain.Length; i++) {
            effMain[i].gameObject.SetActive((_type == Base_copy.TYPE_MAIN));
        }

        for (int i = 0; i < effBaseElite.Length; i++) {
            effBaseElite[i].gameObject.SetActive((_type == Base_copy.TYPE_ELITE));
        }

        for (int i = 0; i < effElite.Length; i++) {
            effElite[i].gameObject.SetActive((_type == Base_copy.TYPE_ELITE));
        }

        for (int i = 0; i < effBaseHard.Length; i++) {
            effBaseHard[i].gameObject.SetActive((_type == Base_copy.TYPE_HARD));
        }

        for (int i = 0; i < effHard.Length; i++) {
            effHard[i].gameObject.SetActive((_type == Base_copy.TYPE_HARD));
        }
    }

    //-------是否播放特效-------
    public void onUISetEffShow(bool _isShow) {
        // True rebuilds the full state for the current copyType; false hides the shared base
        // lights and the three character-light groups.
        if (_isShow) {
            setEffShow(copyType);
        } else {
            for (int i = 0; i < effBaseAll.Length; i++) {
                effBaseAll[i].gameObject.SetActive(false);
            }

            for (int i = 0; i < effMain.Length; i++) {
                effMain[i].gameObject.SetActive(false);
            }

            for (int i = 0; i < effElite.Length; i++) {
                effElite[i].gameObject.SetActive(false);
            }

            for (int i = 0; i < effHard.Length; i++) {
                effHard[i].gameObject.SetActive(false);
            }
        }
    }

    //更新标题-转向指示也会调用此函数，拖拽滑动
    private void updataUI() {
        // Every title is locked and hidden first, so only chapters found open below end up
        // unlocked and shown.
        resetBtn();
        setActivity();
        //拿到激活、通过的Copy
        List<User_copy> list = DataPort.copy.GetCopyAll();
        if (listUserOpen == null)
            listUserOpen = new List<User_copy>();
        listUserOpen.Clear();
        // Keeps records whose chapter equals the next expected number, in list order: chapters
        // 1,1,2,4,3 add the first 1, then 2, skip 4 and add 3.
        int index = 1;
        for (int i = 0; i < list.Count; i++) {
            if (list[i].chapter == index) {
                index++;
                listUserOpen.Add(list[i]);
            }
        }

        //开启星盒
        for (int i = 0; i < starboxs.Length; i++) {
            // The second argument counts from 1, so starboxs[0] receives 1.
            starboxs[i].updataUI(copyType, i + 1);
        }

        // Rows of base_copy for this type with pass=1; row i fills titles[i], and rows beyond the
        // titles array are ignored.
        List<Base_copy> lstBaseCopy = DBManager.I.DBH.SelectDB<Base_copy>("base_copy", "type=" + copyType + " and pass=1", string.Empty);
        var copyAlls = DataPort.copy.GetCopyAll();

        int lstBaseCount = lstBaseCopy.Count;
        int copyAllsCount = copyAlls.Count;

        int curTipIndex = -1;

        for (int i = 0; i < lstBaseCount; i++) {
            //copy章节名称
            string text = lstBaseCopy[i].chapterName;
            if (i < titles.Length) {
                titles[i].text = text;
                bool isOpenCopy = false;
                // A chapter is open when any player record matches its part and type. Setting j to
                // the count ends the search at the first match, and curTipIndex ends at the last
                // open chapter.
                for (int j = 0; j < copyAllsCount; j++) {
                    if (copyAlls[j].chapter == lstBaseCopy[i].part && copyAlls[j].copyType == lstBaseCopy[i].type) {
                        curTipIndex = i;
                        isOpenCopy = true;
                        j = copyAllsCount;
                    }
                }
                //锁命名有点问题，但是底层设置就如此，只能根据命名表示
                Transform lock_trans =titleObjs[i].transform.Find("Lock");
                if (lock_trans) {
                    lock_trans.gameObject.SetActive(!isOpenCopy);
                }

                //Text标签所在父类物体
                titles[i].transform.parent.gameObject.SetActive(isOpenCopy);
            }
        }
        //设置倒计时UI
        if(curTipIndex != -1) {
            // The marker is instantiated once and reused; its picture follows the role's career,
            // with career 1 taking tipImgs[0].
            if(tipImgUP == null) {
                tipImgUP = Instantiate(tipRes);
                tipImgUP.gameObject.SetActive(true);
                Image tipImg = tipImgUP.transform.Find("UIP").GetComponent<Image>();
                tipImg.sprite = tipImgs[(DataPort.user.Role.BasePet.career - 1)];

            }
            // Parenting with worldPositionStays false keeps the marker's local offset under the
            // new title.
            tipImgUP.transform.SetParent(titles[curTipIndex].transform.parent, false);
            SetCurrPostion(curTipIndex);
        }
    }
    //设置相机移动到关卡事件位置  发送标题ID索引
    private void SetCurrPostion(int index)
    {
        // GetComponent with the base type also finds subclasses such as MapDrag or MapDragY;
        // without one, the camera is not moved.
        var mapDragComponet = gameObject.GetComponent<MapDragAb>();
        if(mapDragComponet != null)
        {
            gameObject.GetComponent<MapDragAb>().SetCurPosion(index);       
        }
        
    }
    //重置标题状态锁状态
    private void resetBtn() {
        //将标题栏激活
        for (int i = 0; i < titleObjs.Length; i++) {
            // Find returns null when there is no child named Lock, so titles without one just skip
            // the lock step.
            Transform lock_trans = titleObjs[i].transform.Find("Lock");
            if (lock_trans) {
                lock_trans.gameObject.SetActive(true);
            }

            //Text标签所在父类物体
            titles[i].transform.parent.gameObject.SetActive(false);
        }
    }

    //设置活动按钮
    private void setActivity() {
        // These child paths must exist under activObj. The activity entry always has its lock and
        // star box hidden and its label set from language entry 43005.
        TMPro.TextMeshProUGUI text = activObj.transform.Find("Title/LangLabel").GetComponent<TMPro.TextMeshProUGUI>();
        #region 锁住活动界面的星光对象
        GameObject lockObj = activObj.transform.Find("Lock").gameObject;
        GameObject starBox = activObj.transform.Find("starBox").gameObject;
        lockObj.gameObject.SetActive(false);
        starBox.gameObject.SetActive(false);
        #endregion
        text.text = Language.Get(43005);
    }

    void OnDestroy() {
        // Releases the view block in case a delayed effect switch was still pending when the
        // object went away.
        DataPort.tip.ViewUnblock();
        StopCoroutine(delayShowEff(copyType));
        single = null;
    }
    #endregion
}
