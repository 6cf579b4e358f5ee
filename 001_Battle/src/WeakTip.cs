using System;
using System.Collections.Generic;
using DarkTonic.MasterAudio;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Weak.Step;

/// <summary>
/// The weak guide: a chain of hints (WeakTip_Vo) that leads the player to a function. Each hint
/// waits for one of its nextTypes, reported by the screens through onClickBtnNext / NextStep, or
/// for its nextFunc to answer 1; then the next hint shows. The chain comes from a WeakTip_Step,
/// set directly (setVOToStep) or from the player's weakID (setVO). A shown hint waits its delayShow,
/// then finds its target (findContFunc, else the path findContTrans) and puts a copy of the finger
/// on each target found (vectFinger from it); a tap on a target reports the hint's first nextType.
/// Its mask (isMask) takes the touches that miss the targets; with clickNext a tap on it moves on.
/// </summary>
public class WeakTip : MonoBehaviour, ICanvasRaycastFilter
{
	public static WeakTip instances;

	/// <summary>The running guide chain.</summary>
	public WeakTip_Step STEP_VO;
	/// <summary>Index of the hint shown now.</summary>
	public int CurrStep;
	/// <summary>The chain has been gone through.</summary>
	public bool end;
	public bool isVisible = true;
	/// <summary>The arrow of the current hint is shown (a hint may hide it while its target is out of place).</summary>
	public bool isArrowVisible = true;
	public string msgTemp = string.Empty;
	public Vector2 msgTempPos;
	/// <summary>Copies of the finger made for hints that point at several objects.</summary>
	public List<GameObject> cloneFingers = new List<GameObject>();
	private List<WeakTip_Vo> listSteps;
	private float showTime;
	/// <summary>The current hint has found its targets (or needs none).</summary>
	private bool isFind;
	private readonly List<KeyValuePair<Button, UnityAction>> targetTaps = new List<KeyValuePair<Button, UnityAction>>();
	private GameObject mask;
	private GameObject arrow;
	private Text msgText;
	private GameObject msgBtn;
	private Text msgBtnText;

	public List<WeakTip_Vo> GetListSteps
	{
		get { return listSteps; }
	}

	/// <summary>The hint shown now (null when none).</summary>
	public WeakTip_Vo stepGet
	{
		get { return listSteps != null && CurrStep >= 0 && CurrStep < listSteps.Count ? listSteps[CurrStep] : null; }
	}

	static WeakTip Instance()
	{
		if (instances == null)
		{
			GameObject go = new GameObject(UIViewName.WEAKTIP, typeof(RectTransform));
			DontDestroyOnLoad(go);
			instances = go.AddComponent<WeakTip>();
		}
		return instances;
	}

	/// <summary>Runs the chain of the player's weakID when it may run now.</summary>
	public static void setVO()
	{
		if (DataPort.user == null || DataPort.user.data == null)
		{
			return;
		}
		WeakTip_Step step = WeakTipManage.GetStep(DataPort.user.data.weakID);
		if (step != null && step.isCanStep())
		{
			setVOToStep(step, false);
		}
	}

	public static void setVOToStep(WeakTip_Step step, bool show = true)
	{
		if (step == null)
		{
			return;
		}
		WeakTip tip = Instance();
		tip.removeCloneFinger();
		tip.STEP_VO = step;
		tip.listSteps = step.getData();
		tip.CurrStep = step.currStep;
		tip.end = false;
		if (show)
		{
			Show();
		}
	}

	/// <summary>
	/// Whether a chain is there to lead the player (the running one, else the one of the weakID);
	/// with show it is shown.
	/// </summary>
	public static bool hasVOToMissionStep(User_mission mis = null, bool show = true)
	{
		if (instances == null || instances.stepGet == null || instances.end)
		{
			if (DataPort.user == null || DataPort.user.data == null)
			{
				return false;
			}
			WeakTip_Step step = WeakTipManage.GetStep(DataPort.user.data.weakID);
			if (step == null || !step.isCanStep())
			{
				return false;
			}
			setVOToStep(step, false);
		}
		if (instances.stepGet == null)
		{
			return false;
		}
		if (show)
		{
			Show();
		}
		return true;
	}

	/// <summary>Shows the current hint.</summary>
	public static void Show()
	{
		if (instances == null || instances.stepGet == null)
		{
			return;
		}
		instances.ShowStep();
	}

	/// <summary>
	/// A screen reports an event (a click, a panel): the current hint moves on when it waits for it.
	/// </summary>
	public static void onClickBtnNext(object sender, string type)
	{
		if (instances == null)
		{
			return;
		}
		instances.OnEvent(sender, type);
	}

