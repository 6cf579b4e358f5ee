/*
 * Drives the Manito screen: a row of statue slots, each with a status mark, the first-place
 * player, the remaining offering count and a countdown. Awake registers the static Instance,
 * points each slot's onEffectShow at OnEffShow and subscribes to VIP changes. OnBeforeEnter loads
 * award strings and the VIP use limit, then calls Guild_manito.init; its reply runs updateUI and
 * starts manitoShowtime once per second. The ManitoInfo popup and the tip menu call back in
 * through updateUI, SetRoleEffects, SetRoleActive and SetStatusActive to redraw the screen and
 * show or hide the statues. OnDestroy cancels every scheduled call and unsubscribes.
 */
using UnityEngine;
using UnityEngine.UI;
using LitJson;
using M;
using M.Common;
using DG.Tweening;

public class Manito_controller : MonoBehaviour
{
    [SerializeField]
    private ManitoRole_controller[] role;//12个玩家预制
    [SerializeField]
    private Text txt_time;//最大进处可是礼物时间
    [SerializeField]
    private Text txt_times;//剩余可进处次数：3/3
    [SerializeField]
    private Text txt_name;//头名名字
    [SerializeField]
    private Text txt_award;//头名头衔：土豪
    [SerializeField]
    private Text txt_show;//头衔
    [SerializeField]
    private GameObject statusController;
    public Sprite[] statusArr;//状态图片标签图
    public Image[] statusShow;//雕塑的状态
    public Sprite[] rankArr;//排名
    public ManitoInfo_controller info;//小弹框
    [HideInInspector]
    public string goldAward;//玩家金币奖励
    [HideInInspector]
    public string sparAward;//玩家钻石奖励
    [HideInInspector]
    public string rankAward;//每日参拜奖励
    [HideInInspector]
    public int playNum;//玩家参拜次数
    private string goldAwardLucky;//最佳玩家金币奖励
    private string sparAwardLcuky;//最佳玩家钻石奖励
    [HideInInspector]
    public User_guild_manito first_manito;

    /// <summary>
    /// Countdown in the same units as curServerTime, clamped at 0; a positive value keeps
    /// manitoShowtime ticking for one more pass after the deadline.
    /// </summary>
    private int progressTime = 0;
    //单例控制器 
    public static Manito_controller Instance;

    [SerializeField]
    private GameObject fx_effects;
    [SerializeField]
    private GameObject fx_effectsStar;
    [SerializeField]
    private AudioClip[] music;
    [SerializeField]
    private GameObject position;
    [SerializeField]
    private Button btnName;

    void Awake()
    {
        Instance = this;
        for (int a = 0; a < role.Length; a++)
        {
            ManitoRole_controller temp = role[a];
            temp.onEffectShow = OnEffShow;
        }
        DataPort.vip.onValueChange += OnVipCallBack;
    }
    public void OnBeforeEnter()
    {
        // Each value is the first base-table row of that type, or empty when no row matches.
        goldAward = Manito_port.getBaseDataFirst("GOLD_AWARD");
        sparAward = Manito_port.getBaseDataFirst("SPAR_AWARD");
        rankAward = Manito_port.getBaseDataFirst("RANK_AWARD");
        goldAwardLucky = Manito_port.getBaseDataFirst("LUCKY_GOLD_AWARD");
        sparAwardLcuky = Manito_port.getBaseDataFirst("LUCKY_SPAR_AWARD");
        // The use limit comes from the VIP tier's manitoNum and is recomputed in OnVipCallBack
        // when VIP changes.
        playNum = DataPort.vip.SelectFirstBase(DataPort.user.GetUser().vip).manitoNum;
        JsonData obj = new JsonData();
        obj["gid"] = DataPort.guild.userGuild.id;
        SocketController.api("Guild_manito.init", obj, delegate (JsonData data)
        {
            if (data.Contains("first_manito"))
            {
                first_manito = new User_guild_manito(data["first_manito"]);
            }
            updateUI();
            // The repeating countdown starts only after the first init reply, so txt_time keeps
            // its prefab text until then.
            InvokeRepeating("manitoShowtime", 0, 1);
        });
    }

