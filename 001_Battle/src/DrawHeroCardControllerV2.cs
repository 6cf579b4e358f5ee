/*
 * Drives a card-draw screen for heroes and equipment. On wake it picks a button group from the
 * version's card type and reads the one- and ten-draw diamond prices from config strings; on start
 * it opens the tab that matches the type passed in through OnBeforeEnter. Buttons are routed by
 * GameObject name to click handlers. Each handler checks diamonds and debounces against server
 * time, then sends a named request through the static DrawCardModel. Each response callback turns
 * the award string into pets or equipment and hands them to CardAnimManager, passing the original
 * click method as the callback. Update refreshes the free-draw countdown every frame and runs a
 * frame counter that delays the merged extra-award popup.
 */
using LitJson;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;
using TMPro;

/// <summary>
/// The static instance field is set at the end of Awake and cleared in OnDestroy, so it is null
/// before wake and after destruction.
/// </summary>
public class DrawHeroCardV2 : MonoBehaviour
{

    /// <summary>
    /// InitEvent routes every button here to OnClick by its GameObject name, so a button whose name
    /// matches no case in OnClick does nothing.
    /// </summary>
    [ SerializeField]
    List<Button> m_ButtonList = new List<Button>();

    [SerializeField]
    private GameObject m_HeroOneFreeChou = null; // 免费抽一次的提示

    [SerializeField]
    private GameObject m_HeroOneCountDown = null; //  免费抽卡的倒计时

    [SerializeField]
    private Text txt_HeroOneTimeText = null; // 免费抽卡的文字

    [SerializeField]
    private GameObject m_HeroOneCostAll = null; // 花费文字

    [SerializeField]
    private TextMeshProUGUI txt_HeroOneSpar = null; // 1次花费多少钻石

    [SerializeField]
    private TextMeshProUGUI txt_HeroTenSparText = null; // 十次花费多少钻石

    /// <summary>
    /// Shows localized text 20008 filled with userBoxData.num; it is set in Start and again after
    /// each single hero draw response.
    /// </summary>
    [SerializeField]
    private TextMeshProUGUI txt_HeroTenRunNumText = null;

    /// <summary>
    /// Start switches this to page 0 to 3, in step with the panel page chosen through
    /// OnClickSwitTab.
    /// </summary>
    [SerializeField]
    private TabController tabCtrlTW = null;
    [SerializeField]
    private GameObject btnsCH = null;
    [SerializeField]
    private GameObject btnTW = null;

    /// <summary>
    /// Index 1 is the limited-draw button gated by SetBtnLimitVisible, and index 2 is the button
    /// that SetButtonVisible shows only for the card type.
    /// </summary>
    [SerializeField]
    private GameObject[] obj_btn = null;

    [SerializeField]
    private BtnManager btns = null;

    [SerializeField]
    private CardHeroPanel heroPanel = null;
    [SerializeField]
    private CardHeroNormal_TW heroPanelNormalTW = null;
    [SerializeField]
    private CardHeroLimit_TW heroPanelLimitTW = null;
    /// <summary>
    /// In TW mode Awake hides every entry.
    /// </summary>
    [SerializeField]
    private RectTransform[] reds;

    private GameObject sound_WinRes;
    /// <summary>
    /// These values are compared against currType in Start; a currType matching none of them leaves
    /// the tab control and panels untouched.
    /// </summary>
    public static int Type_Hero = 1;
    public static int Type_Equip = 2;
    public static int Type_Card = 3;
    public static int Type_Limit = 4;
    public static int Type_EquipPet = 5;
    private string cardAwards = ""; // 抽到的卡牌或者装备的奖励
    /// <summary>
    /// Replaced with a fresh model in every Start, and used by all four draw requests.
    /// </summary>
    public static DrawCardModel data;

    /// <summary>
    /// Holds the server time of the last accepted draw click; a click is dropped while fewer than 3
    /// units have passed. Response callbacks pull it back so the next click opens sooner: a
    /// response at time 100 sets 98, a click at 100 gives 2 and is rejected, and a click at 101
    /// gives 3 and is accepted.
    /// </summary>
    private int currTime; // 为了防止重复点击
    private int currType = 1; // 默认是角色界面

