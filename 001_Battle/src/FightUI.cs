/*
 * Singleton battle HUD. Init picks the top bar for the fight type, hides objects for the wild boar
 * copy, switches to the change-play bottom bar, and links FightTime back to this instance. Skill,
 * ultimate, mount and shield buttons act only while GameInfo.canUIControl is true. Except for the
 * shield, they forward a string id through onClickSkill and report teaching targets. Every frame
 * it checks opponents outside the camera to show left or right edge indicators. It also fades a
 * white overlay with DOTween and clears its delegates on destroy.
 */
using System;
using Battle;
using DG.Tweening;
using M;
using UnityEngine;
using UnityEngine.UI;

public class FightUI : BaseISingleton<FightUI>
{
    public Canvas canvas;
    [SerializeField] private GameObject[] top;
    [SerializeField] private GameObject btnOption;

    [SerializeField] private FightCopyTopUI topCopy;

    [SerializeField] private GameObject topLadder;

    [SerializeField] private GameObject topBossGuild;

    [SerializeField] private GameObject[] wildBoarCopyHideObjects;

    public GraphicRaycaster graRay { get; private set; }
    public GraphicRaycaster graRayOption { get; private set; }
    [SerializeField] private GameObject bottom;
    [SerializeField] private GameObject bottomBg;
    [SerializeField] private UISkillButton[] uiSkills;
    [SerializeField] private UIAoyiButton _uiAoyi;
    [SerializeField] private UIRideButton uiRide;
    [SerializeField] private Image whiteBg;

    [SerializeField]
    private GameObject tip;
    [SerializeField]
    private FightTime time;
    [SerializeField]
    private OutsideTip enemyTipLeft;
    [SerializeField]
    private OutsideTip enemyTipRight;
    [SerializeField]
    private GameObject commonBottom;
    [SerializeField]
    private GameObject changePlayUI;
    [SerializeField]
    private UIShieldButton uiShield;
    public UIAoyiButton uiAoyi => _uiAoyi;
    public RectTransform coinPos;
    [SerializeField] private FightWaveTip waveTip;


    protected override void Awake()
    {
        // When CheckInstance returns false, the rest of Awake is skipped, so the raycaster
        // properties stay null on that instance.
        if (!CheckInstance())
            return;
        whiteBg.gameObject.SetActive(false);
        graRay = gameObject.GetComponent<GraphicRaycaster>();
        // graRayOption belongs to the tip panel, not to this object's own canvas.
        graRayOption = tip.gameObject.GetComponent<GraphicRaycaster>();
    }

    void Start()
    {
        _timeLeft = _updateInterval; //初始化
    }

    //UI初始化
    public void Init()
    {
        topCopy.gameObject.SetActive(false);
        topLadder.SetActive(false);
        topBossGuild.SetActive(false);
        // Boss checks come first, so a fight that is also flagged PvE shows only the boss bar.
        if (GameInfo.fightSType.isBossGuild || GameInfo.fightSType.isBossWorld || GameInfo.fightSType.isBossWorldHelp)
        {
            topBossGuild.SetActive(true);
        }
        else if (GameInfo.fightSType.isPve)
        {
            topCopy.gameObject.SetActive(true);
        }
        else if (GameInfo.fightSType.isPvp)
        {
            topLadder.SetActive(true);
        }

        if (GameInfo.fightSType.isWildBoarCopy)
        {
            foreach (var VARIABLE in wildBoarCopyHideObjects)
            {
                VARIABLE.SetActive(false);
            }
        }

        changePlayUI.SetActive(false);
        if (GameInfo.fightSType.isChangePlay)
        {
            SetChangePlay();
        }

        // FightTime needs this reference so it can invoke LadderOut when the clock runs out.
        time.Init();
        time.fightui = this;
    }

    private float _accum = 0;
    private int _frames = 0;
    private float _timeLeft;

    void Update()
    {
        UpdateEnemyOutsideTip();
    }

    public void SetSkillButtonDataWithEff()
    {
        // The skills always come from FightEntrance.MainPlayer; the cooldown effect is then shown
        // on every skill button.
        SetSkillButtonData(FightEntrance.MainPlayer);
        for (int i = 0, length = uiSkills.Length; i < length; i++)
        {
            uiSkills[i].ShowCdEff();
        }
    }

