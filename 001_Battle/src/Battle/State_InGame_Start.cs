/*
 * Battle state entered after the opening; entering runs only the base logic.
 */
using UnityEngine;

namespace Battle
{
	public class State_InGame_Start : State<InGameManager>
	{
		public State_InGame_Start() { }

		public override void OnEnter()
		{
			base.OnEnter();
		}
	}
}
