/*
 * Drives the hero pet list screen. It shows every pet card from DataPort.pet in a grid and totals
 * hero fight power into a progress bar toward the next power-award level. A card click opens the
 * property panel, asks the server to synthesise a pet still at level 0, or, in isDespairFormat
 * mode, sends a pet out as a guild soldier. OnBeforeShowN must run first: it subscribes to pet
 * changes, reads the pipeline data that picks the mode, and fills heroPetData, which is handed to
 * the property panel. Server replies for level-up and synthesis feed back into UpdateUI,
 * UpdateFight and the slider animation.
 */
using DB;
using LitJson;
using DORVILIO.Walk;
using System;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class HeroPetController : GridDataListController<HeroPetCardSort>
{
    [SerializeField]
    private UISliderController uiSliderContorller;
    [SerializeField]
    private TextMeshProUGUI fightLv;
    [SerializeField]
    private TextMeshProUGUI fightLvProgress;
    [SerializeField]
    private TextMeshProUGUI fightTipTop;
    [SerializeField]
    private TextMeshProUGUI fightTipPro;
    [SerializeField]
    private GameObject fightTipObj;
    [SerializeField]
    private GameObject animatorImage;
    [SerializeField]
    private GameObject animatorImage2;
    [SerializeField]
    private Button updateFightPower;
    [SerializeField]
    private Button btnFight;
    [SerializeField]
    private GameObject objCard;
    private HeroPetCard curHeroPetCard;
    /// <summary>
    /// Total fight power of all hero pets, from GetAllHeroPetFight. It is sent to the server on
    /// level-up and sets the slider fill.
    /// </summary>
    private XorInt curAllFight = 0;
    /// <summary>
    /// Award rows for the current and the next fight level. A null next row means there is no
    /// higher level, which stops the upgrade button and the animation.
    /// </summary>
    private Base_power_award basePowerAward;
    private Base_power_award basePowerAwardNext;
    /// <summary>
    /// Levels gained by the last upgrade: the level after the server reply minus curFightlv.
    /// </summary>
    private int playNum;
    /// <summary>
    /// Fight level saved before the upgrade request. SliderPlayer then steps it up once per
    /// animated level.
    /// </summary>
    private int curFightlv;

    /// <summary>
    /// Handed to the HeroPetProperty panel. It is never null after OnBeforeShowN, because an empty
    /// one is created when the pipeline gives no pet.
    /// </summary>
    private HeroPetData heroPetData;
    /// <summary>
    /// True only when the pipeline data is the string GuildPanelSoldiers.TypeSoldiers. The list
    /// then drops unowned pets, and clicks dispatch a soldier instead of opening pet details.
    /// </summary>
    private bool isDespairFormat = false;

    protected override void Awake()
    {
        base.Awake();
        // The tip stays hidden until PointerDownTip shows it.
        fightTipObj.SetActive(false);
    }

    public void OnBeforeShowN()
    {
        isDespairFormat = false;
        // Paired with the removal in BeforeHideEnter and OnDestroy, so pet changes only refresh
        // this screen while it is shown.
        DataPort.pet.onPetNewChanged += onPetNewChanged;
        object viewpipelineData = UIViewPipeline.Get("HeroPet");
        heroPetData = null;
        if (viewpipelineData != null)
        {
            // Exact type comparison, so a subclass of HeroPetData or any other object leaves
            // heroPetData null.
            if (viewpipelineData.GetType() == typeof(HeroPetData))
            {
                heroPetData = viewpipelineData as HeroPetData;                
            }
            else
            {
                if (viewpipelineData.GetType() == typeof(string))
                {
                    if (viewpipelineData.ToString().Equals(GuildPanelSoldiers.TypeSoldiers))
                    {
                        isDespairFormat = true;
                    }
                }
            }
        }
        ControllerNode.onOpenUI("HeroPet");
        UpdateUI(true);
        WeakTip.onClickBtnNext(gameObject, "HeroPetAwake");

        // A pipeline pet opens its property panel at once. The card area is hidden until that
        // panel hides and OnHeroPetPropertyHide restores it.
        if (heroPetData != null && heroPetData.userPet != null)
        {
            MainController.OpenUI("HeroPetProperty", MainController.ContainerMiddle, heroPetData, true, false, delegate (GameObject o)
            {
                this.objCard.SetActive(false);
                UIView uiView = o.GetComponent<UIView>();
                uiView.stateTransform[(int)ViewState.Hide].callAfterEnterState.AddListener(OnHeroPetPropertyHide);
            });
        }
        else
        {
            // OnClickCard writes userPet into heroPetData, so it must exist even when no pet was
            // passed in.
            heroPetData = new HeroPetData();
        }
    }

    private void onPetNewChanged()
    {
        try
        {
            // Reading gameObject can throw once the Unity object is destroyed; any exception here
            // just skips the refresh.
            if (!gameObject.activeSelf)
            {//当前界面关闭
                return;
            }
        }
        catch (Exception)
        {
            return;
        }
        UpdateUI();
    }

    // Use this for initialization
    void Start()
    {
    }

    public void PointerUpTip()
    {
        // The tip is only toggled when the current level has an award row to show.
        if (basePowerAward != null)
            fightTipObj.SetActive(false);
    }

    public void PointerDownTip()
    {
        if (basePowerAward != null)
            fightTipObj.SetActive(true);
    }

    protected override void OnUpdateCell(RectTransform cell, int i)
    {
        HeroPetCard heroPetCard = cell.GetComponent<HeroPetCard>();
        heroPetCard.UserPet = dataList[i].userPet;
        heroPetCard.basePet = dataList[i].basePet;
        heroPetCard.rectTransform = cell;
        heroPetCard.index = i;
        // Cells are reused, so the handler is only attached the first time a cell is bound.
        if (heroPetCard.onClickCard == null)
        {
            heroPetCard.onClickCard = OnClickCard;
        }
        heroPetCard.UpdateUI();
    }

    public void UpdateUI(bool initStart = false)
    {
        dataList = DataPort.pet.GetPetSort();
        if (isDespairFormat)
        {
            // After RemoveAt, index is stepped back so the element that shifted into the freed
            // slot is also checked. Example: [A lv0, B lv0, C lv2] removes A, rechecks slot 0,
            // removes B, and keeps C.
            for (int index = 0; index < dataList.Count; index++)
            {
                if(dataList[index].userPet == null || dataList[index].userPet.lv < 1)
                {
                    dataList.RemoveAt(index--);
                }
            }
        }
        // The first show scrolls to the top; later refreshes keep the scroll position.
        if(initStart)
        {
            ReloadToTop();
        }
        else
        {
            Reload();
        }
        UpdateFight();
        UpdateRedMessage();
    }

    private void UpdateRedMessage()
    {
        DataPort.redMessage.UpdateMessageByName("hero/addFightPower");
        DataPort.redMessage.UpdateMessageByName("hero");
    }
    
    public void UpdateFight()
    {
        curAllFight = DataPort.pet.GetAllHeroPetFight();
        UpdateFightView();
        UpdateRedMessage();
    }

    public void UpdateFightView()
    {
       
        // Both rows are keyed by the user's fight level, so they must be reread whenever that
        // level changes.
        basePowerAward = M.BaseISingleton<DBManager>.I.DBH.SelectFirstDB<Base_power_award>("base_power_award", "lv = " + DataPort.user.data.fightlv);
        basePowerAwardNext = M.BaseISingleton<DBManager>.I.DBH.SelectFirstDB<Base_power_award>("base_power_award", "lv = " + (DataPort.user.data.fightlv + 1));
        fightLvProgress.text = basePowerAwardNext == null ? Language.Get(13004) + curAllFight : Language.Get(13004) + curAllFight + "/" + basePowerAwardNext.fight;
        fightLv.text = Language.Get(13005, new string[] { DataPort.user.data.fightlv.ToString() });
        // Example: next row needs 5000 and curAllFight is 4200, so the fill is 0.84. At 6000 it is
        // 1.2, which is clamped to 1 below.
        float countFill = basePowerAwardNext == null ? 1 : System.Convert.ToSingle((int)curAllFight) / basePowerAwardNext.fight;

        uiSliderContorller.fillAmount = countFill >= 1 ? 1 : countFill;
        if (basePowerAward != null)
        {
            fightTipTop.text = Language.Get(13006, new string[] { DataPort.user.data.fightlv.ToString() });
            Property property = new Property();
            property.InitValueFromJson(basePowerAward.award);
            // The award JSON becomes one "+" property line per stat, joined by newlines.
            fightTipPro.text = property.ToStringArray("+").ToString("\n");
        }
        // The default state is the normal fight button. It is swapped for the upgrade button and
        // the animations only when the bar is full and a next level exists.
        updateFightPower.gameObject.SetActive(false);
        btnFight.gameObject.SetActive(true);
        animatorImage.gameObject.SetActive(false);
        animatorImage2.gameObject.SetActive(false);
        if (uiSliderContorller.fillAmount >= 1 && basePowerAwardNext != null)
        {
            updateFightPower.gameObject.SetActive(true);
            btnFight.gameObject.SetActive(false);
            animatorImage.gameObject.SetActive(true);
            animatorImage2.gameObject.SetActive(true);
        }
    }

    public void OnClickUpdateFight()
    {
        JsonData json = new JsonData();
        print("<color=yellow>" + curAllFight + "</color>");
        json["fight"] = curAllFight.ToString();
        // Saved before the request so the reply can work out how many levels were gained.
        curFightlv = DataPort.user.data.fightlv;
        SocketController.api("Fight.UpdateHeroFight", json, d =>
         {
             // playNum must be set before SliderPlayer starts, since the coroutine loops on it.
             playNum = DataPort.user.data.fightlv - curFightlv;
             updateFightPower.gameObject.SetActive(false);
             btnFight.gameObject.SetActive(true);
             StartCoroutine(SliderPlayer());
             DataPort.pet.UpdateFightlv();
             UpdateRedMessage();
         });
    }

    IEnumerator SliderPlayer()
    {
        int curPlayNum = 1;
        // The next row is read for the level after the upgrade. If none exists, no animation plays
        // and only the view is rebuilt.
        basePowerAwardNext = M.BaseISingleton<DBManager>.I.DBH.SelectFirstDB<Base_power_award>("base_power_award", "lv = " + (DataPort.user.data.fightlv + 1));
        if (basePowerAwardNext != null)
        {
            float curFillAmount = System.Convert.ToSingle((int)curAllFight) / basePowerAwardNext.fight;
            uiSliderContorller.fillAmount = 0;
            while (playNum >= curPlayNum)
            {
                uiSliderContorller.fillAmount += 0.1f;
                yield return new WaitForSeconds(0.01f);
                // && binds tighter than ||, so a pass ends when the bar is full, or on the last
                // level once the target fill is reached.
                if (playNum == curPlayNum && uiSliderContorller.fillAmount >= curFillAmount || uiSliderContorller.fillAmount >= 1)
                {
                    // Example: playNum 2 with a target of 0.3. Pass 1 fills to 1, bumps the level
                    // text and resets the fill to 0. Pass 2 stops at 0.3 and bumps the text again,
                    // which ends the loop.
                    curFightlv++;
                    fightLv.text = Language.Get(13005, new string[] { curFightlv.ToString() });
                    if (playNum == curPlayNum)
                    {
                        uiSliderContorller.fillAmount = curFillAmount;
                    }
                    else
                    {
                        uiSliderContorller.fillAmount = 0;
                    }
                    curPlayNum++;
                }
            }
        }
        // Rebuilds rows, texts and buttons from the real data once the animation is done.
        UpdateFightView();
        yield return null;
    }

    void OnClickCard(HeroPetCard heroPetCard)
    {
        curHeroPetCard = heroPetCard;
        // A card with no pet only triggers a list refresh.
        if (heroPetCard.UserPet != null)
        {
            if (isDespairFormat)
            {
                // Mercenary pets get a message instead of a dispatch confirmation.
                if (curHeroPetCard.UserPet.ismerc)
                {
                    DataPort.tip.ViewSys(Language.Get(52024));
                }
                else
                {
                    DataPort.tip.ViewAnswer(Language.Get(52005, new string[] { heroPetCard.UserPet.BasePet.name }), delegate ()
                    {
                        setSoldier();
                    }, null);
                }
                
                // Soldier mode never falls through to opening details or synthesis.
                return;
            }
            tbView.enabled = true;
            if (heroPetCard.UserPet.lv > 0)
            {
                DataPort.tip.ViewNoTouchShow();
                // The shared heroPetData carries the clicked pet into the property panel.
                heroPetData.userPet = heroPetCard.UserPet;
                MainController.OpenUI("HeroPetProperty", MainController.ContainerMiddle, heroPetData, true, false, delegate (GameObject o)
                {
                    this.objCard.SetActive(false);
                    UIView uiView = o.GetComponent<UIView>();
                    uiView.stateTransform[(int)ViewState.Hide].callAfterEnterState.AddListener(OnHeroPetPropertyHide);
                });
            }
            else
            {
                JsonData json = new JsonData();
                // A level 0 pet is synthesised on the server. The reply looks the pet up again by
                // this pid so the hero effect shows its new state.
                var synthesisPid = heroPetCard.UserPet.pid;
                json["pid"] = synthesisPid;
                DataPort.titleRecevie.Close();
                CardAnimManager.setListOld();
                SocketController.api("Composite.SynthesisPet", json, d =>
                {
                    CardAnimManager.onShowHeroEff(new List<User_pet> { DataPort.pet.GetUserPetPID(synthesisPid) }, null, true, () => { CloseShowHero(); }
                        , false);
                });
            }
        }
        else
        {
            UpdateUI();
        }
    }

    /// <summary>
    /// Relies on curHeroPetCard being set by OnClickCard. The server reply closes the screen
    /// through OnClickUI.
    /// </summary>
    private void setSoldier()
    {
        JsonData json = new JsonData();
        json["pid"] = curHeroPetCard.UserPet.pid;
        json["fight"] = curHeroPetCard.UserPet.FightPower;
        SocketController.api("GuildMercenary.Departure", json, d =>
        {
            OnClickUI();
        });
    }

    public User_pet GetUserPetData()
    {
        // curHeroPetCard is null before any click and after BeforeHideEnter.
        return curHeroPetCard.UserPet;
    }

    void CloseShowHero()
    {
        ControllerScene.instance.setShowHideScene(true);
        UpdateUI();
    }

    void OnHeroPetPropertyHide()
    {
        Reload();
        UpdateFight();
        objCard.SetActive(true);
        // Sets the tab back to 1, the value HeroPetData starts with.
        heroPetData.selectTab = 1;
    }

    public void BeforeHideEnter()
    {
        // Clears the selection and the pet-change subscription made in OnBeforeShowN.
        curHeroPetCard = null;
        DataPort.pet.onPetNewChanged -= onPetNewChanged;
        ControllerNode.onCloseUI("HeroPet");

    }

    public void OnClickUI()
    {
        // In soldier mode, once the screen has hidden, DepartureCallBack moves it under
        // ContainerNormal.
        if (isDespairFormat)
        {
            UIView uiView = gameObject.GetComponent<UIView>();
            if (uiView != null)
                uiView.stateTransform[(int)ViewState.Hide].callAfterEnterState.AddListener(DepartureCallBack);
        }
        isDespairFormat = false;
        tbView.enabled = true;
        MainController.CloseUI("HeroPet", false);
    }

    void DepartureCallBack()
    {
        transform.SetParent(MainController.ContainerNormal.transform, false);
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
        DataPort.pet.onPetNewChanged -= onPetNewChanged;
        curHeroPetCard = null;
    }
}

/// <summary>
/// Holds the pet and the selected tab passed between the pet list and the property panel.
/// </summary>
public class HeroPetData
{
    private User_pet _userPet;
    public int selectTab = 1;
    public HeroPetData()
    {

    }
    public User_pet userPet
    {
        get
        {
            return _userPet;
        }

        set
        {
            _userPet = value;
        }
    }
}
