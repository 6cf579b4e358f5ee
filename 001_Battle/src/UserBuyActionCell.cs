/*
 * Renders one entry of the action-claim list and reports clicks. SetData hides all three state
 * widgets, then shows one by status. Status 0 shows an active GetAct button, 1 shows ActResign
 * with the repickSpar cost, 2 shows Getted, and 3 shows GetAct greyed and non-interactive. Any
 * other status shows none. Both click handlers pass the stored entry and index to OnClickCell.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class UserBuyActionCell : MonoBehaviour
{
    [SerializeField] Text txt_time;	
	[SerializeField] TextMeshProUGUI txt_act;	
	[SerializeField] Text txt_cost;
	[SerializeField] Button GetAct;	
	[SerializeField] GameObject ActResign;	
	[SerializeField] GameObject Getted;
	[SerializeField] Sprite spr_action;
	[SerializeField] Image img_action;
	public Action<UserActionGet,int> OnClickCell;
	UserActionGet uaa;
	private int index = -1;
	public void SetData(UserActionGet uaa ,int index) {
		this.uaa = uaa;
		this.index = index;
		txt_time.text = uaa.titleStr;
		txt_act.text = uaa.actionNum.ToString();
		GetAct.gameObject.SetActive(false);
		ActResign.SetActive(false);
		Getted.SetActive(false);
		switch (uaa.status)
		{
			case 0:
				GetAct.gameObject.SetActive(true);
				GetAct.interactable = true;
				Func.SetGrey(GetAct.gameObject,false);
				break;
			case 1:
				ActResign.SetActive(true);
				txt_cost.text = uaa.repickSpar.ToString();
				break;
			case 2:
				Getted.SetActive(true);
				break;
			case 3:
				GetAct.gameObject.SetActive(true);
				GetAct.interactable = false;
				Func.SetGrey(GetAct.gameObject);
				break;
		}
	}	
	public void OnClickGetAction () {
		if(OnClickCell!=null)OnClickCell(uaa,index);
	}
	
	public void OnClickReSign () {
		// When spar is below repickSpar it shows a system tip and skips the callback, so listeners
		// only receive re-signs the user can pay for.
		if (DataPort.user.GetUser().spar < uaa.repickSpar)
		{
			DataPort.tip.ViewSys(Language.Get(12042));
			return;
		}
		if(OnClickCell!=null)OnClickCell(uaa,index);
	}

	private void OnDestroy()
	{
		uaa = null;
	}
}
