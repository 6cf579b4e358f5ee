// Stand-in: the LitJson build the game was written against had JsonData.Contains(key);
// the real LitJson 0.19.0 package names the same test ContainsKey.
namespace LitJson
{
	public static class JsonDataContains
	{
		public static bool Contains(this JsonData data, string key)
		{
			return data.ContainsKey(key);
		}
	}
}
