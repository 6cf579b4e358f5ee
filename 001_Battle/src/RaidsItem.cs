/*
 * Runs the sweep panel for one stage. On entry it takes the User_copy passed through
 * UIViewPipeline under "Raids" and reads the per-sweep item cost from raidscost. It then fills the
 * labels for one sweep and for the multi-sweep count. A sweep button calls RequestRaids, which
 * checks action points, sweep count, remaining challenges and sweep items. Each shortfall and its
 * price goes into listinfo/listmoney, and RaidsTip either asks for confirmation first or toJava
 * sends the request at once. The reply fills awards, which UpdateRaidInfo reveals one cell at a
 * time, and isRaids blocks new requests until the last cell is shown.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using LitJson;

public class RaidsItem : RaidsBase
{
    /// <summary>
    /// Shows the remaining challenge count written by UpdateChallengeText.
    /// </summary>
    [SerializeField]
    protected TextMeshProUGUI m_ChallengeNumText;

    /// <summary>
    /// Clicks are routed by each button's GameObject name in ClickButtons, and SetButtonState finds
    /// buttons here by that name, so renaming a button in the scene changes its behaviour.
    /// </summary>
    [SerializeField]
    protected Button[] m_ButtonList;
    [SerializeField]
    protected Text m_CountDownText;

    /// <summary>
    /// Although named for five, this label and the two "5" cost labels below are sized by maxRaids,
    /// which can be less than five.
    /// </summary>
    [SerializeField]
    protected  TextMeshProUGUI m_MaxRaidsText5;
    [SerializeField]
    protected Text m_NeedActionText5;
    [SerializeField]
    protected Text m_NeedActionText1;
    [SerializeField]
    protected Text m_NeedItemsText5;
    [SerializeField]
    protected Text m_NeedItemsText1;


    /// <summary>
    /// Holds one result cell per sweep award; toJava destroys its active children before each new
    /// request.
    /// </summary>
    [SerializeField]
    protected Transform m_RaidsInfoParent;
    [SerializeField]
    protected Transform m_RaidsInfoPrefab;
    [SerializeField]
    protected Scrollbar m_InfoScrollBar;
    /// <summary>
    /// Status line: it reads ready in Init, red while a request is in flight, and green once the
    /// last award appears.
    /// </summary>
    [SerializeField]
    protected Text txt_ready;

    [SerializeField]
    protected GameObject btnVip;
    [SerializeField]
    protected HeroExpProg expProg;
    
    [SerializeField]
    protected GameObject btnAdd;

    [SerializeField]
    protected GameObject tipObj;
    [SerializeField]
    protected Text txt_tip;
    
    /// <summary>
    /// Stage base data taken from ucopy in Init; the cost and request logic reads it, so Init must
    /// run before any button works.
    /// </summary>
    protected Base_copy baseCopy;
    /// <summary>
    /// One entry per sweep from the server reply, kept in reply order; the list is cleared in
    /// toJava before each request.
    /// </summary>
    protected List<string> awards = new List<string>();
    /// <summary>
    /// Tentative challenge count raised by ClickAddButton and reset to 1 by InitModifiedUI;
    /// RequestRaids is given its count directly and does not read this field.
    /// </summary>
    protected int modifiedNum;
    protected Base_vip vip;
    /// <summary>
    /// Sweep count used by the multi-sweep button, recomputed in UpdateChallengeText.
    /// </summary>
    protected int maxRaids;
    /// <summary>
    /// True from a reply with awards until the coroutine has shown the last award cell.
    /// </summary>
    protected bool isRaids;

    /// <summary>
    /// Server time of the last RequestRaids call that passed the time gap check.
    /// </summary>
    protected int toJavaTime;

    /// <summary>
    /// Items needed for one sweep, parsed in Init from the second ':' field of raidscost.
    /// </summary>
    private int itemCost1;
    private int itemCost5;

    /// <summary>
    /// Subscribes expUpdata so the progress bar follows pet changes; OnDestroy removes the same
    /// handler.
    /// </summary>
    void Awake()
    {
        tipObj.gameObject.SetActive(false);
        btnVip.gameObject.SetActive(false);
        DataPort.pet.onValueChanged += expUpdata;
    }

    private void Start()
    {
        WeakTip.onClickBtnNext(this.gameObject, "RaidsStart");
        this.InitEvents();
        // Fills the progress bar once, since no pet change has fired yet to do it.
        this.expUpdata(null);

        MainTop.SetMoneyTypeDic(BaseIDSet.ITEM_SWEEP_TRICK, true);
    }

    void expUpdata(User_pet obj)
    {
        expProg.Data = DataPort.pet.GetRoleMain();
    }

    /// <summary>
    /// Without a User_copy in the pipeline it returns before Init, so the panel keeps any data it
    /// already had.
    /// </summary>
    public void OnBeforeEnter()
    {
        tipObj.gameObject.SetActive(false);
        User_copy userCopy = UIViewPipeline.Get("Raids") as User_copy;
        if (userCopy == null)
        {
            return;
        }

        this.ucopy = userCopy;
        this.Init();
    }

    public override void InitVersion(){
        base.InitVersion ();
        OnBeforeEnter ();
    }

    /// <summary>
    /// The VIP row is read for the current VIP level. For example, a raidscost of "i_5:3" splits at
    /// ':' into "i_5" and "3", giving itemCost1 = 3.
    /// </summary>
    protected void Init()
    {
        this.baseCopy = this.ucopy.baseData;
        this.vip = DB.DBManager.I.DBH.SelectFirstDB<Base_vip>(
            "base_vip",
            " lv =" + DataPort.vip.VipLv());
        string[] _arr = this.baseCopy.raidscost.ToArray(':');
        itemCost1 = Func.str2NumberInt(_arr[1], System.Globalization.NumberStyles.Any);

        this.InitModifiedUI();
        this.setChapterGB();
        this.txt_ready.text = Language.Get("react_20");
        this.UpdateCostOneUI();

    }

    /// <summary>
    /// Fills the single-sweep cost labels from the stage's action need and itemCost1.
    /// </summary>
    private void UpdateCostOneUI()
    {
        int actionNeed = baseCopy.needAction;
        m_NeedActionText1.text = "x" + actionNeed;
        m_NeedItemsText1.text = "X" + itemCost1;
    }


    void setChapterGB()
    {
    }


    /// <summary>
    /// Clears the static awardNeed so no later panel shows a stale tip, and unsubscribes so
    /// DataPort.pet stops calling this destroyed object.
    /// </summary>
    private void OnDestroy()
    {
        RaidsBase.awardNeed = string.Empty;
        WeakTip.onClickBtnNext(null, "CloseRaids");
        DataPort.pet.onValueChanged -= expUpdata;

        MainTop.SetMoneyTypeDic(BaseIDSet.ITEM_SWEEP_TRICK, false);
    }

    /// <summary>
    /// Sets the count back to 1. UpdateChallengeText also recomputes maxRaids and the multi-sweep
    /// labels from ucopy.num.
    /// </summary>
    void InitModifiedUI()
    {
        this.SetButtonState("LessButton",false);
        this.SetButtonState("AddButton",true);
        this.modifiedNum = 1;
        this.SetButtonState("LessButton",false);
        this.UpdateChallengeText(this.ucopy.num);
    }

    /// <summary>
    /// btn is copied into a local inside the loop so each listener captures its own button; the
    /// name is read at click time.
    /// </summary>
    void InitEvents()
    {
        for (int i = 0; i < this.m_ButtonList.Length; i++)
        {
            Button btn = this.m_ButtonList[i];
            this.m_ButtonList[i].onClick.AddListener(delegate { this.ClickButtons(btn.name); });
        }
    }

    /// <summary>
    /// For each award it waits 0.1s, adds a numbered cell (i + 1), waits 0.3s and resets the
    /// scrollbar. With three awards the completion text and tip are set at i = 2, before that cell
    /// appears, and isRaids clears right after it, about 1.2s in.
    /// </summary>
    IEnumerator UpdateRaidInfo()
    {
        for (int i = 0; i < this.awards.Count; i++)
        {
            if (i >= awards.Count-1)
            {
                txt_ready.text = "<color=#00ff00>" + Language.Get("react_22") + "</color>";
                DataPort.tip.ViewSys(Language.Get("react_22"), false);
                // rundTip hides tipObj itself, then its return value decides whether tipObj is
                // shown again.
                tipObj.gameObject.SetActive(this.rundTip());
            }
            yield return new WaitForSeconds(0.1f);
            Transform tran = Instantiate(this.m_RaidsInfoPrefab);
            tran.SetParent(this.m_RaidsInfoParent);
            tran.localScale = Vector3.one;
            tran.localPosition = Vector3.zero;
            tran.gameObject.SetActive(true);

            RaidsInfoCell cell = tran.GetComponent<RaidsInfoCell>();
            cell.Show(i + 1, awards[i]);
            
            yield return new WaitForSeconds(0.3f);
            this.m_InfoScrollBar.value = 0;

            if(i >= awards.Count-1)
            {
                isRaids = false;
            }
        }

        this.m_InfoScrollBar.value = 0;
    }

    /// <summary>
    /// Parses RaidsBase.awardNeed as "kind_id:need". For example, "i_12:30" gives kind i, id 12 and
    /// need 30, and shows "name owned/30". It returns false for an empty string, a missing ':' or
    /// '_', or a kind other than "f" (rune) or "i" (item). When no user or base record is found it
    /// still returns true and leaves txt_tip unchanged.
    /// </summary>
    bool rundTip()
    {
        tipObj.gameObject.SetActive(false);
        if (RaidsBase.awardNeed == null || RaidsBase.awardNeed.Equals(string.Empty))
        {
            return false;
        }
        
        string[] str = RaidsBase.awardNeed.ToArray(':');
        if (str.Length == 1)
        {
            return false;
        }
        string[] arr = str[0].ToArray('_');
        if (arr.Length == 1)
        {
            return false;
        }
        // int.Parse throws if either field is not a whole number.
        int id =  int.Parse(arr[1]);
        int need =  int.Parse(str[1]);
        if (arr[0].Equals("f"))
        {
            User_rune t = DataPort.rune.getUserRune(id);
            if (t != null)
            {
                txt_tip.text = t.BaseRune.name + " " + t.num + "/" + need;   
            }
            else
            {
                Base_rune base_rune = DataPort.rune.SelectFirstBase(id);
                if (base_rune!=null)
                {
                    txt_tip.text = base_rune.name + " 0/" + need;    
                }
            }

            return true;
        }
        else if (arr[0].Equals("i"))
        {
            User_item t = DataPort.item.GetUserBag(id);
            if (t != null)
            {
                txt_tip.text = t.BaseItem.name + " " + t.num + "/" + need;    
            }
            else
            {
                Base_item item = DataPort.item.ListBaseItem.Find( p => p.id == id);
                if (item!=null)
                {
                    txt_tip.text = item.name + " 0/" + need;    
                }
            }
            return true;
        }
        return false;
    }

    /// <summary>
    /// Cases match GameObject names exactly, including the leading "!" in "!AddButton"; BtnRaids5
    /// asks for maxRaids sweeps, not a fixed five.
    /// </summary>
    private void ClickButtons(string btnName)
    {
        switch (btnName)
        {
            case "!AddButton":
                this.ClickAddButton();
                break;
            case "ReturnButton":
                Debug.Log("ReturnButton");
                break;
            case "BtnRaids1":

                Debug.Log("BtnRaids1");
                this.RequestRaids(1);
                break;
            case "BtnRaids5":

                Debug.Log("BtnRaids5");
                this.RequestRaids(maxRaids);
                break;

        }
    }

    /// <summary>
    /// Parallel lists in which the same index holds one shortfall line and its price; RaidsTipVO
    /// receives these list objects themselves.
    /// </summary>
    List<string> listinfo = new List<string>();
    List<int> listmoney = new List<int>();
    void addInfo(string _info, int _money)
    {
        listinfo.Add(_info);
        listmoney.Add(_money);
    }

    protected virtual void RequestRaids(int _num)
    {

        //校验时间（战队升级后，时间差很小，为了防止升降的问题加上了时间判断）
        if ((Singleton.Instance.curServerTime - toJavaTime) < 1){
            return;
        }
        // The stamp is taken before the isRaids and resource checks, so a click rejected by those
        // checks also starts the one-unit wait.
        toJavaTime = Singleton.Instance.curServerTime;
        
        listinfo.Clear();
        listmoney.Clear();

        if (isRaids)
        {
            DataPort.tip.ViewSys(Language.Get("react_24"), false);
            return;
        }

        // Example: needAction 6 and _num 5 need 30 action. With 20 it looks up the next action
        // purchase, and a null result means no purchases are left, so the request stops.
        if (DataPort.user.data.action < _num * this.baseCopy.needAction)
        {
            Base_cost_get _c = this.isCandBuyAction();
            if(_c == null){
                DataPort.tip.ViewSys(Language.Get("react_25"), false);
                return;    
            }
            addInfo(Language.Get("react_26") + _c.get, _c.cost);
        }

        // A sweep shortfall always adds the same line, "X10", priced at 20.
        if (DataPort.raids.userRaids.raidsNum < _num)
        {
            addInfo(Language.Get("react_27") + "X10", 20);
        }
        
        // Too few challenges needs a reset. Resets left are the VIP resetEliteT minus the resets
        // already used, and the price comes from the type=4 row for the next reset number, or 20
        // if that row is missing.
        if (this.ucopy.num < _num)
        {
            Base_vip _base_vip = DB.DBManager.I.DBH.SelectFirstDB<Base_vip>("base_vip", "lv = " + DataPort.vip.VipLv());
            int _num2 =  _base_vip.resetEliteT - ucopy.resetNum;
            if (_num2 <= 0)
            {
                DataPort.tip.ViewSys(Language.Get("react_28"), false);
                return;
            }

            Base_cost_get _h = DB.DBManager.I.DBH.SelectFirstDB<Base_cost_get>("base_cost_get", "type=4 and num=" + (ucopy.resetNum + 1));
            if (_h != null)
            {
                addInfo(Language.Get("react_29"), _h.cost);
            }
            else
            {
                addInfo(Language.Get("react_29"), 20);
            }
        }
        
        // Only the first ',' entry of raidscost is costed. Example: a per-sweep count of 1 and
        // _num 5 give _x = 5; owning 2 leaves _r = 3, and an item cost field of 10 gives a price
        // of 30.
        string[] _arr = this.baseCopy.raidscost.ToArray(',')[0].ToArray(':');

        
        int _x = Func.str2NumberInt(_arr[1], System.Globalization.NumberStyles.Any) * _num;
        int _y = DataPort.item.GetUserHasNum(this.baseCopy.raidscost);
        if (_x > _y)
        {
            int _r = _x - _y;
            int _s  = Func.str2NumberInt(_arr[0].ToArray('_')[1], System.Globalization.NumberStyles.Any);

            Base_item _f = DataPort.item.ListBaseItem.Find(d => d.id == _s);
            string _e = _f.propertyData["cost"].ToString();
            string[] _z = _e.ToArray(':');
            int _t = Func.str2NumberInt(_z[1], System.Globalization.NumberStyles.Any);
            int _rt = _r * _t;
            addInfo(Language.Get("react_30", _f.name, Func.Obj2StringNumber(_x.ToString())), _rt);
        }
        

        // Any shortfall opens RaidsTip, whose buy callback sends the request; with none the
        // request goes out immediately.
        if (listinfo.Count > 0)
        {
            RaidsTipVO vo = new RaidsTipVO(listinfo, listmoney, delegate(){
                txt_ready.text = "<color=#ff0000>" + Language.Get("react_31") + "</color>";
                toJava(_num);
            });
            RaidsTip.Show(this.gameObject, vo);
        }
        else
        {
            txt_ready.text = "<color=#ff0000>" + Language.Get("react_31") + "</color>";
            toJava(_num);
        }

    }

    /// <summary>
    /// Only active children are destroyed, so inactive ones under the parent stay. Then awards is
    /// cleared and Raids.StartRaids is sent with the count and stage id, answered by
    /// StartRaidsCallBack.
    /// </summary>
    void toJava(int _num){
        for (int i = 0; i < this.m_RaidsInfoParent.childCount; i++)
        {
            Transform _child = this.m_RaidsInfoParent.GetChild(i);
            if (_child.gameObject.activeSelf)
            {
                Destroy(_child.gameObject);
            }
        }
        this.awards.Clear();

        JsonData _dic = new JsonData();
        _dic["modifiedNum"] = _num;
        _dic["cid"] = this.baseCopy.id;
        SocketController.api("Raids.StartRaids", _dic, this.StartRaidsCallBack, true);
    }

    /// <summary>
    /// Purchases left are the VIP buyPhyT minus numAddAction. Example: 5 allowed with 2 used leaves
    /// 3, so the type=1 cost row with num = 3 is returned; with none left it returns null.
    /// </summary>
    private Base_cost_get isCandBuyAction()
    {
        int _vip = DataPort.user.data.vip;
        int _num = this.GetTotalAddAction(_vip) - DataPort.user.data.numAddAction;
        bool _b = _num <= 0;

        if (!_b)
        {
            return DB.DBManager.I.DBH.SelectFirstDB<Base_cost_get>("base_cost_get","type=1 and num=" + (DataPort.user.data.numAddAction + 1));
        }
        return null;
    }

    private int GetTotalAddAction(int vip)
    {
        Base_vip _v = DB.DBManager.I.DBH.SelectFirstDB<Base_vip>("base_vip", "lv=" + vip);
        return _v.buyPhyT;
    }

    /// <summary>
    /// Appends each raidsAwards entry as a string; isRaids becomes true only when at least one
    /// arrived, then the reveal coroutine starts and the count resets.
    /// </summary>
    void StartRaidsCallBack(JsonData obj)
    {
        MainTop.instances.upDataUI(DataPort.user.GetUser());
        if (obj.Keys.Contains("raidsAwards") && obj["raidsAwards"].IsArray)
        {
            for (int i = 0; i < obj["raidsAwards"].Count; i++)
            {
                this.awards.Add(obj["raidsAwards"][i].ToString());
            }
            
        }
        isRaids = this.awards.Count > 0;
        StartCoroutine(UpdateRaidInfo());
        this.InitModifiedUI();
        //战队升级判断
        Tip_TeamLvUp.CheckOldLvUp(null);
    }

    /// <summary>
    /// Raises the count tentatively, and every failing check undoes it. No challenges opens
    /// AddChallenge; more than the remaining challenges shows a tip; too few sweeps opens AddRaids;
    /// too little action opens TipBuyAction. Example: needAction 6 with 10 action fails at a count
    /// of 2, since 12 &gt; 10.
    /// </summary>
    void ClickAddButton()
    {
        this.modifiedNum++;
        if (DataPort.copy.GetSection(this.baseCopy.id).num <= 0)
        {
            new AddChallenge(this.baseCopy.id,0,ucopy,this);
            this.modifiedNum--;
            return;
        }
        


        if (DataPort.copy.GetSection(this.baseCopy.id).num < this.modifiedNum)
        {
            DataPort.tip.ViewSys(Language.Get("ranks_hasnochps"), false);
            this.modifiedNum--;
            return;
        }
        if (DataPort.raids.userRaids.raidsNum <= 0 || DataPort.raids.userRaids.raidsNum < this.modifiedNum)
        {
            new AddRaids();
            this.modifiedNum--;
            return;
        }
        if (DataPort.user.data.action <= 0 || DataPort.user.data.action < this.modifiedNum * this.baseCopy.needAction)
        {
            this.modifiedNum--;
            DataPort.tip.ViewSys(Language.Get("react_33"), false);
            MainController.OpenUI("TipBuyAction");
            return;
        }


    }

    /// <summary>
    /// The label shows num, but maxRaids is taken from ucopy.num. For example 7 gives 5 and 3 gives
    /// 3; at 0 it falls back to baseCopy.num if that is 1 to 5, else 5. The add button shows only
    /// at num ≤ 0.
    /// </summary>
    public override void UpdateChallengeText(int num)
    {
        m_ChallengeNumText.text = num.ToString();
        btnAdd.gameObject.SetActive(num <= 0);

        if (ucopy.num >= 5)
        {
            maxRaids = 5;
        }
        else if (ucopy.num > 0)
        {
            maxRaids = ucopy.num;
        }
        else
        {
            if(baseCopy.num<=5 && baseCopy.num>0)
            {
                maxRaids = baseCopy.num;
            }
            else
            {
                maxRaids=5;
            }
            
        }
        this.UpdateCostMoreUI();
    }

    /// <summary>
    /// Example: needAction 6 and maxRaids 3 show "x18"; the item count is itemCost1 × maxRaids.
    /// </summary>
    private void UpdateCostMoreUI()
    {
        m_MaxRaidsText5.text = Language.Get("react_35", maxRaids.ToString());
        m_NeedActionText5.text = "x" + baseCopy.needAction * maxRaids;
        m_NeedItemsText5.text = "X" + Func.Obj2StringNumber(itemCost1 * maxRaids);
    }

    /// <summary>
    /// Returns the index of the first button with that name, or -1.
    /// </summary>
    private int GetButtonInBtnListByName(string btnName)
    {
        int targetIndex = -1;
        for (int i = 0; i < m_ButtonList.Length; i++)
        {
            if (m_ButtonList[i].name == btnName)
            {
                targetIndex = i;
                break;
            }
        }

        return targetIndex;
    }

    private void SetButtonState(string btnName, bool state)
    {
        int targetIndex = GetButtonInBtnListByName(btnName);
        if (targetIndex != -1)
        {
            m_ButtonList[targetIndex].GetComponent<Button>().interactable = state;
        }
    }

    /// <summary>
    /// Sets interactable to state only for buttons named ReturnButton or StartRaidsButton.
    /// </summary>
    private void SetAllButtonDisable(bool state)
    {
        for (int i = 0; i < m_ButtonList.Length; i++)
        {
            if (m_ButtonList[i].name == "ReturnButton" || m_ButtonList[i].name == "StartRaidsButton")
            {
                ShowButton(m_ButtonList[i], state);
            }
        }
    }

    void ShowButton(Button target, bool isAct)
    {
        if (isAct)
        {
            target.GetComponent<Button>().interactable = true;
        }
        else
        {
            target.GetComponent<Button>().interactable = false;
        }
    }


    public void ClickAddChallenge()
    {
        new AddChallenge(this.baseCopy.id, 0, ucopy, this); 
    }
}
