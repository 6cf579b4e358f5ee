/*
 * Renders one row of the dress-up list, which holds either a User_equippet or a User_item, and
 * reports clicks back through three callbacks set by whoever owns the row. UpdateUI picks a branch
 * from the runtime type of weaponItem. The equippet branch fills the name, owner portrait, gem
 * slots, property text and star count, then applies the lock state. The item branch shows the
 * second layout and makes the row selectable. isCanSelect is set during UpdateUI and decides
 * whether a click in multi-select mode reaches OnClickSelect. Outside multi-select mode, a click
 * goes to OnPointerClicked instead.
 */
using Spine.Unity;
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Per-row state that the list controller writes before each bind; wid is the key it compares
/// against its selection list.
/// </summary>
public class EquipPetWeaponCellVo
{
    public object weaponItem;
    public bool isOpenInfo;
    public string wid;
    public bool isRightSelect; //右上角复选框的状态
    public bool isSelected;//是否被选中,环状
    public bool isMulMode;
    /// <summary>
    /// Stays -1 until the list assigns the row's position during binding.
    /// </summary>
    public int index = -1;

    /// <summary>
    /// Every row reports the same fixed height to the table view, whatever type it holds.
    /// </summary>
    public int GetHeight()
    {
        return 238;
    }
}

public class EquipPetWeaponCell : UIDataController<EquipPetWeaponCellVo>, IPointerClickHandler
{
    [SerializeField] private GameObject[] obj_ui;
    [SerializeField] private RectTransform trans_cell;
    private CommonCell cell;
    [SerializeField] private GameObject obj_select;       //右上的复选框
    [SerializeField] private GameObject obj_selectBg;     //右上的复选框的阴影背景
    [SerializeField] private Text txt_equip_name;
    [SerializeField] private Text txt_equip_property;
    [SerializeField] private Text txt_equip_equippetBelong;     //归属

    [SerializeField] private Text txt_equip_starNum;

    [SerializeField] private GameObject obj_equip;
    [SerializeField] private RectTransform rect_gemcell;
    [SerializeField] private EquipPetGemCell[] listCells;
    [SerializeField] private GameObject obj_selected;//环状的小手
    [SerializeField] private Image img_hero;
    [SerializeField] private Button obj_selectBgBig;

    //道具
    [SerializeField] private Text txt_item_name;
    [SerializeField] private Text txt_item_property;
    [SerializeField] private GameObject[] objs_lock;
    public Action<EquipPetWeaponCellVo> OnClickSelect;
    public Action<EquipPetWeaponCellVo> OnPointerClicked;
    public Action<EquipPetWeaponCellVo> OnClickLockBtn;
    /// <summary>
    /// Recomputed on each UpdateUI; if weaponItem is neither type, it keeps the value from the
    /// previous bind of this recycled cell.
    /// </summary>
    bool isCanSelect;
    public override void UpdateUI()
    {
        base.UpdateUI();
        // Created lazily once per instance and reused on later binds, because the table view
        // recycles cells.
        if (cell == null)
        {
            cell = CommonCell.Create(trans_cell);
        }
        cell.Data = new CommonCellData(Data.weaponItem,0);

        // Exact type comparison, so a subclass of either type matches neither branch.
        if (Data.weaponItem.GetType() == typeof(User_equippet))
        {
            SetUserEquipPetData(Data.weaponItem as User_equippet);
        }
        else if (Data.weaponItem.GetType() == typeof(User_item))
        {
            // Items have no lock, so they are always selectable, and the selection shadow is
            // hidden.
            isCanSelect = true;
            SetSelectStatus(false,Data.isRightSelect);
            SetUserItemData(Data.weaponItem as User_item);
        }
        //左上环状小手
        SetSelectedStatus(Data.isSelected);
    }
    void UpdateEquipSetLockStatus(User_equippet uep)
    {
        int r = DataPort.equippet.GetLocalLockStatus(DataPort.user.GetUser().uid, uep.id);
        // A lock status of 1 overrides everything: the piece cannot be selected and shows lock
        // object 1, even in multi-select mode. In multi-select mode an unlocked piece hides all
        // lock objects (-1), and only an unequipped one (position 0) becomes selectable with the
        // shadow shown. Otherwise lock object 0 shows.
        if (r == 1)
        {
            isCanSelect = false;
            SetObjsLockStatus(1);
            SetSelectStatus(false, Data.isRightSelect); 
        }
        else if(Data.isMulMode)
        {
            SetObjsLockStatus(-1);
            if (uep.position > 0)
            {
                isCanSelect = false;
                SetSelectStatus(false, Data.isRightSelect);
            }
            else
            {
                isCanSelect = true;
                SetSelectStatus(Data.isMulMode, Data.isRightSelect);
            }
        }
        else
        {
            SetObjsLockStatus(0);
            SetSelectStatus(false, Data.isRightSelect);
        }
       
     
    }