    private int oneEquipSpar; // 1次装备花费的钻石
    private int oneHeroSpar;
    private int tenEquipSpar;
    private int tenHeroSpar;
    /// <summary>
    /// Collects "key:amount" extra-award entries from hero draw responses until showExpAward merges
    /// and clears them.
    /// </summary>
    List<string> expStr = new List<string>();
    /// <summary>
    /// Decremented once per Update call, so a value of 5 delays the popup by five Update calls.
    /// </summary>
    public int showAwardTime = 0;//等多少秒后关闭
    string showAwardStr = string.Empty;
    public static DrawHeroCardV2 instance;
    private CardDrawController drawCard;
    private CardEquipPetController equipPetCard;
    /// <summary>
    /// Starting from 0, the first onChickClose call closes the view and sets this to 1. The second
    /// call raises it to 2 and the third resets it to 0, and both return without closing. The
    /// fourth call closes again.
    /// </summary>
    private int cc;//为了防止双击按钮，关闭两次 ,加的无聊判断：你打开只能关闭1次， 三次或四次就不关了

    [SerializeField]
    void Awake()
    {
        // Only CH and TW are handled; any other card type leaves both button groups as they are in
        // the scene.
        if (VersionInit.Instance.versionVo.cardType == VersionEnum.CardType.CH)
        {
            btnsCH.gameObject.SetActive(true);
            btnTW.gameObject.SetActive(false);
        }
        else if (VersionInit.Instance.versionVo.cardType == VersionEnum.CardType.TW)
        {
            // These three items are registered with MainTop only in TW mode, while OnDestroy
            // unregisters them in every mode.
            MainTop.SetMoneyTypeDic(BaseIDSet.ITEM_CardTicketA, true);
            MainTop.SetMoneyTypeDic(BaseIDSet.ITEM_CardTicketB, true);
            MainTop.SetMoneyTypeDic(BaseIDSet.ITEM_EQUIPPET_TRICK, true);
            btnsCH.gameObject.SetActive(false);
            btnTW.gameObject.SetActive(true);

            foreach (var r in reds)
            {
                r.gameObject.SetActive(false);
            }

        }

        // Each config string is split on ':' and its second part is parsed; for example a value
        // "x:300" gives 300. A string with fewer than two parts makes the index throw, and a
        // non-numeric part makes Convert.ToInt32 throw.
        oneEquipSpar = Convert.ToInt32(DataPort.BaseInit.cardOneEquip.ToArray(':', true, true)[1]);
        oneHeroSpar = Convert.ToInt32(DataPort.BaseInit.cardOneHero.ToArray(':', true, true)[1]);
        tenEquipSpar = Convert.ToInt32(DataPort.BaseInit.cardTenEquip.ToArray(':', true, true)[1]);
        tenHeroSpar = Convert.ToInt32(DataPort.BaseInit.cardTenHero.ToArray(':', true, true)[1]);

        // Assigned after the price parsing, so if a config value fails to parse, the instance
        // stays unset.
        instance = this;
    }

