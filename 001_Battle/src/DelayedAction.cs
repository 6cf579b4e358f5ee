/*
 * Holds an action to run later, together with its DelayedActionType and its delay.
 */
using System;

public class DelayedAction
{
	public DelayedActionType type;
	public Action action;
	public float delayedTime;

	public DelayedAction(DelayedActionType type, Action action, float delayedTime)
	{
		this.type = type;
		this.action = action;
		this.delayedTime = delayedTime;
	}
}
