using UnityEngine;

public class Single<T> : MonoBehaviour where T : Single<T>
{
	private static T instance;

	public static T I
	{
		get
		{
			// Lazily finds the scene object on first access and calls Init once. It logs and
			// returns null if there is none.
			if (instance == null)
			{
				instance = (T)GameObject.FindObjectOfType(typeof(T));
				if (instance == null)
				{
					Debug.LogError(typeof(T) + " is nothing");
				}
				else 
				{
					instance.Init();
				}
			}
			return instance;
		}
	}

	protected virtual void Awake()
	{
		CheckInstance();
	}

    protected virtual void Init(){}

	protected bool CheckInstance()
	{
		// Duplicates destroy only the component, not their GameObject.
		if (this == I)
		{
			return true;
		}
		Destroy(this);
		return false;
	}

	public static bool IsValid()
	{
		return instance != null;
	}
	
	/// <summary>
	/// Clearing the static field lets a later access find a new instance.
	/// </summary>
	protected virtual void OnDestroy()
	{
		if (this == instance)
		{
			instance = null;
		}
	}
}
