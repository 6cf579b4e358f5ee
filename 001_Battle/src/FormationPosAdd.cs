/*
 * Lists extra formation slots, one FormationAddPosOBJ per FormationPosAddCell, and relays a cell's
 * click to callBack.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using TMPro;

public class FormationAddPosOBJ
{
    public int showLv;
    public int openLv;
    public User_pet userPet;
}

public class FormationPosAdd : DataListController<FormationAddPosOBJ>
{
    [SerializeField] RectTransform rectBg;
    [SerializeField] float[] rectBgWith;

    public Action<FormationAddPosOBJ> callBack;

    public void SetData(int num)
    {
    }


    protected override void OnUpdateCell(RectTransform cell, int i)
    {
        FormationPosAddCell fpac = cell.GetComponent<FormationPosAddCell>();
        // Handlers are attached only once per reused cell.
        if (fpac.callBack == null)
        {
            fpac.callBack = OnClickFormation;
        }
        fpac.setData(dataList[i]);
    }

    void OnClickFormation(FormationAddPosOBJ arg1)
    {
        if (callBack != null)
        {
            callBack(arg1);
        }
    }

}
