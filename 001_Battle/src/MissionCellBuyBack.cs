/*
 * Shows one buy-back offer from a User_buyback record: the title, the price, the "used/max" count,
 * the currency icon, the claimed state and the list of rewards. BuyBackVo turns raw id and status
 * strings into a base record and an int. setData only stores the record until Start has run, and
 * Start does the first render, so data may be given before or after the object starts. OnClick
 * checks the player's balance against the price worked out in updataUI, throttles repeat clicks
 * and sends the purchase request.
 */
using System;
using System.Linq;

using LitJson;

using UnityEngine;
using UnityEngine.UI;

public class BuyBackVo
{
    public Base_buyback baseData;
    public int status;
    public BuyBackVo(string _baseID, string _status)
    {
        // int.Parse throws on any id or status that is not numeric, and Find gives null when no
        // base record has that id.
        baseData = DataPort.bugBack.ListBase.Find(p => p.id == int.Parse(_baseID));
        status = int.Parse(_status);
    }
}

public class MissionCellBuyBack : MonoBehaviour
{
    [SerializeField] private Text txt_title;
    [SerializeField] private Button btnGet;
    [SerializeField] private Text txt_spr;
    [SerializeField] private Image icoMonsy;
    [SerializeField] private Image isGetIcon;
    [SerializeField] private Transform awardParent;
    [SerializeField] private RectTransform awardCell;

    private User_buyback VO;
    /// <summary>
    /// This flag stays true until Start runs, so updataUI is never run from setData before the
    /// serialized references are in use.
    /// </summary>
    private bool isAwake = true;
    [SerializeField] private Text txtNum;
    private int currTime;
    private int moneyCost;

    // Awake is called before Update
    private void Awake()
    {
    }

    // Start is called before Update
    private void Start()
    {
        this.isAwake = false;
        this.updataUI();
    }

    #region Intercie

    public void setData(User_buyback _data)
    {
        this.VO = _data;
        if (!this.isAwake)
        {
            this.updataUI();
        }
    }

    private void updataUI()
    {
        if (this.VO == null)
        {
            return;
        }

        if (this.VO.baseData() == null)
        {
            return;
        }

        this.txt_title.text = Language.Get(11030, new string[]
        { this.VO.Days().ToString(), this.VO.baseData().content });

        //价格
        if (this.VO.baseData().type == 104)
        {
            // Type 104 uses tiered pricing by purchase number. Example: max 5 with num 3 gives 5 -
            // 3 + 1 = 3, so the third tier's cost is looked up. An empty param means VO.max is
            // used.
            var max = this.VO.param == string.Empty ? this.VO.max : int.Parse(this.VO.param);
            var num = max - this.VO.num + 1;
            Base_cost_get baseCost = M.BaseISingleton<DB.DBManager>.I.DBH.SelectFirstDB<Base_cost_get>("base_cost_get", "type=1 and num=" + num, "");
            // With no matching row in base_cost_get, the price falls back to the fixed money value
            // of the base record.
            if (baseCost != null)
            {
                this.moneyCost = baseCost.cost;
            }
            else
            {
                this.moneyCost = this.VO.baseData().money;
            }
        }
        else
        {
            this.moneyCost = this.VO.baseData().money;
        }

        this.txt_spr.text = this.moneyCost.ToString();
        this.txtNum.text = Language.Get(11058) + ":" + this.VO.num + "/" + this.VO.max;
        // The first ':'-separated field of the cost string selects the currency icon.
        this.icoMonsy.sprite = DataPort.func.MoneyIcon(this.VO.baseData().cost.ToArray(':', true, true)[0]);
        this.isGetIcon.gameObject.SetActive(this.VO.isGet);
        this.btnGet.gameObject.SetActive(!this.VO.isGet);

        // Unity's Destroy takes effect at the end of the frame, so childCount stays the same
        // during this loop and every old reward cell is removed.
        for (var i = 0; i < this.awardParent.childCount; i++)
        {
            GameObject.Destroy(this.awardParent.GetChild(i).gameObject);
        }

        string[] temp = this.VO.baseData().award.ToArray(',', true, true);
        for (int i = 0, max = temp.Length; i < max; i++)
        {
            string award = string.Empty;
            string[] tempArr = temp[i].ToArray(':', true, true);
            // Parsing and re-joining the count turns it into a plain integer, for example
            // "gold:05" becomes "gold:5", before init reads it.
            award = tempArr[0] + ":" + int.Parse(tempArr[1]);
            // Each clone of the awardCell template is switched on, and its presenter parents it
            // under awardParent.
            RectTransform awardRes = GameObject.Instantiate(this.awardCell);
            awardRes.gameObject.SetActive(true);
            awardRes.GetComponent<MissionAwardCellViewPresenter>().init(award, this.awardParent);
        }
    }
    #endregion Intercie

    public void OnClick()
    {
        // When the balance is too low, a prompt is shown whose confirm action opens the matching
        // top-up screen, and no request is sent.
        if (this.VO.baseData().moneyType == "gold")
        {
            if (DataPort.user.data.gold < this.moneyCost)
            {
                DataPort.tip.ViewAnswerGo(Language.Get(7), Language.Get(4), () =>
                {
                    MainController.OpenUI("GoldPointing");
                });
                return;
            }
        }

        if (this.VO.baseData().moneyType == "spar")
        {
            if (DataPort.user.data.spar < this.moneyCost)
            {
                DataPort.tip.ViewAnswerGo(Language.Get(8), Language.Get(4), () =>
                {
                    MainController.OpenUI("Charge");
                });
                return;
            }
        }

        // Clicks less than one server second after the last accepted click are dropped, so a
        // double tap sends one request.
        if (Singleton.Instance.curServerTime - currTime < 1)
        {
            return;
        }

        currTime = Singleton.Instance.curServerTime;

        JsonData j = new JsonData();
        j["id"] = this.VO.id;
        // The reply only shows the reward list when it has an "addWards" key. This method does not
        // refresh the row itself.
        SocketController.api("BuyBack.update_buyback", j,
            delegate (JsonData _data)
            {
                if (_data.Keys.Contains("addWards"))
                {
                    DataPort.tip.ViewAwardList(_data["addWards"].ToString());
                }
            }, true);
    }

    private void OnDestroy()
    {
    }
}
