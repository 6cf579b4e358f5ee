/*
 * Puts this object, not its children, on the highest layer set in customLayer whenever it is
 * enabled or started.
 */
using UnityEngine;

public class CustomLayerSet : MonoBehaviour
{
	[SerializeField]
	protected LayerMask customLayer = 0;

	private void OnEnable()
	{
		SetLayer();
	}

	void Start()
	{
		SetLayer();
	}

	private void SetLayer()
	{
		var l = Mathf.Clamp((int)Mathf.Log(customLayer.value, 2), 0, 31);
		if (gameObject.layer != l)
		{
			gameObject.layer = l;
		}
	}
}
