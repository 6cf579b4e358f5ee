/*
 * Monster catalogue entry cell. It shows a level requirement while locked and opens the
 * MonsterCard view once unlocked. Its sort members report the cell as never open, so it always
 * gets status 2, and its sort value of 99 places it after the other status-2 cells.
 */
using UnityEngine;


public class Cell_ActivMonster : MonoBehaviour, IGuildPlay_Cell, ICellSort {

    [SerializeField]
    LanguageLabel txt_Num;
    [SerializeField]
    LanguageLabel txt_info;

    Base_openFunc openfuncData;
    void Awake() {
        openfuncData = OpenFunc.OpenDB(BtnFuncCellType.m魔物图鉴);
        setData();
    }

    /// <summary>
    /// 设置文本显示
    /// </summary>
    public void setData() {
        int lv;
        // The level label appears only while the function is locked. Once open, the label is
        // hidden instead of showing a count.
        if (!OpenFunc.IsOpen(BtnFuncCellType.m魔物图鉴, out lv)) {
            txt_Num.text = Language.Get(58, new string[] { lv.ToString() });
            txt_Num.gameObject.SetActive(true);
        } else {
            txt_Num.gameObject.SetActive(false);
        }
        txt_info.text = Language.Get(43035);
    }

    /// <summary>
    /// 监听按钮
    /// </summary>
    public void onClick() {
        int lv;
        int lv1;
        // The two-output check chooses the tip. A nonzero lv uses message 58 with that level;
        // otherwise a nonzero lv1 uses message 57. If both are 0, the tip text stays empty.
        if (!OpenFunc.IsOpen(BtnFuncCellType.m魔物图鉴,out lv, out lv1)) {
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

        MainController.OpenUI("MonsterCard", null, null, false, false, null);
        MainController.CloseUIToView("CopyActivPanel", true, false, false);
    }

    public int openLv() {
        int data;
        OpenFunc.IsOpen(BtnFuncCellType.m魔物图鉴, out data);
        return data;
    }

    public int openfuncID() {
        if (openfuncData != null) {
            return openfuncData.id;
        }
        return 0;
    }

    public bool IsTimeOpen() {
        return false;
    }

    public int GetSort() {
        return 99;
    }

    /// <summary>
    /// Returns false whatever the function's real state; onClick does its own check.
    /// </summary>
    public bool IsOpen() {
        return false;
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
