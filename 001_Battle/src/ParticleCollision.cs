using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 特效碰撞
/// </summary>
public class ParticleCollision : MonoBehaviour
{
    public float Endtime = 5f; // 存在时间
    public bool IsShake = false; // 特效震动
    public float shakeTime = 0.5f; // 震动时间
    public float shakedealy = 0.3f; // 震动延迟时间

    public int MaxHurt = 1; // 最大伤害次数
    public float hurtdealy = 0.3f; // 伤害延迟时间
    public float hurtJgTime = 0.15f; // 伤害间隔时间

    private Base_skill skillData;    
    private GameObject role; // 受击目标
    private GameObject AktRole; // hurt执行者
    public float[] hurtArray; // 范围大小
    private int hurtOnes; // 当前伤害次数

    // Use this for initialization
    void Start()
    {
        gameObject.transform.parent = GameObject.FindWithTag("EffObject").transform;
        StartCoroutine(End());       
    }

    /// <summary>
    /// 延迟后隐藏
    /// </summary>
    IEnumerator End()
    {
        yield return new WaitForSeconds(shakedealy);
        // Total life is shakedealy + Endtime. With the defaults that is 0.3 + 5 = 5.3 s.
        yield return new WaitForSeconds(Endtime);
        gameObject.SetActive(false);
    }

    /// <summary>
    /// 初始化数据
    /// </summary>
    /// <param name="_role"></param>
    /// <param name="_atkRole"></param>
    /// <param name="_skillData"></param>
    public void Initialization(GameObject _role, GameObject _atkRole, Base_skill _skillData = null)
    {
        role = _role;
        AktRole = _atkRole;
        Invoke("JudgeDamage", hurtdealy); // 只做初始化调用一次，判断是否受击      
        skillData = _skillData;     
    }

    /// <summary>
    /// 伤害次数计时
    /// </summary>
    void JudgeDamage()
    {
        // Counts calls. With MaxHurt 1 it reschedules once, then stops on the second call.
        hurtOnes++;
        if (hurtOnes <= MaxHurt)
        {
            Invoke("JudgeDamage", hurtJgTime); // 间隔时间调用伤害
        }
        else
        {
            // The call that pushes the count past MaxHurt schedules nothing more.
            CancelInvoke("JudgeDamage");
        }
    }

    /// <summary>
    /// 重用封装
    /// </summary>
    /// <param name="vector"></param>
    public void Reuse(Vector3 vector)
    {
        gameObject.SetActive(true);
        gameObject.transform.position = vector;
        // Resetting the count lets the next Initialization run a full round of calls; Reuse does
        // not start them itself.
        hurtOnes = 0;
        StartCoroutine(End());
    }
}
