/*
 * Shows the star treasure boxes of one chapter and copy type, and lets the player claim their
 * prizes. setData adds up the player's stars in that chapter. updataUI draws each box as locked,
 * claimable or claimed from the comma-separated openBox record, and setPrizeUI fills the prize
 * panel for the selected box. A claim is sent to the server as Copy.GetBoxPrize, and a success
 * reply redraws the boxes and closes the panel. The static HasGetStarBox applies the same star and
 * status rules without UI, to tell whether any box is waiting.
 */
using GM;
using UnityEngine;
using LitJson;
using TMPro;
using UnityEngine.UI;

public class CopyBox : MonoBehaviour {
	[SerializeField] TextMeshProUGUI[] txtNums;
	[SerializeField] GameObject[] stars;
	[SerializeField] GameObject[] fxOpens;
	[SerializeField] Sprite[] boxStatus;
	[SerializeField] Sprite[] boxStatus1;
	[SerializeField] Sprite[] boxStatus2;
	[SerializeField] Image[] boxs;
	[SerializeField] UISliderController slide;
	[SerializeField] GameObject panel;
	[SerializeField] Text txt_star;
	[SerializeField] Button btn;
	[SerializeField] GameObject _parent;
    [SerializeField] LanguageLabel txt_name;
    [SerializeField] GameObject fingerTip;

    CommonCell Cell;
	int currIndex;
	User_star_box userStarBox;
	System.Collections.Generic.List<Base_copy> listBaseCopy;
	System.Collections.Generic.List<Base_area_starBox> listBaseBox;
	int currStar;
	int partID;
	int copyType;
	string[] status;

	void Awake(){
        fingerTip.gameObject.SetActive(false);
        for (int i = 0; i < fxOpens.Length; i++) {
			fxOpens[i].gameObject.SetActive(false);
		}
		panel.gameObject.SetActive(false);
	}

	bool isFirst = true;
	void Start(){
		if (isFirst) {
			isFirst = false;
			// setData calls made before Start only store the chapter and type. Start then runs
			// setData once with them.
			setData (partID, copyType);
		}
	}

	void OnDisable(){
		if(panel){
			panel.gameObject.SetActive(false);
		}
	}

	public void setData(int _chapter,int _type){
		partID = _chapter;
		copyType = _type;
		if (isFirst) {//防止还没准备
			return;
		} 

		// A null result hides the whole component, and a non-null result makes it visible again.
		listBaseBox = M.BaseISingleton<DB.DBManager>.I.DBH.SelectDB<Base_area_starBox>("base_area_starBox","chapter="+partID+" and copyType="+copyType);
		if(listBaseBox == null){
			this.gameObject.SetActive (false);
			return;
		}else{
			this.gameObject.SetActive (true);
		}

		currStar = 0;
		System.Collections.Generic.List<User_copy> listUserCopy = DataPort.copy.GetCopyAll();
		foreach (User_copy userCopy in listUserCopy) {
			if (userCopy.baseData != null && userCopy.baseData.part == partID && userCopy.baseData.type == copyType) {
				currStar += userCopy.starNum;
			}
		}
		
		listBaseCopy = M.BaseISingleton<DB.DBManager>.I.DBH.SelectDB<Base_copy>("base_copy","part=" + partID + " and type="+ _type );

		// Each copy counts for up to three stars, and the float 3f avoids integer division. For
		// example, 10 copies and 18 stars give 18 / 30 = 0.6.
		slide.fillAmount = currStar / (listBaseCopy.Count * 3f);

		updataUI ();
	}
	
	void updataUI(){
		userStarBox = DataPort.starBox.GetUserStarBoxByCid( partID , copyType );
		status = null;
		if( userStarBox != null){
			// openBox holds one flag per box, where "0" means not claimed. A null status means
			// there is no record, and every box that has been reached is treated as unclaimed.
			status =userStarBox.openBox.ToArray(',');
		}

        fingerTip.gameObject.SetActive(false);
		for (int i = 0; i < listBaseBox.Count; i++) {
			// Box 0 and box 1 have their own sprite sets, and every later box shares boxStatus2.
			// Each set is indexed 0 for locked, 1 for claimable and 2 for claimed.
			Sprite[] boxStatusL = new Sprite[3];
			if (i == 0) {
				boxStatusL = boxStatus;
			} else if (i == 1) {
				boxStatusL = boxStatus1;
			} else {
				boxStatusL = boxStatus2;	
			}
			// Playing the open clip from time 0 at speed 0 holds it on its first frame. Only
			// claimable boxes get speed 1 and animate.
			boxs[i].gameObject.GetComponent<Animator>().Play("baoxiang_open",0,0);
			boxs[i].gameObject.GetComponent<Animator>().speed = 0;
			txtNums[i].text = listBaseBox[i].star.ToString();
			if ( listBaseBox[i].star <= currStar) {
				if (status == null || ( status != null && status[i].Equals("0"))) {
					boxs[i].sprite = boxStatusL[1];
					fxOpens[i].gameObject.SetActive(true);
					boxs[i].gameObject.GetComponent<Animator>().speed = 1;

                    // 第一次胜利后 领取宝箱 新宝箱出现 引导
                    if (i == 0 && partID == 2 && copyType == Base_copy.TYPE_MAIN && !TeachStepManage.IsTeach())
                    {
                        fingerTip.gameObject.SetActive(true);
                    }
                } else {
					boxs[i].sprite = boxStatusL[2];
					fxOpens[i].gameObject.SetActive(false);
				}
			} else {
				boxs[i].sprite = boxStatusL[0];
				fxOpens[i].gameObject.SetActive(false);
			}
		}

		setPrizeUI(currIndex);

	}	

