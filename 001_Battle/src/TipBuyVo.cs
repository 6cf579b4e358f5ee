using System;

/// <summary>
/// What the buy tip shows and buys: the goods (baseId, name, content, originData), its price in
/// a currency, the count chosen (num) and what happens after.
/// </summary>
public class TipBuyVo
{
	public int baseId;
	public string name;
	public string content;
	public object originData;
	public Currency currency;
	public int price;
	public int num = 1;
	/// <summary>
	/// Whether the player may change the count.
	/// </summary>
	public bool isChangeNum = true;
	public bool showAwardList;
	public int tableType;
	public Action onSuccess;
	public Action onCancel;
}
