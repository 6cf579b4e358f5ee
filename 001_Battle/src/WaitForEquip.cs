/// <summary>
/// Runs a set of popup tip views: a reward list, a queue of newly opened functions shown one button
/// at a time, a message panel created on demand with an optional confirm callback, pet and ride
/// detail cards, an animated fight-power gain counter, a sliding property panel, a ride-egg fly-out
/// animation, a level-filtered hero picker and a data object for simple dialogs. Several views keep
/// a static instance that OnDestroy clears and that static show methods check to avoid duplicates.
/// TipOpenFunc and TipPowerUpV2 cooperate: a new power tip starts hidden while the open-function
/// panel is active, and is resumed through goOnPlay once that panel's queue runs out.
/// </summary>
public class TipMonsterAward : UnityEngine.MonoBehaviour {
    [UnityEngine.SerializeField]
    private CellItemList cellAwardList;
    [UnityEngine.SerializeField]
    private UnityEngine.RectTransform rtfContent;
    [UnityEngine.SerializeField]
    private UnityEngine.AudioClip sound;
    private string award;
    /// <summary>
    /// Static guard read by Show to skip opening a second view; OnDestroy resets it to null.
    /// </summary>
    private static TipInBag instance;
    public TipMonsterAward() {
    }
    private void Start() {
        M.BaseINetSingleton<M.Common.SoundManager>.I.PlayKeySound2D(sound);
    }
    /// <summary>
    /// The payload stored under this view's key must be non-null, since GetType is called on it
    /// directly; a payload that is not a string leaves the list uninitialised.
    /// </summary>
    public void OnBeforeEnter() {
        object pipelineData = UIViewPipeline.Get("TipMonsterAward", false);
        if (pipelineData.GetType() == typeof(string)) {
            award = pipelineData.ToString();
            Init(award);
        }
    }
    /// <summary>
    /// The award string is comma separated, so "a,b" gives a count of 2; with one or two entries
    /// the content pivot is centred so the few cells sit in the middle.
    /// </summary>
    private void Init(string awardList) {
        award = awardList;
        string[] items = award.Split(new char[]{','});
        int count = items.Length;
        if (count <= 2) {
            rtfContent.pivot = new UnityEngine.Vector2(0.5f, 0.5f);
        }
        // Each cell object the list creates is passed to tipVoCB1, which reparents its CommonCell
        // before display.
        cellAwardList.newObjCB = new System.Action<UnityEngine.GameObject, CommonCell, int>(tipVoCB1);
        cellAwardList.OnClickCell = new System.Action<CommonCell>(onClockCell);
        cellAwardList.setData(award, ',', true, true, true);
    }
    private void onClockCell(CommonCell _cell) {
    }
    /// <summary>
    /// The cell object must have a child named contParent, because Find returns null otherwise; the
    /// cell is reparented with worldPositionStays false so it keeps its local layout.
    /// </summary>
    private void tipVoCB1(UnityEngine.GameObject cellObj, CommonCell cell, int index) {
        UnityEngine.Transform contParent = cellObj.transform.Find("contParent");
        contParent.gameObject.SetActive(true);
        cell.transform.SetParent(contParent, false);
    }
    /// <summary>
    /// Opens the view on the front canvas with the award string as payload; that payload is what
    /// OnBeforeEnter later reads back.
    /// </summary>
    public static void Show(string data) {
        if (instance != null) {
            return;
        }
        UIViewSwitcher.LoadToState(UIController.instance.canvasFront.transform, "TipMonsterAward", ViewState.Show, data, true, false, false, null, false);
    }
    public void OnClose() {
        MainController.CloseUI("TipMonsterAward", false);
    }
    private void OnDestroy() {
        instance = null;
    }
}
/// <summary>
/// Takes a list of opened functions as data and shows one button at a time; each allowed close
/// click advances to the next entry, and when the list is empty the view hides and fires follow-up
/// tips.
/// </summary>
public class TipOpenFunc : UIViewController<object> {
    [UnityEngine.SerializeField]
    private UnityEngine.GameObject funcBtnRes;
    [UnityEngine.SerializeField]
    private UnityEngine.GameObject BtnParent;
    [UnityEngine.SerializeField]
    private LayoutMiddle layoutMiddle;
    [UnityEngine.SerializeField]
    private UnityEngine.GameObject Eff;
    [UnityEngine.SerializeField]
    private UnityEngine.AudioClip soundEff;
    private System.Collections.Generic.List<Base_openFunc> list;
    private BtnFuncCell currFuncBtn;
    private Base_openFunc currVo;
    private bool isCanClick;
    public static TipOpenFunc instance;
    /// <summary>
    /// Progress marker set between operations so an exception in UpdateUI reports how far it got;
    /// UpdateUI and showBtn use values 0 to 13.
    /// </summary>
    private int step;
    public TipOpenFunc() {
    }
    protected override void Awake() {
        instance = this;
        base.Awake();
    }
    private void Start() {
    }
    public override void UpdateUI() {
        try {
            base.UpdateUI();
            if (data != null) {
                step = 0;
                // Data of any other type yields a null list, so showBtn returns at once and only
                // the layout step runs.
                list = data as System.Collections.Generic.List<Base_openFunc>;
                step = 1;
                showBtn();
                step = 12;
                layoutMiddle.setLayVH();
                step = 13;
            }
        } catch (System.Exception) {
            Server.SocketServer.ReportErr(string.Concat(new object[]{"功能开启又出问题了:lv", DataPort.user.data.lv, " step:", step}));
            UIViewSwitcher.LoadToState(null, "TipOpenFunc", ViewState.Hide, null, false, false, false, null, false);
        }
    }
    /// <summary>
    /// Consumes the head of the list on each call, so a list of three functions shows three buttons
    /// across three calls and is empty afterwards.
    /// </summary>
    private void showBtn() {
        if (list == null || list != null && list.Count == 0) {
            return;
        }
        step = 2;
        // Only one button exists at a time; the previous one is destroyed before the next is
        // created.
        if (currFuncBtn != null) {
            UnityEngine.Object.Destroy(currFuncBtn.gameObject);
        }
        step = 3;
        // Deactivating and then reactivating the effect object makes components that start on
        // enable replay for each new function.
        Eff.gameObject.SetActive(false);
        step = 4;
        Eff.gameObject.SetActive(true);
        step = 5;
        currFuncBtn = UnityEngine.Object.Instantiate<UnityEngine.GameObject>(funcBtnRes).gameObject.GetComponent<BtnFuncCell>();
        step = 6;
        currFuncBtn.transform.SetParent(BtnParent.transform, false);
        step = 7;
        currFuncBtn.gameObject.SetActive(true);
        step = 8;
        currFuncBtn.setIco(list[0]);
        step = 9;
        currVo = list[0];
        step = 10;
        // RemoveAt mutates the list passed in as data, so the caller's list shrinks as entries are
        // shown.
        list.RemoveAt(0);
        step = 11;
        M.BaseINetSingleton<M.Common.SoundManager>.I.PlayKeySound2D(soundEff);
    }
    /// <summary>
    /// Click handling stays locked until this is called while a button exists; OnClickClose ignores
    /// clicks before then.
    /// </summary>
    public void animPlayComp() {
        if (currFuncBtn == null) {
            return;
        }
        isCanClick = true;
    }
    private void moveToEnd() {
        currFuncBtn.gameObject.SetActive(false);
        // With entries left, clicks are locked again until animPlayComp runs for the new button.
        if (list.Count > 0) {
            isCanClick = false;
            showBtn();
            return;
        }
        DataPort.redMessage.UpdateAll();
        UIViewSwitcher.LoadToState(null, "TipOpenFunc", ViewState.Hide, null, false, false, false, null, false);
        // A power rise recorded since the stored old value triggers the power-up view.
        if (UpDatePower.powerOld < User_pet.UserFightPower) {
            DataPort.tip.ViewPowerUp(null, null);
        }
        // The level-up callback runs once and is then cleared so a later close does not run it
        // again.
        if (Tip_TeamLvUp.lvUpCallBack != null) {
            Tip_TeamLvUp.lvUpCallBack.Invoke();
            Tip_TeamLvUp.lvUpCallBack = null;
        }
        // Resumes a power tip that newObj created hidden while this panel was active.
        if (isShowPower && TipPowerUpV2.instance != null) {
            TipPowerUpV2.instance.goOnPlay();
        }
        DataPort.redMessage.UpdateMessageByName("all", null);
        WeakTip.onClickBtnNext(base.gameObject, "TipOpenFunc");
        Teach.ShowHideFinger(true);
    }
    public void OnClickClose() {
        if (!isCanClick) {
            return;
        }
        moveToEnd();
    }
    private void OnDestroy() {
        isShowPower = true;
        instance = null;
    }
    /// <summary>
    /// Static switch that gates resuming the power tip in moveToEnd; OnDestroy sets it back to
    /// true.
    /// </summary>
    public static bool isShowPower = true;
}
/// <summary>
/// Message panel instantiated on demand from a resource prefab; static fields carry the text,
/// callback and button visibility from showTip to the instance.
/// </summary>
public class TipPanel : UnityEngine.MonoBehaviour {
    public UnityEngine.UI.Text infoText;
    public UnityEngine.GameObject comfireBtn;
    private static string infoStr;
    private static System.Action func;
    private static TipPanel _instance;
    public TipPanel() {
    }
    /// <summary>
    /// Created lazily; after closeUI clears _instance, the next access loads and instantiates a
    /// fresh panel.
    /// </summary>
    public static TipPanel Instance {
        get {
            if (_instance == null) {
                UnityEngine.GameObject prefab = UnityEngine.Resources.Load<UnityEngine.GameObject>("prefab/FuncModule/tipPanel");
                _instance = UnityEngine.Object.Instantiate<UnityEngine.GameObject>(prefab).GetComponent<TipPanel>();
            }
            return _instance;
        }
    }
    /// <summary>
    /// Calling this while a panel is open reuses it, overwriting the text and replacing any pending
    /// callback.
    /// </summary>
    public static void showTip(string info, System.Action _func = null, bool _isShowBtn = true) {
        infoStr = info;
        func = _func;
        isShowBtn = _isShowBtn;
        Instance.setPro();
    }
    private void setPro() {
        infoText.text = infoStr;
        comfireBtn.SetActive(isShowBtn);
    }
    /// <summary>
    /// Plays a click sound if the sound manager exists, runs the stored callback once, clears the
    /// static state and destroys the panel.
    /// </summary>
    public void closeUI() {
        if (SoundManage.single != null) {
            SoundManage.single.PlaySoundEF(SoundManage.NAME_EF_CLICK);
        }
        if (func != null) {
            func.Invoke();
        }
        func = null;
        _instance = null;
        UnityEngine.Object.Destroy(base.gameObject);
    }
    private static bool isShowBtn = true;
}
/// <summary>
/// Detail card that accepts an owned pet (User_pet) or a base definition (Base_pet) as data and
/// fills base info, stats and equipped skill icons.
/// </summary>
public class TipPet : UIViewController<object> {
    [UnityEngine.SerializeField]
    private HeroCard card;
    [UnityEngine.SerializeField]
    private UnityEngine.UI.Text txtBase;
    [UnityEngine.SerializeField]
    private UnityEngine.UI.Text txtProp;
    [UnityEngine.SerializeField]
    private TMPro.TextMeshProUGUI txtInfo;
    [UnityEngine.SerializeField]
    private UnityEngine.GameObject prefabSkillIcon;
    [UnityEngine.SerializeField]
    private UnityEngine.GameObject prefabSkillIconMystery;
    [UnityEngine.SerializeField]
    private UnityEngine.Transform skillCon;
    private Base_pet basePet;
    private bool isOpeningTipBrief;
    public TipPet() {
    }
    public override void UpdateUI() {
        WeakTip.onClickBtnNext(base.gameObject, "TipPetPanel");
        // Exact type comparison: a subclass of either type matches neither branch and nothing is
        // filled; data must be non-null.
        if (data.GetType() == typeof(User_pet)) {
            User_pet userPet = data as User_pet;
            card.UserPet = userPet;
            UpdateUIProperty(userPet.Property);
            UpdateUIBasePet(userPet.BasePet);
            UpdateUISkills(userPet.Skills);
        } else if (data.GetType() == typeof(Base_pet)) {
            Base_pet pet = data as Base_pet;
            card.BasePet = pet;
            Property property = new Property(pet, false, false);
            UpdateUIProperty(property);
            UpdateUIBasePet(pet);
            // Builds placeholder skills from the base definition with indices starting at 1, so
            // three base skills get indices 1, 2 and 3.
            System.Collections.Generic.List<User_skill> skills = new System.Collections.Generic.List<User_skill>();
            int index = 1;
            foreach (Base_skill baseSkill in pet.skills) {
                User_skill userSkill = new User_skill(1, pet.id, baseSkill.id, index++);
                skills.Add(userSkill);
            }
            UpdateUISkills(skills);
        }
    }
    private void UpdateUIBasePet(Base_pet bPet) {
        basePet = bPet;
        // Career and quality numbers are mapped to label keys through num2str, then localised.
        string careerKey = DataPort.num2str.GetData(ENumber2String.CAREER, bPet.career);
        string qualityKey = DataPort.num2str.GetData(ENumber2String.QUALITY, bPet.quality);
        txtBase.text = Language.Get(113, null, '#') + ": " + LanguageKit.GetLabel(careerKey) + "\n" + Language.Get(114, null, '#') + ": " + LanguageKit.GetLabel(qualityKey);
        txtInfo.text = LanguageKit.GetLabel(bPet.info);
    }
    private void UpdateUIProperty(Property prop) {
        // Four stats, one per line, each formatted with Obj2StringNumber using -1 as its second
        // argument.
        txtProp.text = Property.GetFieldName(PropertyField.Hp) + ": " + Func.Obj2StringNumber(prop.hp, -1) + "\n" + Property.GetFieldName(PropertyField.Attack) + ": " + Func.Obj2StringNumber(prop.attack, -1) + "\n" + Property.GetFieldName(PropertyField.PDef) + ": " + Func.Obj2StringNumber(prop.pDef, -1) + "\n" + Property.GetFieldName(PropertyField.MDef) + ": " + Func.Obj2StringNumber(prop.mDef, -1);
    }
    /// <summary>
    /// Only skills with equip above zero get an icon; mystery-type skills use their own prefab, and
    /// icons are added under skillCon.
    /// </summary>
    private void UpdateUISkills(System.Collections.Generic.List<User_skill> skills) {
        foreach (User_skill skill in skills) {
            if (skill.equip > 0) {
                UnityEngine.Transform iconTransform = skill.BSkill.type == (int)SkillType.Mystery ? UnityEngine.Object.Instantiate<UnityEngine.GameObject>(prefabSkillIconMystery).transform : UnityEngine.Object.Instantiate<UnityEngine.GameObject>(prefabSkillIcon).transform;
                iconTransform.SetParent(skillCon, false);
                iconTransform.localScale = UnityEngine.Vector3.one;
                HeroSkillIcon skillIcon = iconTransform.GetComponent<HeroSkillIcon>();
                skillIcon.UserSkill = skill;
                // Dragging is off; pressing an icon shows its brief tip and releasing hides it.
                skillIcon.CanDrag(false);
                skillIcon.onPointerDownIcon = new System.Action<HeroSkillIcon>(OnPointDownSkillIcon);
                skillIcon.onPointerUpIcon = new System.Action<HeroSkillIcon>(OnPointUpSkillIcon);
            }
        }
    }
    /// <summary>
    /// The flag keeps a held press from opening more than one brief view.
    /// </summary>
    private void OnPointDownSkillIcon(HeroSkillIcon sIcon) {
        if (!isOpeningTipBrief) {
            User_skill skill = sIcon.UserSkill;
            string info = skill.Info;
            TipBriefVO briefVo = new TipBriefVO(skill.BSkill.name, info, sIcon.transform.position);
            DataPort.tip.ViewBriefShow(briefVo);
            isOpeningTipBrief = true;
        }
    }
    /// <summary>
    /// basePet is set by UpdateUIBasePet, so UpdateUI must have run first; an unowned pet with id
    /// 1001 yields the key "pf_1001:0".
    /// </summary>
    public void OnClickGetWay() {
        UIViewSwitcher.SetState("TipPet", ViewState.Hide, null, false, false, false, null);
        User_pet userPet = DataPort.pet.GetUserPetPID(basePet.id);
        int cardValue = 0;
        if (userPet != null) {
            cardValue = userPet.card;
        }
        string tipKey = "pf_" + basePet.id + ":" + cardValue;
        DataPort.tip.ShowTipAll(tipKey);
    }
    private void OnPointUpSkillIcon(HeroSkillIcon sIcon) {
        isOpeningTipBrief = false;
        DataPort.tip.ViewBriefHide();
    }
    /// <summary>
    /// Resets the pressed flag and hides the brief view by its state key instead of through
    /// DataPort.tip.
    /// </summary>
    private void HideTipBrief() {
        isOpeningTipBrief = false;
        UIViewSwitcher.SetState("TipBrief", ViewState.Hide, null, false, false, false, null);
    }
    public void OnClickClose() {
        MainController.CloseUI("TipPet", false);
    }
}
/// <summary>
/// Animated fight-power gain: setData records the gain over UpDatePower.powerOld, init counts the
/// added part down to zero while the total rises, then a hide animation plays and the object
/// destroys itself.
/// </summary>
public class TipPowerUpV2 : UnityEngine.MonoBehaviour {
    [UnityEngine.SerializeField]
    private TMPro.TextMeshProUGUI txt_powerTotal;
    [UnityEngine.SerializeField]
    private LayoutMiddleGUI layOutMiddle;
    [UnityEngine.SerializeField]
    private UnityEngine.Animator anim;
    [UnityEngine.SerializeField]
    private UnityEngine.AudioClip sound;
    [UnityEngine.SerializeField]
    private UnityEngine.AudioClip sound2;
    /// <summary>
    /// Gain and previous total captured by setData; len is the tween's start value and equals the
    /// gain.
    /// </summary>
    private int powerAdd;
    private int powerOld;
    private int powerTotalLength;
    private int powerAddLength;
    private int len;
    public static TipPowerUpV2 instance;
    private static UnityEngine.GameObject tipRES;
    public TipPowerUpV2() {
    }
    private void Awake() {
    }
    /// <summary>
    /// newObj calls setData straight after instantiation, so the values are set before Start; if
    /// newObj deactivated the object, Start and the animation wait until goOnPlay reactivates it.
    /// </summary>
    private void Start() {
        init();
    }
    private void init() {
        txt_powerTotal.text = Func.Obj2StringNumber(powerOld, -1) + " + <color=#00ffff>" + Func.Obj2StringNumber(powerAdd, -1) + "</color>";
        // Tweens from len down to 0, with valueUpData called on updates and valueToEnd at the end;
        // a gain of 80 uses 0.5 for the duration argument, a gain of 500 uses 1.
        Func.TweenValueTo(base.gameObject, len, 0f, len <= 100 ? 0.5f : 1f, 1.3f, "valueUpData", "valueToEnd");
        anim.PlayInFixedTime("TipShow", 0, 0f);
        // Both delayed sounds depend only on sound being set, even though the second plays sound2.
        if (sound != null) {
            base.Invoke("delayPlaySound", 0.6f);
            base.Invoke("delayPlaySound2", 1.3f);
        }
    }
    private void delayPlaySound() {
        M.BaseINetSingleton<M.Common.SoundManager>.I.PlayKeySound2D(sound);
    }
    private void delayPlaySound2() {
        M.BaseINetSingleton<M.Common.SoundManager>.I.PlayKeySound2D(sound2);
    }
    /// <summary>
    /// With a stored old value of 1000 and current power 1250, powerAdd is 250; the stored old
    /// value then becomes 1250, so TipOpenFunc's later comparison sees no rise.
    /// </summary>
    public void setData() {
        instance = this;
        powerAdd = User_pet.UserFightPower - UpDatePower.powerOld;
        powerOld = UpDatePower.powerOld;
        UpDatePower.powerOld = User_pet.UserFightPower;
        powerTotalLength = powerOld.ToString().Length;
        powerAddLength = powerAdd.ToString().Length;
        txt_powerTotal.text = Func.Obj2StringNumber(powerOld, -1) + " + 0";
        len = powerAdd;
    }
    private System.Collections.IEnumerator delayEnd() {
        yield return new UnityEngine.WaitForSeconds(1.3f);
        valueToEnd();
    }
    /// <summary>
    /// The tween value is the gain still to transfer: with 1000 old, 250 gain and value 100 the
    /// text shows 1150 plus 100, and at value 0 it shows 1250 plus 0.
    /// </summary>
    private void valueUpData(float value) {
        txt_powerTotal.text = Func.Obj2StringNumber(powerOld + (powerAdd - (int)value), -1) + " + <color=#00ffff>" + Func.Obj2StringNumber((int)value, -1) + "</color>";
    }
    /// <summary>
    /// EventHide runs 1.3 seconds after the hide animation starts.
    /// </summary>
    private void valueToEnd() {
        anim.PlayInFixedTime("TipHide", 0, 0f);
        base.Invoke("EventHide", 1.3f);
    }
    /// <summary>
    /// Only activates an inactive tip; an active one is left untouched.
    /// </summary>
    public void goOnPlay() {
        if (base.gameObject != null) {
            if (base.gameObject.activeSelf) {
                return;
            }
            base.gameObject.SetActive(true);
        }
    }
    /// <summary>
    /// Any existing tip is destroyed first; the prefab is cached statically and loaded
    /// asynchronously only when the bundle asset is not yet available.
    /// </summary>
    public static void ShowTip(UnityEngine.Transform _parent) {
        if (instance != null) {
            UnityEngine.Object.Destroy(instance.gameObject);
        }
        if (tipRES == null) {
            tipRES = LoadManager.GetBundleAsset<UnityEngine.GameObject>("town/ui", "TipPowerUpV2");
            if (tipRES == null) {
                // The callback captures _parent and instantiates once the bundle has loaded.
                AppLoad.LoadAsset("town/ui", "TipPowerUpV2", new System.Action(() => {
                    tipRES = LoadManager.GetBundleAsset<UnityEngine.GameObject>("town/ui", "TipPowerUpV2");
                    newObj(_parent);
                } ));
            } else {
                newObj(_parent);
            }
        } else {
            newObj(_parent);
        }
    }
    /// <summary>
    /// The tip starts hidden when the team level-up or open-function panel is active, leaving
    /// TipOpenFunc to resume it.
    /// </summary>
    private static void newObj(UnityEngine.Transform _parent) {
        UnityEngine.GameObject tipObj = UnityEngine.Object.Instantiate<UnityEngine.GameObject>(tipRES);
        tipObj.transform.SetParent(_parent, false);
        tipObj.GetComponent<TipPowerUpV2>().setData();
        UIView teamLvUpPanel = UIViewManager.FindPanel("TipTeamLvUp");
        UIView openFuncPanel = UIViewManager.FindPanel("TipOpenFunc");
        if (teamLvUpPanel != null && teamLvUpPanel.gameObject.activeSelf || openFuncPanel != null && openFuncPanel.gameObject.activeSelf) {
            tipObj.gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// Cancelling pending Invokes stops the delayed sounds from firing on a destroyed object.
    /// </summary>
    public void EventHide() {
        base.CancelInvoke();
        UnityEngine.Object.Destroy(base.gameObject);
    }
    private void OnDestroy() {
        instance = null;
    }
}
/// <summary>
/// Input for TipProperty; the order of propertyfield decides which text row shows which value.
/// </summary>
public class TipPropertyVo {
    public Property propData;
    public bool animationPlay;
    public string color = "#ffffff";
    /// <summary>
    /// TipProperty indexes its text arrays by position here, so they need at least as many entries
    /// as this array.
    /// </summary>
    public PropertyField[] propertyfield = new PropertyField[]{PropertyField.Hp, PropertyField.Attack, PropertyField.PDef, PropertyField.MDef, PropertyField.CritDamageRate, PropertyField.CritReductionRate};
    public TipPropertyVo() {
    }
}
/// <summary>
/// Panel that slides vertically between two y stops and lists property names and values.
/// </summary>
public class TipProperty : UIViewController<TipPropertyVo> {
    [UnityEngine.SerializeField]
    private UnityEngine.UI.Text[] txtProperty;
    [UnityEngine.SerializeField]
    private UnityEngine.UI.Text[] txtPropertyName;
    [UnityEngine.SerializeField]
    private UnityEngine.Animator[] txtAnimator;
    [UnityEngine.SerializeField]
    private UnityEngine.GameObject main;
    [UnityEngine.SerializeField]
    private UnityEngine.GameObject mainNon;
    private UnityEngine.Vector3 targetPosition;
    public bool isPlay = true;
    /// <summary>
    /// target[0] is the stop for downward movement (direction -1), target[1] for upward movement
    /// (direction 1).
    /// </summary>
    private int[] target = new int[]{-255, 0};
    private int direction = -1;
    /// <summary>
    /// Step per Update call, so the speed depends on frame rate: from 0 to -255 takes 12 steps to
    /// -240 and a 13th that clamps to -255.
    /// </summary>
    private float tween = 20f;
    public TipProperty() {
    }
    private void Start() {
    }
    private void Update() {
        if (!isPlay) {
            return;
        }
        UnityEngine.Vector3 pos = base.transform.localPosition;
        float y = 0f;
        switch (direction) {
        case -1:
            y = pos.y - tween;
            // Clamps to the stop, writes the final position and sets direction to 0 so the write
            // below is skipped.
            if (y <= target[0]) {
                y = target[0];
                base.transform.localPosition = new UnityEngine.Vector3(pos.x, y, pos.z);
                direction = 0;
            }
            break;
        case 0:
            break;
        case 1:
            y = pos.y + tween;
            if (y >= target[1]) {
                y = target[1];
                base.transform.localPosition = new UnityEngine.Vector3(pos.x, y, pos.z);
                direction = 0;
            }
            break;
        }
        if (direction != 0) {
            base.transform.localPosition = new UnityEngine.Vector3(pos.x, y, pos.z);
        }
    }
    public override void UpdateUI() {
        base.UpdateUI();
        for (int i = 0; i < Data.propertyfield.Length; i++) {
            // Defaults used when a field has no case below: the row shows the Hp name with hp
            // formatted as "f0".
            PropertyField field = PropertyField.Hp;
            string valueText = Data.propData.hp.ToString("f0");
            switch (Data.propertyfield[i]) {
            case PropertyField.Hp:
                field = PropertyField.Hp;
                valueText = Func.Obj2StringNumber(Data.propData.hp, 0);
                break;
            case PropertyField.Attack:
                field = PropertyField.Attack;
                valueText = Func.Obj2StringNumber(Data.propData.attack, 0);
                break;
            case PropertyField.PDef:
                field = PropertyField.PDef;
                valueText = Func.Obj2StringNumber(Data.propData.pDef, 0);
                break;
            case PropertyField.MDef:
                field = PropertyField.MDef;
                valueText = Func.Obj2StringNumber(Data.propData.mDef, 0);
                break;
            case PropertyField.AdditionalDamage:
                field = PropertyField.AdditionalDamage;
                // Percent with one decimal, spaces removed because some cultures put a space
                // before the sign; 0.125 becomes "12.5%".
                valueText = Data.propData.additionalDamage.ToString("p1").Replace(" ", string.Empty);
                break;
            case PropertyField.DamageReduction:
                field = PropertyField.DamageReduction;
                valueText = Data.propData.damageReduction.ToString("p1").Replace(" ", string.Empty);
                break;
            case PropertyField.CritDamageRate:
                field = PropertyField.CritDamageRate;
                valueText = Data.propData.critDamageRate.ToString("p1").Replace(" ", string.Empty);
                break;
            case PropertyField.CritReductionRate:
                field = PropertyField.CritReductionRate;
                valueText = Data.propData.critReductionRate.ToString("p1").Replace(" ", string.Empty);
                break;
            }
            txtPropertyName[i].text = Property.GetFieldName(field) + ":";
            txtProperty[i].text = valueText;
        }
        // Every animator plays either the ride text animation or the empty state, depending on the
        // flag.
        foreach (UnityEngine.Animator animator in txtAnimator) {
            if (Data.animationPlay) {
                animator.Play("RideTextAnimation");
            } else {
                animator.Play("Empty");
            }
        }
    }
    /// <summary>
    /// The array replaces the stops and must have at least two elements, as Update reads indices 0
    /// and 1.
    /// </summary>
    public void SetTarget(int[] target) {
        this.target = target;
    }
    /// <summary>
    /// Use -1 to move down, 1 to move up and 0 to stop; other values leave the panel still.
    /// </summary>
    public void setDirection(int value) {
        direction = value;
    }
    /// <summary>
    /// main and mainNon are always set to opposite states.
    /// </summary>
    public void SetVisible(bool value) {
        main.SetActive(value);
        mainNon.SetActive(!value);
    }
}
/// <summary>
/// Ride detail view: icon cell, name, whether the ride is owned, parsed properties, and the ride
/// skill with the ride description.
/// </summary>
public class TipRide : UIViewController<Base_ride> {
    [UnityEngine.SerializeField]
    private UnityEngine.Transform conComCell;
    [UnityEngine.SerializeField]
    private TMPro.TextMeshProUGUI txtName;
    [UnityEngine.SerializeField]
    private TMPro.TextMeshProUGUI txtProp;
    [UnityEngine.SerializeField]
    private TMPro.TextMeshProUGUI txtInfo;
    [UnityEngine.SerializeField]
    private TMPro.TextMeshProUGUI txtProcess;
    private CommonCell cell;
    public TipRide() {
    }
    public override void UpdateUI() {
        base.UpdateUI();
        // The created cell is released in OnDestroy.
        cell = CommonCell.Create(conComCell, data);
        txtName.text = data.name;
        txtProcess.text = DataPort.ride.IsContainRideId(data.id) ? Language.Get(121, null, '#') : Language.Get(122, null, '#');
        Property property = new Property();
        property.InitValueFromJson(data.property, string.Empty, false, false);
        // With num 2, two entries go on each line: ["A:1","B:2","C:3"] gives "A:1      B:2
        // \nC:3      ".
        txtProp.text = formatText(property.ToStringArray(":", false), 0, 2, "      ");
        // The ride skill is built for the current role with index 5 so its Info text can be shown.
        User_skill skill = new User_skill(1, DataPort.user.data.roleId, data.skillId, 5);
        txtInfo.text = Language.Get(115, null, '#') + ":" + skill.Info + "。\n" + LanguageKit.GetLabel(data.info) + string.Empty;
    }
    /// <summary>
    /// Appends the separator after every entry and a newline after every num-th entry; num must not
    /// be zero, as the modulo would throw.
    /// </summary>
    private string formatText(string[] data, int direction, int num, string rowSplitstring) {
        string result = string.Empty;
        for (int i = 0; i < data.Length; i++) {
            result = result + data[i] + rowSplitstring + ((i + 1) % num == 0 ? "\n" : string.Empty);
        }
        return result;
    }
    private void OnDestroy() {
        if (cell != null) {
            cell.Clear();
        }
    }
    public void OnClickClose() {
        MainController.CloseUI("TipRide", false);
    }
}
/// <summary>
/// Ride-egg reveal: shows an effect until closed, then swaps in a tween object that scales and
/// flies toward the menu button point before the view destroys itself; WeakTip is hidden while it
/// is shown.
/// </summary>
public class TipRideEgg : UnityEngine.MonoBehaviour {
    [UnityEngine.SerializeField]
    private UnityEngine.UI.Image closeBG;
    [UnityEngine.SerializeField]
    private UnityEngine.GameObject eggFxRES;
    [UnityEngine.SerializeField]
    private UnityEngine.GameObject eggFxCont;
    [UnityEngine.SerializeField]
    private UnityEngine.GameObject eggTweenRES;
    [UnityEngine.SerializeField]
    private UnityEngine.Transform eggTweenCont;
    private UnityEngine.GameObject eggFX;
    private UnityEngine.GameObject eggTween;
    private UnityEngine.Vector2 pointTo;
    private static TipRideEgg instance;
    public TipRideEgg() {
    }
    /// <summary>
    /// Awake sets the instance and creates the effect so Start can parent it.
    /// </summary>
    private void Awake() {
        instance = this;
        if (eggFX == null) {
            eggFX = UnityEngine.Object.Instantiate<UnityEngine.GameObject>(eggFxRES);
        }
    }
    private void Start() {
        if (eggFX != null) {
            eggFX.transform.SetParent(eggFxCont.transform, false);
            eggFX.transform.localPosition = new UnityEngine.Vector3(0f, 0f, 0f);
            eggFX.transform.localScale = new UnityEngine.Vector3(71f, 71f, 22f);
            Func.SetGameObjectLayer(eggFX, 12);
        }
    }
    /// <summary>
    /// Once eggTween exists further clicks are ignored, so the fly-out runs only once.
    /// </summary>
    public void onClickClose() {
        if (eggTween != null) {
            return;
        }
        UnityEngine.Object.Destroy(eggFX.gameObject);
        eggTween = UnityEngine.Object.Instantiate<UnityEngine.GameObject>(eggTweenRES);
        eggTween.transform.localPosition = new UnityEngine.Vector3(0f, 0f, 0f);
        eggTween.transform.SetParent(eggTweenCont, false);
        Func.SetGameObjectLayer(eggTween, 12);
        // Target point is looked up by key and logged.
        pointTo = MainPoints.instances.getPoint("BtnMenu_Click");
        UnityEngine.MonoBehaviour.print(pointTo);
        // The container grows to double size, then after half a second tweenTo shrinks it to 0.9
        // while it moves.
        eggTweenCont.localScale = new UnityEngine.Vector3(2f, 2f, 1f);
        base.Invoke("tweenTo", 0.5f);
    }
    private void tweenTo() {
        UnityEngine.RectTransform rect = eggTweenCont.GetComponent<UnityEngine.RectTransform>();
        DG.Tweening.ShortcutExtensions.DOScale(rect, new UnityEngine.Vector3(0.9f, 0.9f, 1f), 1.5f);
        // Scale and move both last 1.5 seconds; completion of the move starts removal.
        DG.Tweening.TweenSettingsExtensions.OnComplete<DG.Tweening.Tweener>(DG.Tweening.TweenSettingsExtensions.SetEase<DG.Tweening.Tweener>(DG.Tweening.ShortcutExtensions.DOLocalMove(rect, pointTo, 1.5f, false), DG.Tweening.Ease.OutCubic), new DG.Tweening.TweenCallback(() => {
            moveToEnd();
        } ));
    }
    /// <summary>
    /// Destroys the view 0.2 seconds after the move completes.
    /// </summary>
    private void moveToEnd() {
        base.Invoke("remove", 0.2f);
    }
    private void @remove() {
        UnityEngine.Object.Destroy(base.gameObject);
    }
    /// <summary>
    /// Restores WeakTip visibility whenever the view goes away.
    /// </summary>
    private void OnDestroy() {
        instance = null;
        if (WeakTip.instances != null) {
            WeakTip.instances.setVisible(true);
        }
    }
    /// <summary>
    /// The instance check sits inside the load callback, after loading, since Awake sets it when
    /// the first copy is instantiated.
    /// </summary>
    public static void Show() {
        string str = "TipRideEgg";
        AppLoad.LoadAsset("town/ui", str, new System.Action(() => {
            if (instance != null) {
                return;
            }
            if (WeakTip.instances != null) {
                WeakTip.instances.setVisible(false);
            }
            UnityEngine.GameObject eggObj = LoadManager.GetBundleAsset<UnityEngine.GameObject>("town/ui", str);
            eggObj = UnityEngine.Object.Instantiate<UnityEngine.GameObject>(eggObj);
            eggObj.transform.SetParent(UIController.instance.canvasFront.transform, false);
        } ));
    }
}
/// <summary>
/// Grid of non-role heroes at or above the level read from the revive table, sorted by level then
/// quality; the chosen hero is passed to ResetHero.
/// </summary>
public class TipSelectHero : GridDataListController<User_pet> {
    [UnityEngine.SerializeField]
    private UnityEngine.RectTransform selectEff;
    private User_pet currSelectPet;
    public TipSelectHero() {
    }
    /// <summary>
    /// The template cell and selection effect start hidden; OnUpdateCell activates each cell.
    /// </summary>
    protected override void Awake() {
        base.Awake();
        selectEff.gameObject.SetActive(false);
        prefabCell.gameObject.SetActive(false);
    }
    protected override void OnBeforeShow() {
        base.OnBeforeShow();
        System.Collections.Generic.List<User_pet> allPets = DataPort.pet.GetAllUserPet();
        dataList = new System.Collections.Generic.List<User_pet>();
        // The row with id OPEN_HEROLV holds the minimum level in param: with "30", level 30 is
        // listed and 29 is not; param must parse as an integer.
        Base_revive revive = M.BaseISingleton<DB.DBManager>.I.DBH.SelectFirstDB<Base_revive>("base_revive", "id=" + Base_revive.OPEN_HEROLV, string.Empty);
        for (int i = 0; i < allPets.Count; i++) {
            if (allPets[i].lv >= int.Parse(revive.param) && !allPets[i].IsRole()) {
                dataList.Add(allPets[i]);
            }
        }
        dataList.Sort(new System.Comparison<User_pet>(sortPet));
        Reload();
    }
    protected override void OnUpdateCell(UnityEngine.RectTransform cell, int i) {
        base.OnUpdateCell(cell, i);
        ResetHeroCell heroCell = cell.GetComponent<ResetHeroCell>();
        cell.gameObject.SetActive(true);
        heroCell.setData(dataList[i], new System.Action<User_pet, UnityEngine.Transform>(selectPet));
    }
    private void UpdateUI() {
    }
    /// <summary>
    /// Moves the selection effect into the chosen cell and resets its anchored position to zero.
    /// </summary>
    private void selectPet(User_pet up, UnityEngine.Transform _cont) {
        currSelectPet = up;
        selectEff.transform.SetParent(_cont, true);
        selectEff.anchoredPosition = new UnityEngine.Vector2(0f, 0f);
        selectEff.gameObject.SetActive(true);
    }
    /// <summary>
    /// Higher level first, then higher quality: (50,q1), (40,q5), (40,q3) for three such pets;
    /// equal level and quality return 0.
    /// </summary>
    private int sortPet(User_pet petA, User_pet petB) {
        if (petA.lv > petB.lv) {
            return -1;
        }
        if (petA.lv < petB.lv) {
            return 1;
        }
        if (petA.lv == petB.lv) {
            if (petA.BasePet.quality > petB.BasePet.quality) {
                return -1;
            }
            if (petA.BasePet.quality < petB.BasePet.quality) {
                return 1;
            }
        }
        return 0;
    }
    /// <summary>
    /// Applies the selection only if a hero was picked and ResetHero exists; closes in either case.
    /// </summary>
    public void OnClickEnter() {
        if (currSelectPet != null && ResetHero.Instance != null) {
            ResetHero.Instance.updataPetModle(currSelectPet);
        }
        OnClickClose();
    }
    public void OnClickClose() {
        MainController.CloseUI("TipSelectHero", false);
    }
    /// <summary>
    /// Shows the ResetHero model again when this picker is destroyed.
    /// </summary>
    public override void OnDestroy() {
        base.OnDestroy();
        if (ResetHero.Instance != null) {
            ResetHero.Instance.showHideModel(true);
        }
    }
}
/// <summary>
/// Settings for a simple dialog: title, content, centred alignment by default, whether to hide
/// cancel, and an optional cancel action.
/// </summary>
public class TipSimpleVo {
    public System.Action onCancel;
    public bool isHidCancel;
    public string title = string.Empty;
    public string content = string.Empty;
    public bool isEnter = true;
    public TMPro.TextAlignmentOptions align = TMPro.TextAlignmentOptions.Center;
    public TipSimpleVo() {
    }
}
