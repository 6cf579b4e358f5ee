/*
 * Holds small data carriers that point the copy screens at a chapter, plus a single-finger
 * horizontal swipe detector. TouchMove reports a swipe through two callbacks when a touch ends.
 * OrderCopyVo fills its chapter and part type from the base_copy table as soon as a valid cid is
 * assigned.
 */
using DB;
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

#region Data
public class SelectCopyVo
{
    public int cid;
    public int id_chapter = -1;
    public int partType = 1;
}
public class TouchMove : MonoBehaviour
{
    Dir _touchDir;
    float curTime;
    /// <summary>
    /// Static, so this one flag gates every TouchMove at once; each Awake sets it back to true.
    /// </summary>
    public static bool isCanTouch = true;
    bool isTouch;
    Vector2 vectMove;

    [SerializeField]
    Text txt;
    Action toLeft;
    Action toRight;
    float duration = 10f;
    void Awake()
    {
        isCanTouch = true;
    }
    public void setCallBack(Action _toLeft, Action _toRight)
    {
        toLeft = _toLeft;
        toRight = _toRight;
    }
    void Update()
    {
        if (Input.touchCount == 1)
        {
            if (Input.GetTouch(0).phase == TouchPhase.Began)
                isTouch = true;
            if (Input.GetTouch(0).phase == TouchPhase.Moved)
            {
                // Only the horizontal part of the latest frame's movement is kept, so the swipe
                // direction comes from the last Moved frame, not from the whole drag.
                vectMove = new Vector2(Input.GetTouch(0).deltaPosition.x, 0);
            }

            if (Input.GetTouch(0).phase == TouchPhase.Ended)
            {
                if (!isTouch) return;
                isTouch = false;
                if (!isCanTouch) return;
                if (txt != null)
                    txt.text = vectMove.x + " ___ ";
                // A delta above 1 calls toLeft and a delta below -1 calls toRight; for example, a
                // final delta of 4.5 calls toLeft, while 0.5 calls neither.
                if (vectMove.x > 1f)
                {
                    if (toLeft != null)
                        toLeft();
                }
                else if (vectMove.x < -1f)
                {
                    if (toRight != null)
                        toRight();
                }

                // Cleared so that a later tap with no Moved phase does not reuse this delta.
                vectMove = new Vector2(0, 0);
            }
        }
    }

    void OnDestroy()
    {
        toRight = null;
        toLeft = null;
    }
}

public class OrderCopyVo
{
    int _cid;
    public int cid
    {
        get { return _cid; }
        set
        {
            // Values of zero or below, and ids with no base_copy row, are ignored: _cid keeps its
            // old value and id_chapter stays at -1 unless it was set earlier.
            if (value > 0)
            {
                var baseData = DBManager.I.DBH.SelectFirstDB<Base_copy>("base_copy", "id=" + value);
                if (baseData != null)
                {
                    _cid = value;
                    id_chapter = baseData.part;
                    partType = baseData.type;
                }
            }
        }
    }

    public int id_chapter = -1;
    public int partType = 1;
}

// 打开副本先打开指定界面
public class OrderActivCopyVo
{
    public int chapter = 1;
    public string openViewName = string.Empty;
    public object openViewData;
}
#endregion
