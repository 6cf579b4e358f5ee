/*
 * Drives the dress-up screen by keeping a working list of worn dresses beside a snapshot taken
 * when the screen is shown. Try-on changes go to the hero model, after which the dress table is
 * reloaded and the shown stats are recalculated. The static Instance, set in Awake and cleared in
 * OnDestroy, lets list cells call in. On close, isChanged compares the two lists part by part. If
 * they differ, a save view is opened with the owned or buyable dresses, and the screen closes
 * through the save callback. While the screen is enabled it also refreshes whenever DataPort.dress
 * reports a change.
 */
using System;
using System.Collections.Generic;
using DarkTonic.MasterAudio;
using M;
using M.Common;
using UnityEngine;
using UnityEngine.UI;


public class DressUpController : UIViewController
{
    [SerializeField]
    private HeroModel modelRole;
    [SerializeField]
    private RideModel modelRide;
    [SerializeField]
    private DressController dressController;
    [SerializeField]
    private TabController tabController;
    [SerializeField]
    private Text[] txtProperty;
    [SerializeField]
    private GameObject preEffDressSet;
    [SerializeField]
    private GameObject[] preEffRide;

    private User_pet userRole;

    /// <summary>
    /// The role model shifts between these two local positions depending on whether a ride is
    /// shown.
    /// </summary>
    private Vector3 POS_ROLE_WITH_RIDE = new Vector3(-250, -360, 100);
    private Vector3 POS_ROLE_WITHOUT_RIDE = new Vector3(-210, -340, 100);

    public int currentPage = 1;

    /// <summary>
    /// Snapshot filled only in OnBeforeShow; isChanged compares the working list against it.
    /// </summary>
    private List<Base_dress> lsEquipedDressOri = new List<Base_dress>();
    private List<Base_dress> lsEquipedDress = new List<Base_dress>();

    private DressUpPage openPage;

    [SerializeField]
    private AudioClip[] audios;

    public static DressUpController Instance = null;

    protected override void Awake()
    {
        base.Awake();
        Instance = this;
        UIController.instance.setCameraUIBackActive(true);
    }

    void OnEnable()
    {
        // Paired with the removal in OnDisable so a disabled screen gets no dress updates.
        DataPort.dress.onValueChanged += UpdateUIData;
    }

    void OnDisable()
    {
        DataPort.dress.onValueChanged -= UpdateUIData;
    }

    void UpdateUIData(User_dress obj)
    {
        dressController.tbView.ReloadData(-2);
        UpdateProperty();
    }

    void OnDestroy()
    {
        Instance = null;
        if (UIController.instance != null)
            UIController.instance.setCameraUIBackActive(false);
    }

    protected override void OnAfterShow()
    {
        base.OnAfterShow();
    }

    protected override void OnBeforeShow()
    {
        base.OnBeforeShow();

        // 角色模型的初始化
        userRole = DataPort.user.Role;

        // 数值设置
        lsEquipedDress.Clear();
        // Both lists get the same dresses, so isChanged returns false right after the screen is
        // shown.
        lsEquipedDressOri.Clear();
        List<User_dress> lsUserDress = userRole.UserDresses;
        foreach (User_dress ud in lsUserDress)
        {
            lsEquipedDress.Add(ud.BaseDress);
            lsEquipedDressOri.Add(ud.BaseDress);
        }

        // 模型设置
        modelRole.gameObject.SetActive(true);
        modelRole.personSize = 100;
        modelRole.Data = userRole;

        UpdateProperty();

        if (openPage == DressUpPage.Dress)
        {
            tabController.OnSwitchTab(0);
            UIViewSwitcher.SetState("DressController", ViewState.Show);
        }
        else
        {
            tabController.OnSwitchTab(1);
            UIViewSwitcher.SetState("RideController", ViewState.Show);
        }
    }

    /// <summary>
    /// 是否是对应套装
    /// </summary>
    /// <returns></returns>
    public bool IsDressSuitEquip(int dsid)
    {
        bool result = true;
        // True when any worn dress has the given suitId; an empty list gives false.
        if (lsEquipedDress.Count == 0)
        {
            return false;
        }

        int index = lsEquipedDress.FindIndex(dd => dd.suitId == dsid);
        if (index == -1)
        {
            result = false;
        }
        return result;
    }

    public bool IsDressEquiped(int did)
    {
        for (int i = 0; i < lsEquipedDress.Count; i++)
        {
            Base_dress dress = lsEquipedDress[i];
            if (dress.id == did)
            {
                return true;
            }
        }
        return false;
    }

