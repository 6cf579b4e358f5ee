/*
 * Drives the artifact screen, a carousel of up to four slots plus tab panels for the focused slot.
 * Awake loads the base artifact rows and the owned count. UpdateUI then names the focused slot,
 * greys the tabs when it is not owned and calls SelectTab. SelectTab feeds the property info and
 * the lazily created sub-panels, then refreshes the badge dots. Arrow clicks move the carousel
 * index and set a target angle that Update eases the spinner toward. Changes to DataPort.artifact
 * re-enter the same path through OnValueChanged while needUpdate is true. OnDestroy unsubscribes
 * and clears the static instance.
 */
using GM;
using System;
using System.Collections;
using System.Collections.Generic;
using DarkTonic.MasterAudio;
using LitJson;
using M;
using DORVILIO;
using DORVILIO.Walk;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class SuperEquipController : MonoBehaviour
{
    [SerializeField] private Transform spinner;
    [SerializeField] private HeroPropertyInfoController heroPropertyInfoController;
    [SerializeField] private Sprite[] sprits;
    /// <summary>
    /// Indexed by the carousel index 0 to 4, so it needs five entries, while superEquipRen is only
    /// read for slots 0 to 3.
    /// </summary>
    [SerializeField] private RectTransform[] rectSuperEquip;
    [SerializeField] private SpriteRenderer[] superEquipRen;
    [SerializeField] private Animator[] superEquipAni;
    [SerializeField] private GameObject parentObj;
    [SerializeField] private TextMeshProUGUI txtName;

    [SerializeField] private TabController tabController;

    [SerializeField] private GameObject hideTab;

    [SerializeField] private GameObject effSuperEquipSoulUp;
    [SerializeField] private GameObject effSuperEquipSoulUpSp;
    [SerializeField] private GameObject effSuperEquipSoulUpSpText;
    [SerializeField] private GameObject superEquipWishObj;
    [SerializeField] private GameObject superEquipActivityObj;
    [SerializeField] private GameObject superEquipSoulObj;
    [SerializeField] private GameObject[] superEquipSoulObj_new;
    [SerializeField] private GameObject[] superEquipWishObj_new;
    [SerializeField] private SuperEquipPropertyInfo superEquipPropertyInfo;

    /// <summary>
    /// Tab number used by SelectTab: 1 shows the property info, 2 the panel built from
    /// superEquipActivityObj, 3 the soul panel and 4 the wish panel; in UpdateUI the tabController
    /// index runs one lower.
    /// </summary>
    private int selectTabIndex = 1;

    private SuperEquipADController superEquipAD;
    private SuperEquipSoul superEquipSoul;
    private SuperEquipWishBaseController superEquipWish;

    /// <summary>
    /// Points at the most recent Awake and is reset to null in OnDestroy.
    /// </summary>
    public static SuperEquipController instance = null;
    /// <summary>
    /// Target z angle for Update's easing; -1 means no rotation is pending, and every real target
    /// taken from pos is 0 or more.
    /// </summary>
    private float rotTarZ = -1f;
    /// <summary>
    /// Spinner angle per carousel index; index 0 (359) and index 4 (0) both show slot 0, reached
    /// from slot 1 and from slot 3 respectively.
    /// </summary>
    private int[] pos = { 359, 270, 180, 90, 0 };

    /// <summary>
    /// Carousel position, kept in 0..4 by the arrow handlers.
    /// </summary>
    private int index = 0;
    private List<Base_artifact> listArt = new List<Base_artifact>();
    private Vector3 initScale = new Vector3(1f, 1f, 1f);
    private Vector3 bigScale = new Vector3(1.4f, 1.4f, 1f);

    private Color initColor = new Color(1f, 1f, 1f, 1f);
    private Color backColor = new Color(120.0f / 255.0f, 85.0f / 255.0f, 85.0f / 255.0f, 255.0f / 255.0f);
    /// <summary>
    /// True until the first UpdateUI finishes; only that call chooses the starting tab from the
    /// activity count.
    /// </summary>
    private bool isInit = true;
    private int selectIndex;
    private User_artifact selectArtifact;
    private int superEquipNum;
    [HideInInspector]
    public bool isUpdatePetFight = false;
    /// <summary>
    /// While false, OnValueChanged ignores artifact data changes, so the carousel and tabs keep
    /// their current state.
    /// </summary>
    public bool needUpdate = true;
    private static Action<JsonData> csp;
    private void Awake()
    {
        instance = this;
        UIController.instance.setCameraUIBackActive(true);
        // listArt and superEquipNum must be filled before UpdateUI, which compares the focused
        // slot against both.
        listArt = BaseISingleton<DB.DBManager>.I.DBH.SelectDB<Base_artifact>("base_artifact", "1", string.Empty);
        superEquipNum = DataPort.artifact.queueNotSort.Count;
        // Slot 0 starts enlarged because index starts at 0.
        rectSuperEquip[index].localScale = bigScale;

        UpdateUI();
        UpdateSuperEquipIcon();
        // Subscribed here and removed in OnDestroy; without the removal the data source would keep
        // calling this controller after it is destroyed.
        DataPort.artifact.onValueChanged += OnValueChanged;
        UpdateSuperEquipColor();

        ControllerNode.onOpenUI("SuperEquip");

        // 密咒界面优化进入监听
        if (selectTabIndex != 3)
        {
            // Runs after UpdateUI, so selectTabIndex already holds the starting tab; when that is
            // the soul tab (3) no init request is sent, and the response is ignored either way.
            SocketController.api("Artifact.init", null, (data) => { });
        }
    }

    private void Start()
    {
        StartCoroutine(SuperEquipAni());
        // Re-applies the tab that tabController currently holds, after UpdateUI in Awake switched
        // it.
        tabController.OnSwitchTab(tabController.CurrIndex);
    }

    [SerializeField]
    private GameObject[] redTab;
    [SerializeField]
    private UnityEngine.UI.Text txt_actOrDisk;
    [SerializeField]
    private GameObject[] reds;

    /// <summary>
    /// Staggered reveal: the first animator is enabled at once and each next one 0.2 seconds later,
    /// so four animators are all enabled after about 0.6 seconds.
    /// </summary>
    IEnumerator SuperEquipAni()
    {
        int i = 0;
        int curCount = superEquipAni.Length;
        while (i < curCount)
        {
            superEquipAni[i].enabled = true;
            i++;
            yield return new WaitForSeconds(0.2f);
        }
    }

    private void OnValueChanged()
    {
        if(needUpdate)
        {
            // Recount owned artifacts before UpdateUI, since its slot checks depend on the count;
            // the slot tint is not refreshed on this path.
            superEquipNum = DataPort.artifact.queueNotSort.Count;
            UpdateUI();
            UpdateSuperEquipIcon();
        }
    }

    /// <summary>
    /// Public entry to the same refresh as a data change, including the needUpdate gate.
    /// </summary>
    public void UpdateUIData()
    {
        OnValueChanged();
    }

    private void SetHideTab(bool isGrey)
    {
        // Disabling each Button stops clicks, and Func.SetGrey gives the group the greyed look;
        // unowned slots need both.
        var btns = hideTab.GetComponentsInChildren<Button>();
        foreach (var btn in btns)
        {
            btn.enabled = !isGrey;
        }

        Func.SetGrey(hideTab, isGrey);
    }

    private void UpdateUI()
    {
        // Index 4 is the wrap-around position of slot 0.
        selectIndex = index == 4 ? 0 : index;
        selectArtifact = null;
        // Three cases: an owned slot (below the owned count), a known but unowned slot (below the
        // base row count), or beyond both, shown as ????.
        if (selectIndex < superEquipNum)
        {
            SetHideTab(false);
            selectArtifact = DataPort.artifact.queueNotSort[selectIndex];
            // Level 1 shows the bare name; level 3 shows the name followed by +2.
            txtName.text = selectArtifact.BaseArtifact.name +
                           (selectArtifact.lv > 1 ? "+" + (selectArtifact.lv - 1) : string.Empty);
            if (isInit)
            {
                // Only on the first refresh: 8 or more activity picks the soul tab (tab control 2,
                // selectTabIndex 3), otherwise the activity tab (1, 2); later refreshes keep
                // whatever tab is open.
                int num = DataPort.artifact.GetActivityNum(selectArtifact.aid);
                if (num >= 8)
                {
                    tabController.OnSwitchTab(2);
                    selectTabIndex = 3;
                }
                else
                {
                    tabController.OnSwitchTab(1);
                    selectTabIndex = 2;
                }
            }

            SelectTab(selectTabIndex);
        }
        else if (selectIndex < listArt.Count)
        {
            txtName.text = string.Empty;
            SetHideTab(true);
            // Unowned slots always fall back to the property tab, with "0" passed on as the
            // property string.
            selectTabIndex = 1;
            tabController.OnSwitchTab(0);
            SelectTab(selectTabIndex, "0");
        }
        else
        {
            txtName.text = "????";
            SetHideTab(true);
            selectTabIndex = 1;
            tabController.OnSwitchTab(0);
            SelectTab(selectTabIndex, "0");
        }

        isInit = false;
    }

    public void UpdateCurRedStatus()
    {
        if (selectArtifact != null)
        {
            // reds[1] lights when the focused artifact passes the activity check or the disk
            // check.
            bool status1 = DataPort.artifact.IsCheckCurArtifactActivity(selectArtifact.aid);
            bool status2 = DataPort.artifact.IsArtifactDiskRed(selectArtifact.aid);
            bool status = (status1 || status2); //当前密咒活灵活现是否可一键激活
            UpdateRedActive(1, status);

            try
            {
                // redTab[1] lights on the first other owned artifact that passes any of the
                // combined checks, and the loop stops at that hit.
                List<User_artifact> artifactList = DataPort.artifact.queueNotSort.FindAll(d => d.aid != selectArtifact.aid);
                bool flag = false;
                var wishing = DataPort.artifact.GetUserArtifactWishOnWishing();
                var wished = DataPort.artifact.GetUserArtifactWishOnWished();
                foreach (User_artifact item in artifactList)
                {
                    if (DataPort.artifact.IsCheckCurArtifactActivity(item.aid) ||
                        DataPort.artifact.IsArtifactDiskRed(item.aid) || (wished != null && selectArtifact.aid == wished.BaseData.aid) ||
                        (wishing == null && DataPort.artifact.IsCanWish(item)))
                    {
                        flag = true;
                        break;
                    }
                }

                UpdateRedTabActive(1, flag);
                UpdateRedActive(3, ((wished != null && selectArtifact.aid == wished.BaseData.aid) || (wishing == null && DataPort.artifact.IsCanWish(selectArtifact))));
            }
            catch
            {

                // Any exception in this block clears only redTab[1]; reds[3] keeps whatever it
                // showed before.
                UpdateRedTabActive(1, false);
            }

            // reds[2] needs both the soul level check and soul activation, plus either the check
            // at 50 or the saved-soul check.
            bool soulMax = DataPort.artifact.IsCheckSoulMax(50f);
            bool soulSave = DataPort.artifact.IsCheckSoulSave();
            bool soulLvMax = DataPort.artifact.IsChectSoulLvMax(selectArtifact.aid);
            bool soulActived = DataPort.artifact.IsSoulActived(selectArtifact.aid);
            if (((soulMax && soulActived) || (soulSave && soulActived)) && soulLvMax)
            {
                UpdateRedActive(2, true);
            }
            else
            {
                UpdateRedActive(2, false);
            }
        }
        else
        {
            // No owned artifact in focus, so every badge this method drives is hidden.
            UpdateRedActive(1, false);
            UpdateRedTabActive(1, false);
            UpdateRedActive(2, false);
            UpdateRedActive(3, false);
        }
    }

    void UpdateRedMessage()
    {
        // Refreshes the artifact red-message entries, with the parent entry last.
        DataPort.redMessage.UpdateMessageByName("artifact/wish", null);
        DataPort.redMessage.UpdateMessageByName("artifact/upgrade", null);
        DataPort.redMessage.UpdateMessageByName("artifact/input", null);
        DataPort.redMessage.UpdateMessageByName("artifact/active", null);
        DataPort.redMessage.UpdateMessageByName("artifact", null);
    }
    /// <summary>
    /// The parameter is a slot in redTab and hides the carousel index field.
    /// </summary>
    public void UpdateRedTabActive(int index, bool value)
    {
        redTab[index].SetActive(value);
    }

    public void UpdateRedActive(int index, bool value)
    {
        reds[index].SetActive(value);
    }

    private void UpdateSuperEquipIcon()
    {
        // Slots past the owned count keep their old sprite unless their base row has status 1.
        for (int i = 0; i < 4; i++)
        {
            if (superEquipNum > i)
            {
                User_artifact ua = DataPort.artifact.queueNotSort[i];
                // The upgrade row matching this artifact's aid and level supplies the icon name.
                Base_artifact_upgrade baseAU = DataPort.artifact.ListBaseArtifactUpgrade.Find(d => d.lv == ua.lv && d.aid == ua.aid);
                Sprite sprit = null;
                if (baseAU != null)
                {
                    // Scans every sprite without stopping, so the last sprite whose name matches
                    // the icon wins.
                    for (int j = 0; j < sprits.Length; j++)
                    {
                        if (sprits[j].name.Equals(baseAU.icon))
                        {
                            sprit = sprits[j];
                        }
                    }

                    if (sprit == null)
                    {
                        // Local index, separate from the carousel field; position fallback: aid 2
                        // at level 3 gives 2-1+3-1 = 3.
                        int index = DataPort.artifact.queueNotSort[i].aid - 1 + DataPort.artifact.queueNotSort[i].lv - 1;
                        if (index < sprits.Length)
                        {
                            sprit = sprits[index];
                        }

                        if (sprit == null)
                        {
                            // Second fallback ignores level: aid-1+6, so aid 2 gives 7; if both
                            // land past the array, the renderer gets a null sprite.
                            index = DataPort.artifact.queueNotSort[i].aid - 1 + 7 - 1;
                            if (index < sprits.Length)
                            {
                                sprit = sprits[index];
                            }
                        }
                    }

                    superEquipRen[i].sprite = sprit;
                }
                else
                {
                    // Without an upgrade row the position formula is used directly.
                    int index = DataPort.artifact.queueNotSort[i].aid - 1 + DataPort.artifact.queueNotSort[i].lv - 1;
                    superEquipRen[i].sprite = sprits[index];
                }
            }
            else
            {
                if (listArt.Count > i && listArt[i].status == 1)
                {
                    // The sprite comes from the icon/artifact bundle, named by the row id plus _0,
                    // e.g. 5_0.
                    superEquipRen[i].sprite = LoadManager.GetBundleAsset<Sprite>("icon/artifact", listArt[i].id + "_0");
                }
            }
        }
    }

    private void Update()
    {
        if (rotTarZ > -1f)
        {
            // Each frame closes (target - z) * 10 * deltaTime of the gap; from 0 to 90 at 0.02 s
            // per frame the first step is 18 degrees. Within 1 degree it snaps and clears the
            // target.
            if (Mathf.Abs(spinner.eulerAngles.z - rotTarZ) <= 1f)
            {
                spinner.SetEulerAnglesZ(rotTarZ);
                rotTarZ = -1f;
            }
            else
            {
                float z = spinner.eulerAngles.z;
                spinner.SetEulerAnglesZ((rotTarZ - z) * 10f * Time.deltaTime + z);
            }
        }
    }

    private void SelectTab(int _selectIndex, string _pro = "")
    {
        selectTabIndex = _selectIndex;
        Base_artifact baseArtifact;
        if (selectArtifact != null)
        {
            baseArtifact = selectArtifact.BaseArtifact;
        }
        else
        {
            // No artifact is owned in this slot, so the base row is taken by the slot (index 4 is
            // slot 0).
            baseArtifact = listArt[selectIndex];
        }
        
        // The property info is visible only on tab 1, and the base row is passed even for owned
        // artifacts.
        superEquipPropertyInfo.SetData(selectArtifact, selectTabIndex == 1, _pro, baseArtifact);

        // Each sub-panel is instantiated under parentObj the first time its tab is chosen; once it
        // exists, every later SelectTab updates it with a flag saying whether it is the active
        // tab.
        if (selectTabIndex == 2 || superEquipAD != null)
        {
            if (superEquipAD == null)
            {
                var obj = Instantiate(superEquipActivityObj);
                obj.transform.SetParent(parentObj.transform, false);
                superEquipAD = obj.GetComponent<SuperEquipADController>();
            }

            superEquipAD.SetData(selectArtifact, selectTabIndex == 2);
        }

        if (selectTabIndex == 3 || superEquipSoul != null)
        {
            if (superEquipSoul == null)
            {
                var obj = Instantiate(GetLoadSuperEquipSoulPref());
                obj.transform.SetParent(parentObj.transform, false);
                superEquipSoul = obj.GetComponent<SuperEquipSoul>();
            }
            superEquipSoul.SetData(selectArtifact, selectTabIndex == 3);
        }

        if (selectTabIndex == 4 || superEquipWish != null)
        {
            if (superEquipWish == null)
            {
                GameObject prefab = GetLoadSuperEquipWishPref();
                var obj = Instantiate(prefab);
                obj.transform.SetParent(parentObj.transform, false);
                superEquipWish = obj.GetComponent<SuperEquipWishBaseController>();
            }
            superEquipWish.SetData(selectArtifact, selectTabIndex == 4);
        }
        // Badges are refreshed after the panels receive their data.
        UpdateCurRedStatus();
        UpdateRedMessage();
    }

    private GameObject GetLoadSuperEquipWishPref()
    {
        // The prefab follows the configured superEquipType; the new layout uses entry 1 of its
        // array, and the soul prefab below uses the same rule.
        VersionEnum.SuperEquipType type = VersionInit.Instance.versionVo.superEquipType;
        switch (type)
        {
            case VersionEnum.SuperEquipType.old://旧版
                return superEquipWishObj;
            case VersionEnum.SuperEquipType.newVersion://新版
                return superEquipWishObj_new[1];
            default:
                return null;
        }
    }

    private GameObject GetLoadSuperEquipSoulPref()
    {
        VersionEnum.SuperEquipType type = VersionInit.Instance.versionVo.superEquipType;
        switch (type)
        {
            case VersionEnum.SuperEquipType.old://旧版
                return superEquipSoulObj;
            case VersionEnum.SuperEquipType.newVersion://新版
                return superEquipSoulObj_new[1];
            default:
                return null;
        }
    }

    private void UpdateSuperEquipColor()
    {
        for (int i = 0; i < 4; i++)
        {
            // The focused slot gets full colour and the others the backColor tint (RGB 120, 85,
            // 85); index 4 highlights slot 0.
            if (i == index || (index == 4 && i == 0))
            {
                superEquipRen[i].color = initColor;
            }
            else
            {
                superEquipRen[i].color = backColor;
            }
        }
    }

    public void SuperEquipSoulUp()
    {
        // The pooled effect is parented to the focused slot's rect at a fixed offset and scale 50,
        // and the added ObjectDestroyInPool gets a 1.67 second delay.
        GameObject equipSoulUp = ObjectPoolManager.Spawn(effSuperEquipSoulUp);
        equipSoulUp.transform.parent = rectSuperEquip[index].transform;
        equipSoulUp.transform.localPosition = new Vector3(0, 118, 31);
        equipSoulUp.transform.localScale = new Vector3(50, 50, 50);
        var eq = equipSoulUp.AddComponent<ObjectDestroyInPool>();
        eq.delayTime = 1.67f;

        MasterAudio.PlaySound("HeroExpUp");
    }

    public void SuperEquipSoulUpSp(string _num = "")
    {
        // Spawns two pooled objects, the burst and a text effect showing _num, both under the
        // focused slot with the same 1.67 second delay.
        GameObject equipSoulUp = ObjectPoolManager.Spawn(effSuperEquipSoulUpSp);
        equipSoulUp.transform.parent = rectSuperEquip[index].transform;
        equipSoulUp.transform.localPosition = new Vector3(0f, 10f, -10f);
        equipSoulUp.transform.localScale = new Vector3(50f, 50f, 50f);
        var eq = equipSoulUp.AddComponent<ObjectDestroyInPool>();
        eq.delayTime = 1.67f;

        GameObject equipSoulUpNum = ObjectPoolManager.Spawn(effSuperEquipSoulUpSpText);
        var upEff = equipSoulUpNum.GetComponent<SuperEquipEffUp>();
        upEff.SetText(_num);
        equipSoulUpNum.transform.parent = rectSuperEquip[index].transform;
        equipSoulUpNum.transform.localPosition = new Vector3(0f, 10f, 0f);
        equipSoulUpNum.transform.localScale = new Vector3(1f, 1f, 1f);
        var eqn = equipSoulUpNum.AddComponent<ObjectDestroyInPool>();
        eqn.delayTime = 1.67f;

        MasterAudio.PlaySound("HeroExpUp");
    }

    public void OnClickBtnLeft()
    {
        rectSuperEquip[index].localScale = initScale;
        // From either slot-0 position (0 or 4) the spinner snaps to 0 degrees and index jumps to
        // 3, easing up to 90; otherwise index steps down, e.g. 1 goes to 0 at 359.
        if ((index <= 0) || (index >= 4))
        {
            Vector3 euler = spinner.eulerAngles;
            euler.z = 0f;
            spinner.eulerAngles = euler;
            index = 3;
        }
        else
        {
            index--;
        }

        // The old slot was shrunk above; the new slot is enlarged, then the target angle, texts
        // and tint follow.
        rectSuperEquip[index].localScale = bigScale;
        rotTarZ = pos[index];
        UpdateUI();
        UpdateSuperEquipColor();
    }

    public void OnClickBtnRight()
    {
        rectSuperEquip[index].localScale = initScale;
        // From 0 or 4 the spinner snaps to 359 and index jumps to 1 (270); otherwise index steps
        // up, e.g. 3 goes to 4, easing from 90 down to 0.
        if ((index <= 0) || (index >= 4))
        {
            Vector3 euler = spinner.eulerAngles;
            euler.z = 359f;
            spinner.eulerAngles = euler;
            index = 1;
        }
        else
        {
            index++;
        }

        rectSuperEquip[index].localScale = bigScale;
        rotTarZ = pos[index];
        UpdateUI();
        UpdateSuperEquipColor();
    }

    public void OnClickSelectTab(int _selectIndex)
    {
        SelectTab(_selectIndex);
    }

    public void OnClickCloseUI()
    {
        // Turns off the camera UI back that Awake turned on, then closes the screen under the name
        // given to onOpenUI.
        UIController.instance.setCameraUIBackActive(false);
        MainController.CloseUI("SuperEquip", false);
    }


    void OnDestroy()
    {
        // Mirrors Awake: closes the SuperEquip node and unsubscribes from artifact changes.
        ControllerNode.onCloseUI("SuperEquip");
        DataPort.artifact.onValueChanged -= OnValueChanged;
        if (isUpdatePetFight)
        {
            DataPort.pet.UpdateAllUserPet(0);
        }
        instance = null;
    }
}
