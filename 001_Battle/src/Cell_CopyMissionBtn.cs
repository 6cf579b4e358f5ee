/*
 * A cell that shows one copy's title and which of its star missions are met, and on click opens
 * the mission tip popup with the same data. setData uses the player's normal-copy record first and
 * the activity record second. When both are null the cell is left as it was.
 */
using UnityEngine;
using TMPro;

public class Cell_CopyMissionBtn : MonoBehaviour {
	[SerializeField] GameObject		missionTip;
	[SerializeField] GameObject[]	stars;
	[SerializeField] TextMeshProUGUI txt_title;
	Vo_CellCopy vo;

	void Awake(){
	}


	public void setData(Vo_CellCopy _vo){
		vo = _vo;
		if(vo.dataUser != null){
			updataUI();
		}else if( vo.dataUserActiv != null){
			updataUI_Activ();
		}
	}

	void updataUI(){
		if(vo == null){return;}
		hideStars();
		if(vo.dataUser != null){
			string[] status = vo.dataUser.starMissionStatus;
			// Each "1" lights the star at the same index, so status must not have more entries
			// than stars.
			for (int i = 0; i < status.Length; i++) {
				if( status[i].Equals("1") ){
					stars[i].gameObject.SetActive(true);
				}else{
					stars[i].gameObject.SetActive(false);
				}
			}
		}
		
		txt_title.text = vo.dataBase.name;
	}

	void updataUI_Activ(){
		if(vo == null){return;}
		hideStars();

		if(vo.dataUserActiv != null){
			string[] status = vo.dataUserActiv.starMissionStatus;
			for (int i = 0; i < status.Length; i++) {
				
				if( status[i].Equals("1") ){
					stars[i].gameObject.SetActive(true);
				}else{
					stars[i].gameObject.SetActive(false);
				}
			}
		}
				
		// The activity branch takes its title from the activity record's baseData, not from
		// vo.dataBase.
		txt_title.text = vo.dataUserActiv.baseData.name;
	}

	void hideStars(){
		for (int i = 0; i < stars.Length; i++) {
			stars[i].gameObject.SetActive(false);
		}
	}

	public void OnClick(){
		Cell_TipCopyMission.Show( missionTip , vo );
	}


}
