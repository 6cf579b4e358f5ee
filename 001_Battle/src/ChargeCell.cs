/*
 * One recharge row: setting BaseCharge fills the price title, the reward text and an icon cell for
 * the entry, choosing the text by whether chargenum at this row's index is above zero. Tapping
 * calls getSpar, which checks GameConfig.canCharge and then hands the entry to func, the purchase
 * handler the list wires in.
 */
using SimpleSQL;
using System;
using UnityEngine;
using UnityEngine.UI;

public class ChargeCell : MonoBehaviour
{
	[SerializeField]
	private GameObject icon;
	[SerializeField]
	private GameObject tipDouble;
	[SerializeField]
	private Text title;
	[SerializeField]
	private Text info;
	[SerializeField]
	private Text price;
	[SerializeField]
	private Text multiple;
	private Base_charge baseCharge;
	private CommonCell commonCell;

	public Action<Base_charge> func;
	public int index;
	/// <summary>
	/// Decimal count for the price: 0 for whole prices, otherwise 2.
	/// </summary>
	private int keepNum = 2;

	public Base_charge BaseCharge
	{
		get { return baseCharge; }
		set
		{
			baseCharge = value;
			setPro();
		}
	}

	void setPro()
	{
		multiple.transform.parent.gameObject.SetActive(false);

		keepNum = (baseCharge.price == (int)baseCharge.price) ? 0 : 2;
		string str = Language.Get(40008, new string[] { Func.Obj2StringNumber(baseCharge.price, keepNum) });
		// Without a symbol the localized text is used as is; otherwise the text before the number
		// is kept and the symbol and number are appended.
		if (string.IsNullOrEmpty(baseCharge.symbol))
			title.text = str;
		else
			title.text = str.Substring(0, str.IndexOf(Func.Obj2StringNumber(baseCharge.price, keepNum))) + baseCharge.symbol + Func.Obj2StringNumber(baseCharge.price, keepNum);

		info.text = Language.Get(40009, new string[] { Func.Obj2StringNumber(baseCharge.spar, 0), Func.Obj2StringNumber(baseCharge.prize, 0) });
		// With no prize, the text is cut at its first newline, keeping only the first line.
		if (baseCharge.prize <= 0)
		{
			info.text = info.text.Substring(0, info.text.IndexOf("\n"));
		}
		string strCell = baseCharge.picid + ":0";
		CommonCellData cd = new CommonCellData(strCell, 0);
		cd.num = baseCharge.spar;

		// chargenum is indexed by this row's index and parsed as an int. Above 0 hides the double
		// tip and shows prize text 375; otherwise it shows the double tip and firtPrize text 315.
		if(int.Parse(DataPort.user.data.chargenum[index]) > 0)
		{
			//首充领取过了
			tipDouble.SetActive(false);
			info.text = Language.Get(375, new string[] { Func.Obj2StringNumber(baseCharge.prize, 0) });
		}
		else
		{
			tipDouble.SetActive(true);
			info.text = Language.Get(315, new string[] { Func.Obj2StringNumber(baseCharge.firtPrize, 0) });
		}

		// OnDestroy clears the cell held here.
		commonCell = CommonCell.Create(icon.transform);
		commonCell.Data = cd;
	}
	public void getSpar()
	{
		if (!GameConfig.canCharge)
		{
			DataPort.tip.ViewSys(Language.Get(40007), false);
			return;
		}
		if (func != null)
			func(baseCharge);
	}
	void OnDestroy()
	{
		if (commonCell != null)
		{
			commonCell.Clear();
		}
		commonCell = null;
	}
}
