/// <summary>
/// Panel script that holds its data: setting Data refreshes the view with UpdateUI, or with
/// UpdateUINull when the data is null. When the view is shown, data of type T given to it through
/// UIViewSwitcher (the pipeline) becomes its Data.
/// </summary>
public class UIViewController<T> : UIViewController
{
	protected T data;

	public T Data
	{
		get { return data; }
		set
		{
			data = value;
			if (value == null)
			{
				UpdateUINull();
			}
			else
			{
				UpdateUI();
			}
		}
	}

	public virtual void UpdateUI()
	{
	}

	public virtual void UpdateUINull()
	{
	}

	protected override void OnBeforeShow()
	{
		base.OnBeforeShow();
		// Only data of this controller's type is taken out; other data stays for the view's own
		// scripts (a title page name for TitleController beside a TipProperty part).
		if (FindView() != null && UIViewPipeline.Get(view.viewName, false) is T)
		{
			Data = (T)GetPinelineData();
		}
	}
}
