/*
 * Plays the box Animator's "Ready" or "Open" state from its start and holds a one-shot completion
 * callback. Only playOpen with an argument stores that callback; playEnd invokes it and then
 * clears it, so it fires at most once per stored callback.
 */
using UnityEngine;

public class MaidBoxEffAnim : MonoBehaviour 
{
	[SerializeField]
	private Animator anim;
	
	[SerializeField]
	private Animator boxAnim;
	
	// 光圈特效，由于遮罩方式不正确，导致粒子特效穿透遮罩显示出来，两种遮罩方式：一种是顶层遮罩罩住光圈(导致光圈变得太小)，一种是底层遮罩将内部挖空
	// 改为遮罩遮在最顶层，但是由于动画问题，为了保证切换方式不改变动画效果要总结
	// 将光圈添加应该在遮罩层之下
	[SerializeField]
	private GameObject Eff;
	
	private System.Action comp;
	
	// Use this for initialization
	void Start () 
	{
			
	}
	
	public void playNormal()
	{
		anim.PlayInFixedTime("Ready", 0, 0);
	}
	
	public void playOpen(System.Action _comp)
	{
		comp = _comp;
		anim.PlayInFixedTime("Open", 0, 0);
	}
	
	/// <summary>
	/// Leaves any callback stored by an earlier playOpen(Action) in place.
	/// </summary>
	public void playOpen()
	{
		anim.PlayInFixedTime("Open", 0, 0);
	}
	
	// 礼盒动画结束回调
	public void playEnd()
	{
		if (comp != null) {
			comp();
			comp = null;
		}
	}
}
