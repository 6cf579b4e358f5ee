/*
 * The ride to unlock, plus an optional callback that receives it after purchase.
 */
using System;

public class TipRideUnlockVo
{
    public Base_ride ride;
    public Action<Base_ride> OnSucceed;
}
