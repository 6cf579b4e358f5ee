/*
 * Runs the monster card main screen. On show it locks the screen with the loader and requests
 * "Monster.open". The reply callback picks a chapter to display from the opener's jump value, the
 * per-user saved page or the last open chapter. updataUI redraws everything for pageCurr:
 * background, group list, title, page buttons, red dots and the activation progress text, whose
 * layout depends on the version's monster property type. The page buttons and ChangePage move
 * pageCurr within 1..pageMax and reload dataUser before redrawing. Change events from
 * DataPort.monsterC are subscribed in the callback and removed in OnDestroy, which also saves the
 * page for the next open.
 */
using LitJson;
using M;
using M.Common;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using DB;

/// <summary>
/// 怪物卡牌－主界面
/// </summary>
public class MonsterCardMain : DataListController<MonsterCard.MonsterGroup_VO>
{
    /// <summary> 当前活跃度说明 </summary>
    [SerializeField]
    private Text txt_currActiv;
    /// <summary> 下一个属性说明 </summary>
    [SerializeField]
    private Text txt_nextActiv;
    /// <summary> 顶部标题2 </summary>
    [SerializeField]
    private TMPro.TextMeshProUGUI txt_title2;
    /// <summary> 左翻页按钮 </summary>
    [SerializeField]
    private Button btnLeft;
    /// <summary> 右翻页按钮 </summary>
    [SerializeField]
    private Button btnRight;
    /// <summary> 左按钮上的红点 </summary>
    [SerializeField]
    private GameObject btnRedLeft;
    /// <summary> 右按钮上的红点 </summary>
    [SerializeField]
    private GameObject btnRedRight;
    /// <summary> 顶部上阵格子 </summary>
    [SerializeField]
    private MonsterPanelTopCell topCell;
    /// <summary> 属性图标格子 </summary>
    [SerializeField]
    private MonsterPropIconCell iconCell;
    /// <summary> 背景图 </summary>
    [SerializeField]
    private Image bgMap;

    /// <summary> 顶部层级挂载，切换界面不会关闭 </summary> 
    [SerializeField]
    private GameObject topPanel;

    /// <summary> 左红点tips </summary> 
    [SerializeField]
    private GameObject tipNewL;
    /// <summary> 右红点tips </summary> 
    [SerializeField]
    private GameObject tipNewR;

    /// <summary> 界面 </summary> 
    [SerializeField]
    private GameObject panelCont;

    /// <summary> 点击卡片音效 </summary> 
    [SerializeField]
    private AudioClip soundClick;

    /// <summary> 左右面板 </summary> 
    [SerializeField]
    private GameObject[] obj_proInfo;
    /// <summary> 活跃显示 </summary> 
    [SerializeField]
    private Text txt_activ;
    /// <summary> 完成显示 </summary> 
    [SerializeField]
    private Text txt_comp;


    /// <summary> 用户数据 </summary>
    private User_monster_copy dataUser;
    /// <summary> 基础数据 </summary>
    private Base_monster_copy dataBase;
    /// <summary> 当前页码 </summary>
    private int pageCurr = 1;
    /// <summary> 最大页码 </summary>
    private int pageMax = 1;
    /// <summary> 唯一实例 </summary>
    public static MonsterCardMain instances;
    /// <summary> 是否刷新上阵 </summary>
    [HideInInspector]
    public bool isUpdatePetFight;
    /// <summary> 刷新页面标志 </summary>
    [HideInInspector]
    public bool isRefresh = true;

    /// <summary>
    /// Server time of the last accepted onJumpCard, used to ignore repeat taps within one second.
    /// </summary>
    private int openTime;

    /// <summary> 界面主线程调用 </summary>
    protected override void Awake()
    {
        //先关掉左右红点
        tipNewL.gameObject.SetActive(false);
        tipNewR.gameObject.SetActive(false);

        // Other views reach this screen through the static field; OnDestroy sets it back to null.
        instances = this;
        base.Awake();
        // The template cell stays hidden; OnUpdateCell activates each copy it fills.
        prefabCell.gameObject.SetActive(false);
    }

    void Start()
    {

    }