    void SetUserEquipPetData(User_equippet uep)
    {
        // obj_ui[0] is the equippet layout and obj_ui[1] is the item layout; exactly one of them
        // is shown.
        obj_ui[0].SetActive(true);
        obj_ui[1].SetActive(false);
        //装扮
        obj_equip.SetActive(uep.position > 0);
        //装扮名字
        txt_equip_name.text = uep.Name;
        //归属
        string pid = uep.BaseEquipPet.petid;
        // An empty base petid means no owner, so both the owner text and the portrait are hidden.
        if (string.IsNullOrEmpty(pid))
        {
            txt_equip_equippetBelong.text = string.Empty;
            img_hero.gameObject.SetActive(false);
        }
        else
        {
            img_hero.gameObject.SetActive(true);
            //已装备在小精灵上
            if (uep.position > 0)
            {
                txt_equip_equippetBelong.text = Language.Get(53034);//已装备
                Base_pet bp = DataPort.pet.ListBase.Find(d =>
                {
                    return d.id == uep.position;
                });
                img_hero.sprite = LoadManager.GetBundleAsset<Sprite>("icon/head", bp.urlPic);
            }
            //未装备在小精灵上
            else {
                int bpid = int.Parse(pid);
                Base_pet bp = DataPort.pet.ListBase.Find(d =>
                {
                    return d.id == bpid;
                });
                // When no base pet has the parsed id, the owner text and portrait are hidden, just
                // as for an empty petid.
                if (bp != null)
                {
                    txt_equip_equippetBelong.text = Language.Get(53032);//未装备
                    img_hero.sprite = LoadManager.GetBundleAsset<Sprite>("icon/head", bp.urlPic);
                }
                else
                {
                    txt_equip_equippetBelong.text = string.Empty;
                    img_hero.gameObject.SetActive(false);
                }
            }
        }
        //情况-镶嵌慧力珠
        UpDataEquipGemStatus(uep);
        //装扮的加成
        UpdateEquipProperty(uep);
        //情况-装扮等级
        UpdateEquipStar(uep);
        //锁相关的
        UpdateEquipSetLockStatus(uep);
      }

    void UpdateEquipStar(User_equippet uep)
    { 
        //情况-装扮等级
        txt_equip_starNum.text = "X" + uep.TotalStar();
    }

    void UpdateEquipProperty(User_equippet uep)
    {
        //属性加成
        txt_equip_property.text = uep.BaseProperty.ToStringArray().ToString("\n");
    }


    void UpDataEquipGemStatus(User_equippet uep)
    {
        // One fresh vo per slot; index i tells each gem cell which hole of this equippet it shows.
        for(int i = 0;i< listCells.Length; i++)
        {
            //孔的状态
            EquipPetGemCellVo vo = new EquipPetGemCellVo();
            vo.equipData = uep;
            vo.index = i;
            listCells[i].Data = vo;
        }
    }

    private void SetUserItemData(User_item ui)
    {
        SetObjsLockStatus(-1);
        obj_ui[0].SetActive(false);
        obj_ui[1].SetActive(true);
        txt_item_name.text = ui.BaseItem.name;
        txt_item_property.text = Language.Get(53046); ;
    }

    /// <summary>
    /// Activates only the lock object at index value and hides the rest, so -1 or any out-of-range
    /// value hides them all. Example: with two objects, value 1 shows objs_lock[1] and hides
    /// objs_lock[0].
    /// </summary>
    void SetObjsLockStatus(int value)
    {
        for(int i =0;i< objs_lock.Length; i++)
        {
            if(i == value)
            {
                objs_lock[i].SetActive(true);
            }
            else
            {
                objs_lock[i].SetActive(false);
            }
        }
    }
    /// <summary>
    /// Outside multi-select mode, every click is forwarded. In multi-select mode, a click is
    /// forwarded only when the last UpdateUI allowed selection.
    /// </summary>
    public void OnPointerClick(PointerEventData eventData)
    {
        if (!Data.isMulMode)
        {
            if (OnPointerClicked != null)
            {
                OnPointerClicked(Data);
            }
        }
        else
        {
            if (isCanSelect)
            {
                OnClickBtnSelect();
            }
        }
      
    }

    public void SetSelectStatus(bool bg, bool value)
    {
        obj_selectBg.SetActive(bg);
        obj_select.SetActive(value);
    }

    public void SetSelectedStatus(bool value)
    {
        obj_selected.SetActive(value);
    }

    public  void OnClickBtnSelect()
    {
        if (OnClickSelect != null)
            OnClickSelect.Invoke(Data);
    }
    public void OnClickObjsLock()
    {
        // The lock button does nothing in multi-select mode, so lock state cannot change while
        // pieces are being gathered.
        if (Data.isMulMode)
        {
            return;
        }
        if (OnClickLockBtn != null)
        {
            OnClickLockBtn(Data);
        }
    }

    public void OnDestroy()
    {
        // Drops the handler references so the destroyed cell no longer points at the controller's
        // methods.
        OnPointerClicked = null;
        OnClickSelect = null;
        OnClickLockBtn = null;
    }
}
