/*
 * Drives an on-screen control overlay: a background that appears on key down and fades on key up,
 * plus a sprint marker that is rotated and offset. The static KeyDown, KeyUp and Sprint calls
 * reach the singleton instance only when IsValid passes. KeyState tracks the press so Update can
 * hide the background once the disappear animation finishes.
 */
using UnityEngine;
using DG.Tweening;
using M;

public class VirtualUI : BaseISingleton<VirtualUI>
{
    private enum KeyState
    {
        Down,
        Up,
        UpEnd,
    }
    const string
    STATE_HOLD = "Base Layer.Hold",
    STATE_APPEAR = "Base Layer.Appear",
    STATE_DISAPPEAR = "Base Layer.Disappear",
    STATE_SPRINT = "Base Layer.Sprint";

    [SerializeField]
    GameObject bg;

    [SerializeField]
    GameObject sprint;

    Animator anBg;
    Animator anSprint;

    KeyState state = KeyState.UpEnd;

    private void Awake()
    {
        bg.SetActive(false);
        anBg = bg.GetComponentInChildren<Animator>(true);
        anSprint = sprint.GetComponentInChildren<Animator>(true);
        // Unscaled time keeps both animations running while the game's time scale is slowed or
        // zero.
        anBg.updateMode = AnimatorUpdateMode.UnscaledTime;
        anSprint.updateMode = AnimatorUpdateMode.UnscaledTime;
        base.Awake();
    }
    void _Sprint(float ratationZ, float dis)
    {
        sprint.SetActive(true);
        anSprint.Play(STATE_SPRINT, 0, 0);
        var rota = Vector3.zero;
        rota.z = ratationZ;
        sprint.transform.rectTransform().eulerAngles = rota;
        sprint.transform.rectTransform().localPosition = new Vector3(0, dis, 0);
    }

    void _KeyDown()
    {
        state = KeyState.Down;
        if (!bg.activeSelf)
        {
            bg.SetActive(true);                        
        }
        anBg.Play(STATE_APPEAR);
    }

    void _KeyUp()
    {
        state = KeyState.Up;
        var info = anBg.GetCurrentAnimatorStateInfo(0);
        if (info.IsName(STATE_HOLD))
        {
            anBg.Play(STATE_DISAPPEAR);
        }
        else
        {
            // When released mid-appear, for example at normalized time 0.3, disappear starts at
            // 0.7, so a shorter press gives a shorter fade.
            anBg.Play(STATE_DISAPPEAR, 0, 1 - info.normalizedTime);
        }
    }

    private void Update()
    {
        if (state == KeyState.Up)
        {
            var info = anBg.GetCurrentAnimatorStateInfo(0);
            if (info.IsName(STATE_DISAPPEAR) && info.normalizedTime >= 1)
            {
                state = KeyState.UpEnd;
                // Rewinding disappear to its start and evaluating it with Update(0) leaves the
                // animator at that pose before the background is deactivated.
                anBg.Play(STATE_DISAPPEAR, 0, 0);
                anBg.Update(0);
                bg.SetActive(false);
            }
        }
    }
    public static void KeyUp()
    {
        if (!IsValid())
            return;
        I._KeyUp();
    }
    public static void KeyDown()
    {
        if (!IsValid())
            return;
        I._KeyDown();
    }
    public static void Sprint(float ratationZ, float dis)
    {
        if (!IsValid())
            return;
        I._Sprint(ratationZ, dis);
    }
}
