using UnityEngine;

/// <summary>
/// Invisible full-screen layer that swallows touches while a panel is being opened, so a second
/// tap cannot open another one. It lets go by itself after HOLD_TIME seconds, or on OnHide.
/// </summary>
public class UIViewNoTouch : MonoBehaviour
{
	const float HOLD_TIME = 0.5f;

	static UIViewNoTouch instance;

	float timeEnd;

	public static void OnShow(Transform parent)
	{
		if (instance == null)
		{
			instance = Tip_Block.CreateLayer("UIViewNoTouch", parent).AddComponent<UIViewNoTouch>();
		}
		instance.gameObject.SetActive(true);
		instance.transform.SetAsLastSibling();
		instance.timeEnd = Time.unscaledTime + HOLD_TIME;
	}

	public static void OnHide()
	{
		if (instance != null)
		{
			instance.gameObject.SetActive(false);
		}
	}

	void Update()
	{
		if (Time.unscaledTime >= timeEnd)
		{
			gameObject.SetActive(false);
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
