/*
 * Shows a skill name for one side at an upper or lower position. Each instance stores itself in a
 * per-side static field while alive, starts hidden, and follows pause changes reported by
 * FightPause.
 */
using Battle;
using UnityEngine;

public class SkillNameView : MonoBehaviour {
	[SerializeField]
	private TextMesh txtName;
	[SerializeField]
	private Vector2 posUp, posDown;
	[SerializeField]
	private PlayerSide side;
	private Animator ani;
	private SkillNamePos pos;
	private static SkillNameView friendSkillName, enemySkillName;

	void Awake(){
		switch(side){
		case PlayerSide.Friend:
			friendSkillName = this;
			break;
		case PlayerSide.Enemy:
			enemySkillName = this;
			break;
		}
		gameObject.SetActive (false);
		FightPause.onPause += OnPause;
		ani = GetComponent<Animator> ();
	}

	/// <summary>
	/// Shows the object, sets the text and restarts SkillName.Show from the beginning. The view
	/// moves only when the requested position differs from the last one set.
	/// </summary>
	public void Reset(string name, SkillNamePos _pos){
		gameObject.SetActive (true);
		txtName.text = name;
		ani.Play ("SkillName.Show", 0, 0);
		if (pos != _pos) {
			pos = _pos;
			switch (pos) {
			case SkillNamePos.Up:
				(transform as RectTransform).anchoredPosition = posUp;
				break;
			case SkillNamePos.Down:
				(transform as RectTransform).anchoredPosition = posDown;
				break;
			}
		}
	}

	/// <summary>
	/// Switches the animator's update mode on each pause change that FightPause reports.
	/// </summary>
	void OnPause(bool data){
		if (data) {
			ani.updateMode = AnimatorUpdateMode.AnimatePhysics;
		} else {
			ani.updateMode = AnimatorUpdateMode.UnscaledTime;
		}
	}

	public void OnAnimationEnd(){
		gameObject.SetActive (false);
	}

	/// <summary>
	/// Clears the static slot for its side and unsubscribes, so FightPause keeps no reference to a
	/// destroyed view.
	/// </summary>
	void OnDestroy(){
		switch(side){
		case PlayerSide.Friend:
			friendSkillName = null;
			break;
		case PlayerSide.Enemy:
			enemySkillName = null;
			break;
		}
		FightPause.onPause -= OnPause;
	}

	public static void View(string name, PlayerSide s, SkillNamePos pos, Transform parent){
	}
}
