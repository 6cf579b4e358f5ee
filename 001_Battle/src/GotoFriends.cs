using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The friends whose farms can be visited; a cell shows the friend's name and its click visits
/// that farm. A tip stands in for an empty list.
/// </summary>
public class GotoFriends : DataListController<Friend>
{
	[SerializeField] private GameObject noFriendsTip;               //没有好友

	public void setNoFriendsTip(bool _isShow)
	{
		noFriendsTip.SetActive(_isShow);
	}

	protected override void OnUpdateCell(RectTransform cell, int i)
	{
		base.OnUpdateCell(cell, i);
		Friend friend = dataList[i];
		cell.GetComponentInChildren<Text>().text = friend.name;
		Button btn = cell.GetComponent<Button>();
		btn.onClick.RemoveAllListeners();
		btn.onClick.AddListener(() => Farm.instance.farmPlant.gotoFriends(friend));
	}
}
