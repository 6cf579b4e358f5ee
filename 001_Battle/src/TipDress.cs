/*
 * Shows a tip for a Base_dress: an item cell, its properties one per line, its name and info, and
 * Language 121 or 122 depending on whether DataPort.dress already contains the dress id.
 */
using UnityEngine;
using UnityEngine.UI;

public class TipDress : UIViewController<Base_dress> {

	[SerializeField]private Transform conComCell;
	[SerializeField]private Text txtName;
	[SerializeField]private Text txtProp;
	[SerializeField]private Text txtInfo;
	[SerializeField]private Text txtProcess;
	CommonCell cell;

	public override void UpdateUI ()
	{
		base.UpdateUI ();
		cell = CommonCell.Create(conComCell,data);
		Property p = new Property();
		p.InitValueFromJson (data.property);
		// The properties parsed from the dress's JSON become "name:value" strings joined with
		// newlines.
		txtProp.text = p.ToStringArray (":", false).ToString ("\n");
		txtName.text = data.name;
		txtInfo.text = data.info;
		txtProcess.text = DataPort.dress.IsContainDressId (data.id)?Language.Get (121):Language.Get (122);
	}


	void OnDestroy(){
		if (cell != null) {
			cell.Clear ();
		}
	}
}
