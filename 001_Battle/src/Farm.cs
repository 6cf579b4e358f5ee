using UnityEngine;

/// <summary>
/// The farm panel ("Farm", opened by MainController with the page to show: "seeds", "wish").
/// curView keeps the farm page of the current visit; leaving the farm clears it. The "seeds" page
/// is the farm's plant page (FarmPlant), shown with its title (and the one-key harvest over a ripe
/// plot of one's own farm); the static instance is set on Awake and cleared on destroy.
/// </summary>
public class Farm : UIViewController
{
	public static string curView = string.Empty;

	public static Farm instance;

	public FarmPlant farmPlant;                                     //种植
	[SerializeField] private GameObject farmLandTip;                //自己地块上的提示
	[SerializeField] private GameObject btnCloseF;                  //离开好友农场
	[SerializeField] private GameObject btnRecord;                  //拜访记录
	[SerializeField] private Transform prizeGround;                 //收获奖励落点

	protected override void Awake()
	{
		base.Awake();
		instance = this;
	}

	protected override void OnBeforeShow()
	{
		base.OnBeforeShow();
		string page = UIViewPipeline.Get("Farm", false) as string;
		if (!string.IsNullOrEmpty(page))
		{
			curView = page;
		}
	}

	protected override void OnAfterShow()
	{
		base.OnAfterShow();
		if (curView == "seeds")
		{
			farmPlant.setFarmTitleShowHide(true);
			farmPlant.setPro();
		}
	}

	public void setFarmLandTip(bool _isShow)
	{
		farmLandTip.SetActive(_isShow);
	}

	public void setBtnCloseF(bool _isShow)
	{
		btnCloseF.SetActive(_isShow);
	}

	public void setBtnRecord(bool _isShow)
	{
		btnRecord.SetActive(_isShow);
	}

	/// <summary>
	/// The prizes of a harvested plot drop from that plot (0-based) to the prize ground.
	/// </summary>
	public void showGetPrizeAni(string _award, int _farmid)
	{
		TipAwardsDropVO award = new TipAwardsDropVO();
		award.awards = _award;
		award.transSpawn = FarmScene.instance.GetLand(_farmid);
		award.transGround = prizeGround;
		DataPort.tip.ViewAwardsDrop(award);
	}

	private void OnDestroy()
	{
		instance = null;
	}
}
