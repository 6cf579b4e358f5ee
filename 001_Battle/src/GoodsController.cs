/*
 * Runs one dropped reward item from spawn to collection. OpenCoin picks a fly-to target, resets
 * the item and starts delayStart, which launches it with a random velocity after a staggered
 * delay. hitGoundState then steps through the ground bounce and the settle. The item is collected
 * either by the player standing close to it, checked each frame in HitRole, or by the delayed Fly
 * call. move tweens it to the target, Movecomplete1 fades it out and reports coinNum to the top
 * UI, and Movecomplet2 parks it at zero scale and disables it. OpenCoin must run after Awake,
 * because it uses the rigidbody and the containers that Awake looks up.
 */
using System.Collections;
using DarkTonic.MasterAudio;
using DG.Tweening;
using DG.Tweening.Core;
using UnityEngine;
using UnityEngine.UI;
using Debug = UnityEngine.Debug;

public class GoodsController : MonoBehaviour
{
    [SerializeField] private SpriteRenderer sr;
    private Camera uiCamera;

    /// <summary>
    /// Set from the cost argument of OpenCoin and cast to int when reported to FightCopyTopUI, so
    /// 12.9 shows as 12.
    /// </summary>
    private float coinNum;

    /// <summary>
    /// Item type from OpenCoin; type 1 skips the gold display update in Movecomplete1.
    /// </summary>
    private int type = 0;

    private Rigidbody2D rigibody;
    private CoinHitState hitGoundState;
    private Transform tfContentDrop;
    private Transform tfContentMove;

    /// <summary>
    /// Static, so one counter is shared by every instance: OpenCoin resets it to 100 and each
    /// collection decrements it.
    /// </summary>
    private static int num = 100;

    public static float Tot;

    private static float timeB = 5;

    private int df;

    private Vector3 _targetposition = Vector3.zero;
    private static int maxSoundground = 10;
    private static int maxSoundcoin = 10;
    private Transform mr;
    /// <summary>
    /// Stagger index from OpenCoin; delayStart waits a random 0.01 to 0.03 seconds times this, e.g.
    /// index 4 waits 0.04 to 0.12 s.
    /// </summary>
    private int f;
    private float bh = 0.95f;

    /// <summary>
    /// Shown flow: Init on enable, HitStartGound after the burst, HitEndGound once settled,
    /// HItEndRole once flying to the target.
    /// </summary>
    private enum CoinHitState
    {
        Init,
        HitStartGound, HitEndGound,
        HitStartRole, HItEndRole
    }


    /// <summary>
    /// Upward speed of the single bounce; HitGound zeroes it after the first ground contact so the
    /// next contact settles the item.
    /// </summary>
    private float AnalogStretch = 6;


    private void Awake()
    {
        uiCamera = GameObject.FindWithTag("MainCamera").GetComponent<Camera>();
        rigibody = GetComponent<Rigidbody2D>();
        tfContentDrop = GameObject.FindWithTag("GoodsContent").transform;
        tfContentMove = GameObject.FindWithTag("container").transform;
    }

    public void SetSpriteRenderer(Sprite _sprite)
    {
        sr.sprite = _sprite;
        timeB = 10;
    }

    private void move()
    {
        // Both callers set HitEndGound just before calling, so the tween starts at most once per
        // item.
        if (hitGoundState != CoinHitState.HitEndGound) return;

        // Reparent first because _targetposition is a local point in tfContentMove.
        gameObject.transform.SetParent(tfContentMove);
        // Keep the current z so only x and y are animated.
        _targetposition = new Vector3(_targetposition.x, _targetposition.y,
            gameObject.transform.localPosition.z);
        // SetUpdate(true) runs the tween on unscaled time, so it still plays when Time.timeScale
        // is 0.
        transform.DOLocalMove(_targetposition, 0.8f).SetUpdate(true).SetEase(Ease.OutCubic).OnComplete(Movecomplete1);
        // Gravity off so physics does not pull against the tween.
        if (rigibody)
            rigibody.gravityScale = 0;
    }

    private void Movecomplete1()
    {
        // Alpha is forced to 1 and then faded to 0 over 0.5 s; the tween writes a captured copy,
        // which OnUpdate copies into sr.color.
        var value = sr.color;
        value[3] = 1;
        DOTween.ToAlpha(() => value, x => value = x, 0, 0.5f)
            .OnUpdate(() => { sr.color = value; })
            .OnComplete(Movecomplet2);
        if (type == 1)
        {
        }
        else if (FightCopyTopUI.IsValid())
        {
            FightCopyTopUI.I.ViewGolds((int)coinNum);
        }
    }

    private void Movecomplet2()
    {
        // Zero scale hides the item, and disabling stops the per-frame HitRole polling.
        gameObject.transform.localScale = new Vector3(0, 0, 0);
        gameObject.transform.SetParent(tfContentDrop);
        enabled = false;
    }

    private void value_complete2()
    {
        // Fades the sprite in from 0 to 1 over 0.5 s as the burst starts.
        var value = sr.color;
        value[3] = 0;
        DOTween.ToAlpha(() => value, x => value = x, 1, 0.5f) // 闪烁值
            .OnUpdate(() => { sr.color = value; });
    }

    private void it_update(float alpha)
    {
        var _value = sr.color; // 值
        _value.a = alpha;
        sr.color = _value; // i赋值
    }

    private void chestburst2()
    {
        // The float overload gives x in 0.2 to 4 with a random sign; the int overload gives y in
        // 15 to 22, e.g. (-1.3, 18).
        var randX = Random.Range(0.2f, 4);
        var randY = Random.Range(15, 23);
        if (Random.value <= 0.5f) randX *= -1;
        rigibody.velocity = new Vector2(randX, randY);
        // From here the first ground contact is handled as a bounce.
        hitGoundState = CoinHitState.HitStartGound;
    }

