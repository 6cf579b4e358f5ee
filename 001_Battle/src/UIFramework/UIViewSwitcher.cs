using System;
using UnityEngine;

/// <summary>
/// Moves views to a state by name. A view that is not there yet is loaded from its prefab under
/// the given parent. The data goes to the view through UIViewPipeline. A view shown unless
/// additional hides the other views beside it (same parent), so it takes the place of the screen;
/// a view hidden leaves them as they are. A hidden view is kept when cached (UIView.CacheVo), else one loaded here is unloaded.
/// </summary>
public static class UIViewSwitcher
{
	/// <param name="addUINodeFlag">A shown view goes on the back-key history (MainTopBtn).</param>
	/// <param name="callback">Called with the view before it is switched (the listeners it ties to the state's events
	/// are called as the view enters it).</param>
	/// <param name="show_vfx">Opening effect; there is none here. The views hidden leave with their transition.</param>
	/// <param name="onLoadComplete">Called with the view once it is there, before it is switched.</param>
	public static void LoadToState(Transform viewParent, string viewPath, ViewState state = ViewState.Show, object data = null, bool additional = false, bool queued = false, bool addUINodeFlag = true, Action<GameObject> callback = null, bool show_vfx = false, Action<GameObject> onLoadComplete = null)
	{
		UIView view = UIViewManager.FindPanel(viewPath);
		if (view == null)
		{
			if (!IsShowState(state) || viewParent == null)
			{
				return;
			}
			view = UIViewLoader.Load(viewParent, viewPath);
			if (view == null)
			{
				return;
			}
		}
		if (onLoadComplete != null)
		{
			onLoadComplete(view.gameObject);
		}
		SwitchView(view, state, data, additional, queued, addUINodeFlag, callback, false);
	}

	/// <param name="instant">The views hidden leave at once, without their transition.</param>
	public static void SetState(string viewName, ViewState state, object data = null, bool additional = false, bool queued = false, bool instant = false, Action<GameObject> callback = null)
	{
		UIView view = UIViewManager.FindPanel(viewName);
		if (view != null)
		{
			SwitchView(view, state, data, additional, queued, true, callback, instant);
		}
	}

	/// <summary>
	/// Loads the view if needed and toggles it: a hidden view goes to state, a shown one to
	/// shownState; the other views beside it are hidden.
	/// </summary>
	public static void LoadToggleState(Transform parent, string viewName, ViewState state, ViewState shownState, object data)
	{
		UIView view = UIViewManager.FindPanel(viewName);
		if (view == null)
		{
			if (!IsShowState(state) || parent == null)
			{
				return;
			}
			view = UIViewLoader.Load(parent, viewName);
			if (view == null)
			{
				return;
			}
		}
		SwitchView(view, view.IsShow ? shownState : state, data, false, false, false, null, false);
	}

	internal static void SwitchView(UIView view, ViewState state, object data, bool additional, bool queued, bool addUINode, Action<GameObject> callBack, bool instant)
	{
		if (view == null || (queued && UIViewManager.Hold(view.viewName, () => SwitchView(view, state, data, additional, false, addUINode, callBack, instant))))
		{
			return;
		}
		if (data != null)
		{
			UIViewPipeline.Set(view.viewName, data);
		}
		if (!additional && IsShowState(state))
		{
			HideOthers(view, instant);
		}
		if (callBack != null)
		{
			callBack(view.gameObject);
		}
		view.SetState(state, instant);
		if (IsShowState(state))
		{
			if (addUINode)
			{
				MainTopBtn.instanceCreator.AddViewHistory(view.viewName, view.gameObject);
			}
		}
		else if (MainTopBtn.instance != null)
		{
			MainTopBtn.instance.RemoveViewHistory(view.viewName);
		}
		if (!IsShowState(state))
		{
			Release(view);
		}
	}

	private static void HideOthers(UIView view, bool instant)
	{
		Transform parent = view.transform.parent;
		if (parent == null)
		{
			return;
		}
		for (int i = parent.childCount - 1; i >= 0; i--)
		{
			UIView other = parent.GetChild(i).GetComponent<UIView>();
			if (other != null && other != view && other.IsShow)
			{
				other.SetState(ViewState.Hide, instant);
				if (MainTopBtn.instance != null)
				{
					MainTopBtn.instance.RemoveViewHistory(other.viewName);
				}
				Release(other);
			}
		}
	}

	/// <summary>
	/// A hidden view is kept by UICache or, when it is not cached, unloaded.
	/// </summary>
	private static void Release(UIView view)
	{
		if (view.CacheVo.cacheType == CacheType.NoCache)
		{
			UIViewLoader.Unload(view.viewName);
		}
		else
		{
			UICache.Add(view);
		}
	}

	private static bool IsShowState(ViewState state)
	{
		return state == ViewState.Show || state == ViewState.ToggleIn;
	}
}
