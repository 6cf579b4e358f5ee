/*
 * Repeats a callback while the pointer is held on this object. After delay seconds, Update fires
 * the serialized UnityEvent and then callBackFunc at most once every speed seconds. Pointer up,
 * pointer exit or disable clears isDown and stops it. Firing pauses while interactable is false or
 * the Button on this object is not interactable.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;

public class BtnLongPress : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerExitHandler
{
    [SerializeField]
    private UnityEvent callBack = new UnityEvent();
    private bool isDown = false;
    private float startDownTime = 0f;
    private float lastIsDownTime = 0f;
    public float delay = 0.5f;
    public float speed = 0.1f;
    public bool interactable = true;
    private Button btn = null;

    public Action callBackFunc;

    private void Awake ()
    {
        btn = GetComponent<Button>();
    }

    void OnDisable()
    {
        isDown = false;
    }

    void Update()
    {
        if (isDown && interactable)
        {
            if (btn && !btn.interactable) //如果按钮没法使用 ，就不执行下面的代码
            {
                return;
            }
            // With delay 0.5 and speed 0.1, the first call comes on the first frame after 0.5 s,
            // then about every 0.1 s, limited by the frame rate.
            if (Time.time - startDownTime > delay && Time.time - lastIsDownTime > speed)
            {
                lastIsDownTime = Time.time;
                callBack.Invoke();
                if (callBackFunc != null) callBackFunc();
            }
        }
    }
    public void OnPointerDown(PointerEventData eventData)
    {
        isDown = true;
        startDownTime = Time.time;
        lastIsDownTime = Time.time;
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        isDown = false;
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        isDown = false;
    }

    /// <summary>
    /// 销毁
    /// </summary>
    void OnDestroy()
    {
        callBack.RemoveAllListeners();
        callBackFunc = null;
    }
}
