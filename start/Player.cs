// The player's part, the fewest taps the chain asks for: yes to the download question, the visitor login
// on a first start, the zone the server list offers, entering the game; for a new player skipping the
// opening once the download is done, and the first role; in the battle and on its result screen, Fight.Act.
using System;
using System.Collections.Generic;
using UnityEngine;

static class Player
{
	static readonly HashSet<string> done = new HashSet<string>();

	public static void Act()
	{
		Watch.Check();
		Tutorial.Act();
		Fight.Act();
		if (Kit.Live("TipDialog_Cover") is Component ask)
			Tap(((Component)Kit.Get(ask, "btnEnter")).transform, "yes: " + Kit.TextOf(ask, "txtContent"), null);
		if (Kit.Live("SceneOpenController") is Component open && Kit.Get(open, "btnSkip") is UnityEngine.UI.Button skip && skip.gameObject.activeInHierarchy)
			Tap(skip.transform, "skip the opening", "skip");
		// the first role once the screen's opening is over (its Start turns the camera's animator off), as its "Win2" would else cut the choice's "Win"
		if (Kit.Live("ChooseRoleController") is Component pick && Kit.Get(pick, "lsBasePet") is System.Collections.IList roles && roles.Count > 0 && Kit.Get(pick, "animatorCam") is Animator cam && !cam.enabled)
			Tap(pick.transform.Find("btnChoose"), "the first role", "choose");
		var cover = Kit.Live("Cover");
		if (cover == null) return;
		if (View("Account.Init")) Tap(GameObject.Find("Account.Init/btnVisitor")?.transform, "the visitor login", "visitor");
		if (View("Account.Servers") && Kit.Get(cover, "conServerCells") is Transform cells && cells.childCount > 0)
			Tap(cells.GetChild(0).GetComponentInChildren(Kit.Type("CellServer"))?.transform, "the first server", "server");
		if (View("Account.Start")) Tap(GameObject.Find("Account.Start/btnStart")?.transform, "enter the zone", "start");
	}

	static bool View(string name) { var v = GameObject.Find(name); return v != null && v.activeInHierarchy; }

	/// <summary>A click on the button (once a start where once names it); its handler's exception is logged, as the engine does.</summary>
	static void Tap(Transform button, string what, string once)
	{
		if (button == null || (once != null && !done.Add(once))) return;
		Console.WriteLine("[player] " + what);
		UnityEngine.EventSystems.ExecuteEvents.Execute(button.gameObject, new UnityEngine.EventSystems.PointerEventData(null), UnityEngine.EventSystems.ExecuteEvents.pointerClickHandler);
	}
}
