/*
 * Turns Unity pointer events into press callbacks. OnPointerDown starts timing, Update fires the
 * long-press callback once the hold reaches longTouchTime, and OnPointerUp fires either the short
 * or the long release callback, but only while the pointer is still inside. Timing uses unscaled
 * time, so long presses are still detected when Time.timeScale is 0.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Pointer callbacks of a UI object: down, exit, up inside after a short press, a long press
/// (held longTouchTime seconds) and up inside after a long press.
/// </summary>
public class PointerAction : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerEnterHandler, IPointerExitHandler
{
	public float longTouchTime = 0.5f;

	public Action OnPointerDownAction;
	public Action OnPointerExitAction;
	public Action OnPointerInsideUpAction;
	public Action OnPointerLongTouchAction;
	public Action OnPointerLongTouchUpInsideAction;

	private bool isDown;
	private bool isInside;
	private bool isLongTouch;
	private float downTime;

	public void OnPointerDown(PointerEventData eventData)
	{
		isDown = true;
		isInside = true;
		isLongTouch = false;
		downTime = Time.unscaledTime;
		if (OnPointerDownAction != null)
		{
			OnPointerDownAction();
		}
	}

	void Update()
	{
		// isLongTouch makes this fire once per press: with longTouchTime 0.5 and a press at 10.0
		// s, the first frame at or after 10.5 s fires it, and later frames skip it.
		if (isDown && !isLongTouch && Time.unscaledTime - downTime >= longTouchTime)
		{
			isLongTouch = true;
			if (OnPointerLongTouchAction != null)
			{
				OnPointerLongTouchAction();
			}
		}
	}

	public void OnPointerUp(PointerEventData eventData)
	{
		// The flag is read before the reset so the branch below still knows a long press happened;
		// a pointer that left the object before release gets no release callback at all.
		bool wasLongTouch = isLongTouch;
		isDown = false;
		isLongTouch = false;
		if (!isInside)
		{
			return;
		}
		if (wasLongTouch)
		{
			if (OnPointerLongTouchUpInsideAction != null)
			{
				OnPointerLongTouchUpInsideAction();
			}
		}
		else if (OnPointerInsideUpAction != null)
		{
			OnPointerInsideUpAction();
		}
	}

	public void OnPointerEnter(PointerEventData eventData)
	{
		isInside = true;
	}

	public void OnPointerExit(PointerEventData eventData)
	{
		isInside = false;
		if (OnPointerExitAction != null)
		{
			OnPointerExitAction();
		}
	}
}
