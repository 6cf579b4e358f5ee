/*
 * Base for ride-unlock tip views; it holds the bought callback and clears it, along with the
 * data's OnSucceed, on destroy.
 */
using System;
using UnityEngine;

public class TipRideUnlockBaseController : UIDataController<TipRideUnlockVo>
{
    public Action<TipRideUnlockVo> OnActionBought;

    protected virtual void Awake()
    {
        
    }

    protected virtual void OnDestroy()
    {
        if(Data.OnSucceed != null)
        {
            Data.OnSucceed = null;
        }
        OnActionBought = null;
    }
}
