/*
 * Shows pet growth as a centred row of star images. Setting Grow finds the growth record with that
 * grow value. The version's pet phase type decides the sprite index: phase minus one for SUIT,
 * star_type for COLOR, and 1 otherwise. The record's star count sets how many images show.
 */
using UnityEngine;
using UnityEngine.UI;

public class RiseStar : MonoBehaviour
{
	public const int SPLIT_STAR = 1;
	
	public RiseAlignmentStar alignment;
	
	[SerializeField] private Sprite[] spStars;
	
	[SerializeField] private Image[] imgArr;
	
	private int grow = 0;

	[SerializeField]
	private RectTransform container;

	public int Grow
	{
		set
		{
			grow = value;
			
			var bRise = DataPort.pet.ListBaseGrow.Find(d => d.grow == grow);
			
			var index = 1;
			switch (VersionInit.Instance.versionVo.petPhaseType)
			{
				case VersionEnum.PetPhaseType.SUIT:
					index = bRise.phase - 1;
					break;
				case VersionEnum.PetPhaseType.COLOR:
					index = bRise.star_type;
					break;
			}
			
			SetImage(index, bRise.star);
		}
	}
	
	private void SetImage(int index, int num)
	{
		// rise <= 0 或者 星级 == 0, 不显示
		if (index == -1 || num == 0)
		{
			foreach (Image img in this.imgArr)
			{
				img.gameObject.SetActive(false);
			}
			
			return;
		}

		#region 显示图片
		
		// 设置品质图片
		Sprite sp = spStars[index];
		
		for (int i=0; i<this.imgArr.Length; i++)
		{
			if (i < num)
			{
				Image img = this.imgArr[i];
				img.sprite = sp;
				img.gameObject.SetActive(true);
			}else
			{
				this.imgArr[i].gameObject.SetActive(false);
			}
		}

		if (num > 0)
		{
			//居中
			float offSet = 15f + 7.5f * (num - 1);
			// The row is centred by shifting the container left. For 3 stars the offset is 15 +
			// 7.5 × 2 = 30, so the container x becomes -30.
			container.SetAnchorPositionX(-1f * offSet);
		}
		
		#endregion
	}
}
