using System;
using System.Collections.Generic;
using System.Globalization;

/// <summary>
/// Splitting and joining of the separated lists that the tables and the server send as text
/// ("1,2,3", "i_4:1", "a|b").
/// </summary>
public static class StringExtensions
{
	/// <summary>
	/// Splits str on separator (',' when not given). isDelon drops items that are empty (after trimming when pure is
	/// set), so a trailing separator adds no item; pure cuts white space around each item.
	/// A null str is a list never given: no items (User.HandlerRed splits the player's red dots before any were set).
	/// </summary>
	public static string[] ToArray(this string str, char separator = ',', bool isDelon = false, bool pure = false)
	{
		if (str == null)
		{
			return new string[0];
		}
		string[] parts = str.Split(separator);
		List<string> list = new List<string>(parts.Length);
		for (int i = 0; i < parts.Length; i++)
		{
			string item = pure ? parts[i].Trim() : parts[i];
			if (isDelon && item.Length == 0)
			{
				continue;
			}
			list.Add(item);
		}
		return list.ToArray();
	}

	/// <summary>
	/// Like ToArray, with each item converted to T.
	/// </summary>
	public static T[] ToArray<T>(this string str, char separator, bool isDelon, bool pure)
	{
		string[] items = ToArray(str, separator, isDelon, pure);
		T[] result = new T[items.Length];
		for (int i = 0; i < items.Length; i++)
		{
			result[i] = (T)Convert.ChangeType(items[i], typeof(T), CultureInfo.InvariantCulture);
		}
		return result;
	}

	/// <summary>
	/// Joins the items with separator, the reverse of ToArray.
	/// </summary>
	public static string ToString<T>(this T[] array, string separator)
	{
		return string.Join(separator, array);
	}

	/// <summary>
	/// True when array holds value as one of its items; a null array holds nothing.
	/// </summary>
	public static bool Contains(string[] array, string value)
	{
		return array != null && System.Array.IndexOf(array, value) >= 0;
	}
}