    public void UpdateUITextProperty(Property prop)
    {
        // txtProperty needs at least six entries, and the two rates use percent formatting with
        // spaces removed.
        txtProperty[0].text = Property.GetFieldName(PropertyField.Hp) + ":" + prop.hp.ToString("f0");
        txtProperty[1].text = Property.GetFieldName(PropertyField.Attack) + ":" + prop.attack.ToString("f0");
        txtProperty[2].text = Property.GetFieldName(PropertyField.PDef) + ":" + prop.pDef.ToString("f0");
        txtProperty[3].text = Property.GetFieldName(PropertyField.MDef) + ":" + prop.mDef.ToString("f0");
        txtProperty[4].text = Property.GetFieldName(PropertyField.CritDamageRate) + ":" + prop.critDamageRate.ToString("p0").Replace(" ", string.Empty);
        txtProperty[5].text = Property.GetFieldName(PropertyField.CritReductionRate) + ":" + prop.critReductionRate.ToString("p0").Replace(" ", string.Empty);
    }

    public void UpdateProperty()
    {
        // Starts from the permanent property and adjusts only for worn dresses the user does not
        // own, grouped by suitId. Owned worn dresses are not visited here.
        Property newP = User_dress.PerminentProperty;

        Dictionary<int, User_dress_suit> dicSuits = new Dictionary<int, User_dress_suit>();

        // 组队完整套装的队列
        List<Base_dress> ls = lsEquipedDress;
        foreach (Base_dress bd in ls)
        {
            if (!DataPort.dress.IsContainDressId(bd.id))
            {
                User_dress newUD = new User_dress();
                newUD.did = bd.id;
                if (!dicSuits.ContainsKey(bd.suitId))
                {
                    User_dress_suit newUDS = new User_dress_suit();
                    newUDS.dsid = bd.suitId;
                    newUDS.dresses.Add(newUD);
                    dicSuits[bd.suitId] = newUDS;
                }
                else
                {
                    dicSuits[bd.suitId].dresses.Add(newUD);
                }
            }
        }

        foreach (int key in dicSuits.Keys)
        {
            // 获取完整套装属性
            User_dress_suit uds_com = DataPort.dress.GetUserDressSuitId(key);

            // For a non-zero suit the user has a record of, its owned dresses join the group and
            // their property is subtracted here. The group total adds it back, so for owned A plus
            // tried-on B the net change is B.
            if (uds_com != null && key != 0)
            {
                dicSuits[key].dresses.AddRange(uds_com.dresses);

                foreach (User_dress uds in uds_com.dresses)
                {
                    newP -= uds.Property;
                }
            }

            Property p = new Property();
            List<User_dress> lsUdTmp = dicSuits[key].dresses;
            foreach (User_dress ud in lsUdTmp)
            {
                p += ud.Property;
            }
            newP += p;

        }

        UpdateUITextProperty(newP);
    }

    public void OnClickDressComCell(Base_dress bDress)
    {
        // 穿脱逻辑
        bool isExist = false;
        // Only the first worn dress of the same part is removed; if it had the same id the click
        // was a take-off, otherwise it is a swap.
        for (int i = 0; i < lsEquipedDress.Count; i++)
        {
            Base_dress dress = lsEquipedDress[i];
            if (bDress.part == dress.part)
            {
                if (bDress.id == dress.id)
                {
                    isExist = true;
                }
                lsEquipedDress.RemoveAt(i);
                break;
            }
        }

        if (!isExist)
        {
            lsEquipedDress.Add(bDress);
            modelRole.SetDress(bDress);

            GameObject go = ObjectPoolManager.Spawn(preEffDressSet, modelRole.transform, 3);
            go.transform.SetLocalPositionZ(-5f);
        }
        else
        {
            // Called with only the part, as on every removal path in this class.
            modelRole.SetDress(bDress.part);
        }

        dressController.tbView.ReloadData(-2);
        UpdateProperty();
    }

    public void OnClickOneKeyDressSuit(List<Base_dress> lsBDress)
    {
        foreach (Base_dress bd in lsBDress)
        {
            // Dresses already worn are skipped; any other dress replaces the one worn in its part.
            if (lsEquipedDress.FindIndex(d => d.id == bd.id) == -1)
            {
                int oldIndex = lsEquipedDress.FindIndex(d => bd.part == d.part);
                if (oldIndex != -1)
                {
                    lsEquipedDress.RemoveAt(oldIndex);
                }
                lsEquipedDress.Add(bd);
            }
        }

        // 更新模型
        foreach (Base_dress bd in lsBDress)
        {
            modelRole.SetDress(bd);
        }

        GameObject go = ObjectPoolManager.Spawn(preEffDressSet, modelRole.transform, 3);
        go.transform.SetLocalPositionZ(-5f);

        // 播放按键声音
        SoundManager.I.PlayKeySound2D(audios[0]);

        dressController.tbView.ReloadData(-2);
        UpdateProperty();
    }

    public void OnClickOneKeyUndressSuit(List<Base_dress> lsBDress)
    {
        foreach (Base_dress bd in lsBDress)
        {
            int index = lsEquipedDress.FindIndex(d => d.id == bd.id);
            if (index != -1)
            {
                lsEquipedDress.RemoveAt(index);
            }
        }

        // 更新模型
        foreach (Base_dress bd in lsBDress)
        {
            modelRole.SetDress(bd.part);
        }
        dressController.tbView.ReloadData(-2);
        UpdateProperty();
    }

