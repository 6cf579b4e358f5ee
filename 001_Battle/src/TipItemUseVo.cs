/*
 * Holds the data for an item-use dialog: titles, info, award string, dialog type, counts, confirm
 * label and enter and cancel callbacks, with btnLowNumGrey visible only within its assembly.
 */
using UnityEngine;
using UnityEngine.UI;

public class TipItemUseVo
{

    public string title = string.Empty;
    public string title2 = string.Empty;
    public string info = string.Empty;
    public string award = string.Empty;
    public TipDialogVoType type;
    public int num;
    public int hasNum;
    public string enterBtnName = string.Empty;
    public System.Action onCancel;
    public System.Action onEnter;
    internal bool btnLowNumGrey;
}
