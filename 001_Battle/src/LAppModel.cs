using System;
using System.Collections.Generic;
using System.IO;
using LitJson;
using UnityEngine;

/// <summary>
/// A Live2D model of a maid, driven by its LAppModelProxy. The model settings file
/// (StreamingAssets/&lt;dir&gt;/&lt;name&gt;.json) lists its motions by group ("motions": { group:
/// [ { "file": ... } ] }); a motion lasts as long as its .mtn file (frames over "$fps").
/// Touch areas are the 2D colliders below the proxy named after the area ("head", "chest", ...);
/// touch positions are world points. Subclasses react to taps, flicks and strokes.
/// </summary>
public class LAppModel
{
	/// <summary>
	/// A stroke over the model, with the area it is on.
	/// </summary>
	public static Action<string> touchMoveEventCB;
	/// <summary>
	/// The finger has left the model.
	/// </summary>
	public static Action touchEndEventCB;

	const float DEFAULT_FPS = 30f;

	protected LAppModelProxy proxy;
	protected LAppMotionManager mainMotionManager = new LAppMotionManager();
	public User_maid vo;

	string modelHome;
	Dictionary<string, List<string>> motions = new Dictionary<string, List<string>>();

	public LAppModel(LAppModelProxy p)
	{
		proxy = p;
	}

	public void setData(User_maid _vo)
	{
		vo = _vo;
	}

	public void LoadFromStreamingAssets(string dir, string name, Action onComplete)
	{
		modelHome = Path.Combine(Application.streamingAssetsPath, dir);
		string file = Path.Combine(modelHome, name + ".json");
		if (!File.Exists(file))
		{
			Debug.LogError("Live2D model not found: " + file);
			return;
		}
		JsonData json = JsonMapper.ToObject(File.ReadAllText(file));
		motions.Clear();
		if (json.Keys.Contains("motions"))
		{
			foreach (string group in json["motions"].Keys)
			{
				List<string> files = new List<string>();
				JsonData list = json["motions"][group];
				for (int i = 0; i < list.Count; i++)
				{
					files.Add(list[i]["file"].ToString());
				}
				motions[group] = files;
			}
		}
		if (onComplete != null)
		{
			onComplete();
		}
	}

	/// <summary>
	/// Plays one motion of the group, picked at random, if the priority allows it (see
	/// LAppMotionManager.canStart).
	/// </summary>
	public void StartRandomMotion(string name, int priority, bool force)
	{
		List<string> files;
		if (!motions.TryGetValue(name, out files) || files.Count == 0)
		{
			if (LAppDefine.DEBUG_LOG)
				Debug.Log("no motion group " + name);
			return;
		}
		if (!mainMotionManager.canStart(priority, force))
		{
			return;
		}
		string motion = files[UnityEngine.Random.Range(0, files.Count)];
		mainMotionManager.startMotion(motion, priority, MotionLength(motion));
	}

	/// <summary>
	/// Seconds of a .mtn motion: the longest value line over its frame rate.
	/// </summary>
	float MotionLength(string motion)
	{
		string file = Path.Combine(modelHome, motion);
		if (!File.Exists(file))
		{
			return 0f;
		}
		float fps = DEFAULT_FPS;
		int frames = 0;
		foreach (string line in File.ReadAllLines(file))
		{
			if (line.StartsWith("$fps="))
			{
				float.TryParse(line.Substring(5), out fps);
			}
			else if (!line.StartsWith("#") && !line.StartsWith("$") && line.Contains("="))
			{
				frames = Math.Max(frames, line.Split(',').Length);
			}
		}
		return fps > 0 ? frames / fps : 0f;
	}

	/// <summary>
	/// Whether the world point (x, y) is on the area id of the model.
	/// </summary>
	public bool HitTest(string id, float x, float y)
	{
		foreach (Collider2D area in proxy.GetComponentsInChildren<Collider2D>())
		{
			if (area.gameObject.name == id && area.OverlapPoint(new Vector2(x, y)))
			{
				return true;
			}
		}
		return false;
	}

	public virtual void TouchesMoved(Vector3 inputPos)
	{
		TouchMoveEvent(IsTouchModule(inputPos.x, inputPos.y));
	}

	public virtual void TouchMoveEvent(string HIT)
	{
		if (touchMoveEventCB != null)
		{
			touchMoveEventCB(HIT);
		}
	}

	public void TouchesEnded()
	{
		if (touchEndEventCB != null)
		{
			touchEndEventCB();
		}
	}

	public virtual void FlickEvent(float x, float y)
	{
	}

	/// <summary>
	/// True when the tap was handled.
	/// </summary>
	public virtual bool TapEvent(float x, float y)
	{
		return false;
	}

	/// <summary>
	/// The area at (x, y), or an empty string.
	/// </summary>
	public virtual string IsTouchModule(float x, float y)
	{
		return string.Empty;
	}
}
