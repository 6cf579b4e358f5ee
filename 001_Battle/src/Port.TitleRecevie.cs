/*
 * Forwards title events to the TitleReceive singleton. Add queues a received title's id and base
 * name, NextStep advances the singleton outside tutorials, and Open, Close and Destroy toggle it
 * or clear it.
 */
using UnityEngine;
using DB;
using M;
using System;

public class Port_TitleRecevie : IPort
{
    public Action<int> OnValueChanged;

    public void Add(User_title ut)
    {
        TitleReceiveVo trv = new TitleReceiveVo();
        trv.id = ut.tid;
        // The name comes from base_title by tid; a tid without a row there makes Find return null
        // and the name access throw.
        trv.name = DataPort.title.GetBaseTitle.Find(d => d.id == ut.tid).name;
        TitleReceive.getInstance().AddVo(trv);
    }
    public bool IsOpen()
    {
        TitleReceive tr = TitleReceive.getInstance();
        if (tr != null)
        {
            return tr.IsOpen();
        }
        return false;
    }


    public void NextStep()
    {
        if (!TeachStepManage.IsTeach() && OpenFunc.IsOpen(BtnFuncCellType.c称号))
        {
            TitleReceive.getInstance().NextStep();
        }
    }
    public void Open()
    {
        TitleReceive.getInstance().setRun(true);
    }
    public void Close()
    {
        TitleReceive.getInstance().setRun(false);
    }
    public void Destroy()
    {
        OnValueChanged = null;
        TitleReceive.getInstance().clearInstance();
    }
}
