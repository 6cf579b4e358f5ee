/*
 * Entry cell for the level-gated copy activities (Trap, Magic, Kill, Pig and Rune), chosen by the
 * serialized type. setData maps the type to its function, user activity record and config row. It
 * then fills the labels through onUpdataUI and sets the mask and open-day text through
 * UpdateIsOpen. The static OnValueChange event lets other code refresh every subscribed cell at
 * once. A click opens the activity list with the user record, and the ICellSort members report
 * open state and a fixed order for CopyActSortFunc.
 */
using System;
using System.Text;
using UnityEngine;
using TMPro;


public class Cell_ActivNormal : MonoBehaviour, IGuildPlay_Cell, ICellSort {

    [SerializeField]
    LanguageLabel txt_Num;
    [SerializeField]
    LanguageLabel txt_info;
    /// <summary>
    /// 期间屏蔽物触发，没有开启
    /// </summary>
    [SerializeField]
    GameObject obj_mask;
    /// <summary>
    /// 期间屏蔽物触发，没有开启文本
    /// </summary>
    [SerializeField]
    TextMeshProUGUI txt_open;

    [SerializeField]
    ActivNormalType type;

    /// <summary>
    /// User record for this activity, fetched by activity number. When it is null, onUpdataUI hides
    /// the whole cell.
    /// </summary>
    User_copyActNum dataUs;
    /// <summary>
    /// Config row for the record's chapter with pass=1. Its openLv gates both the label and clicks.
    /// </summary>
    Base_copyActivity dataBase;

    /// <summary>
    /// Shared by all instances. Each Awake adds its handler, so one invoke re-runs setData on every
    /// subscribed cell.
    /// </summary>
    public static Action OnValueChange = null;
    Base_openFunc openfuncData;

    void Awake() {
        setData();
        OnValueChange += onChangeValue;
    }

    void onChangeValue() {
        setData();
    }

    /// <summary>
    /// 设置文本显示
    /// </summary>
    void setData() {
        string sdata = string.Empty;
        BtnFuncCellType bt = BtnFuncCellType.None;
        // Activity numbers used here are Trap 3, Magic 1, Kill 2, Pig 4 and Rune 5. Any other type
        // keeps None and 0, and leaves dataUs and dataBase as the previous call set them.
        int copyType = 0;
        if (type == ActivNormalType.Trap) {
            bt = BtnFuncCellType.x小偷哥布林;
            openfuncData = OpenFunc.OpenDB(bt);
            dataUs = DataPort.copyAct.GetCopyNumBuyChapter(copyType = 3);
            sdata = Language.Get(43036);
        } else if (type == ActivNormalType.Magic) {
            bt = BtnFuncCellType.m魔法森林;
            openfuncData = OpenFunc.OpenDB(bt);
            dataUs = DataPort.copyAct.GetCopyNumBuyChapter(copyType = 1);
            sdata = Language.Get(43037);
        } else if (type == ActivNormalType.Kill) {
            bt = BtnFuncCellType.j剿灭余党;
            openfuncData = OpenFunc.OpenDB(bt);
            dataUs = DataPort.copyAct.GetCopyNumBuyChapter(copyType = 2);
            sdata = Language.Get(43038);
        } else if (type == ActivNormalType.Pig) {
            bt = BtnFuncCellType.y野猪大作战;
            openfuncData = OpenFunc.OpenDB(bt);
            dataUs = DataPort.copyAct.GetCopyNumBuyChapter(copyType = 4);
            sdata = Language.Get(43039);
        } else if (type == ActivNormalType.Rune) {
            bt = BtnFuncCellType.f符文之塔;
            openfuncData = OpenFunc.OpenDB(bt);
            dataUs = DataPort.copyAct.GetCopyNumBuyChapter(copyType = 5);
            sdata = Language.Get(197);
        }


        if (dataUs != null) {
            // Takes the first base_copyActivity row whose part equals the record's chapter and
            // whose pass is 1.
            dataBase = M.BaseISingleton<DB.DBManager>.I.DBH.SelectFirstDB<Base_copyActivity>("base_copyActivity", "part=" + dataUs.chapter + " and pass=1", string.Empty);
        }

        txt_info.text = sdata;
        onUpdataUI();

        // Receives the activity number, not the cell type. It only changes visibility, after
        // onUpdataUI has set the texts.
        UpdateIsOpen(bt, copyType);
    }

