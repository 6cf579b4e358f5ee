/*
 * Holds the data for one guide step. Step classes set its public fields directly, while arrow and
 * message-button state can only be set through setArrow and msgBtnShow and are read back through
 * the read-only properties.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class WeakTip_Vo
{
	public const string T_Close = "XXOOa";

	public const string T_ToFarm = "tofarm";

	public const string T_FarmMouseUp = "farmUp";

	public const string T_FarmMenu = "Farm.Menu";

	public const string T_MissionMain = "missionMain";

	public const string T_MissionDay = "missionDay";

	public const string T_DressBtn = "dressTab";

	public const string T_RideBtn = "rideTab";

	public const string T_CopyMap = "copymap";

	public const string T_CopyChapter = "copyChapter";

	public const string T_CopyNormalBtn = "copynormalbtn";

	public const string T_CopyEliteBtn = "copyelitebtn";

	public const string T_CopyClickOne = "touch_1";

	public const string T_FriendAdd = "addFriend";

	public const string T_ClickHero = "clickHero";

	public const string T_ClickSkill = "clickSkillPanel";

	public const string T_DragSkillEnd = "dskillEnd";

	public const string T_TeachSkillEnd = "TskillEnd";

	public const string T_EquipUp = "TEquipUp";

	public bool isMask;

	public bool end;

	public string name = string.Empty;

	public float delayShow;

	public bool isFinger = true;

	public bool isCricle = true;

	/// <summary>
	/// Each instance gets its own list, so adding an event to one step never changes another step.
	/// </summary>
	public List<string> nextTypes = new List<string>();

	public List<string> nextTypesFilter = new List<string>();

	public string findContTrans = string.Empty;

	public string openSys = string.Empty;

	public string soundKey = string.Empty;

	public Vector2 vectFinger;

	/// <summary>
	/// findContFunc receives a callback and is expected to pass it the GameObject to highlight. The
	/// step classes only call it with a found target.
	/// </summary>
	public Action<Action<GameObject>> findContFunc;

	public Action destroyFunc;

	public Action showFunc;

	public Action openPanelFunc;

	public Action filterFunc;

	public Action<WeakTip> updataFunc;

	public bool isOrderPass;

	public bool isChangScene;

	/// <summary>
	/// nextFunc gets the current target and a callback for an int result, which the step classes
	/// report as 1 or 0.
	/// </summary>
	public Action<object, Action<int>> nextFunc;

	public Vector2 vectFindNameoffset;

	public int clickNext;

	/// <summary>
	/// This becomes true only inside setArrow, and nothing here resets it to false.
	/// </summary>
	private bool _isArrow;

	public Vector2 E_Pos;

	public Vector3 E_Rotation;

	public Vector3 E_Scale;

	private string _msgBtnLabel = string.Empty;

	private Action _msgBtnAct;

	public string msg = string.Empty;

	public Vector2 msgPos;

	public bool isArrow
	{
		get
		{
			return this._isArrow;
		}
	}

	public string msgBtnLabel
	{
		get
		{
			return this._msgBtnLabel;
		}
	}

	public Action msgBtnAct
	{
		get
		{
			return this._msgBtnAct;
		}
	}

	/// <summary>
	/// Stores a label and a callback for a message button. Both stay empty or null until this is
	/// called.
	/// </summary>
	public void msgBtnShow(string label, Action CB)
	{
		this._msgBtnLabel = label;
		this._msgBtnAct = CB;
	}

	/// <summary>
	/// Turns the arrow on and stores its position, rotation and scale in the public E_ fields in
	/// one call.
	/// </summary>
	public void setArrow(Vector2 pos, Vector3 rotation, Vector3 scale)
	{
		this._isArrow = true;
		this.E_Pos = pos;
		this.E_Rotation = rotation;
		this.E_Scale = scale;
	}
}
