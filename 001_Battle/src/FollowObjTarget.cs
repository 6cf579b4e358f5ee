/*
 * Marks a slot that holds one FollowObjRes of the same tag and decides what happens when one is
 * dropped on it. Each target registers in the static listTarget on Start, which droppers scan with
 * isInRange; that call also stores the measured distance in dist so the caller can pick the
 * closest. SetCurrentRes then refuses, places or swaps the object and reports through FollowObjVo.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class FollowObjTarget : MonoBehaviour
{
    public FollowObjRes curRes;
    public int index;

    /// <summary>
    /// Last distance measured by check; -1 until measured, and refreshed only for active targets
    /// whose tag matches.
    /// </summary>
    [HideInInspector]
    public float dist = -1;

    public int tag;

    /// <summary>
    /// Shared registry of live targets, filled in Start and pruned in OnDestroy.
    /// </summary>
    public static List<FollowObjTarget> listTarget = new List<FollowObjTarget>();

    private Camera cameraUI
    {
        get
        {
            if (UIController.instance == null)
            {
                return null;
            }
            return UIController.instance.cameraUI;
        }
    }

    private Canvas canvas
    {
        get
        {
            if (UIController.instance == null)
            {
                return null;
            }
            return UIController.instance.canvasMain;
        }
    }

    void Start()
    {
        listTarget.Add(this);
    }

    public bool isInRange(FollowObjRes _drag)
    {
        if (!isActiveAndEnabled || _drag.tag != tag) return false;

        if (_drag.distCheck >= check(_drag.transform))
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Converts this target's position into the canvas's local space and measures the straight-line
    /// distance to tran.localPosition, which lines up because dragged objects are parented to the
    /// canvas; example: target at (100, 50), object at (130, 90) gives dx 30, dy 40, dist 50, in
    /// range for distCheck 100.
    /// </summary>
    float check(Transform tran)
    {
        Vector2 point;
        RectTransformUtility.ScreenPointToLocalPointInRectangle(canvas.transform as RectTransform, cameraUI.WorldToScreenPoint(transform.position), canvas.worldCamera, out point);

        var dx = Mathf.Abs(tran.localPosition.x - point.x);
        var dy = Mathf.Abs(tran.localPosition.y - point.y);
        dist = Mathf.Sqrt(dx * dx + dy * dy);
        return dist;
    }

    /// <summary>
    /// If the occupant or the incoming object has canChange false, the drop is refused: the
    /// incoming object returns under its own target, or is destroyed when it has none.
    /// </summary>
    bool CancelResource(FollowObjRes _res)
    {
        if ((curRes != null && !curRes.canChange) || !_res.canChange)
        {
            FollowObjVo.CancelResource(_res, true);

            if (_res.curTarget != null)
            {
                _res.transform.SetParent(_res.curTarget.transform, false);
                _res.transform.localPosition = Vector3.zero;
                _res.transform.localEulerAngles = Vector3.zero;
            }
            else
            {
                Destroy(_res.gameObject);
            }
            return true;
        }
        return false;
    }

    public void SetCurrentRes(FollowObjRes _res)
    {
        if (CancelResource(_res)) return;

        if (curRes != _res)
        {
            if (curRes != null)
            {
                FollowObjRes tempRes = curRes;

                // From a spawner or an unlinked object: the occupant is unlinked and destroyed and
                // the newcomer takes its place.
                if (_res.curTarget == null)
                {
                    curRes.SetTarget(null, false);
                    _res.SetTarget(this, false);
                    FollowObjVo.ReplaceResource(_res, tempRes);
                    Destroy(tempRes.gameObject);
                }
                else
                {
                    // From another target: the two objects swap slots.
                    curRes.transform.SetParent(_res.curTarget.transform, false);
                    curRes.transform.localPosition = Vector3.zero;
                    curRes.transform.localEulerAngles = Vector3.zero;

                    curRes.SetTarget(_res.curTarget, false);
                    _res.SetTarget(this, false);
                    FollowObjVo.ReplaceResource(_res, tempRes);
                }
            }
            else
            {
                // Empty slot: fromTarget passed to PutResource is the slot the object came from,
                // or null for a new copy.
                if (_res.curTarget == null)
                {
                    _res.SetTarget(this, true);
                    FollowObjVo.PutResource(null, _res);
                }
                else
                {
                    FollowObjTarget tempTarget = _res.curTarget;
                    _res.SetTarget(this, true);
                    FollowObjVo.PutResource(tempTarget, _res);
                }
            }
        }
        else
        {
            // Dropped back on its own slot.
            FollowObjVo.CancelResource(_res, false);
        }
        // In every branch that reaches here curRes is the newcomer, so it is snapped under this
        // target.
        curRes.transform.SetParent(transform, false);
        curRes.transform.localPosition = Vector3.zero;
        curRes.transform.localEulerAngles = Vector3.zero;
    }

    void OnDestroy()
    {

        for (int i = 0; i < listTarget.Count; i++)
        {
            if (listTarget[i] == this)
            {
                listTarget.RemoveAt(i);
            }
        }

        if (curRes != null)
        {
            // Destroys the held FollowObjRes component.
            Destroy(curRes);
        }

        curRes = null;
    }

}