    /// <summary>
    /// Decides which of the count label, mask and open-day text are shown, based on the version's
    /// copyActivityTimeType. ShowTime always shows the count and hides the other two. OpenTime
    /// checks unlock state, the guide and the schedule. Any other setting changes nothing.
    /// </summary>
    void UpdateIsOpen(BtnFuncCellType bct, int type) {
        switch (VersionInit.Instance.versionVo.copyActivityTimeType) {
            case VersionEnum.CopyActivityOpenType.ShowTime:
                txt_Num.gameObject.SetActive(true);
                if (obj_mask != null) {
                    obj_mask.SetActive(false);
                }
                if (txt_open != null) {
                    txt_open.gameObject.SetActive(false);
                }
                break;
            case VersionEnum.CopyActivityOpenType.OpenTime:
                // A cell with no function type is treated as open: the count is shown and the mask
                // is hidden.
                if (bct != BtnFuncCellType.None) {
                    int lv;
                    if (OpenFunc.IsOpen(bct, out lv)) {
                        //屏幕蔽物是否开启(第一屏用了)
                        if (obj_mask != null) {
                            // tf becomes true only when the current main mission is received,
                            // still at status 0, and its weak-guide id equals this cell's mapped
                            // entry. In that case the cell is shown open regardless of schedule.
                            bool tf = false;
                            //是否是主线，如果是主线监听弱引导弱引导时监听按钮
                            User_mission own = DataPort.mission.GetCurrDoMission();
                            if (own != null && own.isReceive && own.status == 0) {
                                // Each activity maps to its guide entry; for example, Rune maps to
                                // mis符文扫荡 and Trap to mis天降宝藏, while Kill and Pig map to
                                // themselves.
                                BtnFuncCellType cell = BtnFuncCellType.None;
                                switch (bct) {
                                    case BtnFuncCellType.m魔法森林:
                                        cell = BtnFuncCellType.mis魔法森林;
                                        break;
                                    case BtnFuncCellType.x小偷哥布林:
                                        cell = BtnFuncCellType.mis天降宝藏;
                                        break;
                                    case BtnFuncCellType.j剿灭余党:
                                        cell = BtnFuncCellType.j剿灭余党;
                                        break;
                                    case BtnFuncCellType.y野猪大作战:
                                        cell = BtnFuncCellType.y野猪大作战;
                                        break;
                                    case BtnFuncCellType.f符文之塔:
                                        cell = BtnFuncCellType.mis符文扫荡;
                                        break;
                                }
                                // The guide lookup uses the openType from this function's config
                                // record.
                                int id = WeakTipManage.getWeakIDbuyMid(own.mid, (WeakTipType)openfuncData.openType);
                                if (id == (int)cell) {
                                    tf = true;
                                }
                            }
                            //通过持久表查找记录是否需要这个按钮显示出来
                            User_copyActivity_showGroup activity_showGroup = DataPort.copyAct.GetUserCopyActivityShowGroup(type);
                            // A show-group record means the activity follows a schedule. Outside
                            // its open time, the mask and message 296 with the GetWeeks text
                            // replace the count.
                            if (activity_showGroup != null) {
                                if (tf) {
                                    txt_open.gameObject.SetActive(false);
                                    obj_mask.SetActive(false);
                                    txt_Num.gameObject.SetActive(true);
                                } else {
                                    bool isOpen = DataPort.copyAct.IsTimeOpen(type);
                                    txt_Num.gameObject.SetActive(isOpen);
                                    string weeks = DataPort.copyAct.GetWeeks(activity_showGroup);
                                    obj_mask.SetActive(!isOpen);
                                    txt_open.text = Language.Get(296, weeks);
                                    txt_open.gameObject.SetActive(!isOpen);
                                }
                            } else {
                                // With no show-group record the activity is treated as always
                                // available: the count is shown, and the mask and open text are
                                // hidden.
                                obj_mask.SetActive(false);
                                txt_Num.gameObject.SetActive(true);
                                txt_open.gameObject.SetActive(false);
                            }
                        }
                    } else {
                        // When the function is locked by level, the mask and open text are hidden
                        // and the count label is left as it was.
                        if (obj_mask != null) {
                            obj_mask.SetActive(false);
                        }
                        if (txt_open != null) {
                            txt_open.gameObject.SetActive(false);
                        }
                    }
                } else {
                    txt_Num.gameObject.SetActive(true);
                    if (obj_mask != null) {
                        obj_mask.SetActive(false);
                    }
                    if (txt_open != null) {
                        txt_open.gameObject.SetActive(false);
                    }
                }
                break;
        }
    }


    /// <summary>
    /// 刷新文本
    /// </summary>
    public void onUpdataUI() {
        // Cleared first so that a hidden cell keeps no old count text.
        txt_Num.text = string.Empty;
        if (dataUs == null) {
            gameObject.SetActive(false);
            return;
        }

        // Example: with openLv 20 and user level 15, the label shows message 58 with 20. At level
        // 20 or above, it shows the count label followed by dataUs.num.
        if(dataBase != null && dataBase.openLv > DataPort.user.data.lv) {
            txt_Num.text = Language.Get(58, new string[] { dataBase.openLv.ToString() });
        } else {
            txt_Num.text = Language.Get(43033) + dataUs.num;
        }
    }

