/// <summary>
/// Path helpers of the Live2D models (paths use '/').
/// </summary>
public static class FileManager
{
	/// <summary>
	/// The part after the last '/': "maid/bzhw/bzhw.json" gives "bzhw.json".
	/// </summary>
	public static string getFilename(string path)
	{
		return path.Substring(path.LastIndexOf('/') + 1);
	}

	/// <summary>
	/// The part up to and with the last '/': "maid/bzhw/bzhw.json" gives "maid/bzhw/".
	/// </summary>
	public static string getDirName(string path)
	{
		return path.Substring(0, path.LastIndexOf('/') + 1);
	}
}
