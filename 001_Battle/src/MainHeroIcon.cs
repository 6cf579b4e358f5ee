/*
 * Chooses the portrait once on Awake from roleId: 1001 shows imgs[0], 3000 shows imgs[1], and any
 * other value shows imgs[2].
 */
using M;
using UnityEngine;
using UnityEngine.UI;

public class MainHeroIcon : MonoBehaviour
{
	[SerializeField]
	private Image img;

	[SerializeField]
	private Sprite[] imgs;

	private void Awake()
	{
		if (DataPort.user.data.roleId == 1001)
		{
			this.img.sprite = this.imgs[0];
		}
		else if (DataPort.user.data.roleId == 3000)
		{
			this.img.sprite = this.imgs[1];
		}
		else
		{
			this.img.sprite = this.imgs[2];
		}
	}

	private void Update()
	{
	}
}
