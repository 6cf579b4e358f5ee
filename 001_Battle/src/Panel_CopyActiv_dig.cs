/*
 * Digging activity panel showing a 16-cell grid, a progress counter toward a reward box, and buy,
 * refresh and claim actions. OnBeforeEnter registers single and requests the player's state from
 * the server. When the reply carries that state, it is loaded into DataPort.copyDig and updateUI
 * redraws from it. Every later action follows the same path: a server call, then a Load into
 * DataPort.copyDig, then a redraw. The version's digType chooses which counter is visible, where
 * BossTimes comes from and whether the refresh tip can show.
 */
using UnityEngine;
using System;
using LitJson;
using System.Collections.Generic;
using UnityEngine.UI;
using System.Globalization;
using TMPro;

public class Panel_CopyActiv_dig : MonoBehaviour
{
    public static Panel_CopyActiv_dig single;
    /// <summary>
    /// Explanation ID handed to DataPort.tip.ViewExplain by OnClickHelp.
    /// </summary>
    public static int Explain = 3;

    [SerializeField]
    private TextMeshProUGUI txt_title;
    [SerializeField]
    private Text txt_title2;
    [SerializeField]
    private Text txt_cost;
    [SerializeField]
    private Text txt_times;
    [SerializeField]
    private Cell_CopyActiv_dig pref;
    [SerializeField]
    private Transform content;
    [SerializeField]
    private Image box;
    [SerializeField]
    private Sprite[] boxArr;
    [SerializeField]
    private ParticleSystem fx_ready, fx_open;
    [SerializeField]
    private GameObject tip;
    [SerializeField]
    private Text txt_num;
    [SerializeField]
    private CellItemList cellItemList;
    [SerializeField]
    private GameObject BoxShow;
    [SerializeField]
    private Text BoxShow_txtName;
    [SerializeField]
    private Transform BoxShow_trans;
    [SerializeField]
    private Button btn_prize;
    [SerializeField]
    private TextMeshProUGUI txt_refresh;

    /// <summary>
    /// Reward-box preview cell. It is kept so the next redraw can Clear it before creating a new
    /// one.
    /// </summary>
    private CommonCell BoxShow_cell;
    public List<Cell_CopyActiv_dig> listCopy = new List<Cell_CopyActiv_dig>();
    /// <summary>
    /// Number of grid cells that updateUI creates and fills; index i is passed to each cell's
    /// setData.
    /// </summary>
    int total = 16;

    [SerializeField]
    private GameObject obj_useCur;//当前章节最大数量    
    [SerializeField]
    private GameObject obj_useDig;//剩余可挖次数
    [SerializeField]
    private LanguageLabel txt_digNum;//剩余可挖次数

    public static int BossTimes
    {
        // The normal type uses 15; new2 reads kill_boss_dig from base config; any other type also
        // falls back to 15.
        get
        {
            switch (VersionInit.Instance.versionVo.digType)
            { 
                case VersionEnum.DigType.normal:
                    return 15;
	            case VersionEnum.DigType.new2:
                    return DataPort.BaseInit.kill_boss_dig;
                default:
                    break;
            }
            return 15;
        }
    }

    private void Awake()
    {
        // The normal type shows obj_useCur and hides obj_useDig, new2 does the reverse, and any
        // other type leaves both as authored.
        switch (VersionInit.Instance.versionVo.digType)
        {
            case VersionEnum.DigType.normal:
                if (obj_useCur != null)
                { 
                    obj_useCur.SetActive(true);
                }
                if (obj_useDig != null)
                { 
                   obj_useDig.SetActive(false);
                }
                break;
            case VersionEnum.DigType.new2:
               obj_useCur.SetActive(false);
                obj_useDig.SetActive(true);
                break;
            default:
                break;
        }    
    }

    void OnValueChanged(User_copyActivity_dig ucd)
    {

    }

    public void OnBeforeEnter()
    {
        if (CopySelectMapV2.single)
        {
            CopySelectMapV2.single.onUISetEffShow(false);
        }
        single = this;
        // The panel is only redrawn when the reply contains "user_copyActivityDig"; otherwise the
        // previous view stays.
        SocketController.api("CopyActivityDig.initCopyActivity", null, delegate(JsonData data)
         {

             if (data.Contains("user_copyActivityDig"))
             {
                 DataPort.copyDig.Load(data["user_copyActivityDig"]);
                 setData();
             }
         });
    }

