using UnityEngine;

namespace M
{
	public abstract class BaseISingleton<T> : MonoBehaviour where T : MonoBehaviour
	{
		public static bool IsValid()
		{
			return instance != null;
		}

		protected static T instance = null;

		/// <summary>
		/// The live instance; when there is none, CreateInstance makes a new one.
		/// </summary>
		public static T I
		{
			get { return CreateInstance(); }
		}

		/// <summary>
		/// Returns the live instance (one already in the scene counts, even before its Awake), or
		/// builds a GameObject named after T carrying a new one.
		/// </summary>
		public static T CreateInstance(bool dontDestroyOnLoad = false)
		{
			if (instance == null)
			{
				instance = FindObjectOfType<T>();
			}
			if (instance == null)
			{
				GameObject go = new GameObject(typeof(T).Name, typeof(T));
				instance = go.GetComponent<T>();
				if (dontDestroyOnLoad)
				{
					DontDestroyOnLoad(go);
				}
			}
			return instance;
		}

		/// <summary>
		/// The first instance wins (also when I found it before its Awake). Later ones destroy their
		/// GameObject and return false so subclass Awake stops.
		/// </summary>
		protected bool CheckInstance()
		{
			if (instance == null || instance == this)
			{
				instance = this as T;
				return true;
			}
			else
            {		
            	if (this != instance)
				{
					Destroy(this.gameObject);
				}          			
                return false;
			}
		}


		protected virtual void Awake()
		{
			CheckInstance();
		}

		/// <summary>
		/// Clearing the reference lets IsValid report false, so the next access creates a fresh
		/// instance.
		/// </summary>
		protected virtual void OnDestroy()
		{
			if (this == instance)
			{
				instance = null;
			}
		}
		
		
	}
	
	
}
