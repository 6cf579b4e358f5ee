using System.Collections.Generic;
using LitJson;

/// <summary>
/// A player's personal technology levels, given as "plv": a JSON object of technology id to
/// level, or a list "id:lv,id:lv".
/// </summary>
public class User_sciencePerson
{
	public List<User_sciencePersonData> ListUserPerson = new List<User_sciencePersonData> ();

	/// <summary>
	/// Reads "plv" of the user reply.
	/// </summary>
	public void SetData (JsonData data)
	{
		SetData (data ["plv"] == null ? string.Empty : data ["plv"].ToString ());
	}

	public void SetData (string plv)
	{
		ListUserPerson = new List<User_sciencePersonData> ();
		if (string.IsNullOrEmpty (plv)) {
			return;
		}
		plv = plv.Trim ();
		if (plv.StartsWith ("{")) {
			JsonData jd = JsonMapper.ToObject (plv);
			foreach (string key in jd.Keys) {
				ListUserPerson.Add (new User_sciencePersonData (int.Parse (key), int.Parse (jd [key].ToString ())));
			}
		} else {
			foreach (string item in plv.Split (',')) {
				string[] kv = item.Split (':');
				if (kv.Length == 2) {
					ListUserPerson.Add (new User_sciencePersonData (int.Parse (kv [0]), int.Parse (kv [1])));
				}
			}
		}
	}
}
