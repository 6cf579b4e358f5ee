/*
 * Builds flower ranking rows from server JSON. RankingVo and FlowerRankVO_My both read the
 * "flowerRank", "flower" and "name" keys. FlowerRankVO collects rows into a list ordered by the
 * score from soft.
 */
using System.Collections.Generic;
using UnityEngine;
using LitJson;
namespace SocialUI
{
	public class RankingVo
	{
		public int rank;
		public int getNum;
		public string name;

		public RankingVo (JsonData _data)
		{
			setData (_data);
		}

		/// <summary>
		/// Placeholder row for a rank with no data: zero flowers and a localized name.
		/// </summary>
		public RankingVo (int _rank)
		{
			rank = _rank;
			getNum = 0;
			name = Language.Get (23236);
		}

		public void setData (JsonData _data)
		{
			rank = (int)_data ["flowerRank"];

			getNum = (int)_data ["flower"];

			name = (string)_data ["name"];

		}
	}
	/// <summary>
	/// 好友之花排行列表
	/// </summary>
	public class FlowerRankVO
	{
		public List<RankingVo> list = new List<RankingVo> ();
		public FlowerRankVO ()
		{
		}

		public void setData (JsonData jsd)
		{
			list.Clear ();
			// Accepts either an array of rows or a single row object; the list is cleared first,
			// so each call replaces its contents.
			if (jsd.IsArray) {

				for (int i = 0; i < jsd.Count; i++) {
					addList (jsd [i]);
				}
			} else {
				addList (jsd);
			}
			// Rows with a higher soft score sort first.
			list.Sort (delegate (RankingVo a, RankingVo b) {
				if (soft (a.rank, a.getNum) > soft (b.rank, b.getNum)) {
					return -1;
				} else if (soft (a.rank, a.getNum) < soft (b.rank, b.getNum)) {
					return 1;
				} else {
					return 0;
				}
			});
		}

		/// <summary>
		/// Example: rank 1 scores 10000 plus a tiny flower term and rank 2 scores 5000 plus it, so
		/// rows end up in ascending rank order.
		/// </summary>
		private float soft (int rank, int fight)
		{
			return 10000f / rank + fight / 1000000f;
		}

		private void addList (JsonData jsd)
		{
			list.Add (new RankingVo (jsd));
		}
	}

	public class FlowerRankVO_My
	{
		public FlowerRankVO rankList;
		public int refreshTime;
		public int endTime;

		public int rank;
		public int getNum;
		public string name;
		public FlowerRankVO_My (JsonData _data)
		{
			setData (_data);
		}

		/// <summary>
		/// Only rank, getNum and name come from the JSON; rankList, refreshTime and endTime are not
		/// filled here.
		/// </summary>
		public void setData (JsonData _data)
		{

			rank = (int)_data ["flowerRank"];

			getNum = (int)_data ["flower"];

			name = (string)_data ["name"];

		}
	}


}