	/// <summary>
	/// A view was opened (isClose false) or closed: it counts as an event of its name. Closing a
	/// view of the chain that the hint does not wait for sends the chain back to its start.
	/// </summary>
	public static void NextStep(string type = "", bool isClose = false)
	{
		if (instances == null || instances.stepGet == null)
		{
			return;
		}
		WeakTip_Vo vo = instances.stepGet;
		if (vo.nextTypes.Contains(type) || vo.nextFunc != null)
		{
			instances.OnEvent(null, type);
		}
		else if (isClose && instances.STEP_VO != null && !string.IsNullOrEmpty(type)
			&& Array.IndexOf(instances.STEP_VO.viewname.Split(','), type) >= 0)
		{
			instances.CurrStep = instances.STEP_VO.currStep;
			instances.ShowStep();
		}
	}

	void OnEvent(object sender, string type)
	{
		WeakTip_Vo vo = stepGet;
		if (vo == null || end)
		{
			return;
		}
		if (vo.nextTypesFilter.Contains(type))
		{
			if (vo.filterFunc != null)
			{
				vo.filterFunc();
			}
			return;
		}
		if (vo.nextFunc != null)
		{
			int at = CurrStep;
			vo.nextFunc(sender, result =>
			{
				if (result == 1 && CurrStep == at)
				{
					Next();
				}
			});
			return;
		}
		if (vo.nextTypes.Contains(type))
		{
			Next();
		}
	}

	void Next()
	{
		WeakTip_Vo vo = stepGet;
		if (vo != null && vo.destroyFunc != null)
		{
			vo.destroyFunc();
		}
		removeCloneFinger();
		if (vo == null || vo.end || CurrStep + 1 >= listSteps.Count)
		{
			end = true;
			STEP_VO = null;
			listSteps = null;
			CurrStep = 0;
			return;
		}
		CurrStep++;
		ShowStep();
	}

	void ShowStep()
	{
		WeakTip_Vo vo = stepGet;
		if (vo == null)
		{
			return;
		}
		removeCloneFinger();
		msgTemp = string.Empty;
		isArrowVisible = vo.isArrow;
		showTime = Time.unscaledTime + vo.delayShow;
		if (vo.showFunc != null)
		{
			vo.showFunc();
		}
		if (!string.IsNullOrEmpty(vo.soundKey) && MasterAudio.SafeInstance != null)
		{
			MasterAudio.PlaySound(vo.soundKey);
		}
	}

	void Awake()
	{
		RectTransform root = (RectTransform)transform;
		root.sizeDelta = new Vector2(Screen.width, Screen.height);
		gameObject.AddComponent<Canvas>().sortingOrder = 100;
		gameObject.AddComponent<GraphicRaycaster>();
		mask = Part("Mask", transform).gameObject;
		RectTransform maskT = (RectTransform)mask.transform;
		maskT.anchorMin = Vector2.zero;
		maskT.anchorMax = Vector2.one;
		maskT.sizeDelta = Vector2.zero;
		mask.AddComponent<Image>();
		mask.AddComponent<Button>().onClick.AddListener(OnClickMask);
		arrow = Part("Arrow", transform).gameObject;
		arrow.AddComponent<Image>().raycastTarget = false;
		msgText = Part("Msg", transform).gameObject.AddComponent<Text>();
		msgText.raycastTarget = false;
		msgBtn = Part("msgBtn", Part("btnGirl", transform)).gameObject;
		msgBtn.AddComponent<Image>();
		msgBtn.AddComponent<Button>().onClick.AddListener(OnClickMsgBtn);
		msgBtnText = Part("Label", msgBtn.transform).gameObject.AddComponent<Text>();
		msgBtnText.raycastTarget = false;
	}

	static RectTransform Part(string name, Transform parent)
	{
		RectTransform t = new GameObject(name, typeof(RectTransform)).GetComponent<RectTransform>();
		t.SetParent(parent, false);
		return t;
	}

