using UnityEngine;

namespace Game.Utils.Extends
{
	/// <summary>
	/// Helpers on GameObject.
	/// </summary>
	public static class GameObjectExtends
	{
		/// <summary>
		/// The component of type T on go; it is added only when go has none yet.
		/// </summary>
		public static T AddComponentOnce<T>(this GameObject go) where T : Component
		{
			T t = go.GetComponent<T>();
			if (t == null)
			{
				t = go.AddComponent<T>();
			}
			return t;
		}
	}
}
