/*
 * Shows a boss health panel. BossInfoVo carries name, hp, max hp, recovery rate and bar count, and
 * the BossInfo singleton displays them through a ValueBar on the same object. The static Init
 * builds the panel from the Fight bundle on first use, or reparents the live one, and then the
 * instance Init resets it and fills the bar. View and ViewSubInfo forward updates only while the
 * singleton is valid. When hp reaches zero, the panel fades out after 3 s and destroys itself, so
 * a later Init has to load it again.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using TMPro;
using Battle.Buff;

public class BossInfoVo
{
    public string name = string.Empty;

    public float hp;
    public float hpMax;
    public float hitRecover;
    public int hpNum;
    /// <summary>
    /// When false, Init cuts the bar's sprite list down to its first entry.
    /// </summary>
    public bool boss = true;
    public string urlPic;
}

public class BossInfo : M.BaseISingleton<BossInfo>
{
    [SerializeField]
    Image icon;
    [SerializeField]
    TextMeshProUGUI txtName;
    [SerializeField]
    Font frientFont;
    
    [HideInInspector]
    public BossInfoVo vo;

    float maxWidth;

    /// <summary>
    /// Looked up in Awake; Init, Reset, HitRecover and SubInfo all call into it.
    /// </summary>
    private ValueBar valueBar;

    //是否回血
    bool IsHitRecover = true;

    [SerializeField]
    GameObject[] hitRecoverobj;

	[SerializeField]
	GameObject gobjName;

    /// <summary>
    /// Gets the BuffUIController on this object, adding one if none exists, and caches it.
    /// </summary>
    public BuffUIController buffUIController
    {
        get
        {
            if (m_buffUIController == null)
            {
                m_buffUIController = gameObject.GetComponent<BuffUIController>();

                if(m_buffUIController == null)
                    m_buffUIController = gameObject.AddComponent<BuffUIController>();
            }

            return m_buffUIController;
        }
    }
    private BuffUIController m_buffUIController;
    
    protected override void Awake()
    {
        base.Awake();

        valueBar = GetComponent<ValueBar>();
    }

    public void Init(BossInfoVo _vo)
    {
        gameObject.SetActive(true);

        // Cancels a fade still pending from an earlier death, and clears _isHp0 so a new death can
        // schedule one again.
        CancelInvoke("ToDestroy");
        _isHp0 = false;

        vo = _vo;

        SetIcon();

        SetName();
        if (!vo.boss)
        {
            valueBar.colors = new Sprite[] { valueBar.colors[0] };
        }
        valueBar.Init(vo.hpMax, vo.hpNum);
        Reset(vo.hp);
        HitRecover(vo.hitRecover);
        // When the copy top bar is visible, it is hidden and this panel takes its sibling slot.
        if (FightCopyTopUI.IsValid() && FightCopyTopUI.I.gameObject.activeSelf)
        {
            FightCopyTopUI.I.gameObject.SetActive(false);
            transform.SetSiblingIndex(FightCopyTopUI.I.transform.GetSiblingIndex());
        }
    }
    
    bool _isHp0;
    public void Reset(float hp)
    {
        vo.hp = hp;
        valueBar.Reset(hp,true);

        ////没血去掉当前血条
        if (hp <= 0)
        {
            // _isHp0 makes sure only one ToDestroy is scheduled, even if Reset is called
            // repeatedly with hp at or below 0.
            if (!_isHp0)
            {
                _isHp0 = true;
                Invoke("ToDestroy", 3);
            }
        }
    }

    public void HitRecover(float a)
    {
        if (IsHitRecover)
        {
            valueBar.HitRecover(a, vo.hitRecover);
        }
    }

    public void SubInfo(float a, float mx, string name)
    {
        valueBar.SubInfo(a, mx, name);
    }
    
    //淡出隐藏
    private void ToDestroy()
    {
        // Tweens a local value from 1 to 0 over 0.25 s, copies it into the group's alpha each
        // update, and destroys the panel when the tween ends.
        var cg = gameObject.AddComponent<CanvasGroup>();

        var last = 1f;
        DOTween.To(() => last, x => last = x, 0, 0.25f).OnUpdate(() => { cg.alpha = last; }).OnComplete(() => { Destroy(this.gameObject); });
    }
    
    private void SetIcon()
    {
    }
    
    private void SetName()
    {
        txtName.text = vo.name;
    }

    public void SetView(bool view)
    {
        gameObject.SetActive(view);
    }
    
    public static void Init(BossInfoVo _vo, Transform parent)
    {
        if (!BossInfo.IsValid())
        {
            // The panel is built inside the load callback, so View calls made before it completes
            // do nothing.
            AppLoad.LoadAsset("fight/ui", "Fight", delegate ()
            {
                var prefab = LoadManager.GetBundleAsset<GameObject>("fight/ui", "BossInfo");
                BossInfo bi = GameObject.Instantiate(prefab).GetComponent<BossInfo>();
                bi.transform.SetParent(parent, false);
                BossInfo.I.Init(_vo);
            });
        }
        else
        {
            BossInfo.I.transform.SetParent(parent, false);
            BossInfo.I.Init(_vo);
        }
    }

    public static void View(float _hp, float _hr)
    {
        if (BossInfo.IsValid())
        {
           BossInfo.I.Reset(_hp);
           BossInfo.I.HitRecover(_hr);
        }
    }

    public static void ViewSubInfo(float a, float b, string n)
    {
        if (BossInfo.IsValid())
        {
            BossInfo.I.SubInfo(a, b, n);
        }
    }

    public void ViewHitRecover(bool isView = false)
    {
        // Needs hitRecoverobj to hold at least two elements.
        hitRecoverobj[0].SetActive(isView);
        hitRecoverobj[1].SetActive(isView);
        IsHitRecover = isView;
    }

	public void ViewName(bool view)
	{
		gobjName.SetActive (view);
	}
}
