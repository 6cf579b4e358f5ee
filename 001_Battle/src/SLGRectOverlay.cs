/*
 * Moves a tutorial highlight rect in each LateUpdate so it stays over the target named by its
 * step. If the step names a target object, that object is found either through the step's callback
 * or by name. Its position is then converted through the UI camera into a local point on the main
 * canvas, and the offsets are added. If the step names no object but has a fixed follow position,
 * that position is used. isMainCamera decides whether the result is written as a world position,
 * mapped from viewCamera's viewport into the UI camera, or as a local position.
 */
using UnityEngine;
using Spine.Unity;
using Spine;
using M;
using UnityEngine.UI;

public class SLGRectOverlay : MonoBehaviour
{
    public SLGTutorialStep step;
    public bool isMainCamera;
    public UnityEngine.Vector3 posTargetOff = UnityEngine.Vector3.zero;
    public UnityEngine.Vector3 posRectOff = UnityEngine.Vector3.zero;
    public Camera viewCamera;
    public UnityEngine.Camera teachCamera;
    public GameObject followObj;

    /// <summary>
    /// The transform is cached in Awake for use in each LateUpdate.
    /// </summary>
    private Transform thisT;//缓存对象 

    void Awake()
    {
        thisT = transform;
        if (viewCamera == null)
        {
            // With no camera assigned, the rect follows positions as seen by Camera.main.
            viewCamera = Camera.main;
        }
    }
    void OnEnable()
    { 
    }

    /// <summary>
    /// Runs in LateUpdate, so the target's position is read after that frame's Update calls.
    /// </summary>
    protected virtual void LateUpdate()
    {
        if (step == null || !gameObject.activeSelf)
        {
            return;
        }
        if (step.findContTrans != string.Empty)
        {
            if (step.findContFunc != null)
            {
                if (followObj == null)
                {
                    // The callback can set followObj later. Until it does, followObj stays null
                    // and the callback is requested again each frame.
                    step.findContFunc((obj) =>
                    {
                        followObj = obj;
                    });
                }
            }
            else if (followObj == null)
            {
                // Looked up by name each frame until an object is found; once found, the reference
                // is kept.
                followObj = GameObject.Find(step.findContTrans);
            }
            if (followObj)
            {
                Vector2 posL;
                // Turns the target's world position into a local point on the main canvas by way
                // of screen space through the UI camera.
                RectTransformUtility.ScreenPointToLocalPointInRectangle(UIController.instance.canvasMain.transform as RectTransform,
                    UIController.instance.cameraUI.WorldToScreenPoint(followObj.transform.position),
                    UIController.instance.canvasMain.worldCamera, out posL);
                if (isMainCamera)
                {
                    thisT.position = setPos(posL, posTargetOff, posRectOff);
                }
                else
                {
                    thisT.localPosition = setPos(posL, posTargetOff, posRectOff);
                }
            }
        }
        else
        {
            // The cached target is dropped, so switching back to a named target finds it again.
            followObj = null;
            if (!step.hasFollowVect3)
            {
                return;
            }
            //更新位置
            if (isMainCamera)
            {
                thisT.position = GetRectPosition(posTargetOff, posRectOff);
            }
            else
            {
                thisT.localPosition = GetRectPosition(posTargetOff, posRectOff);
            }
        }
    }
    /// <summary>
    /// 设置引导RECT位置
    /// </summary>
    private UnityEngine.Vector3 setPos(UnityEngine.Vector3 _followTagPos, UnityEngine.Vector3 targetOff, UnityEngine.Vector3 rectOff)
    {
        // In local mode the offsets are simply added. In camera mode the point plus targetOff is
        // mapped from viewCamera's viewport into the UI camera's world space, and rectOff is then
        // added in world units.
        UnityEngine.Vector3 vec = _followTagPos + targetOff + rectOff;
        if (isMainCamera)
        {
            vec = UIController.instance.cameraUI.ViewportToWorldPoint(viewCamera.WorldToViewportPoint(_followTagPos + targetOff)) + rectOff;
        }
        // The depth is always taken from the parent, which must exist, so only x and y follow the
        // target.
        vec.z = thisT.parent.position.z;
        return vec;
    }

    /// <summary>
    /// Applies the same mapping as setPos, starting from the step's fixed follow position.
    /// </summary>
    protected UnityEngine.Vector3 GetRectPosition(UnityEngine.Vector3 targetOff, UnityEngine.Vector3 rectOff)
    {
        UnityEngine.Vector3 vec = step.followTagPos + targetOff + rectOff;
        if (isMainCamera)
        {
            vec = UIController.instance.cameraUI.ViewportToWorldPoint(viewCamera.WorldToViewportPoint(step.followTagPos + targetOff)) + rectOff;
        }
        vec.z = thisT.parent.position.z;
        return vec;
    }
}
