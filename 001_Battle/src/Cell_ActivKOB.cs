/*
 * Drives the entry cell for the w王者之战 feature. setData shows the level requirement while the
 * feature is locked, sets text 372, and schedules DelaySet 0.1 s later. There
 * DataPort.kingOfBattle.FsOpen decides whether the whole cell stays visible. onClick reports the
 * missing requirement or opens KingOfBattle and closes CopyActivPanel. The sort and status members
 * follow OpenFunc alone.
 */
using UnityEngine;

using UnityEngine.UI;

/// <summary>
/// 王者之战
/// </summary>
public class Cell_ActivKOB : MonoBehaviour, IGuildPlay_Cell, ICellSort
{

    [SerializeField]
    private LanguageLabel txt_Num;
    [SerializeField]
    private LanguageLabel txt_info;

    //数据
    private Base_openFunc openfuncData;

    void Awake()
    {
        openfuncData = OpenFunc.OpenDB(BtnFuncCellType.w王者之战);
        setData();
    }

    public void setData()
    {
        int needNum = 0;
        if (!OpenFunc.IsOpen(BtnFuncCellType.w王者之战, out needNum))
        {
            txt_Num.text = Language.Get(58, new string[] { needNum.ToString() }, '#');
            txt_Num.gameObject.SetActive(true);
        }
        else
        {
            txt_Num.gameObject.SetActive(false);
        }
        // Invoke finds the method by its name string, so renaming DelaySet silently stops this
        // check.
        this.Invoke("DelaySet", 0.1f);
        txt_info.text = Language.Get(372);
    }

    void DelaySet()
    {
        //开放判断
        if (DataPort.kingOfBattle.FsOpen != -1)
        {
            if (DataPort.kingOfBattle.FsOpen == 1)
            {
                Func.SetGrey(this.gameObject, false,true);
                this.gameObject.SetActive(true);
            }
            else
                this.gameObject.SetActive(false);
        }
    }

    public void onClick()
    {
        int needNum = 0;
        int needNum2 = 0;
        if (!OpenFunc.IsOpen(BtnFuncCellType.w王者之战, out needNum, out needNum2))
        {
            string str = string.Empty;
            if (needNum != 0)
            {
                str += Language.Get(58, new string[] { needNum.ToString() }, '#');
            }
            // Text 57 with needNum2 is used only when no level requirement is reported, so the tip
            // holds a single message, possibly empty.
            if (needNum == 0 && needNum2 != 0)
            {
                str += Language.Get(57, new string[] { needNum2.ToString() }, '#');
            }
            DataPort.tip.ViewSys(str);
            return;
        }
        MainController.OpenUI("KingOfBattle");
        MainController.CloseUIToView("CopyActivPanel", true, false, false);
    }

    public int openLv()
    {
        int needNum = 0;
        OpenFunc.IsOpen(BtnFuncCellType.w王者之战, out needNum);
        return needNum;
    }

    public int openfuncID()
    {
        if (openfuncData != null)
        {
            return openfuncData.id;
        }
        return 0;
    }

    public bool IsTimeOpen()
    {
        return this.IsOpen();
    }


    public int GetSort()
    {
        return 11;
    }

    public bool IsOpen()
    {
        int needNum = 0;
        return OpenFunc.IsOpen(BtnFuncCellType.w王者之战, out needNum);
    }


    /// <summary>
    /// IsTimeOpen returns IsOpen, so only 0 or 2 are returned.
    /// </summary>
    public int GetCurStatus()
    {
        bool b1 = this.IsOpen();
        bool b2 = this.IsTimeOpen();
        if (b1 && b2) return 0;
        else if (b1 && !b2) return 1;
        else if (!b1 && !b2) return 2;
        else return 3;

    }
}
