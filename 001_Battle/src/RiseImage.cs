/*
 * Shows equipment rise as a row of identical images. Setting Rise looks up the equip-rise record
 * whose lv matches. The record's quality picks the sprite and its strength sets how many images
 * from imgArr are shown. The rest are hidden.
 */
using UnityEngine;
using UnityEngine.UI;

public class RiseImage : MonoBehaviour
{
	public const int SPLIT_RISE = 1;
	

	public RiseAlignment alignment;
	
	[SerializeField] private Sprite[] spRise;
	
	[SerializeField] private Image[] imgArr;

	private int rise = 0;
	
	private Base_equip_rise bRise;
	
	public int Rise
	{
		set
		{
			rise = value;
			
			bRise = DataPort.equip.ListBaseEquipRise.Find(d => d.lv == value);
			if(bRise != null)
			{
				int index = bRise.quality;
				// A quality past the end of spRise becomes -1, which hides every image. If no
				// record matches, the images keep their previous state.
				index = (index >= this.spRise.Length) ? -1 : index;
				
				SetImage(index, bRise.strength);
			}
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
		Sprite sp = spRise[index];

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
		
		#endregion
	}
}
