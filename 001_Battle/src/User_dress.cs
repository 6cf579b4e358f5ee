/*
 * Models owned dresses and the suits that group them. Each User_dress loads its base record by did
 * on first access and caches a Property built from it. PerminentProperty adds up the Property of
 * every dress in every suit from DataPort.dress.GetUserDressSuits into one static cache, which
 * stays until UpdatePerminentProperty clears it.
 */
using System.Collections.Generic;
using LitJson;

public class User_dress
{
	private static Property perminentProperty = null;

	public User_dress()
	{
	}

	public User_dress(JsonData data)
	{
		SetData(data);
	}

	public int id{ get; set; }

	public int uid{ get; set; }

	public int did{ get; set; }

	public int equip{ get; set; }

	private Base_dress baseDress;
	public Base_dress BaseDress{
		get {
			if (baseDress == null) {
				baseDress = DB.DBManager.I.DBH.GetBaseData<Base_dress> (did);
			}

			return baseDress;
		}
	}

	private Property property;
	public Property Property{
		get {
			if (property == null) {
				property = new Property (BaseDress);
			}

			return property;
		}
	}

	public void SetData(JsonData data){
		// The direct casts require all four keys to be present and to hold int values.
		id = (int)data ["id"];
		uid = (int)data ["uid"];
		did = (int)data ["did"];
		equip = (int)data ["equip"];
	}

	public static Property PerminentProperty{
		get{
			if(perminentProperty == null){
				perminentProperty = new Property ();
				List<User_dress_suit> listSuit = DataPort.dress.GetUserDressSuits ();
				foreach (var s in listSuit) {
					Property suitProp = new Property ();
					List<User_dress> listDress = s.dresses;
					foreach (var d in listDress) {
						suitProp += d.Property;
					}
					perminentProperty += suitProp;
				}
			}
			return perminentProperty;
		}
	}

	public static void UpdatePerminentProperty(){
		perminentProperty = null;
	}

}

public class User_dress_suit{
	private Base_dress_suit bDressSuit;
	public User_dress_suit ()
	{
	}

	public User_dress_suit (int uid, int dsid) {
		this.uid = uid;
		this.dsid = dsid;
	}

	public int uid{ get; set; }
	public int dsid{ get; set; }

	public List<User_dress> dresses = new List<User_dress>();

	public Base_dress_suit BaseDressSuit{
		get {
			if (bDressSuit == null) {
				bDressSuit = DB.DBManager.I.DBH.GetBaseData<Base_dress_suit> (dsid);
			}

			return bDressSuit;
		}
	}

	public bool IsCollected(){
		// A suit counts as collected only with a nonzero dsid and at least two dresses, so dsid 5
		// with one dress gives false.
		return dsid != 0 && dresses.Count >= 2;
	}

	public User_dress_suit Copy(){
		User_dress_suit ud = new User_dress_suit ();
		ud.uid = this.uid;
		ud.dsid = this.dsid;
		// The copy shares this dresses list, so a change to either list shows in both.
		ud.dresses = this.dresses;
		return ud;
	}
}
