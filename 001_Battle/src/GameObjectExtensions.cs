using UnityEngine;

/// <summary>
/// Helpers on GameObject.
/// </summary>
public static class GameObjectExtensions
{
	/// <summary>
	/// Puts the object and every object below it on the layer.
	/// </summary>
	public static void SetLayerRecursively(this GameObject go, int layer)
	{
		go.layer = layer;
		Transform t = go.transform;
		for (int i = 0, max = t.childCount; i < max; i++)
		{
			t.GetChild(i).gameObject.SetLayerRecursively(layer);
		}
	}
}
