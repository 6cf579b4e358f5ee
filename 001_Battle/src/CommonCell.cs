/*
 * A pooled UI cell that draws an item from CommonCellData. Assigning Data redraws the icon,
 * fragment mask, quality border, vip badge, count, level, phase, stars and rise. Create spawns the
 * cell from the shared object pool and stretches it over its parent. Clear resets greying, visuals
 * and the four pointer handlers before returning it to the pool. A click plays a sound, then calls
 * onPointerClick, or shows a tip for the item when no down or up handler is set.
 */
using System;
using M.Common;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using TMPro;
using DarkTonic.MasterAudio;

/// <summary>
/// 通用的物品单元
/// </summary>
public class CommonCell : Selectable, IPointerClickHandler
{
    /// <summary>
    /// Stays -1 until CreatePool runs. Every Create calls CreatePool and overwrites this with the
    /// value ObjectPoolManager.CreatePool returns.
    /// </summary>
    private static int poolID = -1;

    public Action<CommonCell> onPointerDown;

    public Action<CommonCell> onPointerUp;

    public Action<CommonCell> onPointerExit;

    public Action<CommonCell> onPointerClick;

    /// <summary>
    /// 图标
    /// </summary>
    [SerializeField]
    private Image icon;

    /// <summary>
    /// 残片遮罩
    /// </summary>
    [SerializeField]
    private Image mask;

    /// <summary>
    /// 品质边框
    /// </summary>
    [SerializeField]
    private Image boarder;

    /// <summary>
    /// 物品默认底图
    /// </summary>
    [SerializeField]
    private Image defaultBg;

    [SerializeField]
    private Image qualityPhase;

    [SerializeField]
    private Image imgVip;

    [SerializeField]
    private TextMeshProUGUI txtNum;

    [SerializeField]
    private TextMeshProUGUI txtLv;

    [SerializeField]
    private TextMeshProUGUI txtPhase;

    [SerializeField]
    private RiseStar star;

    [SerializeField]
    private RiseImage rise;

    /// <summary>
    /// Index 0 is the normal mask and index 1 the fragment mask.
    /// </summary>
    [SerializeField]
    private Sprite[] spMask;

    /// <summary>
    /// Indexed by quality plus an offset: 0 for plain items, 7 when phase is above 0, and 14 for
    /// fragments.
    /// </summary>
    [SerializeField]
    private Sprite[] spBoarder;

    [SerializeField]
    private Sprite[] spQualityPhase;

    /// <summary>
    /// Lets setGrey ignore repeated requests and tells Clear whether greying must be undone.
    /// </summary>
    private bool isGrey;

    private CommonCellData data;

    public CommonCellData Data
    {
        // Every assignment redraws, even when the same object is assigned again.
        set
        {
            data = value;
            UpdateUI();
        }
        get
        {
            return data;
        }
    }

    public static void CreatePool()
    {
        GameObject prefabObj = LoadManager.GetBundleAsset<GameObject>("town/ui", "CommonCell");
        poolID = ObjectPoolManager.CreatePool(prefabObj, 10);
    }

    public static CommonCell Create(Transform parent, CommonCellData commonCellData)
    {
        CommonCell commonCell = Create(parent);
        commonCell.Data = commonCellData;
        return commonCell;
    }

    public static CommonCell Create(Transform parent, System.Object data)
    {
        CommonCell commonCell = Create(parent);
        commonCell.Data = new CommonCellData(data);
        return commonCell;
    }

    public static CommonCell Create(Transform parent)
    {
        CreatePool();
        RectTransform rectTransform = ObjectPoolManager.Spawn(poolID).transform as RectTransform;
        rectTransform.SetParent(parent, false);
        rectTransform.localScale = Vector3.one;
        rectTransform.localPosition = Vector3.zero;
        // Anchors span the parent and the offsets are zero, so the cell fills the parent rect.
        rectTransform.anchorMin = Vector2.zero;
        rectTransform.anchorMax = Vector2.one;
        rectTransform.offsetMin = Vector3.zero;
        rectTransform.offsetMax = Vector3.zero;
        return rectTransform.GetComponent<CommonCell>();
    }

