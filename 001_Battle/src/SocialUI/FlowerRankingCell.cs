/*
 * Fills one row of the flower ranking list from a RankingVo. It shows the name, flower count and
 * rank text, and a rank badge and background. It also shows an optional reward cell, looked up per
 * rank from TipFlowerRanking. SetData can be called again on a reused row, and OnDestroy releases
 * the reward cell.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
 
namespace SocialUI
{
	public class FlowerRankingCell : MonoBehaviour
	{

		[SerializeField] Image rankImg;
		[SerializeField] Image rankImg1;
		[SerializeField] Image rankBgImg;
		[SerializeField] Text txtName;
		[SerializeField] Text txtGetNum;
		[SerializeField] TextMeshProUGUI txtRank;
		[SerializeField] Transform cellPArent;
		[SerializeField] Sprite[] spRanks;
		[SerializeField] Sprite[] spBgs;
		RankingVo data;
		CommonCell cell;
		public FlowerRankingCell ()
		{
			
		}
		public void SetData (RankingVo _data)
		{
			
			data = _data;
			gameObject.SetActive (true);
			txtName.text = data.name;
			txtGetNum.text = data.getNum.ToString ();
			txtRank.text = data.rank.ToString ();
			// The reward cell is reused while ranks have a reward entry. It is released when this
			// rank has no reward entry.
			Base_flower_ranking layerReward = TipFlowerRanking.instance.getLayerBuyRankVO (data.rank);
			if (layerReward != null) {
				if (cell == null) {
					cell = CommonCell.Create (cellPArent);
				}

				CommonCellData cellD = new CommonCellData (layerReward.award, 0);
				cell.Data = cellD;
			} else if (cell != null) {
				cell.Clear ();
				cell = null;
			}
			// Starts from the medal layout; the default case below switches to the numbered
			// layout.
			rankImg.gameObject.SetActive (true);
			rankImg1.gameObject.SetActive (false);
			txtRank.gameObject.SetActive (false);
			// Ranks 1–3 take spRanks[0..2] and spBgs[0..2]. Any other rank, including 0 or a
			// negative one, shows rankImg1 and the rank text and uses spBgs[3]. spBgs therefore
			// needs four entries and spRanks three.
			switch (data.rank) {
			case 1:
				rankImg.sprite = spRanks [0];
				rankBgImg.sprite = spBgs [0];
				rankImg.SetNativeSize ();
				break;
			case 2:
				rankImg.sprite = spRanks [1];
				rankBgImg.sprite = spBgs [1];
				rankImg.SetNativeSize ();
				break;
			case 3:
				rankImg.sprite = spRanks [2];
				rankBgImg.sprite = spBgs [2];
				rankImg.SetNativeSize ();
				break;
			default:
				rankImg.gameObject.SetActive (false);
				rankImg1.gameObject.SetActive (true);
				txtRank.gameObject.SetActive (true);
				rankBgImg.sprite = spBgs [3];
				break;
			}
		}

		void OnDestroy ()
		{
			if (cell != null) {
				cell.Clear ();
			}
			cell = null;
		}
	}
}
