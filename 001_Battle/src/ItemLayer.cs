using UnityEngine;

/// <summary>
/// 道具层
/// </summary>
public class ItemLayer : MonoBehaviour, IItemCells
{
    /// <summary>
    /// 道具体
    /// </summary>
    public ItemCell itemCell { get; set; }

    /// <summary>
    /// 是否有装备
    /// </summary>
    public bool Cell
    {
        // This relies on Unity's implicit bool conversion, so a destroyed cell also reads as
        // false.
        get
        {
            return itemCell;
        }
    }

    /// <summary>
    /// 当前是否是灰色
    /// </summary>
    public bool IsGrey 
	{
		// This throws if called before a cell exists.
		get 
		{
			return itemCell.IsGrey;
		}
	}

    /// <summary>
    /// The cell is spawned as soon as the layer wakes up. Every wrapper member below assumes Init
    /// has run.
    /// </summary>
    void Awake()
    {
        Init();
    }

    /// <summary>
    /// Calling Init again is harmless, because an existing cell is kept.
    /// </summary>
    public void Init()
    {
        if (itemCell == null)
        {
            itemCell = ItemCell.CreateItem(GetComponent<RectTransform>());
        }
    }

    #region IItemCells method

    /// <summary>
    /// 设置道具大小
    /// </summary>
    /// <param name="width"></param>
    public void SetBorder(int width)
    {
        itemCell.SetBorder(width);
    }

    /// <summary>
    /// 设置按钮开关
    /// </summary>
    /// <param name="enabled"></param>
    public void SetButtonEnabled(bool enabled)
    {
        itemCell.SetButtonEnabled(enabled);
    }

    /// <summary>
    /// 更新当前数据
    /// </summary>
    public void UpdateData()
    {
        itemCell.UpdateData();
    }

    public void OnClick()
    {
        itemCell.OnClick();
    }

    /// <summary>
    /// 设定是否需要提示
    /// </summary>
    /// <param name="tip"></param>
    public void SetTip(bool tip, bool isUseTweener = true)
    {
        itemCell.SetTip(tip, isUseTweener);
    }

    /// <summary>
    /// 灰色 | 加暗设置
    /// </summary>
    /// <param name="grey"></param>
    /// <param name="black"></param>
    public void SetGrey(bool grey, bool black = true)
    {
        itemCell.SetGrey(grey, black);
    }

    /// <summary>
    /// 点击回调
    /// </summary>
    public ItemCell.OnClickItemCell delegateOnClick
    {
        set
        {
            itemCell.delegateOnClick = value;
        }
        get
        {
            return itemCell.delegateOnClick;
        }
    }

    /// <summary>
    /// 设置数据
    /// </summary>
    public ItemData Data
    {
        set
        {
            itemCell.Data = value;
        }
        get
        {
            return itemCell.Data;
        }
    }

    /// <summary>
    /// 出战标记
    /// </summary>
    public bool isNeedTeamSign
    {
        set
        {
            itemCell.isNeedTeamSign = value;
        }
        get
        {
            return itemCell.isNeedTeamSign;
        }
    }

    /// <summary>
    /// 返回道具是否被装备
    /// </summary>
    public bool EquipSign
    {
        get
        {
            return itemCell.EquipSign;
        }
    }

    /// <summary>
    /// 装备标记
    /// </summary>
    public bool isNeedEquipSign
    {
        set
        {
            itemCell.isNeedEquipSign = value;
        }
        get
        {
            return itemCell.isNeedEquipSign;
        }
    }

    /// <summary>
    /// 干掉itemCell 里的TxtAmount
    /// </summary>
    public void HiddenTxtAmount()
    {
        itemCell.HiddenTxtAmount();
    }
	
	/// <summary>
	/// 存储一个缓存数据
	/// </summary>
	public void IsShowTxtAmount(bool flag = false)
	{
		itemCell.IsShowTxtAmount(flag);
	}
    #endregion
}
