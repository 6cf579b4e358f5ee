/*
 * Drives the title panel. It builds one TitleMessageCellVo per base title definition, overlays the
 * user's title progress, then filters and sorts the list for the current page (normal, special or
 * flower) and feeds it to a TableView. On entering, UIAfterEnterState may first call Title.init on
 * the socket, then CallForAfterAPI picks the page, switches the tab and runs BaseDataInit and
 * UIUpdateView. Tab clicks rebuild through UpdateAll. Equipping or unequipping goes through
 * Title.EquipTitle and then refreshes. The cell data objects come from a pool that ClearAllVo and
 * OnDestroy give back. On the special page, UIUpdateFresh re-renders the visible cells every
 * second.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using UnityEngine.UI;
using LitJson;

public class TitleController : MonoBehaviour
{
    [SerializeField] protected TableView view;
    [SerializeField] protected Transform _playerContainer = default!;
    [SerializeField] private TitleMessageCell cellRes = default!;
    [SerializeField] private Text[] txtProperty = default!;
    [SerializeField] private Text textHeroName = default!;
    [SerializeField] private Image imgSpecialIcon = default!;
    [SerializeField] private GameObject containerHero = default!;
    [SerializeField] private GameObject canDressTip = default!;
    private GameObject titleEff = default!;
    [SerializeField] private TipProperty panel_property;
    [SerializeField] private PointerButton buttonAdd;
    PersonModel person;
    string _currentPage;
    bool isAwake = true;
    /// <summary>
    /// Backing list for the table. BaseDataInit rebuilds it, and SortFunc reorders it in place.
    /// </summary>
    List<TitleMessageCellVo> _listMessageVo = default!;
    /// <summary>
    /// Cells cached only while the special page is shown, so that UIUpdateFresh can refresh them.
    /// </summary>
    TitleMessageCell[] _listMeesageCellVo;
    Galvavik.PoolManage.PoolManage<TitleMessageCellVo> poolvo;
    /// <summary>
    /// Number of genre order entries. SortFunc visits the genres 1000 to 1000+num-1, so 7 entries
    /// cover genres 1000 through 1006.
    /// </summary>
    int num;

    [SerializeField] private GameObject flowerPanel = default!;
    [SerializeField] private Text txtFlowerNum = default!;
    [SerializeField] private RectTransform transformView = default!;
    [SerializeField] private GameObject obj_flower = default!;
    void Awake()
    {
        // The table delegates must be in place before any ReloadData call reads _listMessageVo.
        updataview();
        poolvo = new Galvavik.PoolManage.PoolManage<TitleMessageCellVo>(() => { return new TitleMessageCellVo(); });
        num = DataPort.title.ListBaseTitleOrder.Count;
        // Registers this panel with DataPort.title. OnDestroy calls DataPort.title.remove.
        DataPort.title.titleController = this;

        if (VersionInit.Instance.versionVo.flowerType == VersionEnum.FlowerType.NoRice && obj_flower != null)
        {
            obj_flower.SetActive(false);
        }
    }

    // Use this for initialization
    void Start()
    {

    }



    #region UI      
    protected void UIUpdatePlayerView()
    {
    }
    #endregion

    /// <summary>
    /// The first call only creates the list. Later calls run remove on each vo, clear the list and
    /// return pooled items with ToPool. It also cancels the special-page refresh, so BaseDataInit
    /// never stacks repeating invokes.
    /// </summary>
    void ClearAllVo()
    {
        if (IsInvoking("UIUpdateFresh"))
        {
            CancelInvoke("UIUpdateFresh");
        }

        if (_listMessageVo == null)
        {
            _listMessageVo = new List<TitleMessageCellVo>();
        }
        else
        {
            _listMessageVo.ForEach(d => { d.remove(); });
            _listMessageVo.Clear();
            poolvo.ToPool();
        }
    }

    /// <summary>
    /// Takes one pooled vo per base title and applies each user title record through dataSet. It
    /// then narrows the list to the current page and sorts it. Each page filter replaces
    /// _listMessageVo with a new filtered list.
    /// </summary>
    void BaseDataInit()
    {
        ClearAllVo();
        List<Base_title> source = DataPort.title.GetBaseTitle;
        for (int i = 0, count = source.Count; i < count; i++)
        {
            Base_title bt = source[i];
            TitleMessageCellVo vo = poolvo.Pop();
            vo.setBaseDataFromBaseTitle(bt);
            _listMessageVo.Add(vo);
        }

        List<User_title> utd = DataPort.title.user_title_manager.ListUserTitleData;
        foreach (User_title data in utd)
        {
            dataSet(data);
        }

        // The special page keeps base type 1 and then decides which genre-1002 user records count.
        // The record with tid 18 is kept only when its status is 1; otherwise it is removed before
        // the genre-1002 selection.
        if (_currentPage == TitleConst.PAGE_SPECIAL)
        {
            _listMessageVo = _listMessageVo.FindAll(d => { return d.type == GetType(_currentPage); });

            User_title notin1002 = utd.Find(d => { return d.tid == 18; });
            List<User_title> cleanData;
            if (notin1002 != null)
            {
                if (notin1002.status == 1)
                {
                    //如果是in的話，要把全部放進去
                    cleanData = utd;
                }
                else
                {
                    //如果是nonin的話，把in放掉
                    cleanData = utd.FindAll(d => { return d.tid != 18; });
                }
            }
            else
            {
                //因為tid必定存在在list裡,只不過是-1,所以把in放掉
                cleanData = utd.FindAll(d => { return d.tid != 18; });
            }
            listUserTitle1002 = GetLastSpecial1002Title(cleanData);

            // SpecialTitleHandler relies on listUserTitle1002, which must be assigned just above.
            _listMessageVo = _listMessageVo.FindAll(SpecialTitleHandler);
            // Starts the one-second cell refresh. ClearAllVo cancels it on the next rebuild.
            InvokeRepeating("UIUpdateFresh", 1f, 1f);
        }
        else if (_currentPage == TitleConst.PAGE_NORMAL)
        {
            _listMessageVo = _listMessageVo.FindAll(d => { return d.type == GetType(_currentPage); });
            // The normal page keeps type 0 titles whose id appears in the group returned by
            // GetLastTitleAndNextTitleGroup.
            List<User_title> listNormal = DataPort.title.GetLastTitleAndNextTitleGroup(DataPort.title.user_title_manager.ListUserTitleData, 0);
            _listMessageVo = _listMessageVo.FindAll(d =>
            {
                int index = listNormal.FindIndex(dd => d.id == dd.tid);
                return index != -1;
            });



        }
        else if (_currentPage == TitleConst.PAGE_FLOWER)
        {
            // The flower page has no type filter on the vo list. It keeps only vos whose id
            // matches a user title whose base type is 2.
            List<User_title> listFlower = DataPort.title.user_title_manager.ListUserTitleData.FindAll(d =>
            {
                return d.baseTitle.type == 2;
            });
            _listMessageVo = _listMessageVo.FindAll(d =>
            {
                int index = listFlower.FindIndex(dd => dd.baseTitle.id == d.id);
                return index != -1;
            });
        }


        SortFunc(_listMessageVo, _currentPage);
    }

    /// <summary>
    /// Keeps a vo if it is neither genre 1002 nor type 2, or it is genre 1002 and selected in
    /// listUserTitle1002, or it is genre 1002 with nextId 0. The last case keeps such a title even
    /// when it is not in the selection.
    /// </summary>
    private bool SpecialTitleHandler(TitleMessageCellVo d)
    {
        bool nonIn1002 = (d.bt.genre != 1002 && d.bt.type != 2);
        bool in1002 = ((d.bt.genre == 1002) && (listUserTitle1002.FindIndex(dd => dd.tid == d.bt.id) != -1));
        bool notlimit1002 = (d.bt.genre == 1002) && (d.bt.nextId == 0);

        return nonIn1002 || in1002 || notlimit1002;
    }

    /// <summary>
    /// VIP特別稱號的資料處理
    /// 如果有進行中的VIP特別稱號，只回傳進行中的這筆資料
    /// 否則，回傳Level最高的那筆完成的資料
    /// </summary>
    /// <param name="utd"></param>
    /// <returns></returns>
    private List<User_title> GetLastSpecial1002Title(List<User_title> utd)
    {
        List<User_title> lut = new List<User_title>();
        // Sorted by descending base sort. Example: sorts 3, 2, 1 where sort 3 has status 0 gives
        // titles 3 and 2. If sort 3 has status 1, only title 3 is returned. If the top status is
        // neither 0 nor 1, the result is empty.
        List<User_title> util = utd.FindAll(d => d.baseTitle.genre == 1002);
        //因為已經是用who取出來的關係，後面的headid都會一樣
        util.Sort((User_title x, User_title y) => { return (x.baseTitle.sort - y.baseTitle.sort) * -1; });

        if (util.Count >= 2)
        {
            if (util[0].status == 1)
            {
                lut.Add(util[0]);
            }
            else if (util[0].status == 0)
            {
                lut.Add(util[0]);
                lut.Add(util[1]);
            }
        }
        else if (util.Count == 1)
        {
            lut.Add(util[0]);
        }

        return lut;
    }

    /// <summary>
    /// Maps a page key to a base title type. Unknown keys fall back to 0, the normal type.
    /// </summary>
    int GetType(string value)
    {
        switch (value)
        {
            case TitleConst.PAGE_NORMAL:
                return 0;
            case TitleConst.PAGE_SPECIAL:
                return 1;
            case TitleConst.PAGE_FLOWER:
                return 2;
            default:
                return 0;
        }
    }

    void dataSet(User_title data)
    {
        setCount(_listMessageVo, data);
    }

    /// <summary>
    /// Nothing happens when no vo matches the tid. Otherwise the vo takes the user data and is
    /// marked equipped when the tid equals the user's equipped tid. With status 1, count becomes
    /// num when num is above 1, else totalCount, and the vo is opened. With status 0, the other vos
    /// of the same genre are updated: lower or equal sort, including this vo, get isOpen 1, and
    /// higher sort get 0 unless already 1. With order 1 the count also comes from setCountData.
    /// </summary>
    public void setCount(List<TitleMessageCellVo> list, User_title utd)
    {
        TitleMessageCellVo vo = list.Find(d => { return d.id == utd.tid; });
        if (vo != null)
        {
            vo.setData(utd);
            int eqid = DataPort.user.GetUser().tid;

            if (utd.tid == eqid)
            {
                vo.isEquip = true;
            }
            else
            {
                vo.isEquip = false;
            }


            if ((utd.status == 1) && (vo.order == 1))
            {
                if (vo.num > 1)
                {
                    vo.count = vo.num;
                }
                else
                {
                    vo.count = vo.totalCount;
                }
                vo.isOpen = 1;
            }
            else if ((utd.status == 0) && (vo.order == 1))
            {
                vo.count = setCountData(vo, utd.progress);
                List<TitleMessageCellVo> group = list.FindAll(d => { return vo.genre == d.genre; });
                foreach (TitleMessageCellVo temp in group)
                {
                    if (temp.sort > vo.sort)
                    {
                        if (temp.isOpen != 1)
                        {
                            temp.isOpen = 0;
                        }
                    }
                    else//小於自己，則正確鎖住
                    {
                        temp.isOpen = 1;
                    }
                }
            }
            else if ((utd.status == 1) && (vo.order == -1))
            {
                if (vo.num > 1)
                {
                    vo.count = vo.num;
                }
                else
                {
                    vo.count = vo.totalCount;
                }
                vo.isOpen = 1;
            }
            else if ((utd.status == 0) && (vo.order == -1) && (vo.num == 1))
            {
                List<TitleMessageCellVo> group = list.FindAll(d => { return vo.genre == d.genre; });
                foreach (TitleMessageCellVo temp in group)
                {
                    if (temp.sort > vo.sort)
                    {
                        if (temp.isOpen != 1)
                        {
                            temp.isOpen = 0;
                        }
                    }
                    else//小於自己，則正確鎖住
                    {
                        temp.isOpen = 1;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Chooses the progress figure by genre. 1002 uses the user's vip and 1006 the user's social
    /// value. 1005 uses the owned pet count minus one, so 4 owned pets give 3. Other genres return
    /// the server progress unchanged.
    /// </summary>
    int setCountData(TitleMessageCellVo vo, int progress)
    {
        int temp = progress;
        switch (vo.genre)
        {
            case 1000://戀愛
            case 1001://通勤
                return temp;
            case 1002://貴重
                return DataPort.user.GetUser().vip;
            case 1003://寵物育成專家
            case 1004://永久會員
                return temp;
            case 1005://經驗萌獸
                if (listUserPet == null)
                {
                    // The owned pet list is built once and cached until OnDestroy, so later pet
                    // changes are not picked up while the panel lives.
                    listUserPet = DataPort.pet.GetAllUserPet().FindAll(d => { return DataPort.pet.IsPetUserHave(d); });
                }
                return listUserPet.Count - 1;
            case 1006://魅力
                return DataPort.user.GetUser().social;
            default:
                return temp;
        }
    }

    /// <summary>
    /// Runs every second from InvokeRepeating. It also runs after each view update, but acts only
    /// on the special page.
    /// </summary>
    void UIUpdateFresh()
    {
        if (_currentPage != TitleConst.PAGE_SPECIAL)
        {
            return;
        }
        if (_listMeesageCellVo != null)
        {
            foreach (var obj in _listMeesageCellVo)
            {
                obj.UpdateUITitle();
            }
        }
    }

    public void UpdateUITextProperty(Property prop)
    {
        // The property panel always shows the total from GetOwnUserProperty.
        Property propertyTotal = DataPort.title.GetOwnUserProperty();
        TipPropertyVo vo = new TipPropertyVo();
        vo.propData = propertyTotal;
        panel_property.Data = vo;
    }

    /// <summary>
    /// Groups titles by genre from 1000 upward and drops empty genres and genres outside the
    /// counted range. Each group is ordered by sort multiplied by its orderfunc: with orderfunc -1,
    /// sorts 1, 2, 3 become 3, 2, 1. The list is then refilled in place, so the caller's field sees
    /// the result. Normal puts incomplete titles first, special puts complete ones first, and
    /// flower puts incomplete first, then complete by descending sort.
    /// </summary>
    private void SortFunc(List<TitleMessageCellVo> list, string titleType)
    {
        int genreid;
        List<TitleMessageCellVo> showList = new List<TitleMessageCellVo>();
        for (int i = 0; i < num; i++)
        {
            genreid = 1000 + i;
            List<TitleMessageCellVo> tempList = list.FindAll(d => { return d.genre == genreid; });
            //如果當前的稱號裡面沒有這個分類，就丟棄吧
            if (tempList.Count == 0)
            {
                continue;
            }
            Base_title_order bto = DataPort.title.ListBaseTitleOrder.Find(d => { return d.genre == genreid; });
            tempList.Sort(
                (TitleMessageCellVo d1, TitleMessageCellVo d2) => { return (d1.sort - d2.sort) * bto.orderfunc; }
            );
            showList.AddRange(tempList);
        }

        list.Clear();

        if (titleType == TitleConst.PAGE_NORMAL)
        {
            list.AddRange(showList.FindAll(d => { return !d.isComplete(); }));
            list.AddRange(showList.FindAll(d => { return d.isComplete(); }));
        }
        else if (titleType == TitleConst.PAGE_SPECIAL)
        {
            list.AddRange(showList.FindAll(d => { return d.isComplete(); }));
            list.AddRange(showList.FindAll(d => { return !d.isComplete(); }));
        }
        else if (titleType == TitleConst.PAGE_FLOWER)
        {
            list.AddRange(showList.FindAll(d => { return !d.isComplete(); }));
            List<TitleMessageCellVo> completeList = showList.FindAll(d => { return d.isComplete(); });
            completeList.Sort((x, y) => { return y.sort - x.sort; });
            list.AddRange(completeList);
        }
    }


    /// <summary>
    /// ReloadData gets -2 when asked explicitly or on the first update after Awake, and -1 on later
    /// updates.
    /// </summary>
    protected void UIUpdateView(int value = 0)
    {
        UpdateUIView();
        if (value == -2)
        {
            view.ReloadData(-2);
        }
        else if (isAwake)
        {
            isAwake = false;
            view.ReloadData(-2);
        }
        else
        {
            view.ReloadData(-1);
        }
        UIUpdateFresh();
        UpdateUITextProperty(DataPort.title.GetOwnUserProperty());
        UpdateUICanDressUpTip();
    }

    void UpdateUIView()
    {
        if (_currentPage == TitleConst.PAGE_FLOWER)
        {
            flowerPanel.SetActive(true);
            txtFlowerNum.text = Func.Obj2StringNumber(DataPort.user.GetUser().social);
            // On the flower page the table's top is moved down 82 units to make room for the
            // flower count panel.
            transformView.SetTop(0 + 82);
        }
        else
        {
            flowerPanel.SetActive(false);
            transformView.SetTop(0);
        }
    }

    // 若稱號<道具箱
    // 則要出現提示紅點，告訴玩家有可能有稱號可以更換
    void UpdateUICanDressUpTip()
    {
        List<User_title> utd = DataPort.title.user_title_manager.ListUserTitleData.FindAll(d => { return d.status == 1; });
        List<Base_title> lbt = DataPort.title.GetBaseTitle.FindAll(d => { return d.type == 1; });
        utd = utd.FindAll(d =>
        {
            Base_title target = lbt.Find(dd => { return dd.id == d.tid; });
            if (target != null)
            {
                return true;
            }
            return false;
        });

        if (utd.Count == 0)
        {
            canDressTip.SetActive(false);
        }
        else
        {
            int equip = utd.FindIndex(d => { return d.tid == DataPort.user.GetUser().tid; });
            canDressTip.SetActive(equip != -1 ? false : true);
        }
    }
    #region update
    void Update()
    {

    }
    #endregion


    #region delegate

    #endregion

    void OnDestroy()
    {
        // Stops the refresh before the vos it reads are removed.
        CancelInvoke("UIUpdateFresh");
        if (_listMessageVo != null)
        {
            _listMessageVo.ForEach(d => { d.remove(); });
            _listMessageVo.Clear();
        }
        _listMessageVo = null;

        if (poolvo != null)
        {
            // Runs remove on pooled objects for both the true and the false argument of Each.
            poolvo.Each(true, d => { d.remove(); });
            poolvo.Each(false, d => { d.remove(); });
        }
        poolvo = null;

        Destroy(titleEff);
        if (listUserPet != null)
        {
            listUserPet.Clear();
        }
        listUserPet = null;
        // Undoes the registration made in Awake.
        DataPort.title.remove();
    }

    #region TableView      
    void updataview()
    {
        view.delegateNumberOfCells = (t) => { return _listMessageVo.Count; };
        // Every row has a fixed height of 167, the same as TitleConst.CELL_HEIGHT.
        view.delegateSizeOfIndex = (t, i) => { return 167f + 0f; };
        view.delegateTransformOfIndex = (t, i) =>
        {
            // A cell is reused when the table returns one; otherwise one is created from cellRes.
            RectTransform rectTransform = t.DequeueReusabelCell(i);
            TitleMessageCell cell = default!;
            if (rectTransform == null)
            {
                cell = GameObject.Instantiate<TitleMessageCell>(cellRes);
                rectTransform = cell.GetComponent<RectTransform>();
            }
            else
            {
                cell = rectTransform.GetComponent<TitleMessageCell>();
            }
            cell.vo = _listMessageVo[i];
            // Dress up and dress down callbacks are attached only to owned cells of type 1.
            if (cell.vo.status == 1 && cell.vo.type == 1)
            {
                cell.actionClickDressDown = OnClickDressDown;
                cell.actionClickDressUp = OnClickDressUp;
            }
            if (_currentPage == TitleConst.PAGE_SPECIAL)
            {
                // Caches every cell under the view, inactive ones included, for UIUpdateFresh.
                _listMeesageCellVo = view.GetComponentsInChildren<TitleMessageCell>(true);
            }

            return rectTransform;
        };
    }
    #endregion


    #region on click
    /// <summary>
    /// Each tab rebuilds only when the page actually changes.
    /// </summary>
    public void OnClickBtnNormalTitle()
    {
        if (_currentPage != TitleConst.PAGE_NORMAL)
        {
            _currentPage = TitleConst.PAGE_NORMAL;
            UpdateAll();
        }
    }

    public void OnClickBtnSpecialTitle()
    {
        if (_currentPage != TitleConst.PAGE_SPECIAL)
        {
            _currentPage = TitleConst.PAGE_SPECIAL;
            UpdateAll();
        }
    }

    [SerializeField] TabController tabController = default!;
    public void OnClickBtnFlowerTitle()
    {
        if (_currentPage != TitleConst.PAGE_FLOWER)
        {
            _currentPage = TitleConst.PAGE_FLOWER;
            UpdateAll();

            // Opening the flower tab also clears its red mark and refreshes the marks up the menu
            // chain.
            DataPort.redMessage.onUpdateTitleRec("menu/title/flower", 0);

            UpdateRedMessage();
        }
    }

    private void UpdateRedMessage()
    {
        // Updated from the flower entry up through its parent entries.
        DataPort.redMessage.UpdateMessageByName("menu/title/flower");
        DataPort.redMessage.UpdateMessageByName("menu/title");
        DataPort.redMessage.UpdateMessageByName("role/property/title");
        DataPort.redMessage.UpdateMessageByName("role/property");
        DataPort.redMessage.UpdateMessageByName("role");
    }

    public void OnClickOpenSocial()
    {
        // When the send-flower panel is open, closing the title panel is enough. Otherwise the
        // title panel is swapped for the Social panel.
        UIView checkpanel = UIViewManager.FindPanel("SocialSendFlower");
        if (checkpanel)
        {
            MainController.CloseUI("title");
            return;
        }
        else
        {
            MainController.CloseUI("title");
            MainController.OpenUI("Social");
        }
    }

    void UpdateAll()
    {
        BaseDataInit();
        UIHeroUpdate();
        UIUpdateView();
    }
    void UIHeroUpdate()
    {

    }

    List<User_pet> listUserPet;

    /// <summary>
    /// Genre-1002 user titles chosen by GetLastSpecial1002Title and read by SpecialTitleHandler.
    /// </summary>
    List<User_title> listUserTitle1002 = default!;
    #region socket
    /// <summary>
    /// Sends equip 1 for the tapped title. OnClickDressDown sends 0 and refreshes the same way.
    /// </summary>
    public void OnClickDressUp(TitleMessageCellVo vo)
    {
        JsonData jd = new JsonData();
        jd["tid"] = vo.id;
        jd["equip"] = 1;

        SocketController.api("Title.EquipTitle", jd, d => AfterCallBack());
    }

    private void AfterCallBack()
    {
        DataPort.title.UpdateEquipTitle();
        dataFresh();
        UIHeroUpdate();
        UIUpdateView(-2);
    }

    /// <summary>
    /// Only the special page re-applies the user data to its existing vos. Other pages just reload
    /// with the same vos.
    /// </summary>
    private void dataFresh()
    {
        if (_currentPage == TitleConst.PAGE_SPECIAL)
        {
            foreach (User_title data in DataPort.title.user_title_manager.ListUserTitleData)
            {
                dataSet(data);
            }
        }
    }

    public void OnClickDressDown(TitleMessageCellVo vo)
    {
        JsonData jd = new JsonData();
        jd["tid"] = vo.id;
        jd["equip"] = 0;

        SocketController.api("Title.EquipTitle", jd, d =>
        {
            DataPort.title.UpdateEquipTitle();
            dataFresh();
            UIHeroUpdate();
            UIUpdateView(-2);
        });
    }
    #endregion

    public void OnClickClose()
    {
        MainController.CloseUI("title");
    }
    #endregion

    /// <summary>
    /// The version setting decides whether to fetch fresh data with Title.init first. Any other
    /// enum value leaves the panel unfilled.
    /// </summary>
    public void UIAfterEnterState()
    {
        switch (VersionInit.Instance.versionVo.callForNewDataType)
        {

            case VersionEnum.CallForNewDataType.CallForAPI:
                CallForAfterAPI();
                break;
            case VersionEnum.CallForNewDataType.CallForSocket:
                SocketController.api("Title.init", new JsonData(),
            d =>
            {
                CallForAfterAPI();
            });
                break;
        }

        
    }

    void CallForAfterAPI(JsonData jd = null)
    {
        // The page key comes from the pipeline entry "title" and defaults to the normal page.
        string type = (string)UIViewPipeline.Get("title");
        if (type != null)
        {
            _currentPage = type;
        }
        else
        {
            _currentPage = TitleConst.PAGE_NORMAL;
        }

        UpdateTabController();

        UISettingButtonAdd();

        UIUpdatePlayerView();
        BaseDataInit();
        UIUpdateView();
        UpdateRedMessage();
    }

    private void UpdateTabController()
    {
        switch (_currentPage)
        {
            case TitleConst.PAGE_NORMAL:
                tabController.OnSwitchTab(0);
                break;
            case TitleConst.PAGE_SPECIAL:
                tabController.OnSwitchTab(1);
                break;
            case TitleConst.PAGE_FLOWER:
                tabController.OnSwitchTab(2);
                break;

        }
    }
    /// <summary>
    /// Attaches the press and release handlers only once, so re-entering does not chain duplicates.
    /// </summary>
    private void UISettingButtonAdd()
    {
        if (buttonAdd.OnBeginPointerDownEvent == null)
        {
            buttonAdd.OnBeginPointerDownEvent = () => { OnPropertyVisible(true); };
        }
        if (buttonAdd.OnEndPointerDownEvent == null)
        {
            buttonAdd.OnEndPointerDownEvent = () => { OnPropertyVisible(false); };
        }
    }

    public void UIBeforeLeaveState()
    {
    }



    bool isOpenProperty;
    /// <summary>
    /// Passes 1 to the property panel while the add button is held and -1 when it is released.
    /// </summary>
    public void OnPropertyVisible(bool value)
    {
        if (value)
        {
            panel_property.setDirection(1);
        }
        else
        {
            panel_property.setDirection(-1);
        }
    }
}

/// <summary>
/// The page keys are compared by value in switch statements and against the pipeline entry, so
/// changing them affects every comparison.
/// </summary>
public class TitleConst
{
    //刷新時間
    public const float FRESH_TIME = 1f;
    public const float REPEAT_TIME = 1f;
    public const float CELL_HEIGHT = 167f;

    public const string PAGE_NORMAL = "normal";
    public const string PAGE_SPECIAL = "special";
    public const string PAGE_FLOWER = "flower";

    public const int RIDE_NON = 65;
    public const int RIDE = 50;
}
