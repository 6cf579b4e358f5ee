/*
 * Pairs the title item ids with the list of exchange offers.
 */
using System.Collections.Generic;

public class ExchangeItemVo
{
	public List<string> listItem;

	public List<ExchangeItemCellVo> items;
}
