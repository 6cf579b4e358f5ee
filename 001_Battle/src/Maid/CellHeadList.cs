/*
 * Fills a scrolling table with one head cell for each maid in the player's data. When the best
 * maid's next maid is not yet in that data, it is added as an extra row. Start wires the table
 * callbacks, builds the list and subscribes to maid changes, so the list is rebuilt on every
 * change. OnDestroy removes that subscription. Cells come first from the table's reuse queue, then
 * from cells created earlier, then from new clones of a hidden template.
 */
using System.Collections.Generic;
using System;

namespace Maid {
    using M;
    using UnityEngine;
    using TMPro;
    using UnityEngine.UI;

    public class CellHeadList : MonoBehaviour
    {
        [SerializeField]
        private TableView view;
        [SerializeField]
        private GameObject cellParent;

        public int height = 140;
        private List<CellHeadRes> commList = new List<CellHeadRes>();
        private List<Transform> commParentList = new List<Transform>();
        private List<Base_maid> listBaseMaid;
        private List<Base_maid> baseList;


        void Awake()
        {
            // Hides the template in the scene. Instantiate copies the active state, so clones
            // start inactive as well.
            cellParent.gameObject.SetActive(false);
        }

        // Use this for initialization
        void Start()
        {
            updataView();
            // The argument is ignored; the list is always rebuilt from all maid data.
            setData(null);
            DataPort.maid.onValueChanged += setData;
        }

        public void setData(User_maid vo)
        {
            this.listBaseMaid = new List<Base_maid>();

            var list = DataPort.maid.GetDataAll();
            for (var i = 0; i < list.Count; i++)
            {
                this.listBaseMaid.Add(list[i].baseData);
            }
            // If the best maid is at level 1 or above and its nextid is missing from the list,
            // that maid is appended as the last row. It is read from the database once and then
            // kept in baseList. For example, a best maid with nextid 12 and no row for id 12 adds
            // base maid 12.
            var bestNew = DataPort.maid.GetBestNew();
            if (bestNew.lv >= 1 && bestNew.baseData.nextid != 0 && this.listBaseMaid.Find(p => p.id == bestNew.baseData.nextid) == null)
            {
                if (baseList == null)
                {
                    baseList = new List<Base_maid>();
                }
                var b = baseList.Find(_p => _p.id == bestNew.baseData.nextid);
                if (b == null)
                {
                    b = BaseISingleton<DB.DBManager>.I.DBH.SelectFirstDB<Base_maid>("base_maid", "id=" + bestNew.baseData.nextid);
                    if (b != null)
                    {
                        baseList.Add(b);
                    }
                }
                if (b != null)
                {
                    this.listBaseMaid.Add(b);
                }
            }
            UpdateUI();
        }

        void updataView()
        {
            view.delegateNumberOfCells = p =>
            {
                return listBaseMaid.Count;
            };

            view.delegateSizeOfIndex = (t, i) =>
            {
                return height;
            };

            view.delegateTransformOfIndex = (t, i) =>
            {
                // A cell taken from the reuse queue gets its data refreshed. Otherwise the cell
                // cached at the same index is reused, or a new clone is made and cached at the end
                // of commList.
                RectTransform cell = t.DequeueReusabelCell(i);
                GameObject go;
                if (cell == null)
                {
                    CellHeadRes tips;
                    if (i < commList.Count)
                    {
                        tips = commList[i];
                        tips.setData(listBaseMaid[i], UpdateUI);
                        go = tips.gameObject;
                    }
                    else {
                        go = GameObject.Instantiate(cellParent);
                        tips = go.GetComponent<CellHeadRes>();
                        tips.setData(listBaseMaid[i], UpdateUI);
                        commList.Add(tips);
                    }
                    cell = go.GetComponent<RectTransform>();                   
                }
                else {
                    go = cell.gameObject;
                    var tips = go.GetComponentInChildren<CellHeadRes>();
                    tips.setData(listBaseMaid[i], UpdateUI);
                }

                
                return cell;
            };
        }

        void UpdateUI()
        {
            // Reloads only when there are rows to show; an empty or missing list leaves the table
            // as it is.
            if (listBaseMaid != null && listBaseMaid.Count > 0)
            {
                view.ReloadData(-2, false);
            }
        }

        void OnDestroy()
        {
            DataPort.maid.onValueChanged -= setData;
        }
    }
}
