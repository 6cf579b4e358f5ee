using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 世界喇叭. Banner of the city that shows the horn messages of the world chat one after the other,
/// each for SHOW_TIME seconds, and hides itself when none is left.
/// </summary>
public class ChatWorldScroll : MonoBehaviour
{
	public static ChatWorldScroll instance;

	const float SHOW_TIME = 5f;

	[SerializeField]
	GameObject container;
	[SerializeField]
	Text txtName;
	[SerializeField]
	Text txtMsg;

	List<string[]> listHorn = new List<string[]>();
	float timeEnd;

	/// <summary>
	/// Creates the banner under the main canvas once; it stays while the city lives.
	/// </summary>
	public static void Open()
	{
		if (instance != null)
		{
			return;
		}
		AppLoad.LoadAsset("town/ui", "ChatWorldScroll", () =>
		{
			if (instance != null || UIController.instance == null)
			{
				return;
			}
			GameObject prefab = LoadManager.GetBundleAsset<GameObject>("town/ui", "ChatWorldScroll");
			if (prefab == null)
			{
				return;
			}
			GameObject go = Instantiate(prefab);
			go.transform.SetParent(UIController.instance.canvasMain.transform, false);
		});
	}

	void Awake()
	{
		instance = this;
		container.SetActive(false);
	}

	void OnDestroy()
	{
		if (instance == this)
		{
			instance = null;
		}
	}

	/// <summary>
	/// name is the sender as the chat sends it: "name,...", of which the first part is shown.
	/// </summary>
	public void SetHorn(string name, string msg)
	{
		string[] names = StringExtensions.ToArray(name, ',');
		listHorn.Add(new string[] { names.Length > 0 ? names[0] : name, msg });
	}

	void Update()
	{
		if (Time.time < timeEnd)
		{
			return;
		}
		if (listHorn.Count == 0)
		{
			container.SetActive(false);
			return;
		}
		txtName.text = listHorn[0][0];
		txtMsg.text = listHorn[0][1];
		listHorn.RemoveAt(0);
		container.SetActive(true);
		timeEnd = Time.time + SHOW_TIME;
	}
}
