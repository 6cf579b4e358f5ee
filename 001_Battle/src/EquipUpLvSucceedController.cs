/*
 * Fills the level-up result panel from the data dictionary. It shows the old and new levels, lists
 * each property of the previous equipment beside its new value, and adds optional crit and
 * gold-cost lines read from the "json" entry.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using LitJson;

public class EquipUpLvSucceedController : UIViewController<Dictionary<string, object>>
{
	[SerializeField]
	Text[] txtLv;
	[SerializeField]
	Text[] txtProp;
	[SerializeField]
	Text txtCritNumCoin;
	[SerializeField]
	RectTransform transPropArrow;
	public override void UpdateUI ()
	{
		base.UpdateUI ();

		User_equip pre = data ["user_equip_pre"] as User_equip;
		User_equip cur = data ["user_equip"] as User_equip;
		txtLv [0].text = Language.Get (12025, new string[]{ pre.lv.ToString () }, '#');
		txtLv [1].text = cur.lv.ToString ();
	    var preProp = pre.Property.ToDictionary(false);
		var curProp = cur.Property.ToDictionary(false);

		// Both arrays are sized and filled from the previous equipment's keys, so properties that
		// only the current equipment has are not listed.
		string[] strProp = new string[preProp.Keys.Count];
		string[] strCurProp = new string[preProp.Keys.Count];
	    var i = 0;
		foreach(var key in preProp.Keys)
		{
            strProp[i] = key + ": " + preProp[key];
			strCurProp[i] = curProp[key];
		    i++;
		}

		txtProp [0].text = strProp.ToString("\n");
		txtProp [1].text = strCurProp.ToString("\n");

		// The arrow grows 41 units per property row; for example, 3 rows give a height of 123.
		transPropArrow.SetHeight (strCurProp.Length * 41f);

	    var json = data["json"] as JsonData;
        if (((IDictionary)json).Contains("crit"))
        {
            // The text is added with +=, so the crit line and then the gold line follow whatever
            // the field already holds.
            txtCritNumCoin.text += Language.Get(12023, new string[] {json["crit"].ToString()}, '#');
        }

        if (((IDictionary)json).Contains("costGold"))
        {
            txtCritNumCoin.text += Language.Get(12024, new string[] { json["costGold"].ToString() }, '#');
        }
	}

    protected override object GetPinelineData()
    {
        // Pipeline data is looked up under the popup's name rather than this controller's.
        return UIViewPipeline.Get("EquipUpLvSucceed");
    }
}
