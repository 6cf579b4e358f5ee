/*
 * Shows every ride from TowerDVoManage as list cells and shows a hint object when there are none.
 * It loads once in Start with a scroll to the top, then reloads in place on each
 * onRideValueChanged event until it is destroyed.
 */
using UnityEngine;

namespace TowerD
{
    public class TowerDViewRide : DataListController<TowerDRideVO>
    {
        [SerializeField] private GameObject noRideTip;
        protected override void Awake()
        {
            base.Awake();
            prefabCell.gameObject.SetActive(false);
        }

        void Start()
        {
            setData(true);
            // Subscribing after the first load means the initial fill comes only from
            // setData(true), not from an event.
            TowerDVoManage.instance.onRideValueChanged += changeData;
        }
        void changeData(TowerDRideVO obj)
        {
            setData();
        }
        public void setData(bool isTween = false)
        {

            // GetRideAll returns the manager's own list, so the view reads live ride entries
            // rather than a snapshot.
            dataList = TowerDVoManage.instance.GetRideAll();
            // The empty-state hint is toggled before every reload so it stays in step with the
            // current count.
            noRideTip.gameObject.SetActive(dataList.Count == 0);
            if (isTween)
            {
                ReloadToTop();
            }
            else
            {
                Reload();    
            }
        }
        protected override void OnUpdateCell(RectTransform cell, int i)
        {
            TowerDCellRide item = cell.GetComponent<TowerDCellRide>();
            cell.gameObject.SetActive(true);
            item.setData(dataList[i]);
        }

        public override void OnDestroy()
        {
            base.OnDestroy();
            // Skipped if the manager's instance is already gone, for example after
            // TowerDVoManage.remove.
            if (TowerDVoManage.instance != null)
            {
                TowerDVoManage.instance.onRideValueChanged -= changeData;
            }
        }
    }
}
