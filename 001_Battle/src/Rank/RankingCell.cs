/*
 * Shows one leaderboard row: name, level, power and points, with a sprite for ranks 1 to 3 and a
 * plain number for other ranks. A click forwards the row's RankingVo to the handler given in
 * SetData.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Rank
{
	//排行，单行
	public class RankingCell : MonoBehaviour
	{

		[SerializeField] private Image rankImg;
		[SerializeField] private Image rankImg1;
		[SerializeField] private Image rankBgImg;
		[SerializeField] private Text txtName;
		[SerializeField] private Text txtLv, txtFight, txtNum;
		[SerializeField] private Text txtPoint;

		[SerializeField] private GameObject point;

		//Rank背景图集
		[SerializeField] private Image imgBG;

		//图集数组
		[SerializeField] private Sprite[] spRanks, spBgs;

		private RankingVo data;
		private int rank;

		public System.Action<RankingVo> onClick;

		//设置数据，套餐回调
		public void SetData(RankingVo data, int _rank, System.Action<RankingVo> _onClick)
		{
			this.data = data;
			this.rank = _rank;
			
			this.gameObject.SetActive(true);
			
			this.txtName.text = data.name;
			this.txtLv.text = Language.Get("Lv") + data.lv;
			this.txtFight.text = Language.Get("scientific_combat") +  Func.Obj2StringNumber(data.data);
			this.txtNum.text = _rank.ToString();
			this.txtPoint.text = data.point;
			point.SetActive(!data.point.Equals("0"));
			rankImg.gameObject.SetActive(true);
			rankImg1.gameObject.SetActive(false);
			txtNum.gameObject.SetActive(false);

			// Example: rank 2 shows spRanks[1] at native size, while rank 7 hides the medal and
			// shows rankImg1 with the number.
			switch (_rank)
			{
				case 1:
					rankImg.sprite = spRanks[0];
					rankImg.SetNativeSize();
					break;
				case 2:
					rankImg.sprite = spRanks[1];
					rankImg.SetNativeSize();
					break;
				case 3:
					rankImg.sprite = spRanks[2];
					rankImg.SetNativeSize();
					break;
				default:
					rankImg.gameObject.SetActive(false);
					rankImg1.gameObject.SetActive(true);
					txtNum.gameObject.SetActive(true);
					break;
			}
			// Only the first handler is kept, so a reused cell keeps its first callback.
			if (onClick == null)
			{
				onClick = _onClick;	
			}
		}

		//点击
		public void OnClick()
		{
			onClick(data);
		}

		//套餐一定要销毁
		void OnDestroy()
		{
			onClick = null;
		}
	}
}
