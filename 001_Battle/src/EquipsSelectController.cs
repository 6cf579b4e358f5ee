/*
 * Grid of items and equips that can be used as strengthen material; it tracks how many of each are
 * picked and reports through callbacks. UpdateUI rebuilds DataList from equip balls and, for
 * EquipStrengthenType1 only, from GetUserEquipList(0). dicCellNum holds the picked count per row
 * id and listSelectCommonCellData holds the picked rows; both outlast UpdateUI and are emptied
 * only by ClearAndUpdate. Taps pass through beforeAddEquip and limitNum before reaching
 * OnClickAddMaterial or OnClickMaxMaterial, while AddMaterialNum changes the counts.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using LitJson;
using M;
using M.Common;

public class EquipsSelectController : GridDataListController<EquipMaterialCellVo> {

    [SerializeField]
    GameObject EquipsNon;

	public Action OnClickGoToLevel;
	public Action<EquipMaterialCell> OnClickAddMaterial;
	public Action<EquipMaterialCellVo> OnClickClearMaterial;
	public Action<EquipMaterialCell> OnClickMaxMaterial;
	public OnBeforAddEquip beforeAddEquip;
	
	///// <summary>
	///// 默认数据列表（用户数据：材料道具/装备 自定数据：一键狗粮、绑钻）
	///// </summary>
	[HideInInspector] 
	public List<EquipMaterialCellVo> DataList
	{
		get{
			if(dataList == null){
				dataList = new List<EquipMaterialCellVo>();
			}
			return dataList;
		}
		set{
			dataList = value;
		}
	}
    public List<EquipMaterialCellVo> ListSelectCommonCellData
    {
        get
        {
            return listSelectCommonCellData;
        }
    }

	protected List<EquipMaterialCellVo> listSelectCommonCellData = new List<EquipMaterialCellVo>();// 选中公共数据列表
	/// <summary>
	/// Keyed by row id ("item_&lt;id&gt;" or "equip_&lt;id&gt;"); UpdateUI adds new keys with 0 and
	/// never removes any, so counts survive rebuilds.
	/// </summary>
	protected Dictionary<string,int> dicCellNum = new Dictionary<string, int>();
	public int curEquipType = -1;
	/// <summary>
	/// -1 means no cap; any other value caps how many distinct rows can be picked, each with a
	/// count of 1.
	/// </summary>
	public int limitNum = -1;
    /// <summary>
    /// -1 until the first non-tutorial reload, which keeps the scroll position; later reloads jump
    /// to the top unless the table is disabled.
    /// </summary>
    private int roloadType = -1;
	
	protected override void OnAfterShow()
	{
		base.OnAfterShow();
		UpdateUI(curEquipType);
	}

    protected override void Awake()
    {
        base.Awake();
        // During the tutorial the table is stopped and disabled so it cannot scroll.
        if (TeachStepManage.IsTeach())
        {
            tbView.StopMovement();
            tbView.enabled = false;
        }
    }

    public void SetUIStatus(bool value)
    {
        EquipsNon.SetActive(value);        
        tbView.gameObject.SetActive(!value);
    }

	/// <summary>
	/// 更新界面 剔除已经选择的物品
	/// </summary>
	public void UpdateUI(int curEquipType = -1){
		this.curEquipType = curEquipType;
		DataList.Clear();

		List<User_equip> ue_list = null;
		switch(VersionInit.Instance.versionVo.equipStrengthenType){
		case VersionEnum.EquipStrengthenType.EquipStrengthenType1:
			ue_list = DataPort.equip.GetUserEquipList (0);
			break;
		case VersionEnum.EquipStrengthenType.EquipStrengthenType2:
			ue_list = new List<User_equip>();
			break;

		}

		List<User_item> user_item_list = DataPort.item.GetAllEquipBalls ();

		// 排序
		List<int> types = new List<int>(GameConfig.SORT_EQUIPS);
		int index_equip = types.FindIndex((int d)=>{return d == curEquipType;});
		if(index_equip!=-1){
			int f_t = types[0];
			types[0] = curEquipType;
			types[index_equip] = f_t;
		}
		types.Insert(0,0);
        List<User_equip> arr = null;
        List<User_item> arr2 = null;
	    List<EquipMaterialCellVo> list_temp_item = new List<EquipMaterialCellVo>();
        List<EquipMaterialCellVo> list_temp_equ = new List<EquipMaterialCellVo>();
		for (int i = 0; i < types.Count; i++) {
            // Items whose property type equals this type, with the highest quality first.
            arr2 = user_item_list.FindAll((d) => {
                JsonData data = d.BaseItem.propertyData;
                return (int)data["type"] == types[i];
            });
			if(arr2 != null){

                arr2.Sort(delegate (User_item x, User_item y)
                {
                    return y.BaseItem.quality.CompareTo(x.BaseItem.quality);                  
                });

                for (int j = 0; j < arr2.Count; j++)
                {
                    User_item ui = arr2[j];
                    EquipMaterialCellVo emcd = new EquipMaterialCellVo();
                    emcd.id = "item_" + ui.id.ToString();	// 唯一ID
                    CommonCellData csd = new CommonCellData(ui);
                    emcd.commonCellData = csd;
                    list_temp_item.Add(emcd);

                    if (!dicCellNum.ContainsKey(emcd.id))
                    {
                        dicCellNum.Add(emcd.id, 0);
                    }
                }
            }

			// Equips of this type, in the order given by CompareToEquipExp.
			arr = ue_list.FindAll((d)=>{return d.BaseEquip.type == types[i];});
			arr.Sort(delegate(User_equip left, User_equip right) {
				return DataPort.equip.CompareToEquipExp(left,right);
			});
			if(arr != null){
				for(int j = 0;j<arr.Count;j++){
					User_equip ue = arr[j];
					EquipMaterialCellVo emcd = new EquipMaterialCellVo();
					emcd.id = "equip_"+ue.id;	// 唯一ID
					CommonCellData csd = new CommonCellData(ue);
					emcd.commonCellData = csd;
					list_temp_equ.Add(emcd);

					if(!dicCellNum.ContainsKey(emcd.id)){
						dicCellNum.Add(emcd.id,0);
					}
				}
			}

		}
        // All items come before all equips, and each group keeps the type order.
        if (list_temp_item.Count > 0)
        {
            DataList.AddRange(list_temp_item);
        }
        if (list_temp_equ.Count > 0)
        {
            DataList.AddRange(list_temp_equ);
        }

        if (TeachStepManage.IsTeach())
        {
            tbView.ReloadData(TableView.ReloadPosition.LeaveAsItIs, false);
        }
        else
        {
            if (roloadType == -1)
            {
                tbView.ReloadData(TableView.ReloadPosition.LeaveAsItIs, false);
                roloadType = 0;
            }
            else if (!tbView.enabled)
            {
                tbView.ReloadData(TableView.ReloadPosition.LeaveAsItIs, false);
            }
            else
            {
                tbView.ReloadData(TableView.ReloadPosition.Top, false);
            }
        }
	}
	
    // 快速前往材料副本
	public void GoToLevelFunc(){
		if (OnClickGoToLevel != null) {
			OnClickGoToLevel();
		}
	}
	
	protected override void OnNewCell (RectTransform cell,int i)
	{
		base.OnNewCell (cell,i);
        EquipMaterialCell tc = cell.GetComponent<EquipMaterialCell>();
		tc.onAddNum = OnAddMaterialNum;
		tc.onClearNum = OnClearMaterialNum;
	}
	
	protected override void OnUpdateCell (RectTransform cell, int i) {
		base.OnUpdateCell (cell, i);
		EquipMaterialCell tc = cell.GetComponent<EquipMaterialCell>();
		tc.Data = DataList[i];
		// A reused cell gets its badge back from dicCellNum; UpdateUI makes sure each row it built
		// has a key.
		tc.SetSelectNumber (dicCellNum[tc.Data.id]);
	}
	
	/// <summary>
	/// 点击材料
	/// </summary>
	void OnAddMaterialNum(EquipMaterialCell tc){
		if (beforeAddEquip != null) {
			if(beforeAddEquip(tc)){
				if(limitNum == -1){
					if(OnClickAddMaterial!=null){
						OnClickAddMaterial(tc);
					}
				}else{
					if(limitNum!=-1 
					   && listSelectCommonCellData.Count + 1 <= limitNum){
						if(OnClickAddMaterial!=null){
							OnClickAddMaterial(tc);
						}
					}else{
						if(OnClickMaxMaterial != null){
							OnClickMaxMaterial(tc);
						}
					}
				}
			}
		}else{
			if(limitNum == -1){
				if(OnClickAddMaterial!=null){
					OnClickAddMaterial(tc);
				}
			}else{
				if(limitNum!=-1 
				   && listSelectCommonCellData.Count + 1 <= limitNum){
					if(OnClickAddMaterial!=null){
						OnClickAddMaterial(tc);
					}
				}else{
					if(OnClickMaxMaterial != null){
						OnClickMaxMaterial(tc);
					}
				}
			}

		}
	}

    /// <summary>
    /// Without a cap the count rises by one up to commonCellData.num (at 5 of 5 it returns false
    /// with no change); the row joins the selection once, and true is returned even if it was
    /// already there. With a cap the count is set to 1, and true is returned only when a new row is
    /// added.
    /// </summary>
    public bool AddMaterialNum(EquipMaterialCell tc)
    {
		if (limitNum == -1) {
			string tc_id = tc.Data.id;
			int currMaterialNum = dicCellNum[tc_id] + 1;
			if (currMaterialNum <= tc.Data.commonCellData.num) {
				dicCellNum[tc_id] = currMaterialNum;
                
			} else {
				return false;	// 已经选择理论最大次数
			}
			tc.SetSelectNumber (dicCellNum [tc_id]);

			int ind = listSelectCommonCellData.FindIndex (delegate(EquipMaterialCellVo d) {
				return d.id == tc.Data.id;
			});
			if (ind == -1) {
                
				listSelectCommonCellData.Add (tc.Data);
			}
            return true;
		} else {
			if(limitNum!=-1 && listSelectCommonCellData.Count + 1 <= limitNum){	// 规定选中个数（比如进化3个装备选择）
				string tc_id = tc.Data.id;
				dicCellNum[tc_id] = 1;
				tc.SetSelectNumber (1);
				int ind = listSelectCommonCellData.FindIndex (delegate(EquipMaterialCellVo d) {
					return d.id == tc.Data.id;
				});
				if (ind == -1) {
					listSelectCommonCellData.Add (tc.Data);
					return true;
				}
			}
		}
        return false;

    }

    /// <summary>
    /// The count drops to 0, and OnClickClearMaterial fires only if the row was selected.
    /// </summary>
    void OnClearMaterialNum(EquipMaterialCell tc)
    {
        string tc_id = tc.Data.id;
        dicCellNum[tc_id] = 0;
        tc.SetSelectNumber(0);
        int ind = listSelectCommonCellData.FindIndex(delegate(EquipMaterialCellVo d)
        {
            return d.id == tc.Data.id;
        });
        if (ind != -1)
        {
            listSelectCommonCellData.RemoveAt(ind);

            if (OnClickClearMaterial != null)
            {
                OnClickClearMaterial(tc.Data);
            }
        }
    }

	/// <summary>
	/// 一键清除
	/// </summary>
	public void OnClickOneClear(){
		ClearAndUpdate (-1);
	}
	
	/// <summary>
	/// 清除选中的所有对象
	/// </summary>
	public void ClearAndUpdate(int curEquipType = -1){
		listSelectCommonCellData.Clear ();
		dicCellNum.Clear ();
		UpdateUI (curEquipType);
	}
	
	public override void OnDestroy ()
	{
		// Drops the selection and every callback; dicCellNum is left as it is.
		base.OnDestroy ();
		if(listSelectCommonCellData!=null){
			listSelectCommonCellData.Clear();
		}
		OnClickAddMaterial = null;
		OnClickClearMaterial = null;
		OnClickMaxMaterial = null;
		OnClickGoToLevel = null;
		beforeAddEquip = null;
	}
	
	public delegate bool OnBeforAddEquip(EquipMaterialCell ue);
}
