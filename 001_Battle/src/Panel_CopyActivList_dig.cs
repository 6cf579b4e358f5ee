/*
 * Shows the dig activity's stage list and its reward chest, and lets the player claim the chest
 * once the boss count is reached. Awake sets the fixed texts and wires the table delegates.
 * OnBeforeEnter must then take vo from DataPort.copyDig. After that, setData loads the stage rows
 * from the base_copyActivityDig table, and updateUI draws the counter, the cost and the chest
 * state. OnClickBoxPrize sends the claim to the server and, on success, replaces vo with the
 * returned record and redraws through the same setData path.
 */
using DG.Tweening;
using LitJson;
using DORVILIO.Walk;
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class Panel_CopyActivList_dig : MonoBehaviour {

    public static Panel_CopyActivList_dig single;

    [SerializeField]
    TextMeshProUGUI txt_title;

    [SerializeField]
    Text txt_title2;

    [SerializeField]
    Text txt_cost;

    [SerializeField]
    Text txt_times;

    [SerializeField]
    TableView view;
    [SerializeField]
    Cell_CopyActivInfoItem_dig cellRes;

    [SerializeField]
    Image box;
    [SerializeField]
    Sprite[] boxArr;
    [SerializeField]
    ParticleSystem fx_ready;
    [SerializeField]
    ParticleSystem fx_open;

    [SerializeField]
    GameObject BoxShow;
    [SerializeField]
    Text BoxShow_txtName;
    [SerializeField]
    Transform BoxShow_trans;
    [SerializeField]
    Button btn_prize;

    CommonCell BoxShow_cell;
    private List<Base_copyActivity_dig> listData;
    private User_copyActivity_dig vo;
    private ControllerNode controllerNode;

    private void Awake()
    {
        txt_title.text = Language.Get(29019);
        txt_title2.text = Language.Get(29011, new string[] { Panel_CopyActiv_dig.BossTimes.ToString() });
        cellRes.gameObject.SetActive(false);
        updataItemListView();
        // Only a ControllerNode added here is kept in controllerNode, so OnDestroy removes that
        // one and leaves alone any component that was already on the object.
        ControllerNode controller = gameObject.GetComponent<ControllerNode>();
        if(controller == null)
        {
            controllerNode = gameObject.AddComponent<ControllerNode>();
        }     
    }
    private void Start()
    {
        // single stays null until Start has run.
        single = this;
    }

    public void OnBeforeEnter()
    {
        vo = DataPort.copyDig.userVo;
        setData();
    }
    public void OnAfterEnter()
    {

    }
    private void updataItemListView()
    {
        // These delegates read listData when the table asks for it, not now, so listData can still
        // be null here; ReloadData is only called after setData has filled it.
        view.delegateNumberOfCells = (t) => {
            return listData.Count;
        };
        view.delegateSizeOfIndex = (t, i) => {
            return 190;
        };
        view.delegateTransformOfIndex = (t, i) => {
            RectTransform tran = t.DequeueReusabelCell(i);
            Cell_CopyActivInfoItem_dig cell;
            if (tran == null)
            {
                cell = Instantiate(cellRes);
                cell.gameObject.SetActive(true);
                tran = cell.GetComponent<RectTransform>();
            }
            else
            {
                cell = tran.gameObject.GetComponent<Cell_CopyActivInfoItem_dig>();
            }
            // Each row is 190 units tall and always gets 0 as its second argument; reused cells
            // are refilled here, so row contents come only from listData.
            cell.setData(listData[i], 0);
            return tran;
        };
    }
    private void setData()
    {
        listData = M.BaseISingleton<DB.DBManager>.I.DBH.SelectDB<Base_copyActivity_dig>("base_copyActivityDig", string.Empty, "id ASC");
        view.ReloadData(-1);
        updateUI();
    }
    /// <summary>
    /// Needs vo to be set, so it runs only after OnBeforeEnter or after a successful claim.
    /// </summary>
    private void updateUI()
    {
        txt_times.text = string.Format("{0}/{1}", vo.num, Panel_CopyActiv_dig.BossTimes);
        txt_cost.text = Func.Obj2StringNumber(vo.baseData.costChange);
        BoxShow_cell = CommonCell.Create(BoxShow_trans, new CommonCellData(vo.baseData.award_Box));
        BoxShow_txtName.text = BoxShow_cell.Data.name;
        // isBox is tested first, so a claimed chest shows the opened sprite even when num has
        // reached BossTimes. With BossTimes 3: num 1 and isBox 0 give the closed, frozen chest;
        // num 3 and isBox 0 give the ready chest with effects and an active button; num 3 and
        // isBox 1 give the opened, frozen chest.
        if (vo.isBox == 1)
        {
            box.sprite = boxArr[2];
            // Playing the open clip at time 0 with speed 0 holds the chest on the clip's first
            // frame.
            box.gameObject.GetComponent<Animator>().PlayInFixedTime("baoxiang_open",0,0.0f);
            box.gameObject.GetComponent<Animator>().speed = 0;
            box.gameObject.SetActive(true);
            fx_open.gameObject.SetActive(false);
            fx_ready.gameObject.SetActive(false);
            btn_prize.interactable = false;
            Func.SetGrey(btn_prize.gameObject, true,true);
        }
        else if (vo.num < Panel_CopyActiv_dig.BossTimes)
        {
            box.sprite = boxArr[0];
            box.gameObject.GetComponent<Animator>().PlayInFixedTime("baoxiang_open", 0, 0.0f);
            box.gameObject.GetComponent<Animator>().speed = 0;
            box.gameObject.SetActive(true);
            fx_open.gameObject.SetActive(false);
            fx_ready.gameObject.SetActive(false);
            btn_prize.interactable = false;
            Func.SetGrey(btn_prize.gameObject, true, true);
        }
        else
        {
            box.sprite = boxArr[1];
            // Speed 1 lets the animator run on from its current state; no clip is restarted here.
            box.gameObject.GetComponent<Animator>().speed = 1;
            box.gameObject.SetActive(true);
            fx_open.gameObject.SetActive(true);
            fx_ready.gameObject.SetActive(true);
            btn_prize.interactable = true;
            Func.SetGrey(btn_prize.gameObject, false, true);
        }
    }
    public void OnClickClose()
    {
        UIViewSwitcher.LoadToState(transform.parent, "CopyActiv_dig", ViewState.Show, UIViewPipeline.Get("CopyActiv_dig", false));
        UIViewSwitcher.SetState("CopyActivList_dig", ViewState.Hide);
    }

    public void OnClickHelp()
    {      
        DataPort.tip.ViewExplain(Panel_CopyActiv_dig.Explain);       
    }
    public void OnClickBoxShow()
    {
        BoxShow.SetActive(true);
    }
    public void OnClickBoxHide()
    {
        BoxShow.SetActive(false);
    }
    public void OnClickBoxPrize()
    {
        // The count is checked before the claimed flag, so a player below BossTimes sees the 29012
        // tip even if isBox is set.
        if (vo.num < Panel_CopyActiv_dig.BossTimes)
        {
            DataPort.tip.ViewSys(Language.Get(29012),false);
            return;
        }
        if (vo.isBox == 1)
        {
            DataPort.tip.ViewSys(Language.Get(29013),false);
            return;
        }
        //领取奖励发送数据
        JsonData data = new JsonData();
        data["copyID"] = vo.copyID;
        SocketController.api("CopyActivityDig.GetBoxPrize", data, (p) => {
            // A reply without ok, or with ok other than 1, changes nothing on screen.
            if (p.Contains("ok"))
            {
                if ((int)p["ok"] == 1)
                {
                    // The server's record replaces vo before setData runs, so updateUI redraws the
                    // chest from the new isBox and num.
                    vo = new User_copyActivity_dig(p["user_copyActivityDig"]);
                    setData();
                    BoxShow.SetActive(false);
                    DataPort.tip.ViewTipUp((string)p["award"]);
                }
            }
        }); 

    }

    private void OnDestroy()
    {
        if (controllerNode != null)
        {
            Destroy(controllerNode);
        }
        controllerNode = null;
    }
}
