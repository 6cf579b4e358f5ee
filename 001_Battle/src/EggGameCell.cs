/*
 * Displays one egg in the egg-breaking game: its top award in a CommonCell, its possible awards
 * split across two lists, and either a free or a paid button. Which button shows depends on cost1,
 * read as "type:value". Type "time" gives a free break once a server timestamp has passed, "times"
 * gives a limited count of free breaks, and any other type is an item cost written as
 * prefix_itemId. UpdateUI first cancels any running countdown and then rebuilds the view;
 * UpdateFreeTime ticks once a second while a free break is waiting. Both buttons pass Data to
 * OnClickBtn, which Start binds to the controller's OnClickBtnEgg.
 */
using System;
using System.Collections.Generic;
using DB;
using UnityEngine;
using UnityEngine.UI;


public class EggGameCell : UIDataController<EggGameCellVo>
{
    [SerializeField]
    private Transform trans_cell;
    private CommonCell cell;

    [SerializeField]
    private Button btn_cost;

    [SerializeField]
    private Button btn_free;

    [SerializeField]
    private TMPro.TextMeshProUGUI txt_cost;
    [SerializeField]
    private TMPro.TextMeshProUGUI txt_allFree;
    [SerializeField]
    private TMPro.TextMeshProUGUI txt_free;

    [SerializeField]
    private Image img_cost;
    [SerializeField]
    private Image img_free;

    /// <summary>
    /// Two lists of possible awards: SetListCells fills the first with up to three entries and the
    /// second with the rest, so the array needs at least two elements.
    /// </summary>
    [SerializeField]
    private CellItemList[] listMayGets;

    [SerializeField]
    private Text txt_time;
	[SerializeField]
    private Sprite[] spr_free;

    [SerializeField]
    private GameObject obj_freeCondition;
    [SerializeField]
    private GameObject obj_freeAll;
    public Action<EggGameCellVo> OnClickBtn;


    /// <summary>
    /// Hides each created list item's contTxt child so the possible awards show icons only. Every
    /// item must have that child, or the Find result is null and the access throws.
    /// </summary>
    void Awake()
    {
        for (int i = 0; i < listMayGets.Length; i++)
        {
            listMayGets[i].newObjCB = (_parent, comCell, index) =>
            {
                GameObject txt = _parent.transform.Find("contTxt").gameObject;
                txt.SetActive(false);
            };
        }
    }
    void Start()
    {
        
        // Depends on EggGameController's static Instance, which the controller sets in its Awake,
        // already being set when this runs.
        OnClickBtn = EggGameController.Instance.OnClickBtnEgg;
    }


