/*
 * Drives the guild dice-guessing screen. On show it asks the server for this guild's game state,
 * fills the reward, streak and remaining-count texts from DataPort, and rebuilds the daily ranking
 * list from the reply. A bet sends Guild_craps.betCrops, and the reply goes one of two ways. With
 * skip-animation off, the dice roll in staggered coroutines while input is blocked until the last
 * one ends; with it on, the reply goes straight to OpenResult. OpenResult packs the reply into a
 * dictionary for the win or lose view and refreshes this screen when that view hides. When no
 * plays remain, a click runs the add-count path, whose purchase dialog depends on the version's
 * VIP buy setting.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using LitJson;
using M;
using M.Common;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;
using UnityEngine.Events;


public class GameGuessController : UIViewController
{


    [SerializeField] private Text txt_addPer;

    [SerializeField] private Text[] txt_awards;

    [SerializeField] private Toggle toggle_skipAnimation;

    [SerializeField] private Text txt_keepWinCount;

    [SerializeField] private TMPro.TextMeshProUGUI txt_leastCount;

    [SerializeField] private Text txt_best;

    [SerializeField] private Text txt_bestAward;

    [SerializeField] private Text txt_todayRanking;

    [SerializeField] private GameGuessDiceController[] dice;

    [SerializeField] private GameGuessListController listController;

    /// <summary>
    /// Server time of the last accepted bet click. It starts at -1 so the first click passes the
    /// throttle in OnClickResult.
    /// </summary>
    private int currTime = -1;
    /// <summary>
    /// audio[0] is played each time a die appears during a roll.
    /// </summary>
    [SerializeField] private AudioClip[] audio;

    protected override void Awake()
    {
        base.Awake();

        // Each die gets its array index as id, which it passes back to its completion callback.
        for (var i = 0; i < dice.Length; i++)
        {
            dice[i].id = i;
        }

        // Seeds the per-user skip preference before UpdateUI reads it, so a first-time player
        // starts with the toggle off and animations playing.
        FirstCheckSkipAni();

        toggle_skipAnimation.onValueChanged.AddListener(OnFilterToggle);
    }

    protected override void OnBeforeShow()
    {
        base.OnBeforeShow();
    }

    protected override void OnAfterShow()
    {
        base.OnAfterShow();

        User_guild tmp_userGuild = DataPort.guild.userGuild;
        JsonData sendData = new JsonData();
        sendData["gid"] = tmp_userGuild.id;
        // InitCallBack receives the reply, and UpdateGuessList reads its ranking keys.
        SocketController.api("Guild_craps.initCrops", sendData, InitCallBack);
    }

    private void InitCallBack(JsonData obj)
    {
        // Dice are reset to face 6 before the texts are refreshed.
        StopDice();
        UpdateUI();
        UpdateGuessList(obj);
    }

    private void UpdateGuessList(JsonData obj)
    {
        // Cell objects are reused across calls. Existing entries are overwritten in place and only
        // missing ones are created.
        if (listController.dataList == null)
            listController.dataList = new List<GameGuessListCellVo>();

        var tmp_dic = obj as IDictionary;

        // Without rankMax the best-player texts fall back to language entry 23146 and "X0".
        if (tmp_dic.Contains("rankMax"))
        {
            JsonData bestMsg = obj["rankMax"];
            txt_best.text = Language.Get(23145, new string[] { (string) bestMsg["name"] }, '#');
            txt_bestAward.text = "X" + Func.Obj2StringNumber(bestMsg["awardMax"].ToString());
        }
        else
        {
            txt_best.text = Language.Get(23146, null, '#');
            txt_bestAward.text = "X0";
        }

        if (tmp_dic.Contains("rankList"))
        {
            int countAllPerPlay = 0;
            JsonData rankList = obj["rankList"];

            if (rankList.Count > 0)
            {
                // Rank is position plus one, so the server's order is the displayed order. For
                // example, three entries get playerNo 1, 2 and 3.
                for (int i = 0; i < rankList.Count; i++)
                {
                    GameGuessListCellVo tmp_cellVo;
                    if (listController.dataList.Count <= i)
                    {
                        tmp_cellVo = new GameGuessListCellVo();
                        listController.dataList.Add(tmp_cellVo);
                    }
                    else
                        tmp_cellVo = listController.dataList[i];

                    tmp_cellVo.playerNo = i + 1;
                    tmp_cellVo.name = (string) rankList[i]["name"];
                    tmp_cellVo.awards = (int) rankList[i]["awardToday"];
                    tmp_cellVo.time = (int) rankList[i]["num"];

                    // Counts entries with at least one play. With num values 3, 0 and 1, entry
                    // 23147 receives "2" and "3".
                    if (tmp_cellVo.time > 0)
                        countAllPerPlay++;
                }

                // Drops leftover rows from a longer earlier list, so the view holds exactly
                // rankList.Count rows.
                if (listController.dataList.Count > rankList.Count)
                    listController.dataList = listController.dataList.GetRange(0, rankList.Count);

                txt_todayRanking.text = Language.Get(23147,
                    new string[] { countAllPerPlay.ToString(), rankList.Count.ToString() }, '#');
            }
            else
            {
                // An empty ranking also resets the best-player texts, overriding any rankMax
                // values set above.
                txt_best.text = Language.Get(23146, null, '#');
                txt_bestAward.text = "X0";
                txt_todayRanking.text = Language.Get(23147, new string[] { "0", "0" }, '#');
            }

            // Reload runs only when rankList is present; without it the list keeps its previous
            // rows.
            listController.Reload();
        }
    }

    private void UpdateUI()
    {
        User_gameGuess tmp_guess = DataPort.guessGame.userGuess;
        // award is a comma list of key:amount pairs. For example, "gold:100,gexp:5" writes X plus
        // the formatted 100 into txt_awards[0] and X plus the formatted 5 into txt_awards[2].
        string[] award = DataPort.guessGame.userGuess.award.ToArray(',', true);
        for (int i = 0; i < award.Length; i++)
        {
            var tmp_oneAward = award[i].ToArray(':', true);
            int tmp_index = 0;

            switch (tmp_oneAward[0])
            {
                case "gold":
                    tmp_index = 0;
                    break;
                case "consCoin":
                    tmp_index = 1;
                    break;
                case "gexp":
                    tmp_index = 2;
                    break;
                case "devote":
                    tmp_index = 3;
                    break;
            }

            txt_awards[tmp_index].text = "X" + Func.Obj2StringNumber(tmp_oneAward[1]);
        }

        // The CRAPS_TIMES row's value is shown beside serialWin in entry 23148.
        Base_guild_craps worshipTalent =
            BaseISingleton<DB.DBManager>.I.DBH.SelectFirstDB<Base_guild_craps>("base_guild_craps",
                "type='CRAPS_TIMES'", string.Empty);

        txt_keepWinCount.text = Language.Get(23148,
            new string[] { tmp_guess.serialWin.ToString(), worshipTalent.value.ToString() }, '#');
        txt_leastCount.text = Language.Get(23149, new string[] { tmp_guess.GetLeastCount().ToString() }, '#');
        // The bonus number is Count() of what GetUserGuildScience returns for GUESS.
        txt_addPer.text = "+" + DataPort.guild.userGuild.GetUserGuildScience(GuildScienceType.GUESS).Count() + "%)";

        // A stored 1 turns the toggle on and 0 turns it off. A stored -1 would also read as on,
        // but Awake has already replaced -1 with 0.
        int isSkipAnimator = PlayerPrefs.GetInt(DataPort.user.GetUser().uid + "#guessSkipAnimoter", -1);
        toggle_skipAnimation.isOn = isSkipAnimator == 0 ? false : true;
        UpdateRedMessage();
    }

    private void UpdateRedMessage()
    {
        // Refreshes the red-message entries from the most specific path up to the guild root.
        DataPort.redMessage.UpdateMessageByName("guild/game/guess");
        DataPort.redMessage.UpdateMessageByName("guild/game");
        DataPort.redMessage.UpdateMessageByName("guild");
    }

    public void OnFilterToggle(bool isOn)
    {
        // The key is the uid plus "#guessSkipAnimoter", so each account on the device keeps its
        // own choice.
        PlayerPrefs.SetInt(DataPort.user.GetUser().uid + "#guessSkipAnimoter", isOn ? 1 : 0);
    }

    void FirstCheckSkipAni()
    {
        int isSkipAnimator = PlayerPrefs.GetInt(DataPort.user.GetUser().uid + "#guessSkipAnimoter", -1);

        if (isSkipAnimator == -1)
            PlayerPrefs.SetInt(DataPort.user.GetUser().uid + "#guessSkipAnimoter", 0);
    }

    public void OnClickResult(int value)
    {
        // Ignores a click while curServerTime has not moved at least 1 past the last accepted
        // click, so repeated taps within that span send one bet.
        if (Singleton.Instance.curServerTime - currTime < 1)
            return;

        currTime = Singleton.Instance.curServerTime;

        // With no plays left, a click opens the add-count flow instead of betting.
        if (DataPort.guessGame.userGuess.GetLeastCount() <= 0)
        {
            OnClickAddNum();
        }
        else
        {
            JsonData sendData = new JsonData();
            sendData["gid"] = DataPort.guild.userGuild.id;
            // A value of -1 sends bet 0; any other value sends bet 1.
            sendData["bet"] = value == -1 ? 0 : 1;
            SocketController.api("Guild_craps.betCrops", sendData, OnBetCallBack);
        }
    }

    private void OnBetCallBack(JsonData obj)
    {
        Debug.Log(JsonMapper.ToJson(obj));

        // On the animation path input is blocked here and unblocked only in DelayShowResult.
        if (!toggle_skipAnimation.isOn)
        {
            DataPort.tip.ViewBlock();

            // craps is a comma list of die faces. Die i appears after 0.5*(i+1) seconds, so three
            // dice appear at 0.5, 1.0 and 1.5 s.
            var tmp_result = ((string) obj["craps"]).ToArray(',', true);
            for (int i = 0; i < tmp_result.Length; i++)
            {
                dice[i].gameObject.SetActive(false);
                StartCoroutine(DelayPlayDic(0.5f * (i + 1), i, tmp_result[i], obj));
            }
        }
        else
        {
            OpenResult(obj);
        }
    }

    IEnumerator DelayPlayDic(float waitSeconds, int index, string status, JsonData obj)
    {
        yield return new WaitForSeconds(waitSeconds);

        dice[index].gameObject.SetActive(true);

        BaseINetSingleton<SoundManager>.I.PlayKeySound2D(audio[0]);

        // Only the die at index 2 gets a completion callback. The result therefore opens 0.5 s
        // after that die's animation reports completion.
        if (index == 2)
        {
            // Animator state names are the face prefixed with "0"; for example, face 4 plays state
            // "04".
            PlayDice(index, "0" + status, delegate(int d) { StartCoroutine(DelayShowResult(obj)); });
        }
        else
        {
            PlayDice(index, "0" + status);
        }
    }

    IEnumerator DelayShowResult(JsonData obj)
    {
        yield return new WaitForSeconds(0.5f);
        DataPort.tip.ViewUnblock();
        OpenResult(obj);
    }

    void OpenResult(JsonData obj)
    {
        // isWin 1 selects the succeed view, and any other value selects the lose view.
        var type = (int) obj["isWin"];
        var tmp_data = new Dictionary<string, object>();

        tmp_data.Add("isWin", type);
        // round is true when isDice is non-zero. result is 0 when isBig is 1, otherwise 1.
        tmp_data.Add("round", (int) obj["isDice"] == 0 ? false : true);
        tmp_data.Add("result", (int) obj["isBig"] == 1 ? 0 : 1);
        tmp_data.Add("total", (int) obj["total"]);
        tmp_data.Add("awards", (string) obj["cAward"]);
        var tmp_text = string.Empty;
        // dAward entries are tagged #0 and eAward entries #1 so the result views can label each
        // reward's origin. For example, dAward "a:1" and eAward "b:2" become "a:1#0,b:2#1" once
        // the trailing comma is cut.
        if ((obj as IDictionary).Contains("dAward"))
        {
            var addAwards = ((string) obj["dAward"]).ToArray(',', true);

            for (var i = 0; i < addAwards.Length; i++)
            {
                tmp_text += addAwards[i] + "#0,";
            }
        }

        if ((obj as IDictionary).Contains("eAward"))
        {
            var addAwards = ((string) obj["eAward"]).ToArray(',', true);

            for (var i = 0; i < addAwards.Length; i++)
            {
                tmp_text += addAwards[i] + "#1,";
            }

            // keep is added only when the reply has eAward, and is true when that string is
            // non-empty. The result views treat a missing keep as false.
            if ((string) obj["eAward"] != string.Empty)
            {
                tmp_data.Add("keep", true);
            }
            else
            {
                tmp_data.Add("keep", false);
            }
        }

        // addAwards is left out when neither list produced entries, and the result views then hide
        // their second reward row.
        if (tmp_text != string.Empty)
        {
            tmp_data.Add("addAwards", tmp_text.Substring(0, tmp_text.Length - 1));
        }


        UIViewSwitcher.LoadToState(UIController.instance.canvasFront.transform,
            type == 1 ? "GameGuessSucceed" : "GameGuessLose", ViewState.Show, tmp_data, true, false, false,
            delegate(GameObject o)
            {
                UIView tmp_view = o.GetComponent<UIView>();
                // When the result view hides, this screen reloads its counts and rewards.
                tmp_view.stateTransform[(int)ViewState.Hide].callAfterEnterState.AddListener(delegate() { UpdateUI(); });
            }, false);

        // With animation skipped, each die jumps straight to its face from craps, one face per
        // entry in dice.
        if (toggle_skipAnimation.isOn)
        {
            var tmp_result = ((string) obj["craps"]).ToArray(',', true);
            for (int i = 0; i < dice.Length; i++)
            {
                dice[i].SetNum(int.Parse(tmp_result[i]));
            }
        }

        // Refreshes the ranking from the bet reply. A missing rankList leaves the list as it was,
        // while a missing rankMax resets the best texts.
        UpdateGuessList(obj);
    }

    public void OnClickAddNum()
    {
        IsCanAddNum();
    }


    /// <summary>
    /// Returns false when no purchase is possible or the buy type is unhandled, and true once a
    /// dialog is shown. The spar check happens on confirm, not here.
    /// </summary>
    private bool IsCanAddNum()
    {
        // EXTRA_COST's value is read as key:amount pairs, and the cost is the first pair's amount;
        // for example, "x:50,y:80" gives 50.
        Base_guild_craps worshipMaxCount =
            BaseISingleton<DB.DBManager>.I.DBH.SelectFirstDB<Base_guild_craps>("base_guild_craps",
                "type='EXTRA_COST'", string.Empty);
        int cost = 0;

        switch (VersionInit.Instance.versionVo.vipBuyCountType)
        {
            case VersionEnum.VipBuyExtraCountType.onLyVip:

                int vipLeastCount = DataPort.guessGame.userGuess.GetVipLeastCount();
                Base_vip vipBase = DataPort.vip.SelectFirstBase(DataPort.user.GetUser().vip);
                Base_vip vipBase2 = DataPort.vip.SelectFirstBase(DataPort.user.GetUser().vip + 1);

                // Stops only when there is no next VIP level and no VIP purchases are left. A
                // lower VIP level with none left still sees the dialog pointing to VIP.
                if (vipBase2 == null && vipLeastCount == 0)
                {
                    DataPort.tip.ViewSys(Language.Get(23150, null, '#'), false);
                    return false;
                }

                cost = int.Parse(worshipMaxCount.value.ToArray(',', true)[0].ToArray(':', true)[1]);
                TipDialogVo tmp_vo = new TipDialogVo();
                tmp_vo.isAnswer = true;
                // With purchases left the dialog offers a buy (23151 with cost, remaining count
                // and crapsNum); with none it uses entries 23152 and 42005.
                tmp_vo.content = vipLeastCount > 0
                    ? Language.Get(23151, new string[]
                    {
                        cost.ToString(), vipLeastCount.ToString(), vipBase.crapsNum.ToString()
                    }, '#')
                    : Language.Get(23152, null, '#');
                tmp_vo.enterBtnName = vipLeastCount > 0 ? Language.Get(1, null, '#') : Language.Get(42005, null, '#');
                tmp_vo.onEnter = delegate()
                {
                    // Re-reads the count at confirm time instead of using the vipLeastCount
                    // captured when the dialog opened.
                    int tmp_vipLeast = DataPort.guessGame.userGuess.GetVipLeastCount();
                    if (tmp_vipLeast > 0)
                    {
                        // Spar is checked locally before addCropsNum is sent, and OnAddCallBack
                        // then refreshes the screen.
                        if (DataPort.user.GetUser().spar >= cost)
                        {
                            JsonData sendData = new JsonData();
                            SocketController.api("Guild_craps.addCropsNum", sendData, OnAddCallBack);
                        }
                        else
                        {
                            DataPort.tip.ViewSys(Language.Get(12042, null, '#'), false);
                        }
                    }
                    else
                    {
                        MainController.OpenUI("VIP", null, null, true, false, delegate(GameObject o)
                        {
                            UIView tmp_view = o.GetComponent<UIView>();
                            // The refresh runs before the VIP view enters its hide state, so
                            // changes made there show when it closes.
                            tmp_view.stateTransform[(int)ViewState.Hide].callBeforeEnterState.AddListener(delegate
                            {
                                StopDice();
                                UpdateUI();
                            });
                        });
                    }
                };
                DataPort.tip.ViewDialog(tmp_vo);

                return true;

            case VersionEnum.VipBuyExtraCountType.everyBody:

                int leastCount = DataPort.guessGame.userGuess.GetLeastCount();
                Base_guild_craps worshipTimes =
                    BaseISingleton<DB.DBManager>.I.DBH.SelectFirstDB<Base_guild_craps>("base_guild_craps",
                        "type='CRAPS_TIMES'", string.Empty);
                int maxTimes = int.Parse(worshipTimes.value);
                vipLeastCount = DataPort.guessGame.userGuess.GetVipLeastCount();

                // In this mode the buy is offered only while GetVipLeastCount is positive;
                // otherwise entry 266 is shown.
                if (vipLeastCount > 0)
                {
                    cost = int.Parse(worshipMaxCount.value.ToArray(',', true)[0].ToArray(':', true)[1]);
                    TipDialogVo tmp_vo2 = new TipDialogVo();
                    tmp_vo2.isAnswer = true;
                    Base_vip vipBase3 = DataPort.vip.SelectFirstBase(DataPort.user.GetUser().vip);
                    tmp_vo2.content = Language.Get(23151, new string[]
                    {
                        cost.ToString(), vipLeastCount.ToString(), vipBase3.crapsNum.ToString()
                    }, '#');
                    tmp_vo2.enterBtnName = Language.Get(1, null, '#');
                    tmp_vo2.onEnter = delegate()
                    {
                        if (DataPort.user.GetUser().spar >= cost)
                        {
                            JsonData sendData = new JsonData();
                            SocketController.api("Guild_craps.addCropsNum", sendData, OnAddCallBack);
                        }
                        else
                        {
                            DataPort.tip.ViewSys(Language.Get(12042, null, '#'), false);
                        }
                    };
                    DataPort.tip.ViewDialog(tmp_vo2);
                }
                else
                {
                    DataPort.tip.ViewSys(Language.Get(266, null, '#'), false);
                    return false;
                }

                return true;
        }

        // Reached only for a vipBuyCountType value that neither case above handles.
        return false;
    }

    private void OnAddCallBack(JsonData obj)
    {
        StopDice();
        UpdateUI();
    }

    public void OnClickBtnClose()
    {
        MainController.CloseUI("GameGuess", false);
    }

    public void OnClickBtnOpenHelp()
    {
        DataPort.tip.ViewExplain(9);
    }

    private void PlayDice(int index, string status, Action<int> onComplete = null)
    {
        dice[index].Play(status, onComplete);
    }

    /// <summary>
    /// SetNum with no argument stops each die's animator and shows face 6.
    /// </summary>
    private void StopDice()
    {
        for (int i = 0; i < dice.Length; i++)
        {
            dice[i].SetNum();
        }
    }
}
