using System.Collections.Generic;
using LitJson;

/// <summary>
/// The shop of a plan activity: its goods (base_plan_shop) and how many of each the player has
/// bought (user_plan_shop), by plan id and goods id.
/// </summary>
public class Port_PlanShop : IPort
{
	/// <summary>
	/// A bought count of one goods row of one plan.
	/// </summary>
	public class UserPlanShop
	{
		public int pid;
		public int sid;
		public int cur;

		public void SetData (JsonData d)
		{
			pid = (int)d ["pid"];
			sid = (int)(d.Keys.Contains ("sid") ? d ["sid"] : d ["id"]);
			cur = (int)d ["cur"];
		}
	}

	public List<Base_planShop> baseActShop = new List<Base_planShop> ();
	private List<UserPlanShop> userShop = new List<UserPlanShop> ();

	public event System.Action onValueChanged;

	/// <summary>
	/// Replaced by each reply and ordered by type, then id.
	/// </summary>
	public void LoadShopBase (JsonData jsonData)
	{
		baseActShop = new List<Base_planShop> ();
		if (jsonData.IsArray) {
			for (int i = 0; i < jsonData.Count; i++) {
				baseActShop.Add (new Base_planShop (jsonData [i]));
			}
		}
		baseActShop.Sort ((a, b) => {
			int type = a.type.CompareTo (b.type);
			return type == 0 ? a.id.CompareTo (b.id) : type;
		});
	}

	public void LoadActivityShop (JsonData jsonData)
	{
		if (jsonData.IsArray) {
			for (int i = 0; i < jsonData.Count; i++) {
				AddUserShop (jsonData [i]);
			}
		} else {
			AddUserShop (jsonData);
		}
		if (onValueChanged != null) {
			onValueChanged ();
		}
	}

	private void AddUserShop (JsonData jsonData)
	{
		UserPlanShop us = new UserPlanShop ();
		us.SetData (jsonData);
		UserPlanShop have = userShop.Find (d => d.pid == us.pid && d.sid == us.sid);
		if (have != null) {
			have.cur = us.cur;
		} else {
			userShop.Add (us);
		}
	}

	/// <summary>
	/// Goods not bought yet give a record with cur 0.
	/// </summary>
	public UserPlanShop GetUserShop (int pid, int sid)
	{
		UserPlanShop us = userShop.Find (d => d.pid == pid && d.sid == sid);
		if (us == null) {
			us = new UserPlanShop ();
			us.pid = pid;
			us.sid = sid;
		}
		return us;
	}

	public void Destroy ()
	{
		onValueChanged = null;
	}
}
