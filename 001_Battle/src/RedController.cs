/*
 * Shows or hides its serialized red object from the bool that OnNewUpdate receives; its other
 * handlers are empty.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class RedController : MonoBehaviour, IPointerDownHandler, IEventSystemHandler
{
	[SerializeField]
	private GameObject red;

	[SerializeField]
	private void Start()
	{
	}

	private void Update()
	{
	}

	private void OnNewUpdate(bool value)
	{
		red.SetActive(value);
	}

	public void OnPointerDown(PointerEventData eventData)
	{
	}
}
