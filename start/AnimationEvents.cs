// The engine's part for animation events: as an Animator's current clip plays past an event's time, the
// event's function is sent to the Animator's GameObject. Also the cover's animator controller: its states
// (the clips Cover plays) and the events on them that call CoverAnimation; and the tower's chests' controller.
// The panel table makes the other panels' controllers from a clip list (Controller, Clip).
using System.Collections.Generic;
using UnityEngine;

static class AnimationEvents
{
	static readonly Dictionary<Animator, (int state, float time)> last = new Dictionary<Animator, (int, float)>();

	public static void Fire()
	{
		foreach (var an in Object.FindObjectsOfType<Animator>())
		{
			if (!an.isActiveAndEnabled || an.runtimeAnimatorController == null) continue;
			var clips = an.GetCurrentAnimatorClipInfo(0);
			if (clips.Length == 0) continue;
			var clip = clips[0].clip;
			var info = an.GetCurrentAnimatorStateInfo(0);
			float now = info.normalizedTime * clip.length;
			float before = last.TryGetValue(an, out var l) && l.state == info.fullPathHash && l.time <= now ? l.time : -1f;
			last[an] = (info.fullPathHash, now);
			foreach (var e in clip.events)
				if (e.time > before && e.time <= now) an.gameObject.SendMessage(e.functionName, SendMessageOptions.DontRequireReceiver);
		}
	}

	/// <summary>A clip of this length whose events call these functions at their times.</summary>
	public static AnimationClip Clip(string name, float length, params (float time, string function)[] events)
	{
		var c = new AnimationClip { name = name, length = length };
		foreach (var (t, f) in events) c.AddEvent(new AnimationEvent { time = t, functionName = f });
		return c;
	}

	/// <summary>A controller whose states are these clips (the first its default state).</summary>
	public static RuntimeAnimatorController Controller(string name, params AnimationClip[] clips)
	{
		return new RuntimeAnimatorController { name = name, animationClips = clips };
	}

	/// <summary>The cover: a still default state till the cover's code plays the logo and the role intro (33RPG), then one of
	/// the closing clips, which opens the world connection.</summary>
	public static RuntimeAnimatorController CoverController()
	{
		return Controller("Cover", Clip("Idle", 1f),
			Clip("33RPG", 3f, (0f, "PlayLogoSound"), (1f, "LogoPlayComplete"), (1.5f, "PlaySceneAnim"), (2f, "PlayRpg"), (3f, "RPGEnd")),
			Clip("Empty2", 1f, (0f, "LogoPlayComplete"), (0.5f, "PlaySceneAnim"), (1f, "ConnectWorld")),
			Clip("Empty", 1f, (1f, "ConnectWorld")),
			Clip("FangChenMi", 2f, (2f, "ConnectWorld")),
			Clip("XL", 2f, (2f, "ConnectWorld")));
	}

	/// <summary>A chest of the tower's box tip (MaidBoxEffAnim): closed, and its opening, whose end (playEnd) shows its award.</summary>
	public static RuntimeAnimatorController BoxController()
	{
		return Controller("Box", Clip("Ready", 1f), Clip("Open", 1f, (1f, "playEnd")));
	}
}
