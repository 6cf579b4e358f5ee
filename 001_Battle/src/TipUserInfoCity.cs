/*
 * Shows a popup in the city view with another player's level, name and VIP tier, plus buttons to
 * view details, chat privately, add them as a friend or send flowers. OnBeforeEnter pulls the data
 * object from UIViewPipeline and assigns Vo. Assigning Vo resets a three-tick countdown and calls
 * GetData, which starts a one-second repeating UserInfoShowtime and sets which buttons are visible
 * from the friend list and blacklist. Most actions end in HideTipUserInfoCity, which stops the
 * countdown by setting it to -1 and hides the view. OnDestroy cancels the repeating call.
 */
using UnityEngine;
using UnityEngine.UI;
using LitJson;
using System;
using System.Linq;

/// <summary>
/// 提示用户信息
/// </summary>
public class TipUserInfoCity : MonoBehaviour
{
    [SerializeField]
    Text nameTxt = default!;
    [SerializeField]
    Button BtnLookInfo = default!;
    [SerializeField]
    Button BtnChatPrivate = default!;
    [SerializeField]
    Button BtnAddFriends = default!;
    [SerializeField]
    Button BtnSendFlower = default!;

    /// <summary>
    /// Countdown in one-second ticks. The first tick runs at once, so 3 goes 3→2→1→0 over three
    /// ticks, and the popup hides on the fourth tick, about three seconds after it opens. A value
    /// of -1 means the countdown is stopped.
    /// </summary>
    int saveTime = 3;
    TipUserInfoCityVo _vo = default!;

    private bool isMyFriend;
    private bool isBlack;

    public void OnBeforeEnter()
    {
        Vo = UIViewPipeline.Get("TipUserInfoCity", false) as TipUserInfoCityVo;
    }

    public TipUserInfoCityVo Vo
    {
        get { return _vo; }
        set
        {
            _vo = value;
            // Reassigning Vo while the popup is open restarts the countdown rather than starting a
            // second timer.
            saveTime = 3;
            GetData();
        }
    }

    public void GetData()
    {
        // The guard keeps repeated Vo assignments from stacking more than one repeating invoke.
        if (!IsInvoking("UserInfoShowtime"))
        {
            InvokeRepeating("UserInfoShowtime", 0, 1f);
        }

        nameTxt.text = Language.Get(47) + Vo.lv + " " + Vo.name + " <color=#00D4FFFF>" + Language.Get(16) + Vo.vip + "</color>";

        // A null uid counts as both a friend and blacklisted, so the chat, add-friend and flower
        // buttons all end up hidden.
        isMyFriend = Vo.uid == null ? true : DataPort.social.uSocial.fids.Contains(Vo.uid);
        isBlack = Vo.uid == null ? true : DataPort.social.CheckInBlack(Vo.uid);

        BtnChatPrivate.gameObject.SetActive(!isBlack);

        BtnAddFriends.gameObject.SetActive(!isBlack && !isMyFriend);

        BtnSendFlower.gameObject.SetActive(!isBlack);
    }

    private void UserInfoShowtime()
    {
        // The zero check runs before the decrement. Hiding sets saveTime to -1, so the decrement
        // is then skipped and later ticks do nothing.
        if (saveTime == 0)
        {
            HideTipUserInfoCity();
        }
        if (saveTime >= 0)
        {
            saveTime--;
        }
    }

    public void HideTipUserInfoCity()
    {
        // -1 stops any further countdown ticks even though the repeating invoke keeps firing.
        saveTime = -1;
        UIViewSwitcher.LoadToState(null, "TipUserInfoCity", ViewState.Hide);
    }

    /// <summary>
    /// 检查提示ui
    /// </summary>
    public static void CheckTipUserInfoCity()
    {
        // Closes an open popup from anywhere. It does nothing when no panel with this name is
        // found.
        UIView checkpanel = UIViewManager.FindPanel("TipUserInfoCity");
        if (checkpanel != null)
        {
            TipUserInfoCity script = checkpanel.GetComponent<TipUserInfoCity>();
            script.HideTipUserInfoCity();
        }
    }

    /// <summary>
    /// 查看信息
    /// </summary>
    public void OnClickUserInfo()
    {
        // The detail view opens only for a known uid, but the popup is hidden either way.
        if (Vo.uid != null)
        {
            TipUserInfoVo vo = new TipUserInfoVo();
            vo.uid = Vo.uid;
            vo.name = Vo.name;
            vo.urlPic = Vo.urlPic;

            DataPort.tip.ViewUserInfo(vo);
        }

        HideTipUserInfoCity();
    }

    /// <summary>
    /// 加入好友
    /// </summary>
    public void OnClickAddFriends()
    {
        //社交部分的验证
        DataPort.social.MakeFriendAskFor(Vo.uid, () =>
        {
            DataPort.tip.ViewSys(Language.Get(23029));
            HideTipUserInfoCity();
        });
    }

    /// <summary>
    /// 发送私聊
    /// </summary>
    public void OnClickChatPrivate()
    {
        //是否為好友的檢查

        if (!isMyFriend)
        {
            // Non-friends must first open the chat through the server's Chat.privateChat call. For
            // friends the chat is added directly and the popup is left open on that path.
            JsonData jd = new JsonData();
            jd["fid"] = Vo.uid;
            SocketController.api("Chat.privateChat", jd, d =>
            {
                DataPort.chat.AddPrivateChat(Vo.uid);
                HideTipUserInfoCity();
            }, showload: true);
        }
        else
        {
            DataPort.chat.AddPrivateChat(Vo.uid);
        }
    }

    /// <summary>
    /// 发送鲜花
    /// </summary>
    public void OnClickSendFlower()
    {
        DataPort.social.SendFlowerPerson(Vo.uid, () =>
        {
            HideTipUserInfoCity();
        });
    }

    void OnDestroy()
    {
        _vo = null;
        // Stops the countdown so it does not keep firing on a destroyed object.
        CancelInvoke("UserInfoShowtime");
    }
}