    public override void UpdateUI()
    {
        base.UpdateUI();
        // Cancels a countdown left over from the previous Data, so one cell never runs two timers.
        CancelTime();
        CommonCellData cellData = new CommonCellData(Data.baseData.award1, 0);
        if (cell == null)
        {
            cell = CommonCell.Create(trans_cell, cellData);
        }
        else
        {
            cell.Data = cellData;
        }
        SetListCells();

        txt_time.gameObject.SetActive(false);
        // Examples of cost1: "time:0" takes the time branch, and "x_7:2" takes the default branch
        // with item id 7 and a need of 2.
        string[] orginDataList = Data.baseData.cost1.Split(':');
        string eggType = orginDataList[0];
        switch (eggType)
        {
            case "time":
                // 免费 spar
                txt_time.gameObject.SetActive(true);
                User_plan_egg userEgg = DataPort.activityYY.gameEgg.GetUserData(Data.baseData.pid);
                if (userEgg != null)
                {
                    // ET is the server time at which the next free break opens; zero or a time
                    // already passed means it is open now. Otherwise the paid button shows the
                    // second field of cost2 (for example "x:50" shows 50) and the countdown
                    // starts. When there is no user record, the buttons keep whatever state the
                    // previous Data left.
                    if (userEgg.ET == 0 || Singleton.Instance.curServerTime - userEgg.ET >= 0)
                    {

                        btn_cost.gameObject.SetActive(false);
                        btn_free.gameObject.SetActive(true);
                        obj_freeCondition.SetActive(false);
                        obj_freeAll.SetActive(true);
                    }
                    else
                    {
                        btn_cost.gameObject.SetActive(true);
                        btn_free.gameObject.SetActive(false);
                        txt_time.gameObject.SetActive(true);
                        SetCostImage(Data.baseData.cost2);
                        txt_cost.text = Data.baseData.cost2.ToArray(':', true, true)[1];
                        InvokeRepeating("UpdateFreeTime", 0, 1.0f);
                    }

                }
                break;
            case "times":
                txt_time.gameObject.SetActive(false);
                User_plan_egg user_Egg = DataPort.activityYY.gameEgg.GetUserData(Data.baseData.pid);
                if (user_Egg != null)
                {
                    EggGameData eggGameSelf = DataPort.activityYY.gameEgg.GetGameData(Data.baseData.pid);
                    // Free breaks left equal the limit in cost1 minus the breaks already used. For
                    // example "times:3" with num 1 leaves 2, and that count appears in brackets
                    // after the label.
                    int remainCount = int.Parse(orginDataList[1]) - eggGameSelf.userData.num;
                    if (remainCount > 0)
                    {
                        btn_cost.gameObject.SetActive(false);
                        btn_free.gameObject.SetActive(true);
                        obj_freeCondition.SetActive(false);
                        obj_freeAll.SetActive(true);
                        txt_allFree.text = Language.Get(48068) + "( " + remainCount + ")";
                    }
                    else
                    {
                        btn_cost.gameObject.SetActive(true);
                        btn_free.gameObject.SetActive(false);
                        SetCostImage(Data.baseData.cost2);
                        txt_cost.text = Data.baseData.cost2.ToArray(':', true, true)[1];
                    }
                }
                break;
            default:
                string key = eggType;
                string cost1 = eggType+":"+orginDataList[1];
                // The item id follows the first underscore of the cost type, so "x_7" gives 7. A
                // type with no underscore throws here.
                int itemId = int.Parse(key.Split('_')[1]);
                int itemNum = int.Parse(orginDataList[1]);
                
                // Uses Data.pid, the plan id set by the controller, to look up how many of this
                // item the player has.
                User_plan_egg_item curUserEgg = DataPort.activityYY.gameEgg.GetUserEggItem(Data.pid, itemId);

                txt_time.gameObject.SetActive(false);
                bool isEnoughCost1 = false;
                if (curUserEgg!=null)
                {
                    isEnoughCost1 = (curUserEgg.num >= itemNum);
                }
                if (isEnoughCost1)
                {
                    btn_free.gameObject.SetActive(true);
                    btn_cost.gameObject.SetActive(false);
                    obj_freeCondition.SetActive(true);
                    obj_freeAll.SetActive(false);
                    SetFreeImage(Data.baseData.cost1);
                    // Counts of 100 or more show as 99+ and lose the space before the closing
                    // bracket: 5 shows "( 5 )" and 150 shows "( 99+)".
                    string numStr = curUserEgg.num >= 100 ? "99+" : curUserEgg.num.ToString();
                    
                    txt_free.text = "( "+numStr + (curUserEgg.num<100 ?" )":")");
                }
                else
                {
                    btn_free.gameObject.SetActive(false);
                    btn_cost.gameObject.SetActive(true);
                    txt_cost.text = Data.baseData.cost2.ToArray(':', true, true)[1];
                    SetCostImage(Data.baseData.cost2);
                }

                break;
        }
    }

    private void CancelTime()
    {
        if (IsInvoking("UpdateFreeTime"))
        {
            CancelInvoke("UpdateFreeTime");
        }
    }

