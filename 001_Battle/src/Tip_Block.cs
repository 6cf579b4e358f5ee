using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Invisible full-screen layer that swallows every touch while a request must not be disturbed;
/// it stays until Hide. The main top buttons ignore the back key while it is up.
/// </summary>
public class Tip_Block : MonoBehaviour
{
	public static Tip_Block instance;

	public static void Show(Transform parent)
	{
		if (instance == null)
		{
			instance = CreateLayer("Tip_Block", parent).AddComponent<Tip_Block>();
		}
		instance.transform.SetAsLastSibling();
	}

	/// <summary>A full-screen transparent image under parent that catches every touch.</summary>
	public static GameObject CreateLayer(string name, Transform parent)
	{
		GameObject go = new GameObject(name, typeof(RectTransform));
		RectTransform rt = go.GetComponent<RectTransform>();
		rt.SetParent(parent, false);
		rt.anchorMin = Vector2.zero;
		rt.anchorMax = Vector2.one;
		rt.offsetMin = Vector2.zero;
		rt.offsetMax = Vector2.zero;
		Image img = go.AddComponent<Image>();
		img.color = new Color(0, 0, 0, 0);
		img.raycastTarget = true;
		return go;
	}

	public static void Hide()
	{
		if (instance != null)
		{
			Destroy(instance.gameObject);
			instance = null;
		}
	}

	void OnDestroy()
	{
		if (instance == this)
		{
			instance = null;
		}
	}
}
