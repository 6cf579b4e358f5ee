/*
 * Lists every tower ride. On the first load the list scrolls to the top, and each
 * onRideValueChanged event reloads it in place. A tip object is shown only when there are no
 * rides, and OnDestroy removes the event handler if the manager still exists.
 */
using UnityEngine;
using UnityEngine.UI;
using M.Common;
using TMPro;

namespace TowerUI {
public class TowerViewRide : DataListController<TowerRideVO>
{
    [SerializeField]
    GameObject noRideTip;

    protected override void Awake()
    {
        base.Awake();
        this.prefabCell.gameObject.SetActive(false);
    }
    void Start()
    {
        this.setData(true);
        TowerVoManage.instance.onRideValueChanged += changeData;

    }
    void changeData(TowerRideVO obj)
    {
        this.setData();
    }

    public void setData(bool isTween = false)
    {
        this.dataList = TowerVoManage.instance.GetRideAll();
        // The tip is updated on every reload, so it appears or disappears as rides are added or
        // removed.
        this.noRideTip.gameObject.SetActive(this.dataList.Count == 0);
        if (isTween)
        {
            this.ReloadToTop();
        }
        else
            this.Reload();
    }

    protected override void OnUpdateCell(RectTransform cell, int i)
    {
        TowerCellRide cellPosition = cell.GetComponent<TowerCellRide>();
        cell.gameObject.SetActive(true);
        cellPosition.setData(this.dataList[i]);
    }
    public override void OnDestroy()
    {
        base.OnDestroy();
        if (TowerVoManage.instance != null)
            TowerVoManage.instance.onRideValueChanged -= changeData;
    }
}
}
