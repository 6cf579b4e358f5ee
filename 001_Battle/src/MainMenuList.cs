/*
 * Works as a custom Unity layout group. Each horizontal layout pass counts the active children and
 * resizes rect to fit them. When no child is active it hides ContParent, and disabling the list or
 * clicking it hides ContParent too.
 */
using UnityEngine;
using UnityEngine.UI;

public class MainMenuList : MonoBehaviour, ILayoutGroup, ILayoutController
{
	[SerializeField]
	private GameObject ContParent;

	[SerializeField]
	private RectTransform rect;

	[SerializeField]
	private GameObject btnYueCard;

	[SerializeField]
	private int pldHight = 144;

	private int childNum = 1;

	public void SetLayoutHorizontal()
	{
		this.childNum = 0;
		// activeInHierarchy is used, so a child counts only when it and all its parents are
		// active.
		for (int i = 0; i < base.transform.childCount; i++)
		{
			if (base.transform.GetChild(i).gameObject.activeInHierarchy)
			{
				this.childNum++;
			}
		}
		if (this.childNum == 0)
		{
			if (this.ContParent && this.ContParent.activeSelf)
			{
				this.ContParent.SetActive(false);
			}
		}
		else
		{
			// More than four items switch to a fixed 540-wide, two-row panel. Otherwise the width
			// is 20 + 130 per item, e.g. 3 items give 410 wide by one row of pldHight.
			if (this.childNum > 4)
			{
				this.rect.sizeDelta = new Vector2(540f, this.pldHight * 2);
			}
			else
			{
				this.rect.sizeDelta = new Vector2(20 + 130 * this.childNum, this.pldHight);
			}
			print(string.Concat(new object[]
			{
				this.childNum,
				"    ",
				this.rect.sizeDelta.x
			}));
		}
	}

	public void SetLayoutVertical()
	{
	}

	private void Awake()
	{
	}

	private void OnEnable()
	{
	}

	private void OnDisable()
	{
		if (this.ContParent && this.ContParent.activeSelf)
		{
			this.ContParent.SetActive(false);
		}
	}

	public void onClick()
	{
		if (this.ContParent && this.ContParent.activeSelf)
		{
			this.ContParent.SetActive(false);
		}
	}
}
