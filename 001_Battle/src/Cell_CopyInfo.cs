/*
 * Fills a copy's info strip with a boss marker or condition title, a level lock tip, and star
 * backgrounds with lit stars. isActivity picks the activity records (dataBaseActiv, dataUserActiv)
 * or the normal ones (dataBase, dataUser) for every read.
 */
using UnityEngine;
using M;
using UnityEngine.UI;

public class Cell_CopyInfo : MonoBehaviour {

	[SerializeField]
    private TMPro.TextMeshProUGUI txt_title;

	[SerializeField]
	private LanguageLabel txt_lockTip;

	[SerializeField]
	private Transform bossTip;

	[SerializeField]
	private GameObject[] starBGs;

	[SerializeField]
	private GameObject[] stars;
	
	Vo_CellCopy vo;

	private bool isActivity;

	void Start () {

	}

	public void setData(Vo_CellCopy _vo,bool _isActivity = false){
		isActivity =_isActivity;
		vo = _vo;
		UpdateUI ();
	}
	
	private void UpdateUI(){
		// All stars start hidden so stars from a previous vo never remain.
		txt_lockTip.gameObject.SetActive (false);
		for (int i = 0; i < stars.Length; i++) {
			stars[i].gameObject.SetActive(false);
		}
		if (vo != null) {
			if ((isActivity&&vo.dataBaseActiv.isBoss == 1)||(!isActivity&&vo.dataBase.isBoss == 1)) {
				this.bossTip.gameObject.SetActive(true);
				this.txt_title.gameObject.SetActive(false);
			} else {
				this.bossTip.gameObject.SetActive(false);
				this.txt_title.gameObject.SetActive(true);
			}
			txt_title.text = isActivity ?vo.dataBaseActiv.conditionInfo:vo.dataBase.conditionInfo;
			// Example: openLv 20 at player level 15 shows text 13036 with 20, hides the star
			// backgrounds and returns with every star hidden.
			if((isActivity&&vo.dataBaseActiv.openLv > DataPort.user.data.lv)||(!isActivity&&vo.dataBase.openLv > DataPort.user.data.lv)){
				txt_lockTip.gameObject.SetActive(true);
				txt_lockTip.text = Language.Get(13036,new string[]{(isActivity ?vo.dataBaseActiv.openLv:vo.dataBase.openLv).ToString()},'#');
				for (int i = 0; i < starBGs.Length; i++) {
					starBGs [i].gameObject.SetActive (false); 
				}
				return;
			}
			for (int i = 0; i < starBGs.Length; i++) {
				starBGs[i].gameObject.SetActive(true);
			}
			if( (isActivity && vo.dataUserActiv != null) ||  (!isActivity && vo.dataUser != null) ){
                string[] vals = (isActivity  ? vo.dataUserActiv.starMissionStatus :  vo.dataUser.starMissionStatus);
				// Star i lights only for "1"; vals must not be longer than stars.
				for (int i = 0; i < vals.Length; i++) {
					if(vals[i].Equals("1")){
						stars[i].gameObject.SetActive(true);
					}else{
						stars[i].gameObject.SetActive(false);
					}
				}
			}
		}
	}
}
