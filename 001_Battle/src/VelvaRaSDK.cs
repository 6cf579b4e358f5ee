/*
 * Awake keeps a single persistent object, reads the channel id from metadata, registers this class
 * as the SDKConnector callback target and starts SDK init; login does nothing until InitCallback
 * sets inited. Payment has two steps: pay asks the game server for an order through _pay, and only
 * a good reply fills a StarPayInfo and calls StarSDKPay. PurchaseCallback or
 * PurchaseCanceledCallback then clears isPaying. submitLogin reports role, guild and friend data
 * to the SDK, and SkuCallback writes store names and prices back into the charge table that getSku
 * read its ids from. init and pay share one callBack field, so only the latest caller is notified.
 */
using UnityEngine;
using com.pelsalio.starsdk;
using com.pelsalio.starutil;
using System.Collections;
using System.Collections.Generic;
using System;
using LitJson;
using AssetBundles;
using UnityEngine.SceneManagement;

/// <summary>
/// Bridge between the game and the payment/account SDK; receives SDK callbacks through
/// VelvaRaSDKCallBackImpl and keeps login, logout and paying state in static fields.
/// </summary>
public class VelvaRaSDK : MonoBehaviour, VelvaRaSDKCallBackImpl
{
    /// <summary>
    /// Defaults to 1 and is replaced in Awake when the metadata value differs from the bracketed
    /// key text.
    /// </summary>
    public static int ChannelID = 1;
    public static bool inited = false;

    public static bool isLogOut = false;
    public static bool isLogin = false;

    /// <summary>
    /// Set after the server issues an order and just before the SDK pay call; both purchase
    /// callbacks and OnApplicationFocus clear it.
    /// </summary>
    public static bool isPaying = false;

    /// <summary>
    /// LogoutCallback reads this to decide whether to load back to the cover scene, then sets it to
    /// true again.
    /// </summary>
    public static bool loadCover = true;

    public static SDKConnector SDKConnect;

    private static VelvaRaSDK _instance;

    /// <summary>
    /// Shared by init and pay; each call overwrites it, so only the latest caller hears
    /// InitCallback or PurchaseCallback.
    /// </summary>
    private Action<bool, string> callBack;
    private Action<string, string, string> loginCallback;

    private StarPayInfo spi;

    public static VelvaRaSDK Instance
    {
        get
        {
            return _instance;
        }
    }

    public string channelChildid
    {
        get
        {
            // Falls back to "0" when the metadata entry still reads as its bracketed key name.
            string _channelChildid = "0";
            if (StarUtil.GetMeta("SJSH_Config", "channelChildid") != "[channelChildid]")
            {
                _channelChildid = StarUtil.GetMeta("SJSH_Config", "channelChildid");
            }
            return _channelChildid;
        }
    }

    public void setLoginCallback(Action<string, string, string> callBack)
    {
        this.loginCallback = callBack;
    }

    void Awake()
    {
        gameObject.name = "VelvaRaSDK";
        // A second copy destroys its own object, so the first instance and its SDK wiring stay in
        // place.
        if (_instance != null && _instance != this)
        {
            Destroy(this.gameObject);
            return;
        }
        _instance = this;
        DontDestroyOnLoad(this.gameObject);

        string channel = StarUtil.GetMeta("SJSH_Config", "SJSH_CHANNELID");
        if (channel != "[SJSH_CHANNELID]")
        {
            // int.Parse throws if the metadata value is not a whole number.
            ChannelID = int.Parse(channel);
        }
        SDKConnect = gameObject.GetComponent<SDKConnector>();
        // Registering this object before init lets the init result reach InitCallback.
        SDKConnect.SetCallBack(this);
        SDKConnector.serverURL = ServerConfig.authURL;
        // Passing null means only this class reacts to the first init result.
        this.init(null);
    }

    public void init(Action<bool, string> callBack)
    {
        this.callBack = callBack;
        SDKConnect.StarSDKInit();
    }

    public void login(string type = "LoginType_None")
    {
        if (!inited)
        {
            return;
        }

        // With the default type, the SDK login opens only when the connector reports
        // IsShowSDKLogin; any other type always opens it.
        if (SDKConnect.IsShowSDKLogin || type != "LoginType_None")
        {
            SDKConnect.StarSDKLogin(type);
        }
    }

    public void logout(bool lCover = true)
    {
        // The flags are set before the SDK call, so LogoutCallback reads this call's loadCover
        // choice.
        isLogOut = true;
        loadCover = lCover;
        SDKConnect.StarSDKLogout();
    }

