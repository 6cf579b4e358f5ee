/*
 * Shows the cost and odds of upgrading an artifact to its next level. UpdateUI finds the upgrade
 * row whose lv is the artifact's level plus one for the same aid, turns each comma-separated cost
 * entry into a table cell, and fills the success rate, payback and cooldown text. The cooldown is
 * shortened by the VIP level's art_cooldown fraction. The evolve button only forwards to the Vo
 * callback. The charge shortcut refreshes this view when the charge screen finishes hiding.
 * OnDestroy releases the Vo's cached artifact and callback.
 */
using GM;
using UnityEngine;
using TMPro;
using System.Collections.Generic;

public class TipSuperEquipEvoController : UIViewController<TipSuperEquipEvoVo> {

    [SerializeField] TableView tableView;

    List<SuperEquipCostCellVo> listVo = new List<SuperEquipCostCellVo>();

    [SerializeField]TextMeshProUGUI txt_ok;
	[SerializeField]TextMeshProUGUI txt_payback;
	[SerializeField]TextMeshProUGUI txt_time;
	/// <summary>
	/// Raw comma-separated cost of the upgrade row last shown.
	/// </summary>
	string _cost = string.Empty;

    [SerializeField] GameObject[] pref_cell;

	// Use this for initialization
	protected override void Awake () {
		base.Awake();

        tableView.delegateNumberOfCells = (TableView t) => {
            return listVo.Count;
        };
        tableView.delegateSizeOfIndex = delegate (TableView t, int i) {
            return 150;
        };
        tableView.delegateTransformOfIndex = delegate (TableView t, int i) {
            RectTransform result = t.DequeueReusabelCell(i);
            SuperEquipCostCell cell;
            if (result == null)
            {
                // New cells always come from the first prefab in pref_cell.
                result = GameObject.Instantiate(pref_cell[0]).gameObject.GetComponent<RectTransform>();
                cell = result.gameObject.GetComponent<SuperEquipCostCell>();
            }
            else
            {
                cell = result.gameObject.GetComponent<SuperEquipCostCell>();
            }

            cell.Data = listVo[i];
            return result;
        };
	}
    public override void UpdateUI()
    {
        base.UpdateUI();
        Base_artifact_upgrade currData = DataPort.artifact.ListBaseArtifactUpgrade.Find((Base_artifact_upgrade d) =>
        {
            return (d.lv == Data.ua.lv + 1) && (d.aid == Data.aid);
        });
        
        // When no row matches, the table and text fields keep whatever they showed before.
        if (currData != null)
        {
            _cost = currData.cost;
            string[] listCost = currData.cost.ToArray(',');
            listVo.Clear();
            for (int i = 0; i < listCost.Length; ++i)
            {
                var vo = new SuperEquipCostCellVo();
                vo.cost = listCost[i];
                listVo.Add(vo);
            }
            tableView.ReloadData();


			// The cast truncates, e.g. rate_success 0.355 shows "35%".
			txt_ok.text = ((int)(currData.rate_success*100))+"%";
			txt_payback.text = Language.Get(10063,((int)(currData.payback*100)).ToString()+"%");
			// Stays 0 when no VIP row exists, so the cooldown then shows as zero.
			int cdTime = 0;
			Base_vip vipData = DataPort.vip.SelectFirstBase(DataPort.user.GetUser().vip);
			if(vipData!=null){
				// E.g. cooldown 3600 with art_cooldown 0.2 gives 2880 seconds.
				cdTime = (int)(1f*currData.cooldown*(1-vipData.art_cooldown));
			}
			txt_time.text = Language.Get(10064,Func.dateFormat("h:m:s",cdTime,false,false));
        }
    }

    #region button event
    public void OnClickBtnEvo()
    {
        if (Data.OnClickEvoBtn != null)
        {
            Data.OnClickEvoBtn();
        }
    }
    public void OnClickBtnClose()
    {
        MainController.CloseUI(UIResNames.TipSuperEquipEvo);
    }
	//快速充值
	public void OnClickGotoVip()
	{
		MainController.OpenUI(UIResNames.Charge, null, null, true, false, (obj) =>
		{
			UIView view = obj.GetComponent<UIView>();
			// Refreshes after the charge view reaches Hide, so a new VIP level updates the
			// cooldown shown here.
			view.stateTransform[(int)ViewState.Hide].callAfterEnterState.AddListener(() =>
			{
				this.UpdateUI();
			});
		});
	}
    #endregion

    public void OnDestroy()
    {
        if (this.Data != null)
        {
            Data.Destroy();
        }
    }
}
