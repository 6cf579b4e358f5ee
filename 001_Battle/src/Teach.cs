using System;
using System.Collections.Generic;
using DarkTonic.MasterAudio;
using UnityEngine;

/// <summary>
/// Runs the tutorial: ShowTeach takes the step list of the player's tutorial part
/// (TeachStepManage, by teachID) and shows its current step; StepNext moves on when the player
/// has done what the step asks. Going past the last step (or a step marked end) finishes the part:
/// teachID goes on by one and the callback given to ShowTeach runs.
/// </summary>
public class Teach : MonoBehaviour
{
	public static Teach instance;
	private static TeachStep.Teach_Step stepData;
	private static List<SLGTutorialStep> steps;
	private static Action onEnd;

	/// <summary>The step shown now.</summary>
	public SLGTutorialStep curStep;
	public bool isShowFinger = true;

	public static void ShowTeach(Action callBack = null)
	{
		if (!TeachStepManage.IsTeach())
		{
			DestroyTeach();
			if (callBack != null)
			{
				callBack();
			}
			return;
		}
		stepData = TeachStepManage.GetStepData();
		steps = stepData != null ? stepData.getData() : null;
		if (steps == null || steps.Count == 0)
		{
			if (callBack != null)
			{
				callBack();
			}
			return;
		}
		onEnd = callBack;
		if (instance == null)
		{
			GameObject go = new GameObject(UIViewName.TEACH);
			instance = go.AddComponent<Teach>();
		}
		instance.Show(Mathf.Clamp(stepData.currStep, 0, steps.Count - 1));
	}

	/// <summary>
	/// Moves on when the running part is teachID (-1: any part): to the given step, or (-1) to the
	/// next one.
	/// </summary>
	public static void StepNext(int teachID = -1, int step = -1)
	{
		if (instance == null || steps == null || stepData == null)
		{
			return;
		}
		if (teachID >= 0 && (DataPort.user == null || DataPort.user.data == null || DataPort.user.data.teachID != teachID))
		{
			return;
		}
		SLGTutorialStep cur = instance.curStep;
		int next = step >= 0 ? step : stepData.currStep + 1;
		if (next >= steps.Count || (step < 0 && cur != null && cur.end))
		{
			Finish();
			return;
		}
		instance.Show(next);
	}

	static void Finish()
	{
		Action callBack = onEnd;
		DestroyTeach();
		if (DataPort.user != null && DataPort.user.data != null)
		{
			DataPort.user.data.teachID += 1;
		}
		if (callBack != null)
		{
			callBack();
		}
	}

	public static void ShowHideFinger(bool show)
	{
		if (instance != null)
		{
			instance.isShowFinger = show;
		}
	}

	public static void DestroyTeach()
	{
		if (instance != null)
		{
			Destroy(instance.gameObject);
			instance = null;
		}
		stepData = null;
		steps = null;
		onEnd = null;
	}

	void Show(int index)
	{
		stepData.currStep = index;
		curStep = steps[index];
		isShowFinger = true;
		if (!string.IsNullOrEmpty(curStep.soundKey) && MasterAudio.SafeInstance != null)
		{
			MasterAudio.PlaySound(curStep.soundKey);
		}
	}
}