    public void getSku()
    {
        // Collects each charge entry's fpid in table order; the SDK answer arrives later in
        // SkuCallback.
        List<Base_charge> _list = DataPort.charge.GetListBaseCharge();
        int j;
        int _count = _list.Count;
        List<string> skusList = new List<string>();
        for (j = 0; j < _count; j++)
        {
            skusList.Add(_list[j].fpid);
        }
        SDKConnect.StarSDKGetSkuDetail(skusList.ToArray());
    }

    private void DelayLoadingHide()
    {
        SocketController.hideLoading();
    }

    public void pay(int id, string fpid, string price, string productInfo, string productName, string property, Action<bool, string> callBack, Action<bool, int> callBack2, int typePayment = 0, int gid = 0)
    {
        SocketController.showLoading();
        // Invoke hides the loading overlay again after one second, whichever payment path follows.
        Invoke("DelayLoadingHide", 1);

        this.callBack = callBack;
        Debug.Log("GameConfig.canStarCharge:" + GameConfig.canStarCharge);
        Debug.LogError(ServerConfig.payURL + "?uid=" + UserVO.uid + "&fpid=" + fpid);
        bool isSDK = SDKConnect.IsSDK;
        // Without the SDK, no server order is made and callBack2 gets false with the item id.
        if (isSDK)
        {
            StartCoroutine(_pay(id, fpid, price, productInfo, productName, property, typePayment, gid));
        }
        else
        {
            if (callBack2 != null)
            {
                callBack2(isSDK, id);
            }
        }
    }

    public IEnumerator _pay(int id, string fpid, string price, string productInfo, string productName, string property, int typePayment, int gid)
    {
        // The order request carries the user, session key, SDK version, product id, both channel
        // ids, payment type and gid as query parameters.
        string url = ServerConfig.payURL + "?uid=" + UserVO.uid + "&sessionkey=" + UserVO.dsessionkey + "&sdkVersion=" + SDKConnect.SDKVersion + "&fpid=" + fpid + "&channelid=" + ChannelID + "&channelChildid=" + channelChildid + "&type=" + typePayment + "&gid=" + gid;
        Debug.Log(ServerConfig.payURL + "?uid=" + UserVO.uid + "&fpid=" + fpid + "&channelid=" + ChannelID + "&type=" + typePayment + "&gid=" + gid);
        WWW www = new WWW(url);
        yield return www;

        // A transport error shows the same Language.Get(194) dialog as a server error that has a
        // msg field; an error reply without msg shows nothing.
        if (www.error == null)
        {
            SDK.WWWFinished(www, data =>
            {
                // The server reply's id becomes the cporderid sent to the SDK, linking the SDK
                // purchase to the server order.
                isPaying = true;
                spi = new StarPayInfo();
                Debug.LogError("data:" + data["id"].ToString());
                spi.fpid = fpid;
                spi.cporderid = data["id"].ToString();
                spi.openid = SDKConnector.openid;
                spi.price = price;
                spi.productInfo = productInfo;
                spi.productName = productName;
                spi.property = property;
                User user = DataPort.user.GetUser();
                spi.userId = user.uid.ToString();
                spi.userLv = user.lv.ToString();
                spi.userName = user.name;
                spi.userServerId = UserVO.zoneid;
                spi.userServerName = UserVO.zoneName;
                spi.userSpar = user.spar.ToString();
                spi.userVipLv = user.vip.ToString();
                spi.userPartyName = LanguageCoverData.GetCover(77);
                spi.extra = "";
                spi.sparName = LanguageCoverData.GetCover(78);
                spi.isTestServer = GameConfig.testServer;

                SDKConnect.StarSDKPay(spi, GameConfig.canStarCharge);
            }, err =>
            {
                if (err.ContainsKey("msg"))
                {
                    DataPort.tip.ViewDialog(Language.Get(194));
                }
            });
            yield break;
        }
        else
        {
            DataPort.tip.ViewDialog(Language.Get(194));
        }
    }

