// The start's settings file (start/settings.json) as read, and the folder it lies in.
using System.IO;
using System.Text.Json;

static class StartSettings
{
	public static JsonElement Root;
	public static string Dir;

	public static void Load(string path)
	{
		Root = JsonDocument.Parse(File.ReadAllText(path)).RootElement;
		Dir = Path.GetDirectoryName(Path.GetFullPath(path));
	}

	public static JsonElement Get(string name) => Root.GetProperty(name);
}
