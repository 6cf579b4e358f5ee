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
			Tap(ask, "OnEnter", "yes: " + Kit.TextOf(ask, "txtContent"), false);
		if (Kit.Live("SceneOpenController") is Component open && Kit.Get(open, "btnSkip") is UnityEngine.UI.Button skip && skip.gameObject.activeInHierarchy)
			Tap(open, "OnClickSkip", "skip the opening", true);
		if (Kit.Live("ChooseRoleController") is Component pick && Kit.Get(pick, "lsBasePet") is System.Collections.IList roles && roles.Count > 0)
			Tap(pick, "OnClickBtnChoose", "the first role", true);
		var cover = Kit.Live("Cover");
		if (cover == null) return;
		if (View("Account.Init")) Tap(cover, "OnClickVisitorLogin", "the visitor login", true);
		if (View("Account.Servers") && Kit.Get(cover, "conServerCells") is Transform cells && cells.childCount > 0)
			Tap(cells.GetChild(0).GetComponentInChildren(Kit.Type("CellServer")), "OnClick", "the first server", true);
		if (View("Account.Start")) Tap(cover, "OnClickEnterCurrentZone", "enter the zone", true);
	}

	static bool View(string name) { var v = GameObject.Find(name); return v != null && v.activeInHierarchy; }

	static void Tap(Component c, string method, string what, bool once)
	{
		if (c == null || (once && !done.Add(method))) return;
		Console.WriteLine("[player] " + what);
		// an exception out of the tapped handler is logged, as the engine does for a click
		try { c.GetType().GetMethod(method, Type.EmptyTypes).Invoke(c, null); }
		catch (System.Reflection.TargetInvocationException e) { Debug.LogException(e.InnerException); }
	}
}
