using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The notices of the friends panel: a copy of prefabCell (its Text the player's name) for each
/// friend request (SocialBLL.MakeFriend_Notice), whose click agrees to it, and for each stamina
/// gift (SocialBLL.Action_Notice), whose click takes it. Both are listed again after the reply.
/// </summary>
public class Social_Notice : MonoBehaviour
{
	[SerializeField] Transform content;
	[SerializeField] Button prefabCell;

	private List<Button> cells = new List<Button>();

	public void display()
	{
		for (int i = 0; i < cells.Count; i++)
		{
			Destroy(cells[i].gameObject);
		}
		cells.Clear();
		foreach (user_social_fid_applyfor request in DataPort.social.MakeFriend_Notice)
		{
			string id = request.id.ToString();
			AddCell(request.info, () => DataPort.social.MakeFriendAgree(id, addid => DataPort.social.Get(display)));
		}
		foreach (user_social_action_notice gift in DataPort.social.Action_Notice)
		{
			string id = gift.id.ToString();
			AddCell(gift.info, () => DataPort.social.GetAction(id, delId => display()));
		}
	}

	private void AddCell(SocialBLL.SocialFriendInfo info, UnityEngine.Events.UnityAction onClick)
	{
		Button cell = Instantiate(prefabCell, content);
		cell.gameObject.SetActive(true);
		cell.GetComponentInChildren<Text>().text = info != null ? info.name : string.Empty;
		cell.onClick.AddListener(onClick);
		cells.Add(cell);
	}
}
