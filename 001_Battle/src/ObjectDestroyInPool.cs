/*
 * Returns its object to the pool delayTime seconds after starting and then removes this component.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 自动销毁预制物
/// </summary>
public class ObjectDestroyInPool : MonoBehaviour {

	public float delayTime = 0.5f;
    private bool IsAutoDestroy = false;

	IEnumerator Start () {
        yield return new WaitForSeconds(delayTime);
        // The flag is raised around Unspawn so that an OnDisable triggered while unspawning
        // neither destroys the object nor this component.
        IsAutoDestroy = true;
        ObjectPoolManager.Unspawn(gameObject);
        Destroy(this);
        IsAutoDestroy = false;
	}

    void OnDisable()
    {
        StopCoroutine(Start());
        // If a parent is deactivated first, activeSelf is still true and the object is removed
        // from pool tracking and destroyed; if the object is deactivated itself, only this
        // component is removed.
        if (IsAutoDestroy == false && gameObject.activeSelf)
        {
            ObjectPoolManager.instance.DestroyListData(this.gameObject);
            Destroy(this.gameObject);
        }
        else if (IsAutoDestroy == false)
        {
            Destroy(this);
        }
    }
    void OnDestroy()
    {
    }
}
