/*
 * A ScrollRect that hands drags in one direction to another ScrollRect, so nested scroll views
 * don't both move. OnBeginDrag decides from the first drag delta whether the gesture is locked.
 * While it is locked, begin, drag and end events go to ConflictSource, and this view does not
 * scroll.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class ScrollLock : ScrollRect
{
    [SerializeField]
    public ScrollRect ConflictSource;

    public enum ScrollLockType{
        Lock_Horizontal,
        Lock_Vertical,
    }

    public ScrollLockType m_ScrollLockType = ScrollLockType.Lock_Vertical;

    bool m_lock = false;

    /// <summary>
    /// Lock_Vertical locks on mostly vertical moves: delta (2, 10) gives |2| &lt; |10|, so the
    /// result is true. Equal components never lock in either mode.
    /// </summary>
    bool JudgeFlag(PointerEventData eventData)
    {
        if (m_ScrollLockType == ScrollLockType.Lock_Vertical)
        {
            return Mathf.Abs(eventData.delta.x) < Mathf.Abs(eventData.delta.y);
        }

        if (m_ScrollLockType == ScrollLockType.Lock_Horizontal)
        {
            return Mathf.Abs(eventData.delta.x) > Mathf.Abs(eventData.delta.y);
        }

        return false;
        
    }

    /// <summary>
    /// This runs at pointer down, before OnBeginDrag, so m_lock here still holds the previous
    /// gesture's result.
    /// </summary>
    public override void OnInitializePotentialDrag(UnityEngine.EventSystems.PointerEventData eventData)
    {
        if (m_lock)
        {
            if (ConflictSource != null)
                ConflictSource.OnInitializePotentialDrag(eventData);
            return;
        }

        base.OnInitializePotentialDrag(eventData);
    }

    public override void OnBeginDrag(PointerEventData eventData)
    {
        m_lock = JudgeFlag(eventData);

        if(m_lock)
        {
            if (ConflictSource != null)
                ConflictSource.OnBeginDrag(eventData);
            return;
        }

        base.OnBeginDrag(eventData);
    }

    public override void OnEndDrag(PointerEventData eventData)
    {
        if(m_lock)
        {
            if (ConflictSource != null)
                ConflictSource.OnEndDrag(eventData);
            return;
        }

        base.OnEndDrag(eventData);
    }

    public override void OnDrag(PointerEventData eventData)
    {
        if(m_lock)
        {
            if (ConflictSource != null)
                ConflictSource.OnDrag(eventData);
            return;
        }

        base.OnDrag(eventData);
    }

}
