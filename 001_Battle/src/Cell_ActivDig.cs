/*
 * Drives the activity-list entry cell keyed b宝石矿区. setData compares the openLv of the
 * base_copyActivityDig row with id=1 against the player's level to decide whether to show the
 * requirement label (text 58). onClick repeats that check before opening CopyActiv_dig inside
 * Copy.single's ContainerPanel and closing CopyActivPanel. The sort and status members ask
 * OpenFunc instead, so the label and the click gate follow the table row while sorting and status
 * follow the open-function rules.
 */
using UnityEngine;
using M;
using DB;
using UnityEngine.UI;

public class Cell_ActivDig : MonoBehaviour, IGuildPlay_Cell, ICellSort
{

    [SerializeField]
    private LanguageLabel txt_Num;

    [SerializeField]
    private LanguageLabel txt_info;

    //数据
    Base_copyActivity_dig tDataDig;

    private Base_openFunc openfuncData;

    void Awake()
    {
        openfuncData = OpenFunc.OpenDB(BtnFuncCellType.b宝石矿区);
        setData();
    }

    public void setData()
    {
        // The row is fetched once and cached in tDataDig; later setData calls reuse it.
        if (tDataDig == null)
        {
            tDataDig = DBManager.I.DBH.SelectFirstDB<Base_copyActivity_dig>("base_copyActivityDig", "id=1", string.Empty);
        }
        if (tDataDig != null && tDataDig.openLv > DataPort.user.data.lv)
        {
            txt_Num.text = Language.Get(58, new string[] { tDataDig.openLv.ToString() }, '#');
            txt_info.gameObject.SetActive(true);
        }
        else
        {
            txt_Num.gameObject.SetActive(false);
        }

        txt_info.text = Language.Get(43030);
    }

    public void onClick()
    {
        // Example: openLv 30 at player level 25 shows text 58 with 30 and opens nothing.
        if (DataPort.user.data.lv < tDataDig.openLv)
        {
            DataPort.tip.ViewSys(Language.Get(58, new string[] { tDataDig.openLv.ToString() }, '#'));
            return;
        }
        MainController.OpenUI("CopyActiv_dig", Copy.single != null ? Copy.single.ContainerPanel.gameObject : null);
        MainController.CloseUIToView("CopyActivPanel", true, false, false);
    }

    public int openLv()
    {
        int needNum = 0;
        OpenFunc.IsOpen(BtnFuncCellType.b宝石矿区, out needNum);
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
        return 6;
    }

    public bool IsOpen()
    {
        int needNum = 0;
        return OpenFunc.IsOpen(BtnFuncCellType.b宝石矿区, out needNum);
    }


    /// <summary>
    /// IsTimeOpen returns IsOpen here as well, so only 0 or 2 occur.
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
