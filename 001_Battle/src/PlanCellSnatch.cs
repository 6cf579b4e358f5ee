/*
 * Shows one snatch entry: its award icon and name, its price, and the user's progress as a fill
 * bar and percentage. A buy click checks VIP level and spar before sending "Plan.Buy", and a
 * success tip follows only when the reply holds user_plan_snatch.
 */
using LitJson;
using UnityEngine;
using UnityEngine.UI;

public class PlanCellSnatch : MonoBehaviour {
	[SerializeField]
	private LanguageLabel txt_title;
	[SerializeField]
	private LanguageLabel txt_info;
	[SerializeField]
	private Transform awardParent;
	[SerializeField]
	private UISliderController slide;
	[SerializeField]
	private Text txt_money;

	Base_planSnatch dataBase;
	User_Plan_Snatch dataUser;
	CommonCell cell;
	Base_plan _bp;
	private void Start () {

	}

	public void setData (Base_planSnatch _dataBase,Base_plan bp) {
		dataBase = _dataBase;
		_bp = bp;
		updataUI ();
	}
	void updataUI () {
		dataUser = DataPort.activityYY.planSnatch.GetDataBuyID (_bp.id, dataBase.id);
		txt_money.text = dataBase.price.Obj2StringNumber ();
		// The award cell is created once and then refilled on later updates.
		if (cell) {
			cell.Data = new CommonCellData (dataBase.award, 0);
		} else {
			cell = CommonCell.Create (awardParent, dataBase.award);
		}

		txt_title.text = cell.Data.name;
		float sv = 0f;
		if (dataUser == null) {
			txt_info.text = Language.Get(48035);
		} else {
			// Progress is num over max, capped at 1, e.g. 30 of 120 gives 0.25 and "25"; with no
			// user record the bar stays empty.
			sv = (float) dataUser.num / (float) dataBase.max;
			sv = sv > 1f ? 1f : sv;
			string showSve = ((int) (sv * 100)).ToString ();
			txt_info.text = Language.Get(48036, new string[] { dataUser.period.ToString(), showSve });
		}
		slide.fillAmount = sv;
	}

	public void OnClickBuy () {
		if(dataBase.vip > DataPort.user.data.vip){
			DataPort.tip.ViewSys (Language.Get(48037, new string[] { dataBase.vip.ToString() }));
			return;
		}
		if(dataBase.price > DataPort.user.data.spar){
			DataPort.tip.ViewAnswerGo(Language.Get(8),Language.Get(4),()=>{
				MainController.OpenUI("Charge");
			}) ;
			return;
		}
		var param = new JsonData();

		param["pid"] = _bp.id;
		param["snid"] = dataBase.id;
		snum++;
		
		print("一元夺宝请求次数"+snum);
		SocketController.api("Plan.Buy", param, callback, true);
	}
	/// <summary>
	/// Shared by all cells; these only count requests and replies for the log output.
	/// </summary>
	static int snum = 0;
	static int bnum = 0;
	void callback (JsonData p) {
		bnum++;
		print("一元夺宝返回次数----"+bnum);
		if (p != null && p.Keys.Contains ("user_plan_snatch")) {
			DataPort.tip.ViewSys (Language.Get(48038));
		}
	}

	private void OnDestroy () {
		if (cell) {
			cell.Clear ();
		}
		cell = null;
	}
}