	void setPrizeUI(int index){
        // The button starts disabled and grey and is enabled only for a box that has been reached
        // and not claimed. An empty box list leaves it in that state.
        btn.interactable = false;
        Func.SetGrey(btn.gameObject);
        if(listBaseBox.Count == 0){
			return;
		}
		txt_star.text = listBaseBox[index].star.ToString() + Language.Get(43015);
		TextMeshProUGUI btn_txt = btn.gameObject.GetComponentInChildren<TextMeshProUGUI>();
		btn_txt.text = Language.Get(5);
		if(status == null){
			if ( listBaseBox[index].star <= currStar ) {
                    btn.interactable = true;
                    Func.SetGrey(btn.gameObject, false); ;
            }
		}else{
			if ( listBaseBox[index].star <= currStar && status != null) {
				if( status[index].Equals("0") ){ //没领取
                        btn.interactable = true;
                        Func.SetGrey(btn.gameObject , false);
				}else{//领取
					// A claimed box keeps the button disabled and shows text 15 instead of text 5.
					btn_txt.text = Language.Get(15);
				}
			}
		}

		// The prize cell is created once and then reused by replacing its data.
		if (Cell == null) {
			Cell = CommonCell.Create (_parent.transform, listBaseBox [index].prizes);
		} else {
			Cell.Data = new CommonCellData (listBaseBox [index].prizes);
		}
        txt_name.text = Cell.Data.name;
	}
	
	public void OnClickClose(){
        // 设置 第一次胜利 返回小镇
        System.Collections.Generic.List<User_mission> missions = DataPort.mission.GetAllMissionBuyType(1);
        // This applies only to chapter 2 main copies, when the first type-1 mission has status 1
        // and a matching open-function entry. The guide is then set to return to town before the
        // panel closes.
        if (missions.Count > 0 && partID == 2 && copyType == Base_copy.TYPE_MAIN)
        {
            User_mission mis = missions[0];
            if (mis.status == 1)
            {
                Base_openFunc func = OpenFunc.baseList.Find(p => (p.mid == mis.mid && p.typeID == (int)BtnFuncCellType.mis副本第二章));  // 30001 返回小镇
                if (func != null)
                {
                    
                    WeakTip.setVOToStep(new Weak.Step.WeakTip_StepBackCity(), false);

                    WeakTip.onClickBtnNext(gameObject, "Main");
                }
            }
        }
        panel.gameObject.SetActive (false);
	}

	public void OnClickBox(int index){
		WeakTip.NextStep("XXOOa", false);
		currIndex = index;
		setPrizeUI(index);
		panel.gameObject.SetActive (true);
	}

	public void OnClickGetPrize(){
		toJava( currIndex );
	}
	void toJava (int index){
		JsonData ask = new JsonData();
		// The server counts boxes from 1, so currIndex 0 is sent as 1.
		ask["index"] = index + 1; //要取第几个宝箱
		ask["chapter"] = partID; 
		ask["copyType"] = copyType; 
		SocketController.api("Copy.GetBoxPrize",ask,cbSever);	
	}

	void cbSever(JsonData p){
		if (p == null) {
			return;
		}
		// Only a reply with ok equal to 1 redraws the boxes, shows the awards and closes the
		// panel. Any other reply leaves the panel open.
		if (p.Contains("ok") && (int)p["ok"] == 1) {
			updataUI();
			DataPort.tip.ViewAwardList( p["award"].ToString(), null);
			OnClickClose();
		}
	}

	public static bool HasGetStarBox(int partID,int copyType )
	{
		User_star_box userStarBox = DataPort.starBox.GetUserStarBoxByCid( partID , copyType );
		string[] status = null;
		if( userStarBox != null){
			status =userStarBox.openBox.ToArray(',');
		}
		// If every entry is "1", all boxes are claimed and the method returns false before reading
		// the database.
		if (status != null && status.Length > 0) {
			int startNum = 0;
			for (int i = 0; i < status.Length; i++) {
				if( status[i].Equals("1") ){
					startNum++;
				}
			}
			if (startNum == status.Length) {
				return false ;
			}
		}

		System.Collections.Generic.List<Base_area_starBox> listAreaStarBox;
		listAreaStarBox = M.BaseISingleton<DB.DBManager>.I.DBH.SelectDB<Base_area_starBox>("base_area_starBox","chapter="+partID+" and copyType="+copyType);
		if(listAreaStarBox == null){
			return false ;
		}

		int currStar = 0;
		System.Collections.Generic.List<User_copy> listUserCopy = DataPort.copy.GetCopyAll();
		foreach (User_copy userCopy in listUserCopy) {
			if (userCopy.baseData != null && userCopy.baseData.part == partID && userCopy.baseData.type == copyType) {
				currStar += userCopy.starNum;
			}
		}
		// Example: status "1,0,0", boxes at 5, 10 and 15 stars, and 12 stars earned. Box 0 is
		// already claimed, and box 1 needs 10 stars and is unclaimed, so the result is true.
		for (int i = 0; i < listAreaStarBox.Count; i++) {
			if ( listAreaStarBox[i].star <= currStar ) {
				if( status == null || (status != null && status[i].Equals("0")) ){ //没领取
					return true ;
				}
			}
		}
		return false;
	}
	
	void OnDestroy()
	{
		if (Cell != null) {
			Cell.Clear ();
		}
		Cell = null;
	}
}
