/*
 * Tower entry cell. It shows the required level while the function is locked. When clicked after
 * unlocking, it opens TowerPanel under the copy screen's second container and closes back to the
 * activity panel.
 */
using UnityEngine;

public class Cell_ActivTower : MonoBehaviour, IGuildPlay_Cell, ICellSort {

    [SerializeField]
    LanguageLabel txt_Num;
    [SerializeField]
    LanguageLabel txt_info;

    Base_openFunc openfuncData;
    void Awake() {
        openfuncData = OpenFunc.OpenDB(BtnFuncCellType.t通天魔塔);
        setData();
    }

    /// <summary>
    /// 设置文本显示
    /// </summary>
    public void setData() {
        int lv;
        // The label is shown only while the function is locked, and it holds the level from
        // OpenFunc.
        if (!OpenFunc.IsOpen(BtnFuncCellType.t通天魔塔, out lv)) {
            txt_Num.text = Language.Get(58, lv.ToString());
            txt_Num.gameObject.SetActive(true);
        } else {
            txt_Num.gameObject.SetActive(false);
        }
        txt_info.text = Language.Get(43040);
    }

    /// <summary>
    /// 监听按钮
    /// </summary>
    public void onClick() {
        if (!IsOpen()) {
            DataPort.tip.ViewSys(Language.Get(58, openLv().ToString()), false);
            return;
        }
        // Without a Copy.single instance, the panel is opened with a null parent.
        MainController.OpenUI("TowerPanel", Copy.single != null ? Copy.single.ContainerPanel2.gameObject : null, null, false, false, null);
        MainController.CloseUIToView("CopyActivPanel", true, false, false);
    }

    public int openLv() {
        int lv;
        OpenFunc.IsOpen(BtnFuncCellType.t通天魔塔, out lv);
        return lv;
    }

    public int openfuncID() {
        if (openfuncData != null) {
            return openfuncData.id;
        }
        return 0;
    }

    /// <summary>
    /// Mirrors IsOpen, so GetCurStatus can only return 0 (open) or 2 (locked). GetSort's value of 9
    /// then orders the cell among others with the same status.
    /// </summary>
    public bool IsTimeOpen() {
        return IsOpen();
    }

    public int GetSort() {
        return 9;
    }

    public bool IsOpen() {
        int lv;
        return OpenFunc.IsOpen(BtnFuncCellType.t通天魔塔, out lv);
    }

    public int GetCurStatus() {
        bool isOpen = IsOpen();
        bool isTimeOpen = IsTimeOpen();
        if (isOpen && isTimeOpen) {
            return 0;
        } else if (isOpen && !isTimeOpen) {
            return 1;
        } else if (!isOpen && !isTimeOpen) {
            return 2;
        } else if (!isOpen && isTimeOpen) {
            return 3;
        }
        return 3;
    }
}