    private void Start()
    {

        // Hides MonsterCardMain while this screen is alive; OnDestroy makes it visible again.
        if (MonsterCardMain.instances)
        {
            MonsterCardMain.instances.setVisible(false);
        }


        data = new DrawCardModel();

        // All three free-draw indicators start hidden, and Update then shows either the countdown
        // with price or the free button.
        m_HeroOneCountDown.gameObject.SetActive(false);
        m_HeroOneCostAll.gameObject.SetActive(false);
        m_HeroOneFreeChou.gameObject.SetActive(false);

        InitEvent();

        txt_HeroTenSparText.text = tenHeroSpar.Obj2StringNumber();
        txt_HeroTenRunNumText.text = Language.Get(20008, DataPort.box.userBoxData.num.Obj2StringNumber());

        // currType was set in OnBeforeEnter from the view parameter, or is 1 when no parameter was
        // given.
        if (currType == Type_Hero)
        { // 角色
          // 角色专属 
            tabCtrlTW.OnSwitchTab(0);
            btns.selectIndex(0);
            onClickHero();

        }
        else if (currType == Type_Equip)
        {// 装备
            if (OpenFunc.IsOpen(BtnFuncCellType.c抽卡装备))
            {
                tabCtrlTW.OnSwitchTab(2);// 连续楼上下的做法是不是太搓了一点。
                btns.selectIndex(1);
                onClickLimit();
            }
            else
            {
                tabCtrlTW.OnSwitchTab(0);
                btns.selectIndex(0);
                onClickHero();
            }
        }
        else if (currType == Type_Limit)
        {// 限时
            // When limited summon is closed, this falls back to the hero tab without calling
            // btns.selectIndex, unlike the other fallbacks.
            if (OpenFunc.IsOpen(BtnFuncCellType.z限时召唤))
            {
                tabCtrlTW.OnSwitchTab(1);
                onClickLimit();
            }
            else
            {
                tabCtrlTW.OnSwitchTab(0);
                onClickHero();
            }
        }
        else if (currType == Type_Card)
        {// 卡片
            if (OpenFunc.IsOpen(BtnFuncCellType.t图鉴抽卡))
            {
                tabCtrlTW.OnSwitchTab(2);
                btns.selectIndex(1);
                OnClickCardDraw();
            }
            else
            {
                tabCtrlTW.OnSwitchTab(0);
                btns.selectIndex(0);
                onClickHero();
            }
        }
        else if (currType == Type_EquipPet)
        {// 英雄专属武器
            // This branch has no fallback, so when the function is closed no tab or panel is
            // switched at all.
            if (OpenFunc.IsOpen(BtnFuncCellType.y英雄专属武器))
            {
                tabCtrlTW.OnSwitchTab(3);
                btns.selectIndex(0);
                OnClickEquipPet();
            }
        }
        // Runs after the tab choice because visibility in MonsterCardType B depends on the final
        // currType.
        SetButtonVisible();

        Teach.StepNext(8);

    }

    /// <summary>
    /// In mode A only the limited button at index 1 is gated. In mode B the card type shows only
    /// index 2 and hides the rest; any other type hides index 2 and gates index 1, and the other
    /// indices keep their scene state.
    /// </summary>
    void SetButtonVisible()
    {
        switch (VersionInit.Instance.versionVo.monsterCardType)
        {
            case VersionEnum.MonsterCardType.A:
                SetBtnLimitVisible();
                break;

            case VersionEnum.MonsterCardType.B:
                for (int i = 0; i < obj_btn.Length; i++)
                {
                    if (currType == Type_Card)
                    {
                        if (i == 2)
                        {
                            obj_btn[i].SetActive(true);
                        }
                        else
                        {
                            obj_btn[i].SetActive(false);
                        }
                    }
                    else
                    {
                        if (i == 2)
                        {
                            obj_btn[i].SetActive(false);
                        }
                        SetBtnLimitVisible(i);
                    }
                }
                break;
        }
    }

    /// <summary>
    /// Acts only on index 1, so calls from the mode B loop with other indices return at once. In
    /// mode B the button shows once openDay reaches limitpump: with openDay 3 and limitpump 7 it is
    /// hidden, and with openDay 7 it is shown.
    /// </summary>
    void SetBtnLimitVisible(int _index = 1)
    {
        if (_index != 1) return;

        switch (VersionInit.Instance.versionVo.cardBtnLimitType)
        {
            case VersionEnum.CardBtnLimitType.A:
                break;
            case VersionEnum.CardBtnLimitType.B:
                obj_btn[_index].SetActive(DataPort.BaseInit.openDay >= DataPort.BaseInit.limitpump);
                break;
        }
    }

    /// <summary>
    /// The "ChouCardV2" parameter is unboxed straight to int, so a boxed value of any other type
    /// throws InvalidCastException. OnBeforeLeaveState shows the scene again.
    /// </summary>
    public void OnBeforeEnter()
    {
        var _obj = UIViewPipeline.Get("ChouCardV2", false);
        if (_obj != null)
        {
            currType = (int)_obj;
        }
        else
        {
            currType = 1;
        }
        ControllerScene.instance.setShowHideScene(false);
    }

    private void OnEnable()
    {

    }

