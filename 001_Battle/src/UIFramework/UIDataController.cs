using UnityEngine;

/// <summary>
/// Cell or part of a panel that shows one data object: setting Data refreshes it with UpdateUI,
/// or with UpdateUINull when the data is null.
/// </summary>
public class UIDataController<T> : MonoBehaviour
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
}
