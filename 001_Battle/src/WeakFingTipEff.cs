/*
 * An effect object flashes while index is 0: Start runs upTimer at once and then every 5 seconds,
 * showing eff and hiding it 0.8 seconds later through circleBigHide. Any other index, set through
 * setVo, keeps it hidden, and OnDestroy cancels all pending invokes.
 */
using System;
using UnityEngine;

public class WeakFingTipEff : MonoBehaviour
{
	[SerializeField]
	private GameObject eff;

	private int index = 1;

	private void Awake()
	{
		this.eff.gameObject.SetActive(false);
	}

	private void Start()
	{
		this.eff.gameObject.SetActive(false);
		base.InvokeRepeating("upTimer", 0f, 5f);
	}

	public void setVo(int _index)
	{
		this.index = _index;
	}

	private void upTimer()
	{
		try
		{
			if (this.index != 0)
			{
				this.eff.gameObject.SetActive(false);
			}
			else
			{
				this.eff.gameObject.SetActive(true);
				// Cancelling first leaves at most one pending hide.
				base.CancelInvoke("circleBigHide");
				base.Invoke("circleBigHide", 0.8f);
			}
		}
		catch (Exception)
		{
		}
	}

	private void circleBigHide()
	{
		if (this.eff)
		{
			this.eff.gameObject.SetActive(false);
		}
	}

	private void OnDestroy()
	{
		base.CancelInvoke();
	}
}