    void OnDisable()
    {
        CancelInvoke("SetIsTurn");
    }


    public void onClickHero()
    {
        OnClickSwitTab(0);
    }

    public void onClickLimit()
    {
        OnClickSwitTab(1);
    }

    public void OnClickCardDraw()
    {
        OnClickSwitTab(2);
    }

    public void OnClickEquipPet()
    {
        OnClickSwitTab(3);
    }

    /// <summary>
    /// Nothing updates until the box data exists. A positive oneET means the free hero draw is
    /// cooling down, so the countdown and diamond price are shown instead of the free button.
    /// </summary>
    private void Update()
    {
        if (DataPort.box.userBoxData == null)
            return;

        if (DataPort.box.userBoxData.oneET > 0)
        {// 显示倒计时
            m_HeroOneCountDown.gameObject.SetActive(true); // 显示倒计时
            if (txt_HeroOneTimeText != null)
            {
                txt_HeroOneTimeText.text = Language.Get(20003, Func.dateFormat("xx:xx:xx", DataPort.box.userBoxData.oneET, false, false));
            }

            m_HeroOneFreeChou.gameObject.SetActive(false);
            m_HeroOneCostAll.SetActive(true);
            if (txt_HeroOneSpar != null)
            {
                txt_HeroOneSpar.text = oneHeroSpar.Obj2StringNumber();
            }
        }
        else
        {// 显示免费抽卡的按钮和文字
            m_HeroOneCountDown.gameObject.SetActive(false);
            m_HeroOneCostAll.gameObject.SetActive(false);
            m_HeroOneFreeChou.gameObject.SetActive(true);
        }

        // The popup text is consumed exactly once, on the call where the counter reaches 0, and
        // only if showExpAward left a non-empty string.
        if (showAwardTime > 0)
        {
            showAwardTime--;
            if (showAwardTime == 0 && !showAwardStr.Equals(String.Empty))
            {
                DataPort.tip.ViewAwardList(showAwardStr);
                showAwardStr = string.Empty;
            }
        }
    }
    // 初始化 按钮监听事件
    void InitEvent()
    {
        // The button is copied into temp inside the loop so each listener captures its own button
        // instead of the shared loop index.
        for (int i = 0; i < m_ButtonList.Count; i++)
        {
            Button temp = m_ButtonList[i];
            temp.onClick.AddListener(delegate
                {
                    OnClick(temp.gameObject);
                });
        }
    }

    void OnClick(GameObject btn)
    {
        switch (btn.name)
        {
            case "HeroFreeOneButton": // 角色抽卡
                ClickOneHeroButton();
                break;
            case "HeroFreeTenButton": // 10抽角色抽卡
                ClickTenHeroButton();
                break;
            case "EquipFreeOneButton": // 装备抽卡
                ClickOneEquipButton();
                break;
            case "EquipTenButton": // 10抽装备抽卡
                ClickTenEquipButton();
                break;
        }
    }
    
    /// <summary>
    /// 角色1抽
    /// </summary>
    public void ClickOneHeroButton()
    {
        // Diamonds are checked only while the free draw is cooling down; while oneET is 0 the
        // request goes out with no price check. On shortage, confirming the dialog closes any open
        // card animation and opens the Charge view.
        if (DataPort.box.userBoxData.oneET > 0)
        {// 这个事付费的卡池验证
            if (oneHeroSpar > DataPort.user.data.spar)
            {
                DataPort.tip.ViewAnswerGo(Language.Get(8), Language.Get(4), () => {
                    if (CardAnimManager.instance)
                    {
                        CardAnimManager.instance.Close();
                    }
                    OpenRecharge();
                });
                return;
            }
        }

        // This is the debounce gate described at currTime; a rejected click sends nothing and
        // shows nothing.
        if (Singleton.Instance.curServerTime - currTime < 3)
        {
            return;
        }
        // The timestamp is stored before the pool snapshot and the request, so repeated clicks
        // during the request are dropped.
        currTime = Singleton.Instance.curServerTime;
        // 客户端保存此时的卡池数据 用来和显示之后新抽到的卡池数据对比
        CardAnimManager.setListOld();
        // DrawOneHeroCard handles the server reply.
        data.PumpHeroCard("Box.getOneCard", DrawOneHeroCard);
    }

