/*
 * Shows floating damage and heal numbers on the UI canvas. SetActivePosition maps a world hit
 * position onto the UI, chooses a font by hit type and starts two DOTween tweens. One tween fades
 * the alpha; the other grows the scale, and its per-update callback moves the text along an arc.
 * Complete hides the text by setting zero scale, and isInactive reports that state to callers. For
 * recover numbers, Update also pulses the scale each frame.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A font and its material, applied together by ChageFont.
/// </summary>
[Serializable]
public class CustomFont
{
    public Font _font;
    public Material _material;
}

public class HurtNumber : MonoBehaviour
{
    Transform parent;

    [SerializeField] Text _text;

    string hurtNum;

    private Camera uiCamera;

    private RectTransform r;

    private float addS = 0.5f;

    /// <summary>
    /// Horizontal step per scale-tween update; ITweenHurt re-randomizes it.
    /// </summary>
    private float vx = TestNum.vx;

    private float vy = 0.22f;

    private float maxscale = 0.7f;
    private float minscale = 0.5f;

    private float maxtime = 0.04f;

    private float mintime = 0.2f;

    private float delay = 0.2f;

    private float alphatime = 0.8f;
    private bool boomRecover;
    /// <summary>
    /// Indexed by vo.index in ChageFont; an index outside the array throws
    /// IndexOutOfRangeException.
    /// </summary>
    [SerializeField] private CustomFont[] _customfont = null;

    bool IsItween = false;

    private float ItY;

    void Start()
    {
        parent = GameObject.FindWithTag("container").transform;
        // worldPositionStays false keeps the local layout values instead of the world position.
        gameObject.transform.SetParent(parent, false);
        if (!_text)
            _text = GetComponent<Text>();
        r = transform.GetComponent<RectTransform>();
        uiCamera = GameObject.FindWithTag("MainCamera").GetComponent<Camera>();
    }

    public void SetActivePosition(HurtNumberVo vo)
    {
        hurtNum = vo.hurt;
        boomRecover = vo.recover;
        Vector3 pos;
        Vector3 _pos = vo.postion;
        // Projects the hit position to the screen with Camera.main, then onto a world point in the
        // plane of r through uiCamera.
        Vector2 screenPoint = RectTransformUtility.WorldToScreenPoint(Camera.main, _pos);
        if (r == null)
        {
            r = transform.GetComponent<RectTransform>();
            uiCamera = GameObject.FindWithTag("MainCamera").GetComponent<Camera>();
        }
        
        RectTransformUtility.ScreenPointToWorldPointInRectangle(r, screenPoint, uiCamera, out pos);

        var rh = UnityEngine.Random.Range(0, 5);
        var rv = UnityEngine.Random.Range(0, 4);
        if (vo.hight >= 1.3f)
        {
            vo.hight = 1.3f;
        }

        vo.hight = 0.5f;
        pos.y += vo.hight + TestNum.H;
        // Example: y 8.2 becomes 3.2.
        if (pos.y >= 7.5)
        {
            pos.y -= 5;
        }

        if (vo.hitType == GameInfo.HurtType.Damage)
        {
            if (vo.roleType == "Role")
                vo.index = 0;
            else
                vo.index = 4;
        }

        // Crits use font 5 and a larger 0.8 to 1.0 scale range; other hits return to 0.5 to 0.7,
        // because the object is reused.
        if (vo.hitType == GameInfo.HurtType.Crit)
        {
            minscale = 0.8f;
            maxscale = 1.0f;
            vo.index = 5;
        }
        else
        {
            minscale = 0.5f;
            maxscale = 0.7f;
        }

        // Index 2 starts 0.5 lower and rises straight up in move2.
        if (vo.index == 2)
        {
            pos.y -= 0.5f;
        }

        transform.position = pos;

        enabled = true;
        gameObject.transform.localScale = new Vector3(minscale, minscale, 1);
        
        // Last sibling draws above the other numbers in the container.
        gameObject.transform.SetAsLastSibling();
        ChageFont(vo.index);
        _text.text = vo.hurt;
        ITweenHurt(vo.index);
    }

    private void ChageFont(int fontId = 0)
    {
        _text.material = _customfont[fontId]._material;
        _text.font = _customfont[fontId]._font;
    }

    private void ITweenHurt(int index = 0)
    {
        IsItween = true;
        vx = UnityEngine.Random.Range(-((TestNum.vx)), (TestNum.vx));
        vy = TestNum.vy;
        // Starting y, used by ToAlpha to hide the text once it falls 2.5 below it.
        hight = transform.position.y;

        _value = _text.color;
        ToAlpha(index);
    }

    private void move2(int index = 0)
    {
        if (index == 2)
        {
            vx = 0f;
            vy = 0.06f;
        }
        else
        {
            // Speed drops by TestNum.v per tween update, so the text rises, slows and falls; steps
            // are per update, not per second.
            vy -= TestNum.v;
        }

        transform.position = new Vector3(transform.position.x + vx, transform.position.y + vy,
            transform.position.z);
    }

    private void ToAlpha(int index = 0)
    {
        var value = _text.color;
        value[3] = 0.3f;
        // After a 0.2 s delay the alpha fades from 0.3 to 0 over alphatime minus 0.5, which is 0.3
        // s, on unscaled time.
        DOTween.ToAlpha(() => value, x => value = x, 0, alphatime - 0.5f)
            .SetDelay(delay)
            .SetUpdate(true)
            .OnUpdate(() =>
            {
                _text.color = value;
                if (transform.position.y <= hight - 2.5)

                {
                    value[3] = 0;
                    _text.color = value;
                }
            })
            .OnComplete(() =>
            {
                Complete();
                // The 1.5 s scale tween outlives the 0.5 s fade, so it is killed here to stop
                // move2.
                DOTween.Kill(transform);
            });
        transform.DOScale(maxscale, 1.5f).SetEase(Ease.InQuad).SetUpdate(true).OnUpdate(() =>
        {
            move2(index);
        });
    }

    private Color _value;


    void Update()
    {
        if (IsItween)
            SuperArmor();
    }

    private bool isb;
    private float hight;

    public void SuperArmor()
    {
        // Example: scale grows 0.05 per frame from 0.5 to 1.0 in 10 frames, then shrinks 0.04 per
        // frame, and stays 0 once at or below 0.2.
        if (!boomRecover)
            return;

        if (isb)
        {
            addS -= 0.04f;
            if (addS <= 0.2f)
            {
                addS = 0;
            }
        }
        else
        {
            addS += 0.05f;
            if (addS >= 1)
            {
                isb = true;
            }
        }

        transform.localScale = new Vector3(addS, addS, 1);
    }

    private void Complete()
    {
        // Zero scale is the marker isInactive reads; the rest resets the pulse and color for
        // reuse.
        transform.localScale = new Vector3(0, 0, 0);
        IsItween = false;
        addS = 0.5f;
        _text.color = new Color(1, 1, 1, 1);
        isb = false;
        gameObject.transform.position = new Vector2(0, 50);
        enabled = false;
    }

    public bool isInactive
    {
        get
        {
            if (transform == null)
                return false;
            return transform.localScale == Vector3.zero;
        }
    }

    private void OnEnable()
    {
        // On the first enable this runs before Start, while parent is still null.
        gameObject.transform.SetParent(parent, false);
    }


    //preLoading
    public void PreLoading()
    {
        // Start is called directly to resolve references, then Complete leaves the number hidden.
        Start();
        Complete();
    }
}
