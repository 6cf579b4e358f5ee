/*
 * A timed battle effect: Init puts it under the object tagged EffObject, places it on the given
 * role and starts a countdown of time seconds. When the countdown ends, it is destroyed if IsDelet
 * is set, or else deactivated, and IsActive turns true. With a follow object, it copies that
 * object's x scale and tracks its position every frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 战斗特效
/// </summary>
public class EffEnd : MonoBehaviour
{
    public float time = 3;
    public bool IsDelet; // 是否删除物体，默认不删除
    public bool IsActive; // 方便以后在pOol中调用

    private GameObject follow; // 跟随对象

    // 初始化数据
    public void Init(RoleBase _pAram, GameObject _follow = null)
    {
        gameObject.transform.parent = GameObject.FindWithTag("EffObject").transform;
        gameObject.transform.position = _pAram.gameObject.transform.position;
        gameObject.SetActive(true);
        StartCoroutine(End());
        IsActive = false;    
        if (_follow)
        {
            SetAtk(_follow);       
        }       
    }

    /// <summary>
    /// 倒计时
    /// </summary>
    IEnumerator End()
    {
        yield return new WaitForSeconds(time);
        if (IsDelet)
        {
            Destroy(gameObject);
        }
        else
        {
            gameObject.SetActive(false);
        }
        IsActive = true;
    }
    
    /// <summary>
    /// 设置跟随对象
    /// </summary>
    /// <param name="_follow"></param>
    void SetAtk(GameObject _follow)
    {
        follow = _follow;
        // Only the x scale is copied, so the effect mirrors with the follow object while y and z
        // keep their own values.
        gameObject.transform.localScale = new Vector3(_follow.transform.localScale.x, gameObject.transform.localScale.y, gameObject.transform.localScale.z);
    }

    /// <summary>
    /// 物体跟随
    /// </summary>
    void Update()
    {
        if (follow)
        {
            gameObject.transform.position = follow.transform.position;
        }
    }   
}
