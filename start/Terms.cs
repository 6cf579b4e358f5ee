// The language source the game's I2 terms come from. The project holds no translations, so this is the
// start's own short English text for the terms that the start chain formats with values (a missing one
// would be a null format), for the connection prompt, and the two starting role names (the Chinese
// defaults Number2String holds), in the language the settings' VersionVo names.
using I2.Loc;

static class Terms
{
	public static void Register()
	{
		var source = new LanguageSourceData();
		string code = StartSettings.Get("VersionVo").GetProperty("languageType").GetString().Replace('_', '-');
		foreach (var (term, text) in new[]
		{
			("Cover/96", "The connection to the server failed. Try again?"),
			("Cover/114", "Download {0:0.00} MB of resources?"),
			("Cover/102", "The update server did not answer (state {0}, request {1}). "),
			("Cover/107", "The bundle size list could not be loaded (state {0})."),
			("Cover/108", "The version list could not be loaded (state {0})."),
			("Cover/110", "The bundled resources could not be read (state {0})."),
			("Cover/111", "{1} downloads failed (state {0})."),
			("Cover/112", "A download failed (state {0})."),
			("Cover/154", "Download {0:0.00} MB?"),
			("Cover/168", "Loading {0}"),
			("47020", "见习战士"),
			("47021", "见习法师"),
		})
			source.SetTerm(code, term, text);
		LocalizationManager.AddSource(source);
	}
}
