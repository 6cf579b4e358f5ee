using UnityEngine;

namespace M
{
	/// <summary>
	/// The network twin of BaseISingleton: one live instance of T, on a Photon behaviour so the
	/// singleton has a photonView for its RPCs.
	/// </summary>
	public abstract class BaseINetSingleton<T> : Photon.PunBehaviour where T : MonoBehaviour
	{
		protected static T instance = null;

		public static bool IsValid()
		{
			return instance != null;
		}

		/// <summary>
		/// The live instance. When there is none, one in the scene is taken, or a new GameObject
		/// named after T is made to carry it.
		/// </summary>
		public static T I
		{
			get
			{
				if (instance == null)
				{
					instance = FindObjectOfType<T>();
					if (instance == null)
					{
						instance = new GameObject(typeof(T).Name, typeof(T)).GetComponent<T>();
					}
				}
				return instance;
			}
		}

		/// <summary>
		/// The first instance wins. Later ones destroy their GameObject and return false.
		/// </summary>
		protected bool CheckInstance()
		{
			if (instance == null)
			{
				instance = this as T;
				return true;
			}
			if (this != instance)
			{
				Destroy(this.gameObject);
			}
			return false;
		}

		protected virtual void Awake()
		{
			CheckInstance();
			if (instance == this)
			{
				Init();
			}
		}

		protected virtual void Init()
		{
		}

		protected virtual void OnDestroy()
		{
			if (this == instance)
			{
				instance = null;
			}
		}
	}
}
