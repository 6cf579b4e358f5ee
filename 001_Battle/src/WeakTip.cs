using System;
using System.Collections.Generic;
using DarkTonic.MasterAudio;
using UnityEngine;
using Weak.Step;

/// <summary>
/// The weak guide: a chain of hints (WeakTip_Vo) that leads the player to a function. Each hint
/// waits for one of its nextTypes, reported by the screens through onClickBtnNext / NextStep, or
/// for its nextFunc to answer 1; then the next hint shows. The chain comes from a WeakTip_Step,
/// set directly (setVOToStep) or from the player's weakID (setVO).
/// </summary>
public class WeakTip : MonoBehaviour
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
			GameObject go = new GameObject("WeakTip");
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
		msgTemp = string.Empty;
		isArrowVisible = vo.isArrow;
		if (vo.showFunc != null)
		{
			vo.showFunc();
		}
		if (!string.IsNullOrEmpty(vo.soundKey) && MasterAudio.SafeInstance != null)
		{
			MasterAudio.PlaySound(vo.soundKey);
		}
	}

	void Update()
	{
		WeakTip_Vo vo = stepGet;
		if (vo != null && isVisible && vo.updataFunc != null)
		{
			vo.updataFunc(this);
		}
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
	}

	/// <summary>A message shown with the current hint until the next one.</summary>
	public void setMsgTemp(string msg, Vector2 pos)
	{
		msgTemp = msg;
		msgTempPos = pos;
	}
}
