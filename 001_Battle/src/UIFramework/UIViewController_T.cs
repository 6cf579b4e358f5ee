/// <summary>
/// Panel script that holds its data: setting Data refreshes the view with UpdateUI, or with
/// UpdateUINull when the data is null. When the view is shown, data given to it through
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
		object pipelineData = GetPinelineData();
		if (pipelineData is T)
		{
			Data = (T)pipelineData;
		}
	}
}
