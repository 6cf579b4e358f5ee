/*
 * Shows the rides of one group for appearance switching. In Stone mode the first three rides fill
 * fixed cells; in Advance mode cells are paged three at a time, with each cell index equal to its
 * ride index. Clicking a cell passes the ride to RideUpController.ChangeFanst and redraws the
 * list. Each refresh hides RideDetailController's model, and closing restores it.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 坐骑幻化
/// </summary>
public class RideFantastyController : UIViewController<Base_ride_group>
{
	[SerializeField] private RideActiveCell[] rideCell = null;

	[SerializeField] private GameObject[] obj_container = null;

	[SerializeField] private GameObject[] obj_btn = null;

	private int curPage;

	private int totalPage;
	private bool firstEnter = false;

	private void OnEnable()
	{
	}

	private void OnDisable()
	{
		firstEnter = false;
	}

	// Use this for initialization
	void Start()
	{
		// Sets the page buttons once: hidden in Stone mode, shown in Advance mode. Only the Stone
		// loop skips null entries.
		switch (VersionInit.Instance.versionVo.rideType)
		{
			case VersionEnum.RideType.Stone:
				foreach (var btn in obj_btn)
				{
					if (btn != null)
					{
						btn.SetActive(false);
					}
				}

				break;
			case VersionEnum.RideType.Advance:
				foreach (var btn in obj_btn)
				{
					btn.SetActive(true);
				}

				break;
		}
	}

	// Update is called once per frame
	void Update()
	{
	}

	public override void UpdateUI()
	{
		base.UpdateUI();
		// 获取同系骑列表
		List<Base_ride> bRides = Data.Rides;
		switch (VersionInit.Instance.versionVo.rideType)
		{
			case VersionEnum.RideType.Stone:
				for (int i = 0; i < rideCell.Length; i++)
				{
					// Stone mode needs at least three rides in the group; cells after the third
					// are hidden.
					if (i < 3)
					{
						rideCell[i].Data = bRides[i];
						rideCell[i].OnClickRide = OnClickRide;
					}
					else if (rideCell[i] != null)
					{
						rideCell[i].gameObject.SetActive(false);
					}
				}

				break;
			case VersionEnum.RideType.Advance:
				// Rounded-up page count minus one: 7 rides give totalPage 2, 6 rides give 1.
				// OnClickChangePage accepts totalPage as the last page index.
				totalPage = (bRides.Count + 2) / 3 - 1;
				// When firstEnter is set, the page is the one holding the group's ride with status
				// 1; for example, group_index 4 gives page 1. Without such a ride, the list starts
				// on page 0.
				if (firstEnter)
				{
					User_ride t = DataPort.ride.GetUserRides(false).Find(d => d.BaseRide.groupId == this.Data.id && d.status==1);
					if (t != null)
					{
						curPage = t.BaseRide.group_index / 3;
					}
					else
					{
						curPage = 0;
					}
					firstEnter = false;
				}
				// Page 1 covers rides 3-5; cells outside that range or past the ride count are
				// hidden.
				int startIndex = curPage * 3;
				int endIndex = curPage * 3 + 3;
				for (int i = 0; i < rideCell.Length; i++)
				{
					if (rideCell[i] != null)
					{
						if (i >= startIndex && i < endIndex && i < bRides.Count)
						{
							rideCell[i].gameObject.SetActive(true);
							rideCell[i].Data = bRides[i];
							// The handler is attached once and kept on later refreshes.
							if (rideCell[i].OnClickRide == null)
							{
								rideCell[i].OnClickRide = OnClickRide;
							}
						}
						else
						{
							rideCell[i].gameObject.SetActive(false);
						}
					}
				}

				// Only pages 0 and 1 switch containers; any other page leaves both as they were.
				switch (curPage)
				{
					case 0:
						obj_container[0].SetActive(true);
						obj_container[1].SetActive(false);
						break;
					case 1:
						obj_container[0].SetActive(false);
						obj_container[1].SetActive(true);
						break;
				}

				break;
		}
		// Each refresh hides the detail panel's model and fantasy button again.
		if (RideDetailController.Instance != null)
		{
			RideDetailController.Instance.SetModelRide(false);
		}
	}

	public void OnClickRide(Base_ride br)
	{
		if (RideUpController.Instance != null)
		{
			RideUpController.Instance.ChangeFanst(br);
			UpdateUI();
		}
	}

	/// <summary>
	/// Adds direction to curPage and ignores the result if it falls outside 0..totalPage. For
	/// example, page 2 with totalPage 2 and direction +1 stays on page 2.
	/// </summary>
	public void OnClickChangePage(int direction)
	{
		int t = curPage + direction;
		if (t >= 0 && t <= totalPage)
		{
			curPage = t;
			UpdateUI();
		}
	}

	/// <summary>
	/// Clears every cell's Data and shows the detail model and fantasy button again.
	/// </summary>
	public void OnClickClose()
	{
		gameObject.SetActive(false);
		for (int i = 0; i < rideCell.Length; i++)
		{
			rideCell[i].Data = null;
		}
		if (RideDetailController.Instance != null)
		{
			RideDetailController.Instance.SetModelRide(true);
		}
	}
}
