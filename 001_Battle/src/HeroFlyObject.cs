/*
 * Flies an optional clone of a prefab to a world position with iTween. On arrival it hands itself
 * and the separately passed vector t to OnMoveEnd, which fires once. The clone is parented here
 * and destroyed along with this object.
 */
using UnityEngine;
using System.Collections;
using System;

public class HeroFlyObject : MonoBehaviour
{
    private GameObject curobj;
    public Action<HeroFlyObject,Vector3> OnMoveEnd;
	private Vector3 target;
    public void FlyTo(GameObject go, Transform target, float time, Vector3 t) {
        FlyTo (go, target.position, time, t);
    }
    public void FlyTo(GameObject go, Vector3 v3, float time, Vector3 t) {
        if (go != null) {
            curobj = Instantiate (go) as GameObject;
            curobj.transform.SetParent (this.transform, false);
            curobj.transform.localPosition = Vector3.zero;
        }
        // t is only stored and returned on completion; the flight itself goes to v3.
        target = t;
        SetITween (v3, time);
    }
    private void SetITween(Vector3 v, float time) {
        Hashtable h = new Hashtable();
        h = new Hashtable();
        h.Add("time", time);
        h.Add("islocal", false);
        h.Add("position", v);
        h.Add("oncomplete", "MoveEnd");
        iTween.MoveTo(this.gameObject, h);


    }
    public void MoveEnd()
    {
        if (OnMoveEnd != null)
        {
            OnMoveEnd(this,target);
        }
        OnMoveEnd = null;
    }
    void OnDestroy()
    {
        if (curobj != null)
        {
            GameObject.Destroy(curobj);
        }
        OnMoveEnd = null;
    }
}
