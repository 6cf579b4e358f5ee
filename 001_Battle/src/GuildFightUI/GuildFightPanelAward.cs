/*
 * Lists guild-fight reward tiers in a recycled table view. Awake wires the table's delegates once.
 * Reload loads the reward rows from the local database on its first call and redraws. It must run
 * before the table asks for a cell count, because that delegate reads listRankBase.
 */
using UnityEngine;
using System.Collections.Generic;
using DB;
using LitJson;
namespace GuildFightUI
{
	// 榜单
	public class GuildFightPanelAward : MonoBehaviour
	{
		[SerializeField] GameObject cellRes;
		[SerializeField] private TableView tbView;

		private List<Base_guild_fight_award> listRankBase;

		void Awake()
		{
			// The template is hidden by a zero x-scale; each clone sets its scale back to 1 when
			// created.
			cellRes.transform.SetLocalScaleX(0);

			tbView.delegateNumberOfCells = (TableView t) => listRankBase.Count;
			tbView.delegateSizeOfIndex = (TableView t, int i) => {
				return 200f;
			};
			tbView.delegateTransformOfIndex = (TableView t, int i) => {
				var rt = t.DequeueReusabelCell(i);
				GuildFightAwardCell cell;
				if (rt == null)
				{
					cell = Instantiate(cellRes).gameObject.GetComponent<GuildFightAwardCell>();
					cell.transform.SetLocalScaleX(1);
					rt = cell.GetComponent<RectTransform>();
				}
				else
				{
					cell = rt.GetComponent<GuildFightAwardCell>();
				}
				cell.setData(listRankBase[i]);
				return rt;
			};
		}

		void Start()
		{
		}

		private void updataUI()
		{
			// Rows are read once and cached; later reloads only redraw the same rows.
			if (listRankBase == null) listRankBase = DBManager.I.DBH.SelectDB<Base_guild_fight_award>("base_guild_fight_award", "1", string.Empty);
			tbView.ReloadData();
		}

		// 重载，可能在未显示界面时收到活动开始信息，重置界面
		public void Reload()
		{
			updataUI();
		}
	}
}