    public void submitLogin(string type, string purchase_price = "")
    {
        User user = DataPort.user.GetUser();
        // Nothing is sent to the SDK before the user data exists.
        if (user == null)
        {
            return;
        }
        StarExtendDataInfo dataInfo = new StarExtendDataInfo();
        dataInfo.type = type;
        dataInfo.userId = user.uid.ToString();
        dataInfo.userLv = user.lv.ToString();
        dataInfo.userName = user.name;
        dataInfo.userServerId = UserVO.zoneid;
        dataInfo.userServerName = UserVO.zoneName;
        dataInfo.userVipLv = user.vip.ToString();
        dataInfo.userSpar = user.spar.ToString();

        dataInfo.userCreateT = user.createtime.ToString();
        dataInfo.purchase_price = purchase_price;
        dataInfo.sparName = LanguageCoverData.GetCover(78);
        dataInfo.isTestServer = GameConfig.testServer;
        // Role, power, guild and friend fields are filled only once a role exists; without one,
        // the SDK gets just the basic user fields.
        if (DataPort.user.Role != null)
        {
            dataInfo.professionid = DataPort.user.Role.BasePet.career;
            dataInfo.profession = LanguageCoverData.CAREER[DataPort.user.Role.BasePet.career];
            dataInfo.gender = LanguageCoverData.GetCover(77);
            dataInfo.power = DataPort.user.data.fight;
            User_guild_member guild = DataPort.guild.GetMyMember();
            // A guild id of 0 counts as no guild and leaves the party fields unset.
            if (guild != null && guild.gid != 0)
            {
                dataInfo.userPartyId = guild.gid;//公会id
                dataInfo.userPartyName = DataPort.guild.userGuild.name;//公会名
                dataInfo.partyroleid = guild.duty; //公会职务id
                dataInfo.partyrolename = LanguageCoverData.GUILD_DUTY[guild.duty]; //公会职务名称
            }

            // Friends and BlackFriends entries go into one JSON array and differ only in their
            // nexusname cover text; intimacy and nexusid are always 0.
            JsonData _friends = new JsonData();
            JsonData _obj;
            int j;
            int _count = DataPort.social.Friends.Count;
            for (j = 0; j < _count; j++)
            {
                _obj = new JsonData();
                _obj["roleid"] = DataPort.social.Friends[j].uid;
                _obj["intimacy"] = 0;
                _obj["nexusid"] = 0;
                _obj["nexusname"] = LanguageCoverData.GetCover(79);
                _friends.Add(_obj);
            }
            _count = DataPort.social.BlackFriends.Count;
            for (j = 0; j < _count; j++)
            {
                _obj = new JsonData();
                // Friends entries use uid as the role id, BlackFriends entries use fid.
                _obj["roleid"] = DataPort.social.BlackFriends[j].fid;
                _obj["intimacy"] = 0;
                _obj["nexusid"] = 0;
                _obj["nexusname"] = LanguageCoverData.GetCover(80);
                _friends.Add(_obj);
            }
            string friendStr = _friends.ToJson();
            // An empty ToJson result is replaced by cover text 77.
            dataInfo.friendlist = !friendStr.Equals("") ? friendStr : LanguageCoverData.GetCover(77);
            Debug.Log("dataInfo.friendlist:" + dataInfo.friendlist);
        }

        SDKConnect.StarSDKSubmitExtendData(dataInfo);
    }

    public void showFloatView()
    {
        SDKConnect.StarSDKShowFloatView();
    }

    public void hideFloatView()
    {
        SDKConnect.StarSDKHideFloatView();
    }

    public void InitCallback(bool success, string msg)
    {
        Debug.Log("InitSucceed:" + msg);
        // Only a success sets inited, and this class never resets it, so login stays blocked until
        // an init succeeds.
        if (success)
        {
            inited = true;
        }
        if (callBack != null)
        {
            callBack(success, msg);
        }
    }

    public void LoginCallback(bool success, string openid, string sessionkey, string msg)
    {
        Debug.Log("===============LoginSucceed===============" + msg);
        if (success)
        {
            isLogin = true;
            showFloatView();
        }
        if (loginCallback != null)
        {
            loginCallback(openid, sessionkey, msg);
        }
    }

    public void PurchaseCallback(bool success, string msg)
    {
        // isPaying is cleared first, for success and failure alike.
        isPaying = false;
        Debug.Log("PurchaseSucceed:" + msg);
        if (success)
        {
            // On success, a Language.Get(17) dialog is shown, and its close action calls callBack
            // as well.
            DataPort.tip.ViewSysErr(Language.Get(17), () => 
            {
                if (callBack != null)
                {
                    callBack(success, msg);
                }
            });
        }
        if (callBack != null)
        {
            callBack(success, msg);
        }
    }

    public void PurchaseCanceledCallback()
    {
        isPaying = false;
    }

