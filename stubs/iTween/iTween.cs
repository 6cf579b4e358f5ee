// Stand-in for iTween: ValueTo/MoveTo/ScaleTo as a component on the target that runs each frame, then StopByName.
// Callbacks are method names sent as messages (to onupdatetarget/oncompletetarget, else the target) or delegates.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class iTween : MonoBehaviour
{
	/// <summary>
	/// Only four ease types exist in this stub, where iTween defines many more, such as easeInQuad
	/// and spring.
	/// </summary>
	public enum EaseType { linear, easeOutCubic, easeInOutQuint, easeOutExpo }

	enum Kind { Value, Move, Scale }

	static readonly List<iTween> running = new List<iTween>();

	Kind kind;
	Hashtable args;
	string tweenName;
	float time, delay, elapsed, fromValue, toValue;
	EaseType ease;
	bool isLocal, started;
	Vector3 fromVec, toVec;

	public static Hashtable Hash(params object[] args)
	{
		var h = new Hashtable();
		// A trailing unpaired argument is silently dropped here, whereas iTween.Hash logs an error
		// and returns null for an odd count.
		for (int i = 0; i + 1 < args.Length; i += 2) h[args[i]] = args[i + 1];
		return h;
	}

	/// <summary>
	/// Nothing checks for onupdate, from and to here, unlike iTween's ValueTo, which logs an error
	/// and starts no tween when any of them is missing.
	/// </summary>
	public static void ValueTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Value); }
	public static void MoveTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Move); }
	public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Scale); }

	// Stops every running tween of that name.
	public static void StopByName(string name)
	{
		foreach (var t in running.ToArray())
			if (t != null && t.tweenName == name) t.Stop();
	}

	static void Launch(GameObject target, Hashtable args, Kind kind)
	{
		// Keys are read without regard to case ("easetype" and "easeType" are the same).
		var a = new Hashtable(StringComparer.OrdinalIgnoreCase);
		foreach (DictionaryEntry e in args) a[e.Key.ToString()] = e.Value;
		var t = target.AddComponent<iTween>();
		t.kind = kind;
		t.args = a;
		t.tweenName = a["name"] as string;
		t.time = a.ContainsKey("time") ? Convert.ToSingle(a["time"]) : 1f;
		t.delay = a.ContainsKey("delay") ? Convert.ToSingle(a["delay"]) : 0f;
		t.ease = a.ContainsKey("easetype") ? (EaseType)a["easetype"] : EaseType.easeOutExpo;
		t.isLocal = a.ContainsKey("islocal") && (bool)a["islocal"];
		running.Add(t);
	}

	void Stop()
	{
		running.Remove(this);
		Destroy(this);
	}

	public void OnDestroy() { running.Remove(this); }

	void Begin()
	{
		if (kind == Kind.Value)
		{
			fromValue = Convert.ToSingle(args["from"]);
			toValue = Convert.ToSingle(args["to"]);
			return;
		}
		fromVec = kind == Kind.Scale ? transform.localScale : isLocal ? transform.localPosition : transform.position;
		string key = kind == Kind.Scale ? "scale" : "position";
		toVec = args.ContainsKey(key) ? (Vector3)args[key] : fromVec;
		if (args.ContainsKey("x")) toVec.x = Convert.ToSingle(args["x"]);
		if (args.ContainsKey("y")) toVec.y = Convert.ToSingle(args["y"]);
		if (args.ContainsKey("z")) toVec.z = Convert.ToSingle(args["z"]);
	}

	public void Update()
	{
		if (!running.Contains(this)) return;
		float dt = Time.deltaTime;
		if (delay > 0f) { delay -= dt; if (delay > 0f) return; dt = -delay; delay = 0f; }
		if (!started) { started = true; Begin(); }
		elapsed += dt;
		float p = time <= 0f ? 1f : Math.Min(1f, elapsed / time);
		float k = Evaluate(ease, p);
		if (kind == Kind.Value)
		{
			Call("onupdate", "onupdatetarget", fromValue + (toValue - fromValue) * k, true);
		}
		else
		{
			var v = new Vector3(fromVec.x + (toVec.x - fromVec.x) * k, fromVec.y + (toVec.y - fromVec.y) * k, fromVec.z + (toVec.z - fromVec.z) * k);
			if (kind == Kind.Scale) transform.localScale = v;
			else if (isLocal) transform.localPosition = v;
			else transform.position = v;
			Call("onupdate", "onupdatetarget", null, false);
		}
		if (p < 1f) return;
		Stop();
		Call("oncomplete", "oncompletetarget", args["oncompleteparams"], args.ContainsKey("oncompleteparams"));
	}

	void Call(string callbackKey, string targetKey, object value, bool withValue)
	{
		object cb = args[callbackKey];
		if (cb == null) return;
		if (cb is Delegate d) { d.DynamicInvoke(d.Method.GetParameters().Length == 0 ? new object[0] : new[] { value }); return; }
		var target = args[targetKey] as GameObject ?? gameObject;
		if (withValue) target.SendMessage((string)cb, value, SendMessageOptions.DontRequireReceiver);
		else target.SendMessage((string)cb, SendMessageOptions.DontRequireReceiver);
	}

	static float Evaluate(EaseType e, float t)
	{
		switch (e)
		{
			case EaseType.linear: return t;
			case EaseType.easeOutCubic: { float u = t - 1f; return u * u * u + 1f; }
			case EaseType.easeInOutQuint:
			{
				float u = t * 2f;
				if (u < 1f) return 0.5f * u * u * u * u * u;
				u -= 2f;
				return 0.5f * (u * u * u * u * u + 2f);
			}
			default: return t >= 1f ? 1f : 1f - (float)Math.Pow(2, -10 * t);
		}
	}
}
