/*
 * Shows a copy's reward icons in a recycling TableView. Awake installs the view's delegates.
 * setData splits vo.dataBase.awardShow on commas into listIcoStrItem and reloads the view, which
 * then builds or reuses one CommonCell per entry, each row 140 units in size.
 */
using UnityEngine;
using System.Collections.Generic;
using M;
using UnityEngine.UI;

public class Cell_CopyAward : MonoBehaviour {

	[SerializeField]
	private TableView itemView;

	[SerializeField]
	private GameObject cellParent;

	private System.Collections.Generic.List<string> listIcoStrItem;

	private Vo_CellCopy vo;

	private List<CommonCell> commList = new List<CommonCell>();

	void Awake(){
		updataItemView ();
	}

	public void setData(Vo_CellCopy _vo){
		vo = _vo;
		listIcoStrItem = new List<string> ();
		string[] strIcos = vo.dataBase.awardShow.ToArray (',');
		for (int i = 0; i < strIcos.Length; i++) {
			listIcoStrItem.Add(strIcos[i]);
		}
		UpdateUI ();
	}

	//itemView
	private void updataItemView(){
		// The count delegate reads listIcoStrItem, which only setData creates; UpdateUI therefore
		// reloads only once vo is set.
		this.itemView.delegateNumberOfCells = delegate(TableView t) {
			return listIcoStrItem.Count;
		};
		this.itemView.delegateSizeOfIndex = delegate(TableView t, int i) {
			return 140f;
		};
		this.itemView.delegateTransformOfIndex = delegate(TableView t, int i) {
			RectTransform rectTrans = t.DequeueReusabelCell (i);
			GameObject go = null;
			// New rows clone the cellParent template and are recorded in commList so OnDestroy can
			// clear every CommonCell created here; reused rows only get new data.
			if (rectTrans == null) {
				go = Instantiate<GameObject>(this.cellParent);
				CommonCell comm = CommonCell.Create(go.transform,listIcoStrItem[i]);
				commList.Add(comm);
				rectTrans = go.GetComponent<RectTransform>();
			} else {
				go = rectTrans.gameObject;
				CommonCell comm = go.GetComponentInChildren<CommonCell>();
				comm.Data = new CommonCellData(listIcoStrItem[i]);
			}
			return rectTrans;
		};
	}
	
	private void UpdateUI(){
		if(vo != null){
			itemView.ReloadData(-2);
		}
	}

	private void OnDestroy(){
		for( int i=0;i<commList.Count;i++){
			commList[i].Clear();
		}
		commList.Clear();
	}
}
