using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One step of the tutorial (TeachStep/Teach_Step* build lists of them): the target to point at
/// (by path or callback, or a fixed position set with setFollow), the mask and touch area, the
/// message and its voice, the arrow, and the game states (currBefor) it belongs to. end marks a
/// step whose doing hides the guide until the game moves it on to the step after it.
/// </summary>
public class SLGTutorialStep
{
	public string name = string.Empty;
	public List<int> currBefor = new List<int>();
	public bool mask;
	public bool end;
	public Vector2 maskSize;
	public Vector2 touchSize;
	/// <summary>The click goes through to what lies under the touch area.</summary>
	public bool touchPierced;
	public EmptyType emptyType = EmptyType.Rect;
	public string message = string.Empty;
	public Vector2 msgConPos;
	public string soundKey = string.Empty;
	public float delayShow;
	public string findContTrans = string.Empty;
	public Action<Action<GameObject>> findContFunc;
	public Vector3 followTagPos;
	public bool hasFollowVect3;
	public bool showJianTou;
	public Vector2 jianTouPos;
	public Vector3 jianTouRotation;
	public Vector3 jianTouScale;

	/// <summary>Points at a fixed position instead of a found object.</summary>
	public void setFollow(Vector3 pos)
	{
		followTagPos = pos;
		hasFollowVect3 = true;
	}

	/// <summary>Shows the arrow (箭头) at pos, turned and scaled.</summary>
	public void setShowJianTou(Vector2 pos, Vector3 rotation, Vector3 scale)
	{
		showJianTou = true;
		jianTouPos = pos;
		jianTouRotation = rotation;
		jianTouScale = scale;
	}
}
