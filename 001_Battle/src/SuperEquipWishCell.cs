/*
 * Renders one wish entry for an artifact and turns its button into a small state machine. UpdateUI
 * shows the time and reward texts, then either locks the entry when the artifact level is below
 * Data.open or calls HandlerOpen. HandlerOpen reads the user's running and finished wish logs to
 * set CurStatus and the button text, and chooses between free-by-count and item cost.
 * OnClickBtnConfirm then acts on CurStatus and wishType, and hands the actual request to the owner
 * through OnClickBtnAction or OnClickGain.
 */
using GM;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using LitJson;
using System;
using TMPro;
using DB;

public class SuperEquipWishCell : UIDataController<Base_artifact_wish>
{
    [SerializeField] private TextMeshProUGUI txt_time;
    [SerializeField] private RectTransform trans_mustGet, trans_rateGet;
    [SerializeField] private TextMeshProUGUI txt_mustGetNum;
    [SerializeField] private GameObject pre_matCell; // 材料预设
    [SerializeField] private Transform tran_container; //材料容器
    [SerializeField] private Sprite[] sprits;

    private CommonCell cell_mustGet, cell_rateGet;

    private List<WishCellMatrial> listMat;

    private const int FreeBYTimes = 1;
    private const int FreeByGoods = 2;

    /// <summary>
    /// Stays -1 until HandlerOpen chooses a mode; if Data.free is positive but userWish is null, it
    /// keeps whatever value it had before.
    /// </summary>
    private int wishType = -1; // 1:免费，2:道具
    public Action<int> OnClickBtnAction;
    public Action<Base_artifact_wish> OnClickGain;

    // 按钮状态图片
    [SerializeField] private Sprite[] imgButton;
    [SerializeField] private string[] fontStyle;
    [SerializeField] private Sprite[] imgStyle; // 碎片背景
    [SerializeField] private Button btn_click;
    [SerializeField] private TextMeshProUGUI txt_btnClick;
    [SerializeField] private TextMeshProUGUI txt_free;
    [SerializeField] private GameObject obj_non;
    [SerializeField] private Image img_art;
    [SerializeField] private TextMeshProUGUI txt_open;
    /// <summary>
    /// Values set here: 0 can wish, 2 another wish is running or waiting to be claimed, 3 locked, 4
    /// this entry's reward can be claimed; it is -1 until UpdateUI runs.
    /// </summary>
    private int curStatus = -1;
    /// <summary>
    /// Both accessors log the artifact id with the status, so every read in OnClickBtnConfirm also
    /// writes a log line.
    /// </summary>
    private int CurStatus {
        get {
            Debug.Log("Get:" + Data.aid + " " + curStatus);
            return curStatus;
        }
        set {
            curStatus = value;
            Debug.Log("Set:" + Data.aid + " " + curStatus);
        }
    }

    // 按钮状态
    // 0 可祈福
    // 3 未激活
    // 4 领取奖励

    void Start()
    {

    }

    void Update()
    {

    }

    public override void UpdateUI()
    {
        base.UpdateUI();

        txt_time.text = Language.Get(10035, new string[] { Data.time.ToString() });

        // mustOP is split on ':' and only the second part is shown; an input such as a:500 shows +
        // followed by 500 after number formatting.
        var ss = Data.mustOP.ToArray(':', true, true);

        txt_mustGetNum.text = "+" + Func.Obj2StringNumber(ss[1]);


        if (cell_rateGet == null)
        {
            // The rate cell is created once and reused on later refreshes; only its Data is
            // replaced.
            cell_rateGet = CommonCell.Create(trans_rateGet);
        }

        // Only the first '|'-separated entry of rateOP is shown.
        string[] ss2 = Data.rateOP.ToArray('|', true, true);
        cell_rateGet.Data = new CommonCellData(ss2[0]);

        // 达到的装备
        User_artifact art = DataPort.artifact.GetUserAritfact(Data.aid);//装备
        // The entry is locked when its open level exceeds the artifact level, e.g. open 5 with
        // level 4.
        if (Data.open > art.lv)
        {
            //未达到条件
            Func.SetGrey(txt_time.gameObject, true);
            //隐藏按钮
            btn_click.gameObject.SetActive(false);
            //隐藏材料
            tran_container.gameObject.SetActive(false);
            txt_free.gameObject.SetActive(false);
            obj_non.SetActive(true);
            //替换图标
            Base_artifact data = DBManager.I.DBH.SelectFirstDB<Base_artifact>("base_artifact", "id = " + Data.aid);
            Sprite spr = null;
            string artName = Data.aid + "_" + Data.open;
            // Looks for a sprite named aid_open, e.g. 2_5. The last match wins, and the image is
            // set to null when nothing matches.
            for (int i = 0; i < sprits.Length; i++)
            {
                if (sprits[i].name.Equals(artName))
                {
                    spr = sprits[i];
                }
            }
            img_art.sprite = spr;
            CurStatus = 3;
            // The text shows the artifact name and open - 1, so open 5 is shown as 4.
            txt_open.text = Language.Get(10036, new string[] { data.name, (Data.open - 1).ToString() });
        }
        else
        {
            Func.SetGrey(txt_time.gameObject, false);
            HandlerOpen();
        }
    }

