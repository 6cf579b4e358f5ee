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
			GameObject go = new GameObject("Tip_Block", typeof(RectTransform));
			instance = go.AddComponent<Tip_Block>();
			RectTransform rt = go.GetComponent<RectTransform>();
			rt.SetParent(parent, false);
			rt.anchorMin = Vector2.zero;
			rt.anchorMax = Vector2.one;
			rt.offsetMin = Vector2.zero;
			rt.offsetMax = Vector2.zero;
			Image img = go.AddComponent<Image>();
			img.color = new Color(0, 0, 0, 0);
			img.raycastTarget = true;
		}
		instance.transform.SetAsLastSibling();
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
