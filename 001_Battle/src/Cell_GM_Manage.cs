/*
 * Shows one GM command row, opens the parameter panel for type 1 commands, and writes the row's id
 * into GM_Manage.selectID when its toggle is switched on.
 */
using System;
using UnityEngine;
using SimpleSQL;
using LitJson;
using UnityObject = UnityEngine.Object;
using UnityEngine.UI;
using M;
using DB;

public class Cell_GM_Manage : MonoBehaviour {

	[SerializeField]
	private Text txt_content;
	[SerializeField]
	private Toggle isChoose;
	private Base_GMData bData;
	
	public void setData(Base_GMData data){
		bData = data;
		txt_content.text = data.content;
		isChoose.isOn = false;
		
	}
	
	public void OnClickOpen(){
		if(bData.type == 1){
			MainController.OpenUI("GM_Params",UIController.instance.canvasFront.gameObject,bData);
		}
	}
	
	public void OnChangeValue(){
		// Returns early when this row already holds the selection, and turning the toggle off
		// never clears selectID.
		if(GM_Manage.Instance.selectID != 0 && GM_Manage.Instance.selectID == bData.id){
			return ;
		}
		if(isChoose.isOn){
			GM_Manage.Instance.selectID = bData.id;
		}
	}
}
