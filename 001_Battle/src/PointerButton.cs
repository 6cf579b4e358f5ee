/*
 * Passes a press and a release on this UI object to two optional callbacks that other components
 * assign. OnPointerDown calls the begin action and OnPointerUp calls the end action. The drag
 * methods, Start and Update do nothing.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;


public class PointerButton : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    /// <summary>
    /// 按下动作
    /// </summary>
    [HideInInspector]
    public System.Action OnBeginPointerDownEvent;
    /// <summary>
    /// 离开动作，动作必须先订阅了引发按压动作之后，本订阅继续有效
    /// </summary>
    [HideInInspector]
    public System.Action OnEndPointerDownEvent;

    public void OnBeginDrag(PointerEventData eventData)
    {
    }

    public void OnEndDrag(PointerEventData eventData)
    {
    }

    void Start()
    {

    }

    void Update()
    {

    }

    void OnDestroy()
    {
        // Clearing both delegates on destroy drops the references the button holds to its
        // subscribers and their closures.
        OnBeginPointerDownEvent = null;
        OnEndPointerDownEvent = null;
    }

    #region Touch Event Process

    /// <summary>
    /// 响应按压
    /// </summary>
    /// <param name="eventData">Event data.</param>
    public void OnPointerDown(PointerEventData eventData)
    {
        if (OnBeginPointerDownEvent != null) OnBeginPointerDownEvent();
    }


    /// <summary>
    /// 响应离开
    /// </summary>
    /// <param name="eventData">Event data.</param>
    public void OnPointerUp(PointerEventData eventData)
    {
        if (OnEndPointerDownEvent != null) OnEndPointerDownEvent();
    }
    #endregion

}
