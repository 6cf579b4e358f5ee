using System;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// A key a panel answers to (MainKeyDown), and what it does then.
/// </summary>
[Serializable]
public class ViewKeyDownVO
{
	public KeyCode key;
	public UnityEvent evt;
}