    //更新数据
    public void updateUI()
    {
        // Shows remaining and total uses: playNum 3 with 1 used gives "2" and "3".
        txt_times.text = Language.Get(23004, new string[] { (playNum - DataPort.manito.userData.num).ToString(), playNum.ToString() });
        for (int a = 0; a < role.Length; a++)
        {
            // Only empty slots are filled, so a slot that already holds a player is not rewritten
            // on refresh; with 3 list entries, slots 0 to 2 get data and later empty slots are set
            // to none.
            if (a < DataPort.manito.listData.Count && role[a].uData == null)
            {
                role[a].setData(DataPort.manito.listData[a], a);
            }
            else if (role[a].uData == null)
            {
                role[a].setNone(true, a);

            }
        }
        for (int s = 0; s < statusShow.Length; s++)
        {
            // Each manitoRole entry is parsed as a number: 1 uses statusArr[1], 2 uses
            // statusArr[0], anything else hides that mark.
            if (int.Parse(DataPort.manito.userData.manitoRole[s]) == 1)//金色
            {
                statusShow[s].sprite = statusArr[1];
                statusShow[s].gameObject.SetActive(true);
            }
            else if (int.Parse(DataPort.manito.userData.manitoRole[s]) == 2)//银色
            {
                statusShow[s].sprite = statusArr[0];
                statusShow[s].gameObject.SetActive(true);
            }
            else
            {
                statusShow[s].gameObject.SetActive(false);
            }
        }
        // Takes the amount of the first entry of the lucky spar award: "consCoin:500,..." yields
        // "500".
        string[] strTemp2 = sparAwardLcuky.Split(',')[0].Split(':');
        txt_award.text = Language.Get(23005, new string[] { strTemp2[1].ToString() });
        if (first_manito != null)
        {
            txt_show.text = Language.Get(23006);
            txt_name.text = first_manito.name;
            btnName.interactable = true;
        }
        else
        {
            // With no first-place player the name and title labels keep whatever they last showed;
            // only the button is disabled.
            btnName.interactable = false;
        }
    }
    //点击+
    public void OnClickAdd()
    {
        // Statues and status marks stay hidden while the dialog is open; enter, cancel and tapping
        // the background each show them again.
        SetRoleActive(false);
        SetStatusActive(false);
        TipDialogVo vo = new TipDialogVo();
        vo.isAnswer = true;
        vo.content = Language.Get(23007);
        vo.enterBtnName = Language.Get(23008);
        vo.onEnter = delegate ()
        {
            SetRoleActive(true);
            SetStatusActive(true);
            MainController.OpenUI("VIP", null, null, true, false, delegate (GameObject o)
            {
                UIView view = o.GetComponent<UIView>();
                // Refreshes the counts when the VIP view enters its Hide state (stateTransform[(int)ViewState.Hide]), so
                // a VIP upgrade is shown on return.
                view.stateTransform[(int)ViewState.Hide].callBeforeEnterState.AddListener(delegate
                {
                    updateUI();
                });
            });
        };
        vo.onCancel = delegate ()
        {
            SetRoleActive(true);
            SetStatusActive(true);
        };
        vo.OnClickBg = delegate ()
        {
            SetRoleActive(true);
            SetStatusActive(true);
        };
        DataPort.tip.ViewDialog(vo);
    }
    //vip改变的回调
    private void OnVipCallBack(User_vip vip)
    {
        // Recomputes the limit and the count label but not the rest of the screen.
        playNum = DataPort.vip.SelectFirstBase(DataPort.user.GetUser().vip).manitoNum;
        txt_times.text = Language.Get(23004, new string[] { (playNum - DataPort.manito.userData.num).ToString(), playNum.ToString() });
    }
    //参拜剩余时间
    private void manitoShowtime()
    {
        // Runs every second. Once the countdown has reached 0, nothing happens after server time
        // passes manitoTime, so the label keeps its last value.
        if (DataPort.guild.userGuild.manitoTime >= Singleton.Instance.curServerTime || progressTime > 0)
        {
            progressTime = Mathf.Max(0, DataPort.guild.userGuild.manitoTime - Singleton.Instance.curServerTime);
            // Func.dateFormat formats the remaining progressTime for text id 23009.
            txt_time.text = Language.Get(23009, new string[] { Func.dateFormat("xx:xx:xx", progressTime) });
            // Data is reloaded once, on the first tick at or past manitoTime.
            if (progressTime == 0)
            {
                JsonData obj = new JsonData();
                obj["gid"] = DataPort.guild.userGuild.id;
                SocketController.api("Guild_manito.init", obj, delegate (JsonData data)
                {
                    if (data.Contains("first_manito"))
                    {
                        first_manito = new User_guild_manito(data["first_manito"]);
                    }
                    updateUI();
                });
            }
        }
    }
    //说明
    public void OnClickHelp()
    {
        DataPort.tip.ViewExplain(7);
    }
    /// <summary>
    /// Hides statues and status marks before opening ManitoIns on the front canvas.
    /// </summary>
    public void OnClickShow()
    {
        SetRoleActive(false);
        SetStatusActive(false);
        MainController.OpenUI("ManitoIns", UIController.instance.canvasFront.gameObject);
    }

