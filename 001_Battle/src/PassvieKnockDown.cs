/*
 * Shows a passive effect at a role at most once per cooldown and hides it again after the effect's
 * run time. InitPassive must run first. It stores the PassiveVo and the role, takes the cooldown
 * from skd.timeRecovery when that is non-zero and otherwise uses 45 seconds, and registers itself
 * in toAtkEffClass.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Battle;
using Battle.Buff;
using UnityEngine;
using Object = UnityEngine.Object;

public class PassvieKnockDown : Passive
{
    public PassvieKnockDown()
        : base()
    {
    }

    #region 私有成员

    private float Cd;
    private float knockTime = 45;

    #endregion

    #region 设置公开接口

    public void InitPassive(RoleBase _rb, PassiveVo _pVo)
    {
        this.pVo = _pVo;
        rb = _rb;
        if (pVo.skd.timeRecovery != 0f)
        {
            knockTime = pVo.skd.timeRecovery;
        }
        pVo.toAtkEffClass = this;
    }
    #endregion

    #region 实现方法

    /// <summary>
    /// Fires when startTime is 0 (never fired) or when more than knockTime seconds of
    /// Time.fixedTime have passed. The effect is instantiated once under the object tagged
    /// EffObject and is then reused, being moved to the role each time. The status stays Ing until
    /// Disable sets it to End.
    /// </summary>
    public void AddKnockDown()
    {
        if (Time.fixedTime - startTime > knockTime || startTime == 0f)
        {
            startTime = Time.fixedTime;
            if (!EffOjbect)
            {
                EffOjbect =
                    GameObject.Instantiate(pVo.ToAtkEff,
                        rb.transform.position,
                        Quaternion.identity
                        ) as GameObject;
                EffOjbect.GetComponent<PassiveHitController>().Init(rb);
                EffOjbect.transform.SetParent(GameObject.FindWithTag("EffObject").transform);
            }
            else
            {
                EffOjbect.transform.position = rb.transform.position;
                EffOjbect.SetActive(true);
            }

            pVo.passiveStatus = PassiveStatus.Ing;
            StartCoroutine("Disable", EffOjbect);
        }
    }


    IEnumerator Disable(GameObject obj)
    {
        yield return new WaitForSeconds(GameInfo.ObjcetRunTime(obj));
        obj.SetActive(false);
        pVo.passiveStatus = PassiveStatus.End;
        StopCoroutine("Disable");
    }

    #endregion

}
