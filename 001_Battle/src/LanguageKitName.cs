using UnityEngine;

public class LanguageKitName {

	public const string FONT_BUNDLE_DIR = "font";
	/// <summary>
	/// Bundle Name in LoadingController
	/// </summary>
	public const string FONT_BUNDLE_LOADING_KEY = "FONT";


	/// <summary>
	/// The user lang pref key.
	/// </summary>
	public const string USER_LANG_PREF_KEY = "user_lang";

	/// <summary>
	/// The lang chinese simplified.
	/// </summary>
	public const string LANG_CHINESE_SIMPLIFIED = "zh_hans";

	/// <summary>
	/// The lang chinese traditional.
	/// </summary>
	public const string LANG_CHINESE_TRADITIONAL = "zh_hant";

	/// <summary>
	/// The lang japanese.
	/// </summary>
	public const string LANG_JAPANESE = "ja";

	/// <summary>
	/// The lang korean.
	/// </summary>
	public const string LANG_KOREAN = "ko";

	/// <summary>
	/// The lang english.
	/// </summary>
	public const string LANG_ENGLISH = "en";

}
