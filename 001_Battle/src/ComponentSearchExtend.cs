using UnityEngine;

/// <summary>
/// Finds a component on the child of root that has the given name, searching the whole tree
/// below root (root itself included).
/// </summary>
public static class ComponentSearchExtend
{
	public static T SearchComponent<T>(this Component self, GameObject root, string name, bool includeInactive = false) where T : Component
	{
		if (root == null)
		{
			return null;
		}
		foreach (T t in root.GetComponentsInChildren<T>(includeInactive))
		{
			if (t.gameObject.name == name)
			{
				return t;
			}
		}
		return null;
	}
}
