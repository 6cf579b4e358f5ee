/*
 * Row data for one material slot: a unique id, the item shown and the picked count.
 */
using UnityEngine;

public class EquipMaterialCellVo
{
    public string id;
    public CommonCellData commonCellData;	// 显示物品
    public int selectNum;		// 选择数量
    
    public void Destroy()
    {
		commonCellData = null;
    }
}