    void OnDisable()
    {
        // cb reparents topPanel under MainController.ContainerTop, outside this object's
        // hierarchy, so its visibility has to be set by hand to follow this screen.
        topPanel.gameObject.SetActive(false);
    }

    void OnEnable()
    {
        // Counterpart of OnDisable: brings the reparented top panel back when the screen is
        // enabled again.
        topPanel.gameObject.SetActive(true);
    }

    /// <summary> 打开界面后拿数据 </summary>
    protected override void OnBeforeShow()
    {
        //         顺序 1
        DataPort.loader.Open();
        // If no reply arrives, closeLoad drops the loader after 20 seconds.
        Invoke("closeLoad", 20);
        // The content stays hidden until cb has data to draw.
        panelCont.gameObject.SetActive(false);

        // 接口回调数据 
        JsonData jo = new JsonData();
        // The request carries an empty JsonData; the reply goes to cb.
        SocketController.api("Monster.open", jo, cb,true);
    }

    /// <summary>接口回调数据  </summary>
    private void cb(JsonData jobj)
    {
        //顺序 2
        DataPort.loader.Close();
        try
        {
            // The reply can arrive after the view is gone, which is why this check sits inside a
            // try. The pending 20-second timeout is cancelled and replaced by a 1-second
            // closeLoad.
            if (gameObject)
            {
                CancelInvoke();
                Invoke("closeLoad", 1);
            }
        }
        catch (Exception) { }

        panelCont.gameObject.SetActive(true);

        // The opener's jump value can be a User_monster_copy, which selects that copy directly, or
        // an int chapter number.
        object _obj = UIViewPipeline.Get("MonsterCard", false);

        // While the WeakTip guide step for copy activation is running, the jump value is forced to
        // chapter 1, overriding whatever the opener passed.
        if (WeakTip.instances != null
            && WeakTip.instances.STEP_VO != null
            && WeakTip.instances.STEP_VO.GetType()
            == typeof(Weak.Step.WeakTip_StepCopyActivMonster))
        {
            _obj = 1;
        }

        //判断界面是否有跳转信息
        if (_obj != null)
        {
            if (_obj.GetType() == typeof(User_monster_copy))
            {
                dataUser = _obj as User_monster_copy;
            }
            else if (_obj.GetType() == typeof(int))
            {
                // Example: a jump to chapter 5 when the last copy is chapter 3 shows the
                // monster_Card_8 tip and leaves dataUser as it was, so the null fallback below can
                // take over.
                int _chapter = (int)_obj;
                int _lastChapter = DataPort.monsterC.getLastCopy().chapter;
                //如果跳转的章节大于上阵过的章节
                if (_chapter > _lastChapter)
                {
                    //给提示
                    DataPort.tip.ViewSys(Language.Get("monster_Card_8")
                        , false);
                }
                else
                {
                    //数据等于跳转的数据
                    dataUser = DataPort.monsterC.GetCopyBuyChapter(_chapter);
                }
            }
        }
        else
        {
            //界面跳转为空,设数据为保存的
            int _savePage = PlayerPrefs.GetInt("MonsterCard" + DataPort.user.data.uid, 1);
            // The saved page key is "MonsterCard" plus the uid, defaulting to 1; OnDestroy writes
            // pageCurr back under the same key.
            dataUser = DataPort.monsterC.GetCopyBuyChapter(_savePage);
        }

        //数据为空的可能场景为 没有默认数据和跳转数据 :这种情况只能拿已解锁最大章节
        if (dataUser == null)
            dataUser = DataPort.monsterC.getLastOpenCopy();

        //全还是为空 保险判断
        if (dataUser == null)
        {
            // With no chapter data at all, both values are 1, so updataUI disables and greys both
            // page buttons.
            pageCurr = pageMax = 1;
        }
        else
        {
            pageCurr = dataUser.chapter;
            // The page range ends at the chapter of the last copy from monsterC, while the current
            // page follows the chosen copy.
            pageMax = DataPort.monsterC.getLastCopy().chapter;
        }

        updataUI();
        // These handlers are added only after the first draw, and OnDestroy removes the same pair.
        DataPort.monsterC.onValueChangedCopy += onChangeValue;
        DataPort.monsterC.onValueChangedMonster += onChangeValueMonster;

        // Passing false keeps the panel's local layout instead of its world position when it moves
        // under the top container.
        topPanel.transform.SetParent(MainController.ContainerTop.transform, false);
    }