    /// <summary>
    /// Does nothing for an absent first-place player or for the player themself; otherwise opens
    /// the tip menu anchored at position.
    /// </summary>
    public void OnClickName()
    {
        if (first_manito == null)
            return;
        if (first_manito.uid == DataPort.user.data.uid)
            return;
        TipMenuData vo = new TipMenuData();
        vo.uid = first_manito.uid.ToString();
        vo.positionTranform = position.transform;
        vo.clickEnterCb = OnMenuEnter;
        vo.privateChatCb = OnMenuAfter;
        vo.sendFlowerCb = OnMenuAfter;
        vo.userInfoFight = first_manito.fight;
        DataPort.tip.ViewTipMenu(vo);
    }
    public void OnMenuEnter()
    {
        SetRoleActive(false);
        SetStatusActive(false);
    }
    public void OnMenuAfter()
    {
        SetRoleActive(true);
        SetStatusActive(true);
    }
    //关闭按钮
    public void OnClickClose()
    {
        // Cancelling the pending OnPlayLucky keeps the ManitoLucky popup from opening after the
        // screen is hidden.
        UIViewSwitcher.SetState("Manito", ViewState.Hide, null, true);
        if (IsInvoking("OnPlayLucky"))
        {
            CancelInvoke("OnPlayLucky");
        }
    }
    //设置雕塑为可见可不可见
    public void SetRoleActive(bool value)
    {
        // Only slots up to the list count are touched, so slots set to none keep their current
        // visibility.
        for (int i = 0; i < DataPort.manito.listData.Count; i++)
        {
            role[i].visbleRole(value);
        }
    }
    //设置状态为反此可见
    public void SetStatusActive(bool value)
    {
        statusController.SetActive(value);
    }
    //雕塑执行相应动作
    public void SetRoleEffects(int num, bool isLucky = false, string award = "", bool isFirst = false)
    {
        SoundManager.I.PlayKeySound2D(music[0]);
        role[num].rolePlay();
        role[num].effectsShow(isLucky);
        if (award != string.Empty)
        {
            DataPort.tip.ViewAwardList(award, null);
        }
        if (isFirst)
        {
            Invoke("OnPlayLucky", 1.73f);
        }
    }
    //加载自动弹框
    private void OnPlayLucky()
    {
        MainController.OpenUI("ManitoLucky", UIController.instance.canvasFront.gameObject);
    }
    //特效
    private void OnEffShow(Transform tf, bool lucky)
    {
        if (lucky)
        {
            ObjectPoolManager.Spawn(fx_effectsStar, tf, 3);
        }
        else
        {
            ObjectPoolManager.Spawn(fx_effects, tf, 3);
        }
    }
    void OnDestroy()
    {
        Instance = null;
        first_manito = null;
        // CancelInvoke with no name already stops both OnPlayLucky and the per-second
        // manitoShowtime.
        CancelInvoke();
        if (IsInvoking("OnPlayLucky"))
        {
            CancelInvoke("OnPlayLucky");
        }
        if (IsInvoking("manitoShowtime"))
        {
            CancelInvoke("manitoShowtime");
        }
        DataPort.vip.onValueChange -= OnVipCallBack;
    }
}
