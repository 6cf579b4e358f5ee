using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Runs actions after a delay, counted in game time or, when unscaledTime is set, in real time
/// (so it also runs during slow motion and pauses). A pending action can be cancelled by the
/// action itself or by its DelayedActionType.
/// </summary>
public class DelayActionManager : M.BaseISingleton<DelayActionManager>
{
	class DelayItem
	{
		public DelayedActionType type;
		public Action action;
		public float time;
		public bool unscaledTime;
	}

	private readonly List<DelayItem> items = new List<DelayItem>();

	public void DelayAction(DelayedActionType type, Action action, float delay, bool unscaledTime = false)
	{
		if (action == null)
		{
			return;
		}
		DelayItem item = new DelayItem();
		item.type = type;
		item.action = action;
		item.time = delay;
		item.unscaledTime = unscaledTime;
		items.Add(item);
	}

	/// <summary>
	/// unique: an earlier pending delay of the same action is dropped first.
	/// </summary>
	public void DelayAction(Action action, float delay, bool unscaledTime = false, bool unique = false)
	{
		if (unique)
		{
			RemoveDelayAction(action);
		}
		DelayAction(DelayedActionType.None, action, delay, unscaledTime);
	}

	public void RemoveDelayAction(DelayedActionType type)
	{
		items.RemoveAll(x => x.type == type);
	}

	public void RemoveDelayAction(Action action)
	{
		items.RemoveAll(x => x.action == action);
	}

	void Update()
	{
		List<DelayItem> due = null;
		for (int i = 0; i < items.Count; i++)
		{
			DelayItem item = items[i];
			item.time -= item.unscaledTime ? Time.unscaledDeltaTime : Time.deltaTime;
			if (item.time <= 0)
			{
				if (due == null)
				{
					due = new List<DelayItem>();
				}
				due.Add(item);
			}
		}
		if (due == null)
		{
			return;
		}
		for (int i = 0; i < due.Count; i++)
		{
			// An action run before may have cancelled this one.
			if (items.Remove(due[i]))
			{
				due[i].action();
			}
		}
	}
}
