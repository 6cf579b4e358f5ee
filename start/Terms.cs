// The language source the game's I2 terms come from. The project holds no translations, so each term that
// the start chain formats with values (a missing one would be a null format) stands as its own key with
// the placeholders its caller fills in; no wording is made up. In the language the settings' VersionVo names.
using I2.Loc;

static class Terms
{
	public static void Register()
	{
		LocalizationManager.AddSource(Source());
	}

	/// <summary>The terms' source (the tests add it too).</summary>
	public static LanguageSourceData Source()
	{
		var source = new LanguageSourceData();
		string code = StartSettings.Get("VersionVo").GetProperty("languageType").GetString().Replace('_', '-');
		foreach (var (term, text) in new[]
		{
			("Cover/96", "Cover/96"),
			("Cover/114", "Cover/114 {0:0.00}"),
			("Cover/102", "Cover/102 {0} {1}"),
			("Cover/107", "Cover/107 {0}"),
			("Cover/108", "Cover/108 {0}"),
			("Cover/110", "Cover/110 {0}"),
			("Cover/111", "Cover/111 {0} {1}"),
			("Cover/112", "Cover/112 {0}"),
			("Cover/154", "Cover/154 {0:0.00}"),
			("Cover/168", "Cover/168 {0}"),
			("47020", "47020"),
			("47021", "47021"),
		})
			source.SetTerm(code, term, text);
		return source;
	}
}
