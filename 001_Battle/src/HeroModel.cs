/*
 * Loads and shows a PersonModel for a User_pet under modelContainer, reloading only when something
 * visible has changed. UpdateUI compares the pet id, grow phase, equipped-pet id (epid) and, for
 * the main role, the dress id of each part with cached values. Only a difference destroys the old
 * model and starts an asynchronous load, whose callback places, scales and layers the result.
 * While enabled with AutoUpdate on, it listens to DataPort.pet.onValueChanged and reloads when the
 * shown pet's phase changes. The other methods forward animation, dress and ride changes to the
 * loaded model and do nothing before it exists.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.AI;
using System;
using System.Collections.Generic;
using DORVILIO.Walk;

public class HeroModel : UIDataController<User_pet>
{
    // 英雄模型根节点。
    [SerializeField]
    private Transform modelContainer;

    [SerializeField]
    private bool showRide;

    [SerializeField]
    private bool showShadow;

    /// <summary>
    /// 模型,idle的时候不显示。
    /// </summary>
    [HideInInspector]
    public PersonModel person;

    [SerializeField]
    public HeroLoadType loadType = HeroLoadType.Hero;

    /// <summary>
    /// Sentinels: petID -1 and epid -2 match no real value, so the first UpdateUI after InitData
    /// always loads.
    /// </summary>
    private int petID = -1;

    /// <summary>
    /// 记录的阶段,及换阶段的时候,重新刷新
    /// </summary>
    private int phase;

    /// <summary>
    /// Records that a load already happened, so a role without dresses triggers a reload only once.
    /// </summary>
    private bool firstEnter=false;

    /// <summary>
    /// personModel的大小
    /// </summary>
    public float personSize = 80f;

    /// <summary>
    /// Raised after every successful load.
    /// </summary>
    public Action<HeroModel>  onLoadModelComplete;

    //模型是否是主角

    private bool isRole = false;

    /// <summary>
    /// 资源ID http style
    /// </summary>
    [HideInInspector]
    public string urlId;

    void Awake()
    {
        var button = GetComponent<Button>();
        if (button != null)
        {
            button.onClick.AddListener(OnPointerClick);
        }
       
        InitData();

    }

    /// <summary>
    /// Resets every cache; the four dress parts are keyed 1 to 4, with 0 meaning no dress.
    /// </summary>
    void InitData()
    {
        petID = -1;
        phase = 0;
        epid = -2;
        listDressID.Clear();
        for (int i = 0; i < 4; i++)
        {
            listDressID.Add(i + 1, 0);
        }
    }

    public override void UpdateUI()
    {
        base.UpdateUI();
        isRole = Data.IsRole();
        bool isLoadHero = false;
        // CheckForEquipPetChange is always evaluated first and updates epid as a side effect; if
        // it returns true, the other checks are skipped.
        if (CheckForEquipPetChange() || petID != data.BasePet.id || phase != data.BGrow.phase) {
            // Called only to sync the dress cache with the new data; its result is not needed
            // because a reload happens anyway.
            CheckForDressChange();
            isLoadHero = true;
            firstEnter = true;
            petID = data.BasePet.id;
            phase = data.BGrow.phase;
        }else {
            isLoadHero = CheckForDressChange();
        }
        if (!isLoadHero) {
            return;
        }

        if (person != null)
        {
            Destroy(person.gameObject);
        }
        person = null;
        LoadPersonModel();
    }

    /// <summary>
    /// Clearing the caches makes the next assigned pet reload even if it matches the previous one.
    /// </summary>
    public override void UpdateUINull() {
        base.UpdateUINull();
        InitData();
        if (person != null) {
            Destroy(person.gameObject);
        }
        person = null;
    }

	// 获取装备信息。
    int epid = -2;

    /// <summary>
    /// Part number to dress id last loaded; dicKey is a scratch copy because writing to a
    /// dictionary while enumerating its keys throws.
    /// </summary>
    Dictionary<int, int> listDressID = new Dictionary<int, int>();

    Dictionary<int, int> dicKey = new Dictionary<int, int>();

    /// <summary>
    /// For the role only, returns true when any part's dress id differs from the cache, and stores
    /// the new ids. A role with no dresses reports a change once on first entry; after that it
    /// reports one only when the cache still held dresses, which it then resets to zeros. Non-role
    /// pets always return false.
    /// </summary>
    private bool CheckForDressChange() {
        bool isOk = false;
        if (isRole) {     
            if (data.UserDresses.Count != 0) {
                dicKey.Clear();
                foreach (int key in listDressID.Keys) {
                    User_dress ud = data.UserDresses.Find(d=>d.BaseDress.part == key);
                    if (ud != null) {
                        if (listDressID[key] != ud.did) {
                            isOk = true;
                        }
                        dicKey.Add (key,ud.did);
                    } else {
                        if(listDressID[key] != 0) {
                            isOk = true;
                        }
                        dicKey.Add (key,0);
                    }
                }
                foreach (int key in dicKey.Keys) {
                    listDressID[key] = dicKey[key];
                }
            }else {
                if (!firstEnter) {
                    isOk = true;
                    firstEnter = true;
                }else {
                    foreach (int key in listDressID.Keys) {
                        if(listDressID[key] != 0) {
                            isOk = true;
                            break;
                        }
                    }
                    if(isOk) {
                        listDressID.Clear();
                        for (int i = 0; i < 4; i++) {
                            listDressID.Add(i+1, 0);
                        }
                    }
                }
            }
        }
        return isOk;
    }

    /// <summary>
    /// Tracks the equipped pet's petid in epid. For the role, it reports a change once if epid was
    /// set, then resets it. For a pet without equipment, it reports a change when epid was set or
    /// the pet id changed.
    /// </summary>
    private bool CheckForEquipPetChange()
    {
        bool isOk = false;
        if (Data.IsRole())
        {
            if (epid != -2)
            {
                epid = -2;
                isOk = true;
            } else
            {
                isOk = false;
            }
        } else
        {
            var ueqp = Data.UserEquipPet;
            if (ueqp == null)
            {
                if (epid != -2 || Data.BasePet.id != petID)
                {
                    epid = -2;
                    isOk = true;
                }else {
                    isOk = false;
                }
            } else
            {
                // int.Parse throws if petid is not an integer string; -1 is treated as no equipped
                // pet.
                int pid = int.Parse(Data.UserEquipPet.BaseEquipPet.petid);

                if (pid == -1)
                {
                    // With petid -1, a change is reported only when epid still held an id for the
                    // same pet.
                    if (epid == -2 || Data.BasePet.id != petID)
                    {
                        isOk = false;
                    }
                    else
                    {
                        epid = -2;
                        isOk = true;
                    }
                } else if (epid == -2 || epid != pid || Data.BasePet.id != petID)
                {
                    epid = pid;
                    isOk = true;
                }
            }
        }
        return isOk;
    }

    /// <summary>
    /// 加载主角模型或者伙伴模型。
    /// </summary>
    protected void LoadPersonModel()
    {
        // Load types other than Hero and spine load nothing.
        if (loadType == HeroLoadType.Hero)
        {
            PersonModel.CreatePersonModel(Data, modelContainer, true, OnLoadPersonComplete, showRide);
        }else if (loadType == HeroLoadType.spine) {
            PersonModel.CreatePersonModelWalk(Data, modelContainer, true, OnLoadPersonComplete, showRide);
        }
    }

    //工会狗特殊加载形象
    public void UpdateUI(string urlSwf,bool isRole = true,string urlid = "")
    {
        // Loads straight from urlSwf without the id and dress caches; resetting phase to 0 makes
        // the next data-driven UpdateUI see a phase change.
        phase = 0;
        urlId = urlid;

        this.isRole = isRole;

        if (person != null)
        {
            Destroy(person.gameObject);
        }

        PersonModel.CreatePersonModel(urlSwf, string.Empty, true, modelContainer, OnLoadPersonComplete);
    }

    public void Play(string animation, bool isAction=false)
    {
        if (person != null)
        {
            person.SetAction(animation, isAction);           
        }
    }

    public void SetModelAnimationComplete(Action<PersonModel, Animator> animationComplete)
    {
        if (person != null)
        {
            person.AnimationComplete = animationComplete;
        }
    }

    public void Play(string animation, Action<PersonModel, Animator> animationComplete)
    {
        // Plays first and then sets the callback; both do nothing while no model is loaded.
        Play(animation);
        SetModelAnimationComplete(animationComplete);
    }

    public void SetDress(Base_dress bDress)
    {
        if (person != null)
        {
            person.SetShowDress(bDress);
        }
    }

    public void SetDress(int part)
    {
        if (person != null)
        {
            person.SetShowDress(part);
        }
    }

    public void SetRide(User_ride uRide)
    {
        if (person != null)
        {
            person.ChangeRideModel(uRide == null ? string.Empty : uRide.BaseRide.urlSwf);
        }
    }

    public void SetRideByBaseRide(Base_ride bride,Action onComplete) {
        if (person != null) {
            person.ChangeRideModel (bride == null ? string.Empty : bride.urlSwf,onComplete);
        }
    }
    public void SetRideByBaseRide(Base_ride b)
    {
        if (person != null)
        {
            person.ChangeRideModel(b == null ? string.Empty : b.urlSwf);
        }
    }

    /// <summary>
    /// Static, so one handler serves every HeroModel instance.
    /// </summary>
    public static Action<HeroModel> onClickModel = null;

    void OnMouseDown()
    {
        OnPointerClick();
    }

    public void OnPointerClick()
    {
        if (onClickModel != null)
        {
            // Clicks are ignored while the Loader object is active.
            if (Loader.instance && Loader.instance.gameObject.activeInHierarchy && Loader.instance.gameObject.activeSelf)
            {
                return;
            }
            onClickModel(this);
        }
    }

    void OnValueChangeUserPet(User_pet uPet)
    {
        // Reference comparison: only the exact pet object shown here, and only when its phase
        // changed, triggers a reload.
        if (data == uPet && phase != uPet.BGrow.phase)
        {
            UpdateUI();
        }
    }

    private bool _autoUpdate = true;
    public bool AutoUpdate {
        get
        {
            return _autoUpdate;
        }
        set
        {
            // Subscribes or unsubscribes only on an actual change of value, so the handler is
            // never added twice through this setter.
            if (value)
            {
                if (!_autoUpdate)
                {
                    if (DataPort.pet != null){
                        DataPort.pet.onValueChanged += OnValueChangeUserPet;
                    }
                    _autoUpdate = true;
                }
            } else
            {
                if (_autoUpdate)
                {
                    if (DataPort.pet != null)
                    {
                        DataPort.pet.onValueChanged -= OnValueChangeUserPet;
                    }
                    _autoUpdate = false;
                }
            }
        }
    }
    void OnEnable()
    {
        if (AutoUpdate)
        {
            DataPort.pet.onValueChanged += OnValueChangeUserPet;
        }
    }
    void OnDisable()
    {
        // Unsubscribes unconditionally; removing a handler that was never added leaves the
        // delegate unchanged.
        DataPort.pet.onValueChanged -= OnValueChangeUserPet;
    }
    void OnDestroy()
    {
        onLoadModelComplete = null;
        if (person != null)
        {
            Destroy(person.gameObject);
        }
    }

    public void SetHeroContainer(bool value = true) {
        modelContainer.gameObject.SetActive(value);
    }

    private void OnLoadPersonComplete(PersonModel ps)
    {
        // The loader may hand back null, in which case nothing is positioned or reported.
        person = ps;
        if (person == null)
        {
            return;
        }

        person.transform.localPosition = Vector3.zero;
        person.transform.localScale = Vector3.one * personSize;
        person.transform.localEulerAngles = Vector3.zero;
        // Puts the model and its children on this object's layer so they render with the rest of
        // this view.
        person.gameObject.SetLayerRecursively(gameObject.layer);
        if (isRole)
        {//如果为主角加载改person下的boxcollider、navmeshagent、navmove为false
            if (person.gameObject.GetComponent<BoxCollider2D>() != null)
            {
                person.gameObject.GetComponent<BoxCollider2D>().enabled = false;
            }

            if (person.gameObject.GetComponent<NavMeshAgent>() != null)
            {
                person.gameObject.GetComponent<NavMeshAgent>().enabled = false;
            }

            if (person.gameObject.GetComponent<NavMove>() != null)
            {
                person.gameObject.GetComponent<NavMove>().enabled = false;
            }
        }

        // Applies the serialized shadow setting to each newly loaded model.
        person.SetShadow(showShadow);

        if (onLoadModelComplete != null)
        {
            onLoadModelComplete(this);
        }
    }

    ///<summary>
    /// 销毁英雄模型
    /// </summary>
    public void DestroyHero() {
        Data = null;
        if (person != null) {
            Destroy(person.gameObject);
        }
    }
}