    public void OnClickBtnReset()
    {
        // The snapshot is kept, so after a reset isChanged is true if anything was worn when the
        // screen was shown.
        foreach (Base_dress bd in lsEquipedDress)
        {
            modelRole.SetDress(bd.part);
        }
        lsEquipedDress.Clear();

        modelRide.gameObject.SetActive(false);
        modelRole.transform.localPosition = POS_ROLE_WITHOUT_RIDE;

        UpdateProperty();

        if (openPage == DressUpPage.Dress)
        {
            tabController.OnSwitchTab(0);
            if (dressController.gameObject.activeSelf)
            {
                dressController.tbView.ReloadData(-1);
            }
            else
            {
                UIViewSwitcher.SetState("DressController", ViewState.Show);
            }
        }

        WeakTip.NextStep("XXOOa", false);
    }

    public void OnEquipBaseRide(Base_ride bRide)
    {
        // A null ride dismounts, hiding the ride and moving the role back to its standalone
        // position.
        if (bRide != null)
        {
            modelRide.gameObject.SetActive(true);
            modelRide.Data = bRide;
            modelRole.transform.localPosition = POS_ROLE_WITH_RIDE;

            ObjectPoolManager.Spawn(preEffRide[0], modelRide.transform, 3);
            MasterAudio.PlaySound(bRide.sound);
        }
        else
        {
            modelRide.gameObject.SetActive(false);
            modelRole.transform.localPosition = POS_ROLE_WITHOUT_RIDE;
        }

        UpdateProperty();
    }

    public void OnClose()
    {
        if (isChanged())
        {
            // The close action is handed to the save view so the screen closes only after saving.
            DressUpSaveController.CB = () =>
            {
                MainController.CloseUI("DressUp", false);
            };
            OpenDressUpSaveController();
        }
        else
        {
            MainController.CloseUI("DressUp", false);
        }
    }

    void OpenDressUpSaveController()
    {
        if (isChanged())
        {
            List<object> lsObj = new List<object>();
            // Owned dresses and unowned ones that IsDressCanBuy accepts go to the save view; any
            // other tried-on dress is dropped.
            foreach (Base_dress bd in lsEquipedDress)
            {
                bool hasBuy = DataPort.dress.IsContainDressId(bd.id);
                if (hasBuy)
                {
                    lsObj.Add(bd);
                }
                else
                {
                    if (DataPort.dress.IsDressCanBuy(bd))
                    {
                        lsObj.Add(bd);
                    }
                }
            }
            UIViewSwitcher.LoadToState(UIController.instance.canvasFront.transform, "DressUpSave", ViewState.Show, lsObj);
        }
        else
        {
            // Hides both models.
            ModelsSetting(false);
        }
    }

    private Base_dress GetBaseDressPartFromList(int part, List<Base_dress> ls)
    {
        foreach (Base_dress bd in ls)
        {
            if (bd.part == part)
            {
                return bd;
            }
        }
        return null;
    }

    /// <summary>
    /// 模型的显示状态
    /// </summary>
    /// <param name="value"></param>
    public void ModelsSetting(bool value)
    {
        modelRide.gameObject.SetActive(value);
        modelRole.gameObject.SetActive(value);
    }

    public static bool isChanged()
    {
        if (Instance == null)
        {
            return false;
        }
        bool result = false;
        // Parts 1 to 4 are checked, using the first dress found per part; for example, part 2
        // having had id 10 and now id 12 gives true.
        for (int i = 1; i <= 4; i++)
        {
            Base_dress bd1 = Instance.GetBaseDressPartFromList(i, Instance.lsEquipedDress);
            Base_dress bd2 = Instance.GetBaseDressPartFromList(i, Instance.lsEquipedDressOri);
            if (bd1 == null && bd2 == null)
            {
                continue;
            }
            else if (bd1 == null && bd2 != null)
            {
                result = true;
                break;
            }
            else if (bd1 != null && bd2 == null)
            {
                result = true;
                break;
            }
            else if (bd1 != null && bd2 != null)
            {
                if (bd1.id != bd2.id)
                {
                    result = true;
                    break;
                }
            }
        }

        return result;
    }

    protected override void OnAfterHide()
    {
        base.OnAfterHide();

        // A pending save callback from CommonAPI runs once the screen is hidden, then it is
        // cleared so it cannot run twice.
        if (CommonAPI.saveCallBack != null)
        {
            CommonAPI.saveCallBack(CommonAPI.saveCallBackObj);
            CommonAPI.clesrCB();
        }
    }

    public void ChangePage(int page)
    {
        // Does nothing without a DressController or when the page is unchanged; otherwise it sets
        // the page, refetches the data and reloads the table.
        if (DressController.Instance == null)
        {
            return;
        }

        if (page == DressController.Instance.currentPage)
        {
            return;
        }
        DressController.Instance.currentPage = page;
        DressController.Instance.GetData();
        DressController.Instance.tbView.ReloadData(-1);
    }
}
