using UnityEngine;

/// <summary>
/// Finds, in the whole tree below root (root itself included), the child of the given name or a
/// component on it.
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

	public static Transform SearchTransform(this Component self, GameObject root, string name)
	{
		return root != null ? root.SearchTransform(name) : null;
	}

	public static Transform SearchTransform(this GameObject root, string name)
	{
		foreach (Transform t in root.GetComponentsInChildren<Transform>(true))
		{
			if (t.name == name)
			{
				return t;
			}
		}
		return null;
	}
}