    /// <summary>
    /// Awards left after removing duplicates spill into the second list beyond three entries; five
    /// awards split as 3 and 2. With three or fewer, the second list is hidden. Each group goes to
    /// setData with ',' as the separator.
    /// </summary>
    void SetListCells()
    {
        List<string> awardList = FormatAwards(Data.baseData.award2);

        Dictionary<int, List<string>> dicContainGetAwards = new Dictionary<int, List<string>>();
        if (awardList.Count > 3)
        {
            listMayGets[1].gameObject.SetActive(true);
            dicContainGetAwards.Add(0, awardList.GetRange(0, 3));
            dicContainGetAwards.Add(1, awardList.GetRange(3, awardList.Count - 3));
            listMayGets[0].setData(dicContainGetAwards[0].ToArray().ToString(","),',', false);
            listMayGets[1].setData(dicContainGetAwards[1].ToArray().ToString(","), ',', false);

        }
        else
        {
            listMayGets[1].gameObject.SetActive(false);
            dicContainGetAwards.Add(0, awardList);
            listMayGets[0].setData(dicContainGetAwards[0].ToArray().ToString(","), ',', false);
        }
    }

    /// <summary>
    /// Keeps only the first two fields of each entry, so "a:5:x" becomes "a:5", and keeps the order
    /// in which ids first appear.
    /// </summary>
    List<string> FormatAwards(string award2)
    {
        List<string> retList = new List<string>();
        string[] award2List =  award2.ToArray(',',true,true);
        for (int i = 0; i < award2List.Length; i++)
        {
            string[] cellList = award2List[i].ToArray(':',true,true);
            // Skips an entry whose id equals the id of a kept entry.
            string value = retList.Find(d => d.Split(':')[0] == cellList[0]);
            if (value != null)
            {
                continue;
            }
            retList.Add(cellList[0] + ":" + cellList[1]);
        }
        
        return retList;
    }

    private void SetFreeImage(string data)
    {
        CommonCellData commonCell = new CommonCellData(data, 0);
        img_free.sprite = LoadManager.GetBundleAsset<Sprite>(commonCell.urlPicBundle, commonCell.urlPic);
    }

    private void SetCostImage(string data)
    {
    }
    public override void UpdateUINull()
    {
        base.UpdateUINull();
    
    }

    /// <summary>
    /// Stops the countdown and releases the award cell when the object goes away.
    /// </summary>
    void OnDestroy()
    {
        CancelTime();
        OnClickBtn = null;
        if (cell != null)
        {
            cell.Clear();
        }

        cell = null;
    }

    /// <summary>
    /// InvokeRepeating calls this once a second, and it reads the user record again on each tick so
    /// a changed ET is picked up. Once ET has passed, it switches the cell to the free state and
    /// cancels itself; until then it shows the seconds left as xx:xx:xx. At exactly zero the label
    /// shows zero, and the switch happens on the next tick.
    /// </summary>
    private void UpdateFreeTime()
    {
        User_plan_egg userEgg = DataPort.activityYY.gameEgg.GetUserData(Data.baseData.pid);
        int jsonTime = userEgg.ET;
        int timeMachine = jsonTime - Singleton.Instance.curServerTime;
        if (timeMachine < 0)
        {
            timeMachine = 0;
            btn_cost.gameObject.SetActive(false);
            btn_free.gameObject.SetActive(true);
            obj_freeCondition.SetActive(false);
            obj_freeAll.SetActive(true);
            CancelTime();
            return;
        }
        txt_time.text = Language.Get(20003, new string[] { Func.dateFormat("xx:xx:xx", timeMachine, false, false) });

    }

    /// <summary>
    /// Both buttons send the same Data. The controller repeats the cost checks to decide whether
    /// the break is free or paid.
    /// </summary>
    public void OnClickCostBtnFunc()
    {
        if (OnClickBtn!=null)
        {

            OnClickBtn(Data);
        }
    }

    public void OnClickFreeBtnFunc()
    {
        if (OnClickBtn != null)
        {
            OnClickBtn(Data);
        }
    }
}

/// <summary>
/// Data for one egg: its config row and the id of the plan it belongs to.
/// </summary>
public class EggGameCellVo
{
    public Base_plan_egg baseData;
    public int pid;
}
