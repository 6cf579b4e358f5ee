/*
 * Leaderboard panel with fight, PK and level tabs. beforeEnter takes a RankType from
 * UIViewPipeline if one is there and otherwise reopens the last type. selectTab maps a 1-based tab
 * code to the type and sends Ranking.getRanking. ServerCb turns each entry into a RankingVo,
 * stores the player's own rank, reloads the table view and refreshes the player's own row. Rows
 * are filled through OnUpdateCell, and clicking one opens that user's info tip.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using LitJson;
using M;
using SimpleSQL;
using UnityEngine;
using UnityEngine.UI;
using Galvavik.PoolManage;
using TMPro;

namespace Rank
{
	//排行数据
	public class RankingVo
	{
		public int uid;
		public string name;
		public int lv;
		public string data;
		public string point;
		public string icon;

		/// <summary>
		/// point falls back to "0" when lp is missing or null, and RankingCell hides its point
		/// marker for "0".
		/// </summary>
		public void SetDataForUser(JsonData _data)
		{
			uid = (int)_data["uid"];
			name = (string)_data["name"];
			lv = (int)_data["lv"];
			data = Func.Obj2StringNumber(_data["fight"].ToString(), -1);

			if (((IDictionary)_data).Contains("lp") && _data["lp"] != null)
			{
				point = _data["lp"].ToString();
			}
			else
			{
				point = "0";
			}
		}
	}

	//排行
	public class Ranking : DataListController<RankingVo>
	{
		//排行面板
		[SerializeField] private TextMeshProUGUI txtRank;
		[SerializeField] private Text txtLv, txtName;
		[SerializeField] private Text txtFight;

		[SerializeField] private Button togFight;
		[SerializeField] private Button togPk;
		[SerializeField] private Button togLv;
		[SerializeField] private TabController tabController;

		//当前类型
		private RankType type;
		//排行数据列表
		private List<RankingVo> listData;
		//单元格组件
		private List<RankingCell> listCell;
		//单元格资源对象池
		private PoolManage<RankingCell> pool;

		private RankingVo selectData;
		private int myRank;
		private RankType _enter_from;
		private Transform thisT;
		private int myLp = -1;
		private bool isAwake = true;

		protected override void Awake() {
			base.Awake ();
			thisT = transform;
		}

		protected override void OnUpdateCell (RectTransform cell, int i)
		{
			RankingCell _r = cell.GetComponent<RankingCell> ();
			// Rank is the row index plus one, so the data must arrive already sorted.
			_r.SetData(dataList[i], i + 1, OnSelectCell);
		}

		//初始化
		public void Open(RankType _type)
		{
			type = _type;
		}

		/// <summary>
		/// With no argument passed in, the previous or default tab is reopened. The check leaves the
		/// argument in the pipeline for the read that takes it.
		/// </summary>
		public void beforeEnter(){
			if(UIViewPipeline.Get("Ranking", false) != null){
				_enter_from = (RankType)UIViewPipeline.Get("Ranking");
			}
			Open (_enter_from);
			Init ();
		}

		//初始化界面
		void Init()
		{
			// selectTab takes the enum value plus one, and selectTab sends the data request.
			selectTab((int)type + 1);
			tabController.OnSwitchTab((int)type);
		}

		public override void OnDestroy()
		{
			if (pool != null)
			{
				// Destroys pooled cells held in either pool state.
				pool.Each(false, delegate (RankingCell item) { Destroy(item.gameObject); });
				pool.Each(true, delegate (RankingCell item) { Destroy(item.gameObject); });
			}
		}

		//点击列表单元
		void OnSelectCell(RankingVo d)
		{
			selectData = d;

			TipUserInfoVo _vo = new TipUserInfoVo();
			_vo.uid = d.uid.ToString();
			DataPort.tip.ViewUserInfo(_vo);
		}

		//点击页签（类型）
		public void selectTab(int _type)
		{
			// Any other code leaves type unchanged but still sends a request.
			if (_type == 1)
			{
				type = RankType.Fight;
			}
			else if (_type == 2)
			{
				type = RankType.Pk;
			}
			else if (_type == 3)
			{
				type = RankType.Lv;
			}
			
			//请求数据
			GetData();
		}

		//获取数据
		void GetData()
		{
			JsonData dic = new JsonData();
			dic["type"] = type.ToString();
			SocketController.api("Ranking.getRanking", dic, ServerCb);
		}

		//请求回调
		void ServerCb(JsonData data)
		{
			listData = new List<RankingVo>();

			//创建Vo对象装载数据
			for (int i = 0; i < data["ranking"].Count; i++)
			{
				RankingVo vo = new RankingVo();
				vo.SetDataForUser(data["ranking"][i]);
				listData.Add(vo);
			}

			// An empty list still replaces the old data and reloads, so the table is cleared.
			if (listData.Count == 0)
			{
				DataPort.tip.ViewSys(Language.Get("rank_cannotsear"));
			}

			if (((IDictionary)data).Contains("myRank") && data["myRank"] != null)
			{
				// When myRank is absent the previous value is kept.
				myRank = (int)data["myRank"];
			}

			dataList = listData;

			// Only the first reload passes -2; later reloads pass -1.
			if (isAwake)
			{
				isAwake = false;
				tbView.ReloadData(-2);
			}
			else
			{
				tbView.ReloadData(-1);
			}

			ViewMine();
		}

		//显示我的排名
		void ViewMine()
		{
			// Uses the player's fight power on the fight tab and ladder power on any other tab.
			txtFight.text = Language.Get("scientific_combat") + (type == RankType.Fight ? Func.Obj2StringNumber(DataPort.user.data.fight, -1) : Func.Obj2StringNumber(User_pet.UserLadderPower, -1));
			txtLv.text = Language.Get("Lv") + DataPort.user.data.lv;
			txtName.text = DataPort.user.data.name;
			txtRank.text = myRank.ToString();
		}

		//关闭
		public void OnClickClose()
		{
			MainController.CloseUI("Ranking");
		}
	}

}
