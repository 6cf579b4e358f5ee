/*
 * One selectable material slot in a grid: it shows a CommonCell icon, a picked-count badge and a
 * clear button, and passes taps to its owner through onAddNum and onClearNum. The icon cell is
 * built on the first UpdateUI and only rebound after that.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class EquipMaterialCell : UIDataController<EquipMaterialCellVo> {
	public Action<EquipMaterialCell> onAddNum;		// 添加数量
	public Action<EquipMaterialCell> onClearNum;		// 清空数量
	
	
	[SerializeField] private Text txtNum;
	[SerializeField] private GameObject btnClear;
	
	CommonCell cCell;
	
	public override void UpdateUI () {
		base.UpdateUI ();
		if(cCell == null){
			cCell = CommonCell.Create(transform);
			// Moved to the first child so the badge and clear button, as later siblings, draw on
			// top of the icon.
			cCell.transform.SetAsFirstSibling();
			cCell.onPointerClick = OnCommonCellClick;
			cCell.Data = Data.commonCellData;
		}else{
			cCell.Data = Data.commonCellData;
		}
	}

    /// <summary>
    /// Returns the source object behind the shown icon, or null if the cell, its data or the origin
    /// object is missing.
    /// </summary>
    public object GetData()
    {
        if (cCell == null)
        {
            return null;
        }

        if (cCell.Data == null)
        {
            return null;
        }

        if (cCell.Data.originData == null)
        {
            return null;
        }

        return cCell.Data.originData;
    }

	// 设置当前选择数量
	public void SetSelectNumber(int num){
        // A count of 0 hides the badge's parent and the clear button and leaves the old text in
        // txtNum; any other count shows both with the formatted number. Objects are only toggled
        // when their state differs.
        bool visiable = false;
        if (num == 0)
        {
            visiable = false;
        }
        else
        {
            visiable = true;
            txtNum.text = Func.Obj2StringNumber(num);
        }

        GameObject txtNumParent = txtNum.transform.parent.gameObject;
        if (visiable != txtNumParent.activeSelf)
        {
            txtNum.transform.parent.gameObject.SetActive(visiable);
        }

        if (visiable != btnClear.activeSelf)
        {
            btnClear.SetActive(visiable);
        }
		
	}
	
	// 点击添加材料
	void OnCommonCellClick(CommonCell c){
		if(onAddNum != null){
            // The tutorial step and the weak tip advance only when a handler is attached, and
            // before that handler runs.
            Teach.StepNext(-1, -1);
            WeakTip.onClickBtnNext(this.gameObject,"equipMaterial");
			onAddNum(this);
		}
	}
	
	// 清空选择数量
	public void OnClearNumButtonClick(){
		if (onClearNum != null) {
			onClearNum(this);
		}
	}
	
	void OnDestroy()
	{
		// Frees the icon, drops the row's item reference and unhooks both callbacks.
		if(cCell!=null)
			cCell.Clear();
		if(Data!=null)
			Data.Destroy();
		onAddNum = null;
		onClearNum = null;
	}
}
