/*
 * Switches the boss scene from its idle effect to the win effect and plays the tree's Idle_Win.
 */
using UnityEngine;

public class SceneFight3Boss : MonoBehaviour {
	[SerializeField]
	private Animator tree;
	[SerializeField]
	private GameObject fx_idle;
	[SerializeField]
	private GameObject fx_win;

	public void Win() {
		fx_idle.SetActive (false);
		fx_win.SetActive (true);
		tree.CrossFadeInFixedTime ("Idle_Win", 0);
	}
}
