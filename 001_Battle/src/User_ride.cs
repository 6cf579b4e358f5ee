using System.Collections.Generic;
using LitJson;

/// <summary>
/// Player mount record. An egg is a ride at lv 0 until it hatches at hatchTime. The equip fields
/// tell in which formation the mount is used: equip/equipGuild/equipFs hold a slot or team number,
/// the other modes a flag.
/// </summary>
public class User_ride
{
	/// <summary>
	/// Shared across all instances; rebuilt lazily after UpdatePerminentProperty clears it.
	/// </summary>
	private static Property perminentProperty = null;

	public User_ride ()
	{
	}

	public User_ride (JsonData data)
	{
		SetData (data);
	}

	public int id{ get; set; }
	public int uid{ get; set; }
	public int rid{ get; set; }
	public int lv{ get; set; }
	public int status{ get; set; }
	public int hatchTime{ get; set; }
	public int equip{ get; set; }
	public int equipGuild{ get; set; }
	public int equipFs{ get; set; }
	public bool equipPig{ get; set; }
	public bool equipMaid{ get; set; }
	public bool equipLadder{ get; set; }
	public bool equipTower{ get; set; }
	public bool equipdesp{ get; set; }
	public int ownerpetid{ get; set; }
	public bool isUsed{ get; set; }
	public bool isUsedB{ get; set; }
	public int revival{ get; set; }

	private Base_ride baseRide;
	public Base_ride BaseRide{
		get {
			if (baseRide == null || baseRide.id != rid) {
				baseRide = DataPort.ride.ListBase.Find (d => d.id == rid);
				if (baseRide == null) {
					baseRide = DB.DBManager.I.DBH.GetBaseData<Base_ride> (rid);
				}
			}
			return baseRide;
		}
	}

	/// <summary>
	/// Flat stats: the level 1 values of base_ride.property times the level, so an egg (lv 0)
	/// gives nothing. Not cached, because previews change lv on copies.
	/// </summary>
	public Property Property{
		get {
			Property p = new Property ();
			if (!string.IsNullOrEmpty (BaseRide.property)) {
				p.InitValueFromJson (BaseRide.property, string.Empty);
			}
			return p * lv;
		}
	}

	/// <summary>
	/// Rate stats of base_ride.propertyUp; they count once the ride is owned (lv above 0).
	/// </summary>
	public Property PropertyUp{
		get {
			Property p = new Property ();
			if (lv > 0 && !string.IsNullOrEmpty (BaseRide.propertyUp)) {
				p.InitValueFromJson (BaseRide.propertyUp, string.Empty, true);
			}
			p._isUpRate = true;
			return p;
		}
	}

	/// <summary>
	/// The mount skill, at the ride's level, in equip slot 5 (the mount slot).
	/// </summary>
	public User_skill UserSkill{
		get { return new User_skill (lv < 1 ? 1 : lv, ownerpetid, BaseRide.skillId, 5); }
	}

	public bool IsHatching ()
	{
		return lv == 0 && hatchTime - Singleton.Instance.curServerTime > 0;
	}

	public void SetData (JsonData data)
	{
		id = User_pet.Int (data, "id");
		uid = User_pet.Int (data, "uid");
		rid = (int)data ["rid"];
		lv = (int)data ["lv"];
		status = User_pet.Int (data, "status");
		hatchTime = User_pet.Int (data, "hatchTime");
		equip = User_pet.Int (data, "equip");
		equipGuild = User_pet.Int (data, "equipGuild");
		equipFs = User_pet.Int (data, "equipFs");
		equipPig = User_pet.Int (data, "equipPig") > 0;
		equipMaid = User_pet.Int (data, "equipMaid") > 0;
		equipLadder = User_pet.Int (data, "equipLadder") > 0;
		equipTower = User_pet.Int (data, "equipTower") > 0;
		equipdesp = User_pet.Int (data, "equipdesp") > 0;
		ownerpetid = User_pet.Int (data, "ownerpetid");
		isUsed = User_pet.Int (data, "isUsed") > 0;
		isUsedB = User_pet.Int (data, "isUsedB") > 0;
		revival = User_pet.Int (data, "revival");
	}


	/// <summary>
	/// Copies only raw fields, for previews at another level.
	/// </summary>
	public User_ride Copy ()
	{
		return (User_ride)MemberwiseClone ();
	}

	/// <summary>
	/// Rate stats of every owned ride (eggs excluded) together.
	/// </summary>
	public static Property PerminentProperty{
		get {
			if (perminentProperty == null) {
				perminentProperty = new Property ();
				foreach (User_ride ur in DataPort.ride.GetUserRides ()) {
					if (ur.lv > 0) {
						perminentProperty += ur.PropertyUp;
					}
				}
				perminentProperty._isUpRate = true;
			}
			return perminentProperty.Copy ();
		}
	}

	/// <summary>
	/// Call after the ride list changes so the next read rebuilds the total.
	/// </summary>
	public static void UpdatePerminentProperty ()
	{
		perminentProperty = null;
	}
}
