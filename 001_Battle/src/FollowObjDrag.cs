/*
 * Spawns a copy of the FollowObjRes prefab when the pointer drags away from this object, makes the
 * copy follow the pointer on the UI camera, and on release hands it to the nearest in-range
 * FollowObjTarget of the same tag or destroys it. Event-system drags go through OnBeginDrag,
 * OnDrag and OnEndDrag, which wait for a threshold before calling Down, Drag and Up; physics mouse
 * events call those three directly. Progress is gated by the per-tag processing flag in
 * FollowObjVo, and drag events that do not start a copy are passed on to handlers on objNotBlock.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class FollowObjDrag : MonoBehaviour, IDragHandler, IBeginDragHandler, IEndDragHandler
{
    /// <summary>
    /// Prefab cloned by Down; when null, no copy is created and Drag and Up have nothing to act on.
    /// </summary>
    [SerializeField]
    private FollowObjRes newObjResources;
    /// <summary>
    /// The live copy being dragged; set to null once it is handed to a target or destroyed.
    /// </summary>
    private FollowObjRes newObj;

    /// <summary>
    /// Screen position of the copy at spawn time; only its z (depth) is reused, so every later
    /// pointer position maps back to the same depth.
    /// </summary>
    private Vector3 _vec3TargetScreenSpace;
    private Vector3 _vec3TargetWorldSpace;
    private Transform _trans;
    private Vector3 _vec3MouseScreenSpace;
    private Vector3 _vec3Offset;

    public bool dragEnable = true;
    /// <summary>
    /// Added to the pointer position in screen pixels before conversion to world space, so the copy
    /// sits offset from the pointer.
    /// </summary>
    public Vector3 dragOffset = Vector3.zero;
    /// <summary>
    /// Drag events that do not start a copy are forwarded to components of the same handler
    /// interface on this object.
    /// </summary>
    public GameObject objNotBlock;

    /// <summary>
    /// None starts the copy once the pointer has moved dragThreshold pixels in any direction; the
    /// other values need that much movement along one axis in that direction.
    /// </summary>
    public MoveDirection dragOrient = MoveDirection.None;
    public float dragThreshold = 0;
    /// <summary>
    /// (9999, 9999, 0) means no drag start has been recorded; OnDrag ignores events while it holds.
    /// </summary>
    private Vector3 downMousePos = new Vector3(9999, 9999, 0);
    private bool isDragging = false;

    /// <summary>
    /// Null when no UIController instance exists; Down, Drag and Up use it without checking.
    /// </summary>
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

    void Awake()
    {
    }

    void Start()
    {

    }

    /// <summary>
    /// Calls action on each component of type T found on objNotBlock; does nothing when objNotBlock
    /// is unset.
    /// </summary>
    private void OnPassingEvent<T>(System.Action<T> action)
    {
        if (objNotBlock != null)
        {
            T[] hs = objNotBlock.GetComponents<T>();
            foreach (var h in hs)
            {
                action(h);
            }
        }
    }

    /// <summary>
    /// Physics mouse events skip the threshold and the forwarding, so the copy is created on press.
    /// </summary>
    void OnMouseDown()
    {
        Down();
    }

    void OnMouseDrag()
    {
        Drag();
    }

    void OnMouseUp()
    {
        Up();
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        // eventData.position is a Vector2, so the stored z is 0, matching the sentinel's z.
        downMousePos = eventData.position;

        OnPassingEvent<IBeginDragHandler>((h) =>
        {
            h.OnBeginDrag(eventData);
        });
    }

    public void OnDrag(PointerEventData eventData)
    {
        if (downMousePos.Equals(new Vector3(9999, 9999, 0))) return;

        // Example with dragThreshold 20 and a start at (100, 100): at (115, 110) the distance is
        // about 18, so None does not start; at (125, 100) it is 25 and a copy is created, and
        // Right also starts there, while Left would need x at or below 80.
        if (!isDragging)
        {
            switch (dragOrient)
            {
                case MoveDirection.None:
                    if (Vector3.Distance(downMousePos, eventData.position) >= dragThreshold)
                    {
                        isDragging = true;
                        Down();
                    }
                    break;
                case MoveDirection.Right:
                    if ((eventData.position.x - downMousePos.x) >= dragThreshold)
                    {
                        isDragging = true;
                        Down();
                    }
                    break;
                case MoveDirection.Left:
                    if ((downMousePos.x - eventData.position.x) >= dragThreshold)
                    {
                        isDragging = true;
                        Down();
                    }
                    break;
                case MoveDirection.Up:
                    if ((eventData.position.y - downMousePos.y) >= dragThreshold)
                    {
                        isDragging = true;
                        Down();
                    }
                    break;
                case MoveDirection.Down:
                    if ((downMousePos.y - eventData.position.y) >= dragThreshold)
                    {
                        isDragging = true;
                        Down();
                    }
                    break;
                default:
                    break;

            }
        }
        else
        {
            Drag();
        }

        // Forwarding happens only while no copy is being dragged; on the event that starts the
        // copy isDragging is already true, so that event is not forwarded.
        if (!isDragging)
        {
            OnPassingEvent<IDragHandler>((h) =>
            {
                h.OnDrag(eventData);
            });
        }
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        // Reset first so later OnDrag calls are ignored until a new begin-drag.
        downMousePos = new Vector3(9999, 9999, 0);

        isDragging = false;
        Up();

        OnPassingEvent<IEndDragHandler>((h) =>
        {
            h.OnEndDrag(eventData);
        });
    }

    void Down()
    {
        if (newObjResources == null || !dragEnable)
        {
            return;
        }

        newObj = Instantiate(newObjResources);

        // worldPositionStays false keeps the prefab's own local layout under the canvas rather
        // than its world position.
        newObj.transform.SetParent(m_canvas.transform, false);
        // Marks the tag as busy; Drag and Up only act while this flag is set, and it stays false
        // for tags with no FollowObjVo setting.
        FollowObjVo.SetProcessing(newObj.tag, true);
        _trans = newObj.transform;

        _vec3TargetScreenSpace = m_camera.WorldToScreenPoint(_trans.position);
        _vec3MouseScreenSpace = new Vector3(Input.mousePosition.x, Input.mousePosition.y, _vec3TargetScreenSpace.z);

        // Snaps the copy to the pointer before listeners are told about it.
        Drag();

        FollowObjVo.NewResource(this, newObj);
    }

    void Drag()
    {
        if (newObj != null)
        {
            if (!FollowObjVo.IsProcessing(newObj.tag)) return;

            _vec3MouseScreenSpace = new Vector3(Input.mousePosition.x, Input.mousePosition.y, _vec3TargetScreenSpace.z);
            // Keeping the spawn depth z makes ScreenToWorldPoint return a point on the same plane
            // as the copy.
            _vec3TargetWorldSpace = m_camera.ScreenToWorldPoint(_vec3MouseScreenSpace + dragOffset);

            newObj.transform.position = _vec3TargetWorldSpace;
        }
    }

    /// <summary>
    /// On release, clears the busy flag and asks every registered target; isInRange also refreshes
    /// each target's dist, which then picks the closest, and because the comparison is strict, ties
    /// keep the target earlier in listTarget.
    /// </summary>
    void Up()
    {
        if (newObj != null && FollowObjTarget.listTarget != null)
        {
            if (!FollowObjVo.IsProcessing(newObj.tag)) return;

            FollowObjVo.SetProcessing(newObj.tag, false);

            List<FollowObjTarget> curInRangeTargetList = new List<FollowObjTarget>();

            for (int i = 0; i < FollowObjTarget.listTarget.Count; i++)
            {
                if (FollowObjTarget.listTarget[i].isInRange(newObj) == true)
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

                FollowObjRes res = newObj.GetComponent<FollowObjRes>();
                // Records which spawner produced the copy before the target takes it.
                res.fromDrag = this;
                targetPlant.SetCurrentRes(res);

                // Ownership passes to the target, so this spawner must not destroy the copy
                // afterwards.
                newObj = null;
                return;
            }
        }

        // No target accepted the copy, so it is discarded.
        if (newObj)
        {
            Destroy(newObj.gameObject);

            newObj = null;
        }
    }
}
