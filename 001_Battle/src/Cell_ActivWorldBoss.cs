/*
 * World Boss entry cell. It fills its labels in Awake, shows an unlock message or opens the
 * WorldBoss view on click, and reports its ordering data through ICellSort.
 */
using UnityEngine;

public class Cell_ActivWorldBoss : MonoBehaviour, IGuildPlay_Cell, ICellSort {

    [SerializeField]
    LanguageLabel txt_Num;
    [SerializeField]
    LanguageLabel txt_info;

    Base_openFunc openfuncData;
    void Awake() {
        openfuncData = OpenFunc.OpenDB(BtnFuncCellType.s世界Boss);
        setData();
    }

    /// <summary>
    /// 设置文本显示
    /// </summary>
    public void setData() {
        int lv;
        if (!OpenFunc.IsOpen(BtnFuncCellType.s世界Boss, out lv)) {
            // While the function is locked, the label shows the required level; once open, the
            // label is hidden.
            txt_Num.text = Language.Get(58, new string[] { lv.ToString() }, '#');
            txt_Num.gameObject.SetActive(true);
        } else {
            txt_Num.gameObject.SetActive(false);
        }
        txt_info.text = Language.Get(23262);
    }

    /// <summary>
    /// 监听按钮
    /// </summary>
    public void onClick() {
        int lv;
        int lv1;
        // A nonzero lv gives message 58 with that level. Only when lv is 0 does a nonzero lv1 give
        // message 57, and with both at 0 an empty tip is shown.
        if (!OpenFunc.IsOpen(BtnFuncCellType.s世界Boss,out lv,out lv1)) {
            string s = string.Empty;
            if (lv != 0) {
                s = Language.Get(58, new string[] { lv.ToString() });
            }

            if (lv == 0 && lv1 != 0) {
                s = Language.Get(57, new string[] { lv1.ToString() });
            }
            DataPort.tip.ViewSys(s, false);
            return;
        }

        MainController.OpenUI("WorldBoss", null, null, false, false, null);
        MainController.CloseUIToView("CopyActivPanel", true, false, false);
    }

    public int openLv() {
        int lv;
        OpenFunc.IsOpen(BtnFuncCellType.s世界Boss, out lv);
        return lv;
    }

    public int openfuncID() {
        if (openfuncData != null) {
            return openfuncData.id;
        }
        return 0;
    }

    /// <summary>
    /// Always true, so GetCurStatus returns 0 when the function is open and 3 when it is locked.
    /// The sort value of 8 then orders the cell within that status.
    /// </summary>
    public bool IsTimeOpen() {
        return true;
    }

    public int GetSort() {
        return 8;
    }

    public bool IsOpen() {
        int lv;
        return OpenFunc.IsOpen(BtnFuncCellType.s世界Boss, out lv);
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
