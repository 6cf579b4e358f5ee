using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps the Live2D models of the scene and passes the touches of one finger (or the mouse) to the
/// model shown: a short touch is a tap, a quick stroke a flick, and every move a stroke over the
/// model; the release ends the touch. Positions are turned into world points on the model's plane.
/// </summary>
public class LAppLive2DManager : MonoBehaviour
{
	const float TAP_TIME = 0.3f;
	const float TAP_DIST = 20f;
	const float FLICK_TIME = 0.3f;

	static LAppLive2DManager instance;

	public static LAppLive2DManager Instance
	{
		get
		{
			if (instance == null)
			{
				instance = new GameObject("LAppLive2DManager").AddComponent<LAppLive2DManager>();
			}
			return instance;
		}
	}

	public static bool IsValid()
	{
		return instance != null;
	}

	List<LAppModelProxy> models = new List<LAppModelProxy>();
	int current = -1;

	bool isPressing;
	float downTime;
	Vector2 downPos;
	Vector2 lastPos;
	bool isMoved;

	public void AddModel(LAppModelProxy proxy)
	{
		if (!models.Contains(proxy))
		{
			models.Add(proxy);
		}
		current = models.Count - 1;
	}

	public void RemoveModel(LAppModelProxy proxy)
	{
		models.Remove(proxy);
		current = models.Count - 1;
	}

	/// <summary>
	/// Shows the next model and hides the others.
	/// </summary>
	public void ChangeModel()
	{
		if (models.Count == 0)
		{
			return;
		}
		current = (current + 1) % models.Count;
		for (int i = 0; i < models.Count; i++)
		{
			models[i].gameObject.SetActive(i == current);
		}
	}

	void OnDestroy()
	{
		if (instance == this)
		{
			instance = null;
		}
	}

	void Update()
	{
		if (current < 0 || current >= models.Count)
		{
			return;
		}
		LAppModelProxy proxy = models[current];
		if (proxy == null || proxy.model == null || !proxy.gameObject.activeInHierarchy)
		{
			return;
		}
		LAppModel model = proxy.model;
		bool pressed = Input.touchCount > 0 || Input.GetMouseButton(0);
		Vector2 pos = Input.touchCount > 0 ? Input.touches[0].position : (Vector2)Input.mousePosition;
		if (pressed && !isPressing)
		{
			isPressing = true;
			isMoved = false;
			downTime = Time.time;
			downPos = lastPos = pos;
		}
		else if (pressed)
		{
			if (pos != lastPos)
			{
				lastPos = pos;
				if ((pos - downPos).magnitude > TAP_DIST)
				{
					isMoved = true;
				}
				model.TouchesMoved(ToWorld(proxy, pos));
			}
		}
		else if (isPressing)
		{
			isPressing = false;
			float time = Time.time - downTime;
			Vector3 world = ToWorld(proxy, downPos);
			if (!isMoved && time <= TAP_TIME)
			{
				model.TapEvent(world.x, world.y);
			}
			else if (isMoved && time <= FLICK_TIME)
			{
				model.FlickEvent(world.x, world.y);
			}
			model.TouchesEnded();
		}
	}

	static Vector3 ToWorld(LAppModelProxy proxy, Vector2 screen)
	{
		Camera cam = Camera.main;
		if (cam == null)
		{
			return screen;
		}
		float depth = proxy.transform.position.z - cam.transform.position.z;
		return cam.ScreenToWorldPoint(new Vector3(screen.x, screen.y, depth));
	}
}
