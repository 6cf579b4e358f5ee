using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A panel or sub-panel that UIViewSwitcher switches by name (its GameObject name, e.g. "Bag" or
/// "Farm.Menu"). Entering a state runs, in order: callBeforeEnterState of the new state (the hooks
/// the prefab ties to it, which hand a panel its data, as HeroPetProperty.OnBeforeShowC does before
/// its OnBeforeShow reads it), the controllers' OnBeforeShow (or OnBeforeHide), the (de)activation
/// (a hide that is not instant deactivates the view at the end of the frame, as its transition ends),
/// callAfterLeaveState of the old state, the controllers' OnAfterShow (or OnAfterHide),
/// callAfterEnterState of the new state.
/// The panel's own scripts that are no view controllers get the messages OnBeforeEnter and
/// OnAfterEnter around the showing. CacheVo says whether a hidden panel is kept (UICache).
/// </summary>
public class UIView : MonoBehaviour, ICacheObj
{
	public UIViewStateTransform[] stateTransform = NewStateTransforms();

	private ViewState state = ViewState.Hide;

	private bool leaving;

	public ViewState viewState
	{
		get { return state; }
	}

	public string viewName
	{
		get { return gameObject.name; }
	}

	public bool IsShow
	{
		get { return state == ViewState.Show || state == ViewState.ToggleIn; }
	}

	public GameObject gameobj
	{
		get { return gameObject; }
	}

	public UICacheVo CacheVo { get; set; } = new UICacheVo();

	public int cacheTimeCurr { get; set; }

	private static UIViewStateTransform[] NewStateTransforms()
	{
		UIViewStateTransform[] list = new UIViewStateTransform[4];
		for (int i = 0; i < list.Length; i++)
		{
			list[i] = new UIViewStateTransform();
		}
		return list;
	}

	/// <param name="instant">A view hidden without instant stays up through its leave transition, to the end
	/// of the frame (LateUpdate).</param>
	internal void SetState(ViewState newState, bool instant)
	{
		ViewState oldState = state;
		bool show = newState == ViewState.Show || newState == ViewState.ToggleIn;
		List<UIViewController> controllers = Controllers();
		stateTransform[(int)newState].callBeforeEnterState.Invoke();
		for (int i = 0; i < controllers.Count; i++)
		{
			if (show)
			{
				controllers[i].BeforeShow();
			}
			else
			{
				controllers[i].BeforeHide();
			}
		}
		if (show)
		{
			gameObject.SendMessage("OnBeforeEnter", SendMessageOptions.DontRequireReceiver);
		}
		leaving = !show && !instant && gameObject.activeInHierarchy;
		if (!leaving)
		{
			gameObject.SetActive(show);
		}
		state = newState;
		if (oldState != newState)
		{
			stateTransform[(int)oldState].callAfterLeaveState.Invoke();
		}
		for (int i = 0; i < controllers.Count; i++)
		{
			if (show)
			{
				controllers[i].AfterShow();
			}
			else
			{
				controllers[i].AfterHide();
			}
		}
		if (show)
		{
			gameObject.SendMessage("OnAfterEnter", SendMessageOptions.DontRequireReceiver);
		}
		stateTransform[(int)newState].callAfterEnterState.Invoke();
	}

	void LateUpdate()
	{
		if (leaving)
		{
			leaving = false;
			gameObject.SetActive(IsShow);
		}
	}

	/// <summary>
	/// The back key (Escape; keycode -1 reads the keyboard) closes the view.
	/// </summary>
	public void keyDownCheck(int keycode = -1)
	{
		bool back = keycode == -1 ? Input.GetKeyDown(KeyCode.Escape) : keycode == (int)KeyCode.Escape;
		if (back)
		{
			MainController.CloseUI(viewName);
		}
	}

	/// <summary>
	/// The controllers of this view: those on its GameObject and children that no nearer view owns.
	/// </summary>
	private List<UIViewController> Controllers()
	{
		List<UIViewController> list = new List<UIViewController>();
		UIViewController[] all = GetComponentsInChildren<UIViewController>(true);
		for (int i = 0; i < all.Length; i++)
		{
			if (all[i].FindView() == this)
			{
				list.Add(all[i]);
			}
		}
		return list;
	}

	protected virtual void OnDestroy()
	{
		UIViewManager.Unregister(this);
	}
}