    /// <summary> 播放卡片点击的音效 </summary>
    public void playClickSound()
    {
        if (soundClick != null)
        {
            // The sound plays under the key "monstercard".
            SoundManager.I.PlayKeySound2D(soundClick, "monstercard");
        }
    }
    /// <summary> 关闭锁屏 </summary>
    public void closeLoad()
    {
        try
        {
            // CancelInvoke stops every pending Invoke on this behaviour, including the 20-second
            // timeout set in OnBeforeShow.
            DataPort.loader.Close();
            CancelInvoke();
        }
        catch (Exception) { }
    }
    /// <summary>怪物数量发生变化</summary>
    private void onChangeValueMonster(User_monster obj)
    {
        // A change in monster counts redraws only the top cell and the group list, not the page
        // buttons or the progress text.
        topCell.setData(dataUser != null ? dataUser.baseData : null);
        setGroupList();
    }
    /// <summary> 数据发生变化修改UI </summary>
    private void onChangeValue(User_monster_copy _ucop)
    {
        if (dataUser != null)
        {
            // The copy is fetched again by chapter so that dataUser refers to monsterC's updated
            // entry before updataUI redraws.
            dataUser = DataPort.monsterC.GetCopyBuyChapter(dataUser.chapter);
        }
        updataUI();
    }
    /// <summary> 传递数据到具体cell上 </summary>
    protected override void OnUpdateCell(RectTransform cell, int i)
    {
        cell.gameObject.SetActive(true);
        MonsterCard.MonsterCard_Cell _cell = cell.GetComponent<MonsterCard.MonsterCard_Cell>();
        // dataList has already been filled and sorted by setGroupList.
        _cell.setData(dataList[i]);
    }
    /// <summary> 更新UI </summary>
    private void updataUI()
    {
        if (dataUser == null)
        {
            btnLeft.enabled = btnRight.enabled = false;
            btnRedLeft.gameObject.SetActive(false);
            btnRedRight.gameObject.SetActive(false);
        }
        else
        {

            //设置背景
            bgMap.sprite = LoadManager.GetBundleAsset<Sprite>("town/ui", dataUser.chapter + "_1");
        }

        //列表赋值
        setGroupList();

        //取出第pageCurr章怪物主题
        Base_monster_copy _copy = DataPort.monsterC.listBaseCopy.Find((p) =>
      {
          // The title comes from the base copy with part equal to pageCurr, type 1 and pass 1. If
          // none matches, the title keeps its previous text.
          return p.part == pageCurr && p.type == 1 && p.pass == 1;
      });
        //标题赋值
        if (_copy != null)
            txt_title2.text = _copy.chapterName + "." + Language.Get("NewFirst_11");

        //左右按钮置灰
        btnLeft.enabled = (pageCurr == 1 ? false : true);
        // Each button is disabled and greyed at its end of the range. With pageMax 1, both buttons
        // are off.
        btnRight.enabled = (pageCurr == pageMax ? false : true);

        Func.SetGrey(btnLeft.gameObject, pageCurr == 1);
        Func.SetGrey(btnRight.gameObject, pageCurr == pageMax);

        //上阵数据
        topCell.setData(dataUser != null ? dataUser.baseData : null);

        setRedTip();
        // Element 0 is the active group count. Element 1 drives the threshold search in group20
        // and the completed count in group40.
        int[] _numArr = DataPort.monsterC.GetGroupNumBuyChapter(pageCurr);

        //类型的总数
        int _maxGroup = DataPort.monsterC.listBaseGroup.FindAll((p) =>
        {
            // The denominator counts the base groups flagged istop in this chapter.
            return p.istop && p.chapter == pageCurr;
        }).Count;

        // Reads as the NewFirst_5 text followed by something like "3/8".
        txt_currActiv.text = Language.Get("NewFirst_5") + " "
            + _numArr[0] + "/"
            + _maxGroup;

        switch (VersionInit.Instance.versionVo.monsterPropertyType)
        {
            case VersionEnum.MonsterPropertyType.group20:
                Base_monster_copy_pro _baseProData = null;
                List<Base_monster_copy_pro> _proList = new List<Base_monster_copy_pro>();
                // Only this chapter's property rows with a positive maxNum are read.
                _proList = DBManager.I.DBH
                    .SelectDB<Base_monster_copy_pro>(Base_monster_copy_pro.GetTableName()
                    , "chapter=" + pageCurr + " and maxNum>0", "");

                for (int i = 0; i < _proList.Count; i++)
                {
                    // Picks the smallest maxNum strictly above the count in element 1. Example:
                    // maxNums 5, 10 and 20 with a count of 7 select the row with 10.
                    if (_proList[i].maxNum > _numArr[1])
                    {
                        //空数据直接赋值
                        if (_baseProData == null)
                        {
                            _baseProData = _proList[i];
                        }
                        else if (_baseProData.maxNum > _proList[i].maxNum)
                        {
                            _baseProData = _proList[i];
                        }
                    }
                }

                //没有找到下一行 就找最后一行
                if (_baseProData == null)
                {
                    // When the count has reached every threshold, the largest maxNum is used
                    // instead. Example: a count of 25 with the rows above selects 20.
                    for (int i = 0; i < _proList.Count; i++)
                    {
                        //空数据直接赋值
                        if (_baseProData == null)
                        {
                            _baseProData = _proList[i];
                        }
                        else if (_baseProData.maxNum < _proList[i].maxNum)
                        {
                            _baseProData = _proList[i];
                        }
                    }
                }

                //文本显示下一个
                if (_baseProData != null)
                    txt_nextActiv.text = Language.Get("NewFirst_6"
                        , _baseProData.maxNum + "");

                //属性格子
                iconCell.setData(_baseProData);
                // The "new" tips are refreshed only in the group20 layout.
                setTipNew();
                break;
            case VersionEnum.MonsterPropertyType.group40:
                // group40 hides the first info panel and shows the second one, where both counts
                // share _maxGroup as their total.
                obj_proInfo[0].SetActive(false);
                obj_proInfo[1].SetActive(true);
                UpdateActiv(_numArr[0], _maxGroup);
                UpdateFull(_numArr[1], _maxGroup);
                break;
        }

    }

