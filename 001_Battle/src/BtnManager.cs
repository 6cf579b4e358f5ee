/*
 * Runs a group of tab buttons in which btns[i] is paired with btnDisables[i], and a selected tab
 * shows its disabled twin instead. Awake wires the click listeners. OnClick and selectIndex swap
 * each pair, and Reset shows every normal button again with index 0.
 */
using UnityEngine;
using UnityEngine.UI;


public class BtnManager : MonoBehaviour
{


	[SerializeField]
	private Button[] btns;

	[SerializeField]
	private Button[] btnDisables;

	private int currindex;

	void Awake()
	{
		for (int i = 0; i < btns.Length; i++)
		{
			addEvent(i);
		}
	}

	public int CurrIndex
	{
		get { return currindex; }
	}

	public void selectIndex(int index)
	{
		currindex = index;
		// Unlike OnClick, this neither checks interactable nor restores the other pairs.
		btns[index].gameObject.SetActive(false);
		btnDisables[index].gameObject.SetActive(true);
	}

	void addEvent(int index)
	{
		btns[index].onClick.AddListener(()=>
		{
			OnClick(index);
		});
		btnDisables[index].gameObject.SetActive(false);

	}

	public void Reset()
	{
		for (int i = 0; i < btns.Length; i++)
		{
			btns[i].gameObject.SetActive(true);
			btns[i].interactable = true;
			btnDisables[i].gameObject.SetActive(false);
			btnDisables[i].interactable = true;
		}
		currindex = 0;
	}
	void OnClick(int index)
	{
		for (int i = 0; i < btns.Length; i++)
		{
			if (index == i)
			{
				// Non-interactable buttons keep their pair state, but currindex still moves to the
				// clicked index.
				if (btns[i].interactable)
				{
					btns[i].gameObject.SetActive(false);
					btnDisables[i].gameObject.SetActive(true);
				}

				currindex = index;
			}
			else
			{
				if (btns[i].interactable)
				{
					btns[i].gameObject.SetActive(true);
					btnDisables[i].gameObject.SetActive(false);
				}
			}
		}
	}

	void OnDestroy()
	{
		for (int i = 0; i < btns.Length; i++)
		{
			btns[i].onClick.RemoveListener(()=>
			{
				OnClick(i);
			});
		}
	}
}
