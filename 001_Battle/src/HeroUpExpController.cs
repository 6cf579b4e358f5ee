/*
 * Runs the hero experience screen. On show it copies the player's exp bottles into a local list
 * and gives matching copies to the bottle slots, which consume them locally while the progress bar
 * animates. Only SaveUseItem talks to the server: it compares bag counts with the local copies and
 * posts the used ids and counts in one "Pet.UpPetLv" call. That happens on close, before an item
 * info view opens, when a bottle is released and at some level thresholds. Under the New exp mode,
 * a next level whose cost table has a non-"0" entry for the hero's career swaps the bottles for an
 * item-cost upgrade panel.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using M;
using DarkTonic.MasterAudio;
using UnityEngine.Events;
using DB;

public class HeroUpExpController : UIViewController<User_pet>
{
    /// <summary>
    /// Static handle read by the bottle slots; set in Awake and cleared in OnDestroy.
    /// </summary>
    public static HeroUpExpController Instance = null;

    [SerializeField]
    private HeroModel model;

    [SerializeField]
    private HeroUpExpBottle[] expBottles;

    [SerializeField]
    private GameObject obj_items;

    [SerializeField]
    private HeroExpItemCostController itemcost;

    [SerializeField]
    private GameObject obj_full;

    public HeroExpProg expProg;

    /// <summary>
    /// Career of the hero's base pet, used as the key into each level's Cost table.
    /// </summary>
    private int career = -1;

    /// <summary>
    /// Set by the progress bar's level-up callback and consumed once by ChectUpLv, which lets a
    /// bottle slot pause after a level is gained.
    /// </summary>
    private bool isUpLv;

    /// <summary>
    /// Local copies of the bag's exp bottles: slots decrement these while the bag keeps its counts,
    /// so the gap between the two is what has been used.
    /// </summary>
    private List<User_item> ls = new List<User_item>();

    /// <summary>
    /// Level limit read only under the New exp mode; checkLvMax treats one level below it as the
    /// cap.
    /// </summary>
    public int userItemlv = 0;

    protected override void Awake()
    {
        base.Awake();
        HeroUpExpController.Instance = this;
        VersionEnum.HeroAddExpType heroAddExpType = VersionInit.Instance.versionVo.heroAddExpType;
        if (heroAddExpType != VersionEnum.HeroAddExpType.New)
        {
        }
        else
        {
            this.userItemlv = DataPort.pet.GetHeroUserItemLv();
        }
    }

    private void OnDestroy()
    {
        HeroUpExpController.Instance = null;
        this.ls = null;
    }

    public override void UpdateUI()
    {
        this.career = this.Data.BasePet.career;
        VersionEnum.HeroAddExpType heroAddExpType = VersionInit.Instance.versionVo.heroAddExpType;
        switch (heroAddExpType)
        {
            case VersionEnum.HeroAddExpType.New:
                {
                    if (this.itemcost.OnClickLvUpAct == null)
                    {
                        this.itemcost.OnClickLvUpAct = new Action<HeroExpItemCostVo>(this.OnClickLvUp);
                    }
                    int nextlv = this.Data.lv + 1;
                    // If the table has no row for the next level, neither panel is toggled here.
                    Base_exp baseexpnext = DataPort.pet.ListBaseExp.Find((Base_exp d) => d.lv == nextlv);
                    if (baseexpnext != null)
                    {
                        // Example: for career 2, a row without a key 2, or with Cost[2] equal to
                        // "0", shows the bottles; any other string shows the item-cost panel.
                        if (baseexpnext.Cost.ContainsKey(this.career) && baseexpnext.Cost[this.career] != "0")
                        {
                            // The cost panel is shown only while the next level stays within
                            // GameConfig.PET_LV_MAX.
                            if (nextlv <= GameConfig.PET_LV_MAX && baseexpnext != null)
                            {
                                this.obj_items.SetActive(false);
                                this.itemcost.gameObject.SetActive(true);
                                HeroExpItemCostVo data1 = new HeroExpItemCostVo();
                                data1.exp = baseexpnext;
                                data1.career = this.data.BasePet.career;
                                this.itemcost.Data = data1;
                            }
                        }
                        else
                        {
                            this.obj_items.SetActive(true);
                            this.itemcost.gameObject.SetActive(false);
                        }
                    }
                    break;
                }
            case VersionEnum.HeroAddExpType.Old:
                if (this.obj_items != null)
                {
                    this.obj_items.SetActive(true);
                }
                if (this.itemcost != null)
                {
                    this.itemcost.gameObject.SetActive(false);
                }
                if (this.obj_full != null)
                {
                    this.obj_full.SetActive(false);
                }
                break;
        }
        // CheckIsMaxUI runs last so the full-level state can override the panels set above.
        this.expProg.Data = this.data;
        this.CheckIsMaxUI();
    }

    private void CheckIsMaxUI()
    {
        VersionEnum.HeroAddExpType heroAddExpType = VersionInit.Instance.versionVo.heroAddExpType;
        if (heroAddExpType != VersionEnum.HeroAddExpType.New)
        {
        }
        else
        {
            if (this.Data.lv >= GameConfig.PET_LV_MAX)
            {
                this.obj_full.SetActive(true);
                this.obj_items.SetActive(false);
                this.itemcost.gameObject.SetActive(false);
            }
            else
            {
                this.obj_full.SetActive(false);
            }
        }
    }

    private void OnClickLvUp(HeroExpItemCostVo obj)
    {
        // array[0] is read as a status code: 0 and 1 each show a refusal tip, and any other value
        // goes on to the request.
        int[] array = DataPort.pet.IsHeroExpCostEnough(this.career, obj.exp);
        // The hero's next level may not exceed the player's own level.
        if (this.Data.lv + 1 > DataPort.user.GetUser().lv)
        {
            DataPort.tip.ViewSys(Language.Get(247, null, '#'), false);
            return;
        }
        if (array[0] == 0)
        {
            DataPort.tip.ViewSys(Language.Get(65, null, '#'), false);
            return;
        }
        if (array[0] == 1)
        {
            DataPort.tip.ViewSys(Language.Get(10033, null, '#'), false);
            return;
        }
        LitJson.JsonData data = new LitJson.JsonData();
        data["id"] = this.data.id;
        SocketController.api("Pet.UpPetLv", data, delegate (LitJson.JsonData d)
        {
            // On reply the pet is fetched again by pid and assigned back, which refreshes the
            // screen through Data.
            User_pet Data = DataPort.pet.GetUserPetPID(this.Data.pid);
            this.Data = Data;
        }, true);
    }

    public void OnOpenGetWay(int i)
    {
        // Pending bottle use is saved first, and the item view opens from the callback, at once
        // when nothing was used or after the server reply otherwise.
        this.SaveUseItem(false, delegate
        {
            Base_item baseItem = M.BaseISingleton<DBManager>.I.DBH.GetBaseData<Base_item>(BaseIDSet.ITEM_EXP_BOTTLE[i]);
            DataPort.tip.ViewData(baseItem, new Action<GameObject>(this.OnClickAddCell));
        });
    }

    public void OpenItem(string value)
    {
        this.SaveUseItem(false, delegate
        {
            Base_item baseItem = M.BaseISingleton<DBManager>.I.DBH.GetBaseData<Base_item>(value);
            DataPort.tip.ViewData(baseItem, new Action<GameObject>(this.OnClickAddCell));
        });
    }

    private void OnClickAddCell(GameObject o)
    {
        UIView component = o.GetComponent<UIView>();
        // The hero model is hidden before the item view shows and turned back on after that view
        // has hidden.
        component.stateTransform[(int)ViewState.Show].callBeforeEnterState.AddListener(delegate
        {
            this.model.gameObject.SetActive(false);
        });
        component.stateTransform[(int)ViewState.Hide].callAfterEnterState.AddListener(delegate
        {
            this.model.gameObject.SetActive(true);
        });
    }

    protected override void OnBeforeShow()
    {
        // Pet data comes from the "HeroUpExp" pipeline entry, falling back to the pet inside the
        // "HeroPetProperty" entry.
        this.Data = (User_pet)UIViewPipeline.Get("HeroUpExp", false);
        if (this.Data == null)
        {
            this.Data = ((HeroPetData)UIViewPipeline.Get("HeroPetProperty", false)).userPet;
        }
        this.model.Data = this.data;
        this.career = this.data.BasePet.career;
        this.expProg.UpLvCallBack = new Action(this.UpLvCallBack);
        FollowObjRes component = this.model.gameObject.GetComponent<FollowObjRes>();
        if (component != null)
        {
            component.enabled = false;
        }
        // CopyItem must run before the loop because slots are matched against ls: slot i gets the
        // copy whose iid equals BaseIDSet.ITEM_EXP_BOTTLE[i], or null data if there is none.
        this.CopyItem();
        for (int i = 0; i < this.expBottles.Length; i++)
        {
            User_item user_item = this.ls.Find((User_item u) => u.iid == BaseIDSet.ITEM_EXP_BOTTLE[i]);
            HeroUpExpBottle heroUpExpBottle = this.expBottles[i];
            if (user_item != null)
            {
                heroUpExpBottle.userPet = this.Data;
                heroUpExpBottle.onAddExp = new Action<HeroUpExpBottle>(this.OnAddExp);
                heroUpExpBottle.OnMaxLv = new Action(this.OnMaxLv);
                heroUpExpBottle.Data = user_item;
            }
            else
            {
                heroUpExpBottle.Data = null;
            }
        }
        // The model stays hidden until OnAfterShow.
        this.model.gameObject.SetActive(false);
    }

    private void OnMaxLv()
    {
        // Only under the New mode does a released bottle trigger a save and a reload of the pet;
        // otherwise this does nothing.
        VersionEnum.HeroAddExpType heroAddExpType = VersionInit.Instance.versionVo.heroAddExpType;
        if (heroAddExpType != VersionEnum.HeroAddExpType.New)
        {
        }
        else
        {
            this.SaveUseItem(false, delegate
            {
                User_pet Data = DataPort.pet.GetUserPetPID(this.Data.pid);
                this.Data = Data;
            });
        }
    }

    private void UpLvCallBack()
    {
        this.isUpLv = true;
        // A pooled level-up effect is placed under the model at z -60, its layers are set
        // recursively, and an added ObjectDestroyInPool component gets a delayTime of 1.67
        // seconds.
        GameObject gameObject = ObjectPoolManager.Spawn(HeroPetProperty.instance.preEff[3]);
        gameObject.transform.parent = this.model.gameObject.transform;
        GameObjectExtensions.SetLayerRecursively(gameObject, 12);
        gameObject.transform.localPosition = new Vector3(0f, 0f, -60f);
        gameObject.transform.localScale = Vector3.one;
        ObjectDestroyInPool objectDestroyInPool = gameObject.AddComponent<ObjectDestroyInPool>();
        objectDestroyInPool.delayTime = 1.67f;
        VersionEnum.HeroAddExpType heroAddExpType = VersionInit.Instance.versionVo.heroAddExpType;
        if (heroAddExpType != VersionEnum.HeroAddExpType.New)
        {
        }
        else
        {
            // Takes the lowest-level row whose exp2 is at least the bar's current exp, provided
            // more than two rows qualify. If the row after it has a real cost for this career,
            // used bottles are saved and the UI is refreshed. Example: if rows 10, 11 and 12
            // qualify, row 10 is picked and level 11's cost is checked.
            List<Base_exp> list = DataPort.pet.ListBaseExp.FindAll((Base_exp d) => d.exp2 >= this.expProg.CurExp);
            list.Sort((Base_exp x, Base_exp y) => x.lv.CompareTo(y.lv));
            if (list.Count > 2)
            {
                Base_exp be = list[0];
                Base_exp baseexpnext = DataPort.pet.ListBaseExp.Find((Base_exp d) => d.lv == be.lv + 1);
                if (baseexpnext.Cost.ContainsKey(this.career) && !baseexpnext.Cost[this.career].Equals("0"))
                {
                    this.SaveUseItem(false, new Action(this.UpdateUI));
                }
            }
        }
    }

    private void CopyItem()
    {
        List<User_item> allExpBottle = DataPort.item.GetAllExpBottle();
        int i = 0;
        int count = allExpBottle.Count;
        while (i < count)
        {
            this.ls.Add(allExpBottle[i].Copy());
            i++;
        }
    }

    public void OnClickCloseUI()
    {
        this.SaveUseItem(true, null);
    }

    /// <summary>
    /// Builds comma-separated lists of used ids and counts. Example: bag 10 of id 11 against a
    /// local 7, and bag 5 of id 12 against a local 5, sends iid "11" and num "3". With nothing used
    /// it acts at once; otherwise it acts after the server reply, where a callback runs only when
    /// isClose is false.
    /// </summary>
    public void SaveUseItem(bool isClose = true, Action callBack = null)
    {
        string usedIids = string.Empty;
        string usedNums = string.Empty;
        if (this.ls.Count > 0)
        {
            int i = 0;
            int count = this.ls.Count;
            while (i < count)
            {
                User_item userBag = DataPort.item.GetUserBag(this.ls[i].iid);
                if (userBag != null && userBag.num > this.ls[i].num)
                {
                    // The empty check keeps a leading comma off the first entry; ids and counts
                    // stay in the same order.
                    usedIids = ((!(usedIids == string.Empty)) ? (usedIids + "," + this.ls[i].iid) : this.ls[i].iid.ToString());
                    usedNums = ((!(usedNums == string.Empty)) ? (usedNums + "," + (userBag.num - this.ls[i].num)) : (userBag.num - this.ls[i].num).ToString());
                }
                i++;
            }
        }
        if (usedIids == string.Empty)
        {
            if (isClose)
            {
                UIViewSwitcher.SetState("HeroUpExp", ViewState.Hide, null, true, true, false, null);
            }
            if (callBack != null)
            {
                callBack();
            }
        }
        else
        {
            LitJson.JsonData data = new LitJson.JsonData();
            data["id"] = this.data.id;
            data["iid"] = usedIids;
            data["num"] = usedNums;
            SocketController.api("Pet.UpPetLv", data, delegate (LitJson.JsonData d)
            {
                if (isClose)
                {
                    UIViewSwitcher.SetState("HeroUpExp", ViewState.Hide, null, true, true, false, null);
                }
                else if (callBack != null)
                {
                    callBack();
                }
            }, true);
        }
    }

    protected override void OnAfterShow()
    {
        base.OnAfterShow();
        this.model.gameObject.SetActive(true);
    }

    protected override void OnBeforeHide()
    {
        base.OnBeforeHide();
        this.model.gameObject.SetActive(false);
    }

    public bool checkLvMax()
    {
        VersionEnum.HeroAddExpType heroAddExpType = VersionInit.Instance.versionVo.heroAddExpType;
        if (heroAddExpType != VersionEnum.HeroAddExpType.New)
        {
        }
        else
        {
            // Example: with userItemlv 30, a hero at level 29 counts as maxed.
            if (this.expProg.GetCurLv(this.data) + 1 >= this.userItemlv)
            {
                return true;
            }
        }
        // Otherwise the hero is maxed once its bar level reaches the player role's level, e.g.
        // role 40 and hero 40.
        return DataPort.user.Role.lv <= this.expProg.GetCurLv(this.data);
    }

    public bool ChectUpLv()
    {
        if (this.isUpLv)
        {
            this.isUpLv = false;
            return true;
        }
        return false;
    }

    public int GetCurLv()
    {
        return this.expProg.GetCurLv(this.data);
    }

    private void OnAddExp(HeroUpExpBottle bottle)
    {
        // Each consumed bottle refreshes the whole panel and plays a click sound.
        this.UpdateUI();
        MasterAudio.PlaySound("Click2", 1f, null, 0f, null, null, false, false);
    }
}
