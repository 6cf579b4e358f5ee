/*
 * Confirmation dialog for sweep shortfalls. Show opens it through MainController with a
 * RaidsTipVO, which onBeforEnter reads back from UIViewPipeline to fill one cell per line and
 * total the prices. setData sizes the panel by the line count. Buying compares the total with the
 * player's spar: too little offers the charge screen, enough runs the stored callback and closes,
 * and closing resets the total, index and callback.
 */
using UnityEngine;
using UnityEngine.UI;


public class RaidsTip : MonoBehaviour {
	[SerializeField] private Text txt_spar;
	[SerializeField] private RaidsTip_Cell[] cells;
	[SerializeField] private GameObject cont;
	
	private Vector2 oldSizeData;
	private Vector2 sizeDelta;

	private int currIndex;
	private int money;

	private System.Action CB;
	private RaidsTipVO vo;

	/// <summary>
	/// Records the panel's original size; setData reuses only its width.
	/// </summary>
	void Awake(){
		sizeDelta = cont.gameObject.GetComponent<RectTransform>().sizeDelta;
		oldSizeData = new Vector2(sizeDelta.x, sizeDelta.y);
	}
	
	void Start () {

	}

	public void onBeforEnter(){
		object _o = UIViewPipeline.Get("RaidsTip");
		if (_o != null && _o.GetType() == typeof(RaidsTipVO))
		{
			vo = _o as RaidsTipVO;
			for (int i = 0; i < vo.info.Count; i++)
			{
				addInfo(vo.info[i], vo.money[i]);
			}

			setData(vo.cb);
		}
	}

	
	void addInfo(string info, int _money){
		money += _money;
		cells[currIndex].setData(info, _money);
		currIndex ++;

		txt_spar.text = "x" + Func.Obj2StringNumber(money);
	}

	/// <summary>
	/// With no lines it runs the callback at once without storing it. Otherwise it shows as many of
	/// the three cells as there are lines and picks a fixed height for one, two or three lines.
	/// currIndex returns to 0, but money is kept for onClickBuy.
	/// </summary>
	void setData(System.Action _CB){
		if(currIndex == 0){
			if(_CB != null){
				_CB.Invoke();
			}
			return;
		}

		this.CB = _CB;
		for(int i = 0; i < 3; i ++){
			if(i < currIndex){
				cells[i].gameObject.SetActive(true);
			}else{
				cells[i].gameObject.SetActive(false);
			}
		}

		if(currIndex == 1){			
			sizeDelta = new Vector2(oldSizeData.x, 558);
		}else if(currIndex == 2){
			sizeDelta = new Vector2(oldSizeData.x, 620);
		}else if(currIndex == 3){
			sizeDelta = new Vector2(oldSizeData.x, 687);
		}
		cont.gameObject.GetComponent<RectTransform>().sizeDelta = sizeDelta;
		
		currIndex = 0;
	}

	public void onClickBuy(){
		if(DataPort.user.data.spar < money){
			DataPort.tip.ViewAnswerGo(Language.Get("react_32"), Language.Get("goldless_char"), delegate () {
				MainController.OpenUI("Charge");
			},null);

			return;
		}
		if(CB != null){
			CB.Invoke();
		}

		onClickBClose();
	}

	public static void Show(GameObject _parent, RaidsTipVO _vo){
		MainController.OpenUI("RaidsTip", _parent, _vo);
	}

	//关闭
	public void onClickBClose(){
		money = 0;
		currIndex = 0;
		CB = null;
		MainController.CloseUIToView("RaidsTip");
	}


}
