// The new player's part in the tutorial, and where the fight UI's skill buttons sit for it. Each step the
// game's guide (Teach) puts on the screen, the player does at the step's target (the middle of its touch
// area): a tap on the button lying there, else on the fight's screen a drag the way the step's arrow points
// (held while the next step still shows an arrow) or a tap. At a step with no target that lets touches
// through, the player walks on the way the last arrow pointed; in the town it taps the NPC's talk to read on.
// A step that does not move on is tried again. Between the steps the player taps the fight's screen, which attacks.
// In the town the player does the teaching of the first main mission (teach id 3: the mission button, the
// walk to its NPC, the talk, the accept), not the ones after it.
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

static class Tutorial
{
	static SLGTutorialStep seen, shown, done;
	static int waited, finger = -1;
	static float shownAt;
	static Vector2 from, way = Vector2.right;

	/// <summary>The first fight's teaching has begun and is not over.</summary>
	public static bool Running => FightTeachManager.isTeach && (Teach.instance != null || FightTeachManager.I.curStep < 1);

	/// <summary>The town's teaching that the player does (the first main mission's) is running.</summary>
	public static bool InTown => MainController.instance != null && DataPort.user?.data != null && DataPort.user.data.teachID == Town.Teaching;

	/// <summary>The step that has stayed on the screen for 15 s though the player did it, or null.</summary>
	public static string Waiting => shown != null && shown == seen && Time.unscaledTime - shownAt > 15f ? shown.name : null;

	/// <summary>The fight UI prefab's first two skill buttons where the first fight's teaching points at them
	/// (its touch areas), each a Button that calls FightUI's click of its slot; the UI takes raycasts. The FightUI is on the prefab.</summary>
	public static void FightUI(GameObject fightUI)
	{
		fightUI.AddComponent<GraphicRaycaster>();
		foreach (var (slot, at) in new[] { (1, new Vector2(-244, -243)), (2, new Vector2(-95, -181)) })
		{
			var button = (RectTransform)fightUI.transform.Find("Skill" + slot);
			button.anchoredPosition = at;
			button.sizeDelta = new Vector2(100, 100);
			button.gameObject.AddComponent<Image>();
			// a listener the prefab holds (kept by its copies): the click of the copy's FightUI
			UnityEditor.Events.UnityEventTools.AddPersistentListener(button.gameObject.AddComponent<Button>().onClick,
				(UnityEngine.Events.UnityAction)Delegate.CreateDelegate(typeof(UnityEngine.Events.UnityAction), fightUI.GetComponent(Kit.Type("FightUI")), "OnClickSkill" + slot));
		}
	}

	public static void Act()
	{
		var teach = Teach.instance;
		var step = teach != null && teach.isShow && (MainController.instance == null || InTown) ? teach.curStep : null;
		// a step's highlight lies over its target from the end of its first frame on
		if (step != seen)
		{
			seen = step;
			return;
		}
		if (step != null && step != shown)
		{
			shownAt = Time.unscaledTime;
			Console.WriteLine("[tutorial] step \"" + (shown = step).name + "\" shown" + (FightTeachManager.isTeach ? " (fight teaching at " + FightTeachManager.I.curStep + ")" : "")
				+ ": mask " + step.mask + ", message " + step.message + ", touch area " + step.touchSize + " at " + (Vector2)teach.transform.Find("Rect").position
				+ (step.showJianTou ? ", arrow turned " + step.jianTouRotation.z : ""));
			if (InTown) Town.TeachingSteps += (Town.TeachingSteps.Length > 0 ? ", " : "") + step.name;
		}
		if (finger >= 0)
		{
			Hold(step);
			return;
		}
		// between the teaching's steps the player fights: a tap on the fight's screen attacks
		if (step == null && Running && FightTeachManager.I.curStep > 2 && GameInfo.isStartFight && !GameInfo.isFightEnd && ++waited >= 30)
		{
			waited = 0;
			Touch(new Vector2(0, -390), false);
		}
		if (step == null || (step == done && ++waited < 120)) return;
		done = step;
		waited = 0;
		Vector2 at = teach.transform.Find("Rect").position;
		if (!step.hasFollowVect3 && step.findContTrans == string.Empty)
		{
			if (step.touchPierced && MainController.instance != null) TapTalk();
			else if (step.touchPierced) Touch(at, true);
			return;
		}
		if (EventSystem.current == null) new GameObject("EventSystem").AddComponent<EventSystem>();
		var hits = new System.Collections.Generic.List<RaycastResult>();
		EventSystem.current.RaycastAll(new PointerEventData(EventSystem.current) { position = at }, hits);
		if (hits.Count > 0 && ExecuteEvents.ExecuteHierarchy(hits[0].gameObject, new PointerEventData(EventSystem.current) { position = at }, ExecuteEvents.pointerClickHandler) is GameObject tapped)
		{
			Console.WriteLine("[player] tap " + tapped.name + " at " + at);
			return;
		}
		if (step.showJianTou)
		{
			float angle = step.jianTouRotation.z * Mathf.Deg2Rad;
			way = new Vector2(Mathf.Cos(angle), Mathf.Sin(angle));
		}
		Touch(at, step.showJianTou);
	}

	/// <summary>A tap on the NPC's talk shown (its talk area), which shows its next line.</summary>
	static void TapTalk()
	{
		if (!(Kit.Live("NpcTalkV2") is Component talk) || !(Kit.Get(talk, "talkObj") is GameObject area) || !area.activeInHierarchy) return;
		Console.WriteLine("[player] tap the talk");
		ExecuteEvents.Execute(area, new PointerEventData(EventSystem.current), ExecuteEvents.pointerClickHandler);
	}

	/// <summary>A finger down on the fight's screen at, to drag the way set or to tap.</summary>
	static void Touch(Vector2 at, bool drag)
	{
		Console.WriteLine("[player] " + (drag ? "drag from " + at + " toward " + way : "tap the screen at " + at));
		from = at;
		finger = drag ? 1 : 0;
		EngineHost.SetTouches(new UnityEngine.Touch { fingerId = 0, position = at, phase = TouchPhase.Began });
	}

	/// <summary>A tap lifts the next frame; a drag moves on while the step shown asks to go on dragging.</summary>
	static void Hold(SLGTutorialStep step)
	{
		if (finger == 2)
		{
			EngineHost.SetTouches();
			finger = -1;
		}
		else if (finger == 1 && (step == null || step.showJianTou || (step == done && step.touchPierced)))
			EngineHost.SetTouches(new UnityEngine.Touch { fingerId = 0, position = from + way * 100f, phase = TouchPhase.Moved });
		else
		{
			EngineHost.SetTouches(new UnityEngine.Touch { fingerId = 0, position = finger == 1 ? from + way * 100f : from, phase = TouchPhase.Ended });
			finger = 2;
		}
	}
}
