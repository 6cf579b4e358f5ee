/*
 * Displays one item, equipment, pet or skill as a pooled UI cell built from an ItemData. Assigning
 * Data clears the previous visuals and calls UpdateView, which sets the icon, quality stars,
 * amount text, level text, border and cover from the ItemData fields, then reapplies the grown and
 * equip markers. CreateItem spawns cells from a shared pool named by POOLUI, which CreatePool sets
 * up on first use. The markers, amount display and grey state are switched by separate setters,
 * and several of them read the current data, so they should run after Data is set.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

using PathologicalGames;

/// <summary>
/// 道具UI表示层
/// </summary>
public class ItemCell : MonoBehaviour, IItemCells
{
    /// <summary>
    /// Callback type for clicks; OnClick passes the clicked cell itself so one handler can serve
    /// many cells.
    /// </summary>
    public delegate void OnClickItemCell(ItemCell c);

    [SerializeField]
    private Image icon;

    [SerializeField]
    private Image qualityPhase;

    [SerializeField]
    private Text txtAmount;

    [SerializeField]
    private Text txtUp;

    [SerializeField]
    private Image transStar;

    [SerializeField]
    private Material grayM;

    [SerializeField]
    private Image borderImg;

    [SerializeField]
    private Image shineImg;

    [SerializeField]
    private Image coverImg;

    [SerializeField]
    public Sprite cover;

    [SerializeField]
    public Sprite coverChip;

    [SerializeField]
    private List<ItemBorderVo> borders;

    [SerializeField]
    Image petF;

    [SerializeField]
    Image EquipF;

    [SerializeField]
    private Sprite[] phases;

    [SerializeField]
    private Image[] greyImgs;

    [SerializeField]
    private Sprite[] grownups;

    [SerializeField]
    Image grown;

    private bool isTSign = true;

    private bool isESign = true;

    private bool isGrownSign = true;

    public OnClickItemCell delegateOnClick { get; set; }

    /// <summary>
    /// 返回道具是否被装备
    /// </summary>
    public bool EquipSign
    {
        get
        {
            // Reports the marker's visibility, so it only reflects the last time isNeedEquipSign
            // was evaluated, not the live equip state.
            if (EquipF != null)
            {
                return EquipF.gameObject.activeSelf;
            }
            return false;
        }
    }

    [System.NonSerialized]
    public bool isTip = true;

    private Color imgColor;

    private bool isGrey = false;

    private Button btn;

    [System.NonSerialized]
    public bool isUseTweener = true;

    public void Awake()
    {
        // A freshly spawned cell with no data starts blank instead of showing whatever the prefab
        // was authored with.
        if (data == null)
        {
            Clear();
        }
    }

    protected ItemData data;
    /// <summary>
    /// 外部调用
    /// </summary>
    public virtual ItemData Data
    {
        get
        {
            return data;
        }
        set
        {
            // Old visuals are wiped before the new value is applied, so fields the new data leaves
            // unset do not keep the previous item's state; setting null ends up blank because
            // UpdateView clears again.
            if (data != null)
            {
                data = null;
                Clear();
            }
            data = value;
            UpdateView();
        }
    }

    public bool IsGrey
    {
        get
        {
            return isGrey;
        }
    }

    // 对象池
    public const string POOLUI = "POOLMAINUI";

    private const string ITEMCELL = "ItemCell";

    private static bool isCreatePool = false;

    /// <summary>
    /// The static flag is set only when this method registers the prefab, so later calls return at
    /// once. The pool object survives scene loads, preloads 20 cells and culls despawned cells
    /// above 20.
    /// </summary>
    public static void CreatePool()
    {
        if (isCreatePool)
            return;

        // 创建池鱼
        if (!PathologicalGames.PoolManager.Pools.ContainsKey(POOLUI))
        {
            GameObject poolGo = new GameObject(POOLUI, new System.Type[] { typeof(SpawnPool) });
            SpawnPool pool = poolGo.GetComponent<SpawnPool>();
            pool.dontDestroyOnLoad = true;

            PrefabPool p = new PrefabPool(LoadManager.GetBundleAsset<GameObject>("town/ui", ITEMCELL).transform);
            p.preloadAmount = 20;
            p.cullDespawned = true;
            p.cullAbove = 20;
            pool.CreatePrefabPool(p);
            isCreatePool = true;
        }
        else
        {
            // 预设不在池鱼时，再创建
            if (PoolManager.Pools[POOLUI].GetPrefabPool(LoadManager.GetBundleAsset<GameObject>("town/ui", ITEMCELL)) == null)
            {
                PrefabPool p = new PrefabPool(LoadManager.GetBundleAsset<GameObject>("town/ui", ITEMCELL).transform);
                p.preloadAmount = 20;
                p.cullDespawned = true;
                p.cullAbove = 20;
                PoolManager.Pools[POOLUI].CreatePrefabPool(p);
                isCreatePool = true;
            }
        }
    }

    /// <summary>
    /// Parents the spawned cell without keeping world position, then zeroes its size and offsets so
    /// its edges sit on its anchors inside the layer.
    /// </summary>
    public static ItemCell CreateItem(RectTransform layer)
    {
        CreatePool();
        ItemCell cell = PathologicalGames.PoolManager.Pools[POOLUI].Spawn(ITEMCELL).GetComponent<ItemCell>();
        cell.transform.SetParent(layer, false);
        RectTransform rec = cell.GetComponent<RectTransform>();
        rec.sizeDelta = Vector2.zero;
        rec.localPosition = Vector3.zero;
        rec.offsetMin = new Vector2(0, 0);
        rec.offsetMax = new Vector2(0, 0);
        return cell;
    }

    #region IItemCells methos

    /// <summary>
    /// 设置道具大小
    /// </summary>
    /// <param name="width"></param>
    public void SetBorder(int width)
    {
        // Sets both the rect size and the LayoutElement preferred size so the cell stays square at
        // the given width even inside a layout group, which would otherwise override sizeDelta.
        GetComponent<RectTransform>().sizeDelta = new Vector2(width, width);
        var layoutElement = GetComponent<LayoutElement>();
        if (layoutElement == null) layoutElement = gameObject.AddComponent<LayoutElement>();
        layoutElement.preferredWidth = width;
        layoutElement.preferredHeight = width;
    }

    /// <summary>
    /// 设置按钮开关
    /// </summary>
    /// <param name="enabled"></param>
    public void SetButtonEnabled(bool enabled)
    {
        GetComponent<Button>().enabled = enabled;
    }

    /// <summary>
    /// 更新当前数据
    /// </summary>
    public void UpdateData()
    {
        // Rebuilds the ItemData from its source object so changed source values, such as a new
        // level or count, appear. Fields that were set on the old ItemData outside
        // CreateItemData(object), such as clip or an award amount, are not carried over.
        if (data != null)
        {
            object o = data.originData;
            data = ItemData.CreateItemData(o);
            UpdateView();
        }
    }

    /// <summary>
    /// 能否出战标记
    /// </summary>
    public bool isNeedTeamSign
    {
        set
        {
            isTSign = value;
            var flag = false;
            // Requires data to be set, since data.originData is read whenever the cell is not
            // clipped.
            if (!isClip && isTSign && data.originData != null && data.originData.GetType() == typeof(User_pet))
            {
                User_pet pet = data.originData as User_pet;
                flag = false;
            }
            if (petF != null) petF.gameObject.SetActive(flag);
        }
        get
        {
            return isTSign;
        }
    }

    /// <summary>
    /// 装备标记
    /// </summary>
    public bool isNeedEquipSign
    {
        set
        {
            isESign = value;
            var flag = false;
            // The equip marker appears only for an unclipped User_equip whose position is nonzero,
            // and only while the sign is wanted; any other data hides it.
            if (!isClip && isESign && data.originData != null && data.originData.GetType() == typeof(User_equip))
            {
                User_equip equip = data.originData as User_equip;
                flag = equip.position == 0 ? false : true;
            }
            if (EquipF != null) EquipF.gameObject.SetActive(flag);
        }
        get
        {
            return isESign;
        }
    }

    /// <summary>
    /// 是否是成长后的
    /// </summary>
    /// <param name="flag"></param>
    public void SetGrown(bool flag)
    {
        if (grown == null) return;

        isGrownSign = flag;
        // grown selects a sprite by grown - 1, so grown 2 shows grownups[1] and 0 hides the
        // marker. Data must be set before calling.
        if (data.grown != 0 && isGrownSign)
        {
            grown.gameObject.SetActive(true);
            grown.sprite = grownups[data.grown - 1];
        }
        else
        {
            grown.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// 干掉TxtAmount
    /// </summary>
    public void HiddenTxtAmount() 
	{
		// Only disables the Text component; UpdateView still writes to it, so the text stays
		// hidden across data changes.
		if (txtAmount != null && txtAmount.isActiveAndEnabled)
			txtAmount.enabled = false;
	}
	
	private bool isShowTxtAmount;
	
	/// <summary>
	/// 记录一个缓存数据
	/// </summary>
	public void IsShowTxtAmount(bool flag = false)
	{
		// Only records the flag; it takes effect on the next UpdateView, so call it before
		// assigning Data or call UpdateData afterwards.
		isShowTxtAmount = flag;
	}
	#endregion

    /// <summary>
    /// 数据更新
    /// </summary>
    protected virtual void UpdateView()
    {
        if (data == null)
        {
            Clear();
            return;
        }

        // icon更新
        if (icon != null)
        {
            // A failed icon load is swallowed, leaving the icon as it was before this update.
            try
            {
                Sprite sp = null;

                sp = LoadManager.GetBundleAsset<Sprite>("icon", data.urlPic);

                icon.sprite = sp;
                icon.gameObject.SetActive(true);
            }
            catch
            {
                // 不需要处理，出现异常是图片不存在
            }
        }

        // 星星
        if (qualityPhase != null)
        {
            if (data.phase > 0)
            {
                // The star sprite comes from the quality color (color 1 uses phases[0]) and the
                // width grows with the phase count: phase 3 gives 69 by 16.
                qualityPhase.sprite = phases[data.color - 1];
                (qualityPhase.transform as RectTransform).sizeDelta = new Vector2(23 * data.phase, 16);
                qualityPhase.gameObject.SetActive(true);
            }
            else
            {
                qualityPhase.gameObject.SetActive(false);
            }
        }

        // 更新数量
        if (txtAmount != null)
        {
            // An amount of -1 shows the info text; an amount of 1 shows nothing unless
            // IsShowTxtAmount(true) was recorded; any other value shows the number.
            if (data.amount == -1)
            {
                txtAmount.text = data.info;
            }
            else if (data.amount == 1 && !isShowTxtAmount)
            {
                txtAmount.text = string.Empty;
            }
            else
            {
                txtAmount.text = data.amount.ToString();
            }
        }

        // 加等级
        if (txtUp != null)
        {
            if (data.upTxt == null || isClip)
            {
                txtUp.text = string.Empty;
            }
            else
            {
                txtUp.text = data.upTxt;
            }
        }

        // 三星
        if (transStar != null && !isClip)
        {
            // Widens the star strip to its height times the star count, so a 20-high strip with 3
            // stars becomes 60 wide.
            RectTransform rec = transStar.GetComponent<RectTransform>();
            Vector2 v2 = rec.sizeDelta;
            v2.x = v2.y * data.star;
            rec.sizeDelta = v2;
        }

        // 背景框
        if (borderImg != null)
        {
            shineImg.gameObject.SetActive(true);
            borderImg.gameObject.SetActive(true);
            coverImg.sprite = isClip ? coverChip : this.cover;
            // A color of 0 is treated as 1, so items without a quality use borders[0]; color 3
            // uses borders[2]. Clipped items use the chip border and chip cover.
            int index = data.color;
            if (index == 0) index = 1;

            shineImg.sprite = borders[index - 1].shine;
            borderImg.sprite = isClip ? borders[index - 1].borderChip : borders[index - 1].border;
        }

        SetGrown(isGrownSign);

        bool flag = false;
        if (!isClip && isTSign && data.originData != null && data.originData.GetType() == typeof(User_pet))
        {
            User_pet pet = data.originData as User_pet;

            flag = false;
        }
        if (petF != null)
        {
            // 出战标记
            petF.gameObject.SetActive(flag);
        }

        // 装备标记
        isNeedEquipSign = isNeedEquipSign;
    }

    protected virtual bool isClip
    {
        get
        {
            // No data counts as not clipped, so Clear and the setters can read it safely.
            if (data == null)
                return false;
            return data.clip;
        }
    }

    /// <summary>
    /// 清除
    /// </summary>
    protected virtual void Clear()
    {
        // 清数据
        data = null;
        // 清图片
        if (icon != null)
        {
            icon.sprite = null;
            icon.gameObject.SetActive(false);
        }
        // 清数量
        if (txtAmount != null)
        {
            txtAmount.text = string.Empty;
        }
        if (txtUp != null)
        {
            txtUp.text = string.Empty;
        }
        // 清星星
        if (transStar != null)
        {
            RectTransform rec = transStar.GetComponent<RectTransform>();
            Vector2 v2 = rec.sizeDelta;
            v2.x = 0;
            rec.sizeDelta = v2;
        }
        //清发光
        if (shineImg != null)
        {
            shineImg.gameObject.SetActive(false);
        }

        // 品质
        if (qualityPhase != null)
        {
            qualityPhase.gameObject.SetActive(false);
        }


        // 出战标记
        if (petF != null)
        {
            petF.gameObject.SetActive(false);
        }

        // 装备标记
        if (EquipF != null)
        {
            EquipF.gameObject.SetActive(false);
        }

        if (coverImg != null)
        {
            // Restores the default cover, undoing the chip cover a clipped item may have set.
            coverImg.sprite = cover;
        }

        // 框
        if (borderImg != null)
        {
            borderImg.gameObject.SetActive(false);
        }
    }



    public void OnClick()
    {
        if (delegateOnClick != null)
        {
            delegateOnClick(this);
        }
    }


    protected virtual void OnDestroy()
    {
        // Drops the handler and data references so a destroyed cell does not keep listeners or
        // item objects alive.
        delegateOnClick = null;
        data = null;
        if (btn != null)
        {
            btn.onClick.RemoveAllListeners();
        }
    }

    /// <summary>
    /// 设置当前Cell 的弹窗开关
    /// </summary>
    /// <param name="tip"></param>
    public void SetTip(bool tip, bool tipUseTweener = true)
    {
        isTip = tip;
        isUseTweener = tipUseTweener;
    }

    /// <summary>
    /// 灰色 | 加暗设置
    /// </summary>
    /// <param name="grey"></param>
    /// <param name="black"></param>
    public void SetGrey(bool grey, bool black = true)
    {
        // Repeating the current state does nothing; a different black value on an already grey
        // cell is ignored until the cell is ungreyed first.
        if (grey == isGrey)
        {
            return;
        }

        isGrey = grey;
        if (isGrey)
        {
            Color c;
            if (black)
            {
                c = Color.black;
            }
            else
            {
                // The non-black tint is a light grey (two thirds brightness), applied together
                // with grayM to every image in greyImgs.
                c = new Color(0.6666667f, 0.6666667f, 0.6666667f, 1f);
            }
            foreach (Image item in greyImgs)
            {
                item.material = grayM;
                item.color = c;
            }
        }
        else
        {
            foreach (Image item in greyImgs)
            {
                // Ungreying clears the material and resets the tint to white on every image in
                // greyImgs.
                item.material = null;
                item.color = Color.white;
            }
        }
    }
}