    public void LogoutCallback(bool success, string msg)
    {
        Debug.Log("LogoutSucceed:" + msg);
        // A successful logout destroys the RenewAction component and closes the battle scene
        // before any scene change.
        if (success)
        {
            isLogin = false;

            if (RenewAction.instance)
            {
                GameObject.Destroy(RenewAction.instance);
            }

            GameInfo.CloseBattleScene(true);

            // Away from the cover scene, loadCover true starts the logout load back. On the cover
            // scene, the account start view is hidden and login is called again.
            if (loadCover)
            {
                if (!SceneManager.GetActiveScene().name.Equals(DataConfig.coverName))
                {
                    LoadManager.I.LoadSceneUI.LoaderEndLoginOut();
                }
            }
            if (SceneManager.GetActiveScene().name.Equals(DataConfig.coverName))
            {
                UIViewSwitcher.SetState("Account.Start", ViewState.Hide, null);
                login();
            }

        }
        // These steps run on failure too: the stored open id and session key are blanked, an asset
        // bundle reset is flagged, and loadCover returns to true.
        PlayerPrefs.SetString(GamePrefs.OpenId.ToString(), string.Empty);
        PlayerPrefs.SetString(Func.GetGamePrefsSessionKey(), string.Empty);
        AssetBundleUpdate.ResetData = true;
        loadCover = true;
    }

    public void ExitCallback()
    {
        if (MainTopBtn.instance != null)
        {
            MainTopBtn.instance.OnClickBack();
        }
    }

    public void SkuCallback(List<StarSkuDetail> details)
    {
        // A null details list is ignored.
        if (details != null)
        {
            int j;
            int fpCount = DataPort.charge.GetListBaseCharge().Count;
            for (int i = 0; i < details.Count; ++i)
            {
                StarSkuDetail skuInfo = details[i];
                // Each SKU updates the first charge entry with the same fpid, and a SKU with no
                // match changes nothing; float.Parse throws on a price that is not a number.
                for (j = 0; j < fpCount; j++)
                {
                    if (DataPort.charge.GetListBaseCharge()[j].fpid == skuInfo.fpid)
                    {
                        DataPort.charge.GetListBaseCharge()[j].name = skuInfo.productName;
                        DataPort.charge.GetListBaseCharge()[j].info = skuInfo.productInfo;
                        DataPort.charge.GetListBaseCharge()[j].price = float.Parse(skuInfo.price);
                        DataPort.charge.GetListBaseCharge()[j].currency = skuInfo.currency;
                        DataPort.charge.GetListBaseCharge()[j].symbol = skuInfo.price_info;
                        break;
                    }
                }
            }
        }
    }

    public void OrderCheckCallback(string cporderid)
    {
        if (cporderid != null)
        {
            StartCoroutine(_CheckOrderCallBack(cporderid));
        }
    }

    private IEnumerator _CheckOrderCallBack(string cporderid)
    {
        if (cporderid != null)
        {
            // Asks the server about the order and passes its cporderid and status to the SDK;
            // request errors and server errors are both dropped.
            string url = ServerConfig.payURL + "?cporderid=" + cporderid;
            Debug.Log(url);
            WWW www = new WWW(url);
            yield return www;

            if (www.error == null)
            {
                SDK.WWWFinished(www, data =>
                {

                    StarCheckOrderInfo checkOrderInfo = new StarCheckOrderInfo();
                    checkOrderInfo.cporderid = data["cporderid"].ToString();
                    checkOrderInfo.status = data["status"].ToString();
                    SDKConnect.StarSDKCheckOrderSuccess(checkOrderInfo);
                }, err =>
                {
                });
            }
        }
    }

    /// <summary>
    /// Set in Start, so the pause and focus handlers ignore calls that arrive before it.
    /// </summary>
    private bool isInStart;

    private bool isInPause = false;

    private bool isInFocus = false;

    void Start()
    {
        isInStart = true;
    }

    /// <summary>
    /// isInPause and isInFocus pair the two callbacks: whichever arrives first sets its flag, and
    /// the other, arriving next, clears both.
    /// </summary>
    void OnApplicationPause()
    {
        if (isInStart)
        {
            if (isInFocus)
            {
                this.isInPause = false;
                this.isInFocus = false;
            }
            else
            {
                this.isInPause = true;
            }
        }
    }

    void OnApplicationFocus()
    {
        if (isInStart)
        {
            if (isInPause)
            {
                this.isInPause = false;
                this.isInFocus = false;
            }
            else
            {
                this.isInFocus = true;
                // When focus arrives with no pause pending, isPaying is cleared; a focus that
                // follows a pause leaves it as it was.
                isPaying = false;
            }
        }
    }
}
