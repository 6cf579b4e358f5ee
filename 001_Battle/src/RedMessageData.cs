/*
 * Pairs a name, "none" by default, with a (bool, int) callback that OnDestroy clears.
 */
using System;
using UnityEngine;

public class RedMessageData
{
	public Action<bool, int> ActionEvent;

	public string name = "none";

	public void init()
	{
	}

	public void UpdateData()
	{
	}

	public void OnDestroy()
	{
		ActionEvent = null;
	}
}