	private void OpenRecharge()
	{
		MainController.OpenUI("Charge");
	}
	
    private void DrawOneHeroCard(JsonData obj)
    {
        cardAwards = "";

 // Extra entries are only collected here; they reach the player once showExpAward merges them and
 // Update later shows the result.
 if (obj.Keys.Contains("awards_extra"))
        {
            string[] _ary = obj["awards_extra"].ToString().ToArray(',', true, true);
            for(int i = 0; i < _ary.Length; i++)
            {
                expStr.Add(_ary[i]);
            }
        }

        if (obj.Keys.Contains("awards"))
        {
            cardAwards = obj["awards"].ToString();

            // ClickOneHeroButton is passed to the animation as its callback.
            showHeroEff(cardAwards, ClickOneHeroButton);

            Teach.StepNext(8);
        }
        print("获得角色奖励: " + cardAwards);
        txt_HeroTenRunNumText.text = Language.Get(20008, DataPort.box.userBoxData.num.Obj2StringNumber());
        // Lowering the stamp by 2 lets the next click through one unit of server time after the
        // response arrives.
        currTime = Singleton.Instance.curServerTime - 2;
    }

    /// <summary>
    /// 装备抽一次 
    /// </summary>
    public void ClickOneEquipButton()
    {
        // Equipment uses its own cooldown, equipOneET, and skips the price check while the free
        // equipment draw is available.
        if (DataPort.box.userBoxData.equipOneET > 0)
        {// 这个事付费的卡池验证
            if (oneEquipSpar > DataPort.user.data.spar)
            {
                DataPort.tip.ViewAnswerGo(Language.Get(8), Language.Get(4), () => {
                    if (CardAnimManager.instance)
                    {
                        CardAnimManager.instance.Close();
                    }
                    OpenRecharge();
                });
                return;
            }
        }

        if (Singleton.Instance.curServerTime - currTime < 3)
        {
            return;
        }
        currTime = Singleton.Instance.curServerTime;
        data.PumpHeroCard("Box.getEquipBox", DrawOneEquipCard);
    }

    private void DrawOneEquipCard(JsonData obj)
    {
        cardAwards = "";

        // The single-equipment reply is read from the key "award", while the ten-draw replies use
        // "awards".
        if (obj.Keys.Contains("award"))
        {
            cardAwards = obj["award"].ToString();
            showEquipEff(cardAwards, ClickOneEquipButton);
        }
        print("获得装备奖励: " + cardAwards);
        // Moves currTime back 2 units, the same as after a hero draw, so the next click passes the
        // gate one unit after this reply.
        currTime = Singleton.Instance.curServerTime - 2;
    }

    void ClickCardCallBack()
    {
        gameObject.SetActive(true);
    }

    /// <summary>
    /// Each comma-separated entry is cut at ':' and then at '_', and the second piece becomes a pet
    /// id. For example "p_105:1" gives "p_105" and then 105. Entries without '_' make the index
    /// throw. Each GetUserPetPID result is added without a null check, whereas showEquipEff drops
    /// ids it cannot find.
    /// </summary>
    void showHeroEff(string cardAwards, Action cbFunc)
    {
        string[] _ary = cardAwards.ToArray(',', true, true);
        List<int> _arr = new List<int>();
        for (int i = 0; i < _ary.Length; i++)
        {
            _arr.Add(Convert.ToInt32(_ary[i].ToArray(':', true, true)[0].ToArray('_', true, true)[1]));
        }

        List<User_pet> getPets = new List<User_pet>();
        for (int i = 0; i < _arr.Count; i++)
        {
            getPets.Add(DataPort.pet.GetUserPetPID(_arr[i]));
        }

        CardAnimManager.onShowHeroEff(getPets, cbFunc);
    }

