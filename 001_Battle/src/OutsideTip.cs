/*
 * An edge indicator that shows and hides by scale, not by activation. Left or right placement is
 * mirrored by an x scale of -1. Appear snaps it back to full opacity at its start point, and
 * DisAppear waits one second before it slides and fades out.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
public class OutsideTip : MonoBehaviour
{
    [SerializeField]
    bool left=false;
    [SerializeField]
    Sprite[] sprite;
    [SerializeField]
    float dis=50f;
    Vector2 shakePos;
    Transform m_transform;
    bool isAppear;
    Vector2 initPos;
    Image img;
    /// <summary>
    /// Scale zero hides the indicator while its components stay active.
    /// </summary>
    private Vector3 activeLeft = Vector3.one;
    private Vector3 activeRight = new Vector3(-1f, 1f, 1f);
    private Vector3 activeUn = Vector3.zero;
    void Awake()
    {
        m_transform = transform;
        initPos = m_transform.rectTransform().anchoredPosition;
        img = GetComponentInChildren<Image>();
        SetAct(false);
    }
    void SetAct(bool act)
    {
        if(act)
        {
            if(left)
            {
                m_transform.localScale = activeLeft;
            }else{
                m_transform.localScale = activeRight;
            }
        }else{
            m_transform.localScale = activeUn;
        }
    }
    /// <summary>
    /// 0 always picks the first sprite. 1 on a left tip or 2 on a right tip picks the second. Any
    /// other pair leaves the sprite as it is.
    /// </summary>
    public void SetImage(int i=0)
    {
        if(i==0) {
            img.sprite=sprite[0];
        }else if(i==1&&left||i==2&&!left){
            img.sprite=sprite[1];
        }
    }
    /// <summary>
    /// Repeated calls while the indicator is shown do nothing.
    /// </summary>
    public void Appear()
    {
        if(isAppear)
        {
            return;
        }
        isAppear = true;
        _Appear();
    }
    /// <summary>
    /// Stops a pending hide and any running fade, so a quick reappear is not cut short.
    /// </summary>
    void _Appear()
    {
        CancelInvoke("_DisAppear");
        DOTween.Kill(gameObject,false);
        SetAct(true);
        m_transform.rectTransform().anchoredPosition = initPos;
        Color cc = img.color;cc.a=1f;img.color=cc;
    }
    public void DisAppear()
    {
        if(!isAppear)
        {
            return;
        }
        isAppear = false;
        CancelInvoke("_DisAppear");
        // Hiding waits one second, so an Appear inside that time cancels it.
        Invoke("_DisAppear",1f);
    }
    void _DisAppear()
    {
        float tof = 0f;
        DOTween.To(() => tof, x => tof = x, 1f, 0.25f)
        .OnUpdate(() =>
        {
            Vector2 anchore = m_transform.rectTransform().anchoredPosition;
            // With dis 50 and a start x of 0, a left tip reaches x 25 and alpha 0.5 halfway
            // through the 0.25 s fade, and a right tip reaches x -25.
            anchore.x = Mathf.Lerp(initPos.x, this.left ? initPos.x + dis : initPos.x - dis, tof);
            m_transform.rectTransform().anchoredPosition = anchore;
            Color cc = img.color;cc.a=Mathf.Lerp(1f,0f,tof);img.color=cc;
        })
        .OnComplete(()=> {
            SetAct(false);DOTween.Kill(gameObject, false);

        })
        .SetTarget(gameObject);
    }
}
