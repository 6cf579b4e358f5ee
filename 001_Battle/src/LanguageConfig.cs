/// <summary>
/// The language the client runs in, as chosen for this build and region.
/// </summary>
public static class LanguageConfig
{
	/// <summary>
	/// Read from the VersionVo of VersionInit, which sets the language in Awake of the cover scene.
	/// </summary>
	public static VersionEnum.LanguageType ID
	{
		get { return VersionInit.Instance.versionVo.languageType; }
	}
}
