using UnityEngine;

/// <summary>
/// Which motion of a Live2D model is playing, with its priority (0 none, 1 idle, 2 normal,
/// 3 forced) and its end time. A motion may start when nothing of its priority or higher plays.
/// </summary>
public class LAppMotionManager
{
	public const int PRIORITY_NONE = 0;

	int currentPriority = PRIORITY_NONE;
	float endTime;

	public string currentMotion { get; private set; }

	public bool isFinished()
	{
		return Time.time >= endTime;
	}

	/// <summary>
	/// Lets the next motion start whatever plays now.
	/// </summary>
	public void refreshCurrPriority()
	{
		currentPriority = PRIORITY_NONE;
	}

	/// <summary>
	/// With force a motion of the same priority is replaced, else only a lower one or a finished one.
	/// </summary>
	public bool canStart(int priority, bool force)
	{
		if (isFinished() || currentPriority == PRIORITY_NONE)
		{
			return true;
		}
		return force ? priority >= currentPriority : priority > currentPriority;
	}

	public void startMotion(string motion, int priority, float duration)
	{
		currentMotion = motion;
		currentPriority = priority;
		endTime = Time.time + duration;
	}
}
