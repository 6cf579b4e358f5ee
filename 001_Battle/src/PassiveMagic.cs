/*
 * Runs a timed passive from the per-frame PassiveUpdate. When the cooldown passes, it applies the
 * passive's buff through the role's PassiveManger and shows an effect object. The cooldown is 30
 * seconds unless the skill data's timeRecovery is nonzero. The effect is created on first use,
 * parented under the EffObject-tagged object, and hidden after its run time. Once the fight has
 * ended, it only schedules hiding and restarts the timer.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 魔法记忆(修改主动技能CD来充当主被动)
/// </summary>
public class PassiveMagic : Passive
{
    float MagicTimeCd = 30;
    public void InitPassive(RoleBase _rb, PassiveVo _pVo)
    {
        rb = _rb;
        pVo = _pVo;

        if (pVo.skd.timeRecovery != 0)
            MagicTimeCd = pVo.skd.timeRecovery;
    }

    protected void MagicTime()
    {
        if (GameInfo.isFightEnd == false)
        {
            // A startTime of zero means the timer has not started, so the first update starts it.
            if (startTime == 0)
                startTime = Time.fixedTime;



            if (BoolTime(MagicTimeCd))
            {
                if (EffOjbect)
                {
                    EffOjbect.SetActive(true);
                    rb.PassiveManger.P_BuffHandle(rb, pVo);
                }
                else if (pVo.AtkEff)
                {
                    rb.PassiveManger.P_BuffHandle(rb, pVo);

                    EffOjbect = Instantiate(pVo.AtkEff, rb.transform.position, Quaternion.identity);
                    EffOjbect.AddComponent<Passive>().InitPassive(rb, pVo, PassiveEffType.Atk);

                    EffOjbect.transform.SetParent(GameObject.FindWithTag("EffObject").transform);
                }
                else
                {
                    Debug.LogFormat("被动->魔法记忆没有特效");
                    // Without an effect prefab, no buff is applied and startTime is not reset, so
                    // the cooldown does not restart.
                    return;
                }

                if (EffOjbect)
                {
                    StartCoroutine("Disable", EffOjbect);
                }

                startTime = Time.fixedTime;
            }
        }
        else
        {
            if (EffOjbect)
            {
                StartCoroutine("Disable", EffOjbect);
            }
            startTime = Time.fixedTime;
        }
    }


    IEnumerator Disable(GameObject obj)
    {
        // The wait length is the effect object's run time as reported by GameInfo.ObjcetRunTime.
        yield return new WaitForSeconds(GameInfo.ObjcetRunTime(obj));
        if (obj)
            obj.SetActive(false);
        this.StopCoroutine("Disable");
    }

    public override void PassiveUpdate()
    {

        MagicTime();


    }

}
