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
		/// The live instance; when there is none, a GameObject named after T is made to hold a new one.
		/// </summary>
		public static T I
		{
			get
			{
				if (instance == null)
				{
					instance = new GameObject(typeof(T).Name).AddComponent<T>();
				}
				return instance;
			}
		}

		/// <summary>
		/// The first instance wins. Later ones destroy their GameObject and return false so
		/// subclass Awake stops.
		/// </summary>
		protected bool CheckInstance()
		{
			if (instance == null)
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
