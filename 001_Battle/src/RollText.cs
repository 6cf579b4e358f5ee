/*
 * Scrolls a text line across a mask like a marquee. SetData sizes the text to its preferred width.
 * Text narrower than the mask stays still at x = 0, and wider text starts 10 units past the mask
 * width. Update moves it left until anchoredPosition.x reaches minus the text width, waits three
 * seconds, and starts again from the right.
 */
using UnityEngine;
using UnityEngine.UI;

public class RollText : MonoBehaviour
{
	[SerializeField] private bool isMoving;
	[SerializeField] private float speed;
	[SerializeField] private Text txt_info;
	[SerializeField] private RectTransform rect_mask;
	private float width_mask;
	/// <summary>
	/// 1 means scrolling and 0 means waiting out waitTime.
	/// </summary>
	private int status;
	private float waitTime;
	private float txtWidth = 0f;
	private bool IsMovable = true;

	private void Awake()
	{
		this.width_mask = rect_mask.rectTransform().sizeDelta.x;
	}

	public void SetData(RollTextVo vo)
	{
		waitTime = 0;
		status = 1;
		txt_info.text = vo.rollText;
		txtWidth = txt_info.preferredWidth;
		txt_info.rectTransform.SetWdith(txtWidth);
		if (txtWidth >= width_mask)
		{
			IsMovable = true;
		}
		else
		{
			IsMovable = false;
		}

		txt_info.rectTransform.SetAnchorPositionX(!IsMovable ? 0 : width_mask + 10);
		status = 1;
		isMoving = true;
	}

	private void SetOrgPosition()
	{
		txtWidth = txt_info.preferredWidth;
		txt_info.rectTransform.SetAnchorPositionX(width_mask + 10);
	}


	private void Update()
	{
		if (isMoving && IsMovable)
		{
			if (status == 1)
			{
				if (IsTextOutSide())
				{
					status = 0;
					waitTime = 3;
				}
				else
				{
					Vector3 position = txt_info.rectTransform.anchoredPosition;
					// Speed is applied once per frame without deltaTime, so the scroll rate
					// follows the frame rate.
					position.x -= speed;
					txt_info.rectTransform.anchoredPosition = position;
				}
			}
			else
			{
				waitTime -= Time.deltaTime;
				if (waitTime <= 0)
				{
					status = 1;

					SetOrgPosition();
				}
			}
		}
	}

	private bool IsTextOutSide()
	{
		if (txt_info.rectTransform.anchoredPosition.x <= -txtWidth)
		{
			return true;
		}

		return false;
	}
}


public class RollTextVo
{
		public string rollText;
}
