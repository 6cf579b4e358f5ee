/*
 * Renders one copy in a copy list. It sets backgrounds by copy type and boss flag, the name and
 * info text, an optional boss icon, and one of three detail panels chosen by type (0 info, 1 star
 * missions, 2 reward list). Clicking the item or its boss icon checks the level requirement,
 * advances the weak tip for CopyListCell and opens Panel_ReadyFight in Copy.single.ContainerList.
 */
using UnityEngine;
using System.Collections.Generic;
using M;
using UnityEngine.UI;

public class Cell_CopyInfoItem : MonoBehaviour {
	
	[SerializeField]
	private GameObject bgNormal;
	
	[SerializeField]
	private GameObject bgElite;
	
	[SerializeField]
	private GameObject bgBossNormal;
	
	[SerializeField]
	private GameObject bgBossElite;

	[SerializeField]
	private RectTransform txtCont;

	[SerializeField]
	private Transform bossIcon;

	[SerializeField]
	private Transform bossIconCont;

	[SerializeField]
	private LanguageLabel txt_title;
	
	[SerializeField]
	private LanguageLabel txt_info;

	[SerializeField]
	private Cell_CopyInfo infoCont;

	[SerializeField]
	private Cell_CopyStarMission missionCont;

    [SerializeField]
    private CellItemList awardCont;

	Vo_CellCopy vo;

	private int type;

	private List<FightEnemy> listIcoStrEnemy;

	public bool isAwake = true;

	CommonCell cellBossIco;

	void Start () {
		UpdateUI ();
	}
	
	public void setData(Vo_CellCopy _vo ,int _type = 0){
		vo = _vo;
		type = _type;
		// The first call only clears isAwake and leaves drawing to Start; later calls redraw at
		// once.
		if (isAwake) {
			isAwake = false;
		}else {
			UpdateUI ();
		}
	}

	public void OnClickOpenCell(CommonCell cell){
		openReadFight ();
	}
	
	public void OnClickOpen(){
		openReadFight ();
	}

	private void openReadFight(){
        // Example: openLv 12 at player level 10 shows text 13036 with 12 and opens nothing.
        if (vo.dataBase.openLv > DataPort.user.data.lv) {
            DataPort.tip.ViewSys(Language.Get(13036, new string[] { vo.dataBase.openLv.ToString() }, '#'));
            return;
        }
        WeakTip.onClickBtnNext (this.gameObject, "CopyListCell");
		Panel_ReadyFight.showPanel (vo , Copy.single.ContainerList);
	}

	//获取副本数据
	public Base_copy baseCopyData(){
		if(vo != null && vo.dataBase!=null){
			return vo.dataBase;
		}
		return null;
	}
	
	
	private void UpdateUI(){
		if (vo != null) {
			if(vo.dataBase.isBoss == 1){
				bossIconCont.gameObject.SetActive(true);
				bgBossNormal.gameObject.SetActive(vo.dataBase.type==Base_copy.TYPE_MAIN);
				bgBossElite.gameObject.SetActive(vo.dataBase.type==Base_copy.TYPE_ELITE || vo.dataBase.type==Base_copy.TYPE_HARD);
				bgNormal.gameObject.SetActive(false);
				bgElite.gameObject.SetActive(false);
				// Boss layouts shift the text container to x = -58 to leave room for the boss
				// icon; non-boss layouts use -184.
				txtCont.localPosition = new Vector3(-58,txtCont.localPosition.y , txtCont.localPosition.z);


				listIcoStrEnemy = DataPort.copy.GetEnemysInCopy(vo.dataBase);
				// Only the first enemy flagged as boss is shown, since setting i to Count ends the
				// loop; the icon cell is created once and refreshed afterwards.
				for (int i = 0; i < listIcoStrEnemy.Count; i++) {
					Base_enemy iicoBase = DB.DBManager.I.DBH.SelectFirstDB<Base_enemy> ("base_enemy", "id=" + listIcoStrEnemy [i].eid, "");
					if (listIcoStrEnemy [i].boss) {
						if(cellBossIco == null) {
							cellBossIco = CommonCell.Create(bossIcon, iicoBase);
						} else {
							cellBossIco.Data = new CommonCellData(iicoBase);
						}
						cellBossIco.transform.SetParent(bossIcon, false);
						// The handler is assigned rather than added, so repeated redraws keep a
						// single handler, which OnDestroy clears.
						cellBossIco.onPointerClick = OnClickOpenCell;
						i = listIcoStrEnemy.Count;
					}
				}
			}else{
				bossIconCont.gameObject.SetActive(false);
				bgNormal.gameObject.SetActive(vo.dataBase.type==Base_copy.TYPE_MAIN);
				bgElite.gameObject.SetActive(vo.dataBase.type==Base_copy.TYPE_ELITE || vo.dataBase.type==Base_copy.TYPE_HARD);
				bgBossNormal.gameObject.SetActive(false);
				bgBossElite.gameObject.SetActive(false);
				txtCont.localPosition = new Vector3(-184,txtCont.localPosition.y , txtCont.localPosition.z);
			}

			txt_title.text = vo.dataBase.name;
			txt_info.text = vo.dataBase.info;

			infoCont.gameObject.SetActive(type == 0);
			missionCont.gameObject.SetActive(type == 1);
            awardCont.gameObject.SetActive(type == 2);

			if(type == 0){
				infoCont.setData(this.vo);
			}else if(type == 1){
				missionCont.setData(this.vo);
				// Detail modes 1 and 2 hide the boss icon and move the text back to -184 even on
				// boss copies.
				bossIconCont.gameObject.SetActive(false);
				txtCont.localPosition = new Vector3(-184,txtCont.localPosition.y , txtCont.localPosition.z);
			}else if(type == 2){
                awardCont.setData(vo.dataBase.awardShow, ',', true, true , true);
                bossIconCont.gameObject.SetActive(false);
                txtCont.localPosition = new Vector3(-184, txtCont.localPosition.y, txtCont.localPosition.z);
			}

		}

	}

	private void OnDestroy(){
		if (cellBossIco) {
			cellBossIco.onPointerClick = null;
			cellBossIco.Clear();
		}
		cellBossIco = null;
	}
}
