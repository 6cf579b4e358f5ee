/*
 * Shows a collapsible group of copy entries: a header that switches between two background styles
 * and a TableView whose rows are GetWayCellToCopyBtn instances. setData takes the list and sorts
 * it in place so three-star copies come first. It then sizes the panel to the row count and
 * refreshes the table, except on the first call, where Start does the refresh instead. Expanding
 * or collapsing resizes the panel again and asks the GetWayTo panel to reload. The last instance
 * to run Awake is kept in a static field, which OnDestroy clears.
 */
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;
using TMPro;
namespace GetWayTo
{
    public class GetWayCellToCopy : MonoBehaviour
    {
        /// <summary>
        /// 外部引用
        /// </summary>
        public static GetWayCellToCopy instance;
        /// <summary>
        /// 按钮内容样式
        /// </summary>
        [SerializeField]
        GameObject bg1;
        [SerializeField]
        GameObject bg2;
        /// <summary>
        /// 表格视图
        /// </summary>
        [SerializeField]
        TableView tbView;
        /// <summary>
        /// 按钮
        /// </summary>
        [SerializeField]
        Button btn_go;

        /// <summary>
        /// TableView cell 单元
        /// </summary>
        [SerializeField]
        GetWayCellToCopyBtn cellRes;

        /// <summary>
        /// 表格视图数据源
        /// </summary>
        List<GetWayToVo> dataList;

        /// <summary>
        /// 当前展开 活动开启中
        /// </summary>
        bool isActiv;

        /// <summary>
        /// 主Rect
        /// </summary>
        RectTransform rect;
        /// <summary>
        /// 初始化Rect的SizeDelta
        /// </summary>
        Vector2 OldSizeDelta;

        /// <summary>
        /// True until the first setData; that first call leaves the table refresh to Start.
        /// </summary>
        bool isFrist = true;


        void Awake()
        {
            // The template row stays hidden, and each row made from it is switched on as it is
            // handed to the table.
            cellRes.gameObject.SetActive(false);
            instance = this;
            // These table delegates read dataList on each reload, so setData must run before the
            // table reloads.
            tbView.delegateNumberOfCells = (t) =>
            {
                return dataList.Count;
            };
            tbView.delegateSizeOfIndex = (t, i) =>
            {
                // Each row is 90 units tall, which matches the 90-unit steps setSize removes per
                // missing row.
                return 90;
            };
            tbView.delegateIdentifierOfIndex = (t, i) =>
            {
                return "copyCell";
            };
            tbView.delegateTransformOfIndex = (t, i) =>
            {
                // Reuses a row the table has queued and makes a new one from cellRes only when
                // none is free.
                RectTransform rectT = t.DequeueReusabelCell(i);
                GetWayCellToCopyBtn cell;

                if (rectT == null)
                {
                    cell = Instantiate(cellRes);
                }
                else
                {
                    cell = rectT.gameObject.GetComponent<GetWayCellToCopyBtn>();
                }
                cell.gameObject.SetActive(true);
                cell.setData(dataList[i]);
                return cell.gameObject.GetComponent<RectTransform>();
            };
        }


        void Start()
        {
            updataUI();
        }

        /// <summary>
        /// 设置外部初始数据
        /// </summary>
        /// <param name="_voList">副本数据集合</param>
        /// <param name="_isActiv">是否活动开启</param>
        public void setData(List<GetWayToVo> _voList, bool _isActiv)
        {
            dataList = _voList;
            // Sorts the caller's list object itself, so the caller sees the new order too.
            SortDataList(dataList);
            isActiv = _isActiv;

            //根据数量 改变大小
            setSize();
            // On later calls Start has already run, so the table is refreshed here with the new
            // data.
            if (!isFrist)
            {
                updataUI();
            }
            isFrist = false;
        }

        /// <summary>
        /// 对副本列表重新排序，三星通关的排在前面
        /// </summary>
        /// <param name="dList"></param>
        void SortDataList(List<GetWayToVo> dList)
        {
            if (dList == null)
            {
                return;
            }
            // Splits the list into three-star copies and all others, keeping the order inside each
            // part; for example A(2 stars), B(3), C(closed), D(3) becomes B, D, A, C.
            List<GetWayToVo> iList = new List<GetWayToVo>();
            List<GetWayToVo> bList = new List<GetWayToVo>();
            for (int i = 0; i < dList.Count; i++)
            {
                GetWayToVo v = dList[i];
                User_copy userCopy = null;
                // Uses the same open test as the row itself: no record is read for an elite copy
                // while the elite function is locked, so that copy counts as closed.
                if ((v.copyType == Base_copy.TYPE_ELITE && !OpenFunc.IsOpen(BtnFuncCellType.j精英副本)) == false)
                {
                    userCopy = DataPort.copy.GetCopyBuyID(v.copyID);
                }
                bool isOpen = userCopy != null && userCopy.baseData.openLv <= DataPort.user.data.lv;
                if (isOpen)
                {
                    // 判断是否三星
                    bool is3Star = userCopy.starNum == 3;
                    if (is3Star)
                    {
                        iList.Add(v);
                    }
                    else
                    {
                        bList.Add(v);
                    }
                }
                else
                {
                    bList.Add(v);
                }

            }
            dList.Clear();
            dList.AddRange(iList);
            dList.AddRange(bList);
        }

        /// <summary>
        /// 设置TableView 显示行数
        /// </summary>
        void setSize()
        {
            // Keeps the panel's first size as the full-height reference for every later resize.
            if (rect == null)
            {
                rect = this.gameObject.GetComponent<RectTransform>();
                OldSizeDelta = new Vector2(rect.sizeDelta.x, rect.sizeDelta.y);
            }
            if (tbView.gameObject.activeSelf == false)
            {
                // A collapsed table leaves only the header, at a fixed height of 155.
                rect.sizeDelta = new Vector2(OldSizeDelta.x, 155);
            }
            else if (dataList.Count == 1)
            {
                // Each row fewer than four removes one 90-unit row height: one row takes off 270,
                // two rows 180 and three rows 90. Zero rows or four and more use the full height.
                rect.sizeDelta = new Vector2(OldSizeDelta.x, OldSizeDelta.y - 270);
            }
            else if (dataList.Count == 2)
            {
                rect.sizeDelta = new Vector2(OldSizeDelta.x, OldSizeDelta.y - 180);
            }
            else if (dataList.Count == 3)
            {
                rect.sizeDelta = new Vector2(OldSizeDelta.x, OldSizeDelta.y - 90);
            }
            else
            {
                rect.sizeDelta = new Vector2(OldSizeDelta.x, OldSizeDelta.y);
            }
        }

        void updataUI()
        {
            tbView.ReloadData(-2, false);
            setToTypeBG();
        }

        /// <summary>
        /// 点击展开/缩起
        /// </summary>
        public void onClickShowHide()
        {
            // Toggles the table and then resizes at once, because setSize reads the table's new
            // active state.
            tbView.gameObject.SetActive(!tbView.gameObject.activeSelf);
            setSize();
            // Asks the GetWayTo panel to reload so it can react to the new height.
            GetWayTo.instance.reload();
        }

        /// <summary>
        /// 是否 展开
        /// </summary>  
        public bool tbViewAct()
        {
            return tbView.gameObject.activeSelf;
        }
        private void setToTypeBG()
        {
            // Exactly one of the two header styles is shown, chosen by isActiv.
            bg1.gameObject.SetActive(!isActiv);
            bg2.gameObject.SetActive(isActiv);
        }


        void OnDestroy()
        {
            instance = null;
        }
    }
}
