/*
 * Builds the recharge screen: the non-card charge entries fill a scrolling list of ChargeCell
 * rows, and the first visible entries of type 4 and type 0 become the two cards in the middle
 * panel. A row tap or a card button stores the chosen entry in curBc and passes it to
 * VelvaRaSDK.pay, with buy_t and buy_t2 as result callbacks. Those callbacks call server recharge
 * APIs, re-run the card layout and show a tip, the award list or a VIP level-up popup. Awake must
 * run before Start, because the cell delegate reads bc and UpdateCardText reads the card fields.
 * The title queue is closed when a payment result arrives and reopened after the VIP popup hides
 * or when this screen is destroyed.
 */
using DG.Tweening;
using LitJson;
using SimpleSQL;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Charge : MonoBehaviour
{
	public TableView tbView;
	public ChargeCell prefab;
	/// <summary>
	/// Holds only non-card rows (showPos false, type neither 4 nor 0), sorted by id; a row's
	/// position here is the index its cell uses.
	/// </summary>
	private List<Base_charge> bc = new List<Base_charge>();
	[SerializeField]
	private VipLvView _vipLvView;
	[SerializeField]
	private GameObject bottomGbj;
	[SerializeField]
	private GameObject middleGbj;
	[SerializeField]
	private GameObject cardExtreme, cardMonth;
	[SerializeField]
	private GameObject GMShop;
	[SerializeField]
	private Button btnFirstCharge;

	[SerializeField]
	private Image imgCardExtreme;
	[SerializeField]
	private Image imgCardMonth;
	[SerializeField]
	private Sprite[] sprCardExtreme;
	[SerializeField]
	private Sprite[] sprCardMonth;

	/// <summary>
	/// VIP level from Start; ShowChargeAwards compares against it to detect a level-up, then stores
	/// the new level.
	/// </summary>
	private int vipOri;
	/// <summary>
	/// buy_t reads this entry's id and price in its server callback, so it must still hold the
	/// entry being paid for when the reply arrives.
	/// </summary>
	private Base_charge curBc;

	/// <summary>
	/// Static fields, overwritten by each Awake; they stay null when no entry matches, and the
	/// other methods check for that.
	/// </summary>
	public static Base_charge cardExtremeC;
	public static Base_charge cardMonthC;
	[SerializeField]
	private Text txt_cardExtremeC;
	[SerializeField]
	private Text txt_cardMonthC;
	[SerializeField]
	private Text txtCard1Money;
	[SerializeField]
	private Text txtCard2Money;

	private UIView uiView;
	/// <summary>
	/// Set by CloseUI so that buy_t's server callback skips the panel refresh and popups; OnEnable
	/// clears it.
	/// </summary>
	private bool isClose = false;

	void Awake()
	{
		// FindAll keeps the list's order, so the explicit sort by id fixes the row order.
		bc = DataPort.charge.GetListBaseCharge().FindAll(p => p.showPos == false && p.type != 4 && p.type != 0);
		bc.Sort((a, b) => a.id.CompareTo(b.id));

		//For 强化卡
		cardExtremeC = DataPort.charge.GetListBaseCharge().Find(p => p.type == 4 && p.isShow == 1);
		//For 月卡
		cardMonthC = DataPort.charge.GetListBaseCharge().Find(p => p.type == 0 && p.isShow == 1);

		int ic;
		string targetStr;
		string money;

		//卡1、卡2价格
		if (string.IsNullOrEmpty(cardExtremeC.symbol))
		{
			// ic is the decimal count: 0 for a whole price and 2 otherwise, so 30 prints without
			// decimals and 4.99 prints with two.
			ic = (cardExtremeC.price == (int)cardExtremeC.price) ? 0 : 2;
			money = Func.Obj2StringNumber(cardExtremeC.price, ic);
			txtCard1Money.text = Language.Get(40008, new string[] { money }, '#');
			ic = (cardMonthC.price == (int)cardMonthC.price) ? 0 : 2;
			money = Func.Obj2StringNumber(cardMonthC.price, ic);
			txtCard2Money.text = Language.Get(40008, new string[] { money }, '#');
		}
		else
		{
			ic = (cardExtremeC.price == (int)cardExtremeC.price) ? 0 : 2;
			money = Func.Obj2StringNumber(cardExtremeC.price, ic);
			targetStr = Language.Get(40008, new string[] { money }, '#');
			// Keeps the localized text only up to where the number starts, then adds the symbol
			// and the number; e.g. "Buy 4.99 now" with "$" becomes "Buy $4.99".
			txtCard1Money.text = targetStr.Substring(0, targetStr.IndexOf(money)) + cardExtremeC.symbol + money;
			ic = (cardMonthC.price == (int)cardMonthC.price) ? 0 : 2;
			money = Func.Obj2StringNumber(cardMonthC.price, ic);
			targetStr = Language.Get(40008, new string[] { money }, '#');
			txtCard2Money.text = targetStr.Substring(0, targetStr.IndexOf(money)) + cardMonthC.symbol + money;
		}

		// The first-charge button is hidden by scaling X to 0 rather than deactivating it;
		// OnClickFirstCharge does the same once its popup hides.
		if (DataPort.user.data.getFirst)
			btnFirstCharge.gameObject.transform.SetLocalScaleX(0);
		VelvaRaSDK.Instance.submitLogin(StarExtendDataInfo.Type_OpenCharge, string.Empty);
	}

	void Start()
	{
		int num = bc.Count;
		// num is captured once, so the row count stays the list size from Awake on every
		// ReloadData.
		tbView.delegateNumberOfCells = (t) => { return num; };
		tbView.delegateSizeOfIndex = (t, i) => { return 160; };
		tbView.delegateTransformOfIndex = (t, i) =>
		{
			// Only newly instantiated cells get the buy handler wired; pooled cells keep the
			// handler from when they were created.
			RectTransform rt = t.DequeueReusabelCell(i);
			ChargeCell c;
			if (rt == null)
			{
				c = Instantiate(prefab);
				rt = c.GetComponent<RectTransform>();
				c.func = (bch) =>
				{
					OnClickBuy(bch);
				};
			}
			else
			{
				c = rt.GetComponent<ChargeCell>();
			}
			// index must be set before BaseCharge, because that setter runs setPro, which reads
			// index to look up chargenum.
			c.index = i;
			c.BaseCharge = bc[i];
			return rt;
		};

		tbView.ReloadData();
		_vipLvView.UpdateVipLv();

		if (GMShop != null)
			GMShop.SetActive(false);

		// On a GM server setOtherCard only hides the middle panel, and the block below then sets
		// the bottom height to 630.
		setOtherCard();

		if (VersionInit.Instance.versionVo.serverType == VersionEnum.ServerType.GM)
		{
			GMShop.SetActive(true);
			bottomGbj.GetComponent<RectTransform>().sizeDelta = new Vector2(bottomGbj.GetComponent<RectTransform>().rect.width, 630);
		}

		//VIP
		vipOri = DataPort.vip.VipLv();

		UpdateCardText();
	}

	/// <summary>
	/// Shows each card's info, or fallback text 40001 or 40002 when that card entry is absent.
	/// </summary>
	void UpdateCardText()
	{
		if (cardExtremeC != null && txt_cardExtremeC != null)
		{
			txt_cardExtremeC.text = cardExtremeC.info;
		}
		else
		{
			txt_cardExtremeC.text = Language.Get(40001);
		}

		if (cardMonthC != null && txt_cardMonthC != null)
		{
			txt_cardMonthC.text = cardMonthC.info;
		}
		else
		{
			txt_cardMonthC.text = Language.Get(40002);
		}
	}


	void OnEnable()
	{
		isClose = false;
	}

	//购买成功
	void ShowChargeAwards(string awards)
	{
		// The award popup gets an empty callback; the VIP popup below is opened independently of
		// it.
		DataPort.tip.ViewAwardList(awards, (go) =>
		{
		});

		//VIP等级提升
		if (vipOri != DataPort.vip.VipLv())
		{
			// Passes base VIP row 0 as view data, and CloseUI(GameObject) as the callback that
			// receives the loaded popup.
			Base_vip vip = DataPort.vip.SelectFirstBase(0);
			UIViewSwitcher.LoadToState(UIController.instance.canvasFront.transform, "VIPLvUpSucceed", ViewState.Show, vip, true, false, false, CloseUI);
			vipOri = DataPort.vip.VipLv();
		}
	}

	/// <summary>
	/// This overload receives the loaded VIP popup; it is distinct from the parameterless CloseUI
	/// that closes this screen.
	/// </summary>
	void CloseUI(GameObject go)
	{
		UIView uiv = go.GetComponent<UIView>();
		// The title queue goes on only once the popup has entered its Hide state, i.e. has
		// closed.
		uiv.stateTransform[(int)ViewState.Hide].callAfterEnterState.AddListener(() =>
		{
			DataPort.titleRecevie.Open();
			DataPort.titleRecevie.NextStep();
		});
	}

	/// <summary>
	/// Row purchase path wired in Start; the canCharge check happens in ChargeCell.getSpar before
	/// func is called.
	/// </summary>
	void OnClickBuy(Base_charge bc = null)
	{
		curBc = bc;

		VelvaRaSDK.Instance.pay(curBc.id, curBc.fpid.ToString(), curBc.price.ToString(),
			curBc.info, curBc.name, curBc.property, buy_t, buy_t2);
	}

	/// <summary>
	/// SDK result callback. It closes the title queue in every case, and on success sends
	/// Recharge.execute with no payload. On an "ok" reply it reports the purchase; unless the
	/// screen was closed, card purchases show a tip that leads to onEnter and other entries show
	/// addWards.
	/// </summary>
	void buy_t(bool success, string msg)
	{
		DataPort.titleRecevie.Close();
		if (success)
		{
			SocketController.api("Recharge.execute", null, (obj) =>
			{
				if (((IDictionary)obj).Contains("ok"))
				{
					VelvaRaSDK.Instance.submitLogin(StarExtendDataInfo.Type_Purchase, curBc.price.ToString());
					if (!isClose)
					{
						setOtherCard();
						if (cardExtremeC != null && curBc.id == cardExtremeC.id)
						{
							DataPort.tip.ViewAnswer(Language.Get(40005), onEnter);
						}
						else if (cardMonthC != null && curBc.id == cardMonthC.id)
						{
							DataPort.tip.ViewAnswer(Language.Get(40006), onEnter);
						}
						else
						{
							if (((IDictionary)obj).Contains("addWards"))
								ShowChargeAwards((string)obj["addWards"]);
						}
					}
				}
			});
		}
	}
	/// <summary>
	/// Second SDK callback, which acts only when b is false. It sends the id to the card-specific
	/// API or to Recharge.RechargeRMB; only the general path reloads the list and VIP view and
	/// shows the awards.
	/// </summary>
	void buy_t2(bool b, int id)
	{
		DataPort.titleRecevie.Close();
		if (!b)
		{
			JsonData jdata = new JsonData();
			jdata["id"] = id;
			if (cardExtremeC != null && id == cardExtremeC.id)
			{
				SocketController.api("Recharge.RechargeExtremeCard", jdata, JData =>
				{
					setOtherCard();
					DataPort.tip.ViewAnswer(Language.Get(40005), onEnter);
				});
			}
			else if (cardMonthC != null && id == cardMonthC.id)
			{
				SocketController.api("Recharge.RechargeMonthCard", jdata, JData =>
				{
					setOtherCard();
					DataPort.tip.ViewAnswer(Language.Get(40006), onEnter);
				});
			}
			else
			{
				SocketController.api("Recharge.RechargeRMB", jdata, JData =>
				{
					tbView.ReloadData();
					_vipLvView.UpdateVipLv();
					ShowChargeAwards((string)JData["addWards"]);
				});
			}
		}
	}

	//充值卡
	void setOtherCard()
	{
		// Sizes the middle (cards) and bottom (list) panels: no cards or both hidden gives bottom
		// 830; one hidden gives middle 160 and bottom 660; otherwise middle 310 and bottom 500.
		// This method only deactivates panels and never reactivates them.
		if (VersionInit.Instance.versionVo.serverType == VersionEnum.ServerType.GM)
		{
			middleGbj.SetActive(false);
			return;
		}

		float bottomH = 500;
		float middleH = 310;

		if (cardExtremeC == null && cardMonthC == null)
		{
			middleGbj.SetActive(false);
			bottomH = 830;

			middleGbj.GetComponent<RectTransform>().sizeDelta = new Vector2(middleGbj.GetComponent<RectTransform>().rect.width, middleH);
		}
		else
		{
			// A card is hidden when its view flag is 0, or when the flag is not 1 and the card is
			// already owned (daysNum > 0 for the month card, isBuyExtreme for the extreme card).
			// For example, viewMonth 2 with daysNum 5 hides the month card.
			if ((DataPort.chargeCard.userChargeCard.viewMonth == 0 || (DataPort.chargeCard.userChargeCard.viewMonth != 1 && DataPort.chargeCard.userChargeCard.daysNum > 0))
				&& (DataPort.chargeCard.userChargeCard.viewExtreme == 0 || (DataPort.chargeCard.userChargeCard.viewExtreme != 1 && DataPort.chargeCard.userChargeCard.isBuyExtreme)))
			{
				middleGbj.SetActive(false);
				bottomH = 830;
			}
			else
			{
				// Only one card is hidden at this point; the month test runs first, so the extreme
				// test decides only when the month card is still shown.
				if (DataPort.chargeCard.userChargeCard.viewMonth == 0 || (DataPort.chargeCard.userChargeCard.viewMonth != 1 && DataPort.chargeCard.userChargeCard.daysNum > 0))
				{
					cardMonth.SetActive(false);
					middleH = 160;
					bottomH = 660;
				}
				else if (DataPort.chargeCard.userChargeCard.viewExtreme == 0 || (DataPort.chargeCard.userChargeCard.viewExtreme != 1 && DataPort.chargeCard.userChargeCard.isBuyExtreme))
				{
					cardExtreme.SetActive(false);
					middleH = 160;
					bottomH = 660;
				}
				middleGbj.GetComponent<RectTransform>().sizeDelta = new Vector2(middleGbj.GetComponent<RectTransform>().rect.width, middleH);
			}
		}

		bottomGbj.GetComponent<RectTransform>().sizeDelta = new Vector2(bottomGbj.GetComponent<RectTransform>().rect.width, bottomH);

		_vipLvView.UpdateVipLv();
	}

    /// <summary>
    /// Button handler that refuses when charging is disabled or the extreme card is already bought;
    /// otherwise it pays like a row purchase.
    /// </summary>
    public void RechargeExtremeCard()
    {
		if (!GameConfig.canCharge)
		{
			DataPort.tip.ViewSys(Language.Get(40007), false);
			return;
		}

		if (DataPort.chargeCard.userChargeCard.isBuyExtreme)
		{
			DataPort.tip.ViewDialogTop(Language.Get(236));
			return;
		}

		curBc = cardExtremeC;
		VelvaRaSDK.Instance.pay(curBc.id, curBc.fpid.ToString(), curBc.price.ToString(),
			curBc.info, curBc.name, curBc.property, buy_t, buy_t2);
    }

    /// <summary>
    /// Refuses while the month card still has days left (daysNum &gt; 0).
    /// </summary>
    public void RechargeMonthCard()
    {
		if (!GameConfig.canCharge)
		{
			DataPort.tip.ViewSys(Language.Get(40007), false);
			return;
		}

		if (DataPort.chargeCard.userChargeCard.daysNum > 0)
		{
			DataPort.tip.ViewDialogTop(Language.Get(237));
			return;
		}

		curBc = cardMonthC;
		VelvaRaSDK.Instance.pay(curBc.id, curBc.fpid.ToString(), curBc.price.ToString(),
			curBc.info, curBc.name, curBc.property, buy_t, buy_t2);
    }

	/// <summary>
	/// Continuation of a card purchase tip: closes this screen, then opens Mission on its daily
	/// tab.
	/// </summary>
	void onEnter()
	{
		CloseUI();
		MainController.OpenUI("Mission", obj: MissionController.Type_Day);
	}

	public void OnClickVIP()
	{
		CloseUI();
		MainController.OpenUI("VIP");
	}

	/// <summary>
	/// Because uiView is cached, the Hide listener is added only once per screen instance. After
	/// the popup hides, it hides the button if first charge was claimed.
	/// </summary>
	public void OnClickFirstCharge()
	{
		MainController.OpenUI("FirstRecharge", null, null, false, false, (go) =>
		{
			if (uiView == null)
			{
				uiView = go.GetComponent<UIView>();

				uiView.stateTransform[(int)ViewState.Hide].callAfterEnterState.AddListener(() =>
				{
					if (DataPort.user.data.getFirst)
						btnFirstCharge.gameObject.transform.SetLocalScaleX(0);
				});
			}
		});
	}

	public void OnClickGotoGMShop()
	{
		// Closes this screen with the false flag before opening Exchange on its GM type.
		MainController.CloseUI("Charge", false);
		ExchangeOpenVO exchangeOpenVO = new ExchangeOpenVO(Exchange.TYPE_GM, false, string.Empty);
		MainController.OpenUI("Exchange", null, exchangeOpenVO);
	}

  /// <summary>
  /// isClose is set first, so the server callback started by buy_t skips all UI work; buy_t also
  /// closes the title queue.
  /// </summary>
  public void CloseUI()
  {
		isClose = true;
		buy_t(true, string.Empty);
		MainController.CloseUI("Charge");
	}
  /// <summary>
  /// Reopens the title queue and advances it whenever this screen is destroyed.
  /// </summary>
  void OnDestroy()
  {
		DataPort.titleRecevie.Open();
		DataPort.titleRecevie.NextStep();
	}
}
