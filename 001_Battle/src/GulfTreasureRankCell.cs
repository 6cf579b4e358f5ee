/*
 * Draws one ranking row from a GulfTreasureRankVo and its 1-based rank, and reports clicks through
 * the callback given to SetData.
 */
using System;
using DB;
using LitJson;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class GulfTreasureRankCell : MonoBehaviour
{
	[SerializeField] Image rankImg, rankImg1, rankBgImg;
	[SerializeField] Text txtName, txtLv , txtFight;
	[SerializeField] TextMeshProUGUI txtNum;
	[SerializeField] Text txtPoint;
	[SerializeField] GameObject point;
	[SerializeField] Sprite[] spRanks,spBgs;
	[SerializeField] Image imgTitle;


	GulfTreasureRankVo data;
	int rank;
	public Action<GulfTreasureRankVo> onClick;

	public void SetData(GulfTreasureRankVo data, int _rank , Action<GulfTreasureRankVo> _onClick)
	{
		this.data = data;
		rank = _rank;
		gameObject.SetActive(true);

		txtName.text = data.name;
		txtLv.text = Language.Get(36006) + data.lv.ToString();
		// Shows oldIntegral unless it is -1, in which case integral is shown instead.
		txtFight.text = Language.Get(36007) + (data.oldIntegral == -1?data.integral:data.oldIntegral);
		txtNum.text = _rank.ToString();
		txtPoint.text = data.point;

		// The point badge hides when the value is exactly "0", the placeholder SetDataForUser uses
		// for a missing lp.
		point.SetActive(!data.point.Equals("0"));
		rankImg.gameObject.SetActive(true);
		rankImg1.gameObject.SetActive(false);
		txtNum.gameObject.SetActive(false);
		imgTitle.gameObject.SetActive(false);

		
		// Ranks 1 to 3 get their own icon and background, sized natively, and rank 1 also shows
		// the title with id 61 from the icon/title bundle. Any other rank shows the number text
		// and the fourth background.
		switch(_rank)
		{
			case 1:
				rankImg.sprite = spRanks[0];
				rankBgImg.sprite = spBgs[0];
				rankImg.SetNativeSize();

				var baseT = DataPort.title.GetBaseTitle.Find(p => p.id == 61);
				imgTitle.gameObject.SetActive(true);
				imgTitle.sprite = LoadManager.GetBundleAsset<Sprite>("icon/title", baseT.urlPic);
				break;
			case 2:
				rankImg.sprite = spRanks[1];
				rankBgImg.sprite = spBgs[1];
				rankImg.SetNativeSize();

				break;
			case 3:
				rankImg.sprite = spRanks[2];
				rankBgImg.sprite = spBgs[2];
				rankImg.SetNativeSize();
				break;
			default:
				rankImg.gameObject.SetActive(false);
				rankImg1.gameObject.SetActive(true);
				txtNum.gameObject.SetActive(true);
				rankBgImg.sprite = spBgs[3];
				break;
		}
		
		// The callback is taken only while none is set, so a reused cell keeps the first callback
		// it was given.
		if(onClick == null)
			onClick = _onClick;
	}

	public void OnClick()
	{
		onClick.Invoke(data);
	}

	void OnDestroy()
	{
		onClick = null;
	}
}
