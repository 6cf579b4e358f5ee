using UnityEngine;

/// <summary>
/// Base of the project's state machine behaviours. Init gives it the object that owns the
/// animator; on entering the state (and again when a looping state starts its next loop)
/// Initialize prepares the per-pass data, and the subclasses update only while doUpdate and
/// isInitData are both set.
/// </summary>
public abstract class CustomSMB : StateMachineBehaviour
{
	/// <summary>Name of this behaviour; hits without an id of their own take it.</summary>
	public string id;
	/// <summary>Name of the animator state this behaviour sits on (the skill it belongs to).</summary>
	public string stateName;
	protected GameObject owner;
	protected Animator animator;
	protected AnimatorStateInfo stateInfo;
	protected int layerIndex;
	/// <summary>True while the animator is in this state.</summary>
	protected bool doUpdate;
	/// <summary>True once Initialize has prepared this pass.</summary>
	protected bool isInitData;
	private int loopIndex;

	public string Id
	{
		get { return id; }
	}

	public void Init(GameObject owner)
	{
		this.owner = owner;
	}

	protected virtual void Initialize(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		this.animator = animator;
		this.stateInfo = stateInfo;
		this.layerIndex = layerIndex;
		isInitData = true;
	}

	public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		if (owner == null && animator != null)
		{
			owner = animator.gameObject;
		}
		doUpdate = true;
		isInitData = false;
		loopIndex = Mathf.FloorToInt(stateInfo.normalizedTime);
		Initialize(animator, stateInfo, layerIndex);
	}

	public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		this.animator = animator;
		this.stateInfo = stateInfo;
	}

	public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		this.stateInfo = stateInfo;
		doUpdate = false;
	}

	/// <summary>
	/// Seconds played in the current loop of the state.
	/// </summary>
	public float StateInfoLength(Animator animator, AnimatorStateInfo stateInfo)
	{
		float normalized = stateInfo.normalizedTime;
		return (normalized - Mathf.Floor(normalized)) * stateInfo.length;
	}

	/// <summary>
	/// When a looping state has started its next loop, the pass is prepared again so that its
	/// events fire once per loop.
	/// </summary>
	protected void CheckNextLoop(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		if (!stateInfo.loop)
		{
			return;
		}
		int loop = Mathf.FloorToInt(stateInfo.normalizedTime);
		if (loop > loopIndex)
		{
			loopIndex = loop;
			Initialize(animator, stateInfo, layerIndex);
		}
	}
}
