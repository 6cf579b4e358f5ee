/*
 * Edits the parameters of one GM command. Awake reads the Base_GMData passed through
 * UIViewPipeline and splits its comma-separated parameter names and stored values. A TableView
 * shows one Cell_GM_Params row per name. The rows write their edits into arrValue, and
 * OnClickEnter joins them back into bData.value only when none is empty.
 */
using System;
using UnityEngine;
using SimpleSQL;
using LitJson;
using UnityObject = UnityEngine.Object;
using UnityEngine.UI;


public class GM_Params : MonoBehaviour {
	[SerializeField]
	private TableView tableView;
	[SerializeField]
	private Cell_GM_Params cell;
	
	public static GM_Params Instance;

	private Base_GMData bData;

	[HideInInspector]
	public string[] arrParams;
	[HideInInspector]
	public string[] arrValue;

	private void Awake () {
		Instance = this;
		bData = (Base_GMData)UIViewPipeline.Get("GM_Params");

		arrParams = bData.param.Split (',');

		// With no stored values, an array of nulls sized to the names is used; stored values are
		// split as they are, so their count can differ from the number of names.
		if (bData.value == null) {
			arrValue = new string[arrParams.Length];
		} else {
			arrValue = bData.value.Split(',');
		}

		updataItemListView();
	}
	private void Start () {
		tableView.ReloadData (-1);
	}
	private void updataItemListView(){
		tableView.delegateNumberOfCells = (t)=> {
			return arrParams.Length;
		};
		tableView.delegateSizeOfIndex = (t,i)=> {
			return 160f;
		};
		tableView.delegateTransformOfIndex = (t,i) => {
			RectTransform _rt = t.DequeueReusabelCell(i);
			Cell_GM_Params _item = null ;
			
			if ( _rt == null){
				_item = GameObject.Instantiate(cell);
				
				_item.gameObject.SetActive(true);
				_rt = _item.GetComponent<RectTransform>();
				
			}
			else{
				_item = _rt.gameObject.GetComponent<Cell_GM_Params>();
				
			}
			
			_item.setData(i,arrParams[i],arrValue[i]);
			
			return _rt;
		};
	}
	
	public void OnClickEnter(){

		// A new array starts filled with nulls, not empty strings, so both count as missing in this
		// check.
		int isEmpty = Array.FindIndex (arrValue, string.IsNullOrEmpty);

		if (isEmpty != -1) {
			DataPort.tip.ViewSys("参数不能为空");
			return ;
		}

		// The joined string is what Awake splits on the next open; for example, the values a and b
		// become "a,b".
		bData.value = string.Join (",", arrValue);

		DataPort.tip.ViewSys("参数设置成功");

		UIViewSwitcher.SetState("GM_Params", ViewState.Hide);
	}
	
	public void OnClickClose(){
		UIViewSwitcher.SetState("GM_Params", ViewState.Hide);
	}
	
	private void OnDestroy(){
		Instance = null;
	}
}