    /// <summary>
    /// 监听按钮
    /// </summary>
    public void onClick() {
        // Same level gate as the label, checked again so that a locked activity only shows a tip.
        if (dataBase != null && DataPort.user.data.lv < dataBase.openLv) {
            DataPort.tip.ViewSys(Language.Get(58, new string[] { dataBase.openLv.ToString() }), false);
            return;
        }

        int chapter = dataUs.chapter;
        // Chapter 4 opens the boar-specific list and every other chapter uses the generic list.
        // Both receive dataUs and are placed in Copy.single's container when one exists.
        switch (chapter) {
            case 4:
                MainController.OpenUI("CopyActivList_boar", Copy.single != null ? Copy.single.ContainerPanel : null, dataUs, true, false, null);
                break;
            default:
                MainController.OpenUI("CopyActivList", Copy.single != null ? Copy.single.ContainerPanel : null, dataUs, true, false, null);
                break;
        }
    }

    /// <summary>
    /// Removes this cell's handler, then clears the shared event entirely, which also drops the
    /// handlers of any other cells still alive.
    /// </summary>
    void OnDestroy() {
        if (OnValueChange != null) {
            OnValueChange -= onChangeValue;
        }
        OnValueChange = null;
    }

    /// <summary>
    /// Reads the unlock level from OpenFunc for the cell's function; types not listed return 0.
    /// </summary>
    public int openLv() {
        int lv = 0;
        if (type == ActivNormalType.Trap) {
            OpenFunc.IsOpen(BtnFuncCellType.x小偷哥布林, out lv);
        } else if (type == ActivNormalType.Magic) {
            OpenFunc.IsOpen(BtnFuncCellType.m魔法森林, out lv);
        } else if (type == ActivNormalType.Kill) {
            OpenFunc.IsOpen(BtnFuncCellType.j剿灭余党, out lv);
        } else if (type == ActivNormalType.Pig) {
            OpenFunc.IsOpen(BtnFuncCellType.y野猪大作战, out lv);
        } else if (type == ActivNormalType.Rune) {
            OpenFunc.IsOpen(BtnFuncCellType.f符文之塔, out lv);
        }
        return lv;
    }

    public int openfuncID() {
        if (openfuncData != null) {
            return openfuncData.id;
        }
        return 0;
    }

    /// <summary>
    /// Maps the cell type to an activity number for the schedule check: Magic 1, Kill 2, Gold 3,
    /// Pig 4 and Rune 5. Any other type, Trap included, asks about 0.
    /// </summary>
    public bool IsTimeOpen() {
        int type = 0;
        switch (this.type) {
            case ActivNormalType.Magic:
                type = 1;
                break;
            case ActivNormalType.Kill:
                type = 2;
                break;
            case ActivNormalType.Gold:
                type = 3;
                break;
            case ActivNormalType.Pig:
                type = 4;
                break;
            case ActivNormalType.Rune:
                type = 5;
                break;
        }
        return DataPort.copyAct.IsTimeOpen(type);
    }

    /// <summary>
    /// Fixed order within a status: Trap 0, Magic 1, Pig 2, Kill 3, Rune 4, and any other type -1.
    /// </summary>
    public int GetSort() {
        if (type == ActivNormalType.Trap) {
            return 0;
        } else if (type == ActivNormalType.Magic) {
            return 1;
        } else if (type == ActivNormalType.Kill) {
            return 3;
        } else if (type == ActivNormalType.Pig) {
            return 2;
        } else if (type == ActivNormalType.Rune) {
            return 4;
        }
        return -1;
    }

    public bool IsOpen() {
        int lv;
        if (type == ActivNormalType.Trap) {
            return OpenFunc.IsOpen(BtnFuncCellType.x小偷哥布林, out lv);
        } else if (type == ActivNormalType.Magic) {
            return OpenFunc.IsOpen(BtnFuncCellType.m魔法森林, out lv);
        } else if (type == ActivNormalType.Kill) {
            return OpenFunc.IsOpen(BtnFuncCellType.j剿灭余党, out lv);
        } else if (type == ActivNormalType.Pig) {
            return OpenFunc.IsOpen(BtnFuncCellType.y野猪大作战, out lv);
        } else if (type == ActivNormalType.Rune) {
            return OpenFunc.IsOpen(BtnFuncCellType.f符文之塔, out lv);
        } 
        return false;
    }

    /// <summary>
    /// Example: unlocked but outside its schedule gives 1, locked and outside gives 2, and locked
    /// but inside gives 3.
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
