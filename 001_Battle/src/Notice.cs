using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 公告. The announcement of the cover scene: title and text of DataPort.notice. Cover opens it by
/// itself once a day while the player has not ticked "don't show again" (GamePrefs.NoticeShow, or
/// NoticeShowNew on the first opening of a day).
/// </summary>
public class Notice : MonoBehaviour
{
	static Notice instance;

	[SerializeField]
	Text txtTitle;
	[SerializeField]
	Text txtContent;
	[SerializeField]
	Toggle toggleHide;

	/// <summary>
	/// Shows the announcement under parent; the panel is kept with the cover UI (common/Notice).
	/// </summary>
	public static void Open(Transform parent)
	{
		if (instance == null)
		{
			GameObject prefab = Resources.Load<GameObject>("common/Notice");
			if (prefab == null)
			{
				return;
			}
			GameObject go = Instantiate(prefab);
			go.transform.SetParent(parent, false);
			instance = go.GetComponent<Notice>();
		}
		instance.gameObject.SetActive(true);
		instance.transform.SetAsLastSibling();
		instance.UpdateUI();
	}

	void UpdateUI()
	{
		Base_notice notice = DataPort.notice.baseNotice;
		txtTitle.text = notice != null ? notice.title : string.Empty;
		txtContent.text = notice != null ? notice.content.Replace("\\n", "\n") : string.Empty;
		if (toggleHide != null)
		{
			toggleHide.isOn = PlayerPrefs.GetInt(GamePrefs.NoticeShow.ToString(), 0) == 1;
		}
	}

	/// <summary>
	/// Closing keeps the "don't show again today" choice: 1 stops Cover from opening it again.
	/// </summary>
	public void OnClickClose()
	{
		int hide = toggleHide != null && toggleHide.isOn ? 1 : 0;
		PlayerPrefs.SetInt(GamePrefs.NoticeShow.ToString(), hide);
		PlayerPrefs.SetInt(GamePrefs.NoticeShowNew.ToString(), hide);
		gameObject.SetActive(false);
	}

	void OnDestroy()
	{
		if (instance == this)
		{
			instance = null;
		}
	}
}
