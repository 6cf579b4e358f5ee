/*
 * Shows the tower ranking list, the player's own rank and box reward, and a button to claim the
 * box. OnBeforeShow takes a TowerRankVO from the view pipeline, sets the static instance and calls
 * setData. setData loads the ranking table once, pads the list to rankNumMax rows, reloads the
 * list and then updataUI. Ranking table rows are found either by a rank range or by the first id
 * at or above a value. Claiming sends "Tower.GetAward". A reply that contains "boxaward" opens the
 * box view with that data, rereads the player's tower data and redraws the panel.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using M.Common;
using TMPro;
using DB;

namespace TowerUI {
public class TipTowerRanking : DataListController<RankingVo>
{
    [SerializeField]
    Text txt_time;
    [SerializeField]
    TextMeshProUGUI txt_timeTip;
    [SerializeField]
    GameObject timeTipObj;
    [SerializeField]
    TextMeshProUGUI txt_rank;
    [SerializeField]
    Text txt_lv;
    [SerializeField]
    Text txt_fight;
    [SerializeField]
    Text txt_layer;
    [SerializeField]
    Text txt_boxNum;
    [SerializeField]
    GameObject boxObj;
    [SerializeField]
    TextMeshProUGUI txt_tip;
    [SerializeField]
    Button btn_getBox;
    [SerializeField]
    TextMeshProUGUI txt_getBox;
    [SerializeField]
    GameObject noRankObj;

    [SerializeField]
    private CellItemList cellItemList;

    [SerializeField]
    Text txt_BoxMy;
    [SerializeField]
    GameObject txtBoxMyObj;


    User_tower voTower;
    TowerRankVO rankVo;

    public static TipTowerRanking instance;

    List<Base_towerRanking> listRankBase;
    /// <summary>
    /// The list is padded to this length, so ranks that nobody holds still show as numbered empty
    /// rows.
    /// </summary>
    int rankNumMax = 200;

    void Start()
    {
        this.txt_tip.gameObject.SetActive(false);        
        this.prefabCell.gameObject.SetActive(false);

    }
    public void updataTime(int currTime)
    {
        // The countdown is written only after setData has stored rank data. A negative time leaves
        // the old text in place.
        if (this.rankVo != null && currTime >= 0)
        {
            this.txt_time.text = Language.Get(27039) + Func.dateFormat("d/h/m/s", currTime);
        }
    }
    protected override void OnBeforeShow()
    {
        object obj = UIViewPipeline.Get("TipTowerRanking", false);
        if (obj == null)
            return;
        instance = this;
        this.setData(obj as TowerRankVO);
    }
    public void setData(TowerRankVO _obj)
    {
        if (listRankBase == null)
        {            
            // The table is loaded only on the first setData call and is released in OnDestroy.
            listRankBase = DBManager.I.DBH.SelectDB<Base_towerRanking>("base_tower_ranking", "1", string.Empty);
        }

        this.voTower = DataPort.tower.GetMainTower();
        this.rankVo = _obj;
        this.dataList = this.rankVo.list;
        if (this.rankVo.list.Count < this.rankNumMax)
        {
            // Example: with 150 real entries, i runs from 150 to 199 and adds placeholder rows for
            // ranks 151 to 200. With 200 or more entries, nothing is added.
            for (int i = this.rankVo.list.Count; i < this.rankNumMax; i++)
                this.dataList.Add(new RankingVo(i + 1));
        }
        this.Reload();
        this.updataUI();
    }

    protected override void OnUpdateCell(RectTransform cell, int i)
    {
        TowerRankingCell res = cell.GetComponent<TowerRankingCell>();
        cell.gameObject.SetActive(true);
        res.SetData(this.dataList[i]);
    }

    void updataUI()
    {
        // The reward preview uses the first table row whose id is 1 or higher, not the player's
        // own row.
        Base_towerRanking baseBox = getLayerBuyIDVO(1);
        if (baseBox != null)
        {
            this.cellItemList.setData(baseBox.show);
        }

        if (this.voTower != null)
        {
            this.txt_fight.text = Language.Get(48) + ":" + DataPort.user.data.fight;
            this.txt_layer.text = this.voTower.maxLayer + Language.Get(27036);
            this.txt_lv.text = DataPort.user.data.name;
            this.txt_rank.text = this.voTower.rank.ToString();

            // The count of boxes the player's rank earns comes from the row whose rank range
            // contains that rank. If no row matches, the old text stays.
            Base_towerRanking _baseRank = getLayerBuyRankVO(this.voTower.rank);
            if (_baseRank != null)
            {
                this.txt_BoxMy.text = "X" + _baseRank.box;
            }


            // Here voTower.box is used as a table id. Example: box 3 picks the first row, in list
            // order, whose id is 3 or higher. If there is no such row, the count shows "X0".
            Base_towerRanking baseRank = getLayerBuyIDVO(this.voTower.box);
            if (baseRank != null)
            {
                this.txt_boxNum.text = "X" + baseRank.box;
            }
            else
            {
                this.txt_boxNum.text = "X0";
            }

            if (this.voTower.isGet == 1)
                this.txt_getBox.text = Language.Get(15);
            else
                this.txt_getBox.text = Language.Get(42);
            
            

            // A rank of 0 means the player is not ranked. The rank text and own box count are
            // hidden, and the no-rank marker is shown instead.
            if (this.voTower.rank == 0)
            {
                this.txtBoxMyObj.gameObject.SetActive(false);
                this.txt_rank.gameObject.SetActive(false);
                this.noRankObj.gameObject.SetActive(true);

            }
            else
            {
                this.txtBoxMyObj.gameObject.SetActive(true);
                this.noRankObj.gameObject.SetActive(false);
                this.txt_rank.gameObject.SetActive(true);
            }

            this.txt_tip.gameObject.SetActive(false);
            if (this.voTower.box == 0)
            {
                this.boxObj.gameObject.SetActive(false);
                // With no box, this label overrides the isGet label set above.
                this.txt_getBox.text = Language.Get(42);
            }
            else
            {
                this.boxObj.gameObject.SetActive(true);
            }
            // Claiming is allowed only when there is a box and it has not been taken (isGet 0). In
            // every other case the button is disabled and greyed.
            if (this.voTower.box > 0 && this.voTower.isGet == 0)
            {
                btn_getBox.interactable = true;
                Func.SetGrey(btn_getBox.gameObject, false);
            }
            else
            {
                btn_getBox.interactable = false;
                Func.SetGrey(btn_getBox.gameObject);
            }

        }
    }

    /// <summary>
    /// Returns the first row whose minRank to maxRank range, with both ends included, contains
    /// _rank. Example: rank 5 matches a row covering 1 to 10. Returns null if the table is not
    /// loaded or no row matches.
    /// </summary>
    public Base_towerRanking getLayerBuyRankVO(int _rank)
    {

        if (this.listRankBase == null)
            return null;
        for (int i = 0; i < this.listRankBase.Count; i++)
        {
            if (this.listRankBase[i].maxRank >= _rank && this.listRankBase[i].minRank <= _rank)
            {
                return this.listRankBase[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Returns the first row in list order whose id is at least _id. The match is not exact, so a
    /// missing id falls through to the next higher row. Returns null if every id is smaller or the
    /// table is not loaded.
    /// </summary>
    public Base_towerRanking getLayerBuyIDVO(int _id)
    {
        if (this.listRankBase == null)
            return null;
        for (int i = 0; i < this.listRankBase.Count; i++)
        {
            if (this.listRankBase[i].id >= _id)
            {
                return this.listRankBase[i];
            }
        }
        return null;
    }

    public void OnClickGetBox()
    {
        // Sends an empty JSON object. The server reply is handled in GetAwardCB.
        SocketController.api("Tower.GetAward", new LitJson.JsonData(), this.GetAwardCB);
    }

    public void OnClickClose()
    {
        UIViewSwitcher.LoadToState(null, "TipTowerRanking", ViewState.Hide, null);
    }

    void GetAwardCB(LitJson.JsonData obj)
    {
        // A reply without "boxaward" leaves the panel as it is and does not reread the tower data.
        if (((System.Collections.IDictionary)obj).Contains("boxaward"))
        {
            // Opens the box view under this view's parent and passes the award as a string.
            // TipTowerOpenBox reads its pipeline data as a string for its box cell.
            UIViewSwitcher.LoadToState(this.transform.parent, "TipTowerOpenBox", ViewState.Show, obj["boxaward"].ToString());
            this.voTower = DataPort.tower.GetMainTower();
            this.updataUI();
        }
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
        if (this.listRankBase != null)
            this.listRankBase.Clear();
        this.listRankBase = null;
        // Clears the static reference so that nothing reaches a destroyed panel through it.
        instance = null;
    }
}
}
