/*
 * A damage-area effect with a timed tick loop. Initialization stores the target pAarm and the
 * attacker and starts the lifetime countdown. When IsJudeHurt is set, Start or Reuse begins
 * DealyDamage, which runs JudgeDamage after HurtDealyTime and then again every hurtJg seconds, up
 * to MaxHurtNum times. JudgeDamage checks the distance to the target against hurtArray and whether
 * the attacker faces it, and steps hurtId through RepelArray.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 粒子碰撞框
/// </summary>
public class ParticleCollisionFrame : MonoBehaviour
{
    public float Endtime = 7; // 最大存活时间
    public int MaxHurtNum = 1; // 最大伤害次数
    
    public float hurtJg = 0.15f; // 间隔时间
    private Base_skill skillData;   
    private GameObject pAarm;
    private GameObject AktRole;
    private RoleBase AktBase;

    public float[] hurtArray; // 范围大小
    public float[] RepelArray; // 击退大小
    private int hurtId;    

    public bool IsSkill2;
    public bool IsJudeHurt; // 是否一次判断伤害
    public bool IsDestroy;

    public float HurtDealyTime; // 伤害延迟时间
    private int currentHurtNum;

    // Use this for initialization
    void Start()
    {
        gameObject.transform.parent = GameObject.FindWithTag("EffObject").transform;
        if (IsJudeHurt)
        {
            StartJudgeDamage();
        }
    }
       

    // 初始化_绑定伤害值
    public void Initialization(GameObject _pAarm, GameObject _atkRole, Base_skill _skillData = null) 
    {
        pAarm = _pAarm;
        AktRole = _atkRole;
        AktBase = _atkRole.GetComponent<RoleBase>();
        StartCoroutine(End());
        skillData = _skillData;
    }    
   

    /// <summary>
    /// 存活倒计时
    /// </summary>
    /// <returns></returns>
    IEnumerator End()
    {
        // After Endtime the effect is hidden. With IsSkill2 set, BlackScreenEnd runs 0.3 s later;
        // it destroys the object if IsDestroy is set and cancels pending invokes.
        yield return new WaitForSeconds(Endtime);
        gameObject.SetActive(false);

        if (IsSkill2)
        {
             Invoke("BlackScreenEnd", 0.3f);
        }
        else if (IsDestroy)
        {
            Destroy(gameObject);
        }
    }

    void BlackScreenEnd()
    {
        if (IsDestroy)
        {
            Destroy(gameObject);
        }
        CancelInvoke();
        StopCoroutine("End");
    }

    /// <summary>
    /// 伤害结算
    /// </summary>
    public void JudgeDamage()
    {
        if (pAarm)
        {
            float dis = Vector2.Distance(pAarm.transform.position, gameObject.transform.position);
            // hurtArray[0] is the lowest and hurtArray[1] the highest distance, both inclusive;
            // with [1,3], a distance of 2 passes and 3.5 does not.
            if (dis >= hurtArray[0] && dis <= hurtArray[1] && AktBase.FlagFace(pAarm))
            {
                float repel = 10; // 击飞高度
                // A per-hit value is taken only when RepelArray has exactly MaxHurtNum entries;
                // otherwise 10 is used.
                if (RepelArray.Length == MaxHurtNum)
                {
                    repel = RepelArray[hurtId];
                }

                if (AktRole)
                {
                    if (hurtId >= RepelArray.Length)
                    {
                        hurtId = 0;
                    }
                    hurtId++;
                }
            }
        }
    }   

    /// <summary>
    /// 重用
    /// </summary>
    /// <param name="vector"></param>
    public void Reuse(Vector3 vector)
    {
        // Counters are reset so a reused effect gets the full MaxHurtNum ticks again; unlike
        // Initialization, this does not restart the lifetime countdown.
        hurtId = 0;
        currentHurtNum = 0;
        gameObject.SetActive(true);
        gameObject.transform.position = vector;
        if (IsJudeHurt)
        {
            StartJudgeDamage();
        }
    }

    /// <summary>
    /// 开启伤害判断
    /// </summary>
    public void StartJudgeDamage()
    {
        Invoke("DealyDamage",HurtDealyTime);
    }

    /// <summary>
    /// 延迟计算伤害
    /// </summary>
    void DealyDamage()
    {
        // With MaxHurtNum 3, HurtDealyTime 0.2 and hurtJg 0.15, ticks run at 0.2, 0.35 and 0.5 s,
        // and the fourth call at 0.65 s cancels the loop.
        if (currentHurtNum >= MaxHurtNum)
        {
            CancelInvoke();
            return;
        }
        else
        {
            JudgeDamage();
            currentHurtNum++;
            Invoke("DealyDamage",hurtJg);
        }
    }
}