    private void HandlerOpen()
    {
        btn_click.gameObject.SetActive(true);
        obj_non.SetActive(false);
        //translate按钮文字
        User_artifact_wish_log wishInWishing = DataPort.artifact.GetUserArtifactWishOnWishing();
        User_artifact_wish_log wishInWished = DataPort.artifact.GetUserArtifactWishOnWished();
        // A finished wish waiting to be claimed takes priority over a running one. Only the entry
        // that matches both aid and id gets status 4.
        if (wishInWished != null)
        {
            Func.SetGrey(btn_click.gameObject, false);
            btn_click.enabled = true;
            if (wishInWished.BaseData.aid == Data.aid && wishInWished.BaseData.id == Data.id)
            {
                txt_btnClick.text = Language.Get(10054);
                CurStatus = 4;
            }
            else
            {
                txt_btnClick.text = Language.Get(10038);
                CurStatus = 2;
            }
        }
        else if (wishInWishing != null)
        {
            // Only the running entry itself has its button disabled and greyed. Other entries stay
            // clickable but get status 2, which only shows a message.
            if (wishInWishing.BaseData.aid == Data.aid && wishInWishing.BaseData.id == Data.id)
            {
                //灰色状态
                btn_click.enabled = false;
                txt_btnClick.text = Language.Get(10037); 
                Func.SetGrey(btn_click.gameObject, true);
            }
            else
            {
                btn_click.enabled = true;
                txt_btnClick.text = Language.Get(10038);
                Func.SetGrey(btn_click.gameObject, false);
            }
            CurStatus = 2;
        }
        else
        {
            btn_click.enabled = true;
            txt_btnClick.text = Language.Get(10038);
            Func.SetGrey(btn_click.gameObject, false);
            CurStatus = 0;
        }
        // Entries with a free allowance use a shared count: left = wishFree - free2, e.g. 3 - 1 =
        // 2 free uses shown. At 0 or below, the item cost list is shown instead.
        if (Data.free > 0)
        {
            User_artifact_wish userWish = DataPort.artifact.userWish;
            if (userWish != null)
            {
                int left = DataPort.BaseInit.wishFree - userWish.free2;
                if (left > 0)
                {
                    txt_free.gameObject.SetActive(true);
                    tran_container.gameObject.SetActive(false);
                    txt_free.text = Language.Get(10039, new string[] { left.ToString(), Data.free.ToString() });
                    wishType = FreeBYTimes;
                }
                else
                {
                    wishType = FreeByGoods;
                    txt_free.gameObject.SetActive(false);
                    tran_container.gameObject.SetActive(true);
                    HandlerCostData(Data.cost);
                }
            }
        }
        else
        {
            txt_free.gameObject.SetActive(false);
            tran_container.gameObject.SetActive(true);
            wishType = FreeByGoods;
            HandlerCostData(Data.cost);
        }
    }

    /// <summary>
    /// Acts only when userWish exists. Below wishMax it asks for confirmation with the remaining
    /// count (wishMax - wish) and passes StartWish as the confirm callback. At or above wishMax it
    /// only shows a notice.
    /// </summary>
    private void OnBeforeWish(Action StartWish)
    {

        //前置判断
        User_artifact_wish userWish = DataPort.artifact.userWish;
        int maxWish = DataPort.BaseInit.wishMax;
        if (userWish != null)
        {
            if (userWish.wish < maxWish)
            {
                DataPort.tip.ViewAnswer(Language.Get(190, new string[] { (maxWish - userWish.wish).ToString(), maxWish.ToString() }), StartWish);
            }
            else
            {
                DataPort.tip.ViewSys(Language.Get(191));
            }
        }
    }

    //开始祈福
    private void StartWish()
    {
        // Sends Data.id, the wish entry id, to the owner, which issues the server request.
        if (OnClickBtnAction != null)
        {
            OnClickBtnAction(Data.id);
        }
    }

