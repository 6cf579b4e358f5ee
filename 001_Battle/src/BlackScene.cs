/*
 * Fades a full-screen black sprite in and out for whichever object asks for it, and keeps that
 * object as its owner. While one object owns the overlay, show requests from any other object are
 * ignored, and only the owner can hide it. View animates the alpha with an unscaled DOTween tween.
 * View2 sets the alpha at once and moves the sprite onto the "Eff" layer.
 */
using UnityEngine;
using DG.Tweening;

public class BlackScene : MonoBehaviour {

    [SerializeField]
    private SpriteRenderer blackSprite;

    /// <summary>
    /// Holds the object that last showed the overlay, and is cleared when the overlay is hidden.
    /// For example, if A shows and then B shows or hides, both B calls are ignored, and only A's
    /// hide fades the overlay out.
    /// </summary>
    private Object owner = null;

    [SerializeField]
    private float tweenTime = 0.25f;

    /// <summary>
    /// Starts hidden and fully transparent, so the first show always fades up from alpha 0.
    /// </summary>
    private void Awake()
    {
        blackSprite.gameObject.SetActive(false);
        Color color = blackSprite.color;
        color.a = 0f;
        blackSprite.color = color;
    }

    public void View(Object owner, bool show)
    {
        if ((show && this.owner != null && this.owner != owner) || (!show && this.owner != owner))
        {
            return;
        }

        if (show)
        {
            blackSprite.gameObject.SetActive(show);
        }

        // Kills any fade still running on this object so two tweens never write alpha at once. The
        // new tween starts from the current alpha, so reversing a fade halfway carries on
        // smoothly.
        DOTween.Kill(gameObject, false);

        float tof = blackSprite.color.a;
        DOTween.To(() => tof, (x) => tof = x, show ? 1f : 0f, tweenTime)
            .SetUpdate(true)
            .OnUpdate(() => {
                Color color = blackSprite.color;
                color.a = tof;
                blackSprite.color = color;
            })
            .OnComplete(() => {
                if (!show)
                    blackSprite.gameObject.SetActive(false);
            })
            .SetTarget(gameObject);
        if (show)
        {
            this.owner = owner;
        }
        else
        {
            this.owner = null;
        }
    }

    public void View2(Object owner, bool show, float alpha = 0.4f)
    {
        if ((show && this.owner != null && this.owner != owner) || (!show && this.owner != owner))
        {
            return;
        }

        if (show)
        {
            blackSprite.gameObject.SetActive(show);
        }

        Color color = blackSprite.color;
        color.a = alpha;
        blackSprite.color = color;
        blackSprite.gameObject.layer = LayerMask.NameToLayer("Eff");
        if (show)
        {
            this.owner = owner;
        }
        else
        {
            this.owner = null;
        }
    }
}
