/*
 * Loads a character model prefab from the "town/personmaid" bundle and drives its idle animation.
 * CreateModel loads with resName + "_small" but fetches the asset named resName + "_Small", and
 * calls back only when the asset is found. Each Update checks whether the current state's
 * normalizedTime has reached 0.9 and, if so, calls the AnimationComplete handler. The handlers
 * restart an idle state from time 0, which keeps the idle loop going.
 */
using UnityEngine;

public class MaidModelLoad : MonoBehaviour 
{
	public const string IDLE_1 = "Idle_1";
	public const string IDLE_2 = "Idle_2";
	
	[SerializeField]
	private Animator animator;
	
	/// <summary>
	/// Count of Idle_1 plays left before the next random pick of Idle_1 or Idle_2.
	/// </summary>
	private int idleNum = 0;
	
	private string curAction = string.Empty;
	
	private bool isFirst = true;
	
	public System.Action< MaidModelLoad, Animator > AnimationComplete
	{ 
		get;
		set;
	}
	
	public static void CreateModel(Base_maid _maid, System.Action<MaidModelLoad> _onComplete = null)
	{
		string loadId = _maid.resName + "_small";
		string _loadId2 = _maid.resName + "_Small";
		System.Collections.Generic.List< string > list = new System.Collections.Generic.List<string>();
		list.Add("town/personmaid");
		AppLoad.LoadAsset(list.ToArray(), loadId, delegate () {
			MaidModelLoad comp = null;
			GameObject obj = LoadManager.GetBundleAsset<GameObject>("town/personmaid", _loadId2);
			if (obj != null) {
				comp = GameObject.Instantiate(obj).GetComponent<MaidModelLoad>();
				if (_onComplete != null) {
					_onComplete(comp);
				}
			}
		});
	}
	
	private void complete (MaidModelLoad p, Animator a)
	{
		AnimatorStateInfo info = a.GetCurrentAnimatorStateInfo(0); 
		if (info.IsName(IDLE_1) || info.IsName(IDLE_2)) {
			playIdle_1And2();
		}
	}
	
	//playIdle_1播放一段时间后播放playIdle_2，再播放几遍playIdle_1
	public void playIdle_1And2()
	{
		// First call: rdNum is 0 to 99 and values above 45 (54 of 100) pick Idle_1; idleNum starts
		// at 4 to 19.
		if (isFirst) {
			isFirst = false;
			System.Random rd = new System.Random();
			int rdNum = rd.Next(0, 100);
			idleNum = rd.Next(4, 20);
			SetAction(rdNum > 45? IDLE_1:IDLE_2, true);	
		} else {
			// Later picks use a count of 4 to 29 and choose Idle_1 only for rdNum 96 to 99.
			// Example: idleNum 2 plays Idle_1 twice (2, 1, 0), and the third completion picks
			// again.
			if (idleNum <= 0) {
				idleNum = UnityEngine.Random.Range(4, 30);
				System.Random rd = new System.Random();
				int rdNum = rd.Next(0, 100);
				SetAction(rdNum > 95? IDLE_1:IDLE_2, true);
			} else {
				idleNum -= 1;
				SetAction(IDLE_1, true);
			}	
		}
		// The handler is set again after every play, so complete keeps calling back here while an
		// idle state runs.
		this.AnimationComplete = complete;
	}
	
	public void playIdle_1()
	{
		SetAction(IDLE_1, true);
		this.AnimationComplete = completeIdle1;
	}
	
	private void completeIdle1(MaidModelLoad p, Animator a)
	{
		if (a.GetCurrentAnimatorStateInfo(0).IsName(IDLE_1))
			playIdle_1();
	}
	
	public void SetAction(string _action = "Idle_1", bool isAction = false)
	{
		// isAction true forces a restart even of the state already playing.
		if (!isAction && curAction == _action) {
			return;
		}
		
		animator.PlayInFixedTime(_action, 0, 0);
		// Update(0f) applies the restart at once, so the next normalizedTime check reads the new
		// state at time 0.
		animator.Update(0f);
		curAction = _action;
	}

	void Update()
	{
		HandlerAnimation();
	}
	
	// 动画结束后调用
	private void HandlerAnimation()
	{
		if (this.AnimationComplete == null) {
			return;
		}
			
		if(animator != null) {
			// The handler is called every frame while the time stays at or above 0.9; when the
			// current state does not match what a handler checks for, it does nothing.
			if (animator.GetCurrentAnimatorStateInfo(0).normalizedTime >= 0.9f) {
				this.AnimationComplete(this, this.animator);
			}
		}
	}
	void OnDestroy () 
	{
		this.AnimationComplete = null;
	}
}
