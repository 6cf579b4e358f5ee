// Stand-in for BestHTTP's JSON decoder: objects become Dictionary<string, object>, arrays List<object>,
// numbers double; text that is not JSON gives null.
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;

namespace BestHTTP.JSON
{
	public static class Json
	{
		public static object Decode(string json)
		{
			if (json == null)
				return null;
			try
			{
				using (var doc = JsonDocument.Parse(json))
					return Value(doc.RootElement);
			}
			catch (JsonException)
			{
				return null;
			}
		}

		static object Value(JsonElement e)
		{
			switch (e.ValueKind)
			{
				case JsonValueKind.Object: return e.EnumerateObject().ToDictionary(p => p.Name, p => Value(p.Value));
				case JsonValueKind.Array: return e.EnumerateArray().Select(Value).ToList();
				case JsonValueKind.String: return e.GetString();
				case JsonValueKind.Number: return e.GetDouble();
				case JsonValueKind.True: return true;
				case JsonValueKind.False: return false;
				default: return null;
			}
		}
	}
}
