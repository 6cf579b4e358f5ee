using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 通用引导行为组件
/// </summary>
public class WeakGuide : MonoBehaviour
{
	/// <summary>
	/// 全局事件监听, 点击引导按钮触发
	/// </summary>
	public static Action<GameObject, string> PressEvent = null;

	/// <summary>
	/// 触发内容
	/// </summary>
	public string sendMsg = null;

	/// <summary>
	/// 指定触发对象， 默认当前挂件GameObject
	/// </summary>
	public GameObject sendObj = null;

	// 按钮
	private Button btn = null;

	// Use this for initialization
	void Start()
	{
		btn = this.gameObject.GetComponent<Button>();
		if (btn)
		{
			// The listener is added only when a Button sits on the same object; OnDestroy removes
			// it.
			btn.onClick.AddListener(OnClickEvent);
		}
	}

	void OnClickEvent()
	{
		if(PressEvent != null)
		{
			PressEvent(sendObj == null ? this.gameObject : sendObj, sendMsg);
		}
	}

	/// <summary>
	/// Lets other events send any message; it always reports this object, never sendObj.
	/// </summary>
	public void OnClick(string str)
	{
		if(PressEvent != null)
		{
			PressEvent(this.gameObject, str);
		}
	}

	void OnDestroy()
	{
		if (btn)
		{
			btn.onClick.RemoveListener(OnClickEvent);
		}
	}
}
