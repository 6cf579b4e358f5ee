/*
 * Rage effect object. InitPassive registers this component on the PassiveVo as atkEffClass or
 * toAtkEffClass and sets a cooldown of 10 seconds unless timeRecovery is nonzero. P_Rage calls
 * Enable to show it and restart the timer. Each PassiveUpdate calls the base EffectFollowing and,
 * once the cooldown passes, hides the object and clears IsRage.
 */
using UnityEngine;

/// <summary>
/// 暴怒
/// </summary>
public class PassiveSkill : Passive
{

    float RageTimeCd = 10;
    public override void InitPassive(RoleBase _rb, PassiveVo _pVo, PassiveEffType _type = PassiveEffType.Atk)
    {
        rb = _rb;
        pVo = _pVo;

        if (pVo.skd.timeRecovery != 0)
            RageTimeCd = pVo.skd.timeRecovery;

        passivestatus = PassiveStatus.Start;
        pEType = _type;
        if (_type == PassiveEffType.Atk)
            pVo.atkEffClass = this;
        else
            pVo.toAtkEffClass = this;
    }

    protected void RageTime()
    {
        if (startTime == 0)
            startTime = Time.fixedTime;

        if (BoolTime(RageTimeCd))
        {
            gameObject.SetActive(false);
            pVo.IsRage = false;
            startTime = Time.fixedTime;
        }

    }


    public void Enable()
    {
        if (pVo != null)
            pVo.IsRage = false;
        
        startTime = Time.fixedTime;
        if (!gameObject.activeSelf)
            gameObject.SetActive(true);
    }

    public override void PassiveUpdate()
    {
        base.EffectFollowing();

        RageTime();

    }
}
