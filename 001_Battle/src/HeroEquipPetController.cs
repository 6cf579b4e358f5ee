/*
 * Shows the treasure equipped by one pet. Data holds only a pet id, and its Uep property looks up
 * the pet's User_equippet again on every read, so UpdateUI always pushes current records to the
 * info and property panels. DataPort.equippet change events repeat that update. Clicking a gem
 * slot swaps the property panel for the gem bag, and if the slot holds a gem, a confirm tip opens
 * with the gem's stats and an unequip action that calls "EquipPet.gem_drop". The list, strengthen
 * and wash buttons hide this view, open another panel, and show and refresh it again when that
 * panel enters its Hide state.
 */
using DG.Tweening;
using LitJson;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class HeroEquipPetController : UIDataController<HeroEquippetVo>
{
    [SerializeField]
    EquipPetInfoController info;
    [SerializeField]
    EquipPetPropertyInfoController propertyInfo;

    [SerializeField]
    EquipPetBagGemController gemBag;

    [SerializeField]
    GameObject obj_btns;
    [SerializeField]
    GameObject obj_container;
    RectTransform trans_container;

    public static HeroEquipPetController Instance;
    private void Awake()
    {
        Instance = this;
        info.OnClickGem = OnClickGem;
        // Subscribed in Awake and removed only in OnDestroy, so updates keep arriving while the
        // view is disabled.
        DataPort.equippet.OnValueChange += OnDateUpdate;
    }

    private void OnDisable()
    {
        // Disabling resets the view to the property panel with buttons, so it always reopens in
        // that state.
        propertyInfo.gameObject.SetActive(true);
        gemBag.gameObject.SetActive(false);
        SetBtnStatus(true);
    }

    private void OnDestroy()
    {
        Instance = null;
        DataPort.equippet.OnValueChange -= OnDateUpdate;
    }

    /// <summary>
    /// 法宝更新
    /// </summary>
    private void OnDateUpdate()
    {
        UpdateUI();
    }

    /// <summary>
    /// 点击返回
    /// </summary>
    public void OnClickBack()
    {
        propertyInfo.gameObject.SetActive(true);
        SetBtnStatus(true);
    }
    /// <summary>
    /// 按钮栏显示
    /// </summary>
    /// <param name="value"></param>
    public void SetBtnStatus(bool value)
    {
        obj_btns.SetActive(value);
    }
    private void OnClickGem(EquipPetInfoVo vo,int index,Vector3 v)
    {
        // Nothing changes if the clicked slot's owner has no treasure; otherwise the gem bag is
        // shown for that slot even when the slot is empty.
        if (vo.uep == null) { return; }
        SetBtnStatus(false);
        propertyInfo.gameObject.SetActive(false);
        gemBag.gameObject.SetActive(true);
        EquipPetBagGemVo uepgbgvo = new EquipPetBagGemVo();
        uepgbgvo.uep = Data.Uep;
        uepgbgvo.index = index;
        gemBag.Data = uepgbgvo;
        Dictionary<string, Action> dic = new Dictionary<string, Action>();
        // The confirm tip opens only when the slot holds a gem; for an empty slot only the gem bag
        // appears.
        if (Data.Uep.DicGem.ContainsKey(index))
        {
            string name = Data.Uep.DicGem[index].name;
            Property p = new Property();
            p.InitValueFromJson(Data.Uep.DicGem[index].property, string.Empty, false, false);
            string info = string.Empty;
            if (Data.Uep.DicGemPropertyEx.ContainsKey(index))
            {
                var ep = Data.Uep.DicGemPropertyEx[index];
                // Each field of the gem's base property becomes a line "Name+value"; if the extra
                // property has the same field, a green "(+extra)" is appended, for example base 10
                // with extra 3 gives "Name+10(+3)". Fields found only in the extra property are
                // not listed.
                var fields1 = p.ToFieldDictionary(0, 1);
                var fields2 = ep.ToFieldDictionary(0, 1);
                foreach (var pf in fields1.Keys)
                {
                    if (fields2.ContainsKey(pf))
                    {
                        info += Property.GetFieldName(pf) + "+" + fields1[pf] + "<color=#70ff69>(+" + fields2[pf] + ")</color>\n";
                    }
                    else
                    {
                        info += Property.GetFieldName(pf) + "+" + fields1[pf] + "\n";
                    }
                }
            }
            else
            {
                info = p.ToStringArray(":").ToString("\n");
            }
            // The unequip button is keyed by localized label 12062 and sends the treasure id and
            // slot index; on reply it refreshes the panels, resets the gem bag without a slot
            // index and closes the confirm tip.
            dic.Add(Language.Get(12062), () =>
            {
                //请求卸下宝石
                JsonData data = new JsonData();
                data["eid"] = vo.uep.id;
                data["hid"] = index;
                SocketController.api("EquipPet.gem_drop", data, (d) =>
                {
                    UpdateUI();
                    EquipPetBagGemVo uepbgv = new EquipPetBagGemVo();
                    uepbgv.uep = Data.Uep;
                    gemBag.Data = uepbgv;
                    MainController.CloseUI("TipEquipStoneConfirm", true);
                });
            });
            string rec = string.Empty;
            var ueu = vo.uep.BaseEquipPetUpgrade;
            if (ueu.spoint > 0)
            {
                // A recommendation line is added only when spoint is positive: the value shown is
                // (spoint + 1) * 100 truncated, for example spoint 0.25 gives 125.
                int count = (int)((ueu.spoint + 1) * 100);
                rec = Language.Get(53057, new string[] { vo.uep.lv.ToString(), count.ToString() });
            }
            TipEquipStoneConfirmVo tescvo = new TipEquipStoneConfirmVo(name, info, dic, v, rec);
            tescvo.rpy = 0;
            UIViewSwitcher.LoadToState(UIController.instance.canvasFront.transform, "TipEquipStoneConfirm", ViewState.Show, tescvo, true);
        }
    }

    /// <summary>
    /// 根据宠物ID查找法宝并更新界面
    /// </summary>
    /// <param name="pid"></param>
    private void UpdateUIByPetID(int pid)
    {
        var vo = new HeroEquippetVo();
        vo.petid = pid;
        // A new HeroEquippetVo is assigned instead of editing the old one, and it carries only the
        // pet id, so Uep is read fresh from DataPort.pet.
        Data = vo;
    }

    public override void UpdateUI()
    {
        base.UpdateUI();
        {
            var vo = new EquipPetInfoVo();
            User_equippet uep = Data.Uep;
            vo.uep = uep;
            info.Data = vo;

            var pvo = new EquipPetPropertyInfoVo();
            pvo.uep = uep;
            propertyInfo.Data = pvo;
        }
    }

    /// <summary>
    /// 显示隐藏UI
    /// </summary>
    public void SetVisible(bool value)
    {
        obj_container.SetActive(value);
    }

    /// <summary>
    /// 跳转到法宝佣兵升级
    /// </summary>
    public void OnClickEquippetListTop()
    {
        var vo = new EquipPetWeaponVo();
        // Career defaults to 1 when the pet's base record is not found; this variant also sets
        // userAll false and onlyPet true, which OnClickEquippetList leaves unset.
        vo.curCareer = 1;
        vo.userAll = false;
        vo.onlyPet = true;
        //找到宠物的职业
        Base_pet basePet = DataPort.pet.ListBase.Find((d) => { return d.id == Data.petid; });
        if (basePet != null)
        {
            vo.curCareer = basePet.career;
        }
        vo.petid = Data.petid;

        SetVisible(false);
        MainController.OpenUI("EquipPetWeapon", null, vo, false, false, (GameObject o) =>
        {
            UIView panel = o.GetComponent<UIView>();
            // When the opened panel enters Hide, this view is shown again and Data is rebuilt from
            // the same pet id to pick up any changes.
            panel.stateTransform[(int)ViewState.Hide].callAfterEnterState.AddListener(delegate
            {
                SetVisible(true);
                UpdateUIByPetID(Data.petid);
            });
        });

    }
    /// <summary>
    /// 跳转到法宝界面
    /// </summary>
    public void OnClickEquippetList()
    {
        {
            var vo = new EquipPetWeaponVo();
            vo.curCareer = 1;
            //找到宠物的职业
            Base_pet basePet = DataPort.pet.ListBase.Find((d) => { return d.id == Data.petid; });
            if (basePet != null)
            {
                vo.curCareer = basePet.career;
            }
            vo.petid = Data.petid;

            SetVisible(false);
            MainController.OpenUI("EquipPetWeapon", null, vo, false, false, (GameObject o) =>
            {
                UIView panel = o.GetComponent<UIView>();
                panel.stateTransform[(int)ViewState.Hide].callAfterEnterState.AddListener(delegate
                {
                    SetVisible(true);
                    UpdateUIByPetID(Data.petid);
                });
            });
        }

    }
    /// <summary>
    /// 点击强化
    /// </summary>
    public void OnClickStrengthen()
    {
        // Strengthen and wash both need an equipped treasure; without one they show system tip
        // 12088 and leave the view visible.
        if (Data.Uep == null)
        {
            DataPort.tip.ViewSys(Language.Get(12088));
            return;
        }
        SetVisible(false);
        MainController.OpenUI("EquipPetStrengthen", null, Data.Uep, false, false, (GameObject o) =>
        {
            UIView panel = o.GetComponent<UIView>();
            panel.stateTransform[(int)ViewState.Hide].callAfterEnterState.AddListener(delegate
            {
                UpdateUI();
                SetVisible(true);
            });
        });
    }
    /// <summary>
    /// 法宝洗练
    /// </summary>
    public void OnClickWash()
    {
        if (Data.Uep == null)
        {
            DataPort.tip.ViewSys(Language.Get(12088));
            return;
        }
        SetVisible(false);
        EquipPetWashVo wvo = new EquipPetWashVo();
        wvo.uep = Data.Uep;

        MainController.OpenUI("EquipPetWash", null, wvo, false, false, (GameObject o) =>
        {
            UIView panel = o.GetComponent<UIView>();
            panel.stateTransform[(int)ViewState.Hide].callAfterEnterState.AddListener(delegate
            {
                UpdateUI();
                SetVisible(true);
            });
        });
    }

    public void OnClickOpenQuestion()
    {
        // Opens TipExplain on the front canvas with 21 as its data.
        MainController.OpenUI("TipExplain", UIController.instance.canvasFront.gameObject, 21, true, false, null);
    }
}


public class HeroEquippetVo
{
    /// <summary>
    /// Defaults to -1 until a pet id is assigned.
    /// </summary>
    public int petid = -1;
    /// <summary>
    /// 法宝的数据
    /// </summary>
    public User_equippet Uep
    {
        get
        {
            // Looked up on every access, with no caching; returns null when DataPort.pet has no
            // pet with this id.
            User_pet pet = DataPort.pet.GetUserPetPID(petid);
            if (pet != null)
            {
                return pet.UserEquipPet;
            }

            return null;
        }
    }
}
