/*
 * Shows one preview of a feature the player has not unlocked yet. Start and every change to the
 * user or mission data rebuild the list. The rebuild scans levels from the next user level up to
 * 99 in OpenFunc.baseList and stops at the first level that yields entries. Where the mission
 * string has two parts it narrows the list further, then sorts it and shows the first entry's
 * icon, name and level text. If nothing qualifies, the GameObject destroys itself. A click hands
 * the whole list to TipFuncTrailer.
 */
using DB;
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class MainFuncTrailer : MonoBehaviour
{
	[SerializeField]
	private Image img;

	[SerializeField]
	private TextMeshProUGUI txt_name;

	[SerializeField]
	private TextMeshProUGUI txt_lv;

	private int ulv;

	private int vipLV;

	private List<Base_openFunc> listBaseAll = new List<Base_openFunc>();

	private void Start()
	{
		this.ulv = DataPort.user.data.lv;
		this.vipLV = DataPort.user.data.vip;
		DataPort.user.onValueChanged += new Action<User>(this.OnChangeLv);
		DataPort.mission.onValueChanged += new Action<User_mission>(this.OnChangeMission);
		this.updateUI();
	}

	private void OnChangeMission(User_mission obj)
	{
		this.updateUI();
	}

	/// <summary>
	/// The user event also fires for changes to other user fields, so this refreshes only when the
	/// level or VIP level actually differs from the cached values.
	/// </summary>
	private void OnChangeLv(User _vo)
	{
		if (this.ulv != DataPort.user.data.lv || this.vipLV != DataPort.user.data.vip)
		{
			this.ulv = DataPort.user.data.lv;
			this.vipLV = DataPort.user.data.vip;
			this.updateUI();
		}
	}

	private void updateUI()
	{
		this.listBaseAll.Clear();
		// Starts at the next level, e.g. level 10 scans 11 to 99. At level 99 or above the loop
		// never runs, the list stays empty and the object is destroyed.
		int userLV = DataPort.user.data.lv + 1;
		// The first entry of mid, split on '|', supplies misType (part 0) and umid (part 1) below.
		string[] mis = StringExtensions.ToArray(DataPort.user.data.mid[0], '|', true, true);
		if (userLV < 100)
		{
			for (int lv = userLV; lv < 100; lv++)
			{
				// First pass: entries flagged tipNext 1 at exactly this level. The mission
				// refinement only runs when this pass finds something.
				this.listBaseAll = OpenFunc.baseList.FindAll((Base_openFunc p) => p.tipNext == 1 && p.lv == lv);
				if (this.listBaseAll.Count > 0)
				{
					if (mis.Length > 1)
					{
						int misType = int.Parse(mis[0]);
						int umid = int.Parse(mis[1]);
						// Among tipNext entries up to this level it keeps openType 2 when mid >
						// umid. It keeps openType 3 when mid >= umid, except mid == umid with
						// misType 1. It keeps openType 1 when its level is above the current user
						// level. Any other openType is rejected. Example: umid 50 and misType 1
						// drop both openType 2 and 3 at mid 50; with misType 0, openType 3 at mid
						// 50 stays.
						this.listBaseAll = OpenFunc.baseList.FindAll(delegate (Base_openFunc p)
						{
							if (p.tipNext == 1 && p.lv <= lv)
							{
								if (p.openType != 1 && p.mid >= umid)
								{
									if (p.openType == 2)
									{
										if (p.mid == umid)
										{
											return false;
										}
										return true;
									}
									else if (p.openType == 3)
									{
										if (p.mid == umid && misType == 1)
										{
											return false;
										}
										return true;
									}
								}
								else if (p.openType == 1 && p.lv > DataPort.user.data.lv && p.lv <= lv)
								{
									return true;
								}
							}
							return false;
						});
					}
					// If the refinement leaves nothing, the scan goes on to the next level, which
					// widens the p.lv <= lv window.
					if (this.listBaseAll.Count > 0)
					{
						break;
					}
				}
			}
		}
		if (this.listBaseAll.Count == 0)
		{
			UnityEngine.Object.Destroy(base.gameObject);
			return;
		}
		// sortLv orders by level, then mid, then id, all ascending, so index 0 is the nearest
		// unlock.
		this.listBaseAll.Sort(new Comparison<Base_openFunc>(this.sortLv));
		this.img.sprite = MainController.GetIconFunc(this.listBaseAll[0].tipico);
		this.txt_name.text = this.listBaseAll[0].name2;
		this.txt_lv.text = Language.Get(82, new string[]
		{
			this.listBaseAll[0].lv.ToString()
		}, '#');
	}

	private int sortLv(Base_openFunc a, Base_openFunc b)
	{
		if (a.lv > b.lv)
		{
			return 1;
		}
		if (a.lv < b.lv)
		{
			return -1;
		}
		if (a.lv == b.lv)
		{
			if (a.mid < b.mid)
			{
				return -1;
			}
			if (a.mid > b.mid)
			{
				return 1;
			}
			if (a.mid == b.mid)
			{
				if (a.id < b.id)
				{
					return -1;
				}
				if (a.id > b.id)
				{
					return 1;
				}
			}
		}
		return 0;
	}

	private int sortVIP(Base_openFunc a, Base_openFunc b)
	{
		if (a.vipLv > b.vipLv)
		{
			return 1;
		}
		if (a.vipLv < b.vipLv)
		{
			return -1;
		}
		return 0;
	}

	private int sortMis(Base_openFunc a, Base_openFunc b)
	{
		if (a.mid > b.mid)
		{
			return 1;
		}
		if (a.mid < b.mid)
		{
			return -1;
		}
		return 0;
	}

	/// <summary>
	/// Does nothing when the list is empty. Otherwise it stops the walking role, if one exists,
	/// before opening the tip on the front canvas.
	/// </summary>
	public void onClick()
	{
		if (this.listBaseAll != null && this.listBaseAll.Count != 0)
		{
			if (DORVILIO.Walk.LocalRoleCreater.singleton != null)
			{
				DORVILIO.Walk.LocalRoleCreater.singleton.stopUserRole();
			}
			TipFuncTrailer.Show(UIController.instance.canvasFront.transform, this.listBaseAll);
		}
	}

	private void OnDestroy()
	{
		DataPort.user.onValueChanged -= new Action<User>(this.OnChangeLv);
		DataPort.mission.onValueChanged -= new Action<User_mission>(this.OnChangeMission);
	}
}
