using System;
using UnityEngine;

/// <summary>
/// Pause and clock of a fight. runTime counts the whole seconds the fight has run since StartFight,
/// standing still while paused and after PauseFightTime (the fight is over). Pausing stops the
/// game time; onPause tells of every pause, onPauseHandle of pauses asked by the player.
/// </summary>
public static class FightPause
{
	public static Action<bool> onPause;
	public static Action<bool> onPauseHandle;
	public static bool isPause { get; private set; }

	private static bool running;
	private static float startTime;
	private static float elapsed;
	private static float timeScaleBeforePause = 1f;

	public static int runTime
	{
		get { return (int)(running && !isPause ? elapsed + (Time.time - startTime) : elapsed); }
	}

	/// <summary>
	/// A fight is set up: a new one (isNew) starts unpaused with its clock at 0; the next fight of
	/// the same sequence keeps the clock and pause state.
	/// </summary>
	public static void Init(bool isNew)
	{
		if (!isNew)
		{
			return;
		}
		if (isPause)
		{
			Resume();
		}
		elapsed = 0;
		running = false;
	}

	/// <summary>The battle is left: game time runs again and the listeners are dropped.</summary>
	public static void Destroy()
	{
		if (isPause)
		{
			Resume();
		}
		running = false;
		elapsed = 0;
		onPause = null;
		onPauseHandle = null;
	}

	/// <summary>The fight begins: the clock starts from 0.</summary>
	public static void StartFight()
	{
		elapsed = 0;
		startTime = Time.time;
		running = true;
		if (isPause)
		{
			Resume();
		}
	}

	public static void Pause(bool pause, PauseType type = PauseType.Handle)
	{
		if (pause == isPause)
		{
			return;
		}
		if (pause)
		{
			elapsed = runTime;
			isPause = true;
			timeScaleBeforePause = Time.timeScale;
			Time.timeScale = 0;
		}
		else
		{
			isPause = false;
			startTime = Time.time;
			Time.timeScale = timeScaleBeforePause > 0 ? timeScaleBeforePause : 1f;
		}
		if (onPause != null)
		{
			onPause(pause);
		}
		if (type == PauseType.Handle && onPauseHandle != null)
		{
			onPauseHandle(pause);
		}
	}

	/// <summary>Ends any pause (the game time runs again).</summary>
	public static void Resume()
	{
		Pause(false, PauseType.Handle);
	}

	/// <summary>The fight is over: the clock keeps its last value.</summary>
	public static void PauseFightTime()
	{
		elapsed = runTime;
		running = false;
	}
}
