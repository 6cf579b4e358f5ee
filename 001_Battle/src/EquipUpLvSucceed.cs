/*
 * Shows the equipment level-up success popup; on refresh it gives the data dictionary to the
 * master panel only when a "master_type" key is present, and hides that panel otherwise.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class EquipUpLvSucceed : UIViewController<Dictionary<string, object>>
{
	[SerializeField]
	EquipUpLvSucceedController equipLv;
	[SerializeField]
	EquipMasterSucceedController equipMasterSucceed;

	public override void UpdateUI ()
	{
		base.UpdateUI ();

	    if (Data.ContainsKey("master_type"))
	        equipMasterSucceed.Data = Data;
	    else
            equipMasterSucceed.gameObject.SetActive(false);
	}

	public void OnClickClose()
	{
		MainController.CloseUI("EquipUpLvSucceed");
	}
}
