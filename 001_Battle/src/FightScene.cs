/*
 * Starts the scene's Appear clip at speed 0 so it holds still until Play runs it at normal speed,
 * then sets isEnd once it passes 95 percent.
 */
using UnityEngine;

public class FightScene : M.BaseISingleton<FightScene> {
	private Animator an;
	public bool isEnd{get;private set;}
	private const string STATE = "Appear";

	void Awake() {
		base.Awake ();

		an = GetComponent<Animator> ();
		an.Play (STATE);
		an.speed = 0;
	}

	public void Play(string state) {
		isEnd = false;
		an.speed = 1;
		an.Play(STATE);
	}

	void Update() {
		if (an == null || isEnd)
			return;
		if (an.GetCurrentAnimatorStateInfo (0).normalizedTime >= 0.95)
			isEnd = true;
	}

}
