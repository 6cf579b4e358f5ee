/*
 * Keeps a pool of floating UI markers, each following one role on screen. AddAtkTip takes the
 * first idle instance or instantiates the AtkTip prefab, and Awake files every new instance as
 * idle. SetArm then binds the role, restarts the Appear animation and moves the tip into the
 * in-use list. Each LateUpdate projects the role's position through the main camera onto this UI
 * rectangle. RemoveAtkTip, or disabling the object, hides the tip and returns it to the idle list.
 */
using UnityEngine;
using System.Collections.Generic;
public class AtkTip : MonoBehaviour
{
    private float hight = 0;
    private Camera uiCamera;
    private RoleBase arm;
    private Camera mainCamera;

    private RectTransform rect;
    private Transform tf;
    private Animator an;

    /// <summary>
    /// Shared by all instances; SetArm and Remove move a tip from one list to the other, so a tip
    /// sits in at most one of them.
    /// </summary>
    private static List<AtkTip> listUnUseTip = new List<AtkTip>();
    private static List<AtkTip> listUsingTip = new List<AtkTip>();

    public static void AddAtkTip(RoleBase arm)
    {
        AtkTip atk;
        // A freshly instantiated active prefab runs Awake at once and joins the idle list; SetArm
        // below takes it out again.
        if (listUnUseTip == null || listUnUseTip.Count == 0)
        {
            var prefab = LoadManager.GetBundleAsset<GameObject>("fight/eff", "AtkTip");
            atk = GameObject.Instantiate(prefab).GetComponent<AtkTip>();
        }
        else
        {
            // Activating a reused tip does not run Awake again, so its cameras, parent and scale
            // are kept from its first use.
            atk = listUnUseTip[0];
            atk.gameObject.SetActive(true);
        }

        atk.SetArm(arm);
    }

    public static void RemoveAtkTip(RoleBase arm)
    {
        // Only the first tip bound to this role is removed. The break right after Remove matters,
        // because Remove shrinks listUsingTip and the cached len would then be stale.
        for (int i = 0, len = listUsingTip.Count; i < len; ++i)
        {
            if (listUsingTip[i].arm == arm)
            {
                listUsingTip[i].Remove();
                break;
            }
        }
    }
    
    void Awake()
    {
        uiCamera = GameObject.FindWithTag("MainCamera").GetComponent<Camera>();
        rect = transform.GetComponent<RectTransform>();
        an = GetComponent<Animator>();
        tf = transform;
        mainCamera = Camera.main;
        SetParent();
        listUnUseTip.Add(this);
    }

    private void SetArm(RoleBase arm)
    {
        this.arm = arm;
        // Zero-length transition on layer 0, starting 0.1 s into Appear, so a reused tip replays
        // its entry from the start.
        an.CrossFadeInFixedTime("Appear", 0f, 0, 0.1f);

        var idx = listUnUseTip.IndexOf(this);
        if (idx != -1)
        {
            listUnUseTip.RemoveAt(idx);
        }

        if (!listUsingTip.Contains(this))
        {
            listUsingTip.Add(this);
        }
    }

    /// <summary>
    /// Remove itself deactivates the object, which calls Remove again through here; the IndexOf and
    /// Contains guards keep that second pass from listing the tip twice.
    /// </summary>
    private void OnDisable()
    {
        Remove();
    }

    public void LateUpdate()
    {
        SetMove();
    }

    //计算和相机的差距
    private void SetMove()
    {
        if (arm == null)
        {
            return;
        }
        Vector3 end;
        // Lifts the point 1.4 units above the role and drops z; a role at (3, 2, 5) gives (3, 3.4,
        // 0).
        var reaVec = new Vector3(armPosition.x, armPosition.y + 1.4f, 0);

        Vector2 rec = RectTransformUtility.WorldToScreenPoint(mainCamera, reaVec);
        // Turns the screen point into a world point on this RectTransform's plane as seen by
        // uiCamera.
        RectTransformUtility.ScreenPointToWorldPointInRectangle(rect, rec, uiCamera, out end);
        end.y += GetHeight();
        tf.position = end;
    }

    private void Remove()
    {
        gameObject.SetActive(false);
        var idx = listUsingTip.IndexOf(this);
        if (idx != -1)
        {
            listUsingTip.RemoveAt(idx);
        }

        if (!listUnUseTip.Contains(this))
        {
            listUnUseTip.Add(this);
        }
    }

    //增加高度
    private float GetHeight()
    {
        return 0;
    }

    private Vector3 armPosition
    {
        get
        {
            return arm.m_transform.position;
        }
    }

    private void SetParent()
    {
        // Parents the tip under the object tagged "container" and scales it to 0.8.
        gameObject.transform.SetParent(GameObject.FindWithTag("container").transform);
        gameObject.transform.localScale = new Vector2(0.8f, 0.8f);
    }

    private void OnDestroy()
    {
        // Destroying any single tip clears both static lists, so every other live tip drops out of
        // the pool.
        if (listUnUseTip != null)
            listUnUseTip.Clear();

        if (listUsingTip != null)
            listUsingTip.Clear();
    }
}
