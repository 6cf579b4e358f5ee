/*
 * Shows or hides a red-dot object and sets its scale. While DataPort.redV2.isOpen is false,
 * SetActive always hides the object.
 */
using UnityEngine;

public class RedNodeImage : MonoBehaviour
{
	public void SetActive(bool value)
	{
		if (!DataPort.redV2.isOpen)
		{
			base.gameObject.SetActive(false);
		}
		else
		{
			base.gameObject.SetActive(value);
		}
	}

	public void SetScale(Vector3 scale)
	{
		base.gameObject.transform.localScale = scale;
	}

	public void SetNativeScale()
	{
		base.gameObject.transform.localScale = Vector3.one;
	}

	private void OnDestroy()
	{
	}
}
