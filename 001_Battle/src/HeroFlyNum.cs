/*
 * Floating label that shows a number or text and is moved by iTween to a target's world position.
 * When the tween completes, iTween calls MoveEnd, which fires OnMoveEnd once and then clears it so
 * the callback cannot repeat.
 */
using UnityEngine;
using System.Collections;
using System;
using UnityEngine.UI;

public class HeroFlyNum : MonoBehaviour {
    [SerializeField]
    private Text txtNum;
    public Action<HeroFlyNum> OnMoveEnd;

	void Start () {
	
	}
	
	void Update () {
	}

    public void FlyTo(int num, Transform target, float time) {
        txtNum.text = num.ToString ();
        SetITween(target, time);
    }
    public void FlyTo(float num, Transform target, float time) {
        txtNum.text = num.ToString ();
        SetITween(target, time);
    }
    public void FlyTo(string value, Transform target, float time) {
        txtNum.text = value;
        SetITween(target, time);
    }
    private void SetITween(Transform target, float time) {

        Hashtable h = new Hashtable ();
        h = new Hashtable	();
        h.Add ("time", time);
        h.Add ("islocal", false);
        h.Add ("position", target.transform.position);
        // iTween calls the completion method by name, so renaming MoveEnd breaks the callback.
        h.Add ("oncomplete", "MoveEnd");
        iTween.MoveTo (this.gameObject, h);
    }

    public void MoveEnd() {
        if (OnMoveEnd != null) {
            OnMoveEnd (this);
        }
        OnMoveEnd = null;
    }

    void OnDestroy() {
        OnMoveEnd = null;
    }
}