	void Update()
	{
		WeakTip_Vo vo = stepGet;
		bool show = vo != null && !end && isVisible && Time.unscaledTime >= showTime;
		if (show && !isFind)
		{
			FindTarget(vo);
		}
		mask.SetActive(show && (vo.isMask || vo.clickNext != 0));
		if (show)
		{
			mask.GetComponent<Image>().color = new Color(0f, 0f, 0f, vo.isMask ? 0.6f : 0f);
		}
		arrow.SetActive(show && vo.isArrow && isArrowVisible);
		if (arrow.activeSelf)
		{
			arrow.transform.localPosition = vo.E_Pos;
			arrow.transform.localEulerAngles = vo.E_Rotation;
			arrow.transform.localScale = vo.E_Scale;
		}
		string msg = show ? (msgTemp != string.Empty ? msgTemp : vo.msg) : string.Empty;
		msgText.gameObject.SetActive(msg != string.Empty);
		msgText.text = msg;
		msgText.rectTransform.anchoredPosition = msgTemp != string.Empty ? msgTempPos : (vo != null ? vo.msgPos : Vector2.zero);
		msgBtn.SetActive(show && vo.msgBtnLabel != string.Empty);
		msgBtnText.text = vo != null ? vo.msgBtnLabel : string.Empty;
		for (int i = 0; i < cloneFingers.Count; i++)
		{
			if (cloneFingers[i] != null)
			{
				cloneFingers[i].SetActive(show);
			}
		}
		if (vo != null && isVisible && vo.updataFunc != null)
		{
			vo.updataFunc(this);
		}
	}

	/// <summary>Looks for the hint's targets, each frame until they are there; a hint that names none needs none.</summary>
	void FindTarget(WeakTip_Vo vo)
	{
		int at = CurrStep;
		if (vo.findContFunc != null)
		{
			vo.findContFunc(target =>
			{
				if (target != null && CurrStep == at && stepGet == vo)
				{
					PointAt(target, vo);
				}
			});
		}
		else if (vo.findContTrans != string.Empty)
		{
			GameObject target = GameObject.Find(vo.findContTrans);
			if (target != null)
			{
				PointAt(target, vo);
			}
		}
		else
		{
			isFind = true;
		}
	}

	/// <summary>A copy of the finger (and its circle) on the target; the target's tap reports the hint's first nextType.</summary>
	void PointAt(GameObject target, WeakTip_Vo vo)
	{
		isFind = true;
		RectTransform finger = Part("Finger", target.transform);
		finger.localPosition = vo.vectFinger;
		Part("Circle", finger).gameObject.SetActive(vo.isCricle);
		Part("Hand", finger).gameObject.SetActive(vo.isFinger);
		cloneFingers.Add(finger.gameObject);
		Button button = target.GetComponent<Button>();
		if (button != null)
		{
			int at = CurrStep;
			UnityAction tap = () =>
			{
				if (CurrStep == at && stepGet == vo)
				{
					onClickBtnNext(target, vo.nextTypes.Count > 0 ? vo.nextTypes[0] : string.Empty);
				}
			};
			button.onClick.AddListener(tap);
			targetTaps.Add(new KeyValuePair<Button, UnityAction>(button, tap));
		}
	}

	void OnClickMask()
	{
		WeakTip_Vo vo = stepGet;
		if (vo != null && vo.clickNext != 0 && !end)
		{
			Next();
		}
	}

	void OnClickMsgBtn()
	{
		WeakTip_Vo vo = stepGet;
		if (vo != null && vo.msgBtnAct != null)
		{
			vo.msgBtnAct();
		}
		onClickBtnNext(msgBtn, "WeakTipMsgBtn");
	}

	/// <summary>The mask takes a touch unless it falls on a target of the hint.</summary>
	public bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera)
	{
		for (int i = 0; i < cloneFingers.Count; i++)
		{
			if (cloneFingers[i] != null && cloneFingers[i].transform.parent is RectTransform target
				&& RectTransformUtility.RectangleContainsScreenPoint(target, sp, eventCamera))
			{
				return false;
			}
		}
		return true;
	}

	public void setVisible(bool visible)
	{
		isVisible = visible;
	}

	public void setArrowVisible(bool visible)
	{
		isArrowVisible = visible;
	}

	/// <summary>Hides the guide; with false the finger copies go too.</summary>
	public void hideClear(bool visible)
	{
		isVisible = visible;
		if (!visible)
		{
			removeCloneFinger();
		}
	}

	/// <summary>Takes the fingers off the targets; the hint looks for its targets again.</summary>
	public void removeCloneFinger()
	{
		for (int i = 0; i < cloneFingers.Count; i++)
		{
			if (cloneFingers[i] != null)
			{
				Destroy(cloneFingers[i]);
			}
		}
		cloneFingers.Clear();
		for (int i = 0; i < targetTaps.Count; i++)
		{
			if (targetTaps[i].Key != null)
			{
				targetTaps[i].Key.onClick.RemoveListener(targetTaps[i].Value);
			}
		}
		targetTaps.Clear();
		isFind = false;
	}

	/// <summary>A message shown with the current hint until the next one.</summary>
	public void setMsgTemp(string msg, Vector2 pos)
	{
		msgTemp = msg;
		msgTempPos = pos;
	}
}
