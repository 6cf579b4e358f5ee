/*
 * Fills one shop offer cell: a title with an optional VIP suffix, the award list, old and new
 * price, remaining purchases, and a discount label on each award item. A buy click hands the offer
 * to clickCB, which the owning list supplies through setData.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlanCellShop : MonoBehaviour {
	[SerializeField]
	private LanguageLabel txt_title;
	[SerializeField]
	private CellItemList viewAward;
	[SerializeField]
	private Button btnEnter;
	[SerializeField]
	private Text txt_old;
	[SerializeField]
	private Text txt_new;
	[SerializeField]
	private Text txt_slide;
	[SerializeField]
	private LanguageLabel txt_btn;
	[SerializeField]
	private LanguageLabel txt_canbuy;

	Base_planShop dataBase;
	float slideValue;
	private System.Action<Base_planShop> clickCB;
	Base_plan _bp;
	private void Awake () {

		viewAward.newObjCB += newObjCB;
	}
	void Start () {
	}

	public void setData (Base_planShop _dataBase,System.Action<Base_planShop> _clickCB,Base_plan bp) {
		_bp = bp;
		// A null callback keeps the one set earlier.
		if(_clickCB != null){
			clickCB = _clickCB;
		}
		dataBase = _dataBase;
		updataUI ();
	}
	void updataUI () {
		string img = dataBase.vip > 0 ? "(" + Language.Get(16) + dataBase.vip + ")" : string.Empty;
		txt_title.text = dataBase.content + img;
		viewAward.setData (dataBase.awards,',',true, true, true);
		txt_old.text = Language.Get(48030, new string[] { dataBase.originalPrice.Obj2StringNumber() });
		txt_new.text = Language.Get(48031, new string[] { dataBase.curPrice.Obj2StringNumber() });
		int curNum = 0;
		// Type 1 offers read the count from the offer itself; others use this user's purchase
		// count for the plan, capped at max.
		if(dataBase.type == 1){
			curNum = dataBase.cur;
		}else{
			var ud = DataPort.activityYY.planShop.GetUserShop(_bp.id,dataBase.id);
			curNum = ud.cur;
			if(dataBase.max < curNum){
				curNum = dataBase.max;
			}
		}
		string tmpStr = dataBase.type == 1 ? Language.Get(48032) : Language.Get(48033);
		// Shows remaining over max, e.g. max 5 and count 2 give "3/5"; the button is disabled when
		// none are left.
		txt_slide.text = tmpStr + (dataBase.max-curNum) + "/" + dataBase.max;
		if (dataBase.max <= curNum) {
			btnEnter.interactable = false;
			Func.SetGrey (btnEnter.gameObject);
		} else {
			btnEnter.interactable = true;
			Func.SetGrey (btnEnter.gameObject, false);
		}


		if(txt_canbuy != null){
			txt_canbuy.text = Language.Get(342, new string[] { dataBase.spar.Obj2StringNumber() });
		}

		viewAward.setData(dataBase.awards,',',true,true,true);
	}
	void newObjCB (GameObject _parent,CommonCell comCell,int index) {
		// Each award item is moved under the "contParent" child and the "sale/Text" label gets the
		// discount, so the item template needs both paths.
		comCell.transform.SetParent (_parent.transform.Find("contParent"),false);
		var txt_sale = _parent.transform.Find ("sale/Text").gameObject.GetComponent<Text> ();
		txt_sale.text = sale ();
	}
	/// <summary>打折.</summary>
	private string sale () {
		// Discount in tenths: a price of 80 against 100 gives 8, shown as "8"; 75 against 100
		// gives 7.5, shown as "7.5". A whole value is shown without ".0", and other values are
		// rounded to one decimal.
		float d = ((float) dataBase.curPrice * 10.0f) / (float) dataBase.originalPrice;
		if (d.ToString ("0.0").Equals (d.ToString () + ".0")) {
			return Language.Get(48034, new string[] { d.ToString() });
		} else {
			return Language.Get (48034, new string[] { d.ToString ("0.0") });
		}
	}
	public void OnClickBuy () {
		if(clickCB != null){
			clickCB(dataBase);
		}
	}
	private void OnDestroy () {
		if(viewAward != null && viewAward.newObjCB != null){
			viewAward.newObjCB -= newObjCB;
		}
	}
}
