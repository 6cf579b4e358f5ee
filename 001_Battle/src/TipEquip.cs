/*
 * Shows an item tip for equipment or runes, choosing the texts by the exact runtime type of data:
 * User_equip, Base_equip, User_rune or Base_rune. A subclass of one of these matches no branch and
 * gets only the cell. UpdateUI switches the card equip effects off and creates the item cell.
 * OnDestroy shows the ResetHero model again when it is active, switches the effects back on and
 * clears the cell.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class TipEquip : UIViewController<object> {

	[SerializeField]private Transform conComCell;
	[SerializeField]private Text txtName;
	[SerializeField]private Text txtProp;
	[SerializeField]private Text txtInfo;
	[SerializeField]private TextMeshProUGUI txtTitle;
	[SerializeField]private TextMeshProUGUI txtTitleInfo;
	CommonCell cell;

	public override void UpdateUI ()
	{
		if (CardAnimEquipEff.instance)
			CardAnimEquipEff.instance.showHideEff(false);
		base.UpdateUI ();
		cell = CommonCell.Create(conComCell,data);

		System.Type dataType = data.GetType ();

		if (dataType == typeof(User_equip)) {

			User_equip e = data as User_equip;

			string[] props = e.BaseProperty.ToStringArray (":", false);
			// The rank bonus is appended to every property line, so a RankCoefficient of 0.125
			// adds " +12.5%" in green.
			if (e.RankCoefficient > 0) {
				for (int i = 0; i < props.Length; i++) {
					props [i] += " <color=green>+" + (e.RankCoefficient * 100).ToString ("f1") + "%</color>";
				}
			}

			string propStr = props.ToString ("\n");

			txtProp.text = propStr;

			txtName.text = e.BaseEquip.name;
			txtInfo.text = e.BaseEquip.info;

			txtTitle.text = Language.Get (61);
			txtTitleInfo.text = Language.Get (109);
		} 
		else if (dataType == typeof(Base_equip)) {

			Base_equip e = data as Base_equip;
			// A base equip lists the properties that DataPort.equip formats for the given level 1.
			txtProp.text = DataPort.equip.BasePropertyStr (e, 1);
			txtName.text = e.name;
			txtInfo.text = e.info;

			txtTitle.text = Language.Get (61);
			txtTitleInfo.text = Language.Get (109);
		}else if (dataType == typeof(User_rune)) {

			User_rune e = data as User_rune;
			txtName.text = e.BaseRune.name;
			Property p = new Property ();
			p.InitValueFromJson (e.BaseRune.property);
			// The rune's base properties are multiplied by the owned count and written into the
			// info text, and the cell's num is then set to 0 and the cell redrawn.
			p = p * e.num;
			txtInfo.text = p.ToStringArray ("+", false).ToString (" ");
			cell.Data.num = 0;
			cell.UpdateUI ();
			txtTitle.text = Language.Get (44066);
			txtTitleInfo.text = Language.Get (187);
		} else if (dataType == typeof(Base_rune)) {

			Base_rune e = data as Base_rune;
			txtName.text = e.name;
			txtInfo.text = e.info;
			txtTitle.text = Language.Get (44066);
			txtTitleInfo.text = Language.Get (187);
		}
	}

	void OnDestroy(){
		if (ResetHero.Instance != null && ResetHero.Instance.gameObject.activeSelf)
			ResetHero.Instance.showHideModel (true);
		if (CardAnimEquipEff.instance)
			CardAnimEquipEff.instance.showHideEff(true);
		if (cell != null) {
			cell.Clear ();
		}
	}

	public void OnClickCloseUI(){
		MainController.CloseUI ("TipEquip");
	}
}
