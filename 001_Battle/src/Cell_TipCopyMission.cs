/*
 * A popup that lists a copy's star missions, with a lit star for each met mission and a text slot
 * for each mission's description. Show reuses the live instance when there is one, and otherwise
 * creates the given prefab under the front canvas. Awake records that instance and OnDestroy
 * clears it, so after the popup is closed the next Show creates a fresh one.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class Cell_TipCopyMission : MonoBehaviour {
	[SerializeField] GameObject[]	stars;

	[SerializeField] TextMeshProUGUI[] texts;
	Vo_CellCopy vo;

	static Cell_TipCopyMission instance;

	void Awake(){
		instance = this;
	}

	void setData(Vo_CellCopy _vo){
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
			for (int i = 0; i < status.Length; i++) {
				if( status[i].Equals("1") ){
					stars[i].GetComponent<UnityEngine.UI.Image>().enabled = true;
				}else{
					stars[i].GetComponent<UnityEngine.UI.Image>().enabled = false;
				}
			}
		}

		// Text slots past the number of missions are blanked, so text from a copy shown earlier
		// does not stay behind when the popup is reused.
		for (int i = 0; i < texts.Length; i++) {
			if(i < vo.dataBase.listStarMission.Count){
				texts[i].text = vo.dataBase.listStarMission[i].info;
			}else{
				texts[i].text = string.Empty;
			}
		}
		
	}

	void updataUI_Activ(){
		if(vo == null){return;}
		hideStars();
		
		if(vo.dataUserActiv != null){
			string[] status = vo.dataUserActiv.starMissionStatus;
			for (int i = 0; i < status.Length; i++) {
				
				if( status[i].Equals("1") ){
					stars[i].GetComponent<UnityEngine.UI.Image>().enabled = true;
				}else{
					stars[i].GetComponent<UnityEngine.UI.Image>().enabled = false;
				}
			}
		}

		for (int i = 0; i < texts.Length; i++) {
			if(i < vo.dataUserActiv.baseData.listStarMission.Count){
				texts[i].text = vo.dataUserActiv.baseData.listStarMission[i].info;
			}else{
				texts[i].text = string.Empty;
			}
		}

	}

	void hideStars(){
		for (int i = 0; i < stars.Length; i++) {
			stars[i].GetComponent<UnityEngine.UI.Image>().enabled = false;
		}
	}

	public static void Show( GameObject res ,Vo_CellCopy vo)
	{
		if( instance != null ){
			instance.setData(vo);
		}else{
			// Instantiating an active prefab runs its Awake right away, which sets instance before
			// setData is called.
			GameObject obj = Instantiate(res);
			Cell_TipCopyMission model = obj.GetComponent<Cell_TipCopyMission>();
			// Passing false to SetParent keeps the prefab's local layout instead of its world
			// position.
			obj.transform.SetParent( UIController.instance.canvasFront.transform , false );
			if(model != null){
				model.setData(vo);
			}
			
		}
	}



	public void OnClickClose(){
		Destroy( this.gameObject );
	}

	void OnDestroy()
	{
		instance = null;
	}
}
