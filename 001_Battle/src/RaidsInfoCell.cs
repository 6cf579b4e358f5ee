/*
 * Builds one row of the sweep results. The header shows the sweep index, and the award string is
 * split on commas into entries. Each entry is sorted by type into currency-like amounts, shown as
 * an icon with "x" and the count, or item-like awards, shown as CommonCells. All currency entries
 * are drawn before the items. The lists are cleared at the start of Show, so one cell can be shown
 * again.
 */
using DB;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class RaidsInfoCell : MonoBehaviour
{
	[SerializeField]
	private Text numText;

	[SerializeField]
	private Transform goldExpPrefab;

	[SerializeField]
	private Transform goldExpPrefabParent;

	[SerializeField]
	private RectTransform itemParent;

	[SerializeField]
	private Transform itemPrefabParent;

	private List<CommonCell> listCell;

	private static Dictionary<string, int> cor;

	private List<KeyValuePair<int, Base_item>> goldExpList = new List<KeyValuePair<int, Base_item>>();

	private List<string> otherList = new List<string>();

	public void Show(int index, string award)
	{
		numText.text = Language.Get(43058, new string[] { index.ToString() }) + "     " + Language.Get(146) + ":";
		goldExpList.Clear();
		otherList.Clear();
		string[] array = award.ToArray(',');
		for (int i = 0; i < array.Length; i++)
		{
			GetAwardsInfo(array[i]);
		}
		foreach (KeyValuePair<int, Base_item> goldExp in goldExpList)
		{
			CreateGoldExp(goldExp.Key, goldExp.Value);
		}
		for (int j = 0; j < otherList.Count; j++)
		{
			CreateItem(otherList[j]);
		}
	}

	private void CreateGoldExp(int num, Base_item item)
	{
		Transform transform = Object.Instantiate(goldExpPrefab);
		transform.SetParent(goldExpPrefabParent);
		transform.localPosition = Vector3.zero;
		transform.localScale = Vector3.one;
		transform.GetComponent<Text>().text = "x" + num;
		transform.Find("Image").GetComponent<Image>().sprite = DataPort.func.MoneyIcon(item.urlPic);
		transform.gameObject.SetActive(value: true);
	}

	private void CreateItem(string award)
	{
		if (listCell == null)
		{
			listCell = new List<CommonCell>();
		}
		RectTransform rectTransform = Object.Instantiate(itemParent);
		rectTransform.SetParent(itemPrefabParent);
		rectTransform.localPosition = Vector3.zero;
		rectTransform.localScale = Vector3.one;
		CommonCell commonCell = CommonCell.Create(rectTransform.transform);
		CommonCellData data = new CommonCellData(award);
		commonCell.Data = data;
		listCell.Add(commonCell);
		rectTransform.gameObject.SetActive(value: true);
	}

	private void GetAwardsInfo(string _prize)
	{
		Dictionary<string, string> dictionary = Singleton.Instance.func.SpliteStr(_prize);
		// Entries missing type, id or num are skipped.
		if (!dictionary.ContainsKey("type") || !dictionary.ContainsKey("id") || !dictionary.ContainsKey("num"))
		{
			return;
		}
		string text = dictionary["type"].ToString();
		int id = int.Parse(dictionary["id"].ToString());
		int key = int.Parse(dictionary["num"].ToString());
		switch (text)
		{
		// For these types, the Base_item is looked up by id and paired with the count.
		case "gold":
		case "spar":
		case "honor":
		case "exp":
		case "action":
		case "badge":
		case "consCoin":
		case "devote":
		case "cristal":
		case "gift":
		case "food":
		case "flower":
		case "social":
		case "lively":
		case "gexp":
		case "strength":
		case "love":
		case "mof":
		case "point":
		case "glabadge":
		case "ebadge":
		case "cbadge":
		{
			Base_item value = DataPort.item.ListBaseItem.Find((Base_item p) => p.id == id);
			goldExpList.Add(new KeyValuePair<int, Base_item>(key, value));
			break;
		}
		case "item":
		case "i":
		case "equip":
		case "ue":
		case "e":
		case "smallPet":
		case "p":
		case "pp":
		case "pf":
		case "f":
		case "mo":
		case "ei":
		case "ep":
			// Rebuilt as "type_id:num" for CommonCellData; for example, type i, id 7 and num 2
			// give "i_7:2". Types in neither list are dropped.
			otherList.Add(text + "_" + id + ":" + key);
			break;
		}
	}
}
