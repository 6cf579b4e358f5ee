/*
 * Base behaviour for a disk panel that shows one artifact's talent points through a set of point
 * widgets. Init stores the widgets, and SetEquipPointData shows only the widget that matches the
 * artifact's base id. It also routes every widget's callback to OnClickPoint, which calls SetData
 * again with the clicked index. SetData, SetCostUI, SetPropertyDisplay and UpdateRedMessage are
 * empty hooks for subclasses. On disable it flags the shared SuperEquipController for refresh and
 * unhooks the widget callbacks; on destroy it clears OnClickUpgrade.
 */
using GM;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SuperEquipDiskBase : MonoBehaviour
{
    [SerializeField]
    protected TableView tableView;  // 进化条件的显示

    [SerializeField]
    protected GameObject effSuerEquipStarUp;

    [SerializeField]
    protected Button btn_upgrade;      // 进化按钮

    [SerializeField]
    protected Button btn_upgradeEvo;

    /// <summary>
    /// One widget per artifact, indexed by base artifact id minus 1.
    /// </summary>
    protected SuperEquipPoint[] superEquipPoint;

    protected int curSelect;    

    protected User_artifact _ua;

    /// <summary>
    /// Set by subclasses; the career disk uses 0 for star upgrade, 1 for evolution and 2 for fully
    /// upgraded.
    /// </summary>
    protected int status;

    protected bool isCanUpgrade;

    protected Base_artifact_star_upgrade basu;
    protected Base_artifact_star_upgrade basuAPI;        // 相关的进化要求（API用的相关星级，与UI显示的不一样）

    public Action<User_artifact> OnClickUpgrade;

    protected List<SuperEquipCostCellVo> listVo = new List<SuperEquipCostCellVo>();

    protected string _cost = string.Empty;

    public SuperEquipDiskBase() { }

    protected virtual void Awake()
    {

    }

    protected virtual void OnDisable()   
    {
        // Marks the controller's data stale so it refreshes after this panel closes.
        SuperEquipController.instance.needUpdate = true;

        if (superEquipPoint != null)
        {
            for (int i = 0; i < superEquipPoint.Length; i++)
            {
                SuperEquipPoint s = superEquipPoint[i];
                s.callBack = null;
            }
        }
    }

    void Start()
    {

    }

    void Update()
    {

    }

    public virtual void Init(SuperEquipPoint[] sep)
    {
        this.superEquipPoint = sep;
    }

    public virtual void SetData(User_artifact ua, int index = -1)       
    {

    }

    public void SetEquipPointData(User_artifact art, int curLv, int sort)
    {
        // Example: base id 3 gives index 2, so widget 2 is shown and given the data while every
        // other widget is hidden.
        int index = art.BaseArtifact.id - 1;

        for (int i = 0; i < superEquipPoint.Length; i++)
        {
            if (i == index)
            {
                superEquipPoint[i].gameObject.SetActive(true);
                superEquipPoint[i].SetData(art, sort);
            }
            else
                superEquipPoint[i].gameObject.SetActive(false);

            // The callback is assigned to hidden widgets as well, so any of them reports clicks
            // here.
            superEquipPoint[i].callBack = delegate (int d)
             {
                 OnClickPoint(d);
             };
        }
    }


    protected virtual void OnClickPoint(int position)
    {
        // Clicking the point that is already selected skips a needless SetData rebuild.
        if (curSelect == position)
            return;

        curSelect = position;
        SetData(_ua, curSelect);
    }

    protected virtual void SetCostUI(string itemcost)
    {

    }

    protected virtual void SetPropertyDisplay(User_artifact ua, int index)
    {

    }

    protected virtual void UpdateRedMessage()
    {

    }

    protected virtual void OnDestroy()
    {
        OnClickUpgrade = null;
    }
}
