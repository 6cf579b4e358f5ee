/*
 * Builds a chapter-grouped list of monsters for a TableView. Copies (type=1, pass=1) and all
 * monsters are loaded once and cached. On each rebuild, monsters are grouped by chapter in
 * ascending order, and every chapter adds a title row and an item row. The TableView delegates
 * read listViewVo. Event handlers are attached in Awake and removed in OnDestroy, and a change in
 * monster count rebuilds the rows and reloads the table.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DB;
using M;
using MonsterCard;

public class MonsterCardList : UIViewController<object> {
	#region 组件
	[SerializeField] private Text txt_num;
	[SerializeField] private TableView tableView;

	[SerializeField] private Transform prefabTitle;
	[SerializeField] private Transform prefabInfo;
	#endregion

	public static MonsterCardList instances;
	private List<MonsterCardListView_VO> listViewVo;
	private List<Base_monster_copy> listCopy;
	private List<Base_monster> listMonster;
	private int currNum = 1;


	#region 初始化
	protected override void Awake() {
		// Set here and cleared in OnDestroy.
		instances = this;

		// Removed again in OnDestroy; otherwise these events would keep calling a destroyed view.
		DataPort.monsterC.onValueChangedInfo += ChangeValue;
		DataPort.monsterC.onValueChangedMonster += ChangeMonsterNum;

		prefabTitle.gameObject.SetActive (false);
		prefabInfo.gameObject.SetActive (false);
		tableView.delegateNumberOfCells = delegateNumberOfCells;
		tableView.delegateSizeOfIndex = delegateSizeOfIndex;


		tableView.delegateIdentifierOfIndex = delegateIdentifierOfIndex;
		tableView.delegateTransformOfIndex = delegateTransformOfIndex;
	}

	void Start() {
		updataUI();
		tableView.ReloadData (-1, false);
		ChangeValue (null);
	}

	void updataUI() {
		// Database rows are fetched only on the first call; later calls only regroup them.
		if(listCopy == null) {
			listCopy = DBManager.I.DBH.SelectDB<Base_monster_copy>("base_monster_copy", "type=1 and pass=1");
		}
		if(listMonster == null) {
			listMonster = DBManager.I.DBH.SelectDB<Base_monster>("base_monster", "1");
		}
		Dictionary<int, List<Base_monster>> currData = new Dictionary<int, List<Base_monster>>();
		for(int i = 0; i < listMonster.Count; i++) {
			if(currData.ContainsKey(listMonster[i].chapter)) {
				currData[listMonster[i].chapter].Add(listMonster[i]);
			}else {
				List<Base_monster> ls = new List<Base_monster>();
				ls.Add (listMonster[i]);
				currData.Add (listMonster[i].chapter,ls);
			}
		}
		listViewVo = new List<MonsterCardListView_VO>();
		// Chapters are sorted by key before the loop below walks Keys.
		currData = currData.OrderBy(p => p.Key).ToDictionary (o => o.Key, o => o.Value); 
		foreach(int key in currData.Keys) {
			// Every chapter needs a copy row whose part equals it, because _bmc is dereferenced
			// right away.
			Base_monster_copy _bmc = listCopy.Find(p=>p.part == key);
			 // Two rows per chapter, typeOf 1 for the title and 2 for its monsters, so chapters 1
			 // and 3 give four rows.
			 listViewVo .Add (new MonsterCardListView_VO(1 ,null,_bmc.chapterName));    //标题
			 listViewVo .Add (new MonsterCardListView_VO(2 ,currData[key],_bmc.chapterName));    //物品
		}
	}
	#endregion

	void ChangeValue (User_monster_info obj)    //侍魂点数量改变
	{
		txt_num.text = Func.NumAddUint (DataPort.monsterC.userInfo != null ? DataPort.monsterC.userInfo.num : 0);
	}
	void ChangeMonsterNum (User_monster obj)    //侍魂数量改变
	{
		updataUI ();
		tableView.ReloadData(-2,false);
	}
	#region 点击事件
	public void onClickClose() {
		MainController.CloseUIToView("MonsterCardList");
	}
	#endregion

	void OnDestroy() {
		instances = null;
		DataPort.monsterC.onValueChangedInfo -= ChangeValue;
		DataPort.monsterC.onValueChangedMonster -= ChangeMonsterNum;
	}
	#region 列表相关
	int delegateNumberOfCells(TableView t) {
		return listViewVo.Count;
	}
	float delegateSizeOfIndex(TableView t, int i) {
		return listViewVo[i].height;
	}
	string delegateIdentifierOfIndex(TableView t, int i){
		// Giving "M_Cell1" and "M_Cell2" as identifiers keeps title cells and item cells from
		// being reused for each other.
		return "M_Cell" + listViewVo[i].typeOf;
	}
	RectTransform delegateTransformOfIndex(TableView t, int i) {
		// A dequeued cell is reused when there is one. Otherwise a clone is made from the prefab
		// for this type, and since Awake hid the prefabs, the clone is activated.
		RectTransform findCell = t.DequeueReusabelCell (i);
		int typeOf = listViewVo[i].typeOf;
		if(findCell == null) {
			if(typeOf == 1) {     //标题
				findCell = Instantiate (prefabTitle)as RectTransform;						
			}else if(typeOf == 2) {     //物品
				findCell = Instantiate (prefabInfo)as RectTransform;						
			}
			findCell.gameObject.SetActive (true);
		}
		MonsterCardListCell mcCell = findCell.GetComponent <MonsterCardListCell>();
		if(mcCell) {
			mcCell.setData (listViewVo[i]);
		}
		return findCell;
	}
	#endregion
}
