/*
 * Failure notice for an artifact upgrade: it names the artifact found by aid, shows the level as
 * one below its current lv, and lists the refunded items from the comma-separated itemback.
 */
using UnityEngine;
using TMPro;

public class TipSuperEquipEvoFailController : UIViewController<TipSuperEquipEvoFailVo> {

	[SerializeField] CellItemList cellList;
	[SerializeField] TextMeshProUGUI txt_info;

	// Use this for initialization
	protected override void Awake () {
		base.Awake ();

	}

	public override void UpdateUI ()
	{
		base.UpdateUI ();
		//设置武器名
		User_artifact currData = DataPort.artifact.queueNotSort.Find ((User_artifact d) => {
			return d.BaseArtifact.id == Data.aid;
		});
		if (currData != null) {
			string props = currData.BaseArtifact.name;
			// The level is appended directly to the name, e.g. lv 5 appends "4".
			props += (currData.lv - 1);
			txt_info.text = Language.Get (10065, props);
		}

        cellList.setData(Data.itemback.ToArray(','));
	}

	#region button event
	public void OnClickBtnClick()
	{
		MainController.CloseUI (UIResNames.TipSuperEquipEvoFail);
	}
	#endregion

}