    /// <summary>
    /// Duplicate keys are summed in first-seen order; for example entries "a:10", "b:5" and "a:3"
    /// give "a:13,b:5". The debounce stamp is always relaxed, even when the list is empty and
    /// nothing is queued.
    /// </summary>
    public void showExpAward()
    {
        currTime = Singleton.Instance.curServerTime - 2;
        showAwardStr = string.Empty;
        if (expStr == null || expStr.Count == 0)
        {
            return;
        }
        List<String> key = new List<String>();
        List<int> value = new List<int>();
        for (int i = 0; i < expStr.Count; i++)
        {
            string[] _temp = expStr[i].ToArray(':', true, true);
            int _index = key.IndexOf(_temp[0]);
            if (_index == -1)
            {
                key.Add(_temp[0]);
                value.Add(int.Parse(_temp[1]));
            }
            else
            {
                value[_index] += int.Parse(_temp[1]);
            }
        }
        for (int i = 0; i < key.Count; i++)
        {
            if (i == 0)
            {
                showAwardStr += key[i] + ":" + value[i];
            }
            else
            {
                showAwardStr += "," + key[i] + ":" + value[i];
            }
        }
        // Update shows the merged string after five more Update calls, and the source entries are
        // cleared so they are not counted twice.
        showAwardTime = 5;
        expStr.Clear();
    }

    /// <summary>
    /// Ids are parsed as in showHeroEff and looked up in ListBaseEquip; ids with no match are
    /// skipped, so the animation can get fewer items than the reply listed.
    /// </summary>
    void showEquipEff(string cardAwards, Action cbFunc)
    {
        string[] _ary = cardAwards.ToArray(',', true, true);
        List<int> _arr = new List<int>();
        for (int i = 0; i < _ary.Length; i++)
        {
            _arr.Add(Convert.ToInt32(_ary[i].ToArray(':', true, true)[0].ToArray('_', true, true)[1]));
        }

        List<Base_equip> getEquips = new List<Base_equip>();
        for (int i = 0; i < _arr.Count; i++)
        {
            var eq = DataPort.equip.ListBaseEquip.Find(p => p.id == _arr[i]);
            if (eq != null)
            {
                getEquips.Add(eq);
            }
        }

        CardAnimManager.onShowEquipEff(getEquips, cbFunc);
    }

    void RemoveCardParticle()
    {

    }

    /// <summary>
    /// Ten-draws have no free path, so diamonds are always checked against tenHeroSpar.
    /// </summary>
    public void ClickTenHeroButton()
    {
        if (tenHeroSpar > DataPort.user.data.spar)
        {
            DataPort.tip.ViewAnswerGo(Language.Get(8), Language.Get(4), () => {
                if (CardAnimManager.instance)
            {
                CardAnimManager.instance.Close();
            }
            OpenRecharge();
            });
            return;
        }

        if (Singleton.Instance.curServerTime - currTime < 3)
        {
            return;
        }
        currTime = Singleton.Instance.curServerTime;

        // 客户端保存此时的卡池数据 用来和显示之后新抽到的卡池数据对比
        CardAnimManager.setListOld();
        data.PumpHeroCard("Box.getTenCards", DrawTenHeroCard);
    }

    private void DrawTenHeroCard(JsonData obj)
    {
        cardAwards = "";

        #region 每颗星 经验
        // Extra entries from ten-draws are added to the same expStr list as single draws and
        // merged together by showExpAward.
        if (obj.Keys.Contains("awards_extra"))
        {
            string[] _ary = obj["awards_extra"].ToString().ToArray(',', true, true);
            for (int i = 0; i < _ary.Length; i++)
            {
                expStr.Add(_ary[i]);
            }
        }
        #endregion

        if (obj.Keys.Contains("awards"))
        {
            cardAwards = obj["awards"].ToString();
            print("10连抽角色:" + cardAwards);
            // ClickTenHeroButton is passed as the callback, as with the single draw.
            showHeroEff(cardAwards, ClickTenHeroButton);
        }
        currTime = Singleton.Instance.curServerTime - 2;
    }

    /// <summary>
    /// Shows the current cardAwards only after the yield, so it must run after a reply has filled
    /// cardAwards.
    /// </summary>
    IEnumerator toShowSceneHero(Action _CB)
    {
        yield return new WaitForSeconds(0F);
        print("10连抽角色:" + cardAwards);
        showHeroEff(cardAwards, _CB);
    }

