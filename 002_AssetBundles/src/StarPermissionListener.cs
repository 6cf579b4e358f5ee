/*
 * Bridges Android runtime permission requests. request passes the current Unity activity, the
 * permission names and this proxy to a Java helper, which later calls onGranted or onDenied on
 * this object by name. The setters return this, so both handlers can be chained before request; a
 * handler left null makes its callback do nothing.
 */
using System;
using UnityEngine;

// 权限请求
public class StarPermissionListener : AndroidJavaProxy
{

	public Action<string> onGrantedAction;
	public Action<string> onDeniedAction;

	/// <summary>
	/// Binds the proxy to the Java listener interface, whose onGranted and onDenied methods this
	/// class implements by name.
	/// </summary>
	public StarPermissionListener() : base("com.xl.permission.listener.StarPermissionListener")
	{
	}

	public StarPermissionListener setGrantedAction(Action<string> onGrantedAction)
	{
		this.onGrantedAction = onGrantedAction;
		return this;
	}

	public StarPermissionListener setDeniedAction(Action<string> onDeniedAction)
	{
		this.onDeniedAction = onDeniedAction;
		return this;
	}


	//c# 调用执行权限请求
	public void request(String[] permissions)
	{
		AndroidJavaClass jcu = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject currentActivity = jcu.GetStatic<AndroidJavaObject>("currentActivity");

		using (AndroidJavaClass StarReqestPermission = new AndroidJavaClass("com.xl.permission.api.StarReqestPermission"))
		{
			StarReqestPermission.CallStatic("request", currentActivity, permissions, this);

		}
	}

	// java调用，权限获取成功
	public void onGranted(String permissions)
	{
		if (this.onGrantedAction != null)
		{
			this.onGrantedAction(permissions);
		}
	}

	// java调用，权限获取失败
	public void onDenied(String permissions)
	{
		if (this.onDeniedAction != null)
		{
			this.onDeniedAction(permissions);
		}
	}
}