    /// <summary>刷新活跃属性 (格式: 激活：n/n )/// </summary>
    private void UpdateActiv(int cur, int max)
    {
        // Fills the localized qt_125 text with cur and max.
        txt_activ.text = Language.Get("qt_125",Func.Obj2StringNumber(cur, -1), Func.Obj2StringNumber(max, -1));
    }

    /// <summary>刷新主题属性 (格式: 完成：n/n )/// </summary>
    private void UpdateFull(int cur, int max)
    {
        // Fills the localized qt_126 text with cur and max.
        txt_comp.text = Language.Get("qt_126",Func.Obj2StringNumber(cur, -1), Func.Obj2StringNumber(max, -1));
    }

    /// <summary>
    /// 设置左右按钮上的红点
    /// </summary>
    private void setRedTip()
    {
        // Each red dot is hidden and un-greyed first, so it shows only if the scan below finds a
        // chapter.
        btnRedLeft.gameObject.SetActive(false);
        Func.SetGrey(btnRedLeft.gameObject, false);

        //左边循环搜索，有章节主题可激活有红点
        for (int i = 1; i < pageCurr; i++)
        {
            // Scans chapters 1 to pageCurr-1 and stops at the first one with an activatable theme.
            // Example: on page 4, it checks 1, 2 and 3.
            bool _flag = DataPort.monsterC.HaseActivBuyChapter(i);
            if (_flag)
            {
                btnRedLeft.gameObject.SetActive(true);
                break;
            }
        }

        btnRedRight.gameObject.SetActive(false);
        Func.SetGrey(btnRedRight.gameObject, false);

        //右边循环搜索，有章节主题可激活有红点
        for (int i = pageMax; i > pageCurr; i--)
        {
            // Scans from pageMax down to pageCurr+1, stopping at the first chapter with an
            // activatable theme.
            bool _flag = DataPort.monsterC.HaseActivBuyChapter(i);
            if (_flag)
            {
                btnRedRight.gameObject.SetActive(true);
                break;
            }
        }

    }

