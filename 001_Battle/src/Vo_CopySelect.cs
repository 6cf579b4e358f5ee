/*
 * Builds the selection data passed to the copy screens. Vo_CopySelect names a chapter and a pass
 * type, optionally with a target copy or an activity target. Vo_CellCopy pairs a user record with
 * its base row for either a normal or an activity copy. Constructors that start from an id or a
 * base row search the matching GetCopyAll list by copyID and leave the user record null when
 * nothing matches.
 */
using UnityEngine;

public class Vo_CopySelect
{
    public int chapterID = 1;

    //所属的分类  1普通副本  2精英副本
    public int typePass = 1;

    /// <summary>
    /// 跳转指定副本参数
    /// </summary>
    public OrderCopyVo orderVo = null;
    public OrderActivCopyVo orderActivVo = null;

    public Vo_CopySelect(int _chapterID, int _typePass, OrderCopyVo _orderVo = null)
    {
        chapterID = _chapterID;
        typePass = _typePass;
        orderVo = _orderVo;
    }

    public Vo_CopySelect(OrderCopyVo _orderVo)
    {
        orderVo = _orderVo;
        if (_orderVo != null)
        {
            chapterID = _orderVo.id_chapter;
            typePass = orderVo.partType;
        }
    }

    /// <summary>
    /// The cid setter of OrderCopyVo looks up the chapter and part type, so an unknown or
    /// non-positive cid leaves chapterID at -1 and typePass at 1.
    /// </summary>
    public Vo_CopySelect(int _cid)
    {
        orderVo = new OrderCopyVo();
        orderVo.cid = _cid;
        if (orderVo != null)
        {
            chapterID = orderVo.id_chapter;
            typePass = orderVo.partType;
        }
    }

    /// <summary>
    /// chapterID and typePass keep their defaults of 1 here.
    /// </summary>
    public Vo_CopySelect(OrderActivCopyVo _orderActivVo)
    {
        orderActivVo = _orderActivVo;
        orderVo = null;
    }
}

public class Vo_CellCopy
{
    public User_copy dataUser;
    public Base_copy dataBase;
    /// <summary>
    /// Set by the caller; the ready-fight panel uses it to show its top bar, close the main camera
    /// and close the battle scene on exit.
    /// </summary>
    public bool isFightClick;
    
    /// <summary>
    /// baseData is read from the user record at once, so _userData must not be null.
    /// </summary>
    public Vo_CellCopy(User_copy _userData)
    {
        dataUser = _userData;
        dataBase = dataUser.baseData;
    }

    public Vo_CellCopy(Base_copy _baseData)
    {
        dataBase = _baseData;
        var allCopys = DataPort.copy.GetCopyAll();
        for (int i = 0; i < allCopys.Count; i++)
        {
            if (dataBase.id == allCopys[i].copyID)
            {
                dataUser = allCopys[i];
                break;
            }
        }
    }

    // 活动副本用
    public User_copyActivity dataUserActiv;
    public Base_copyActivity dataBaseActiv;
    
    public Vo_CellCopy(User_copyActivity _userData)
    {
        dataUserActiv = _userData;
        dataBaseActiv = dataUserActiv.baseData;
    }

    public Vo_CellCopy(Base_copyActivity _baseData)
    {
        dataBaseActiv = _baseData;
        var allCopys = DataPort.copyAct.GetCopyAll();
        for (int i = 0; i < allCopys.Count; i++)
        {
            if (dataBaseActiv.id == allCopys[i].copyID)
            {
                dataUserActiv = allCopys[i];
                break;
            }
        }
    }

    /// <summary>
    /// Only one pair of fields is filled, chosen by isActiv; if no record has this cid, both fields
    /// of that pair stay null.
    /// </summary>
    public Vo_CellCopy(int cid, bool isActiv)
    {
        if (isActiv)
        {
            var allCopys = DataPort.copyAct.GetCopyAll();
            for (int i = 0; i < allCopys.Count; i++)
            {
                if (cid == allCopys[i].copyID)
                {
                    dataUserActiv = allCopys[i];
                    dataBaseActiv = dataUserActiv.baseData;
                    break;
                }
            }
        }
        else
        {
            var allCopys = DataPort.copy.GetCopyAll();
            for (int i = 0; i < allCopys.Count; i++)
            {
                if (cid == allCopys[i].copyID)
                {
                    dataUser = allCopys[i];
                    dataBase = dataUser.baseData;
                    break;
                }
            }
        }
    }
}
