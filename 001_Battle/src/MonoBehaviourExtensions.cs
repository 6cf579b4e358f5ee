using System;
using UnityEngine;

/// <summary>
/// Helpers on MonoBehaviour.
/// </summary>
public static class MonoBehaviourExtensions
{
	/// <summary>
	/// Calls action on root and then on every object below it, depth first.
	/// </summary>
	public static void WalkChildren(this MonoBehaviour self, GameObject root, Action<GameObject> action)
	{
		action(root);
		Transform t = root.transform;
		for (int i = 0, max = t.childCount; i < max; i++)
		{
			self.WalkChildren(t.GetChild(i).gameObject, action);
		}
	}
}