    public void OpenCoin(int i = 0, float cost = 0, int _index = 0)
    {
        if (FightUI.IsValid()) // 金币 -- >飞向 背包
        {
            Vector2 localPoint;

            Vector2 pos = FightUI.I.coinPos.position;

            // Projects the world position of the FightUI coin icon to screen space through the
            // canvas camera, then into tfContentMove's local space; a fixed point is used when
            // that fails or FightUI is absent.
            if (RectTransformUtility.ScreenPointToLocalPointInRectangle(tfContentMove.rectTransform(),
                    RectTransformUtility.WorldToScreenPoint(FightUI.I.canvas.worldCamera, pos),
                    FightUI.I.canvas.worldCamera, out localPoint))
            {
                _targetposition = localPoint;
            }
            else
            {
                if (i == (int)FightBackpack.Type.金币)
                    _targetposition = new Vector3(
                        -202.7f,
                        1280,
                        0);
                else
                    _targetposition = new Vector3(
                        -202.7f,
                        1280,
                        0);
            }
        }
        else
        {
            if (i == (int)FightBackpack.Type.金币)
                _targetposition = new Vector3(
                    -202.7f,
                    1280,
                    0);
            else
                _targetposition = new Vector3(
                    -202.7f,
                    1280,
                    0);
        }

        // Dynamic but gravity-free, so the item hangs in place until delayStart turns gravity on.
        rigibody.isKinematic = false;
        rigibody.gravityScale = 0;
        type = i;
        coinNum = cost;

        num = 100;
        transform.SetParent(tfContentDrop);
        transform.localScale = new Vector3(1, 1, 1);
        // Restores the bounce for an item being reused.
        AnalogStretch = 6;

        mr = FightEntrance.MainPlayer.transform;
        f = _index;
        // Stops a delayStart left over from a previous launch of this object.
        StopAllCoroutines();
        StartCoroutine(delayStart());


        if (GameInfo.fightSType.fightStartType.scene.Contains("Scene_Fight_2"))
            bh = 0.45f;
    }


    public void Cache()
    {
        transform.SetParent(tfContentDrop);
        gameObject.transform.localScale = new Vector3(0, 0, 0);
        StopAllCoroutines();
        // Cancels a pending Fly so a hidden item does not start flying later.
        CancelInvoke("Fly");
        enabled = false;
    }

    private IEnumerator delayStart()
    {
        // This local shadows the field; this.f is the stagger index.
        var f = Random.Range(0.01f, 0.03f);
        yield return new WaitForSeconds(f * this.f);
        rigibody.gravityScale = 5;
        value_complete2();
        chestburst2();
    }

    public void InItSetSprite(SpriteRenderer _texture)
    {
        sr = _texture;
    }

    private void OnEnable()
    {
        gameObject.layer = LayerMask.NameToLayer("DorpItem");
        sr.gameObject.layer = LayerMask.NameToLayer("Eff");
        // Reset on every enable so a reused item ignores ground contacts until its next burst.
        hitGoundState = CoinHitState.Init;
    }


    public void delet()
    {
        Destroy(gameObject);
        DOTween.Kill(gameObject);
    }

    private void Fly()
    {
        // Only acts if the player has not already collected the item during the 1.5 s wait.
        if (hitGoundState == CoinHitState.HitEndGound)
        {
            move();
            num--;
            hitGoundState = CoinHitState.HItEndRole;
        }

        CancelInvoke("Fly");
    }


    /// <summary>
    /// Example: on the first contact the body is sent up at 6 and AnalogStretch becomes 0. On the
    /// next contact the body turns kinematic with no gravity, the state becomes HitEndGound and Fly
    /// is queued for 1.5 s.
    /// </summary>
    private void HitGound()
    {
        if (hitGoundState == CoinHitState.HitStartGound)
        {
            if (AnalogStretch <= 0)
            {
                rigibody.gravityScale = 0;
                Invoke("Fly", 1.5f);
                rigibody.isKinematic = true;
                hitGoundState = CoinHitState.HitEndGound;
            }
            else
            {
                rigibody.velocity = new Vector2(0, AnalogStretch);
                MasterAudio.PlaySound("coin_ground");
                AnalogStretch = 0;
            }
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.CompareTag("Ground"))
        {
            HitGound();
        }
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.CompareTag("Ground"))
        {
            HitGound();
        }
    }

    private void HitRole()
    {
        // Collectable once settled, or once the bounce is used and speed is at most 0.1 (squared
        // 0.01), but not while already flying.
        if (hitGoundState != CoinHitState.HItEndRole &&
            (hitGoundState == CoinHitState.HitEndGound || (AnalogStretch <= 0 &&
                                                           rigibody.velocity
                                                               .sqrMagnitude <= 0.01f)))
        {
            // Only horizontal distance to the player counts: within 0.5 units.
            if (Mathf.Abs(transform.position.x - mr.position.x) <= 0.5f)
            {
                // move requires HitEndGound, so it is set just before the call; the later
                // HItEndRole makes a queued Fly do nothing.
                hitGoundState = CoinHitState.HitEndGound;
                move();
                num--;
                hitGoundState = CoinHitState.HItEndRole;
                MasterAudio.PlaySound("coin");
            }
        }
    }


    private void Update()
    {
        HitRole();
    }


    public void SetEnabled()
    {
        enabled = true;
        // Z scale is set to 0 here, unlike the 1 used in OpenCoin.
        gameObject.transform.localScale = new Vector3(1, 1, 0);
    }
}
