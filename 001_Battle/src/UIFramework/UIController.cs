using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// The UI root of the "Main" UI scene: its canvases (main and front) and cameras (UI camera and the
/// camera of the UI background).
/// </summary>
public class UIController : MonoBehaviour
{
	public static UIController instance;

	public Canvas canvasMain;
	public Canvas canvasFront;
	public Camera cameraUI;
	public Camera cameraUIBack;

	void Awake()
	{
		instance = this;
	}

	void OnDestroy()
	{
		if (instance == this)
		{
			instance = null;
		}
	}

	public void SetUICameraActive(bool active)
	{
		if (cameraUI != null)
		{
			cameraUI.enabled = active;
		}
	}

	public void setCameraUIBackActive(bool active)
	{
		if (cameraUIBack != null)
		{
			cameraUIBack.gameObject.SetActive(active);
		}
	}

	/// <summary>
	/// True when a UI object under the pointer takes the touch, not counting objects tagged
	/// excludeTag.
	/// </summary>
	public bool CheckGuiRaycastObjects(string excludeTag)
	{
		EventSystem eventSystem = EventSystem.current;
		if (eventSystem == null)
		{
			return false;
		}
		PointerEventData pointer = new PointerEventData(eventSystem);
		pointer.position = Input.mousePosition;
		List<RaycastResult> results = new List<RaycastResult>();
		eventSystem.RaycastAll(pointer, results);
		for (int i = 0; i < results.Count; i++)
		{
			if (results[i].gameObject != null && !results[i].gameObject.CompareTag(excludeTag))
			{
				return true;
			}
		}
		return false;
	}
}
