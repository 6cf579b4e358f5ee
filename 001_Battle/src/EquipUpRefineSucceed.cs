/*
 * Shows the refine success popup; it always gives the data dictionary to the refine result
 * controller, and gives it to the master panel only when "master_type" is present, hiding that
 * panel otherwise.
 */
using UnityEngine;
using System.Collections.Generic;


public class EquipUpRefineSucceed : UIViewController<Dictionary<string, object>>
{
    [SerializeField]
    EquipUpRefineSucceedController equipUpRefineSucceedController;

    [SerializeField]
    EquipMasterSucceedController emsc;

	public override void UpdateUI ()
	{
		base.UpdateUI ();
	    equipUpRefineSucceedController.Data = Data;

        if (Data.ContainsKey("master_type"))
	        emsc.Data = Data;
        else
            emsc.gameObject.SetActive(false);

	}
	public void OnClickClose()
	{
		MainController.CloseUI("EquipUpRefineSucceed");
	}
}
