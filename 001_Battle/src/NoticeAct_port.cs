using System.Collections.Generic;
using LitJson;

/// <summary>
/// The activity notices (NoticeActList) and the player's notice settings (user_noticeAct).
/// </summary>
public class NoticeAct_port : IPort
{
	public User_noticeAct userData = new User_noticeAct ();
	public List<Base_noticeAct> ListBase = new List<Base_noticeAct> ();

	public event System.Action onValueChanged;

	public void LoadNoticeActUser (JsonData jsonData)
	{
		userData.SetData (jsonData);
		if (onValueChanged != null) {
			onValueChanged ();
		}
	}

	/// <summary>
	/// The list is replaced by each reply.
	/// </summary>
	public void LoadNoticeActList (JsonData jsonData)
	{
		ListBase = new List<Base_noticeAct> ();
		if (jsonData.IsArray) {
			for (int i = 0; i < jsonData.Count; i++) {
				ListBase.Add (new Base_noticeAct (jsonData [i]));
			}
		} else if (jsonData.IsObject) {
			ListBase.Add (new Base_noticeAct (jsonData));
		}
		if (onValueChanged != null) {
			onValueChanged ();
		}
	}

	public void Destroy ()
	{
		onValueChanged = null;
	}
}