    public void updateUI()
    {        
        if (DataPort.copyDig.userVo != null)
        {
            // The grid is built once on the first redraw, with each cell parented under content
            // without keeping world position. Later redraws reuse the cells by index, so listCopy
            // must still hold total entries.
            if (listCopy.Count == 0)
            {
                for (int i = 0; i < total; i++)
                {
                    Cell_CopyActiv_dig cell = Instantiate(pref);
                    cell.transform.SetParent(content, false);
                    listCopy.Add(cell);
                    listCopy[i].setData(DataPort.copyDig.userVo,i);
                }
                content.gameObject.SetActive(true);
            }
            else
            {
                for (int i = 0; i < total; i++)
                {
                    listCopy[i].setData(DataPort.copyDig.userVo, i);
                }
            }
            txt_cost.text = Func.Obj2StringNumber(DataPort.copyDig.userVo.baseData.costDig);
            txt_refresh.text = Language.Get(29006, new string[] { Func.Obj2StringNumber(DataPort.copyDig.userVo.baseData.costRefresh.ToString()) });
            txt_title.text = DataPort.copyDig.userVo.baseData.name;
            txt_title2.text = Language.Get(29011, new string[] { BossTimes.ToString() });
            // Progress is shown as done/target; for example num 7 with BossTimes 15 gives "7/15".
            txt_times.text = DataPort.copyDig.userVo.num + "/" + BossTimes;
            // awardShow is a comma-separated list handed to the item list.
            cellItemList.setData(DataPort.copyDig.userVo.baseData.awardShow, ',');

            switch (VersionInit.Instance.versionVo.digType)
            {
                case VersionEnum.DigType.normal:
                    // In the normal type the tip shows only when isDouble is 1 and refresh is
                    // above 0. Its text is Language 29007 followed by the refresh count.
                    if (DataPort.copyDig.userVo.isDouble == 1)
                    {
                        if (DataPort.copyDig.userVo.refresh > 0)
                        {
                            tip.SetActive(true);
                            txt_num.text = Language.Get(29007) + Func.Obj2StringNumber(DataPort.copyDig.userVo.refresh);
                        }
                        else
                        {
                            tip.SetActive(false);
                        }
                    }
                    else
                    {
                        tip.SetActive(false);
                    }
                    break;
	            case VersionEnum.DigType.new2:
                    tip.SetActive(false);
                    break;
                default:
                    break;
            }
            // The previous cell goes back to its pool and a new one is created under BoxShow_trans on every refresh.
            if (BoxShow_cell != null)
            {
                BoxShow_cell.Clear();
            }
            BoxShow_cell = CommonCell.Create(BoxShow_trans, new CommonCellData(DataPort.copyDig.userVo.baseData.award_Box));
            BoxShow_txtName.text = BoxShow_cell.Data.name;
            // The box has three states. Claimed (isBox 1) uses sprite 2, and not yet reached (num
            // below BossTimes) uses sprite 0; in both, the effects are off and the button is
            // greyed. Otherwise it is ready: sprite 1, running animation, effects on and the
            // button enabled. For example, BossTimes 15, num 15 and isBox 0 gives the ready state.
            if (DataPort.copyDig.userVo.isBox == 1)//已领取
            {
                box.sprite = boxArr[2];
                // Starting "baoxiang_open" at time 0 and then setting speed 0 holds the animation
                // on its first frame.
                box.gameObject.GetComponent<Animator>().PlayInFixedTime("baoxiang_open", 0, 0f);
                box.gameObject.GetComponent<Animator>().speed = 0f;
                box.gameObject.SetActive(true);
                fx_open.gameObject.SetActive(false);
                fx_ready.gameObject.SetActive(false);
				btn_prize.interactable = false;
				Func.SetGrey(btn_prize.gameObject);
            }
            else
            {
                if (DataPort.copyDig.userVo.num < BossTimes)//未到目标次数
                {
                    box.sprite = boxArr[0];
                    box.gameObject.GetComponent<Animator>().PlayInFixedTime("baoxiang_open", 0, 0f);
                    box.gameObject.GetComponent<Animator>().speed = 0f;
                    box.gameObject.SetActive(true);
                    fx_open.gameObject.SetActive(false);
                    fx_ready.gameObject.SetActive(false);
					btn_prize.interactable = false;
					Func.SetGrey(btn_prize.gameObject);
                }
                else//未领取
                {
                    box.sprite = boxArr[1];
                    // Speed 1 lets the animator run from wherever it currently is; no clip is
                    // restarted in this branch.
                    box.gameObject.GetComponent<Animator>().speed = 1f;
                    box.gameObject.SetActive(true);
                    fx_open.gameObject.SetActive(true);
                    fx_ready.gameObject.SetActive(true);
					btn_prize.interactable = true;
					Func.SetGrey(btn_prize.gameObject, false);
				}
            }
        }
        UpdateCostDig();
    }

