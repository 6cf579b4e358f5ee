/*
 * Shows one pet as a CommonCell inside cont and passes each tap on it to a callback, with the pet
 * and this row's transform. A setData call before Start only stores the data, and Start then
 * builds the cell; later calls update the cell at once.
 */
using System;
using LitJson;
using UnityEngine;
using UnityEngine.EventSystems;
using DG.Tweening;
using UnityEngine.UI;

public class ResetHeroCell : MonoBehaviour
{
    /// <summary> 放cell的容器 </summary>
    [SerializeField]
    private Transform cont;

    private CommonCell cell;     

    private User_pet data;

    private Action<User_pet, Transform> CB;  

    /// <summary> 是否执行了start </summary>
    private bool isAwake = true;

    private void Awake()
    {

    }

    private void Start()
    {
        isAwake = false;
        updataUI();
    }

    /// <summary>
    /// 设置 宠物基本信息(适合复用)
    /// </summary>
    /// <param name="_data">宠物信息</param>
    /// <param name="_CB">点击回调</param>
    public void setData(User_pet _data, Action<User_pet, Transform> _CB)
    {
        data = _data;
        CB = _CB;

        if (isAwake)
        {
            isAwake = true;
            return;
        }

        updataUI();
    }

    //刷新UI
    private void updataUI()
    {
        if (data == null)
        {
            return;
        }
        
        // The cell is created once, and later calls only replace its data.
        if (cell == null)
        {
            cell = CommonCell.Create(cont, new CommonCellData(data, 0));            
            cell.onPointerClick = onPointerClick;
        }
        else
        {
            cell.Data = new CommonCellData(data, 0);
        }
    }

    private void onPointerClick(CommonCell obj)
    {
        // With no callback set, a tap does nothing.
        if (CB != null)
        {
            CB((User_pet)obj.Data.originData, transform); 
        }
    }

    private void OnDestroy()
    {
        // Clears the cell only if it was created.
        if (cell)
        {
            cell.Clear(); ;
        }
        CB = null;
    }
}
