/*
 * Builds the chapter selector from the database rows with layer 1 and binds one row to each fixed
 * cell. Cells without a row are hidden, and rows beyond the cell count are ignored. After
 * building, it selects a chapter by raising TowerDespair.instance.eventClickLayer, which loads the
 * pass list. Clicks on unlocked chapters move the selection and raise the same event.
 */
using System.Collections.Generic;
using DB;
using UnityEngine;

namespace TowerD
{
    public class TowerD_LayerView : MonoBehaviour
    {
        [SerializeField] private TowerD_LayerCell[] layerCell;
        private List<TowerD_LayerVO> listVo;
        private User_copyactivity_despair lastUser;
        /// <summary>
        /// Index of the cell to select at start. It keeps its previous value when no chapter
        /// matches.
        /// </summary>
        private int clickIndex;
        void Awake()
        {

        }
        void Start()
        {

        }

        public void initData(User_copyactivity_despair _lastUser)
        {
            lastUser = _lastUser;
            updateUI();

            // Raising the event here makes the pass list show the starting chapter without a
            // click.
            if (layerCell.Length > 0 && TowerDespair.instance.eventClickLayer != null)
            {
                TowerDespair.instance.eventClickLayer(layerCell[clickIndex].getVO());
            }
        }
        void updateUI()
        {
            listVo = new List<TowerD_LayerVO>();
            List<Base_copyactivity_despair> listDB = DBManager.I.DBH.SelectDB<Base_copyactivity_despair>("base_copyactivity_despair", "layer=1", string.Empty);
            TowerD_LayerVO vo = null;
            int i = 0;
            for (i = 0; i < listDB.Count; i++)
            {
                if (i < layerCell.Length)
                {
                    vo = new TowerD_LayerVO(listDB[i]);
                    if (lastUser != null)
                    {
                        // Restores the chapter of the last played stage; with no previous stage,
                        // the first chapter is selected.
                        vo.isSelect = lastUser.chapter == vo.dataBase.part;
                    }
                    else
                    {
                        vo.isSelect = (i == 0);
                    }
                    if (vo.isSelect)
                    {
                        clickIndex = i;
                    }
                    listVo.Add(vo);
                    layerCell[i].setData(vo, onClick);
                }
            }


            if (i < layerCell.Length)
            {
                for (int j = i; j < layerCell.Length; j++)
                {
                    layerCell[j].gameObject.SetActive(false);
                }
            }
        }
        public void onClick(TowerD_LayerVO _vo)
        {
            // A chapter with no user record is treated as locked.
            if (_vo == null || _vo.dataUser == null)     // 未开启
            {
                DataPort.tip.ViewSys(Language.Get(11038));
                return;
            }

            for (int i = 0; i < listVo.Count; i++)      //当前ui所有层的选中状态
            {
                listVo[i].isSelect = _vo == listVo[i];
                // Each cell is matched by base id and redrawn with its new selection flag. The
                // bound is listVo.Count, which never exceeds the cell count because rows are added
                // only while a cell exists.
                for (int j = 0; j < listVo.Count; j++)
                {
                    if(layerCell[j].getVO().dataBase.id==listVo[i].dataBase.id)
                    {
                        layerCell[j].setData(listVo[i], onClick);
                    }
                }
            }

            if (TowerDespair.instance.eventClickLayer != null)
            {
                TowerDespair.instance.eventClickLayer(_vo);
            }
        }

        private void OnDestroy()
        {

        }


    }
}