    /// <summary>
    /// Only the new2 type has a dig counter. It shows remaining over initial tries, for example
    /// GetLeastNum 3 and num_refresh_dig 5 give "3/5".
    /// </summary>
    public void UpdateCostDig()
    {
        switch (VersionInit.Instance.versionVo.digType)
        {
            case VersionEnum.DigType.normal:
                break;
	        case VersionEnum.DigType.new2:
                int numInit = DataPort.BaseInit.num_refresh_dig;
                int numLeast = DataPort.copyDig.userVo.GetLeastNum();
                txt_digNum.text = Func.Obj2StringNumber(numLeast, -1) + "/" + Func.Obj2StringNumber(numInit, -1);
                break;
            default:
                break;
        }
    }

    public void setData()
    {
        updateUI();
    }

    /// <summary>
    /// When no extra purchase is allowed, tip 257 is shown and nothing is sent. Otherwise a confirm
    /// dialog lists the price, tries per purchase, purchases left and the limit, and confirming
    /// calls OnClickBuyTimes.
    /// </summary>
    public void OnClickAddTimes()
    {
        if (DataPort.copyDig.IsCanBuyExTimes() == false)
        {
            DataPort.tip.ViewSys(Language.Get(257));
            return;
        }
        else
        {
            TipDialogVo vo = new TipDialogVo();
            vo.isClickBackClose = true;
            vo.isAnswer = true;
            int buyLimit = DataPort.BaseInit.num_buy_dig;
            // Purchases left is the configured limit minus purchases made; for example num_buy_dig
            // 5 and buytimes 2 gives 3.
            int buysLeft = DataPort.BaseInit.num_buy_dig - DataPort.copyDig.userVo.buytimes;
            // cost_dig is split on ':' and the second part is parsed as the price. OnClickBuyTimes
            // parses it the same way.
            int price = Func.str2NumberInt(DataPort.BaseInit.cost_dig.ToArray(':', true)[1], NumberStyles.Any);
            int triesPerBuy = DataPort.BaseInit.num_add_dig;
            vo.content = Language.Get(256, new string[] { Func.Obj2StringNumber(price), Func.Obj2StringNumber(triesPerBuy), Func.Obj2StringNumber(buysLeft), Func.Obj2StringNumber(buyLimit) });
            vo.onEnter = delegate
            {
                OnClickBuyTimes();
            };
            DataPort.tip.ViewDialog(vo);
        }
    }

    public void OnClickBuyTimes()
    {
        int len = Func.str2NumberInt(DataPort.BaseInit.cost_dig.ToArray(':', true)[1], NumberStyles.Any);
        // The player's spar is checked against that price before any request; if it is short, tip
        // 12042 shows and no call is made.
        if (DataPort.user.GetUser().spar < len)
        {
            DataPort.tip.ViewSys(Language.Get(12042));
            return;
        }
        JsonData jd = new JsonData();
        // The request carries an empty JsonData. The reply is loaded only if it contains
        // "user_copyActivityDig", but the panel is redrawn either way.
        SocketController.api("CopyActivityDig.buy", jd, delegate(JsonData data)
        {
            
            if (data.Contains("user_copyActivityDig"))
            {
                DataPort.copyDig.Load(data["user_copyActivityDig"]);
            }
            updateUI();
        });
    }

    public void OnClickClose()
    {
        UIViewSwitcher.SetState("CopyActiv_dig", ViewState.Hide);
    }

    public void OnClickBoxShow()
    {
        BoxShow.SetActive(true);
    }

    public void OnClickBoxHide()
    {
        BoxShow.SetActive(false);
    }

    public void OnClickChange()
    {
        // Opens "CopyActivList_dig" under the same parent with whatever UIViewPipeline holds for
        // it, then hides this view.
        UIViewSwitcher.LoadToState(this.transform.parent, "CopyActivList_dig", ViewState.Show, UIViewPipeline.Get("CopyActivList_dig"), false, false, false);
        UIViewSwitcher.SetState("CopyActiv_dig", ViewState.Hide);
    }
    public void OnClickHelp()
    {
        DataPort.tip.ViewExplain(Explain);
    }

