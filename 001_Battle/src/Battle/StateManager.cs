using System;
using System.Collections.Generic;
using UnityEngine;

namespace Battle
{
	/// <summary>
	/// States keyed by an id (an enum such as InGameManager.State). AddState puts the state's
	/// component on the owner's object; Change leaves the current state and enters the new one.
	/// Before the first Change the current id is default(S) (NONE).
	/// </summary>
	public class StateManager<S, T> where T : MonoBehaviour
	{
		private readonly Dictionary<S, State<T>> states = new Dictionary<S, State<T>>();

		public S CurrentStateNo { get; private set; }

		public State<T> CurrentState { get; private set; }

		public void AddState(S id, Type type, T owner)
		{
			State<T> state = owner.gameObject.GetComponent(type) as State<T>;
			if (state == null)
			{
				state = (State<T>)owner.gameObject.AddComponent(type);
			}
			state.Owner = owner;
			state.enabled = false;
			states[id] = state;
		}

		public void Change(S id)
		{
			State<T> next;
			if (!states.TryGetValue(id, out next))
			{
				Debug.LogError("StateManager: no state " + id);
				return;
			}
			if (CurrentState != null)
			{
				CurrentState.OnExit();
			}
			CurrentStateNo = id;
			CurrentState = next;
			next.OnEnter();
		}
	}
}
