using System;
using System.Collections.Generic;
using DarkTonic.MasterAudio;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Runs the tutorial: ShowTeach takes the step list of the player's tutorial part
/// (TeachStepManage, by teachID) and shows its current step over the screen it is opened on (the
/// town's front canvas, or the fight's UI): the mask, the highlight and touch area over the step's
/// target (SLGRectOverlay), the finger or arrow, and the message. Outside the touch area the mask
/// takes the touches; on it they reach the target. StepNext moves on when the player has done what
/// the step asks; a step marked end hides the guide until the next StepNext shows the step after it.
/// Going past the last step finishes the part: teachID goes on by one and the callback given to
/// ShowTeach runs.
/// </summary>
public class Teach : MonoBehaviour, ICanvasRaycastFilter
{
	public static Teach instance;
	private static TeachStep.Teach_Step stepData;
	private static List<SLGTutorialStep> steps;
	private static Action onEnd;

	/// <summary>The step shown now, or waiting for its delayShow (null once an end step is done).</summary>
	public SLGTutorialStep curStep;
	/// <summary>curStep is on the screen.</summary>
	public bool isShow;
	public bool isShowFinger = true;
	private float showTime;
	private GameObject mask;
	private SLGRectOverlay rect;
	private GameObject frame;
	private GameObject finger;
	private GameObject arrow;
	private Text message;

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
			GameObject go = new GameObject(UIViewName.TEACH, typeof(RectTransform));
			GameObject fightUI = UIController.instance == null ? GameObject.FindWithTag("FightUI") : null;
			go.transform.SetParent(UIController.instance != null ? UIController.instance.canvasFront.transform : (fightUI != null ? fightUI.transform : null), false);
			instance = go.AddComponent<Teach>();
		}
		instance.Show(Mathf.Clamp(stepData.currStep, 0, steps.Count - 1));
	}

	/// <summary>
	/// Moves on when the game has come to a state (a TutorialType, as the steps' currBefor hold them;
	/// -1: whatever the state): to the given step, or (-1) to the next one. For a state, the next step
	/// must belong to it, or the step shown or the next one must point at nothing (a step that only
	/// waits while the game goes on); a state does not finish the part. A step not on the screen yet
	/// has not been done; an end step hides the guide.
	/// </summary>
	public static void StepNext(int state = -1, int step = -1)
	{
		if (instance == null || steps == null || stepData == null)
		{
			return;
		}
		SLGTutorialStep cur = instance.curStep;
		if (step < 0 && cur != null && !instance.isShow)
		{
			return;
		}
		if (step < 0 && cur != null && cur.end)
		{
			instance.curStep = null;
			instance.isShow = false;
			instance.View();
			return;
		}
		int next = step >= 0 ? step : stepData.currStep + 1;
		if (state >= 0 && (next >= steps.Count || !(steps[next].currBefor.Contains(state) || Waits(cur) || Waits(steps[next]))))
		{
			return;
		}
		if (next >= steps.Count)
		{
			Finish();
			return;
		}
		instance.Show(next);
	}

	/// <summary>The step points at nothing: it only waits while the game goes on (none shown: the same).</summary>
	static bool Waits(SLGTutorialStep step)
	{
		return step == null || (!step.hasFollowVect3 && step.findContTrans == string.Empty && step.findContFunc == null);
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
			instance.View();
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

	void Awake()
	{
		RectTransform root = (RectTransform)transform;
		root.anchorMin = Vector2.zero;
		root.anchorMax = Vector2.one;
		root.sizeDelta = Vector2.zero;
		mask = Part("Mask", transform).gameObject;
		RectTransform maskT = (RectTransform)mask.transform;
		maskT.anchorMin = Vector2.zero;
		maskT.anchorMax = Vector2.one;
		maskT.sizeDelta = Vector2.zero;
		mask.AddComponent<Image>().color = new Color(0f, 0f, 0f, 0.6f);
		rect = Part("Rect", transform).gameObject.AddComponent<SLGRectOverlay>();
		frame = Part("Frame", rect.transform).gameObject;
		frame.AddComponent<Image>().raycastTarget = false;
		finger = Part("Finger", rect.transform).gameObject;
		finger.AddComponent<Image>().raycastTarget = false;
		arrow = Part("JianTou", rect.transform).gameObject;
		arrow.AddComponent<Image>().raycastTarget = false;
		message = Part("Message", transform).gameObject.AddComponent<Text>();
		message.raycastTarget = false;
		View();
	}

	static RectTransform Part(string name, Transform parent)
	{
		RectTransform t = new GameObject(name, typeof(RectTransform)).GetComponent<RectTransform>();
		t.SetParent(parent, false);
		return t;
	}

	void Show(int index)
	{
		stepData.currStep = index;
		curStep = steps[index];
		isShowFinger = true;
		showTime = Time.unscaledTime + curStep.delayShow;
		isShow = false;
		View();
	}

	void Update()
	{
		if (curStep != null && !isShow && Time.unscaledTime >= showTime)
		{
			isShow = true;
			View();
			if (!string.IsNullOrEmpty(curStep.soundKey) && MasterAudio.SafeInstance != null)
			{
				MasterAudio.PlaySound(curStep.soundKey);
			}
		}
	}

	/// <summary>Puts the current step on the screen, or clears it while none is shown.</summary>
	void View()
	{
		if (mask == null)
		{
			return;
		}
		SLGTutorialStep step = isShow ? curStep : null;
		transform.SetAsLastSibling();
		mask.SetActive(step != null && step.mask);
		rect.gameObject.SetActive(step != null);
		message.gameObject.SetActive(step != null && !string.IsNullOrEmpty(step.message));
		if (step == null)
		{
			return;
		}
		rect.step = step;
		rect.followObj = null;
		((RectTransform)rect.transform).sizeDelta = step.touchSize;
		((RectTransform)frame.transform).sizeDelta = step.maskSize;
		frame.SetActive(step.emptyType != EmptyType.Empty);
		finger.SetActive(isShowFinger && !step.showJianTou && (step.hasFollowVect3 || step.findContTrans != string.Empty));
		arrow.SetActive(isShowFinger && step.showJianTou);
		arrow.transform.localPosition = step.jianTouPos;
		arrow.transform.localEulerAngles = step.jianTouRotation;
		arrow.transform.localScale = step.jianTouScale;
		message.text = step.message;
		message.rectTransform.anchoredPosition = step.msgConPos;
	}

	/// <summary>The mask takes a touch unless it falls on the step's touch area or the step lets touches through.</summary>
	public bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera)
	{
		return !isShow || curStep == null || !(curStep.touchPierced
			|| RectTransformUtility.RectangleContainsScreenPoint((RectTransform)rect.transform, sp, eventCamera));
	}
}
