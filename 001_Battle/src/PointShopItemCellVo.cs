/*
 * Carries the point shop row that a PointShopItemCell shows and sends to its click handler.
 */
using UnityEngine;
using LitJson;

public class PointShopItemCellVo
{
	public Base_point_shop baseData;
	public PointShopItemCellVo(){
	}
}
