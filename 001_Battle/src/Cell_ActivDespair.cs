/*
 * Drives one entry cell in an activity list for the feature keyed j绝望之地 in OpenFunc. Awake caches
 * the feature's config row and fills the labels, and setData shows the level requirement (text 58)
 * only while the feature is locked. onClick either repeats that requirement as a tip or opens
 * TowerDespair inside Copy.single's ContainerPanel2 and closes CopyActivPanel. The remaining
 * members answer the list's sort and status queries.
 */
using UnityEngine;
using UnityEngine.UI;

public class Cell_ActivDespair : MonoBehaviour,IGuildPlay_Cell, ICellSort {
	[SerializeField]
	private LanguageLabel txt_Num;

	[SerializeField]
	private LanguageLabel txt_info;

    private Base_openFunc openfuncData;

    void Awake(){
        openfuncData = OpenFunc.OpenDB(BtnFuncCellType.j绝望之地);
		setData ();
	}
	
	public void setData(){
		int needNum = 0;
		if (!OpenFunc.IsOpen (BtnFuncCellType.j绝望之地, out needNum)) {
			txt_Num.text = Language.Get(58, new string[]{needNum.ToString()}, '#');
            txt_Num.gameObject.SetActive(true);
		} else {
			txt_Num.gameObject.SetActive(false);
		}
		txt_info.text = Language.Get(52006);
	}

	public void onClick(){
		if (!IsOpen()) {
			DataPort.tip.ViewSys(Language.Get(58, new string[]{openLv().ToString()}, '#'), false);
			return;
		}
		MainController.OpenUI("TowerDespair" , Copy.single != null ? Copy.single.ContainerPanel2.gameObject : null);
		MainController.CloseUIToView ("CopyActivPanel", true,false,false);
	}

    public int openLv()
    {
        int needNum = 0;
        OpenFunc.IsOpen(BtnFuncCellType.j绝望之地, out needNum);
        return needNum;
    }

    public int openfuncID()
    {
        if(openfuncData != null)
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
        return 10;
    }

    public bool IsOpen()
    {
        int needNum =0;
        return OpenFunc.IsOpen(BtnFuncCellType.j绝望之地, out needNum);
    }


    /// <summary>
    /// IsTimeOpen just returns IsOpen here, so b1 and b2 always agree and only 0 (open) or 2
    /// (locked) can come back; 1 and 3 never occur for this cell.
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