    /// <summary>
    /// 点击祈福按钮
    /// </summary>
    public void OnClickBtnConfirm() {
        // Status 3 (locked) and -1 match no case, so clicks in those states do nothing.
        switch (CurStatus) {
            case 0:
                // Item mode checks the bag against Data.cost before the confirmation step; nothing
                // is sent when items are short.
                if (wishType == FreeByGoods)
                {
                    bool isEnough = DataPort.artifact.IsUpgradeItemEnough(Data.cost);
                    if (!isEnough)
                    {
                        DataPort.tip.ViewSys(Language.Get(10033));
                        return;
                    }
                    else
                    {
                        OnBeforeWish(StartWish);
                    }
                }
                else if (wishType == FreeBYTimes)
                {
                    User_artifact_wish userWish = DataPort.artifact.userWish;
                    // The per-entry free counts are a comma list laid out in blocks of three per
                    // artifact: index = (aid - 1) * 3 + sort, e.g. aid 2, sort 1 gives index 4.
                    int left = int.Parse(userWish.free.ToArray(',', true, true)[(Data.aid - 1) * 3 + Data.sort]);
                    if (left <= 0)
                    {
                        DataPort.tip.ViewSys(Language.Get(10040));
                        return;
                    }
                    OnBeforeWish(StartWish);
                }
                break;
            case 2:
                // This is the default message. It is replaced with 10053 when the finished wish,
                // or the running wish if there is none, belongs to a different artifact.
                string message = Language.Get(10041);

                User_artifact_wish_log wishInWishing2 = DataPort.artifact.GetUserArtifactWishOnWishing();
                User_artifact_wish_log wishInWished2 = DataPort.artifact.GetUserArtifactWishOnWished();
                if (wishInWished2 != null)
                {
                    if (wishInWished2.BaseData.aid != Data.aid)
                    {
                        message = Language.Get(10053);
                    }
                    else
                    {
                        message = Language.Get(10041);
                    }
                }
                else
                {
                    if (wishInWishing2 != null)
                    {
                        if (wishInWishing2.BaseData.aid != Data.aid)
                        {
                            message = Language.Get(10053);
                        }
                    }
                }

                DataPort.tip.ViewSys(message);
                break;
            case 4:
                if(OnClickGain != null)
                {
                    // Passes the whole entry so the owner can request the reward for it.
                    OnClickGain(Data);
                }
                break;
        }
    }

    // 解析材料数据并赋值
    private void HandlerCostData(string data)
    {
        if (listMat == null)
        {
            listMat = new List<WishCellMatrial>();
        }
        string[] cost = data.ToArray(',', true, true);

        WishCellMatrialVo vo = null;
        WishCellMatrial wcm = null;

        // Material cells are pooled by index. Cells past the new cost count are hidden, existing
        // cells get the new cost string, and only the missing cells are instantiated under the
        // container.
        if (cost.Length < listMat.Count)
        {
            for (int i = cost.Length; i < listMat.Count; i++)
            {
                listMat[i].gameObject.SetActive(false);
            }
        }

        for (int i = 0; i < cost.Length; i++)
        {
            if (i < listMat.Count)
            {
                wcm = listMat[i];
                // The existing value object is updated in place and then assigned back through
                // Data below.
                vo = wcm.Data;
                vo.costData = cost[i];
            }
            else
            {
                var go = Instantiate(pre_matCell);
                wcm = go.GetComponent<WishCellMatrial>();

                vo = new WishCellMatrialVo();
                vo.costData = cost[i];

                go.transform.SetParent(tran_container, false);
                listMat.Add(wcm);
            }

            // Reactivates cells that an earlier, shorter cost list had hidden.
            if (!listMat[i].gameObject.activeSelf)
            {
                listMat[i].gameObject.SetActive(true);
            }

            wcm.Data = vo;
        }
    }

    private void OnDestroy()
    {
        // Clears the reward cells, destroys the pooled material objects, and drops both callbacks
        // so the cell no longer references the owner's handlers.
        if (cell_mustGet != null)
        {
            cell_mustGet.Clear();
        }

        cell_mustGet = null;

        if (cell_rateGet != null)
        {
            cell_rateGet.Clear();
        }

        cell_rateGet = null;

        if (listMat != null)
        {
            for (int i = 0; i < listMat.Count; i++)
            {
                Destroy(listMat[i].gameObject);
            }
            listMat.Clear();
        }
        listMat = null;

        OnClickGain = null;

        OnClickBtnAction = null;
    }

    private void SetButtonStyle(Text txt, Button btn, int value = default(int)) {
    }
}
