using UnityEngine;

/// <summary>
/// Script of a panel. Its UIView (on the same GameObject or the nearest parent) calls the hooks:
/// OnBeforeShow, OnAfterShow when it is shown and OnBeforeHide, OnAfterHide when it is hidden.
/// </summary>
public class UIViewController : MonoBehaviour
{
	protected UIView view;

	protected virtual void Awake()
	{
		SetUpCallback();
	}

	/// <summary>
	/// Binds the controller to its view, so the view's state changes call its hooks; safe to call
	/// more than once.
	/// </summary>
	protected void SetUpCallback()
	{
		FindView();
	}

	internal UIView FindView()
	{
		if (view == null)
		{
			Transform t = transform;
			while (t != null && view == null)
			{
				view = t.GetComponent<UIView>();
				t = t.parent;
			}
		}
		return view;
	}

	internal void BeforeShow()
	{
		OnBeforeShow();
	}

	internal void AfterShow()
	{
		OnAfterShow();
	}

	internal void BeforeHide()
	{
		OnBeforeHide();
	}

	internal void AfterHide()
	{
		OnAfterHide();
	}

	protected virtual void OnBeforeShow()
	{
	}

	protected virtual void OnAfterShow()
	{
	}

	protected virtual void OnBeforeHide()
	{
	}

	protected virtual void OnAfterHide()
	{
	}

	/// <summary>
	/// The data given to this controller's view by UIViewSwitcher.
	/// </summary>
	protected virtual object GetPinelineData()
	{
		if (FindView() == null)
		{
			return null;
		}
		return UIViewPipeline.Get(view.viewName);
	}
}
