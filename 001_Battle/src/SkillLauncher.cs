using System;
using HedgehogTeam.EasyTouch;
using UnityEngine;

/// <summary>
/// Turns the touches of one finger on the fight screen into the controls of the main role: a
/// short tap, a quick swipe (SwiftMove), a drag (Move), holding still (Charge) and the release.
/// Distances are in screen pixels, times in seconds.
/// </summary>
public class SkillLauncher : MonoBehaviour
{
	const int EMPTY_FINGER_ID = -1;
	/// <summary>
	/// A release within this time after the touch, without a drag, is a tap.
	/// </summary>
	const float TAP_TIME = 0.3f;
	/// <summary>
	/// A release within this time that covered SWIFT_DIST is a swipe.
	/// </summary>
	const float SWIFT_TIME = 0.3f;
	const float SWIFT_DIST = 80f;
	/// <summary>
	/// The finger has to leave its start by this much for a drag.
	/// </summary>
	const float MOVE_DIST = 20f;
	/// <summary>
	/// Holding still this long starts charging.
	/// </summary>
	const float CHARGE_TIME = 0.5f;

	public event Action<Gesture> OnControlTap;
	public event Action<Gesture, Vector3> OnControlSwiftMove;
	/// <summary>
	/// The offset from the touch start; the flag is true on the first move of a touch.
	/// </summary>
	public event Action<Gesture, Vector3, bool> OnControlMove;
	public event Action<Gesture> OnControlTouchUp;
	public event Action<float> OnChargeDown;
	/// <summary>
	/// Seconds charged so far.
	/// </summary>
	public event Action<float> OnCharge;
	public event Action<float> OnChargeUp;

	int fingerId = EMPTY_FINGER_ID;
	float startTime;
	Vector2 startPos;
	bool isMoving;
	bool isCharging;

	void OnEnable()
	{
		EasyTouch.On_TouchStart += TouchStart;
		EasyTouch.On_TouchDown += TouchDown;
		EasyTouch.On_TouchUp += TouchUp;
	}

	void OnDisable()
	{
		EasyTouch.On_TouchStart -= TouchStart;
		EasyTouch.On_TouchDown -= TouchDown;
		EasyTouch.On_TouchUp -= TouchUp;
		fingerId = EMPTY_FINGER_ID;
	}

	void TouchStart(Gesture gesture)
	{
		// A second finger is ignored while the first one is down.
		if (fingerId != EMPTY_FINGER_ID)
		{
			return;
		}
		fingerId = gesture.fingerIndex;
		startTime = Time.time;
		startPos = gesture.position;
		isMoving = false;
		isCharging = false;
	}

	void TouchDown(Gesture gesture)
	{
		if (gesture.fingerIndex != fingerId)
		{
			return;
		}
		Vector2 offset = gesture.position - startPos;
		float hold = Time.time - startTime;
		if (isCharging)
		{
			if (OnCharge != null)
			{
				OnCharge(hold - CHARGE_TIME);
			}
			return;
		}
		if (offset.magnitude >= MOVE_DIST)
		{
			bool first = !isMoving;
			isMoving = true;
			if (OnControlMove != null)
			{
				OnControlMove(gesture, offset, first);
			}
		}
		else if (!isMoving && hold >= CHARGE_TIME)
		{
			isCharging = true;
			if (OnChargeDown != null)
			{
				OnChargeDown(0f);
			}
		}
	}

	void TouchUp(Gesture gesture)
	{
		if (gesture.fingerIndex != fingerId)
		{
			return;
		}
		fingerId = EMPTY_FINGER_ID;
		Vector2 offset = gesture.position - startPos;
		float hold = Time.time - startTime;
		if (isCharging)
		{
			if (OnChargeUp != null)
			{
				OnChargeUp(hold - CHARGE_TIME);
			}
		}
		else if (hold <= SWIFT_TIME && offset.magnitude >= SWIFT_DIST)
		{
			if (OnControlSwiftMove != null)
			{
				OnControlSwiftMove(gesture, offset);
			}
		}
		else if (!isMoving && hold <= TAP_TIME)
		{
			if (OnControlTap != null)
			{
				OnControlTap(gesture);
			}
		}
		if (OnControlTouchUp != null)
		{
			OnControlTouchUp(gesture);
		}
		isMoving = false;
		isCharging = false;
	}
}