    /// <summary>
    /// Points a "new" tip toward a chapter with zero activations. If the main copy's last stage is
    /// passed and has no next pass, that chapter is pageMax. Otherwise it is pageMax-1.
    /// </summary>
    private void setTipNew()
    {
        //先关闭
        tipNewL.gameObject.SetActive(false);
        tipNewR.gameObject.SetActive(false);

        User_copy _userVo = DataPort.copy.getLastCopy(Base_copy.TYPE_MAIN);
        // This branch applies when the main line is finished. The right tip shows whenever
        // pageCurr is below pageMax and the pageMax chapter has no activations.
        if (_userVo.baseData.nextPass == 0 && _userVo.isPass == 1)
        {
            //创标界面现在 没有 到顶级
            if (pageCurr < pageMax)
            {
                User_monster_copy _vo = DataPort.monsterC.GetCopyBuyChapter(pageMax);
                if (_vo.ActivNumAndMax()[0] == 0)
                {
                    //显示右边的新
                    tipNewR.gameObject.SetActive(true);
                }
            }
        }
        else
        {
            //创标界面现在 不在 倒2
            if (pageCurr != pageMax - 1)
            {
                // Example with pageMax 5: if chapter 4 has no activations, page 2 shows the right
                // tip, page 5 shows the left tip, and page 4 shows neither.
                User_monster_copy _vo = DataPort.monsterC.GetCopyBuyChapter(pageMax - 1);
                if (_vo != null && _vo.ActivNumAndMax()[0] == 0)
                {
                    if (pageCurr < pageMax - 1)
                    {
                        //显示右边的新
                        tipNewR.gameObject.SetActive(true);
                    }
                    else if (pageCurr == pageMax)
                    {
                        //倒二是解锁了但是没激活的显示左边
                        tipNewL.gameObject.SetActive(true);
                    }
                }
            }
        }
    }

    /// <summary> 赋值列表数据 </summary>
    private void setGroupList()
    {

        // 循环添加,发送group表Id 给cell
        List<Base_monster_group> _baseList;
        if (dataUser != null)
        {
            // The groups come from the current copy; with no copy, chapter 1's level 1 groups are
            // listed instead.
            _baseList = dataUser.getCurrBaseGroup();
        }
        else
        {
            //如果数据为空代表还没有章节数据
            _baseList = DataPort.monsterC.listBaseGroup.FindAll((p) =>
            {
                return p.chapter == 1 && p.lv == 1;
            });
        }

        // The existing list is cleared and reused rather than replaced.
        if (dataList != null)
            dataList.Clear();
        else
            dataList = new List<MonsterCard.MonsterGroup_VO>();

        for (int i = 0; i < _baseList.Count; i++)
        {
            // Each VO gets dataUser, which is null in the fallback case.
            dataList.Add(new MonsterCard.MonsterGroup_VO(_baseList[i], dataUser));
        }

        //排序
        dataList.Sort(softList);

        // Reload redraws the cells through OnUpdateCell.
        Reload();
    }

    /// <summary>
    /// 数据格子排序
    /// </summary>
    /// <param name="a"></param>
    /// <param name="b"></param>
    /// <returns></returns>
    private int softList(MonsterCard.MonsterGroup_VO a, MonsterCard.MonsterGroup_VO b)
    {
        // Sorts in descending order of sortNum, so 3 comes before 1. Because List.Sort is not
        // stable, the order of equal keys is not fixed.
        if (a.sortNum() > b.sortNum())
        {
            return -1;
        }
        else if (a.sortNum() < b.sortNum())
        {
            return 1;
        }
        return 0;
    }

    #region//按键响应

    /// <summary>
    /// 点击激活图标按键
    /// </summary>
    public void onClickProperty()
    {
        MainController.OpenUI("MonsterGroupPro"
            , MainController.ContainerFrontTop, true);
    }

