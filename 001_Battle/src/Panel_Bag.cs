/*
 * Turns the player's inventory into a TableView grid with four objects per row. A tab handler
 * picks a page, and funcBag gathers, filters and sorts that page's objects from DataPort, regroups
 * them into listArr and reloads the table. The table delegates read listArr to count and fill
 * cells. BeforEnterState opens page 2 and subscribes to item changes so the current page rebuilds,
 * while CallAfterLeaveState and OnDestroy unsubscribe. Sort order follows bagSortType: 正常 uses
 * weighted comparisons and 简单 sorts by base id.
 */
using UnityEngine;
using System.Collections;
using DB;
using System;
using System.Collections.Generic;
using LitJson;
using UnityEngine.UI;

public class Panel_Bag : MonoBehaviour
{
/// <summary>
/// Points at the most recently awakened panel; OnDestroy sets it back to null.
/// </summary>
public static Panel_Bag instance;

[SerializeField]
public TableView tbView;

[SerializeField]
GameObject containue;

[SerializeField]
GameObject cellResources;

[SerializeField]
TabController tabCont;

/// <summary>
/// Rows of up to four bag objects; each row is one table cell.
/// </summary>
private List<List<object>> listArr;

/// <summary>
/// Page funcBag last built (0 all, 1 equipment, 2 items, 3 stones, 4 materials), rebuilt when item
/// data changes.
/// </summary>
int currPage = 1;

public int firstPetID = -1;

[SerializeField]
GameObject[] finger;

/// <summary>
/// True until the first setView, so only the first reload passes -2.
/// </summary>
bool isAwake = true;

void Awake()
{
	instance = this;
	tbView.delegateNumberOfCells = delegate(TableView t)
	{
		return listArr.Count;
	};
	tbView.delegateSizeOfIndex = delegate(TableView t, int i)
	{
		// Every row has a fixed height of 147.
		return 147f;
	};
	tbView.delegateTransformOfIndex = delegate(TableView t, int i)
	{
		// Reuses a dequeued cell when the table has one, otherwise instantiates cellResources;
		// either way the cell is re-initialised with row i.
		RectTransform rectTransform = t.DequeueReusabelCell(i);
		Cell_BagCount cell_BagCount;
		if (rectTransform == null)
		{
			rectTransform = (Instantiate(cellResources) as GameObject).gameObject.GetComponent<RectTransform>();
			cell_BagCount = rectTransform.GetComponent<Cell_BagCount>();
		}
		else
		{
			cell_BagCount = rectTransform.GetComponent<Cell_BagCount>();
		}
		cell_BagCount.init(listArr[i], IcoClickCallBack);
		return rectTransform;
	};
}

void OnEnable()
{
	// Updates the red-message entries for the bag paths each time the panel is enabled.
	DataPort.redMessage.UpdateMessageByName("role/bag/material", null);
	DataPort.redMessage.UpdateMessageByName("role/bag/card", null);
	DataPort.redMessage.UpdateMessageByName("role/bag",null);
}

void Start()
{
}

public void BeforEnterState()
{
		tabCont.OnSwitchTab(1);
		OnClickItem();
		// Subscribes on every entry and CallAfterLeaveState removes it, so enter and leave calls
		// must pair or onChang runs more than once per change.
		DataPort.item.onValueChanged += onChang;
}

void onChang(User_item item)
{
	// Rebuilds whichever page is showing so that counts match the changed item.
	funcBag(currPage, true);
}



public void OnClickEquip()
{
	funcBag(1);
}

public void OnClickItem()
{
	funcBag(2);
}


public void OnClickStone()
{
	funcBag(3);
}

public void OnClickMaterial()
{
	funcBag(4);
}

void funcBag(int type, bool isResetY = true)
{
	currPage = type;
	ArrayList tempAL = new ArrayList();
	if (type == 0)
	{ // 全部
		// Page 0 mixes every bag item with every equipment entry, unsorted.
		tempAL.AddRange(new ArrayList(DataPort.item.GetAllUserBag()));
		tempAL.AddRange(new ArrayList(DataPort.equip.GetAllUserEquip()));
	}
	else if (type == 1)
	{ // 装备
		List<User_item> listTempItem1 = new List<User_item>();
		List<User_item> listUserItem = new List<User_item>();
		// Equipment page: type-2 items whose propertyData has bagtype 1, then equipment pets, then
		// equipment; the material page removes these same bagtype-1 items.
		listTempItem1.AddRange(DataPort.item.GetAllUserByType(new int[]{ 2}));
		IDictionary obj = null;
		for (int i = 0; i < listTempItem1.Count; i++)
		{
			// Items with an empty property string are skipped before propertyData is read.
			if (!string.IsNullOrEmpty(listTempItem1[i].BaseItem.property))
			{
				obj = listTempItem1[i].BaseItem.propertyData;
				if (obj.Contains("bagtype") && listTempItem1[i].BaseItem.propertyData["bagtype"].Equals(1))
				{
					listUserItem.Add(listTempItem1[i]);
				}
			}
		}
		if (listUserItem.Count > 0)
		{
			switch (VersionInit.Instance.versionVo.bagSortType)
			{
				case VersionEnum.BagSortType.正常:
					break;
				case VersionEnum.BagSortType.简单:
					listUserItem.Sort((x, y) => { return (x.BaseItem.id).CompareTo(y.BaseItem.id); });
					break;
				default:
					break;
			}
			tempAL.AddRange(new ArrayList(listUserItem));
		}
		List<User_equippet> listUserPet = DataPort.equippet.GetListUserEquipPet(true);
		sortEquipPet(listUserPet);

		tempAL.AddRange(new ArrayList(listUserPet));
		//线装备
		List<User_equip> listUserEquip = new List<User_equip>();
		listUserEquip.AddRange(DataPort.equip.GetAllUserEquip());
		softEquip(listUserEquip);
		tempAL.AddRange(new ArrayList(listUserEquip));
	}
	else if (type == 2)
	{ // 道具
		// Item page: types 0 and 1, minus the two card-ticket ids.
		List<User_item> listTempItem2 = DataPort.item.GetAllUserByType(new int[]{ 0, 1 });
		switch (VersionInit.Instance.versionVo.bagSortType)
		{
			case VersionEnum.BagSortType.正常:
				break;
			case VersionEnum.BagSortType.简单:
				listTempItem2.Sort((x, y) => { return (x.BaseItem.id).CompareTo(y.BaseItem.id); });
				break;
			default:
				break;
		}
		tempAL = new ArrayList(listTempItem2);
		//去掉金手指
		User_item tempItem;
		for (int i = 0; i < tempAL.Count; i++)
		{
			tempItem = tempAL[i] as User_item;
			if (tempItem.BaseItem.id == BaseIDSet.ITEM_CardTicketA || tempItem.BaseItem.id == BaseIDSet.ITEM_CardTicketB)
			{
				tempAL.RemoveAt(i);
				// Stepping i back after RemoveAt keeps the element that slid into slot i from
				// being skipped.
				i--;
			}
		}
	}
	else if (type == 3)
	{ // 兽石
		List<User_pet> listUserPet1 = DataPort.pet.GetUserPetStone();
		SortStone(listUserPet1);
		tempAL = new ArrayList(listUserPet1);
	}
	else if (type == 4)
	{ // 材料
		List<User_item> listTempItem3 = new List<User_item>();
		listTempItem3.AddRange(DataPort.item.GetAllUserByType(new int[] { 2, 3, 4, 5, 6 }));
		IDictionary obj = null;
		for (int i = 0; i < listTempItem3.Count; i++)
		{
			if (!string.IsNullOrEmpty(listTempItem3[i].BaseItem.property))
			{
				obj = listTempItem3[i].BaseItem.propertyData;
				if (obj.Contains("bagtype") && listTempItem3[i].BaseItem.propertyData["bagtype"].Equals(1))
				{
					// Drops bagtype-1 items, which the equipment page shows; i-- keeps the shifted
					// element in view.
					listTempItem3.RemoveAt(i);
					i--;
				}
			}
		}
		SortMaterial(listTempItem3);
		// Runes follow the sorted materials in the order GetAll returns them.
		List<User_rune> listRuneTemp = DataPort.rune.GetAll();
		tempAL = new ArrayList(listTempItem3);
		tempAL.AddRange(listRuneTemp.ToArray());
	}
	if (listArr == null)
	{
		listArr = new List<List<object>>();
	}
	else
	{
		listArr.Clear();
	}
	for (int i = 0; i < tempAL.Count; i++)
	{
		// Starts a new row at every fourth object: ten objects give rows of 4, 4 and 2, so the
		// table shows three cells.
		if (i % 4 == 0)
		{
			listArr.Add(new List<object>());
		}
		if (listArr.Count > 0)
			listArr[listArr.Count - 1].Add(tempAL[i]);
	}
	setView(listArr.Count);

}

void setView(int count)
{
	SetFingerView();

	if (isAwake)
	{
		isAwake = false;
		tbView.ReloadData(-2, false);
	}
	else
	{
		tbView.ReloadData(-1, false);
	}

}

void SetFingerView()
{
}

void sortEquipPet(List<User_equippet> tl)
{
	// Pets with a non-zero position are dropped before sorting.
	tl.RemoveAll(d => d.position != 0);
	switch (VersionInit.Instance.versionVo.bagSortType)
	{
		case VersionEnum.BagSortType.正常:
			tl.Sort(delegate (User_equippet left, User_equippet right)
			{
				// Score is quality*10100000 + lv*1000 + stars*9, so quality 3, lv 10 and 2 stars
				// give 30310018. Higher score goes first, then higher base id.
				int equipQualityComparison = PriorQuality(left.BaseEquipPet.quality * 10100000, left.lv * 1000, left.TotalStar() * 9, 0).CompareTo(PriorQuality(right.BaseEquipPet.quality * 10100000, right.lv * 1000, right.TotalStar() * 9, 0));
				if (equipQualityComparison > 0)
				{
					return -1;
				}

				if (equipQualityComparison < 0)
				{
					return 1;
				}

				if (left.BaseEquipPet.id > right.BaseEquipPet.id)
				{
					return -1;
				}

				if (left.BaseEquipPet.id < right.BaseEquipPet.id)
				{
					return 1;
				}

				return 0;

			});
			break;
		case VersionEnum.BagSortType.简单:
			tl.Sort((x, y) => {
				int compare = (x.BaseEquipPet.id).CompareTo(y.BaseEquipPet.id);
				int comparetwo = (y.id).CompareTo(x.id);
				// compare*10 outweighs comparetwo, so base id ascends and ties put the higher user
				// id first: compare 0 with comparetwo -1 returns -1.
				return (compare * 10 + comparetwo).CompareTo(0);
			});
			break;
		default:
			break;
	}

}



void softEquip(List<User_equip> tl)
{
	
	for (int i = 0; i < tl.Count; i++)
	{
		// Equipment with a position above 0 is removed; i-- keeps the shifted element from being
		// skipped.
		if (tl[i].position > 0)
		{
			tl.RemoveAt(i);
			i--;
		}
	}	
	
	switch (VersionInit.Instance.versionVo.bagSortType)
	{
		case VersionEnum.BagSortType.正常:
			tl.Sort(delegate (User_equip left, User_equip right)
			{
				// Uses the pet score with (rank+1)*9 in place of stars, plus grade: quality 2, lv
				// 5, rank 0 and grade 3 give 20200000+5000+9+3 = 20205012.
				int equipQualityComparison = PriorQuality(left.BaseEquip.quality * 10100000, left.lv * 1000, (left.rank +  1) * 9, left.BaseEquip.grade).CompareTo(PriorQuality(right.BaseEquip.quality * 10100000, right.lv * 1000, (right.rank + 1) * 9, right.BaseEquip.grade));
				if (equipQualityComparison > 0)
				{
					return -1;
				}

				if (equipQualityComparison < 0)
				{
					return 1;
				}

				if (left.BaseEquip.id > right.BaseEquip.id)
				{
					return -1;
				}

				if (left.BaseEquip.id < right.BaseEquip.id)
				{
					return 1;
				}

				return 0;

			});
			break;
		case VersionEnum.BagSortType.简单:
			tl.Sort((x, y) => {
					int compare = (x.BaseEquip.id).CompareTo(y.BaseEquip.id);
					int comparetwo = (y.id).CompareTo(x.id);
					return (compare * 10 + comparetwo).CompareTo(0);
				});
			break;
		default:
			break;
	}
	
}

int PriorQuality(int _quality,int _strong,int _rank, int _grade)
{
	return _quality + _strong + _rank + _grade;
}

protected void SortStone(List<User_pet> listUserPet)
{
	switch (VersionInit.Instance.versionVo.bagSortType)
	{
		case VersionEnum.BagSortType.正常:
			listUserPet.Sort(delegate(User_pet left, User_pet right)
			{
				int qualityComparison = left.BasePet.quality.CompareTo(right.BasePet.quality);
				int cardComparison = left.card.CompareTo(right.card);
				int comparison = left.BasePet.id.CompareTo(right.BasePet.id);
				// Each comparison is folded to -1, 0 or 1 and weighted 100/10/1, so quality
				// (higher first) beats card (more first), which beats base id (ascending).
				int tempInt1 = qualityComparison < 0 ? 1 : qualityComparison == 0 ? 0 : -1;
				int tempint2 = cardComparison > 0 ? -1 : cardComparison == 0 ? 0 : 1;
				int tempInt3 = comparison < 0 ? -1 : comparison == 0 ? 0 : 1;
				int temInt4 = tempInt1 * 100 + tempint2 * 10 + tempInt3;
				return temInt4 < 0 ? (-1) : temInt4 == 0 ? (0) : 1;
			});
			break;
		case VersionEnum.BagSortType.简单:
			listUserPet.Sort((x, y) => { return (x.BasePet.id).CompareTo(y.BasePet.id); });
			break;
		default:
			break;
	}
	// Stones with card at or above need and lv 0 move to the front, and FindAll keeps each group's
	// sorted order.
	List<User_pet> listUnFulled = listUserPet.FindAll(d => d.card >= d.BasePet.need && d.lv == 0);
	List<User_pet> listFulled = listUserPet.FindAll(d => !(d.card >= d.BasePet.need && d.lv == 0));
	listUserPet.Clear();
	listUserPet.AddRange(listUnFulled);
	listUserPet.AddRange(listFulled);
}


protected void SortMaterial(List<User_item> listUserItem)
{
	// Rank per item type, indexed by BaseItem.type, puts type 4 before type 3; types must lie in
	// 0–6.
	int[] sortID = { 0, 1, 2, 4, 3, 5, 6 };
	switch (VersionInit.Instance.versionVo.bagSortType)
	{
		case VersionEnum.BagSortType.正常:
			listUserItem.Sort(delegate (User_item left, User_item right)
			{
				int typeComparison = sortID[left.BaseItem.type] - sortID[right.BaseItem.type];
				int numComparison = left.num.CompareTo(right.num);
				int qualityComparison = left.BaseItem.quality.CompareTo(right.BaseItem.quality);
				int comparison = left.BaseItem.id.CompareTo(right.BaseItem.id);
				int tempInt1 = typeComparison > 0 ? 1 : typeComparison == 0 ? 0 : -1;
				int tempint2 = qualityComparison < 0 ? 1 : qualityComparison == 0 ? 0 : -1;
				int tempint3 = numComparison > 0 ? -1 : numComparison == 0 ? 0 : 1;
				int tempInt4 = comparison < 0 ? -1 : comparison == 0 ? 0 : 1;
				// Weights 1000/100/10/1 order by type rank ascending, then higher quality, then
				// larger num, then base id ascending.
				int temInt5 = tempInt1 * 1000 + tempint2 * 100 + tempint3 * 10 + tempInt4;
				return temInt5 < 0 ? (-1) : temInt5 == 0 ? (0) : 1;
			});
			break;
		case VersionEnum.BagSortType.简单:
			listUserItem.Sort((x, y) => { return (x.BaseItem.id).CompareTo(y.BaseItem.id); });
			break;
		default:
			break;
	}
	// Type-3 items whose num has reached the num in their property JSON go first, and all others
	// follow in sorted order.
	List<User_item> listUnFulled = listUserItem.FindAll(d =>
		{
			bool output = false;
			if (d.BaseItem.type == 3)
			{
				JsonData json = JsonMapper.ToObject(d.BaseItem.property);

				int num = (int)json["num"];
				if (d.num >= num)
					output = true;
			}
			return output;
		});
	List<User_item> listFulled = listUserItem.FindAll(d =>
		{
			bool output = false;
			if (d.BaseItem.type != 3)
			{
				return true;
			}
			JsonData json = JsonMapper.ToObject(d.BaseItem.property);

			int num = (int)json["num"];
			if (d.num < num)
				return true;
			return output;
		});
        listUserItem.Clear();
        listUserItem.AddRange(listUnFulled);
        listUserItem.AddRange(listFulled);
    }





#region -----------------   点击 ------------------
public void IcoClickCallBack(object data)
{
	if (null == data)
		return;
}


public void OnClickClose()
{
	MainController.CloseUI("Bag", false);
}
#endregion    

// 界面状态切换之后的回调
public void CallAfterEnterState()
{
	// Updates the bag red-message paths plus the parent role path after the state switch.
	DataPort.redMessage.UpdateMessageByName("role/bag/material", null);
	DataPort.redMessage.UpdateMessageByName("role/bag/card", null);
	DataPort.redMessage.UpdateMessageByName("role/bag", null);
	DataPort.redMessage.UpdateMessageByName("role", null);

}

// 离开状态之后的回调
public void CallAfterLeaveState()
{
	DataPort.redMessage.UpdateMessageByName("role/bag/material", null);
	DataPort.redMessage.UpdateMessageByName("role/bag/card", null);
	DataPort.redMessage.UpdateMessageByName("role/bag", null);
	DataPort.redMessage.UpdateMessageByName("role", null);
	// Removes the subscription added by BeforEnterState.
	DataPort.item.onValueChanged -= onChang;
}
void OnDestroy()
{
	// Clears the static instance and unsubscribes so DataPort stops calling into the destroyed
	// panel.
	instance = null;
	DataPort.item.onValueChanged -= onChang;
	listArr = null;

}
}
