/*
 * Drives the GM command panel. A TableView lists every GM_DataPort entry through Cell_GM_Manage
 * rows, and those rows store the chosen command id in selectID. The send button checks the
 * selection and a password before doing anything else. Instance is set in Awake and cleared on
 * destroy so that rows can reach the panel.
 */
using System;
using UnityEngine;
using SimpleSQL;
using LitJson;
using UnityObject = UnityEngine.Object;
using UnityEngine.UI;
using M;
using DB;

public class GM_Manage : MonoBehaviour {
	[SerializeField]
	private TableView tableView;
	[SerializeField]
	private Cell_GM_Manage cell;
	[SerializeField]
	private Text txtPass;

	/// <summary>
	/// Written by Cell_GM_Manage rows, with 0 meaning nothing is selected, so a command whose id is
	/// 0 reads as no selection.
	/// </summary>
	[HideInInspector]
	public int selectID;
	
	public static GM_Manage Instance;
	
	private void Awake () {
		Instance = this;
		
		// The delegates are wired in Awake so that they exist before Start calls ReloadData.
		updataItemListView();
	}
	
	private void Start () {
		tableView.ReloadData (-1);
	}
	
	
	//TableView 刷新
	private void updataItemListView(){
		tableView.delegateNumberOfCells = (t)=> {
			return DataPort.GM.listData.Count;
		};
		tableView.delegateSizeOfIndex = (t,i)=> {
			return 160f;
		};
		tableView.delegateTransformOfIndex = (t,i) => {
			// A pooled cell is reused when the table has one, and the prefab is copied otherwise;
			// either way setData resets the cell for row i.
			RectTransform _rt = t.DequeueReusabelCell(i);
			Cell_GM_Manage _item = null ;
			
			if ( _rt == null){
				_item = GameObject.Instantiate(cell);
				
				_item.gameObject.SetActive(true);
				_rt = _item.GetComponent<RectTransform>();
				
			}
			else{
				_item = _rt.gameObject.GetComponent<Cell_GM_Manage>();
				
			}
			
			_item.setData(DataPort.GM.listData[i]);
			
			return _rt;
		};
	}

    public void OnClickSend()
    {
        if (selectID == 0)
        {
            DataPort.tip.ViewSys("选项不能为空");
            return;
        }
        if (txtPass.text == string.Empty)
        {
            DataPort.tip.ViewSys("密码不能为空");
            return;
        }
        // This branch shows the error tip only when the text differs from the literal. Every path then
        // returns without sending anything.
        if (!txtPass.text.Equals("abc123"))
        {
            DataPort.tip.ViewSys("密码错误");
            return;
        }
    }
	
	//关闭
	public void OnClickClose(){
		UIViewSwitcher.SetState("GM_Manage", ViewState.Hide);
	}
	
	private void OnDestroy(){
		Instance = null;
	}
}