    public void ClickTenEquipButton()
    {
        // The price check always runs against tenEquipSpar, since there is no free ten-draw.
        if (tenEquipSpar > DataPort.user.data.spar)
        {
            DataPort.tip.ViewAnswerGo(Language.Get(8), Language.Get(4), () => {
                    if (CardAnimManager.instance)
                    {
                        CardAnimManager.instance.Close();
                    }
                    OpenRecharge();
                });
            return;
        }

        if (Singleton.Instance.curServerTime - currTime < 3)
        {
            return;
        }
        currTime = Singleton.Instance.curServerTime;
        data.PumpHeroCard("Box.getTenEquipBox", DrawTenEquipCard);
    }

    private void DrawTenEquipCard(JsonData obj)
    {
        cardAwards = "";

        if (obj.Keys.Contains("awards"))
        {
            cardAwards = obj["awards"].ToString();
            showEquipEff(cardAwards, ClickTenEquipButton);
            print("10连抽装备:" + cardAwards);
        }
        // Lowering the stamp by only 1 means the next click passes the 3-unit gate two units after
        // this reply.
        currTime = Singleton.Instance.curServerTime - 1;

    }

    /// <summary>
    /// 点击关闭当前界面
    /// </summary>
    public void onChickClose()
    {

        // See the cc field: only the first call in each cycle of three reaches CloseUI.
        if (cc != 0)
        {
            cc++;
            if (cc >= 3)
            {
                cc = 0;
            }
            return;
        }
        else
        {
            cc++;
        }

        // The tutorial advances only when the close actually goes through.
        MainController.CloseUI("ChouCardV2");
        Teach.StepNext();
    }


    public void onClickJumpShop()
    {
        // Opens the Exchange view on its pump-score tab.
        ExchangeOpenVO exVo = new ExchangeOpenVO(Exchange.TYPE_PUMPSCORE, true);
        MainController.OpenUI("Exchange", null, exVo);
    }

    /// <summary>
    /// Releases what this screen created or changed: coroutines, invokes, the lazily loaded
    /// CardDraw and CardEquipPet instances, the hidden MonsterCardMain and the ticket items
    /// registered in Awake.
    /// </summary>
    void OnDestroy()
    {
        StopAllCoroutines();
        instance = null;
        if (sound_WinRes != null)
        {
            Destroy(sound_WinRes.gameObject);
            sound_WinRes = null;
        }

        if (drawCard != null)
        {
            Destroy(drawCard.gameObject);
        }

        if (equipPetCard != null)
        {
            Destroy(equipPetCard.gameObject);
        }
        CancelInvoke();

        if (MonsterCardMain.instances)
        {
            MonsterCardMain.instances.setVisible(true);
        }
        MainTop.SetMoneyTypeDic(BaseIDSet.ITEM_CardTicketA, false);
        MainTop.SetMoneyTypeDic(BaseIDSet.ITEM_CardTicketB, false);
        MainTop.SetMoneyTypeDic(BaseIDSet.ITEM_EQUIPPET_TRICK, false);
    }

    /// <summary>
    /// Refreshes the red-dot state of each card sub-entry and then the parent "card" entry.
    /// </summary>
    public void OnAfterEnterState()
    {
        //全体
        DataPort.redMessage.UpdateMessageByName("card/equip", null);
        DataPort.redMessage.UpdateMessageByName("card/hero", null);
        DataPort.redMessage.UpdateMessageByName("card/time", null);
        DataPort.redMessage.UpdateMessageByName("card/equippet", null);
        DataPort.redMessage.UpdateMessageByName("card/draw", null);
        DataPort.redMessage.UpdateMessageByName("card", null);
    }

    public void OnBeforeLeaveState()
    {
        ControllerScene.instance.setShowHideScene(true);
    }

    public void OnAfterLeaveState()
    {
        DataPort.redMessage.UpdateMessageByName("card", null);
    }

