using System.Collections.Generic;
using DB;
using LitJson;
using SocialUI;
using UnityEngine;

/// <summary>
/// The flower ranking panel ("TipFlowerRanking"). Showing it asks for the ranking (Ranking.getRanking
/// of type Flower, as the Ranking panel asks for its types) and lists its rows (flowerRank, flower,
/// name), first rank first, in FlowerRankingCell cells, which ask it for the reward row of a rank
/// (base_flower_ranking: ranks min to max share one award).
/// </summary>
public class TipFlowerRanking : DataListController<RankingVo>
{
	public static TipFlowerRanking instance;

	List<Base_flower_ranking> listLayer;

	public static void Show()
	{
		MainController.OpenUI("TipFlowerRanking");
	}

	protected override void Awake()
	{
		base.Awake();
		instance = this;
	}

	protected override void OnBeforeShow()
	{
		base.OnBeforeShow();
		JsonData send = new JsonData();
		send["type"] = "Flower";
		SocketController.api("Ranking.getRanking", send, OnRanking);
	}

	void OnRanking(JsonData data)
	{
		FlowerRankVO rank = new FlowerRankVO();
		rank.setData(data["ranking"]);
		dataList = rank.list;
		Reload();
	}

	protected override void OnUpdateCell(RectTransform cell, int i)
	{
		cell.GetComponent<FlowerRankingCell>().SetData(dataList[i]);
	}

	public override void OnDestroy()
	{
		base.OnDestroy();
		if (instance == this)
		{
			instance = null;
		}
	}

	/// <summary>
	/// The reward row whose rank range holds rank, or null.
	/// </summary>
	public Base_flower_ranking getLayerBuyRankVO(int rank)
	{
		if (listLayer == null)
		{
			listLayer = DBManager.I.DBH.SelectDB<Base_flower_ranking>("base_flower_ranking");
		}
		return listLayer.Find(d => d.min <= rank && rank <= d.max);
	}

	public void OnClickClose()
	{
		MainController.CloseUI("TipFlowerRanking");
	}
}
