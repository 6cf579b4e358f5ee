/*
 * Lists the stages of the chosen chapter sorted by layer and keeps exactly one selected. It also
 * pushes the selected stage to TowerDespair's info panel. setData is called on each chapter
 * change. Stage clicks arrive through TowerDespair.instance.eventClickPass, which this view
 * subscribes to in Awake, so TowerDespair must be awake first.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;

namespace TowerD
{
    public class TowerD_PassView : DataListController<TowerD_PassVO>
    {
        [SerializeField] private TextMeshProUGUI txtName;
        private TowerD_LayerVO vo;
        protected override void Awake()
        {
            base.Awake();
            prefabCell.gameObject.SetActive(false);
            TowerDespair.instance.eventClickPass += onClick;
        }

        void Start()
        {

        }

        /// <summary>
        /// lastUser restores the previously played stage. When it is null, the first stage after
        /// sorting is selected instead.
        /// </summary>
        public void setData(TowerD_LayerVO _vo, User_copyactivity_despair lastUser)
        {
            vo = _vo;

            dataList = new List<TowerD_PassVO>();
            List<User_copyactivity_despair> listUser = DataPort.towerDespair.GetCopyByChapterID(vo.dataBase.part);
            TowerD_PassVO passVO = null;
            for (int i = 0; i < listUser.Count; i++)
            {
                passVO = new TowerD_PassVO(listUser[i]);
                dataList.Add(passVO);
            }

            // Sorts ascending by layer so that the first entry is the lowest layer. For example,
            // layers 3, 1, 2 become 1, 2, 3; equal layers compare as 0.
            dataList.Sort(sortList);

            if (dataList.Count > 0)
            {
                if (lastUser == null)
                {
                    dataList[0].isSelect = true;
                    TowerDespair.instance.initInfo(dataList[0]);
                }
                else
                {
                    for (int i = 0; i < dataList.Count; i++)
                    {
                        // Every stage whose base id matches is selected and sent to the info
                        // panel. If none matches, nothing is selected.
                        if (dataList[i].dataBase.id == lastUser.baseData.id)
                        {
                            dataList[i].isSelect = true;
                            TowerDespair.instance.initInfo(dataList[i]);
                        }
                    }
                }

            }

            updateUI();
        }
        int sortList(TowerD_PassVO a, TowerD_PassVO b)
        {
            if (a.dataBase.layer < b.dataBase.layer)
            {
                return -1;
            }
            else if (a.dataBase.layer > b.dataBase.layer)
            {
                return 1;
            }
            return 0;
        }
        public void updateUI()
        {
            if (vo == null) return;

            Reload();
        }

        protected override void OnUpdateCell(RectTransform cell, int i)
        {
            TowerD_PassCell item = cell.gameObject.GetComponent<TowerD_PassCell>();

            if (dataList[i].isSelect)
            {
                // The header shows the name of the selected stage as cells are drawn.
                txtName.text = dataList[i].dataBase.name;
            }
            item.setData(dataList[i]);
        }

        /// <summary>
        /// Selects by base id, so only the clicked stage stays selected, then redraws the cells.
        /// </summary>
        void onClick(TowerD_PassVO obj)
        {
            for (int i = 0; i < dataList.Count; i++)
            {
                if (dataList[i].dataBase.id != obj.dataBase.id)
                {
                    dataList[i].isSelect = false;
                }
                else dataList[i].isSelect = true;
            }
            Reload();
        }

        public override void OnDestroy()
        {
            base.OnDestroy();
            // Uses Unity's object check, which is also false once TowerDespair has been destroyed.
            if (TowerDespair.instance)
            {
                TowerDespair.instance.eventClickPass -= onClick;
            }

        }
    }

    /// <summary>
    /// Pairs a stage's database row with the player's record for it. The user-based constructor
    /// takes the row from the record. The base-based one looks the record up by id, and a missing
    /// record marks the stage as not opened.
    /// </summary>
    public class TowerD_LayerVO
    {
        public bool isSelect;
        public User_copyactivity_despair dataUser;
        public Base_copyactivity_despair dataBase;
        public TowerD_LayerVO(User_copyactivity_despair _dataUser)
        {
            dataUser = _dataUser;
            dataBase = dataUser.baseData;
        }
        public TowerD_LayerVO(Base_copyactivity_despair _dataBase)
        {
            dataBase = _dataBase;
            dataUser = DataPort.towerDespair.GetCopyByID(dataBase.id);
        }
    }
    public class TowerD_PassVO
    {
        public User_copyactivity_despair dataUser;
        public Base_copyactivity_despair dataBase;
        public bool isSelect;
        public TowerD_PassVO(User_copyactivity_despair _dataUser)
        {
            dataUser = _dataUser;
            dataBase = dataUser.baseData;
        }
        public TowerD_PassVO(Base_copyactivity_despair _dataBase)
        {
            dataBase = _dataBase;
            dataUser = DataPort.towerDespair.GetCopyByID(dataBase.id);
        }
    }

}
