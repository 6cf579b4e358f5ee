using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The notices of the friends panel: a copy of prefabCell (its Text the player's name) for each
/// friend request (SocialBLL.MakeFriend_Notice), whose click agrees to it, and for each stamina
/// gift (SocialBLL.Action_Notice), whose click takes it, and for each friend's gift not yet given back
/// (SocialBLL.ActionNoticeApply), whose click gives stamina back (SocialBLL.SendAction); its give-all button
/// gives back to all of them at once (SocialBLL.SendActions). All are listed again after the reply.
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
		foreach (User_social_action_apply apply in DataPort.social.ActionNoticeApply)
		{
			if (apply.isGive)
			{
				continue;
			}
			string fid = apply.fid.ToString();
			AddCell(apply.info, () => DataPort.social.SendAction(fid, display));
		}
	}

	public void OnClickGiveAll()
	{
		List<string> fids = DataPort.social.ActionNoticeApply.FindAll(a => !a.isGive).ConvertAll(a => a.fid.ToString());
		if (fids.Count > 0)
		{
			DataPort.social.SendActions(string.Join(",", fids.ToArray()), display);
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
