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

	/// <summary>A file of the project: looked for from the settings' folder, the working folder and the program's folder upwards.</summary>
	public static string Project(string relative)
	{
		foreach (string from in new[] { Dir, Directory.GetCurrentDirectory(), System.AppContext.BaseDirectory })
			for (var d = new DirectoryInfo(from); d != null; d = d.Parent)
				if (File.Exists(Path.Combine(d.FullName, relative))) return Path.Combine(d.FullName, relative);
		throw new FileNotFoundException("not found in the project: " + relative);
	}
}