    /// <summary>
    /// Page 0 shows the CH or TW hero panel, page 1 shows the TW limited panel, and pages 2 and 3
    /// show prefabs loaded on first visit. In CH mode page 1 hides the hero panels and shows
    /// nothing in their place. Each page hides the panels of the other pages.
    /// </summary>
    void OnClickSwitTab(int curPage)
    {
        switch (curPage)
        {
            case 0:
                if (VersionInit.Instance.versionVo.cardType == VersionEnum.CardType.CH)
                {
                    heroPanelNormalTW.gameObject.SetActive(false);
                    heroPanelLimitTW.gameObject.SetActive(false);
                    heroPanel.gameObject.SetActive(true);
                    heroPanel.onVisible();
                }
                else if (VersionInit.Instance.versionVo.cardType == VersionEnum.CardType.TW)
                {
                    heroPanelNormalTW.gameObject.SetActive(true);
                    heroPanelLimitTW.gameObject.SetActive(false);
                    heroPanel.gameObject.SetActive(false);
                    heroPanelNormalTW.onVisible();

                }

                if (drawCard != null)
                {
                    drawCard.gameObject.SetActive(false);
                }
                if (equipPetCard != null)
                {
                    equipPetCard.gameObject.SetActive(false);
                }
                break;
            case 1:
                if (VersionInit.Instance.versionVo.cardType == VersionEnum.CardType.TW)
                {
                    heroPanelLimitTW.gameObject.SetActive(true);
                    heroPanelLimitTW.onVisible();
                }
                heroPanelNormalTW.gameObject.SetActive(false);
                heroPanel.gameObject.SetActive(false);

                if (drawCard != null)
                {
                    drawCard.gameObject.SetActive(false);
                }
                if (equipPetCard != null)
                {
                    equipPetCard.gameObject.SetActive(false);
                }
                break;
            case 2:
                if (drawCard == null)
                {
                    // The load is asynchronous, so drawCard stays null until this callback runs.
                    // SetParent with worldPositionStays false keeps the prefab's local layout
                    // under this screen.
                    AppLoad.LoadAsset("town/ui", "CardDraw", () =>
                    {
                        var _obj = LoadManager.GetBundleAsset<GameObject>("town/ui", "CardDraw");
                        var _dCardDraw = Instantiate<GameObject>(_obj).GetComponent<CardDrawController>();
                        _dCardDraw.transform.SetParent(transform, false);
                        drawCard = _dCardDraw;
                    }
                       );
                }
                else
                {
                    drawCard.gameObject.SetActive(true);
                }
                heroPanelNormalTW.gameObject.SetActive(false);
                heroPanelLimitTW.gameObject.SetActive(false);
                heroPanel.gameObject.SetActive(false);
                if (equipPetCard != null)
                {
                    equipPetCard.gameObject.SetActive(false);
                }
                break;
            case 3:
                if (equipPetCard == null)
                {
                    // Loaded and parented the same way as CardDraw, and assigned to equipPetCard
                    // only when the load callback runs.
                    AppLoad.LoadAsset("town/ui", "CardEquipPet", () =>
                    {
                        var _obj = LoadManager.GetBundleAsset<GameObject>("town/ui", "CardEquipPet");
                        var _dequipCard = Instantiate<GameObject>(_obj).GetComponent<CardEquipPetController>();
                        _dequipCard.transform.SetParent(transform, false);
                        equipPetCard = _dequipCard;
                    }
                       );
                }
                else
                {
                    equipPetCard.gameObject.SetActive(true);
                }
                heroPanelNormalTW.gameObject.SetActive(false);
                heroPanelLimitTW.gameObject.SetActive(false);
                heroPanel.gameObject.SetActive(false);
                if (drawCard != null)
                {
                    drawCard.gameObject.SetActive(false);
                }
                break;
        }
    }
}

/// <summary>
/// A serializable pair of transforms, so it can be set in the inspector.
/// </summary>
[Serializable]
public class ParticlePrefab
{
    public Transform particleText;
    public Transform particlStream;
}

/// <summary>
/// Holds the settings for one card animation; beforeStoneNum defaults to -1, and removeBg and
/// isOpenDoor default to true.
/// </summary>
public class CardCartoonParam
{
    public string cardInfo;
    public int addStoneNum;
    public Action cb;
    public bool isNew;
    public int beforeStoneNum = -1;
    public bool removeBg = true;
    public bool isOpenDoor = true;
}
