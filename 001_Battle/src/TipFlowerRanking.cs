using System.Collections.Generic;
using DB;

/// <summary>
/// The flower ranking panel ("TipFlowerRanking"). Its cells ask it for the reward row of a rank
/// (base_flower_ranking: ranks min to max share one award).
/// </summary>
public class TipFlowerRanking : UIViewController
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

	void OnDestroy()
	{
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
