/*
 * Holds two plain row types for wishing data with no logic. The first keeps costs, currency and
 * option strings unparsed beside integer flags and sort order. The second gives time, an up factor
 * and exp per level. Neither marks a primary key.
 */
using SimpleSQL;
public class Base_artifact_wish
{
	public Base_artifact_wish () {
	}

	public int id {
		get;
		set;
	}

	public int aid {
		get;
		set;
	}

	public int time {
		get;
		set;
	}

	public string mustOP {
		get;
		set;
	}

	public string rateOP {
		get;
		set;
	}

	public string cost {
		get;
		set;
	}

	public string currency {
		get;
		set;
	}

	public int open {
		get;
		set;
	}

	public int free {
		get;
		set;
	}

	public int sort {
		get;
		set;
	}

	public int exp {
		get;
		set;
	}

	public int type {
		get;
		set;
	}

	public int vip {
		get;
		set;
	}
}

public class Base_artifact_wish_upgrade
{
	public Base_artifact_wish_upgrade () {
	}

	public int lv {
		get;
		set;
	}

	public int time {
		get;
		set;
	}

	/// <summary>
	/// A float, unlike the integer fields around it.
	/// </summary>
	public float up {
		get;
		set;
	}

	public int exp {
		get;
		set;
	}
}
