using System;

/// <summary>
/// The settings panel ("Options"). It keeps the password of the current session and logs the
/// player out. Its sound switches (OptionsSoundsSwitch) change DataPort.option (OptionBLL), which
/// sounds the place at once; closing the panel unloads it, and the switches save (Options.Save).
/// </summary>
public class Options : UIViewController
{
	/// <summary>
	/// Password the player logged in or bound with in this session.
	/// </summary>
	public static string pwInit = string.Empty;

	/// <summary>
	/// Logout as a callback, e.g. for the system error dialog.
	/// </summary>
	public static Action logOut = LogOut;

	/// <summary>
	/// Logs out through the SDK; its callback leaves for the cover scene.
	/// </summary>
	public static void LogOut()
	{
		pwInit = string.Empty;
		VelvaRaSDK.Instance.logout(true);
	}

	public void OnClickLogOut()
	{
		LogOut();
	}

	public void OnClickClose()
	{
		MainController.CloseUI("Options");
	}
}
