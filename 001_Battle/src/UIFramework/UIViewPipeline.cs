using System.Collections.Generic;

/// <summary>
/// Data handed to a view by its name. UIViewSwitcher puts the data given to LoadToState/SetState
/// here, and the view's controllers read it when the view is shown.
/// </summary>
public static class UIViewPipeline
{
	private static readonly Dictionary<string, object> datas = new Dictionary<string, object>();

	/// <summary>
	/// Stores the data for the view; it replaces what the view had before.
	/// </summary>
	public static void Set(string viewName, object data)
	{
		datas[viewName] = data;
	}

	/// <summary>
	/// Returns the view's data, or null. The data stays until it is replaced, so the view and its
	/// pages may read it again; pass true to take it out.
	/// </summary>
	public static object Get(string viewName, bool bClear = false)
	{
		object data;
		if (!datas.TryGetValue(viewName, out data))
		{
			return null;
		}
		if (bClear)
		{
			datas.Remove(viewName);
		}
		return data;
	}

	public static void Remove(string viewName)
	{
		datas.Remove(viewName);
	}
}
