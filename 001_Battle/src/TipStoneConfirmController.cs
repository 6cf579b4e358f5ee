/*
 * Confirmation popup that lists the gems from its TipStoneConfirmVo in a TableView with fixed
 * 130-unit rows. Awake wires the table delegates once, UpdateUI reloads them from the current
 * Data, and Confirm runs the optional callback before closing the view.
 */
using UnityEngine;
using System.Collections.Generic;

public class TipStoneConfirmController :UIViewController<TipStoneConfirmVo> {

	public TipStoneConfirmController () {

	}

	protected override void Awake()
	{
		base.Awake();

		setView();
	}

	[SerializeField] TableView tableView;
	List<User_gem>listData;
	[SerializeField] GameObject cellRes;
	void setView()
	{
		tableView.delegateNumberOfCells = (TableView t) => {
			// Row count follows Data.gemData, so Data must be set before the table reloads.
			return Data.gemData.Count;
		};
		tableView.delegateSizeOfIndex = delegate (TableView t, int i) {
			int sizeIndex = 130;
			
			return (float)sizeIndex;
		};
		tableView.delegateTransformOfIndex = delegate (TableView t, int i) {

			// Reuses a pooled cell when one is available; otherwise a new one is made from
			// cellRes.
			RectTransform result = t.DequeueReusabelCell(i);

			EquipStoneDataCell cell ;
			if(result == null){
				GameObject obj = Instantiate(cellRes);
				cell = obj.GetComponent<EquipStoneDataCell>();
				result = cell.GetComponent<RectTransform>();
			}
			else{

				cell = result.GetComponent<EquipStoneDataCell>();
			}
			cell.Data = Data.gemData[i];
			return result;
		};
	}



	public override void UpdateUI ()
	{
		base.UpdateUI();

		tableView.ReloadData();
	}
	 

	#region button event
	

	public void OnClickConfirm()
	{
		if(Data.OnConfirm!=null)
		{
			Data.OnConfirm();
		}
		MainController.CloseUI(UIResNames.TipStoneConfirm);
	}


	#endregion
}
