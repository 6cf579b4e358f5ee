/*
 * A feature-entry cell that reports its open level through IGuildPlay_Cell. A nonzero
 * isOpenConfineLv replaces the level OpenFunc returns for type, and also serves as the sort key.
 */
using LitJson;
using UnityEngine;
using UnityEngine.UI;
using static GameCommon;

/// <summary>
/// 功能入口Cell表现
/// </summary>
public class IExchange_Cell : MonoBehaviour, IGuildPlay_Cell
{
    /// <summary>
    /// 为0时走功能开关判断
    /// 不为0时直接作为开放等级
    /// </summary>
    [SerializeField]
    private int isOpenConfineLv = 0;
    /// <summary>
    /// 功能类型
    /// </summary>
    [SerializeField]
    private BtnFuncCellType type = BtnFuncCellType.s商店;

    public int openLv()
    {
        int _isOpen = 0;
        if (isOpenConfineLv == 0)
        {
            OpenFunc.IsOpen(type, out _isOpen);
        }
        else
        {
            _isOpen = isOpenConfineLv;
        }
        return _isOpen;
    }

    public int openfuncID()
    {
        return 0;
    }

    public int SortB()
    {
        return isOpenConfineLv;
    }

    public bool IsOpen()
    {
        int level = 0;
        // IsOpen always asks OpenFunc, even when a fixed level is set.
        return OpenFunc.IsOpen(type, out level);
    }
}
