/*
 * Shows the blacklist from DataPort.social.BlackFriends, sorted in place so higher status values
 * come first.
 */
using M;
using UnityEngine;

public class Social_Black : DataListController<User_social_black>
{
	protected override void Awake ()
	{
		base.Awake ();
	}

	/// <summary>
	/// Updates the cell.
	/// </summary>
	/// <param name="cell">Cell.</param>
	/// <param name="i">The index value.</param>
	protected override void OnUpdateCell (RectTransform cell, int i)
	{
		Social_Black_Item item = cell.GetComponent<Social_Black_Item> ();
		// display is passed as each row's removal callback, so a removal re-sorts and reloads the
		// whole list.
		item.setContent (dataList [i], display);
	}

	public void display ()
	{
		DataPort.social.BlackFriends.Sort (delegate (User_social_black x, User_social_black y) {
			return -x.status.CompareTo(y.status);
		});
		dataList = DataPort.social.BlackFriends;
		ReloadToTopWithAnimation ();
	}
}
