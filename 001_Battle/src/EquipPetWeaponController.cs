/*
 * Drives the dress-up selection screen. It builds the rows for the current career from the user's
 * equippets and one bag item, feeds a recycling table view through delegates set in Awake, and
 * tracks selections as wid strings in SelectThing. A wid has the form "ep_<id>" or "i_<item
 * id>_<copy>", and handlers split it on '_' to recover the id. Single-select mode keeps one entry
 * plus selectIndex; multi-select mode gathers equippets for decomposing. After each change the
 * list is reloaded and SetCurButton derives every button's state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LitJson;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
public class EquipPetWeaponVo
{
    //当前是给哪个小精灵装备的，默认是-1，表示 nothing
    public int petid;
    /// <summary>
    /// When true, UpdateAll keeps only equippets whose base petid is -1 or equals petid.
    /// </summary>
    public bool onlyPet;
    /// <summary>
    /// 1-based career; UpdateUI copies it into curCareer, and tab indices use curCareer - 1.
    /// </summary>
    public int curCareer=1;
    /// <summary>
    /// When false, SetTab shows only the tab object for Data.curCareer.
    /// </summary>
    public bool userAll=true;
}
public class EquipPetWeaponController : UIViewController<EquipPetWeaponVo>
{

    [SerializeField] private TableView tbview;
    [SerializeField] private GameObject pre_cell;

    /// <summary>
    /// Replaced wholesale by UpdateAll; the table view delegates index straight into it.
    /// </summary>
    [SerializeField] private List<EquipPetWeaponCellVo> listData = new List<EquipPetWeaponCellVo>();

    [SerializeField] private TabController tab;

    [SerializeField] private Image toggle_select;
    [SerializeField] private Button btnDespomse;//散件
    [SerializeField] private Button btnEquip;//装备
    [SerializeField] private Button btnUnEquip;//卸下
    [SerializeField] private Button btnCheck;//查看,炼化
    [SerializeField] private Button btnMul;//多选批量分解所有道具
  
    [SerializeField] private Sprite[] spr_mul;//全选,全不选
    [SerializeField] private string[] fontStyle;//全选时候的样式
    [SerializeField] private GameObject[] obj_tab;
    [SerializeField] private TextMeshProUGUI txt_mulBtn;
    [SerializeField] private Image img_mulBtn;
    /// <summary>
    /// Set in Awake and cleared in OnDestroy.
    /// </summary>
    public static EquipPetWeaponController Instance;
  

    /// <summary>
    /// Row index in listData of the single-selected row, or -1 when none; it is reset whenever the
    /// tab, the mode or the underlying data changes.
    /// </summary>
    private int selectIndex = -1;//现在选中的装扮
    private bool firstEnter;
    private bool isMulselect;//是否是处于多选模式
    private int canEquipCareer;
    private int curCareer = 1;

    List<string> _selectThing = new List<string>();//选中的装扮。这个装扮可能是道具，也可能是镶嵌的宝石

    /// <summary>
    /// 当有装备被选中时，保存被选中的装备id和它的类型
    /// </summary>
    string curSelect = "-1";//当前的选中
    /// <summary>
    /// The wid prefixes; every handler classifies a wid with IndexOf on one of these.
    /// </summary>
    string EQUIP_ID = "ep_";
    string ITEM_ID = "i_";
    /// <summary>
    /// Server time of the last equip or unequip attempt; a new attempt less than 2 after it is
    /// dropped.
    /// </summary>
    int curTime = -1;
    int canEquipid = -1;


    public List<string> SelectThing
    {
        get
        {
            return _selectThing;
        }
        set
        {
            _selectThing = value;
        }
    }

    public override void UpdateUI()
    {
        base.UpdateUI();
        curCareer = Data.curCareer;
        UpdateAll();
    }

    public void UpdateTableView()
    {
        tbview.ReloadData();
    }

   

    public void OnClickMulSelect()
    {
        // Order matters: the mode flips first so UpdateSelectItems prunes for the new mode, and
        // the reload then pushes the new isMulMode into every row.
        SetCurMulSelect(!isMulselect);
        UpdateSelectItems();
        SetCurButton();
        tbview.ReloadData();
    }

    void SetCurMulSelect(bool value)
    {
        isMulselect = value;
        SetToggleValue(isMulselect);
    }

    void UpdateSelectItems()
    {
        if (isMulselect)
        {
            //过滤非当前状态的装置，过滤已经装备了的装扮
            Dictionary<int, User_equippet> listEquippet = DataPort.equippet.GetDicUserEquippets();
            // Entering multi-select mode keeps only equippet wids that are unequipped and have
            // lock status 0; item wids are dropped, and ids missing from the dictionary are kept.
            // Example: "ep_12" with position 0 and lock 0 stays, while "i_300_0" goes.
            SelectThing = SelectThing.FindAll(d =>
            {
                //过滤散件
                bool isItem = d.IndexOf(ITEM_ID) != -1;
                if (isItem)
                {
                    return false;
                }
                //装扮
                int eid = int.Parse(d.ToArray('_')[1]);
                if (listEquippet.ContainsKey(eid))
                {
                    //当前装扮已经装备在小精灵上，则不让选中并炼化
                    if (listEquippet[eid].position > 0)
                    {
                        return false;
                    }
                    int r = DataPort.equippet.GetLocalLockStatus(DataPort.user.GetUser().uid, eid);
                    if (r == 0)
                    {
                        return true;
                    }
                    return false;
                }
                return true;
            });
            // Item rows can't be multi-selected, so their check marks are cleared.
            listData.ForEach(d =>
            {
                if (d.wid.IndexOf(ITEM_ID) != -1)
                {
                    d.isRightSelect = false;
                }
            });
            selectIndex = -1;
        }
        else
        {
            // Leaving multi-select mode discards the whole selection.
            SelectThing = new List<string>();
            listData.ForEach(d =>
            {
                d.isRightSelect = false;
            });
        }
    }
    //获取被点击到的装扮类型
    int GetCurItemType(string value)
    {
        // Any string with neither prefix falls back to the equippet type.
        int a = (int)EquipWeaponTypeEnum.user_equipPet;
        if (value.IndexOf(EQUIP_ID) != -1)
        {
            return (int)EquipWeaponTypeEnum.user_equipPet;
        }
        else if (value.IndexOf(ITEM_ID) != -1)
        {
            return (int)EquipWeaponTypeEnum.user_item;
        }
        return a;
    }


    //这个方面与小精灵装备相同
    void UpdateAll(bool isAll = false)
    {
        //装扮
        List<User_equippet> listEquip = DataPort.equippet.GetListUserEquipPet(false).FindAll(d =>
        {
            //当为添加小精灵用户所有的装扮
            bool c = d.BaseEquipPet.career == curCareer;
            bool b = false;
            if (Data.onlyPet)
            {
                // With onlyPet set, a piece is kept only if its base petid parses to -1 or to the
                // target pet.
                int petid = int.Parse(d.BaseEquipPet.petid);
                bool al = petid == -1;
                bool isequipedOnPet = petid == Data.petid;
                if (al)
                {
                    b = true;
                }
                else if (isequipedOnPet)
                {
                    b = true;
                }
            }
            else
            {
                b = true;
            }
            return c && b;
        });
        // Each CompareTo yields -1, 0 or 1, and the weights let the first non-zero key decide the
        // sign: higher quality first, then higher lv, more stars, then lower base id, then lower
        // id. Example: x has lower quality but higher lv than y, so quality=1 and lv=-1, giving
        // v=10000-1000=9000 and x sorting after y.
        listEquip.Sort((x, y) =>
        {
            int quality = y.BaseEquipPet.quality.CompareTo(x.BaseEquipPet.quality);
            int lv = y.lv.CompareTo(x.lv);
            int star = y.TotalStar().CompareTo(x.TotalStar());
            int petid = x.BaseEquipPet.id.CompareTo(y.BaseEquipPet.id);
            int eid = x.id.CompareTo(y.id);

            int v = quality * 10000 + lv * 1000 + star * 100 + petid * 10 + eid;
            return v > 0 ? 1 : v == 0 ? 0 : -1;
        });
        //散件只拿一个iid
        User_item ui = DataPort.item.GetAllUserBag().Find(d =>
        {
            if (d.BaseItem.propertyData.Keys.Contains("bagtype") && d.BaseItem.propertyData.Keys.Contains("career"))
            {
                int bagtype = int.Parse(d.BaseItem.propertyData["bagtype"].ToString());
                int career = int.Parse(d.BaseItem.propertyData["career"].ToString());
                return career == curCareer;
            }
            return false;
        });

        List<EquipPetWeaponCellVo> listAll = new List<EquipPetWeaponCellVo>();
        if (ui != null)
        {
            // The stack is expanded into ui.num rows of count 1, each with its copy index in the
            // wid so the rows stay distinct. Example: num 3 gives "i_<id>_0" through "i_<id>_2".
            for (int i = 0; i < ui.num; i++)
            {
                EquipPetWeaponCellVo vo = new EquipPetWeaponCellVo();
                User_item a = new User_item(ui.iid, 1);
                vo.weaponItem = a;
                vo.wid = ITEM_ID + ui.BaseItem.id + "_" + i;
                listAll.Add(vo);
            }
        }

        // Equippet rows follow the item rows, so item copies take the lowest indices.
        for (int i = 0; i < listEquip.Count; i++)
        {
            EquipPetWeaponCellVo vo = new EquipPetWeaponCellVo();
            User_equippet p = listEquip[i];
            vo.weaponItem = p;
            vo.wid = EQUIP_ID + p.id;
            listAll.Add(vo);
        }
        listData = listAll;
        if (isAll)
        {
            selectIndex = -1;
            SetToggleValue(isMulselect);
            SelectThing.Clear();
        }
        tbview.ReloadData();

        // The tab is switched only on the first build; later rebuilds rely on the callers that
        // change curCareer.
        if (!firstEnter)
        {
            tab.OnSwitchTab(curCareer - 1);
            firstEnter = true;
        }
        SetCurButton();
        SetTab();
    }

    void SetToggleValue(bool value)
    {
        txt_mulBtn.text = value ? Language.Get(25) : Language.Get(53030);
    }

    void OnClickCell(EquipPetWeaponCellVo obj)
    {
        if (!isMulselect)
        {
            // Clearing first means FindIndex always returns -1, so single-select mode always ends
            // with exactly this row's wid selected.
            selectIndex = obj.index;
            SelectThing.Clear();
            int i = SelectThing.FindIndex(d => d == obj.wid);
            if (i == -1)
            {
                SelectThing.Add(obj.wid);
            } 
            tbview.ReloadData();
        }
        else
        {
            // In multi-select mode a plain click only clears the ring highlight; checking rows
            // goes through OnClickCellSelect.
            selectIndex = -1;
            tbview.ReloadData();
        }
       SetCurButton();
      
    }

    void onClickLockBtn(EquipPetWeaponCellVo obj)
    {
        // Flips the stored lock between 0 and 1, and any non-zero status becomes 0. The reload
        // then rebinds the rows so their lock icons and selectability follow.
        int value=DataPort.equippet.GetLocalLockStatus(DataPort.user.GetUser().uid, (obj.weaponItem as User_equippet).id);
        if (value == 0)
        {
            value = 1;
        }
        else 
        {
            value = 0;
        }
        DataPort.equippet.SeveLockStatus(DataPort.user.GetUser().uid, (obj.weaponItem as User_equippet).id, value);
        tbview.ReloadData();
        SetCurButton();
    }


    void OnClickCellSelect(EquipPetWeaponCellVo obj)
    {
        // Item rows are ignored; an equippet wid is added if absent or removed if present, and its
        // check mark follows.
        if (obj.wid.IndexOf(ITEM_ID) == -1)
        {
            int i = SelectThing.FindIndex(d => d == obj.wid);
            if (i == -1)
            {
                SelectThing.Add(obj.wid);
                obj.isRightSelect = true;
            }
            else
            {
                SelectThing.RemoveAt(i);
                obj.isRightSelect = false;
            }

            tbview.ReloadData();
            SetCurButton();
        }
    }


    void SetCurButton()
    {
        // Without a selected row, equip and decompose show but are greyed. With a selection, only
        // SelectThing[0] drives the buttons.
        if (!isMulselect)
        {
            if (selectIndex == -1)
            {
                btnCheck.gameObject.SetActive(false);

                btnDespomse.gameObject.SetActive(true);
                btnDespomse.enabled = false;
                Func.SetGrey(btnDespomse.gameObject, true);
                btnEquip.gameObject.SetActive(true);
                btnEquip.enabled = false;
                Func.SetGrey(btnEquip.gameObject, true);

                btnUnEquip.gameObject.SetActive(false);

            }
            else
            {
                if (SelectThing.Count > 0)
                {
                    string sw = SelectThing[0];
                    int equipType = GetCurItemType(sw);
                    switch (equipType)//根据装扮的类型来设置按钮状态
                     {
                        case (int)EquipWeaponTypeEnum.user_equipPet://装扮装备状态设置
                            SetBtnMulStatus(true, false, true);
                            btnCheck.gameObject.SetActive(false);

                            int epid = int.Parse(sw.ToArray('_')[1]);
                            User_equippet ue = DataPort.equippet.GetListUserEquipPet(false).Find(d => d.id == epid);

                            int position = ue.position;
                            //1 装备在小精灵身上了
                            if (position > 0)
                            {
                                btnDespomse.gameObject.SetActive(true);
                                btnDespomse.enabled = false;
                                Func.SetGrey(btnDespomse.gameObject, true);
                                //已经装备在当前小精灵身上
                                if (position == Data.petid)
                                {
                                    btnUnEquip.gameObject.SetActive(true);
                                    btnUnEquip.enabled = true;
                                    Func.SetGrey(btnUnEquip.gameObject, false);
                                    btnEquip.gameObject.SetActive(false);
                                }
                                else
                                {
                                    btnUnEquip.gameObject.SetActive(true);
                                    btnUnEquip.enabled = true;
                                    Func.SetGrey(btnUnEquip.gameObject, false);
                                    btnEquip.gameObject.SetActive(false);
                                }

                            }
                            //未装备在小精灵上
                            else
                            {
                                Base_equippet be = ue.BaseEquipPet;
                                int peid = int.Parse(be.petid);
                                // A base petid of -1 means any pet may wear it, but equip is
                                // enabled only when the target pet exists and shares the piece's
                                // career.
                                if (peid == -1)
                                {
                                    Base_pet bp = DataPort.pet.ListBase.Find(d => (d.id == Data.petid));
                                    btnUnEquip.gameObject.SetActive(false);
                                    //职业相同
                                    if (bp != null && be.career == bp.career)
                                    {
                                        btnEquip.gameObject.SetActive(true);
                                        btnEquip.enabled = true;
                                        Func.SetGrey(btnEquip.gameObject, false);
                                    }
                                    else //职业不同，不可装备
                                    {
                                        btnEquip.gameObject.SetActive(true);
                                        btnEquip.enabled = false;
                                        Func.SetGrey(btnEquip.gameObject, true);
                                    }
                                }
                                else if (peid != Data.petid)
                                {
                                    btnUnEquip.gameObject.SetActive(false);
                                    btnEquip.gameObject.SetActive(true);
                                    btnEquip.enabled = false;
                                    Func.SetGrey(btnEquip.gameObject, true);
                                }
                                else if (peid == Data.petid)
                                {
                                    btnEquip.gameObject.SetActive(true);
                                    btnEquip.enabled = true;
                                    Func.SetGrey(btnEquip.gameObject, false);
                                    btnUnEquip.gameObject.SetActive(false);

                                }
                                // For an unequipped piece, decompose is enabled only while its
                                // lock status is 0.
                                int r= DataPort.equippet.GetLocalLockStatus(DataPort.user.GetUser().uid, ue.id);
                                btnDespomse.gameObject.SetActive(true);
                                if (r == 0)
                                {
                                    btnDespomse.enabled = true;
                                    Func.SetGrey(btnDespomse.gameObject, false);
                                }
                                else
                                {
                                    btnDespomse.enabled = false;
                                    Func.SetGrey(btnDespomse.gameObject, true);
                                }
                            }
                            break;
                        // An item row shows the check button and greys the multi-select button.
                        case (int)EquipWeaponTypeEnum.user_item://道具按钮状态设置
                            btnEquip.gameObject.SetActive(false);
                            btnUnEquip.gameObject.SetActive(false);
                            btnDespomse.gameObject.SetActive(true);
                            btnDespomse.enabled = false;
                            Func.SetGrey(btnDespomse.gameObject, true);
                            btnCheck.gameObject.SetActive(true);
                            SetBtnMulStatus(true, true, false);
                            break;
                    }
                }
            }
        }
        else
        {
            btnEquip.gameObject.SetActive(false);
            btnUnEquip.gameObject.SetActive(false);
            SetBtnMulStatus(true, false, true);
            btnCheck.gameObject.SetActive(false);
            btnDespomse.gameObject.SetActive(true);
            // In multi-select mode, decompose is enabled exactly when something is selected.
            if (SelectThing.Count > 0)
            {
                btnDespomse.enabled = true;
                Func.SetGrey(btnDespomse.gameObject, false);
            }
            else
            {
                btnDespomse.enabled = false;
                Func.SetGrey(btnDespomse.gameObject, true);
            }
        }
    }

    void SetBtnMulStatus(bool visible, bool isGray, bool enable)
    {
        btnMul.gameObject.SetActive(visible);
        Func.SetGrey(btnMul.gameObject, isGray);
        btnMul.enabled = enable;
    }


    bool IsSelect(string wid)
    {
        return SelectThing.FindIndex(d => d == wid)!=-1;
    }

    protected override void Awake()
    {
        // The delegates read listData and the selection fields at bind time, so any change becomes
        // visible only after ReloadData.
        base.Awake();
        Instance = this;
        SetCurMulSelect(false);
        tbview.delegateNumberOfCells = (t) =>
        {
            return listData.Count;
        };

        tbview.delegateSizeOfIndex = (t, i) =>
        {
            return listData[i].GetHeight();
        };

        tbview.delegateTransformOfIndex = (t, i) =>
        {
            RectTransform tran = t.DequeueReusabelCell(i);
            //不存在于复用列表
            EquipPetWeaponCell cell;
            if (tran == null)
            {
                tran = Instantiate(pre_cell).GetComponent<RectTransform>();
                cell = tran.gameObject.GetComponent<EquipPetWeaponCell>();
            } //已存在于复用列表
            else
            {
                cell = tran.gameObject.GetComponent<EquipPetWeaponCell>();
            }
            // Handlers are assigned only when empty, so a recycled cell keeps the ones it already
            // has.
            if (cell.OnClickSelect == null)
            {
                cell.OnClickSelect = OnClickCellSelect;
            }
            if (cell.OnPointerClicked == null)
            {
                cell.OnPointerClicked = OnClickCell;
            }
            if (cell.OnClickLockBtn == null)
            {
                cell.OnClickLockBtn=onClickLockBtn;
            }


            // The row's flags are rewritten from controller state on every bind, so they never
            // have to be synced by hand.
            if (IsSelect(listData[i].wid))
            {
                listData[i].isRightSelect = true;
            }
            else
            {
                listData[i].isRightSelect = false;
            }
            listData[i].isMulMode = isMulselect;
            listData[i].index = i;
            listData[i].isSelected = selectIndex == i;
            //设置data
            cell.Data = listData[i];
            return tran;
        };
    }

    void OnDestroy()
    {
        SelectThing.Clear();
        Instance = null;
    }
    /// <summary>
    /// 按钮相关的处理
    /// </summary>
    void SetTab()
    {
        // With userAll true, all tab objects keep their current visibility.
        if (Data.userAll)
        {
            return;
        }
        for (int i = 0; i < obj_tab.Length; i++)
        {
            obj_tab[i].SetActive(i == Data.curCareer - 1);
        }
    }
    //攻防灵切换
    public void OnClickChangeTab(int value)
    {
        // value is 1-based; switching career resets the selection and leaves multi-select mode
        // before the rebuild.
        tab.OnSwitchTab(value-1);
        SelectThing.Clear();
        curCareer = value;
        selectIndex = -1;
        SetCurMulSelect(false);
        UpdateAll();
    }

    //关闭界面
    public void OnClickCloseUI()
    {
        MainController.CloseUI("EquipPetWeapon");
    }

    //炼化页面
    public void OnClickOpenDespose()
    {
        List<User_equippet> ue = new List<User_equippet>();
        for (int i = 0; i < SelectThing.Count; i++)
        {
            // Only equippet wids whose ids still exist are collected; if none are found, a tip is
            // shown and nothing opens.
            if (SelectThing[i].IndexOf(EQUIP_ID) != -1)
            {
                int eid = int.Parse(SelectThing[i].ToArray('_')[1]);
                User_equippet u = DataPort.equippet.GetListUserEquipPet(false).Find(d => d.id == eid);
                if (u != null)
                {
                    ue.Add(u);
                }
            }
        }
        if (ue.Count == 0)//没有选择东西
        {
            DataPort.tip.ViewSys(Language.Get(53031));
            return;
        }

        //这里的ue有值代表可以炼化啦
        EquipPetDecomposeVo vo = new EquipPetDecomposeVo();
        vo.listData = ue;
        MainController.OpenUI("EquipPetDecompose", null, vo, true, false, (o) =>
        {
            UIView view = o.GetComponent<UIView>();
            // The refresh runs after the decompose view hides, so the list reflects what was
            // consumed.
            view.stateTransform[(int)ViewState.Hide].callAfterEnterState.AddListener(() =>
            {
                UpdateUIAfter();
            });
        });
    }
    //更新界面
    public void UpdateUIAfter()
    {
        // UpdateAll does not switch the tab after its first build, so the tab is switched here
        // explicitly.
        tab.OnSwitchTab(curCareer - 1);
        SelectThing.Clear();
        selectIndex = -1;
        SetCurMulSelect(false);
        UpdateAll();
    }

    /// <summary>
    /// 精灵装备的卸载操作
    /// </summary>
    public void OnClickUnEquip()
    {
        int nowSeverTime = Singleton.Instance.curServerTime;
        // curTime is updated even when no request is sent, so any second tap within the window is
        // dropped.
        if (nowSeverTime - curTime < 2)//2秒内不可二次请求
        {
            return;
        }
        curTime = nowSeverTime;
        if (SelectThing.Count >= 1 && SelectThing[0].IndexOf(EQUIP_ID) != -1)
        {
            string epid = SelectThing[0].ToArray('_')[1];
            //判断是否可以卸载装扮
            User_equippet eu = DataPort.equippet.GetListUserEquipPet(false).Find(d => d.id == int.Parse(epid));
            // Unequip is sent only when the piece is on a pet, and the list is rebuilt when the
            // server replies.
            if (eu != null && eu.position > 0)
            {
                JsonData json = new JsonData();
                json["eid"] = epid;
                SocketController.api("EquipPet.equip_drop", json, (dd) =>
                {
                    UpdateAll();
                });
            }
        }
    }
    //小精灵装备装备操作
    public void OnClickEquip()
    {
        int nowSeverTime = Singleton.Instance.curServerTime;
        if (nowSeverTime - curTime < 2)//2秒内不可二次请求
        {
            return;
        }
        curTime = nowSeverTime;
        if (SelectThing.Count >= 1 && SelectThing[0].IndexOf(EQUIP_ID) != -1)
        {
            string epid = SelectThing[0].ToArray('_')[1];
            //判断是否可以装备
            User_equippet eu = DataPort.equippet.GetListUserEquipPet(false).Find(d => d.id == int.Parse(epid));
            // Equip is sent only for an unequipped piece, targeting Data.petid.
            if (eu != null && eu.position == 0)
            {
                JsonData json = new JsonData();
                json["eid"] = epid;
                json["pid"] = Data.petid;
                SocketController.api("EquipPet.equip", json, (dd) =>
                {
                    UpdateAll();
                });
            }
        }
    }

    /// <summary>
    /// 道具打开炼化页面
    /// </summary>
    public void OnClickCheck()
    {
        if (!isMulselect)
        {
            // Works only in single-select mode; strs[1] is the item id from "i_<id>_<copy>", used
            // to look up the bag entry.
            int index = SelectThing.FindIndex(d => d.IndexOf(ITEM_ID) != -1);
            if (index != -1)
            {
                string[] strs = SelectThing[index].ToArray('_');
                User_item ui = DataPort.item.GetUserBag(int.Parse(strs[1]));
                if (ui != null)
                {
                    EquipPetCheckVo vo = new EquipPetCheckVo();
                    vo.bitem = ui.BaseItem;
                    MainController.OpenUI("EquipPetCheck", null, vo, true, false, (o) =>
                    {
                        UIView view = o.GetComponent<UIView>();
                        view.stateTransform[(int)ViewState.Hide].callAfterEnterState.AddListener(() =>
                        {
                            UpdateUIAfter();
                        });
                    });
                }
            }
        }
    }
}
