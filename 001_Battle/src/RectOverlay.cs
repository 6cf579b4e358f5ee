/*
 * Keeps an object over a scene target on each late update. The target position plus an offset goes
 * to viewport coordinates in one camera, gets a fixed depth, and comes back to world space through
 * the UI camera. The object can also turn to face a transform or a fixed direction. Missing
 * cameras are filled from Camera.main and UIController.instance.cameraUI, and the frame is skipped
 * while either one stays null.
 */
using UnityEngine;

/// <summary>
/// OverlayScreen
/// </summary>
public  class RectOverlay : MonoBehaviour
{
	/// <summary>
	/// 跟随目标(屏幕空间位置)
	/// </summary>
	public Transform target;
	public Camera cameraFrom;
	/// <summary>
	/// UICamera
	/// </summary>
	public Camera cameraTo;
	public bool face = false;
	
	public bool faceReverse = false;
	
	public Transform faceTransform;
	
	private Transform thisT;
	/// <summary>
	/// 目标偏移
	/// </summary>
	public Vector3 posTargetOff = Vector3.zero;
	/// <summary>
	/// UI偏移
	/// </summary>
	public Vector3 posRectOff = Vector3.zero;
	/// <summary>
	/// 视角Z值
	/// </summary>
	public float toViewPortZ = 50.0f;
	
	/// <summary>
	/// Face Direction
	/// </summary>
	public Vector3 faceDirection = Vector3.forward;
	
	
	void Awake()
	{
		this.thisT= transform;
	}
		
	protected virtual void LateUpdate()
	{
		// Facing runs before the camera checks, so rotation still updates on frames with no
		// camera. Any exception ends the frame quietly and leaves the last pose.
		try
		{
			if(face 
			)
			{
				if(this.faceTransform != null)
				{
					if (this.faceReverse)
					{
						// With faceReverse set, the object looks away from faceTransform instead
						// of toward it.
						this.thisT.rotation = Quaternion.LookRotation(this.transform.position - faceTransform.position);
					}else
					{
						this.thisT.rotation = Quaternion.LookRotation(this.faceTransform.position - this.transform.position);
					}
				}else
				{
					this.thisT.rotation = Quaternion.LookRotation(this.faceDirection);
				}
			}
			if(cameraFrom == null)
			{
				this.cameraFrom = Camera.main;
				if(cameraFrom == null) return;
			}
	
			if(cameraTo == null)
			{
				if(UIController.instance != null)cameraTo = UIController.instance.cameraUI;
				if(cameraTo == null) return;
			}
			
			if(target != null)
			{
				this.thisT.position = GetRectPosition(this.posTargetOff,this.posRectOff);
			}
		}catch(System.Exception)
		{
		}
	}
	
	/// <summary>
	/// Gets the rect position.
	/// </summary>
	/// <returns>The rect position.</returns>
	protected Vector3 GetRectPosition(Vector3 targetOff, Vector3 rectOff)
	{
		// 屏幕坐标
		Vector3 v  = cameraFrom.WorldToViewportPoint(target.position + targetOff);
		// 指定视角Z
		v.z = toViewPortZ;
		
		// 将UI设置为指定视角
		return cameraTo.ViewportToWorldPoint(v) + rectOff;
	}
}
