/// <summary>
/// The activity notice panel ("NoticeAct"). Its entries come from DataPort.noticeAct.
/// </summary>
public class NoticeAct_Controller : UIViewController
{
	/// <summary>
	/// 1 until the notice has been shown after a login; set back to 1 when the player logs out.
	/// </summary>
	public static int isFirst = 1;

	/// <summary>
	/// Open when at least one notice is unlocked at the player's level.
	/// </summary>
	public static bool IsOpen_NoticeAct()
	{
		int lv = DataPort.user.data.lv;
		foreach (Base_noticeAct item in DataPort.noticeAct.ListBase)
		{
			if (item.openlv <= lv)
			{
				return true;
			}
		}
		return false;
	}
}
