/*
 * Holds the client-side social state: the friend list, random and searched users, the blacklist,
 * friend-request notices, action-gift notices, the list of friends who can be given action, and
 * flower records, plus the shared user_social counters. Public methods send a request through
 * SocketController.api with a method name and a JsonData payload. Each reply goes to a Post…Cb
 * handler that clears and refills its list, taking either a JSON array or a single object. Several
 * handlers then link each notice entry to a SocialFriendInfo profile by matching fid or apply_id
 * to uid. Get loads every section in one call and sets isInitData, and the single-list requests
 * later refresh one section each; the caller's Action runs after the lists are updated.
 */
using LitJson;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class SocialBLL : IPort
{
    /// <summary>
    /// Player profile read from one JSON object. A field is set only when its key is present, so a
    /// missing key leaves numbers at 0 and name at null.
    /// </summary>
    public class SocialFriendInfo
    {
        public int lv;
        public string name;
        public int fight;
        public int iconId;
        public int uid;
        public int vip;
        public int status;
        public int flower;
        public int timeLogin;

        /// <summary>
        /// Each number is turned to text and then parsed with int.Parse, so a JSON 1200 becomes
        /// "1200" and parses back to 1200. A value that is not integer text throws a
        /// FormatException and stops the whole reply handler that called this constructor.
        /// </summary>
        public SocialFriendInfo(JsonData jsonData)
        {
            if (jsonData.Keys.Contains("uid"))
            {
                uid = int.Parse(jsonData["uid"].ToString());
            }
            if (jsonData.Keys.Contains("lv"))
            {
                lv = int.Parse(jsonData["lv"].ToString());
            }
            if (jsonData.Keys.Contains("vip"))
            {
                vip = int.Parse(jsonData["vip"].ToString());
            }
            if (jsonData.Keys.Contains("name"))
            {
                name = jsonData["name"].ToString();
            }
            if (jsonData.Keys.Contains("fight"))
            {
                fight = int.Parse(jsonData["fight"].ToString());
            }
            if (jsonData.Keys.Contains("formation"))
            {
                string formationInfo = jsonData["formation"].ToString();
            }
            if (jsonData.Keys.Contains("roleId"))
            {
                // The icon id is read from the roleId key, not from a key named after the icon.
                iconId = int.Parse(jsonData["roleId"].ToString());
            }
            if (jsonData.Keys.Contains("status"))
            {
                status = int.Parse(jsonData["status"].ToString());
            }
            if (jsonData.Keys.Contains("flower"))
            {
                flower = int.Parse(jsonData["flower"].ToString());
            }
            if (jsonData.Keys.Contains("timeLogin"))
            {
                timeLogin = int.Parse(jsonData["timeLogin"].ToString());
            }
        }
    }

    /// <summary>
    /// The one user_social instance for the class. Replies change it in place through setData and
    /// the field is not reassigned here, so a reference passed to onValueChanged listeners stays
    /// current.
    /// </summary>
    private user_social _uSocial = new user_social();
    public user_social uSocial
    {
        get { return _uSocial; }
    }


    /// <summary>
    /// Kept in CompareByFight_Vip_Lv_Name order after every full load and after each AddFriend.
    /// </summary>
    private List<SocialFriendInfo> friends = new List<SocialFriendInfo>();
    public List<SocialFriendInfo> Friends
    {
        get { return friends; }
    }
    /// <summary>
    /// Shared by GetRandUsers and Search, so whichever reply arrives last decides what RandUser
    /// holds.
    /// </summary>
    private List<SocialFriendInfo> randUser = new List<SocialFriendInfo>();
    public List<SocialFriendInfo> RandUser
    {
        get { return randUser; }
    }
    private List<User_social_black> blackFriends = new List<User_social_black>();
    public List<User_social_black> BlackFriends
    {
        get { return blackFriends; }
    }

    /// <summary>
    /// Profiles from the askForList noticeInfo section. They are used only to fill the info field
    /// of makeFriend_notice entries.
    /// </summary>
    private List<SocialFriendInfo> mkFriends_notice = new List<SocialFriendInfo>();

    /// <summary>
    /// These four hold the profiles from each reply's noticeInfo section. Each is used only to
    /// attach a profile to the entries of its matching notice, apply or flower list.
    /// </summary>
    private List<SocialFriendInfo> acFriends_notice = new List<SocialFriendInfo>();
    private List<SocialFriendInfo> acFriendsApply = new List<SocialFriendInfo>();
    private List<SocialFriendInfo> userSocialFlowerInfo = new List<SocialFriendInfo>();
    private List<SocialFriendInfo> userSocialFlowerLogInfo = new List<SocialFriendInfo>();
    private List<user_social_action_notice> action_notice = new List<user_social_action_notice>();
    public List<user_social_action_notice> Action_Notice
    {
        get { return action_notice; }
    }
    private List<User_social_action_apply> actionNoticeApply = new List<User_social_action_apply>();
    public List<User_social_action_apply> ActionNoticeApply
    {
        get { return actionNoticeApply; }
    }
    private List<user_social_fid_applyfor> makeFriend_notice = new List<user_social_fid_applyfor>();
    public List<user_social_fid_applyfor> MakeFriend_Notice
    {
        get { return makeFriend_notice; }
    }
    private List<User_social_flower> userSocialFlower = new List<User_social_flower>();
    public List<User_social_flower> UserSocialFlower
    {
        get { return userSocialFlower; }
    }
    private List<User_social_flower_log> userSocialFlowerLog = new List<User_social_flower_log>();
    public List<User_social_flower_log> UserSocialFlowerLog
    {
        get { return userSocialFlowerLog; }
    }

    /// <summary>
    /// These limits stay 0 until a reply carrying the SEND_ACTION_MAX, ACCEPT_ACTION_MAX or
    /// DEFAULT_NUMBEROF_FRIENDS keys has been parsed by setCommonParms or Get_cb.
    /// </summary>
    public int SEND_ACTION_MAX { get { return send_action_max; } }
    public int ACCEPT_ACTION_MAX { get { return accept_action_max; } }
    public int DEFAULT_NUMBEROF_FRIENDS { get { return default_numberof_friends; } }

    /// <summary>
    /// Added into the IsTipOnBaseCamp count. Get_cb sets it back to 0 whenever the askForList
    /// section has been parsed.
    /// </summary>
    public int socialTipNumForLogin;

    /// <summary>
    /// Becomes true at the start of the first Get_cb and is not set back to false anywhere in this
    /// class.
    /// </summary>
    public bool isInitData { get; private set; }

    #region event
    public event Action<user_social> onValueChanged;
    #endregion
    #region init
    /// <summary>
    /// Applies the counters and then passes the same user_social instance to subscribers. The other
    /// paths that update the counters (DelFriend, SendAction, GetAction, MakeFriendAgree) do not
    /// raise onValueChanged.
    /// </summary>
    public void LoadUserSocial(JsonData jsonData)
    {
        SetUserSocial(jsonData);

        if (onValueChanged != null)
        {
            onValueChanged(_uSocial);
        }
    }
    #endregion
    #region 通知
    private int send_action_max;
    private int accept_action_max;
    private int default_numberof_friends;
    public SocialBLL()
    {
    }

    ~SocialBLL()
    {
    }

    /// <summary>
    /// True when there is at least one friend request, at least one action notice or a positive
    /// login tip count. For example, 0 requests, 2 notices and 0 tips sum to 2, which gives true.
    /// The apply list is not counted here.
    /// </summary>
    public bool IsTipOnBaseCamp
    {
        get
        {
            return MakeFriend_Notice.Count + Action_Notice.Count + socialTipNumForLogin > 0;
        }
    }

    /// <summary>
    /// A comma list that yields more than one element counts as a bulk claim and clears every
    /// action notice. A single id removes only the first notice with that integer id, so "12,15"
    /// clears all while "12" removes notice 12. A single id that is not integer text makes
    /// int.Parse throw.
    /// </summary>
    public void DelNotice(string id)
    {
        string[] idArray = id.ToArray(',', true, true);
        if (idArray.Length > 1)
        {
            action_notice.Clear();
            return;
        }

        // The loop stops right after Remove, so the index shift it causes never makes the loop
        // skip or misread an element.
        for (int i = 0; i < action_notice.Count; i++)
        {
            if (action_notice[i].id == int.Parse(id))
            {
                action_notice.Remove(action_notice[i]);
                break;
            }
        }
    }

    /// <summary>
    /// Removes the first entry with this uid from the friends list itself, not from a notice list.
    /// Later duplicates stay, and an unknown uid changes nothing.
    /// </summary>
    public void DelFriendNotice(int uid)
    {
        for (int i = 0; i < friends.Count; i++)
        {
            if (friends[i].uid == uid)
            {
                friends.Remove(friends[i]);
                break;
            }
        }
    }

    /// <summary>
    /// Marks apply entries as given so that IsHaveApplyAciton and GetSocialNoticeNum stop counting
    /// them. A multi-id list marks every entry, and a single fid marks the first entry that matches
    /// it.
    /// </summary>
    public void UpdateApplyNotice(string id)
    {
        string[] idArray = id.ToArray(',', true, true);
        for (int i = 0; i < actionNoticeApply.Count; i++)
        {
            // This test comes first, so int.Parse(id) runs only for a single id, and it does not
            // run at all when the list is empty.
            if (idArray.Length > 1)
            {
                actionNoticeApply[i].isGive = true;
            }
            else if (actionNoticeApply[i].fid == int.Parse(id))
            {
                actionNoticeApply[i].isGive = true;
                break;
            }
        }
    }

    /// <summary>
    /// The whole list is sorted again after the new entry is appended, so the new friend lands at
    /// its ranked position and not at the end.
    /// </summary>
    public void AddFriend(SocialFriendInfo info)
    {
        friends.Add(info);
        friends.Sort(new Comparison<SocialFriendInfo>(CompareByFight_Vip_Lv_Name));
    }
    #endregion
    #region socket
    private void SetUserSocial(JsonData j)
    {
        uSocial.setData(j);
    }

    /// <summary>
    /// Guard for MakeFriendAgree and MakeFriendAskFor: when it returns true, no request is sent and
    /// the caller's callback never runs.
    /// </summary>
    private bool chkFriendMax()
    {
        Base_vip baseValue = DataPort.vip.SelectFirstBase(DataPort.user.data.vip);
        string[] tmp = new string[0];

        if (tmp.Length >= baseValue.friendLimit)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// True when the remaining accept_action counter is 0 or less. GetAction then sends nothing and
    /// its callback never fires.
    /// </summary>
    private bool chkGetActionMax()
    {
        if (DataPort.social.uSocial.accept_action <= 0)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// True when the remaining send_action counter is 0 or less. SendAction and SendActions then
    /// send nothing and their callback never fires.
    /// </summary>
    private bool chkSendActionMax()
    {
        if (DataPort.social.uSocial.send_action <= 0)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// The reply's "is" value is turned to text and parsed with bool.Parse, which accepts True or
    /// False in any letter case. A missing key or any other value throws before resultCb runs.
    /// </summary>
    public void chkIsFriend(int fid, System.Action<bool> resultCb)
    {
        Action<JsonData> cb = (JsonData j) =>
        {
            resultCb(bool.Parse(j["is"].ToString()));
        };
        JsonData d = new JsonData();
        d["fid"] = fid.ToString();
        SocketController.api("Social.IsFriend", d, cb, true);
    }
    /// <summary>
    /// Sorts descending by fight, then vip, then lv, then name. For example, with A at fight 500
    /// and vip 3 and B at fight 500 and vip 5, comparing A to B returns 1, so B comes first.
    /// </summary>
    private int CompareByFight_Vip_Lv_Name(SocialFriendInfo x, SocialFriendInfo y)
    {
        if (x.fight > y.fight)
        {
            return -1;
        }
        else if (x.fight == y.fight)
        {
            if (x.vip > y.vip)
            {
                return -1;
            }
            else if (x.vip == y.vip)
            {
                if (x.lv > y.lv)
                {
                    return -1;
                }
                else if (x.lv == y.lv)
                {
                    // Reached only when fight, vip and lv all tie; the name with the higher
                    // ordinal sorts first. Equal names return 0, so two friends with the same
                    // name and stats compare as equal. A null name on x throws here.
                    return -x.name.CompareTo(y.name);
                }
                else
                {
                    return 1;
                }
            }
            else
            {
                return 1;
            }
        }
        else
        {
            return 1;
        }
    }

    /// <summary>
    /// Only the keys present in the reply change their limit; a limit whose key is absent keeps its
    /// earlier value.
    /// </summary>
    private void setCommonParms(JsonData j)
    {
        if (j.Keys.Contains("SEND_ACTION_MAX"))
        {
            send_action_max = int.Parse(j["SEND_ACTION_MAX"].ToString());
        }
        if (j.Keys.Contains("ACCEPT_ACTION_MAX"))
        {
            accept_action_max = int.Parse(j["ACCEPT_ACTION_MAX"].ToString());
        }
        if (j.Keys.Contains("DEFAULT_NUMBEROF_FRIENDS"))
        {
            default_numberof_friends = int.Parse(j["DEFAULT_NUMBEROF_FRIENDS"].ToString());
        }
    }

    /// <summary>
    /// The friend list is replaced only when the socialFriends key is present, and a single object
    /// gives a one-element list. The sort and the limit update run even when the key is absent.
    /// </summary>
    private void PostGetFriendCb(JsonData j, System.Action _cb)
    {
        Debug.Log("j.json:" + j.ToJson());
        if (j.Keys.Contains("socialFriends"))
        {
            friends.Clear();
            if (j["socialFriends"].IsArray)
            {
                for (int i = 0; i < j["socialFriends"].Count; i++)
                {
                    friends.Add(new SocialFriendInfo(j["socialFriends"][i]));
                }
            }
            else
            {
                friends.Add(new SocialFriendInfo(j["socialFriends"]));
            }
        }

        friends.Sort(new Comparison<SocialFriendInfo>(CompareByFight_Vip_Lv_Name));
        // The action and friend limits are read from the same object as the friend list, so both
        // the Social.getFriends reply and the "friends" section of Social.Get can carry them.
        setCommonParms(j);
        if (_cb != null)
        {
            _cb();
        }
    }

    /// <summary>
    /// The reply carries two parallel sections: noticeInfo holds the applicants' profiles and
    /// uApplyforNotice holds the request records, and the two are joined afterwards.
    /// </summary>
    private void PostAskForListCb(JsonData j, System.Action _cb)
    {
        Debug.Log("j.json:" + j.ToJson());
        if (j.Keys.Contains("noticeInfo"))
        {
            mkFriends_notice.Clear();
            if (j["noticeInfo"].IsArray)
            {
                for (int i = 0; i < j["noticeInfo"].Count; i++)
                {
                    mkFriends_notice.Add(new SocialFriendInfo(j["noticeInfo"][i]));
                }
            }
            else
            {
                mkFriends_notice.Add(new SocialFriendInfo(j["noticeInfo"]));
            }
        }

        if (j.Keys.Contains("uApplyforNotice"))
        {
            makeFriend_notice.Clear();
            if (j["uApplyforNotice"].IsArray)
            {
                for (int i = 0; i < j["uApplyforNotice"].Count; i++)
                {
                    makeFriend_notice.Add(new user_social_fid_applyfor(j["uApplyforNotice"][i]));
                }

            }
            else
            {
                makeFriend_notice.Add(new user_social_fid_applyfor(j["uApplyforNotice"]));
            }
        }

        // Joins each request to the profile whose uid equals its apply_id. There is no break, so
        // if two profiles share a uid the last one wins, and a request with no match keeps the
        // info value it had when it was built. If only uApplyforNotice came in this reply, the
        // join uses the profiles left from an earlier reply.
        for (int i = 0; i < makeFriend_notice.Count; i++)
        {
            for (int n = 0; n < mkFriends_notice.Count; n++)
            {
                if (makeFriend_notice[i].apply_id == mkFriends_notice[n].uid)
                {
                    makeFriend_notice[i].info = mkFriends_notice[n];
                }
            }
        }

        if (_cb != null)
        {
            _cb();
        }

    }

    private void PostActionNoticeCb(JsonData j, System.Action _cb)
    {
        Debug.Log("j.json:" + j.ToJson());
        // The (object) cast makes this a plain reference test for null, so a key that is present
        // but holds no value is skipped, and the old list is kept.
        if (j.Keys.Contains("noticeInfo") && (object)j["noticeInfo"] != null)
        {
            acFriends_notice.Clear();
            if (j["noticeInfo"].IsArray)
            {
                for (int i = 0; i < j["noticeInfo"].Count; i++)
                {
                    acFriends_notice.Add(new SocialFriendInfo(j["noticeInfo"][i]));
                }
            }
            else
            {
                acFriends_notice.Add(new SocialFriendInfo(j["noticeInfo"]));
            }
        }

        if (j.Keys.Contains("uActionNotice") && (object)j["uActionNotice"] != null)
        {
            action_notice.Clear();
            if (j["uActionNotice"].IsArray)
            {
                for (int i = 0; i < j["uActionNotice"].Count; i++)
                {
                    action_notice.Add(new user_social_action_notice(j["uActionNotice"][i]));
                }

            }
            else
            {
                action_notice.Add(new user_social_action_notice(j["uActionNotice"]));
            }
        }

        // Joins each action notice to the giver's profile by matching fid to uid. The last match
        // wins and an unmatched notice keeps its info as built.
        for (int i = 0; i < action_notice.Count; i++)
        {
            for (int n = 0; n < acFriends_notice.Count; n++)
            {
                if (action_notice[i].fid == acFriends_notice[n].uid)
                {
                    action_notice[i].info = acFriends_notice[n];
                }
            }
        }

        if (_cb != null)
        {
            _cb();
        }
    }

    /// <summary>
    /// Same two-section pattern as the other notice handlers: profiles come from noticeInfo and
    /// apply records from uActionApply. Each record's isGive flag later drives UpdateApplyNotice
    /// and the badge counts.
    /// </summary>
    private void PostActionNoticeApplyCb(JsonData j, System.Action _cb)
    {
        Debug.Log("j.json:" + j.ToJson());
        if (j.Keys.Contains("noticeInfo"))
        {
            acFriendsApply.Clear();
            if (j["noticeInfo"].IsArray)
            {
                for (int i = 0; i < j["noticeInfo"].Count; i++)
                {
                    acFriendsApply.Add(new SocialFriendInfo(j["noticeInfo"][i]));
                }
            }
            else
            {
                acFriendsApply.Add(new SocialFriendInfo(j["noticeInfo"]));
            }
        }

        if (j.Keys.Contains("uActionApply"))
        {
            actionNoticeApply.Clear();
            if (j["uActionApply"].IsArray)
            {
                for (int i = 0; i < j["uActionApply"].Count; i++)
                {
                    actionNoticeApply.Add(new User_social_action_apply(j["uActionApply"][i]));
                }

            }
            else
            {
                actionNoticeApply.Add(new User_social_action_apply(j["uActionApply"]));
            }
        }
        // Joins each apply record to its friend's profile by fid equal to uid. If uActionApply was
        // missing from this reply, the join runs over the records left from an earlier reply.
        for (int i = 0; i < actionNoticeApply.Count; i++)
        {
            for (int n = 0; n < acFriendsApply.Count; n++)
            {
                if (actionNoticeApply[i].fid == acFriendsApply[n].uid)
                {
                    actionNoticeApply[i].info = acFriendsApply[n];
                }
            }
        }

        if (_cb != null)
        {
            _cb();
        }
    }

    /// <summary>
    /// Replaces the random-user list only when socialRandUsers is present; otherwise the old list
    /// stays.
    /// </summary>
    private void PostRandUsersCb(JsonData j, System.Action _cb)
    {
        Debug.Log("j.json:" + j.ToJson());

        if (j.Keys.Contains("socialRandUsers"))
        {
            randUser.Clear();
            if (j["socialRandUsers"].IsArray)
            {
                for (int i = 0; i < j["socialRandUsers"].Count; i++)
                {
                    randUser.Add(new SocialFriendInfo(j["socialRandUsers"][i]));
                }

            }
            else
            {
                randUser.Add(new SocialFriendInfo(j["socialRandUsers"]));
            }
        }
        if (_cb != null)
        {
            _cb();
        }
    }

    // 获取全部
    public void Get(System.Action _cb)
    {
        // The request goes out with an empty payload, and the reply is routed to Get_cb with the
        // caller's callback.
        Action<JsonData> noticeCb = (JsonData j) =>
        {
            Get_cb(j, _cb);
        };
        JsonData getNoticeadta = new JsonData();
        SocketController.api("Social.Get", getNoticeadta, noticeCb, true);

    }
    /// <summary>
    /// Each section is parsed with a null callback, so the caller's _cb runs only once, after every
    /// section present has been applied. isInitData is set before parsing, so it is already true
    /// even if a section throws.
    /// </summary>
    public void Get_cb(JsonData j, System.Action _cb)
    {
        isInitData = true;
        if (j.Keys.Contains("friends"))
        {
            PostGetFriendCb(j["friends"], null);
        }

        if (j.Keys.Contains("askForList"))
        {
            PostAskForListCb(j["askForList"], null);
            // The request list now holds real data, so the login tip count stops adding to
            // IsTipOnBaseCamp.
            socialTipNumForLogin = 0;
        }

        if (j.Keys.Contains("actionNotice"))
        {
            PostActionNoticeCb(j["actionNotice"], null);
        }

        if (j.Keys.Contains("randUsers"))
        {
            PostRandUsersCb(j["randUsers"], null);
        }

        if (j.Keys.Contains("actionApply"))
        {
            PostActionNoticeApplyCb(j["actionApply"], null);
        }
        if (j.Keys.Contains("blacks"))
        {
            PostGetBlackFriendCb(j["blacks"], null);
        }
        // The cast lets Contains test for the key directly, as Keys.Contains does in the other
        // handlers.
        IDictionary data = j;
        if (data.Contains("ACCEPT_ACTION_MAX"))
        {
            // This copies the server's ACCEPT_ACTION_MAX from the top level of the Social.Get
            // reply into the social accept limit, which setCommonParms also sets from the
            // "friends" sub-object. The (int) cast throws if the value is not a JSON integer.
            accept_action_max = (int)j["ACCEPT_ACTION_MAX"];
        }
        if (_cb != null)
        {
            _cb();
        }
    }

    /// <summary>
    /// Always clears the blacklist first, even when j has no entries. An array adds one entry per
    /// element, and anything else is treated as a single entry.
    /// </summary>
    public void PostGetBlackFriendCb(JsonData j, System.Action _cb = null)
    {
        blackFriends.Clear();
        if (j.IsArray)
        {
            for (int x = 0; x < j.Count; x++)
            {
                AddBlackFriend(j[x]);
            }
        }
        else
        {
            AddBlackFriend(j);
        }
        if (_cb != null)
        {
            _cb();
        }
    }

    /// <summary>
    /// Appends without checking for duplicates, so calling it twice with the same fid leaves two
    /// entries.
    /// </summary>
    public void AddBlackFriend(JsonData j)
    {
        blackFriends.Add(new User_social_black(j));
    }

    //获取送花记录
    public void GetFlowerLog(System.Action _cb)
    {
        // A single Social.getUserFlower request fills both the flower list and the flower log. The
        // caller's _cb runs after both have been parsed.
        Action<JsonData> cb = (JsonData j) =>
        {
            GetFlowerLog_cb(j, _cb);
        };

        JsonData d = new JsonData();
        SocketController.api("Social.getUserFlower", d, cb, true);
    }
    private void GetFlowerLog_cb(JsonData j, System.Action _cb)
    {
        if (j.Keys.Contains("user_social_flower"))
        {
            PostUserSocialFlowerCb(j["user_social_flower"], null);
        }
        if (j.Keys.Contains("user_social_flower_log"))
        {
            PostUserSocialFlowerLogCb(j["user_social_flower_log"], null);
        }
        if (_cb != null)
        {
            _cb();
        }
    }
    /// <summary>
    /// 获得送花记录
    /// </summary>
    /// <param name="jsonData"></param>
    /// <param name="_cb"></param>
    private void PostUserSocialFlowerCb(JsonData jsonData, System.Action _cb)
    {
        // Builds the flower list and attaches each entry's sender profile by matching fid to uid.
        // If noticeInfo is absent, the profiles from an earlier reply are used.
        int iCount, i;
        if (jsonData.Keys.Contains("noticeInfo"))
        {
            userSocialFlowerInfo.Clear();
            if (jsonData["noticeInfo"].IsArray)
            {
                iCount = jsonData["noticeInfo"].Count;
                for (i = 0; i < iCount; i++)
                {
                    userSocialFlowerInfo.Add(new SocialFriendInfo(jsonData["noticeInfo"][i]));
                }
            }
            else
            {
                userSocialFlowerInfo.Add(new SocialFriendInfo(jsonData["noticeInfo"]));
            }
        }

        if (jsonData.Keys.Contains("flowerlist"))
        {
            userSocialFlower.Clear();
            if (jsonData["flowerlist"].IsArray)
            {
                iCount = jsonData["flowerlist"].Count;
                for (i = 0; i < iCount; i++)
                {
                    userSocialFlower.Add(new User_social_flower(jsonData["flowerlist"][i]));
                }
            }
            else
            {
                userSocialFlower.Add(new User_social_flower(jsonData["flowerlist"]));
            }
        }


        // The counts are read once before the join; neither list changes inside the loop, so the
        // cached bounds stay valid.
        iCount = userSocialFlower.Count;
        int innerCount = userSocialFlowerInfo.Count;
        for (i = 0; i < iCount; i++)
        {
            for (int k = 0; k < innerCount; k++)
            {
                if (userSocialFlower[i].fid == userSocialFlowerInfo[k].uid)
                {
                    userSocialFlower[i].socialFriendInfo = userSocialFlowerInfo[k];
                }
            }
        }

        if (_cb != null)
        {
            _cb();
        }
    }

    /// <summary>
    /// 获得送花记录
    /// </summary>
    /// <param name="j"></param>
    /// <param name="_cb"></param>
    private void PostUserSocialFlowerLogCb(JsonData j, System.Action _cb)
    {
        // Same pattern as PostUserSocialFlowerCb, using the loglist key and its own profile list.
        int iCount, i;
        if (j.Keys.Contains("noticeInfo"))
        {
            userSocialFlowerLogInfo.Clear();
            if (j["noticeInfo"].IsArray)
            {
                iCount = j["noticeInfo"].Count;
                for (i = 0; i < iCount; i++)
                {
                    userSocialFlowerLogInfo.Add(new SocialFriendInfo(j["noticeInfo"][i]));
                }
            }
            else
            {
                userSocialFlowerLogInfo.Add(new SocialFriendInfo(j["noticeInfo"]));
            }
        }

        if (j.Keys.Contains("loglist"))
        {
            userSocialFlowerLog.Clear();
            if (j["loglist"].IsArray)
            {
                iCount = j["loglist"].Count;
                // The loop re-reads Count instead of using iCount; both hold the same value here.
                for (i = 0; i < j["loglist"].Count; i++)
                {
                    userSocialFlowerLog.Add(new User_social_flower_log(j["loglist"][i]));
                }
            }
            else
            {
                userSocialFlowerLog.Add(new User_social_flower_log(j["loglist"]));
            }
        }

        iCount = userSocialFlowerLog.Count;
        int innerCount = userSocialFlowerLogInfo.Count;
        for (i = 0; i < iCount; i++)
        {
            for (int k = 0; k < innerCount; k++)
            {
                if (userSocialFlowerLog[i].fid == userSocialFlowerLogInfo[k].uid)
                {
                    userSocialFlowerLog[i].socialFriendInfo = userSocialFlowerLogInfo[k];
                }
            }
        }
        if (_cb != null)
        {
            _cb();
        }
    }
    #endregion
    #region 获取好友
    public void GetFriends(System.Action _cb)
    {
        JsonData d = new JsonData();
        // The reply is parsed as a friend list at its top level, the same shape as the "friends"
        // section of Social.Get, so the limits are refreshed as well.
        SocketController.api("Social.getFriends", d, (JsonData j) => { PostGetFriendCb(j, _cb); }, true);
    }

    public void GetMakeFriendNotice(System.Action _cb)
    {
        JsonData d = new JsonData();
        // Refreshes the friend-request list and its applicant profiles without touching the other
        // sections.
        SocketController.api("Social.getMakeFriendNotice", d, (JsonData j) => { PostAskForListCb(j, _cb); }, true);
    }

    public void GetActionNotice(System.Action _cb)
    {
        JsonData d = new JsonData();
        // Refreshes the action-gift notices and their giver profiles without touching the other
        // sections.
        SocketController.api("Social.getActionNotice", d, (JsonData j) => { PostActionNoticeCb(j, _cb); }, true);
    }

    public void GetRandUsers(System.Action _cb)
    {
        JsonData d = new JsonData();
        // Refreshes the random-user list without touching the other sections.
        SocketController.api("Social.getRandUsers", d, (JsonData j) => { PostRandUsersCb(j, _cb); }, true);
    }

    public void Search(string keys, System.Action _cb)
    {
        // Search results overwrite RandUser, which the random-user list also uses. Unlike the
        // Post…Cb handlers, _cb is called without a null check.
        Action<JsonData> cb = (JsonData j) =>
        {
            Debug.Log("j.json:" + j.ToJson());
            if (j.Keys.Contains("socialRandUsers"))
            {
                randUser.Clear();
                if (j["socialRandUsers"].IsArray)
                {
                    for (int i = 0; i < j["socialRandUsers"].Count; i++)
                    {
                        randUser.Add(new SocialFriendInfo(j["socialRandUsers"][i]));
                    }

                }
                else
                {
                    randUser.Add(new SocialFriendInfo(j["socialRandUsers"]));
                }
            }
            _cb();
        };

        JsonData d = new JsonData();
        d["keys"] = keys;
        SocketController.api("Social.Search", d, cb, true);
    }
    #endregion
    #region 好友操作
    /// <summary>
    /// 删除好友
    /// </summary>
    public void DelFriend(string fid, System.Action<string> _cb)
    {
        // delId stays empty when the reply has no delid key, so the callback gets an empty string
        // and the farm list and tip are left alone.
        Action<JsonData> cb = (JsonData j) =>
        {
            string delId = string.Empty;
            Debug.Log("j.json:" + j.ToJson());
            if (j.Keys.Contains("user_social"))
            {
                SetUserSocial(j["user_social"]);
            }

            if (j.Keys.Contains("delid"))
            {
                delId = j["delid"].ToString();
                // The removed id is also dropped from the farm's friend list, keeping it in step
                // with the social list.
                DataPort.farm.DelUserFarmFriends(delId);
                DataPort.tip.ViewSys(Language.Get(34069), false);
            }

            // Marks apply records for fid as given so the removed friend no longer counts toward
            // the badges. A comma list marks every record.
            UpdateApplyNotice(fid);

            _cb(delId);
        };

        JsonData d = new JsonData();
        d["fid"] = fid;
        SocketController.api("Social.DelFriend", d, cb, true);

    }

    /// <summary>
    /// 赠送行动力
    /// </summary>
    public void SendAction(string fid, System.Action _cb)
    {
        // The payload key is "fids", so the fid string can be a comma list; SendActions relies on
        // this.
        if (!chkSendActionMax())
        {
            Action<JsonData> cb = (JsonData j) =>
            {
                Debug.Log("j.json:" + j.ToJson());
                if (j.Keys.Contains("user_social"))
                {
                    SetUserSocial(j["user_social"]);
                    if (j.Keys.Contains("addWards"))
                    {
                        string award = j["addWards"].ToString();
                        // An award of "action:5" splits into ["action", "5"], which shows the
                        // action tip with 5. Any other form skips that tip, and the full award
                        // list is still shown below.
                        string[] param = award.Split(new char[] { ':' }, StringSplitOptions.RemoveEmptyEntries);
                        if (param.Length == 2 && param[0] == "action")
                        {
                            DataPort.tip.ViewSys(Language.Get(34070, new string[] { param[1].ToString() }), false);
                        }
                        DataPort.tip.ViewAwardList(j["addWards"].ToString());
                    }
                }
                // Runs even when the reply lacks user_social, so the targets are marked as given
                // either way.
                UpdateApplyNotice(fid);

                _cb();
            };

            JsonData d = new JsonData();
            d["fids"] = fid;
            SocketController.api("Social.giveAction", d, cb, true);
        }
    }


    /// <summary>
    /// 索求行动力
    /// </summary>
    public void RequestFriActions(System.Action _cb)
    {
        // The reply content is ignored; only the caller's callback runs.
        Action<JsonData> cb = (JsonData j) =>
        {
            _cb();
        };

        JsonData d = new JsonData();
        SocketController.api("Social.AskForAction", d, cb, true);
    }

    /// <summary>
    /// 群体赠送行动力
    /// </summary>
    /// <param name="fids"></param>
    public void SendActions(string fids, System.Action _cb)
    {
        // Same request as SendAction with a comma list of fids, so the same send limit guard
        // applies.
        SendAction(fids, _cb);
    }

    /// <summary>
    /// 领取别人赠送的行动力
    /// </summary>
    /// <param name="id">赠送id</param>
    /// <param name="_cb"></param>
    public void GetAction(string id, System.Action<string> _cb)
    {
        // The callback fires only when the reply has delId. That id goes to DelNotice, where a
        // comma list clears every notice and a single id removes one.
        if (!chkGetActionMax())
        {
            Action<JsonData> cb = (JsonData j) =>
            {
                Debug.Log("j.json:" + j.ToJson());
                if (j.Keys.Contains("addWards"))
                {
                    DataPort.tip.ViewAwardList(j["addWards"].ToString());
                }

                if (j.Keys.Contains("user_social"))
                {
                    SetUserSocial(j["user_social"]);
                }

                if (j.Keys.Contains("delId"))
                {
                    DataPort.social.DelNotice(j["delId"].ToString());
                    _cb(j["delId"].ToString());
                }
            };

            JsonData d = new JsonData();
            d["ids"] = id;
            SocketController.api("Social.getActionGift", d, cb, true);
        }
    }

    /// <summary>
    /// 接受好友申请
    /// </summary>
    /// <param name="id"></param>
    public void MakeFriendAgree(string id, System.Action<string> _cb)
    {
        if (!chkFriendMax())
        {
            // A frimax key in the reply means the friend limit was reached: a tip is shown and the
            // callback gets an empty string. Otherwise it gets addid, or an empty string if addid
            // is absent.
            Action<JsonData> cb = (JsonData j) =>
            {
                if (j.Keys.Contains("frimax"))
                {
                    DataPort.tip.ViewSys(Language.Get(34073), false);
                    _cb(string.Empty);
                }
                else
                {
                    string resultId = string.Empty;
                    if (j.Keys.Contains("addid"))
                    {
                        resultId = j["addid"].ToString();
                    }
                    if (j.Keys.Contains("user_social"))
                    {
                        uSocial.setData(j["user_social"]);
                    }
                    _cb(resultId);
                }
            };

            JsonData d = new JsonData();
            d["id"] = id;
            SocketController.api("Social.AskForPass", d, cb, true);
        }
    }

    /// <summary>
    /// 申请加好友
    /// </summary>
    /// <param name="id"></param>
    public void MakeFriendAskFor(string id, System.Action _cb)
    {
        // The request is sent only when chkFriendMax returns false; the reply is only logged
        // before _cb runs.
        if (!chkFriendMax())
        {
            Action<JsonData> cb = (JsonData j) =>
            {
                Debug.Log("j.json:" + j.ToJson());
                _cb();
            };
            JsonData d = new JsonData();
            d["fid"] = id;
            SocketController.api("Social.makeFriendAskFor", d, cb, true);
        }
    }


    // 送花进入送花界面
    public void SendFlowerPerson(string fid, System.Action _cb, Action _closeCB = null)
    {
        // Asks the server for the target's profile and opens the SocialSendFlower view with it.
        JsonData d = new JsonData();
        d["fid"] = fid;
        SocketController.api("Chat.openFlower", d, (JsonData j) =>
        {
            // This throws if the reply has no "friendinfo". The close callback fires when the view
            // enters its Hide state, and _cb runs at once, before the UI finishes opening.
            SocialFriendInfo info = new SocialFriendInfo(j["friendinfo"]);
            MainController.OpenUI("SocialSendFlower", null, info, true, false, (GameObject o) => {
                UIView view = o.GetComponent<UIView>();
                // A listener is added to the Hide state of the view instance that was just opened,
                // so _closeCB runs when that view hides.
                view.stateTransform[(int)ViewState.Hide].callAfterEnterState.AddListener(() => {
                    if (_closeCB != null)
                        _closeCB();
                });
            });
            if (_cb != null)
                _cb();
        }, true);
    }

    public void MakeFriendCancel(string id, System.Action<string> _cb)
    {
        // The callback gets the raw delids text, or an empty string when the key is absent.
        Action<JsonData> cb = (JsonData j) =>
        {
            Debug.Log("j.json:" + j.ToJson());
            string delID = string.Empty;
            if (j.Keys.Contains("delids"))
            {
                delID = j["delids"].ToString();
            }
            _cb(delID);
        };

        JsonData d = new JsonData();
        d["id"] = id;
        SocketController.api("Social.AskForCancel", d, cb, true);
    }



    //检查是否有可领取的好友行动力
    public bool IsHaveGetAciton()
    {
        // True when at least one received action gift is waiting to be claimed.
        if (action_notice.Count > 0)
        {
            return true;
        }
        return false;
    }

    //检查是否有可赠送的好友行动力
    public bool IsHaveApplyAciton()
    {
        // True when at least one apply record is not yet marked as given.
        int iCount = actionNoticeApply.Count;
        for (int i = 0; i < iCount; i++)
        {
            if (!actionNoticeApply[i].isGive)
            {
                return true;
            }
        }
        return false;
    }
    #endregion //好友操作

    /// <summary>
    /// Badge count is friend requests plus received gift notices, capped by the remaining
    /// send_action, plus apply records not yet given. For example, 3 requests, 4 notices with
    /// send_action 2, and 5 apply records of which 1 is given give 3 + 2 + 4 = 9.
    /// </summary>
    public int GetSocialNoticeNum()
    {
        if (MakeFriend_Notice == null)
            makeFriend_notice = new List<user_social_fid_applyfor>();

        int iCount = MakeFriend_Notice.Count;
        int iRed = 0;
        for (int i = 0; i < iCount; i++)
        {
            iRed++;
        }

        if (Action_Notice == null)
            action_notice = new List<user_social_action_notice>();

        iCount = Action_Notice.Count;
        int iSendAction = uSocial.send_action;
        // Counts at most send_action notices; iSendAction is a local copy, so uSocial is not
        // changed.
        for (int i = 0; i < iCount; i++)
        {
            if (iSendAction > 0)
            {
                iSendAction -= 1;
                iRed++;
            }
        }
        if (ActionNoticeApply == null)
            actionNoticeApply = new List<User_social_action_apply>();
        iCount = ActionNoticeApply.Count;
        for (int i = 0; i < iCount; i++)
        {
            if (!ActionNoticeApply[i].isGive)
            {
                iRed++;
            }
        }

        return iRed;
    }

    /// <summary>
    /// Compares as text, so a blacklisted fid 7 matches "7" but not "07".
    /// </summary>
    public bool CheckInBlack(string fid)
    {
        int iCount = blackFriends.Count;
        for (int i = 0; i < iCount; i++)
        {
            if (blackFriends[i].fid.ToString().Equals(fid))
            {
                return true;
            }
        }
        return false;
    }

    public void CreateFlower999Tip(JsonData jd)
    {
        string give_name = string.Empty;
        string accept_name = string.Empty;
        if (((IDictionary)jd).Contains("giveName"))
        {
            give_name = jd["giveName"].ToString();
        }
        if (((IDictionary)jd).Contains("acceptName"))
        {
            accept_name = jd["acceptName"].ToString();
        }
        TipGotoData data = new TipGotoData();
        // The two names are wrapped in color tags around the localized text pieces; a missing name
        // leaves its tags empty.
        data.info = "<color=#FFF36EFF>" + accept_name + "</color>" + Language.Get(34071) + "<color=#FFF36EFF>" + give_name + "</color>" + Language.Get(34072);
        data.tipGotoType = TipGotoType.Flower999;
        data.isShowBtn = false;
        data.closeTime = 5;

        DataPort.tip.ViewGoto(data);
    }
    /// <summary>
    /// Sorts the given list in place and returns that same list. The order is descending by status,
    /// then fight, then vip, then lv. There is no name tie-break, and List.Sort is not stable, so
    /// entries that tie on all four may change order between calls.
    /// </summary>
    public List<SocialFriendInfo> GetMyFriendSort(List<SocialFriendInfo> sf)
    {
        sf.Sort((SocialFriendInfo x, SocialFriendInfo y) =>
        {
            if (x.status == y.status)
            {
                if (x.fight == y.fight)
                {
                    if (x.vip == y.vip)
                    {
                        return -x.lv.CompareTo(y.lv);
                    }
                    else
                    {
                        return -x.vip.CompareTo(y.vip);
                    }
                }
                else
                {
                    return -x.fight.CompareTo(y.fight);
                }
            }
            else
            {
                return -x.status.CompareTo(y.status);
            }
        });
        return sf;
    }
    public void Destroy()
    { }
}
