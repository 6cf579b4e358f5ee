using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Row of star images: Star lights that many stars, StarNumBG shows that many empty star slots
/// behind them, Grow takes the star count of the pet growth row (Base_grow).
/// </summary>
public class StarImageV2 : MonoBehaviour
{
	[SerializeField]
	private Image[] imgStars;

	[SerializeField]
	private Image[] imgStarBGs;

	private int star;

	public int Grow
	{
		set
		{
			Base_grow bg = DataPort.pet.ListBaseGrow.Find(d => d.grow == value);
			Star = bg == null ? 0 : bg.star;
		}
	}

	public int Star
	{
		get { return star; }
		set
		{
			star = value;
			for (int i = 0; i < imgStars.Length; i++)
			{
				imgStars[i].gameObject.SetActive(i < star);
			}
		}
	}

	public int StarNumBG
	{
		set
		{
			for (int i = 0; i < imgStarBGs.Length; i++)
			{
				imgStarBGs[i].gameObject.SetActive(i < value);
			}
		}
	}

	public void SetGrey(bool grey)
	{
		for (int i = 0; i < imgStars.Length; i++)
		{
			imgStars[i].color = grey ? Color.gray : Color.white;
		}
	}
}
