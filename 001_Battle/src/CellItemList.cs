/*
 * Shows a list of award items in a TableView, with one row per award string. setData turns the
 * strings into CommonCellData, optionally sorts them by quality, and asks the table to reload. The
 * table then calls back for the row count, a fixed row height and each row's transform. Rows are
 * cloned from a hidden template object, and their CommonCell components are cached in commList so
 * later reloads can rebind them instead of creating new ones. The display flags for numbers,
 * borders, backgrounds and stars are applied to each cell as it is bound, and the public callbacks
 * let callers adjust each bound row.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class CellItemList : MonoBehaviour {
    [SerializeField]
    TableView view;
    [SerializeField]
    GameObject cellParent;

    /// <summary>
    /// reloadType is passed unchanged to every ReloadData call, and height is the size returned for
    /// every row.
    /// </summary>
    public int reloadType = -2;
    public int height = 140;
    List<CommonCellData> listIcoStrItem;
    List<CommonCell> commList = new List<CommonCell>();
    List<Transform> commParentList = new List<Transform>();

    public Action<GameObject, CommonCell, int> newObjCB;
    public Action<CommonCell> OnClickCell;
    public Action<int, CommonCell> OnUpdateCommonCell;
    public bool isSortQuality = false;
    private bool isShowNum = true;     //显示数
    private bool isShowBoarder = true;    //显示边框
    private bool isShowBG = true;       //显示背景
    public bool isShowStar = true;      //显示星级 

    /// <summary>
    /// Stays true until Start runs. While it is true, UpdateUI skips reloading, so data set early
    /// is shown once by Start instead.
    /// </summary>
    bool isAwake = true;
    /// <summary>
    /// Hides the row template so only its clones appear, and wires the table's count, size and row
    /// callbacks.
    /// </summary>
    void Awake() {
        cellParent.gameObject.SetActive(false);
        updataView();
    }

    void Start() {
        isAwake = false;
        if (listIcoStrItem == null) {
            return;
        }
        view.ReloadData(reloadType, false);
    }

    /// <summary>
    /// 设置数据
    /// </summary>
    public void setData(string awards, char _char = ',', bool _isShowNum = true, bool _isShowBoarder = true, bool _isShowBG = true) {
        // Converts the string using the given separator char and forwards it to the array overload
        // with the same display flags.
        string[] awards1 = awards.ToArray(_char);
        setData(awards1, _isShowNum, _isShowBoarder, _isShowBG);
    }

    public void setData(string[] awards, bool _isShowNum = true, bool _isShowBoarder = true, bool _isShowBG = true) {
        this.isShowNum = _isShowNum;
        this.isShowBoarder = _isShowBoarder;
        this.isShowBG = _isShowBG;

        if (listIcoStrItem != null) {
            listIcoStrItem.Clear();
        }

        // Rebuilt on every call. Each award string becomes one CommonCellData, in input order
        // unless quality sorting is on.
        listIcoStrItem = new List<CommonCellData>();
        for (int i = 0; i < awards.Length; i++) {
            listIcoStrItem.Add(new CommonCellData(awards[i]));
        }

        if (isSortQuality) {
            listIcoStrItem.Sort(softQuality);
        }

        UpdateUI();
    }

    /// <summary>
    /// Orders by quality, highest first. For quality 5 against 3 it returns -1, so the 5 comes
    /// first; equal qualities return 0.
    /// </summary>
    int softQuality(CommonCellData a, CommonCellData b) {
        if (a.quality > b.quality) {
            return -1;
        } else if (a.quality < b.quality) {
            return 1;
        } else {
            return 0;
        }
    }
    void updataView() {
        view.delegateNumberOfCells = cwu;
        view.delegateSizeOfIndex = cwv;
        view.delegateTransformOfIndex = cww;
    }

    public void CenterUI() {

    }

    private void UpdateUI() {
        if (isAwake) {
            return;
        }
        if (listIcoStrItem != null) {
            view.ReloadData(reloadType, false);
        }
    }

    public void CreatedStopSroll() {
        view.horizontal = false;
        view.vertical = false;
    }

    /// <summary>
    /// Clears every cached cell and drops the update and creation callbacks.
    /// </summary>
    void OnDestroy() {
        for (int i = 0; i < commList.Count; i++) {
            commList[i].Clear();
        }
        commList.Clear();

        OnUpdateCommonCell = null;
        newObjCB = null;
    }

    #region TableViewCell
    /// <summary>
    /// Only reached through reloads, and those happen only after listIcoStrItem has been set.
    /// </summary>
    int cwu(TableView t) {
        return listIcoStrItem.Count;
    }

    float cwv(TableView t, int i) {
        return height;
    }

    /// <summary>
    /// Builds or rebinds row i. With no dequeued row, an index below the cached count reuses
    /// commList[i] and its parent object. Otherwise a template clone gets a new CommonCell, which
    /// is appended to commList. Both callbacks run after binding on every path.
    /// </summary>
    RectTransform cww(TableView t, int i) {
        RectTransform rect = t.DequeueReusabelCell(i);
        GameObject ds;
        CommonCell opp;
        if (rect == null) {
            if (i < commList.Count) {
                opp = commList[i];
                CommonCellData d = listIcoStrItem[i];
                if (!isShowNum) {
                    d.num = 0;
                }
                opp.Data = d;
                if (!isShowBG) {
                    opp.setDefaultBg(false);
                } else {
                    opp.setDefaultBg(true);
                }
                if (!isShowBoarder) {
                    opp.SetBoarder(false);
                } else {
                    opp.SetBoarder(true);
                }
                if (!isShowStar) {
                    opp.setStar(false);
                }
                ds = opp.transform.parent.gameObject;
            } else {
                // The click handler is attached only on this path, when a cell is first created.
                ds = Instantiate(cellParent);
                ds.gameObject.SetActive(true);

                CommonCellData d = listIcoStrItem[i];
                if (!isShowNum) {
                    d.num = 0;
                }
                opp = CommonCell.Create(ds.transform);
                opp.Data = d;
                if (OnClickCell != null) {
                    opp.onPointerClick = OnClickCell;
                }
                if (!isShowBG) {
                    opp.setDefaultBg(false);
                } else {
                    opp.setDefaultBg(true);
                }
                if (!isShowBoarder) {
                    opp.SetBoarder(false);
                } else {
                    opp.SetBoarder(true);
                }
                if (!isShowStar) {
                    opp.setStar(false);
                }
                commList.Add(opp);
            }
            rect = ds.GetComponent<RectTransform>();
        } else {
            ds = rect.gameObject;
            // A dequeued row keeps its CommonCell, which is rebound to index i (found while the list
            // is hidden too: a hidden page reloads on its port's change).
            opp = ds.GetComponentInChildren<CommonCell>(true);
            if (!isShowBG) {
                opp.setDefaultBg(false);
            } else {
                opp.setDefaultBg(true);
            }
            if (!isShowBoarder) {
                opp.SetBoarder(false);
            } else {
                opp.SetBoarder(true);
            }
            CommonCellData d = listIcoStrItem[i];
            if (!isShowNum) {
                d.num = 0;
            }
            opp.Data = d;
            if (!isShowStar) {
                opp.setStar(false);
            }
        }

        if (OnUpdateCommonCell != null) {
            OnUpdateCommonCell.Invoke(i, opp);
        }
        if (newObjCB != null)
            newObjCB(ds, opp, i);

        return rect;
    }
    #endregion
}
