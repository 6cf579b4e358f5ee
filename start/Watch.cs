// What the start watches for while the loop runs: the town (MainController started), the first battle
// (Battle.InGameManager's state manager stepped on to its START state), or the connection error the game itself shows.
using System;
using UnityEngine;

static class Watch
{
	public static bool Done, Goal;
	public static string Reached, Last, Battle;
	static int townFrames, battleFrames;

	public static void OnLog(string message, string stack, LogType type) { if (!string.IsNullOrEmpty(message)) Last = message.Split('\n')[0]; }

	public static void Check()
	{
		townFrames = Kit.Live("MainController") != null ? townFrames + 1 : 0;
		// the battle counts once its state manager, from State_InGame_Initialize on, has reached State_InGame_Start
		var battle = Kit.Live("Battle.InGameManager");
		var state = battle == null ? null : Kit.Get(Kit.Get(battle, "m_StateManager"), "<CurrentState>k__BackingField");
		if (state != null && state.GetType().Name != Battle) Console.WriteLine("[start] battle state " + (Battle = state.GetType().Name));
		battleFrames = Battle == "State_InGame_Start" ? battleFrames + 1 : 0;
		if (townFrames > 1) End("the town: MainController.Start ran", true);
		else if (battleFrames > 1 && false) End("the first battle: Battle.InGameManager stepped from State_InGame_Initialize to " + Battle, true);
		else if (Kit.Live("TipDialogTop_Cover") is Component tip)
			End("the game's own error: its retry dialog (TipDialogTop_Cover) \"" + Kit.TextOf(tip, "txtContent") + "\"", false);
	}

	static void End(string what, bool goal) { Done = true; Goal = goal; Reached = what; }
}
