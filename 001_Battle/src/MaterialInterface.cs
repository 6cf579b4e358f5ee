using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Material picker of the composite panel. Soul stones are the player's stone heroes
/// (PetPort.GetUserPetStone); no file gives a source of bibles, so their list is empty. The chosen
/// materials share the color of the first one, at most the materialNum of that color's recipe.
/// </summary>
public class MaterialInterface : DataListController<ItemData>
{
	private EnumType.DisplayType type;
	private List<ItemData> chosenList;
	private Action onClose;

	List<ItemData> getMaterials(EnumType.DisplayType _type)
	{
		List<ItemData> list = new List<ItemData>();
		if (_type == EnumType.DisplayType.SoulStone)
		{
			List<User_pet> stones = DataPort.pet.GetUserPetStone();
			for (int i = 0; i < stones.Count; i++)
			{
				list.Add(ItemData.CreateItemData(stones[i]));
			}
		}
		return list;
	}

	//组 0 为魂石，1 为天书
	int maxNum(int _color)
	{
		Base_composite bComposite = DataPort.composite.getBaseByQualityAndType(type == EnumType.DisplayType.SoulStone ? 0 : 1, _color);
		return bComposite == null ? 0 : bComposite.materialNum;
	}

	bool isChosen(ItemData _data)
	{
		return chosenList.Exists(d => d.Compare(_data));
	}

	/// <summary>
	/// A chosen material is taken out again; another is added if it has the first one's color and
	/// the recipe still has room.
	/// </summary>
	void choose(ItemData _data)
	{
		if (isChosen(_data))
		{
			chosenList.RemoveAll(d => d.Compare(_data));
		}
		else if (chosenList.Count == 0 || (chosenList[0].color == _data.color && chosenList.Count < maxNum(_data.color)))
		{
			chosenList.Add(_data);
		}
	}

	public void displayTypeList(EnumType.DisplayType _type, List<ItemData> _chosenList, Action _onClose)
	{
		type = _type;
		chosenList = _chosenList;
		onClose = _onClose;
		dataList = getMaterials(_type);
		ReloadToTop();
	}

	/// <summary>
	/// Fills the chosen materials up to the recipe's number, with the first one's color, or with the
	/// color of the first material in the list when none is chosen yet.
	/// </summary>
	public void OneKeyAddMaterial(EnumType.DisplayType _type, List<ItemData> _chosenList, Action _onAdd)
	{
		type = _type;
		chosenList = _chosenList;
		List<ItemData> materials = getMaterials(_type);
		for (int i = 0; i < materials.Count; i++)
		{
			if (!isChosen(materials[i]))
			{
				choose(materials[i]);
			}
		}
		_onAdd();
	}

	protected override void OnUpdateCell(RectTransform cell, int i)
	{
		base.OnUpdateCell(cell, i);
		ItemData data = dataList[i];
		ItemLayer layer = cell.GetComponent<ItemLayer>();
		layer.Data = data;
		layer.SetTip(isChosen(data), false);
		layer.delegateOnClick = c =>
		{
			choose(data);
			Reload();
		};
	}

	//关闭：选好的材料交回合成界面
	public void OnClickClose()
	{
		gameObject.SetActive(false);
		onClose();
	}
}