    /// <summary>
    /// 刷新UI
    /// </summary>
    public void UpdateUI()
    {
        // With null data the previous visuals stay as they were.
        if (data == null) return;
        // 图标
        if (!string.IsNullOrEmpty(data.urlPicBundle) && !string.IsNullOrEmpty(data.urlPic))
            icon.sprite = LoadManager.GetBundleAsset<Sprite>(data.urlPicBundle, data.urlPic);
        else
            icon.sprite = null;
        // The icon is hidden when the bundle or name is empty or the lookup yields no sprite.
        icon.gameObject.SetActive(icon.sprite != null);

        // 残片
        mask.sprite = (data.fragment == true) ? spMask[1] : spMask[0];

        // 品质边框
        boarder.sprite = data.fragment ? spBoarder[data.quality + 14] : data.phase > 0 ? spBoarder[data.quality + 7] : spBoarder[data.quality];
        imgVip.gameObject.SetActive(false);

        // The badge shows only for vip above 3. Its sprite comes from the first title whose
        // condition equals vip and whose genre is 1002.
        if (data.vip > 3)
        {
            imgVip.gameObject.SetActive(true);
            Base_title title = DataPort.title.GetBaseTitle.Find((Base_title d) => { return d.condition == data.vip && d.genre == 1002; });
            imgVip.sprite = LoadManager.GetBundleAsset<Sprite>("icon/title", title.urlPic);
        }
        qualityPhase.gameObject.SetActive(false);

        // 数量
        if (data.num > 0 && !data.hideNum)
        {
            txtNum.gameObject.SetActive(true);
            // Uses the short number format when the version's numType is Simple.
            txtNum.text = Func.NumAddUintComm(data.num, (VersionInit.Instance.versionVo.numType == VersionEnum.NumberFormat.Simple), 1);
        }
        else
        {
            txtNum.gameObject.SetActive(false);
        }
        // 等级
        if (data.lv > 0 && !data.hideLv)
        {
            txtLv.gameObject.SetActive(true);
            // The level text is language string 47 followed by the number.
            txtLv.text = Language.Get(47) + data.lv.ToString();
        }
        else
        {
            txtLv.gameObject.SetActive(false);
        }

        // 突破
        if (data.phase > 0)
        {
            // 突破
            txtPhase.gameObject.SetActive(true);
            txtPhase.text = "+" + data.phase;
        }
        else
        {
            txtPhase.gameObject.SetActive(false);
        }

        // 星级
        if (data.grow > 0)
        {
            star.gameObject.SetActive(true);
            star.Grow = data.grow;
        }
        else if (data.originData != null)
        {
            // Pet data shows the star widget even when grow is 0.
            if (data.originData.GetType() == typeof(User_pet) || data.originData.GetType() == typeof(Base_pet))
            {
                star.gameObject.SetActive(true);
                star.Grow = data.grow;
            }
            else
            {
                star.gameObject.SetActive(false);
            }
        }
        else
        {
            star.gameObject.SetActive(false);
        }

        // These checks run after the grow logic, so fragments and isHideStar always hide the
        // stars.
        if (data.fragment)
        {
            star.gameObject.SetActive(false);
        }

        if (data.isHideStar)
        {
            star.gameObject.SetActive(false);
        }

        // 进阶
        if (data.rise > 0)
        {
            rise.gameObject.SetActive(true);
            rise.Rise = data.rise;
        }
        else
        {
            rise.gameObject.SetActive(false);
        }
    }

    public void SetBorder(int width)
    {
        (transform as RectTransform).sizeDelta = new Vector2(width, width);
    }

    public void setGrey(bool _isGrey = true, bool isBorderGrey = true)
    {
        if (isGrey == _isGrey)
        {
            return;
        }
        isGrey = _isGrey;
        // Greys the whole hierarchy first, then restores the border when isBorderGrey is false and
        // always restores the mask.
        Func.SetGrey(gameObject, _isGrey);
        if (!isBorderGrey)
        {
            Func.SetGrey(boarder.gameObject, false);
        }
        Func.SetGrey(mask.gameObject, false);

        Color colorC = icon.color;
        colorC.a = 1;
        icon.color = colorC;
        // When greying, the count, default background and icon are greyed explicitly and the icon
        // drops to half alpha. Otherwise alpha goes back to 1.
        if (_isGrey)
        {
            Func.SetGrey(txtNum.gameObject, true);
            Func.SetGrey(defaultBg.gameObject, true);
            Func.SetGrey(icon.gameObject, true);

            colorC = icon.color;
            colorC.a = 0.5f;
            icon.color = colorC;
        }
    }

    public void SetBoarder(bool value)
    {
        boarder.gameObject.SetActive(value);
    }

    public void setDefaultBg(bool _isDefault)
    {
        defaultBg.gameObject.SetActive(_isDefault);
    }

    public void setStar(bool _isStar)
    {
        star.gameObject.SetActive(_isStar);
    }

    /// <summary>
    /// 清空
    /// </summary>
    public void Clear()
    {
        if (isGrey)
        {
            Func.SetGrey(gameObject, false);
            isGrey = false;
            Color colorC = icon.color;
            colorC.a = 1;
            icon.color = colorC;
        }
        // Restores the Normal transition instantly, the default background, the border and
        // enabled, so the next user gets a plain cell.
        DoStateTransition(SelectionState.Normal, true);
        setDefaultBg(true);
        SetBoarder(true);
        enabled = true;
        // Handlers are dropped so a reused cell does not call an earlier owner.
        onPointerClick = null;
        onPointerExit = null;
        onPointerDown = null;
        onPointerUp = null;

        // Returns the cell to the pool only after it has been reset.
        ObjectPoolManager.Unspawn(gameObject);
    }

    public virtual void OnPointerClick(PointerEventData eventData)
    {
        // The click sound plays whether or not a handler is set.
        MasterAudio.PlaySound("Click2");
        if (onPointerClick != null) onPointerClick(this);
        else if (onPointerDown == null && onPointerUp == null)
        {
            // Base_equippet items show their award in the tip instead of the origin data.
            if (data.originData.GetType() == typeof(Base_equippet))
            {
                DataPort.tip.ViewData(data.award);
            }
            else
            {
                DataPort.tip.ViewData(data.originData);
            }
        }
    }

    public override void OnPointerDown(PointerEventData eventData)
    {
        base.OnPointerDown(eventData);
        if (onPointerDown != null) onPointerDown(this);
    }

    public override void OnPointerUp(PointerEventData eventData)
    {
        base.OnPointerUp(eventData);
        if (onPointerUp != null) onPointerUp(this);
    }

    public override void OnPointerExit(PointerEventData eventData)
    {
        base.OnPointerExit(eventData);
        if (onPointerExit != null) onPointerExit(this);
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        onPointerClick = null;
        onPointerDown = null;
        onPointerUp = null;
    }

    //设置不会被删除
    protected override void Awake()
    {
        // Keeps pooled cells alive across scene loads.
        DontDestroyOnLoad(this.gameObject);
    }
}
