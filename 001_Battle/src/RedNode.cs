/*
 * Shows red markers on a UI element under the string key noteName. Awake registers OnNewUpdate
 * with DataPort.redMessage, passing 1, and OnDestroy unregisters it, passing -1. When an update
 * arrives, the markers come from the serialized red array or, if that array is empty, from one
 * object spawned out of a shared pool. A marker is shown or hidden by its scale, not by
 * deactivating it. Clicks forward noteName to DataPort.redMessage according to three serialized
 * flags.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class RedNode : MonoBehaviour, IPointerClickHandler, IEventSystemHandler
{
	[SerializeField]
	private GameObject[] red;

	public string noteName = string.Empty;

	[SerializeField]
	private Vector2 privot = new Vector2(50f, 43f);

	public string data = string.Empty;

	private bool isTip;

	[SerializeField]
	private bool ckeckFirstEnter;

	[SerializeField]
	private bool firstEnterSet;

	[SerializeField]
	private bool clickOnce;

	private bool isLoaded;

	/// <summary>
	/// Every RedNode shares this value; CreatePool overwrites it with the ID it gets for the "red"
	/// prefab.
	/// </summary>
	private static int poolID = -1;

	private List<GameObject> loadRed = new List<GameObject>();

	[SerializeField]
	private bool needRed = true;

	[SerializeField]
	private bool clickAfterUpdate;

	private void Awake()
	{
		OnAwake();
	}

	public static void CreatePool()
	{
		GameObject prefab = LoadManager.GetBundleAsset<GameObject>("town/ui", "red");
		poolID = ObjectPoolManager.CreatePool(prefab, 10);
	}

	protected virtual void OnAwake()
	{
		DataPort.redMessage.HandlerNodeListener(noteName, OnNewUpdate, 1);
		if (firstEnterSet)
		{
			DataPort.redMessage.UpdateMessageByName(noteName, null);
			DataPort.redMessage.SetDicOneHasRed(noteName, -1);
		}
	}

	private void Start()
	{
	}

	protected virtual void Request()
	{
		DataPort.redMessage.UpdateMessageByName(noteName, null);
	}

	private void Update()
	{
	}

	private void OnDestroy()
	{
		DataPort.redMessage.HandlerNodeListener(noteName, OnNewUpdate, -1);
		if (loadRed != null)
		{
			foreach (GameObject item in loadRed)
			{
				ObjectPoolManager.Unspawn(item);
			}
			loadRed.Clear();
		}
		loadRed = null;
	}

	private void OnNewUpdate(bool value, int index)
	{
		if (!needRed)
		{
			return;
		}
		if (!base.enabled)
		{
			return;
		}
		CreatePool();
		isTip = value;
		if (red.Length == 0)
		{
			// isLoaded blocks a second spawn even when the spawn gave no RectTransform, so each
			// node spawns at most once.
			if (loadRed.Count == 0 && !isLoaded)
			{
				RectTransform rectTransform = ObjectPoolManager.Spawn(poolID).transform as RectTransform;
				if (rectTransform != null)
				{
					rectTransform.transform.SetParent(base.transform, worldPositionStays: false);
					rectTransform.transform.localPosition = Vector3.zero;
					// Places the marker at privot, 50 and 43 by default, as its anchored X and Y.
					rectTransform.rectTransform().SetAnchorPositionX(privot.x);
					rectTransform.rectTransform().SetAnchorPositionY(privot.y);
					loadRed.Add(rectTransform.gameObject);
					SetRedActive(index, value);
				}
				isLoaded = true;
			}
			else
			{
				SetRedActive(index, value);
			}
		}
		else
		{
			SetRedActive(index, value);
		}
	}

	public void UpdateNew(bool value)
	{
		if (value)
		{
			base.enabled = true;
			DataPort.redMessage.UpdateMessageByName(noteName, null);
		}
		else
		{
			// The marker must be hidden before enabled is set to false, because OnNewUpdate
			// returns early on a disabled component.
			OnNewUpdate(value: false, -1);
			base.enabled = false;
		}
	}

	private void SetRedActive(int index, bool isActive)
	{
		// Index -1 applies to every entry in both lists. Otherwise the same index is used in red
		// and in loadRed. With two red entries, one loaded marker and index 1, red[1] is scaled
		// and loadRed is skipped, because 1 is not below its Count.
		if (index == -1)
		{
			int i = 0;
			GameObject gameObject = null;
			for (i = 0; i < red.Length; i++)
			{
				gameObject = red[i];
				if (gameObject == null)
				{
					continue;
				}
				if (!gameObject.activeSelf)
				{
					gameObject.SetActive(value: true);
				}
				// Scale zero hides the marker while it stays active, so showing it again only
				// needs the scale set back to one.
				gameObject.transform.localScale = (isActive ? Vector3.one : Vector3.zero);
			}
			for (i = 0; i < loadRed.Count; i++)
			{
				gameObject = loadRed[i];
				if (!(gameObject == null))
				{
					if (!gameObject.activeSelf)
					{
						gameObject.SetActive(value: true);
					}
					gameObject.transform.localScale = (isActive ? Vector3.one : Vector3.zero);
				}
			}
			return;
		}
		if (index < red.Length && red[index] != null)
		{
			if (!red[index].activeSelf)
			{
				red[index].SetActive(value: true);
			}
			red[index].transform.localScale = (isActive ? Vector3.one : Vector3.zero);
		}
		if (index >= loadRed.Count || !(loadRed[index] != null))
		{
			return;
		}
		if (!loadRed[index].activeSelf)
		{
			loadRed[index].SetActive(value: true);
		}
		loadRed[index].transform.localScale = (isActive ? Vector3.one : Vector3.zero);
	}

	public void OnPointerClick(PointerEventData eventData)
	{
		if (ckeckFirstEnter)
		{
			DataPort.redMessage.SetPointerDownActive(noteName, v: false);
		}
		if (clickOnce)
		{
			DataPort.redMessage.SetPointerDownOneActive(noteName, v: false);
		}
		if (clickAfterUpdate)
		{
			DataPort.redMessage.OnRedNodeClick(noteName, data);
		}
	}
}
