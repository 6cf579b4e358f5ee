/*
 * Shows a popup of actions for another user: info, private chat, add friend, send flower and
 * blacklist. OnBeforeEnter reads a TipMenuData from the "TipMenu" pipeline, sets the pivot side,
 * hides the buttons that do not fit the user's friend or blacklist state, shrinks the panel to
 * match and places it at the given transform. Each action closes the view through
 * MainController.CloseUI("TipMenu"), some right away and some in a server or social callback.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using M.Common;
using LitJson;

public class TipMenuController : MonoBehaviour
{
    [SerializeField]
    private Button BtnUserInfo;
    [SerializeField]
    private Button BtnPrivateChat;
    [SerializeField]
    private Button BtnAddFriend;
    [SerializeField]
    private Button BtnSendFlower;
    [SerializeField]
    private Button BtnBlack;
    [SerializeField]
    private RectTransform TipContent;

    /// <summary>
    /// The panel's full height with every button visible, used as the base for shrinking.
    /// </summary>
    private float initHeight;

    private float oneHeight = 68f;
    private TipMenuData vo;

    private bool isMyFriend;
    private bool isBlack;

    private void Awake()
    {
        initHeight = TipContent.rect.height;
    }

    public void OnBeforeEnter()
    {
        vo = UIViewPipeline.Get("TipMenu", false) as TipMenuData;
        Vector2 v2 = TipContent.pivot;
        // Pivot x of 0 anchors the panel by its left edge and 1 by its right edge.
        v2.x = vo.isLeftPivot ? 0 : 1;
        TipContent.pivot = v2;
        Reset();
        // With no position transform, the panel keeps its prefab position.
        if (vo.positionTranform != null)
        {
            Vector2 localP = vo.positionTranform.TransformToCanvasLocalPosition(UIController.instance.canvasFront);
            TipContent.localPosition = localP;
        }
    }

    private void Reset()
    {
        //按钮遮盖处理
        isMyFriend = DataPort.social.uSocial.fids.Contains(vo.uid);
        isBlack = DataPort.social.CheckInBlack(vo.uid);
        // A blacklisted user hides four rows and a friend hides two, and the friend value wins
        // when both apply. Example: initHeight 400 and a friend give 400 - 2*68 = 264.
        int reduceHeight = 0;
        if (isBlack) {
            reduceHeight = 4;
        }
        if(isMyFriend)
            reduceHeight = 2;
        TipContent.SetSize(TipContent.rect.width, (initHeight - reduceHeight * oneHeight));
        BtnPrivateChat.gameObject.SetActive(!isBlack);
        BtnAddFriend.gameObject.SetActive(!isBlack && !isMyFriend);
        BtnSendFlower.gameObject.SetActive(!isBlack);
        BtnBlack.gameObject.SetActive(!isBlack && !isMyFriend);
    }

    public void OnClickUserInfo()
    {
        TipUserInfoVo vo2 = new TipUserInfoVo();
        vo2.uid = vo.uid;
        // userInfoFight defaults to -1 when the caller does not set it.
        vo2.fight = vo.userInfoFight;
        DataPort.tip.ViewUserInfo(vo2);
        MainController.CloseUI("TipMenu");
    }
    public void OnClickPrivateChat()
    {
        MainController.CloseUI("TipMenu");
        if (vo.clickEnterCb != null) {
            vo.clickEnterCb();
        }
        if (isMyFriend == false)
        {
            //私聊之前，先进行申请私聊，让对方可以收到你的消息
            JsonData jd = new JsonData();
            jd["fid"] = vo.uid;
            // The chat window opens only after the server answers the request.
            SocketController.api("Chat.privateChat", jd, (p) =>
            {
                DataPort.chat.AddPrivateChat(vo.uid, null, vo.privateChatCb);
                MainController.CloseUI("TipMenu");
            }, true);
        }
        else {
            // Friends skip the request and open the chat directly.
            DataPort.chat.AddPrivateChat(vo.uid, null, vo.privateChatCb);
        }
    }
    public void OnClickAddFriend()
    {
        // The success notice, entry 34027, is shown from the callback, while the menu closes at
        // once.
        DataPort.social.MakeFriendAskFor(vo.uid, () => {
            string title = Language.Get(34027);
            DataPort.tip.ViewSys(title);
        });
        MainController.CloseUI("TipMenu");
    }
    public void OnClickSendFlower()
    {
        if (vo.clickEnterCb != null) {
            vo.clickEnterCb();
        }
        // Here the menu closes only in the success callback, and sendFlowerCb is handed on to the
        // social layer.
        DataPort.social.SendFlowerPerson(vo.uid, () =>
        {
            MainController.CloseUI("TipMenu");
        }, vo.sendFlowerCb);
    }
    public void OnClickBlack()
    {
        JsonData jd = new JsonData();
        jd["fid"] = vo.uid;
        // The menu closes and notice 15033 shows only after the server replies.
        SocketController.api("Social.addBlack", jd, (p) => {
            MainController.CloseUI("TipMenu");
            string title = Language.Get(15033);
            DataPort.tip.ViewSys(title);
            //加入黑名单到本地缓存中
            if (p.Keys.Contains("blacks"))
                DataPort.social.AddBlackFriend(p["blacks"]);

        }, true);
    }
    public void OnClickClose()
    {
        MainController.CloseUI("TipMenu");
        
    }
}

public class TipMenuData
{
    public string uid;
    public Transform positionTranform;
    public bool isLeftPivot = true;
    public int userInfoFight = -1;

    public Action clickEnterCb;
    public Action sendFlowerCb;
    public Action privateChatCb;
    public Transform parent;
}
