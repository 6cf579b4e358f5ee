using UnityEngine;

namespace Battle
{
	/// <summary>
	/// One state of a StateManager: a component on its owner's object, enabled only while it is the
	/// current state, so coroutines it starts run on the engine's frames.
	/// </summary>
	public class State<T> : MonoBehaviour where T : MonoBehaviour
	{
		public T Owner { get; set; }

		/// <summary>Becomes the current state.</summary>
		public virtual void OnEnter()
		{
			enabled = true;
		}

		/// <summary>Stops being the current state; its coroutines end.</summary>
		public virtual void OnExit()
		{
			StopAllCoroutines();
			enabled = false;
		}
	}
}
