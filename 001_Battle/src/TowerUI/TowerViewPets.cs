/*
 * Shows every tower pet in a grid. Pets with blood above zero come first, and each group is
 * ordered by fight power from high to low. The first load scrolls back to the top. Each later
 * onPetValueChanged event reloads the list in place, and OnDestroy removes the handler if the
 * manager still exists.
 */
using UnityEngine;
using UnityEngine.UI;
using M.Common;
using TMPro;
using System;

namespace TowerUI {
public class TowerViewPets : GridDataListController<TowerPetVO>
{
    protected override void Awake()
    {
        base.Awake();
        this.prefabCell.gameObject.SetActive(false);
    }
    void Start()
    {
        this.setData(true);
        TowerVoManage.instance.onPetValueChanged += changeData;
    }
    void changeData(TowerPetVO obj)
    {
        this.setData();
    }

    public void setData(bool isTween = false)
    {
        this.dataList = TowerVoManage.instance.GetPetAll();
        // soft returns -1 when a should come first, which gives a descending order by softValue.
        this.dataList.Sort(soft);
        if (isTween)
        {
            this.ReloadToTop();
        }
        else
            this.Reload();
    }
    int soft(TowerPetVO a, TowerPetVO b)
    {
        if (softValue(a) > softValue(b))
            return -1;
        else if (softValue(a) < softValue(b))
            return 1;
        return 0;
    }
    int softValue(TowerPetVO a)
    {
        // The 10000000 bonus puts living pets ahead of those with no blood. Example: a living pet
        // with 5000 power scores 10005000 and beats a pet with no blood and 900000 power.
        if (a.pvo.blood > 0)
            return a.pvo.FightPower + 10000000;
        return a.pvo.FightPower;
    }
    protected override void OnUpdateCell(RectTransform cell, int i)
    {
        TowerCellPet cellPosition = cell.GetComponent<TowerCellPet>();
        cell.gameObject.SetActive(true);
        cellPosition.setData(this.dataList[i]);
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
        if (TowerVoManage.instance != null)
            TowerVoManage.instance.onPetValueChanged -= changeData;
    }
}
}