    //领取宝箱
    public void OnClickBoxPrize()
    {
        // Two local guards come before any request: progress below BossTimes shows tip 29012, and
        // an already-claimed box shows tip 29013.
        if (DataPort.copyDig.userVo.num < BossTimes)
        {
            DataPort.tip.ViewSys(Language.Get(29012));
            return;
        }
        if (DataPort.copyDig.userVo.isBox == 1)
        {
            DataPort.tip.ViewSys(Language.Get(29013));
            return;
        }
        {
            JsonData jd = new JsonData();
            jd["copyID"] = DataPort.copyDig.userVo.copyID;
            SocketController.api("CopyActivityDig.GetBoxPrize", jd, delegate(JsonData data)
            {
                // The reply is used only when "ok" exists and equals 1. State is then reloaded,
                // the grid redrawn, the preview hidden and the "award" string shown.
                if (false == data.Contains("ok")) 
                {
                    return;
                }
                if ((int)data["ok"] != 1)
                {
                    return;
                }
                DataPort.copyDig.Load(data["user_copyActivityDig"]);
                setData();
                BoxShow.SetActive(false);
                DataPort.tip.ViewTipUp((string)data["award"]);
            });
        }    
    }

    public void OnClickRefresh()
    {
        // The refresh check compares gold against costRefresh, the refresh cost.
        if (DataPort.user.data.gold < DataPort.copyDig.userVo.baseData.costRefresh)
        {
            DataPort.tip.ViewSys(Language.Get(29014));
        }
        else
        {
            // With no pending cell, the refresh is sent at once. Otherwise a confirm dialog (text
            // 29015, buttons 29016 and 29017) runs refreshCopyActivity on confirm.
            if (checkStatus() == false)
            {
                refreshCopyActivity();
            }
            else
            {
                TipDialogVo vo = new TipDialogVo();
                vo.content = Language.Get(29015);
                vo.isAnswer = true;
                vo.enterBtnName = Language.Get(29016);
                vo.cancelBtnName = Language.Get(29017);
                vo.onEnter = refreshCopyActivity;
                DataPort.tip.ViewDialog(vo);
            }
        }
    }

    /// <summary>
    /// Walks the cells by typeArr index and reads statusArr at the same index. It returns true on
    /// the first cell matching any of three cases: status 0; type 1 with status 2; or type 2 or 3
    /// with status 1. For example, type "3" with status "1" returns true. int.Parse throws
    /// FormatException on a non-numeric entry.
    /// </summary>
    bool checkStatus()
    {
        bool tip = false;
        for (int i = 0; i < DataPort.copyDig.userVo.typeArr.Length; i++)
        {            
            if (int.Parse(DataPort.copyDig.userVo.statusArr[i]) == 0)//没打
            {
                tip = true;
                break;
            }
            else if (int.Parse(DataPort.copyDig.userVo.typeArr[i]) == 1 && int.Parse(DataPort.copyDig.userVo.statusArr[i]) == 2)//输了
            {
                tip = true;
                break;
            }
            else if (int.Parse(DataPort.copyDig.userVo.typeArr[i]) == 2 || int.Parse(DataPort.copyDig.userVo.typeArr[i]) == 3)
            { if (int.Parse(DataPort.copyDig.userVo.statusArr[i]) == 1 )  { tip = true; break; }
                
            }
        }
        return tip;
    }

    void refreshCopyActivity()
    {
        JsonData jd = new JsonData();
        jd["copyID"] = DataPort.copyDig.userVo.copyID;
        // Only an "ok" of 1 reloads and redraws. Any extra awards in a non-empty "addWards" string
        // are then shown in the award list.
        SocketController.api("CopyActivityDig.RefreshCopyActivity", jd, delegate(JsonData data)
        {
            if (data.Contains("ok"))
            {
                if ((int)data["ok"] == 1)
                {
                    DataPort.copyDig.Load(data["user_copyActivityDig"]);
                    setData();
                    if (data.Contains("addWards") && !((string)data["addWards"]).Equals(string.Empty)) 
                    {
                        DataPort.tip.ViewAwardList((string)data["addWards"], null);
                    }
                }
                else
                {
                    return;
                }
            }
        }); 
    }

    private void OnDestroy()
    {
        // WeakTip is notified with "DigClose" and the map effects come back. Then each grid cell
        // is destroyed and listCopy is emptied and set to null.
        WeakTip.onClickBtnNext(null,"DigClose");
        if (CopySelectMapV2.single)
        {
            CopySelectMapV2.single.onUISetEffShow(true);
        }
        foreach (Cell_CopyActiv_dig cell in listCopy)
        {
            Destroy(cell.gameObject);
        }
        listCopy.Clear();
        listCopy = null;
    }
}
