using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The farm's title: the name of the farm shown (empty on the player's own) over the list of the
/// friends who visited, a cell showing the visitor's name.
/// </summary>
public class FarmTitle : DataListController<User_social_visit>
{
	[SerializeField] private Text txtName;                          //农场名字

	public void setFarmName(string _name)
	{
		txtName.text = _name;
	}

	protected override void OnUpdateCell(RectTransform cell, int i)
	{
		base.OnUpdateCell(cell, i);
		cell.GetComponentInChildren<Text>().text = dataList[i].name;
	}
}