    public void SetSkillButtonData(IUIRole _data)
    {
        for (int i = 0, length = uiSkills.Length; i < length; i++)
        {
            uiSkills[i].SetData(_data, GameInfo.fightSType.isPvp);
        }

        uiAoyi.SetData(_data, GameInfo.fightSType.isPvp);
        SetRideButtonData(_data);
        // The shield button is initialised only when PvE start data exists, its current fight has
        // IsShield set, and the button is assigned.
        if (GameInfo.fightSType.fightStartPve != null && GameInfo.fightSType.fightStartPve.curFight.IsShield && uiShield != null)
        {
            uiShield.Setinit();
        }
    }

    public void SetRideButtonData(IUIRole _data)
    {
        // Both the normal ride button and the change-play bottom bar's ride button get
        // GameInfo.mainRole.
        uiRide.SetData(GameInfo.mainRole, GameInfo.fightSType.isPvp);
        ChangePlay.ChangeBottomUI.I.uiRide.SetData(GameInfo.mainRole, GameInfo.fightSType.isPvp);
    }

    public void SetChangePlay()
    {
        commonBottom.SetActive(false);
        changePlayUI.SetActive(true);
    }

    public void TopUI(float _num, int type)
    {

    }

    public void ViewTip(bool show)
    {
        tip.SetActive(show);
    }

    public Action<string> onClickSkill;

    /// <summary>
    /// A skill button fires only if its UI slot has data and a listener is attached. The id sent is
    /// GameInfo.uiSkills at the same index; skill 3 reports no teaching target.
    /// </summary>
    public void OnClickSkill1()
    {
        if (!GameInfo.canUIControl)
        {
            return;
        }

        if (uiSkills[0].hasData && onClickSkill != null)
        {
            onClickSkill(GameInfo.uiSkills[0]);
            FightTeachManager.OnTarget(FightTeachType.ClickSkill1);
        }
    }

    public void OnClickSkill2()
    {
        if (!GameInfo.canUIControl)
        {
            return;
        }

        if (uiSkills[1].hasData && onClickSkill != null)
        {
            onClickSkill(GameInfo.uiSkills[1]);
            FightTeachManager.OnTarget(FightTeachType.ClickSkill2);
        }
    }

    public void OnClickSkill3()
    {
        if (!GameInfo.canUIControl)
        {
            return;
        }

        if (uiSkills[2].hasData && onClickSkill != null)
        {
            onClickSkill(GameInfo.uiSkills[2]);
        }
    }

    /// <summary>
    /// Unlike the skill slots, the ultimate and mount buttons send fixed ids and do not check for
    /// button data.
    /// </summary>
    public void OnClickAY()
    {
        if (!GameInfo.canUIControl)
        {
            return;
        }

        if (onClickSkill != null)
        {
            onClickSkill("Aoyi");
            FightTeachManager.OnTarget(FightTeachType.ClickAoyi);
        }
    }

    public void OnClickMount()
    {
        if (!GameInfo.canUIControl)
        {
            return;
        }

        if (onClickSkill != null)
        {
            onClickSkill("Mount");
        }
    }

    public void OnClickShild()
    {
        if (!GameInfo.canUIControl)
        {
            return;
        }

        // The shield is handled by its button directly rather than through onClickSkill.
        uiShield.SetBttonBuff();
    }

    public void CleanUI()
    {
        foreach (var VARIABLE in top)
        {
            VARIABLE.SetActive(false);
        }

        // The top objects are not null-checked, but the bottom and its background are; the
        // joystick singleton is hidden too.
        if (bottom != null)
            bottom.SetActive(false);
        if (bottomBg != null)
            bottomBg.SetActive(false);
        VirtualJoyStick.I.gameObject.SetActive(false);
    }


    public RectTransform bossInfoParent;


    /// <summary>
    /// Invoked by FightTime once the fight's run time reaches the stage time.
    /// </summary>
    public Action LadderOut;

    private void ViewEnemyOutsideTip(bool left, bool view, int i = 0)
    {
        // In tower rune fights, the edge indicators are never shown or hidden from here.
        if (GameInfo.fightSType.isTowerRune)
        {
            return;
        }

        OutsideTip tipObj;
        if (left)
        {
            tipObj = enemyTipLeft;
        }
        else
        {
            tipObj = enemyTipRight;
        }

        if (view)
        {
            tipObj.Appear();
            // i selects the indicator image; UpdateEnemyOutsideTip passes 1 or 2 for a Boom_Car
            // and 0 otherwise.
            tipObj.SetImage(i);
        }
        else
        {
            tipObj.DisAppear();
        }
    }

