/*
 * Shows a copy's star missions: a lit or dim star per mission from the player's status strings,
 * the mission texts, and optionally the copy name. _isActiv switches every read to the activity
 * record and its baseData instead of dataUser and dataBase.
 */
using UnityEngine;
using UnityEngine.UI;
using M;

public class Cell_CopyStarMission : MonoBehaviour {

	[SerializeField]
	private GameObject[] stars;

	[SerializeField]
	private LanguageLabel[] texts;

	[SerializeField]
	private LanguageLabel txt_title;


	private Vo_CellCopy vo;

	private bool isActiv;

	void Awake () {
	}

	public void setData(Vo_CellCopy _vo,bool _isActiv = false){
		isActiv = _isActiv;
		vo = _vo;
		updataUI ();
	}

	//通过副本信息更改显示
	private void updataUI(){
		if (vo == null) {
			return;
		}
		if (isActiv ? vo.dataUserActiv != null : vo.dataUser != null) {
            // This checks the same record that is read: dataUserActiv in activity mode, else dataUser.
            string[] vals = (isActiv ? vo.dataUserActiv.starMissionStatus : vo.dataUser.starMissionStatus);
			// Star i is lit only for "1"; with no user record every star is hidden.
			for (int i = 0; i < vals.Length; i++) {
				if(vals[i].Equals("1")){
					stars[i].gameObject.SetActive(true);
				}else{
					stars[i].gameObject.SetActive(false);;
				}
			}
		}else{
			hideStars();
		}

		// Each label i reads listStarMission[i], so that list needs at least texts.Length entries.
		for (int i = 0; i < texts.Length; i++) {
			texts[i].text = (isActiv ? vo.dataUserActiv.baseData.listStarMission[i].info : vo.dataBase.listStarMission[i].info);
		}
		// txt_title is optional and is skipped when unassigned.
		if(txt_title){
			txt_title.text = (isActiv ? vo.dataUserActiv.baseData.name : vo.dataBase.name);
		}
	}

	private void hideStars(){
		for (int i = 0; i < stars.Length; i++) {
			stars[i].gameObject.SetActive(false);
		}
	}
}
