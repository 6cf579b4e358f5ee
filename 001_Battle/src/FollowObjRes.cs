/*
 * Handles an already spawned resource that the user can drag again, from physics mouse events or
 * event-system drags, and keeps the two-way link between it and the FollowObjTarget holding it.
 * Down lifts it onto the main canvas and raises the tag's processing flag, Drag moves it with the
 * pointer, and Up either reports a click, drops it on the nearest in-range target, removes it, or
 * returns it to its current target when canChange is false. Each outcome is reported to listeners
 * through FollowObjVo.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class FollowObjRes : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    private Vector3 _vec3TargetScreenSpace;
    private Vector3 _vec3TargetWorldSpace;
    private Transform _trans;
    private Vector3 _vec3MouseScreenSpace;
    private Vector3 _vec3Offset;
    /// <summary>
    /// (9999, 9999, 0) means no press recorded; OnMouseDrag does nothing while it holds.
    /// </summary>
    private Vector3 downMousePos = new Vector3(9999, 9999, 0);

    /// <summary>
    /// Target currently holding this object; kept in step with that target's curRes through
    /// SetTarget.
    /// </summary>
    public FollowObjTarget curTarget;
    public FollowObjDrag fromDrag;
    /// <summary>
    /// Selects the FollowObjVo setting and limits drops to targets with the same tag.
    /// </summary>
    public int tag;
    public bool isDragging = false;

    /// <summary>
    /// Invoked once from OnDestroy, then cleared.
    /// </summary>
    public System.Action DestoryCB;

    /// <summary>
    /// Largest distance, in canvas local units, at which a target counts as in range in
    /// FollowObjTarget.isInRange.
    /// </summary>
    public float distCheck = 100.0f;
    /// <summary>
    /// When false, a release away from all targets sends the object back to curTarget instead of
    /// removing it, and targets refuse drops involving it.
    /// </summary>
    public bool canChange = true;
    public Vector3 dragOffset = Vector3.zero;
    public bool dragEnable = true;

    private Camera m_camera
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

    private Canvas m_canvas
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

    }

    /// <summary>
    /// Links this object and the target both ways; with breakTargetRes the previous target's curRes
    /// is cleared first so it no longer points here, and a null target only unlinks.
    /// </summary>
    public void SetTarget(FollowObjTarget target, bool breakTargetRes)
    {
        if (breakTargetRes)
        {
            if (curTarget != null)
            {
                curTarget.curRes = null;
            }
        }
        curTarget = target;
        if (target != null)
        {
            target.curRes = this;
        }
    }

    void OnMouseDown()
    {
        // Presses over GUI objects found by the raycast check are ignored, leaving the sentinel in
        // place.
        if (UIController.instance.CheckGuiRaycastObjects("ExcludeFromUIRaycastCheck")) return;

        downMousePos = Input.mousePosition;
    }

    void OnMouseDrag()
    {
        if (!FollowObjVo.IsProcessing(tag))
        {
            if (downMousePos.Equals(new Vector3(9999, 9999, 0))) return;

            // Uses the EventSystem's pixelDragThreshold so a short press stays a click; with a
            // threshold of 10, moving 6 pixels keeps isDragging false and Up reports a click.
            if (Vector3.Distance(downMousePos, Input.mousePosition) >= UnityEngine.EventSystems.EventSystem.current.pixelDragThreshold)
            {
                isDragging = true;
                Down();
            }
        }
        else
        {
            Drag();
        }
    }

    void OnMouseUp()
    {
        downMousePos = new Vector3(9999, 9999, 0);

        // A release over GUI is ignored unless a drag of this tag is in progress.
        if (!FollowObjVo.IsProcessing(tag) && UIController.instance.CheckGuiRaycastObjects("ExcludeFromUIRaycastCheck")) return;

        Up();
        isDragging = false;
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        isDragging = true;
        Down();
    }

    public void OnDrag(PointerEventData eventData)
    {
        Drag();
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        Up();
        isDragging = false;
    }

    void Down()
    {
        // With dragging disabled the flag is never raised, so Drag does nothing and Up returns
        // early once isDragging is set.
        if (!dragEnable) return;

        FollowObjVo.SetProcessing(tag, true);
        _trans = transform;
        _vec3TargetScreenSpace = m_camera.WorldToScreenPoint(_trans.position);
        _vec3MouseScreenSpace = new Vector3(Input.mousePosition.x, Input.mousePosition.y, _vec3TargetScreenSpace.z);
        // SetParent without the second argument keeps the world position, so the object leaves its
        // target without jumping.
        transform.SetParent(m_canvas.transform);

        FollowObjVo.BeginDragResource(this);
    }

    void Drag()
    {
        if (!FollowObjVo.IsProcessing(tag)) return;

        _vec3MouseScreenSpace = new Vector3(Input.mousePosition.x, Input.mousePosition.y, _vec3TargetScreenSpace.z);
        _vec3TargetWorldSpace = m_camera.ScreenToWorldPoint(_vec3MouseScreenSpace + dragOffset);
        transform.position = _vec3TargetWorldSpace;
    }

    /// <summary>
    /// A release without a drag is reported as a click.
    /// </summary>
    void Up()
    {
        if (!isDragging)
        {
            FollowObjVo.ClickResource(this);
            return;
        }

        if (!FollowObjVo.IsProcessing(tag)) return;

        FollowObjVo.SetProcessing(tag, false);

        if (FollowObjTarget.listTarget != null)
        {
            List<FollowObjTarget> curInRangeTargetList = new List<FollowObjTarget>();

            for (int i = 0; i < FollowObjTarget.listTarget.Count; i++)
            {
                if (FollowObjTarget.listTarget[i].isInRange(this) == true)
                {
                    curInRangeTargetList.Add(FollowObjTarget.listTarget[i]);
                }
            }

            if (curInRangeTargetList.Count > 0)
            {
                FollowObjTarget targetPlant = null;
                for (int i = 0; i < curInRangeTargetList.Count; i++)
                {
                    if (targetPlant == null)
                    {
                        targetPlant = curInRangeTargetList[i];
                    }
                    else if (curInRangeTargetList[i].dist < targetPlant.dist)
                    {
                        targetPlant = curInRangeTargetList[i];
                    }
                }
                // The target decides whether to accept, swap or refuse the object.
                targetPlant.SetCurrentRes(this);
                return;
            }
        }

        // Dropped away from all targets: a changeable object is deleted, a locked one snaps back
        // under curTarget at zero local position and rotation and a forced cancel is reported.
        if (canChange)
        {
            RemovefromTarget();
        }
        else
        {
            transform.SetParent(curTarget.transform, false);
            transform.localPosition = Vector3.zero;
            transform.localEulerAngles = Vector3.zero;

            FollowObjVo.CancelResource(this, true);
        }
    }

    /// <summary>
    /// Notifies listeners before unlinking, so they still see the old curTarget, then destroys the
    /// object.
    /// </summary>
    public void RemovefromTarget()
    {
        FollowObjVo.RemoveResource(this);

        SetTarget(null, true);

        Destroy(gameObject);
    }

    void OnDestroy()
    {
        _trans = null;
        curTarget = null;

        if (DestoryCB != null) DestoryCB();
        DestoryCB = null;
    }
}
