using System;
using UnityEngine;

/// <summary>
/// 体力恢复. While action is below actionMax, one point comes back every renewActionTime seconds
/// after actionTime (the server time of the last point); the next reply of the server sets both
/// again. Lives on the Singleton object until logout destroys it.
/// </summary>
public class RenewAction : MonoBehaviour
{
	public static RenewAction instance;

	void Awake()
	{
		instance = this;
	}

	void Start()
	{
		InvokeRepeating("UpdateTime", 0f, 1f);
	}

	void UpdateTime()
	{
		if (DataPort.BaseInit == null || DataPort.user == null || DataPort.user.data == null)
		{
			return;
		}
		User user = DataPort.user.data;
		int renew = DataPort.BaseInit.renewActionTime;
		int max = DataPort.BaseInit.actionMax;
		if (renew <= 0 || user.actionTime <= 0 || user.action >= max)
		{
			return;
		}
		long pass = Singleton.Instance.curServerTime - user.actionTime;
		if (pass < renew)
		{
			return;
		}
		long num = pass / renew;
		DataPort.user.AddAction((int)Math.Min(num, max - user.action));
		user.actionTime += num * renew;
	}

	void OnDestroy()
	{
		CancelInvoke();
		if (instance == this)
		{
			instance = null;
		}
	}

	public static void AddCompAction()
	{
		if (instance)
		{
			return;
		}
		Singleton.Instance.gameObject.AddComponent<RenewAction>();
	}
}
