/*
 * Lists random users to befriend, taken from DataPort.social.RandUser. display, search and a
 * successful friend request each end in ls. ls refreshes the own-uid label and reloads the view
 * from that list.
 */
using M;
using static SocialBLL;
using UnityEngine;
using UnityEngine.UI;

public class Social_AddMyFriends : DataListController<SocialFriendInfo>
{
	[SerializeField] Text searchTxt;
	[SerializeField] Text myUidTxt;

	private Transform thisT;

	protected override void Awake ()
	{
		base.Awake ();
		thisT = transform;
	}

	/// <summary>
	/// Updates the cell.
	/// </summary>
	/// <param name="cell">Cell.</param>
	/// <param name="i">The index value.</param>
	protected override void OnUpdateCell (RectTransform cell, int i)
	{
		Social_AddMyFriends_Item item = cell.GetComponent<Social_AddMyFriends_Item> ();
		item.index = i;
		// Cells are reused, so the request callback is hooked only the first time a cell is bound.
		if (item.AskCallBack == null) {
			item.AskCallBack = askCallBack;
		}
		item.setContent (dataList [i]);
	}

	private void askCallBack (int _index)
	{
		// After the last shown user was asked, a fresh batch of random users is fetched instead of
		// leaving the list empty.
		if (dataList.Count == 1) {
			display (true);
		} else {
			dataList.RemoveAt (_index);
			ls ();
		}
	}

	public void display (bool isMandatory = false)
	{
		// With isMandatory, new users are always fetched from the server. Otherwise an empty or
		// null list is rebuilt from RandUser, and a filled one is only redrawn in place.
		if (dataList == null || dataList.Count == 0 || isMandatory) {
			if (isMandatory) {
				DataPort.social.GetRandUsers (ls);
			} else {
				ls ();
			}
		} else {
			if (isMandatory) {
				DataPort.social.GetRandUsers (ls);
			} else {
				tbView.ReloadData(-1, false);
			}
		}
	}

	void ls ()
	{
		// Runs as the callback of each fetch and search, so the label and list reflect the latest
		// RandUser contents.
		myUidTxt.text = Language.Get (34026) + DataPort.user.data.uid;
		dataList = DataPort.social.RandUser;
		ReloadToTopWithAnimation ();

	}

	public void search ()
	{

		string searchID = searchTxt.text.Trim ();
		// Blank or whitespace-only input sends no search.
		if (searchID != null && searchID != string.Empty) {
			DataPort.social.Search (searchID, ls);
		}
	}

}
