/*
 * Runs the GM shop: a TableView of GM level tabs, a grid of entries for the selected level, and a
 * VIP info panel. UpdateUI computes the tab count once, refreshes the VIP panel and asks
 * shopGM.InitAPI for data. Its callback picks the opening tab from Data.ShowGMPage once per
 * opening and rebuilds the tabs and grid. While the panel is enabled, shop value changes rebuild
 * the view and spar changes refresh the VIP panel.
 */
using DarkTonic.MasterAudio;
using LitJson;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using static GameCommon;

public class GMShopController : BaseGMShopController
{
    [SerializeField] private TableView tableView_tab;//大标签
    [SerializeField] private GameObject[] obj_prefs;//子页签
    [SerializeField] private GMShopCellListController shopCellList;
    [SerializeField] private GMShopInfo info;
    /// <summary>
    /// Tab index and GM group are the same number; it selects which entries the grid shows.
    /// </summary>
    private int curSelectPage = 0;
    private int maxGMLv = 0;
    private bool isGotBaseData = false;
    /// <summary>
    /// Set once the opening tab has been applied; OnUIClose clears it so the next opening reads
    /// ShowGMPage again.
    /// </summary>
    public bool IsinitPage = false;//是否已经修改打开选择页签

    protected override void OnEnable()
    {
        base.OnEnable();
        // These subscriptions are paired with removals in OnDisable, so a disabled panel gets no
        // updates.
        DataPort.exchange.shopGM.OnValueChanged += OnUpdateShopItem;
        DataPort.user.data.OnSparChange += OnSparChange;
    }
    protected override void OnDisable()
    {
        base.OnDisable();
        DataPort.exchange.shopGM.OnValueChanged -= OnUpdateShopItem;
        DataPort.user.data.OnSparChange -= OnSparChange;
    }

    private void OnSparChange()
    {
        this.UpdateVIPInfo();
    }

    protected override void Awake()
    {
        base.Awake();
        this.tableView_tab.delegateNumberOfCells = delegate (TableView t)
        {
            return maxGMLv;
        };
        this.tableView_tab.delegateSizeOfIndex = delegate (TableView t, int i)
        {
            return 103f;
        };
        // Recycled tab cells keep their click handler, so only newly instantiated ones are wired.
        // Every cell gets a fresh VO and is highlighted when its group is selected.
        this.tableView_tab.delegateTransformOfIndex = delegate (TableView t, int i)
        {
            RectTransform rt = t.DequeueReusabelCell(i);
            GMShopPageCell item;
            if (rt == null)
            {
                rt = Instantiate(obj_prefs[0]).gameObject.GetComponent<RectTransform>();
                item = rt.gameObject.GetComponent<GMShopPageCell>();
                item.OnClickPage = this.OnClickChangePage;
            }
            else
            {
                item = rt.gameObject.GetComponent<GMShopPageCell>();
            }
            GMShopPageCellVo vo = new GMShopPageCellVo();
            vo.group = i;
            item.Data = vo;
            item.SetCurrStatus(curSelectPage == vo.group);
            return rt;
        };
    }
    /// <summary>
    /// Computes the tab count first if it is still unknown, so ReloadData sees a real count.
    /// </summary>
    private void OnUpdateShopItem(List<User_shop_gm> obj)
    {
        if (!isGotBaseData)
        {
            GetBaseData();
        }
        this.UpdateUIView();
    }
    public override void UpdateUI()
    {
        base.UpdateUI();
        if (!isGotBaseData)
        {
            GetBaseData();
        }
        this.UpdateVIPInfo();
        DataPort.exchange.shopGM.InitAPI(null, DataCallBack);
    }
    private void OnClickChangePage(GMShopPageCellVo vo)
    {
        int p = vo.group;
        // Clicking the current tab does nothing.
        if (p == this.curSelectPage)
        {
            return;
        }
        this.curSelectPage = p;
        this.UpdateUIView();
    }
    private void GetBaseData()
    {
        if (!isGotBaseData)
        {
            // maxGMLv is one more than the highest gm_lv, since tabs start at group 0: gm_lv
            // values 1, 3 and 2 give 4 tabs. With no positive gm_lv it stays 0 and an error is
            // logged.
            List<Base_vip> listTemp = DataPort.vip.ListBase.FindAll((Base_vip d) => { return d.gm_lv > 0; });
            listTemp.Sort((Base_vip x, Base_vip y) => { return y.gm_lv.CompareTo(x.gm_lv); });
            if (listTemp.Count > 0)
            {
                maxGMLv = listTemp[0].gm_lv + 1;
            }
            else
            {
                Debug.LogError("base_vip的gm_lv数据填写错误");
            }
            isGotBaseData = true;
        }
    }
    private void SetCurOpenPage()
    {
        if (!IsinitPage)
        {
            curSelectPage = Data.ShowGMPage;
            IsinitPage = true;
        }
    }
    private void DataCallBack(JsonData jd)
    {
        this.SetCurOpenPage();
        this.UpdateUIView();
    }
    private void UpdateUIView()
    {
        // The grid is rebuilt and scrolled to the top on every view update.
        this.tableView_tab.ReloadData();
        int selectGM = this.curSelectPage;
        List<Base_Shop_GM> list = DataPort.exchange.shopGM.ListBaseShopGM.FindAll(delegate (Base_Shop_GM d) { return d.group_gm == selectGM; });
        shopCellList.SetData(list);
        shopCellList.ReloadToTop();
    }
    private void UpdateVIPInfo()
    {
        // The first call gives the panel a new VO; later calls just refresh it.
        if (info.Data == null)
        {
            GMShopInfoVo vo = null;
            vo = new GMShopInfoVo();
            info.Data = vo;
        }
        else
        {
            info.UpdateUI();
        }
    }
    public override void OnDestroy()
    {
        base.OnDestroy();
    }

    public void OnClickVIP()
    {
        // The shop grid is hidden while the opened view is shown and shown again when it hides.
        MainController.OpenUI("Charge", null, null, false, false, delegate (GameObject o)
        {
            UIView uiView = o.GetComponent<UIView>();
            uiView.stateTransform[(int)ViewState.Show].callAfterEnterState.AddListener(
                delegate ()
                {
                    this.shopCellList.gameObject.SetActive(false);
                }
                );
            uiView.stateTransform[(int)ViewState.Hide].callAfterEnterState.AddListener(
                delegate ()
                {
                    this.shopCellList.gameObject.SetActive(true);
                }
                );
        });
    }
    public void OnClickCharge()
    {
        // Unlike OnClickVIP, this hides the grid at once, before the view opens.
        this.shopCellList.gameObject.SetActive(false);
        MainController.OpenUI("VIP", null, null, false, false, delegate (GameObject o)
        {
            UIView uiView = o.GetComponent<UIView>();
            uiView.stateTransform[(int)ViewState.Show].callAfterEnterState.AddListener(
                delegate ()
                {
                    this.shopCellList.gameObject.SetActive(false);
                }
                );
            uiView.stateTransform[(int)ViewState.Hide].callAfterEnterState.AddListener(
                delegate ()
                {
                    this.shopCellList.gameObject.SetActive(true);
                }
                );
        });
    }
    public override void OnUIClose()
    {
        base.OnUIClose();
        IsinitPage = false;
    }
}
