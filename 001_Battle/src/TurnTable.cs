using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Spins the pointer of a prize wheel (ActivTurnDisc) onto a slot. Slot i of count sits at the
/// angle -i * 360 / count (clockwise); the angle goes to the caller each frame.
/// </summary>
public class TurnTable : MonoBehaviour
{
	[SerializeField] private float duration = 4f;
	[SerializeField] private int turns = 3;

	private Coroutine running;

	/// <summary>
	/// After delay seconds, turns from fromAngle clockwise through whole turns to slot index,
	/// slowing down at the end, then calls onComplete.
	/// </summary>
	public void setData(float fromAngle, int count, float delay, int index, Action<float> onUpdate, Action onComplete)
	{
		if (running != null)
		{
			StopCoroutine(running);
		}
		running = StartCoroutine(Run(fromAngle, count, delay, index, onUpdate, onComplete));
	}

	/// <summary>
	/// Puts the pointer on slot index at once.
	/// </summary>
	public void SetDataNotAni(int count, int index, Action<float> onUpdate)
	{
		if (running != null)
		{
			StopCoroutine(running);
			running = null;
		}
		onUpdate(Normalize(-index * 360f / count));
	}

	private IEnumerator Run(float fromAngle, int count, float delay, int index, Action<float> onUpdate, Action onComplete)
	{
		if (delay > 0)
		{
			yield return new WaitForSeconds(delay);
		}
		float target = -index * 360f / count;
		float delta = ((fromAngle - target) % 360f + 360f) % 360f;
		float endAngle = fromAngle - delta - 360f * turns;
		float t = 0f;
		while (t < duration)
		{
			t += Time.deltaTime;
			float k = Mathf.Clamp01(t / duration);
			// Cubic ease-out: fast at first, slow into the slot.
			float eased = 1f - (1f - k) * (1f - k) * (1f - k);
			onUpdate(Normalize(Mathf.Lerp(fromAngle, endAngle, eased)));
			yield return null;
		}
		running = null;
		if (onComplete != null)
		{
			onComplete();
		}
	}

	private static float Normalize(float angle)
	{
		return (angle % 360f + 360f) % 360f;
	}
}
