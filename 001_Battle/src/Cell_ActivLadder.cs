/*
 * Ladder entry cell in the activity list. Awake caches the function's config record and fills the
 * labels. A click opens the Ladder view only when the function is open and the refresh check
 * passes. The ICellSort members feed CopyActSortFunc, which orders cells by GetCurStatus and then
 * GetSort.
 */
using UnityEngine;


public class Cell_ActivLadder : MonoBehaviour, IGuildPlay_Cell, ICellSort {

    [SerializeField]
    LanguageLabel txt_Num;
    [SerializeField]
    LanguageLabel txt_info;
    Base_openFunc openfuncData;
    void Awake() {
        openfuncData = OpenFunc.OpenDB(BtnFuncCellType.j竞技场);
        setData();
    }

    /// <summary>
    /// 设置文本显示
    /// </summary>
    public void setData() {
        // When the function is locked, the label shows the required level from OpenFunc. When it
        // is open, the label shows a count label followed by the user's ladder count.
        int a = 0;
        if (!OpenFunc.IsOpen(BtnFuncCellType.j竞技场, out a)) {
            txt_Num.text = Language.Get(58, new string[] { a.ToString() });
        } else {
            txt_Num.text = Language.Get(43033) + DataPort.ladder.userLadder.count;
        }
        txt_info.text = Language.Get(43034);
    }

    /// <summary>
    /// 监听按钮
    /// </summary>
    public void onClick() {
        if (!IsOpen()) {
            DataPort.tip.ViewSys(Language.Get(58, new string[] { openLv().ToString() }), false);
            return;
        }
        // A true result from the refresh-time check blocks entry and shows a tip.
        if (DataPort.func.CheckRefreshTime("Ladder")) {
            DataPort.tip.ViewSys(Language.Get(23058), false);
            return;
        }
        MainController.OpenUI("Ladder", null, null, false, false, null);
        MainController.CloseUIToView("CopyActivPanel", true, false,false);
    }

    public int openLv() {
        int a = 0;
        OpenFunc.IsOpen(BtnFuncCellType.j竞技场, out a);
        return a;
    }

    public int openfuncID() {
        if (openfuncData != null) {
            return openfuncData.id;
        }
        return 0;
    }

    public bool IsTimeOpen() {
        return IsOpen();
    }

    public int GetSort() {
        return 7;
    }

    public bool IsOpen() {
        int a;
        return OpenFunc.IsOpen(BtnFuncCellType.j竞技场, out a);
    }

    /// <summary>
    /// IsTimeOpen here just repeats IsOpen, so this returns 0 when the function is open and 2 when
    /// it is not.
    /// </summary>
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
