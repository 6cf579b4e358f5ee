using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Knows the views by name: those loaded by UIViewSwitcher and those added from a container
/// (AddViews). A view name that is stopped holds its queued state changes until Continue.
/// </summary>
public class UIViewManager : MonoBehaviour
{
	private static UIViewManager _instance;
	private static bool destroyed;
	private static readonly Dictionary<string, UIView> views = new Dictionary<string, UIView>();
	private static readonly HashSet<string> stopped = new HashSet<string>();
	private static readonly List<Action> held = new List<Action>();

	public static UIViewManager instance
	{
		get
		{
			if (_instance == null && !destroyed)
			{
				GameObject go = new GameObject("UIViewManager");
				DontDestroyOnLoad(go);
				_instance = go.AddComponent<UIViewManager>();
			}
			return _instance;
		}
	}

	// The manager lives until the application quits; once it quits, no new one is made.
	void OnApplicationQuit()
	{
		destroyed = true;
	}

	void OnDestroy()
	{
		if (_instance == this)
		{
			_instance = null;
		}
	}

	public static bool IsDestroy()
	{
		return destroyed;
	}

	/// <summary>
	/// The view with this name, or null when no such view exists (any more).
	/// </summary>
	public static UIView FindPanel(string viewName)
	{
		UIView view;
		if (string.IsNullOrEmpty(viewName) || !views.TryGetValue(viewName, out view))
		{
			return null;
		}
		if (view == null)
		{
			views.Remove(viewName);
			return null;
		}
		return view;
	}

	/// <summary>
	/// Registers every view under the GameObject, itself included, by its name.
	/// </summary>
	internal static void Register(GameObject root)
	{
		UIView[] list = root.GetComponentsInChildren<UIView>(true);
		for (int i = 0; i < list.Length; i++)
		{
			views[list[i].viewName] = list[i];
		}
	}

	internal static void Unregister(UIView view)
	{
		UIView known;
		if (view != null && views.TryGetValue(view.name, out known) && ReferenceEquals(known, view))
		{
			views.Remove(view.name);
		}
	}

	public void AddViews(GameObject container)
	{
		Register(container);
	}

	public void RemoveViews(GameObject root)
	{
		Unregister(root);
	}

	internal static void Unregister(GameObject root)
	{
		UIView[] list = root.GetComponentsInChildren<UIView>(true);
		for (int i = 0; i < list.Length; i++)
		{
			Unregister(list[i]);
		}
	}

	/// <summary>
	/// Sets the state of this view alone, at once.
	/// </summary>
	public void SetPanelStateInst(UIView view, ViewState state)
	{
		if (view != null)
		{
			UIViewSwitcher.SwitchView(view, state, null, true, false, false, null, true);
		}
	}

	/// <summary>
	/// Moves a hidden view to state and a shown one to shownState (instant: a view hidden leaves at
	/// once, without its transition).
	/// </summary>
	public void TogglePanelStateInst(UIView view, ViewState state, ViewState shownState, bool additional, bool queued, bool instant)
	{
		if (view != null)
		{
			UIViewSwitcher.SwitchView(view, view.IsShow ? shownState : state, null, additional, queued, false, null, instant);
		}
	}

	/// <summary>
	/// Holds the queued state changes of this view until Continue.
	/// </summary>
	public static void Stop(string viewName)
	{
		stopped.Add(viewName);
	}

	/// <summary>
	/// Releases every stopped view and applies the held changes in the order they came.
	/// </summary>
	public static void Continue()
	{
		stopped.Clear();
		Action[] list = held.ToArray();
		held.Clear();
		for (int i = 0; i < list.Length; i++)
		{
			list[i]();
		}
	}

	internal static bool Hold(string viewName, Action change)
	{
		if (!stopped.Contains(viewName))
		{
			return false;
		}
		held.Add(change);
		return true;
	}
}
