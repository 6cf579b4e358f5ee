/*
 * Lists the player's rides, one FormationRideCell each, and relays a cell's ride and flag to
 * callBack: true from the up button and false from the down button.
 */
using System;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;

public class FormationRide : DataListController<User_ride>
{
    public Action<Base_ride, bool> callBack;

    protected override void Awake()
    {
        prefabCell.gameObject.SetActive(false);
        base.Awake();
    }

    protected override void OnUpdateCell(RectTransform cell, int i)
    {
        FormationRideCell fhpc = cell.GetComponent<FormationRideCell>();
        fhpc.gameObject.SetActive(true);
        if (fhpc != null)
        {
            // Assigned on every refresh, so a reused cell always reports here.
            fhpc.callBack = OnClickRideUpDown;
        }
        fhpc.setData(dataList[i]);
    }

    void OnClickRideUpDown(Base_ride arg1, bool arg2)
    {
        if (callBack != null)
        {
            callBack(arg1, arg2);
        }
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
        callBack = null;
    }
}
