/*
 * Shows one friend or other player as a helper choice: name, power, affinity text, a friend or
 * other tag, a selection mark and one pet icon. Clicking the icon or calling onClickSelect sets
 * Vo.isSelect and passes Vo to the callback given to setData.
 */
using UnityEngine;
using M;
using UnityEngine.UI;

public class Cell_CopyFriend : MonoBehaviour {

	[SerializeField]
	private Text txt_name;

	[SerializeField]
    private TMPro.TextMeshProUGUI txt_power;

	[SerializeField]
	private Text txt_friend;

	[SerializeField]
	private GameObject labelFriend;

	[SerializeField]
	private GameObject labelOther;

	[SerializeField]
	private Transform cellParent;

	[SerializeField]
	private GameObject select;
	

	public CellFriendVo Vo;

	private User_pet currPet;
	
	private System.Action<CellFriendVo> eventCB;

	CommonCell cell;

	// Use this for initialization
	void Start () {
		
	}

	public void setData(CellFriendVo _Vo,System.Action<CellFriendVo> _eventCB){
		Vo = _Vo;
		eventCB = _eventCB;
		updataUI();
	}

	public void updataUI(){
		if (Vo == null) {
			return;
		}
		txt_friend.text = Language.Get(178,new string[]{Vo.love.ToString()},'#');
		txt_name.text = Vo.name;
        txt_power.text = Language.Get(43010, null, '#') + Vo.power.ToString();

		labelFriend.gameObject.SetActive(Vo.isFriend);
		labelOther.gameObject.SetActive(!Vo.isFriend);
		
		currPet = null;
		
		select.gameObject.SetActive(Vo.isSelect);
		
		// Main-role pets are skipped and the last other pet in listPet becomes the icon; with
		// none, an existing icon keeps its previous data.
		for (int i = 0; i < Vo.listPet.Count; i++) {
			bool iisRole = false;
			for (int j = 0; j < BaseIDSet.MAIN_ROLE.Length; j++) {
				if(Vo.listPet[i].pid ==BaseIDSet.MAIN_ROLE[j]){
					iisRole = true;
					// Setting j to 10 ends the inner scan after a match when MAIN_ROLE has at most
					// 11 entries.
					j = 10;
				}
			}
			if(!iisRole){
				currPet = Vo.listPet[i];
			}
		}

		if(currPet != null){
			// The icon cell and its click handler are created once and reused on later updates;
			// OnDestroy detaches and clears it.
			if(cell){
				cell.Data = new CommonCellData(currPet);
			} else {
            	cell = CommonCell.Create(cellParent, new CommonCellData(currPet));
				cell.onPointerClick += onClickCommCell;
			}
		}
	
	}
	private void onClickCommCell(CommonCell obj) {
		onClickSelect();
	}

	public void onClickSelect(){
		Vo.isSelect = true;
		if(eventCB != null){
			eventCB(Vo);
		}
	}

	private void OnDestroy(){
		if (cell != null) {
			cell.onPointerClick -= onClickCommCell;
			cell.Clear();
		}
		cell = null;
		eventCB = null;
	}
}
