using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The lamps round a prize wheel, one per slot (lights[i] at slot i, at angle -i * 360 / count as
/// TurnTable turns). Chosen slots stay lit; one slot or all can flash.
/// </summary>
public class DiscLightManage : MonoBehaviour
{
	[SerializeField] private GameObject[] lights;
	[SerializeField] private float flashTime = 0.2f;

	private List<int> selectIndexs = new List<int>();
	private Coroutine flashOne;
	private Coroutine flashAll;

	/// <summary>
	/// Lights exactly the chosen slots.
	/// </summary>
	public void setLightBuyIndexs(List<int> indexs)
	{
		selectIndexs = new List<int>(indexs);
		ShowSelect();
	}

	/// <summary>
	/// Lights the slot under the pointer angle as well as the chosen ones; returns that slot.
	/// </summary>
	public int setLightBuyAngle(float angle)
	{
		int index = IndexOf(angle);
		ShowSelect();
		lights[index].SetActive(true);
		return index;
	}

	/// <summary>
	/// Flashes the slot under angle times times, then calls cb.
	/// </summary>
	public void StartFlashOneBuyAngle(float angle, int times, Action cb)
	{
		StopFlashOne();
		flashOne = StartCoroutine(Flash(new int[] { IndexOf(angle) }, times, cb));
	}

	/// <summary>
	/// Flashes slot index until StopFlashOne.
	/// </summary>
	public void StartFlashOneBuyIndex(int index)
	{
		StopFlashOne();
		flashOne = StartCoroutine(Flash(new int[] { index }, -1, null));
	}

	public void StopFlashOne()
	{
		if (flashOne != null)
		{
			StopCoroutine(flashOne);
			flashOne = null;
		}
		ShowSelect();
	}

	/// <summary>
	/// Flashes every lamp times times, then calls cb.
	/// </summary>
	public void StartFlashAll(int times, Action cb)
	{
		StopFlashAll();
		int[] all = new int[lights.Length];
		for (int i = 0; i < all.Length; i++)
		{
			all[i] = i;
		}
		flashAll = StartCoroutine(Flash(all, times, cb));
	}

	public void StopFlashAll()
	{
		if (flashAll != null)
		{
			StopCoroutine(flashAll);
			flashAll = null;
		}
		ShowSelect();
	}

	/// <summary>
	/// times below 0 flashes without end.
	/// </summary>
	private IEnumerator Flash(int[] indexs, int times, Action cb)
	{
		for (int n = 0; times < 0 || n < times; n++)
		{
			SetLights(indexs, true);
			yield return new WaitForSeconds(flashTime);
			SetLights(indexs, false);
			yield return new WaitForSeconds(flashTime);
		}
		ShowSelect();
		if (cb != null)
		{
			cb();
		}
	}

	private void SetLights(int[] indexs, bool on)
	{
		for (int i = 0; i < indexs.Length; i++)
		{
			lights[indexs[i]].SetActive(on);
		}
	}

	private void ShowSelect()
	{
		for (int i = 0; i < lights.Length; i++)
		{
			lights[i].SetActive(selectIndexs.Contains(i));
		}
	}

	private int IndexOf(float angle)
	{
		int count = lights.Length;
		int index = Mathf.RoundToInt(-angle / (360f / count)) % count;
		return index < 0 ? index + count : index;
	}
}
