using static SocialBLL;
using UnityEngine;

/// <summary>
/// The friend list of the friends panel, strongest first (SocialBLL.Friends): a friend's cell
/// shows its icon, name and power, and a click on the icon opens the player tip.
/// </summary>
public class Social_MyFriends : DataListController<SocialFriendInfo>
{
	protected override void OnUpdateCell(RectTransform cell, int i)
	{
		cell.GetComponent<Social_AddMyFriends_Item>().setContent(dataList[i]);
	}

	public void display()
	{
		dataList = DataPort.social.Friends;
		ReloadToTopWithAnimation();
	}
}
