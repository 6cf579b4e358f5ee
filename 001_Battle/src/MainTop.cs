/*
 * Drives the main top bar: three currency slots (action, gold, spar), level, name, VIP level,
 * experience bar and the first-recharge button. Other panels decide what each slot shows by
 * calling SetMoneyTypeDic to raise or lower a shared static counter per currency key. upDataUI
 * checks keys in a fixed priority order per slot, shows the first with a positive count, and
 * otherwise falls back to the default currency. The click handlers walk a similar priority list to
 * open the matching panel. Refreshes happen on Awake, on every user change and after each
 * SetMoneyTypeDic call.
 */
using LitJson;
using Spine.Unity;
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class MainTop : MonoBehaviour
{
	[SerializeField]
	private TextMeshProUGUI txt_actionS;

	[SerializeField]
	private TextMeshProUGUI txt_goldS;

	[SerializeField]
	private TextMeshProUGUI txt_sparS;

	[SerializeField]
	private TextMeshProUGUI txt_actionP;

	[SerializeField]
	private TextMeshProUGUI txt_goldP;

	[SerializeField]
	private TextMeshProUGUI txt_sparP;

	[SerializeField]
	private TextMeshProUGUI txt_lv;

	[SerializeField]
	private Text txt_name;

	[SerializeField]
	private TextMeshProUGUI txt_vipLv;

	[SerializeField]
	private Text txt_exp;

	[SerializeField]
	private UISliderController img_exp;

	[SerializeField]
	private Image img_gold;

	[SerializeField]
	private Image img_action;

	[SerializeField]
	private Image img_spar;

	[SerializeField]
	private GameObject btn_FirstRecharge;

	public static MainTop instances;

	[SerializeField]
	private RedNode redNode;

	[SerializeField]
	private Font[] font_vip;

	[SerializeField]
	private Image img_vip;

	[SerializeField]
	private Sprite[] spr_curVipStatus;

	[SerializeField]
	private Sprite[] spr_bg;

	[SerializeField]
	private Image img_vipBg;

	/// <summary>
	/// Maps a currency key to the number of active requests for it. It is static, so counts are
	/// shared and outlive any MainTop instance.
	/// </summary>
	private static Dictionary<int, int> _MoneyTypeDic = new Dictionary<int, int>();

	private void Awake()
	{
		// The first refresh runs before instances is assigned. A SetMoneyTypeDic call during it
		// would therefore not trigger a nested refresh.
		DataPort.user.onValueChanged += new Action<User>(this.upDataUI);
		this.upDataUI(null);
		MainTop.instances = this;
	}

	public void upDataUI(User user = null)
	{
		int lv = DataPort.user.data.lv;
		// The S text always shows action/actionMax, whatever override the P slot uses.
		this.txt_actionS.text = Func.NumAddUint(DataPort.user.data.action, true) + "/" + Func.Obj2StringNumber(DataPort.BaseInit.actionMax, -1);
		// Action slot priority runs gift, food, furniture coin, point, card ticket A, pump score,
		// then default action. Only the default turns the red dot on.
		if (MainTop.GetMoneyTypeDic(BaseIDSet.ITEM_GIFT) > 0)
		{
			this.txt_actionP.text = this.FormatData(DataPort.user.data.gift, 2);
			this.img_action.sprite = DataPort.func.MoneyIcon("gift");
			this.redNode.UpdateNew(false);
		}
		else if (MainTop.GetMoneyTypeDic(BaseIDSet.ITEM_FOOD) > 0)
		{
			this.txt_actionP.text = this.FormatData(DataPort.user.data.food, 2);
			this.img_action.sprite = DataPort.func.MoneyIcon("food");
			this.redNode.UpdateNew(false);
		}
		else if (MainTop.GetMoneyTypeDic(MoneyTypeEnum.target_furniture) > 0)
		{
			this.txt_actionP.text = this.FormatData(DataPort.user.data.consCoin, 2);
			this.img_action.sprite = DataPort.func.MoneyIcon("consCoin");
			this.redNode.UpdateNew(false);
		}
		else if (MainTop.GetMoneyTypeDic(BaseIDSet.ITEM_POINT) > 0)
		{
			this.txt_actionP.text = this.FormatData(DataPort.user.data.point, 2);
			this.img_action.sprite = DataPort.func.MoneyIcon("point");
			this.redNode.UpdateNew(false);
		}
		else if (MainTop.GetMoneyTypeDic(BaseIDSet.ITEM_CardTicketA) > 0)
		{
			// Item-based currencies read the bag count, and a missing bag entry shows "0".
			User_item userbag = DataPort.item.GetUserBag(BaseIDSet.ITEM_CardTicketA);
			if (userbag != null)
			{
				this.txt_actionP.text = Func.NumAddUint(userbag.num, true);
			}
			else
			{
				this.txt_actionP.text = "0";
			}
			this.img_action.sprite = DataPort.func.ItemIcon("1218");
			this.redNode.UpdateNew(false);
		}
		else if (MainTop.GetMoneyTypeDic(BaseIDSet.ITEM_PUMPSCORE) > 0)
		{
			this.txt_actionP.text = this.FormatData(DataPort.user.data.pumpScore, 2);
			this.img_action.sprite = DataPort.func.ItemIcon("pumpScore");
			this.redNode.UpdateNew(false);
		}
		else
		{
			// Without an override the P text copies the S text just built.
			this.txt_actionP.text = this.txt_actionS.text;
			this.img_action.sprite = DataPort.func.MoneyIcon("action");
			this.redNode.UpdateNew(true);
		}
		// Gold slot priority runs badge, crystal (spinel icon), love, card ticket B, sweep ticket,
		// fsCoin, glabadge, cbadge, ebadge, then default gold.
		if (MainTop.GetMoneyTypeDic(BaseIDSet.ITEM_BADGE) > 0)
		{
			this.txt_goldP.text = this.FormatData(DataPort.user.data.badge, 2);
			this.img_gold.sprite = DataPort.func.MoneyIcon("badge");
		}
		else if (MainTop.GetMoneyTypeDic(BaseIDSet.ITEM_CRISTAL) > 0)
		{
			this.txt_goldP.text = Func.NumAddUint(DataPort.user.data.cristal, true);
			this.img_gold.sprite = DataPort.func.MoneyIcon("spinel");
		}
		else if (MainTop.GetMoneyTypeDic(BaseIDSet.ITEM_LOVE) > 0)
		{
			this.txt_goldP.text = Func.NumAddUint(DataPort.user.data.love, true);
			this.img_gold.sprite = DataPort.func.MoneyIcon("love");
		}
		else if (MainTop.GetMoneyTypeDic(BaseIDSet.ITEM_CardTicketB) > 0)
		{
			User_item userbag2 = DataPort.item.GetUserBag(BaseIDSet.ITEM_CardTicketB);
			if (userbag2 != null)
			{
				this.txt_goldP.text = Func.NumAddUint(userbag2.num, true);
			}
			else
			{
				this.txt_goldP.text = "0";
			}
			this.img_gold.sprite = DataPort.func.ItemIcon("1219");
		}
		else if (MainTop.GetMoneyTypeDic(BaseIDSet.ITEM_SWEEP_TRICK) > 0)
		{
			User_item userbag3 = DataPort.item.GetUserBag(BaseIDSet.ITEM_SWEEP_TRICK);
			if (userbag3 != null)
			{
				this.txt_goldP.text = Func.NumAddUint(userbag3.num, true);
			}
			else
			{
				this.txt_goldP.text = "0";
			}
			this.img_gold.sprite = DataPort.func.ItemIcon("1009");
		}
		else if (MainTop.GetMoneyTypeDic(BaseIDSet.ITEM_FSCOIN) > 0)
		{
			this.txt_goldP.text = this.FormatData(DataPort.user.data.fsCoin, 2);
			this.img_gold.sprite = DataPort.func.MoneyIcon("fsCoin");
		}
		else if (MainTop.GetMoneyTypeDic(BaseIDSet.ITEM_GLABADGE) > 0)
		{
			this.txt_goldP.text = this.FormatData(DataPort.user.data.glabadge, 2);
			this.img_gold.sprite = DataPort.func.MoneyIcon("glabadge");
		}
		else if (MainTop.GetMoneyTypeDic(BaseIDSet.ITEM_CBADGE) > 0)
		{
			this.txt_goldP.text = this.FormatData(DataPort.user.data.cbadge, 2);
			this.img_gold.sprite = DataPort.func.MoneyIcon("cbadge");
		}
		else if (MainTop.GetMoneyTypeDic(BaseIDSet.ITEM_EBADGE) > 0)
		{
			this.txt_goldP.text = this.FormatData(DataPort.user.data.ebadge, 2);
			this.img_gold.sprite = DataPort.func.MoneyIcon("ebadge");
		}
		else
		{
			this.txt_goldP.text = this.FormatData(DataPort.user.data.gold, 2);
			this.img_gold.sprite = DataPort.func.MoneyIcon("gold");
		}
		// txt_goldS, txt_sparS and the spar defaults update only in the else branch. While the
		// equip-pet ticket override is active those texts keep their last values.
		if (MainTop.GetMoneyTypeDic(BaseIDSet.ITEM_EQUIPPET_TRICK) > 0)
		{
			User_item userbag4 = DataPort.item.GetUserBag(BaseIDSet.ITEM_EQUIPPET_TRICK);
			if (userbag4 != null)
			{
				this.txt_sparP.text = Func.NumAddUint(userbag4.num, true);
			}
			else
			{
				this.txt_sparP.text = "0";
			}
			this.img_spar.sprite = DataPort.func.ItemIcon("1091");
		}
		else
		{
			this.txt_goldS.text = Func.NumAddUint(DataPort.user.data.gold, true);
			// Language type M formats spar with Obj2StringNumber; every other type uses
			// NumAddUint.
			if (VersionInit.Instance.versionVo.languageType == VersionEnum.LanguageType.M)
			{
				this.txt_sparS.text = Func.Obj2StringNumber(DataPort.user.data.spar, -1);
				this.txt_sparP.text = Func.Obj2StringNumber(DataPort.user.data.spar, -1);
			}
			else
			{
				this.txt_sparS.text = Func.NumAddUint(DataPort.user.data.spar, true);
				this.txt_sparP.text = Func.NumAddUint(DataPort.user.data.spar, true);
			}
			this.img_spar.sprite = DataPort.func.MoneyIcon("spar");
		}
		// The displayed level is capped at GameConfig.PET_LV_MAX.
		this.txt_lv.text = Language.Get(28013, null, '#') + ((lv >= GameConfig.PET_LV_MAX) ? GameConfig.PET_LV_MAX.ToString() : lv.ToString());
		this.txt_name.text = DataPort.user.data.name;
		this.SetCurVipUI(DataPort.user.data.vip);
		int _lvUp = lv + 1;
		if (_lvUp > 100)
		{
			_lvUp = 100;
		}
		float progress = 0f;
		string numeric = string.Empty;
		// Looks up the next level's base_exp row (PET_LV_MAX + 1 once capped) whose exp2 is at
		// least the current exp. Example: level 20 with 500 exp queries "exp2>=500 and lv=21". No
		// row means a full bar with language text 64.
		Base_exp _lvUpData = M.BaseISingleton<DB.DBManager>.I.DBH.SelectFirstDB<Base_exp>("base_exp", "exp2>=" + DataPort.user.data.exp + " and lv=" + ((lv >= GameConfig.PET_LV_MAX) ? (GameConfig.PET_LV_MAX + 1) : (lv + 1)), string.Empty);
		if (_lvUpData == null)
		{
			progress = 1f;
			numeric = Language.Get(64, null, '#');
		}
		else
		{
			Base_exp _max = DataPort.pet.ListBaseExp.Find((Base_exp d) => d.lv == GameConfig.PET_LV_MAX);
			Base_exp _end = DataPort.pet.ListBaseExp.Find((Base_exp d) => d.lv == GameConfig.PET_LV_MAX - 1);
			// When the current exp plus the exp2 of level PET_LV_MAX - 1 reaches the max level's
			// exp2, the bar is shown full with text 64.
			if (_max != null && DataPort.user.GetUser().exp + _end.exp2 >= _max.exp2)
			{
				numeric = Language.Get(64, null, '#');
				progress = 1f;
			}
			else
			{
				int lvUpExp = _lvUpData.exp;
				int exp2 = _lvUpData.exp2;
				// Progress is exp divided by the next row's exp, e.g. 300 / 1200 = 0.25, shown as
				// "25%" after truncation.
				progress = (float)DataPort.user.data.exp / (float)lvUpExp;
				numeric = (int)(progress * 100f) + "%";
			}
		}
		this.img_exp.fillAmount = progress;
		this.txt_exp.text = numeric;
		// The first-recharge button stays visible until getFirst becomes true.
		if (DataPort.user.data.getFirst)
		{
			this.btn_FirstRecharge.gameObject.SetActive(false);
		}
		else
		{
			this.btn_FirstRecharge.gameObject.SetActive(true);
		}
	}

	private void SetCurVipUI(int vip)
	{
		this.txt_vipLv.text = vip.ToString();
	}

	/// <summary>
	/// Checks keys in this order: gift, food, point, card ticket A, pump score, fsCoin, furniture
	/// coin, then default. The point override opens nothing.
	/// </summary>
	public void ClickAddAction()
	{
		if (MainTop.GetMoneyTypeDic(BaseIDSet.ITEM_GIFT) > 0)
		{
			DataPort.tip.ViewGetWayTo("gift");
		}
		else if (MainTop.GetMoneyTypeDic(BaseIDSet.ITEM_FOOD) > 0)
		{
			DataPort.tip.ViewAnswer(Language.Get(90, null, '#'), delegate
			{
				MainController.OpenUI("TowerPanel", null, null, false, false, null);
			}, null);
		}
		else if (MainTop.GetMoneyTypeDic(BaseIDSet.ITEM_POINT) > 0)
		{
			return;
		}
		else if (MainTop.GetMoneyTypeDic(BaseIDSet.ITEM_CardTicketA) > 0)
		{
			DataPort.box.ClickBuyPump(BaseIDSet.ITEM_CardTicketA);
		}
		else if (MainTop.GetMoneyTypeDic(BaseIDSet.ITEM_PUMPSCORE) > 0)
		{
			// Closes Exchange if it is visible, otherwise closes CardShop. ChouCardV2 then opens
			// only when no DrawHeroCardV2 instance exists.
			UIView findPanel = UIViewManager.FindPanel("Exchange");
			if (findPanel != null && findPanel.gameobj.activeSelf)
			{
				MainController.CloseUI("Exchange", false);
			}
			else
			{
				MainController.CloseUI("CardShop", false);
			}
			if (DrawHeroCardV2.instance == null)
			{
				MainController.OpenUI("ChouCardV2", null, null, false, false, null);
			}
		}
		else if (MainTop.GetMoneyTypeDic(BaseIDSet.ITEM_FSCOIN) > 0)
		{
			DataPort.tip.ViewGetWayTo("fsCoin:" + 0);
		}
		else if (MainTop.GetMoneyTypeDic(MoneyTypeEnum.target_furniture) > 0)
		{
			DataPort.tip.ViewDialog(Language.Get(91, null, '#'));
		}
		else
		{
			// The default path stops the walking role before opening the action purchase panel.
			DORVILIO.Walk.LocalRoleCreater.singleton.stopUserRole();
			MainController.OpenUI("TipBuyAction", null, null, false, false, null);
		}
	}

	public void ClickAddGold()
	{
		// Closes an open Exchange first so that Ladder opens in its place.
		if (MainTop.GetMoneyTypeDic(BaseIDSet.ITEM_BADGE) > 0)
		{
			if (Exchange.instance)
			{
				MainController.CloseUIToView("Exchange", true, true, false);
			}
			MainController.OpenUI("Ladder", null, null, false, false, null);
		}
		else if (MainTop.GetMoneyTypeDic(BaseIDSet.ITEM_CRISTAL) > 0)
		{
			MainController.OpenUI("Forge", null, ForgeOpen.DECOMPOSE, false, false, null);
		}
		else if (MainTop.GetMoneyTypeDic(BaseIDSet.ITEM_LOVE) > 0)
		{
			// Builds a "love:<amount>" cell so the tip describes the love currency with the
			// player's current amount.
			CommonCellData cellData = new CommonCellData("love:" + DataPort.user.GetUser().love, 0);
			DataPort.tip.ViewData(cellData.originData, null);
		}
		else if (MainTop.GetMoneyTypeDic(BaseIDSet.ITEM_CardTicketB) > 0)
		{
			// On the IOS server type, buying card ticket B from here does nothing.
			if (VersionInit.Instance.versionVo.serverType == VersionEnum.ServerType.IOS)
			{
				return;
			}
			DataPort.box.ClickBuyPump(BaseIDSet.ITEM_CardTicketB);
		}
		else if (MainTop.GetMoneyTypeDic(BaseIDSet.ITEM_SWEEP_TRICK) > 0)
		{
			DataPort.box.ClickBuyPump(BaseIDSet.ITEM_SWEEP_TRICK);
		}
		else if (MainTop.GetMoneyTypeDic(BaseIDSet.ITEM_GLABADGE) > 0)
		{
			// These badge tips pass a count of 0, so only the item info is shown.
			CommonCellData cellData2 = new CommonCellData("glabadge:" + 0, 0);
			DataPort.tip.ViewData(cellData2.originData, null);
		}
		else if (MainTop.GetMoneyTypeDic(BaseIDSet.ITEM_CBADGE) > 0)
		{
			CommonCellData cellData3 = new CommonCellData("cbadge:" + 0, 0);
			DataPort.tip.ViewData(cellData3.originData, null);
		}
		else if (MainTop.GetMoneyTypeDic(BaseIDSet.ITEM_EBADGE) > 0)
		{
			CommonCellData cellData4 = new CommonCellData("ebadge:" + 0, 0);
			DataPort.tip.ViewData(cellData4.originData, null);
		}
		else
		{
			MainController.OpenUI("GoldPointing", null, null, false, false, null);
		}
	}

	/// <summary>
	/// The spar button opens the equip-pet ticket purchase while that override is active, otherwise
	/// the Charge panel.
	/// </summary>
	public void OnClickAddSpar()
	{
		if (MainTop.GetMoneyTypeDic(BaseIDSet.ITEM_EQUIPPET_TRICK) > 0)
		{
			DataPort.box.ClickBuyPump(BaseIDSet.ITEM_EQUIPPET_TRICK);
		}
		else
		{
			MainController.OpenUI("Charge", null, null, false, false, null);
		}
	}

	private void OnEnter()
	{
	}

	/// <summary>
	/// Unknown keys count as 0, so they never override a slot.
	/// </summary>
	public static int GetMoneyTypeDic(int key)
	{
		if (MainTop._MoneyTypeDic.ContainsKey(key))
		{
			return MainTop._MoneyTypeDic[key];
		}
		return 0;
	}

	/// <summary>
	/// A key's first call stores 1 for add and 0 for remove; later calls add or subtract one and
	/// clamp at 0. Example: add, add, remove leaves 1, so the override stays; a further remove
	/// gives 0 and later removes stay 0. The live bar then refreshes at once.
	/// </summary>
	public static void SetMoneyTypeDic(int key, bool isAdd)
	{
		if (!MainTop._MoneyTypeDic.ContainsKey(key))
		{
			MainTop._MoneyTypeDic.Add(key, (!isAdd) ? 0 : 1);
		}
		else
		{
			MainTop._MoneyTypeDic[key] = MainTop._MoneyTypeDic[key] + ((!isAdd) ? -1 : 1);
			if (MainTop._MoneyTypeDic[key] < 0)
			{
				MainTop._MoneyTypeDic[key] = 0;
			}
		}
		if (MainTop.instances)
		{
			MainTop.instances.upDataUI(null);
		}
	}

	/// <summary>
	/// Clears only the instance reference and subscription; the static counters keep their values
	/// for the next MainTop.
	/// </summary>
	private void OnDestroy()
	{
		MainTop.instances = null;
		DataPort.user.onValueChanged -= new Action<User>(this.upDataUI);
	}

	/// <summary>
	/// The NumberFormat.UP setting picks the unit-suffixed format; any other setting uses
	/// NumAddUintComm with the given comma value (default 2).
	/// </summary>
	private string FormatData(long num, int comma = 2)
	{
		if (VersionInit.Instance.versionVo.numType == VersionEnum.NumberFormat.UP)
		{
			return Func.NumAddUint(num, true);
		}
		return Func.NumAddUintComm(num, true, comma);
	}
}
