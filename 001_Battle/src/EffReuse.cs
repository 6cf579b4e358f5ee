using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 复用战斗特效
/// </summary>
public class EffReuse : MonoBehaviour
{
    public float time = 1;
    public GameObject tl; // 设置闪电特效
    public bool IsDelet; // 是否销毁物体，默认false；
    
    private GameObject atk; // 跟随游戏对象
    private RoleBase atkBase;

    // Use this for initialization > Start is called before the first frame update
    void Start()
    {
        // Needs an object tagged "EffObject" in the scene.
        gameObject.transform.parent = GameObject.FindWithTag("EffObject").transform;
        StartCoroutine(EffEnd());
    }

    /// <summary>
    /// 设置特效的所属者
    /// </summary>
    /// <param name="_atk"></param>
    public void SetAtk(GameObject _atk)
    {
        atk = _atk;
        atkBase = _atk.GetComponent<RoleBase>();
        // Copies the owner's x scale so the effect faces the owner's way.
        gameObject.transform.localScale = new Vector3(atk.transform.localScale.x, gameObject.transform.localScale.y, gameObject.transform.localScale.z);
    }

    /// <summary>
    /// 特效倒计时
    /// </summary>
    IEnumerator EffEnd()
    {
        yield return new WaitForSeconds(time);
        if (IsDelet)
            Destroy(gameObject);
        else
            gameObject.SetActive(false);             
    }

    /// <summary>
    /// 重用
    /// </summary>
    /// <param name="vector"></param>
    public void Reuse(Vector3 vector)
    {
        gameObject.transform.position = vector;
        gameObject.SetActive(true);
        if (tl)
            tl.SetActive(false);
        // OnEnable also starts a countdown when SetActive(true) turns the object back on, so reuse
        // from inactive runs two timers, and the shorter path disables the object after `time`.
        StartCoroutine(EffEnd());
    }
    void Update()
    {
        if (atk)
        {
            gameObject.transform.position = atk.transform.position;              
        }
    }
    void OnEnable()
    {
        // Runs when the object becomes active, before Start, so the first enable also gets two
        // countdowns.
        StartCoroutine(EffEnd());
    }
}