    /// <summary>
    /// 翻到制定的章节
    /// </summary>
    /// <param name="_chapter"></param>
    public void ChangePage(int _chapter)
    {
        // Picking the current chapter shows monster_Card_9, an out-of-range chapter shows
        // monster_Card_8, and a successful switch shows monster_Card_7.
        if (_chapter == pageCurr)
        {
            DataPort.tip.ViewSys(Language.Get("monster_Card_9"), false);
            return;
        }

        //防止意外，加上大于小于判定
        if (_chapter < 1 || _chapter > pageMax)
        {
            DataPort.tip.ViewSys(Language.Get("monster_Card_8"), false);
            return;
        }

        //强制刷新页面
        isRefresh = true;

        pageCurr = _chapter;
        dataUser = DataPort.monsterC.GetCopyBuyChapter(pageCurr);
        updataUI();
        DataPort.tip.ViewSys(Language.Get("monster_Card_7")
            , false);
    }
    /// <summary>
    /// 跳转上一章
    /// </summary>
    public void onClickLeft()
    {
        // Page 1 is the lower bound.
        if (pageCurr <= 1)
        {
            pageCurr = 1;
            return;
        }

        //强制刷新页面
        isRefresh = true;

        if (pageCurr > 1)
        {
            pageCurr--;
        }
        dataUser = DataPort.monsterC.GetCopyBuyChapter(pageCurr);
        updataUI();
    }
    /// <summary>
    /// 跳转下一章
    /// </summary>
    public void onClickRight()
    {
        // pageMax is the upper bound.
        if (pageCurr >= pageMax)
        {
            pageCurr = pageMax;
            return;
        }

        //强制刷新页面
        isRefresh = true;

        if (pageCurr < pageMax)
        {
            pageCurr++;
        }
        dataUser = DataPort.monsterC.GetCopyBuyChapter(pageCurr);
        updataUI();

    }
    /// <summary>
    /// 点击图鉴
    /// </summary>
    public void onClickCard()
    {
        MainController.OpenUI("MonsterCardList",
            MainController.ContainerFrontTop, true);
    }
    /// <summary>
    /// 上阵防御
    /// </summary>
    public void onClickChange()
    {
        // pageCurr is passed as the jump value, which MonsterChange.OnBeforeShow reads as its
        // chapter.
        MainController.OpenUI("MonsterChange"
            , MainController.ContainerFrontTop, pageCurr);
    }
    /// <summary>
    /// 跳到抽卡界面
    /// </summary>
    public void onJumpCard()
    {
        if (OpenFunc.IsOpen(BtnFuncCellType.t图鉴抽卡))
        {
            // A second tap within one second of server time is ignored.
            if (Singleton.Instance.curServerTime - openTime < 1)
                return;

            openTime = Singleton.Instance.curServerTime;

            // This screen is closed before the draw screen opens.
            onClickClose();
            MainController.OpenUI("ChouCardV2"
                , null, DrawHeroCardV2.Type_Card, true);
        }
        else
        {
            DataPort.tip.ViewSys(Language.Get("s_34"), false);
        }
    }
    /// <summary>
    /// 关闭
    /// </summary>
    public void onClickClose()
    {
        MainController.CloseUI("MonsterCard");
    }
    /// <summary>
    /// 设置显示图标
    /// </summary>
    public void setVisible(bool isShow)
    {
    }
    /// <summary>
    /// 当前章节
    /// </summary>
    public int CurrChapter
    {
        get
        {
            return pageCurr;
        }
    }

    #endregion

    /// <summary> 销毁 </summary>
    public override void OnDestroy()
    {
        base.OnDestroy();
        CancelInvoke();
        // Saves the page under the same per-uid key that cb reads.
        PlayerPrefs.SetInt("MonsterCard" + DataPort.user.data.uid, pageCurr);
        if (topPanel && topPanel.gameObject)
        {
            // topPanel sits under ContainerTop, so it has to be destroyed explicitly along with
            // this screen.
            Destroy(topPanel.gameObject);
            topPanel = null;
        }
        // Nothing in this class sets the flag. When it is set, all user pets are refreshed with
        // the argument 0.
        if (isUpdatePetFight)
            DataPort.pet.UpdateAllUserPet(0);

        DataPort.monsterC.onValueChangedCopy -= onChangeValue;
        DataPort.monsterC.onValueChangedMonster -= onChangeValueMonster;
        instances = null;

        // The base list cache is cleared only after the handlers have been removed.
        DataPort.monsterC.clearBaseList();
    }


}
