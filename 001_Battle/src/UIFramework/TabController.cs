using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Row of tab buttons over pages. OnSwitchTab (also run by a click on a tab) makes that tab the
/// current one: its button is not clickable while current, only its page shows, and clickCB gets
/// the index.
/// </summary>
public class TabController : MonoBehaviour
{
	public Button[] btnTabs;
	public TextMeshProUGUI[] txtBtnTitle;
	public GameObject[] tabPages;
	public Action<int> clickCB;

	private int currIndex;

	public int CurrIndex
	{
		get { return currIndex; }
	}

	void Awake()
	{
		if (btnTabs == null)
		{
			return;
		}
		for (int i = 0; i < btnTabs.Length; i++)
		{
			int index = i;
			if (btnTabs[i] != null)
			{
				btnTabs[i].onClick.AddListener(() => OnSwitchTab(index));
			}
		}
	}

	public void OnSwitchTab(int index)
	{
		currIndex = index;
		if (btnTabs != null)
		{
			for (int i = 0; i < btnTabs.Length; i++)
			{
				if (btnTabs[i] != null)
				{
					btnTabs[i].interactable = i != index;
				}
			}
		}
		if (tabPages != null)
		{
			for (int i = 0; i < tabPages.Length; i++)
			{
				if (tabPages[i] != null)
				{
					tabPages[i].SetActive(i == index);
				}
			}
		}
		if (clickCB != null)
		{
			clickCB(index);
		}
	}
}
