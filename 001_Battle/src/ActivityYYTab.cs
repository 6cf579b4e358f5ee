/*
 * Tab list of plans that leaves out the plan type held in ZHAOMUSHOPTYPE and forwards a tab click
 * to OnClickPanelCB, doing nothing when that is unset.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ActivityYYTab : DataListController<Base_plan> {

    public System.Action<Base_plan> OnClickPanelCB;

	public void SetContent(List<Base_plan> _listData)
    {
		dataList = _listData.FindAll ((d)=>d.type != DataPort.activityYY.ZHAOMUSHOPTYPE);
		Reload ();
	}
	public void RefreshTab () {
		Reload ();
	}
	protected override void OnUpdateCell (RectTransform cell, int i) {
		var _cell = cell.GetComponent<ActivityYYTabCell> ();
        // Cells are reused, so the click handler is attached only the first time a cell is filled.
        if (_cell.OnClickPanelCB == null)
        {
            _cell.OnClickPanelCB = OnClickPanel;
        }
        _cell.SetContent (dataList[i]);
	}

    private void OnClickPanel(Base_plan basePlan)
    {
        if (OnClickPanelCB != null)
        {
            OnClickPanelCB(basePlan);
        }
    }
}