    private void UpdateEnemyOutsideTip()
    {
        if (!GameInfo.isStartFight)
            return;
        bool isViewLeft = false;
        bool isViewRight = false;
        int index = 0;
        // Null or unselectable opponents, and those that IsLimitInCamera2 accepts, are skipped.
        // The first remaining opponent at or beyond the left border claims the left indicator, and
        // the first at or beyond the right border claims the right.
        for (int i = 0; i < GameInfo.OpponentStageObjects.All.Count; i++)
        {
            var value = GameInfo.OpponentStageObjects.All[i];
            if (value != null)
            {
                if (!value.canSelected)
                    continue;
                if (value.cameraManager.IsLimitInCamera2(value.m_transform))
                    continue;
                var pos = value.m_transform.position.x;
                if (pos <= value.cameraManager.leftXBorderCur && !isViewLeft)
                {
                    isViewLeft = true;
                    if (value.Data.name == "Boom_Car")
                    {
                        index = 1;
                    }
                }
                else if (pos >= value.cameraManager.rightXBorderCur && !isViewRight)
                {
                    isViewRight = true;
                    if (value.Data.name == "Boom_Car")
                    {
                        index = 2;
                    }
                }
            }
        }

        // Once the fight has ended, both indicators are hidden even if opponents are off-screen.
        if (isViewLeft && !GameInfo.isFightEnd)
        {
            ViewEnemyOutsideTip(true, true, index);
        }
        else
        {
            ViewEnemyOutsideTip(true, false);
        }

        if (isViewRight && !GameInfo.isFightEnd)
        {
            ViewEnemyOutsideTip(false, true, index);
        }
        else
        {
            ViewEnemyOutsideTip(false, false);
        }
    }

    public void AppearEndBg(bool appear, float time, Action onEnd = null)
    {
        // `from` is captured by the tween's getter and setter, so the tween animates this local.
        // Each update copies it into the overlay's alpha, going from 0 to 1 when appearing and
        // from 1 to 0 otherwise.
        var from = 0f;
        var to = 0f;
        if (appear)
        {
            from = 0f;
            to = 1f;
        }
        else
        {
            from = 1f;
            to = 0f;
        }
        
        // The overlay is activated before fading but not deactivated after a fade-out.
        if (whiteBg != null)
            whiteBg.gameObject.SetActive(true);
        DOTween.To(() => from, x => from = x, to, time).OnUpdate(() =>
        {
            if (whiteBg != null)
            {
                var tempColor = whiteBg.color;
                tempColor.a = from;
                whiteBg.color = tempColor;
            }
        }).OnComplete(() =>
        {
            if (onEnd != null)
                onEnd();
            onEnd = null;
        });
    }

    public UnityEngine.UI.Text[] CoinTextArrray;

    protected override void OnDestroy()
    {
        base.OnDestroy();
        // Clearing the delegates keeps their subscribers from being held by this destroyed HUD.
        onClickSkill = null;
        LadderOut = null;
    }

    private long mFrameCount;
    private long mLastFrameTime;
    private float _updateInterval = 1f;

    /// <summary>
    /// Counts frames and, once at least 1000 ms have passed, stores frames per second in the static
    /// mLastFps. For example, 62 frames over 1030 ms gives 62 / 1.03, which truncates to 60.
    /// </summary>
    void UpdateTick()
    {
        mFrameCount += 1;
        long curtTick = TickToMilliSec(System.DateTime.Now.Ticks);
        if (mLastFrameTime == 0)
            mLastFrameTime = TickToMilliSec(System.DateTime.Now.Ticks);
        long cost = curtTick - mLastFrameTime;
        if (cost >= 1000)
        {
            long fps = 0;
            fps = (long) (mFrameCount * 1.0f / (cost / 1000.0f));
            mLastFps = fps;
            mFrameCount = 0;
            mLastFrameTime = curtTick;
        }
    }

    private static long mLastFps = 0;

    private static long TickToMilliSec(long tick)
    {
        // DateTime ticks are 100 ns each, so 10,000 ticks make one millisecond.
        return tick / (10 * 1000);
    }
}
