using UnityEngine;
using UnityEngine.UI;
using LitJson;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using System.Text.RegularExpressions;
using System;
using Server;

using com.pelsalio.starsdk;
using com.pelsalio.starutil;

public class Cover : MonoBehaviour
{
    public static Cover instance = null;
    public enum Env{ Test = 0 , Product = 1 }

    [SerializeField] Dropdown dropDownAccount;
    [SerializeField] GameObject sceneObj;
    [SerializeField] GameObject bgPressed;
    [SerializeField] InputField[] inputsLogin;
    [SerializeField] InputField[] inputsRegister;
    [SerializeField] InputField[] inputsForgetPwd;
    [SerializeField] CellServers cellServer;
    [SerializeField] CellServer lastServerCell;
    [SerializeField] CellServer startServerCell;
    [SerializeField] Transform conServerCells;
    [SerializeField] GameObject btnNote;

    [SerializeField] Sprite[] spChecks;
    [SerializeField] Image[] registerChecks;
    [SerializeField] Image[] forgetPwdChecks;
    [SerializeField] Text[] registerReminders;
    [SerializeField] Text[] forgetPwdReminders;

    //代码创建新用户
    [SerializeField] Text[] register2Reminders;
    [SerializeField] InputField[] inputsRegister2;
    [SerializeField] Image[] register2Checks;

    //已有用户 绑定手机
    [SerializeField] Text[] boundMobileReminders;
    [SerializeField] InputField[] boundMobileInputs;
    [SerializeField] Image[] boundMobileChecks;

    [SerializeField] Text txtVersion;
    [SerializeField] Text txtTime;

    [SerializeField] GameObject ObjTxt;

    [SerializeField] Env env;
    [SerializeField] AssetBundles.AssetBundleUpdate assetBundleUpdate;

    [SerializeField] Animator coverAnimator;
    [SerializeField] Image xlBg;

    [SerializeField] Button btnChange;

    [SerializeField] Image coverSdkImage;

    [SerializeField] Button btnFb;
    [SerializeField] Button btnG;
    [SerializeField] Button btnGC;

    AsyncOperation prog;

    JsonData curServer;
    Dictionary<int, JsonData> accounts = new Dictionary<int, JsonData>();
    Dictionary<string, JsonData> ServerList = new Dictionary<string, JsonData>();

    void Awake()
    {
        if( StarUtil.GetMeta("SJSH_Config", "SJSH_WorldIP")!= "[SJSH_WorldIP]"){
            GameVO.WorldIP = StarUtil.GetMeta("SJSH_Config", "SJSH_WorldIP");
        }
            
        if( StarUtil.GetMeta("SJSH_Config", "SJSH_WorldPort")!= "[SJSH_WorldPort]"){
            GameVO.WorldPort = int.Parse(StarUtil.GetMeta("SJSH_Config", "SJSH_WorldPort"));
        }

        if (btnFb != null) {
            btnFb.gameObject.SetActive(false);
            btnGC.gameObject.SetActive (false);
            btnG.gameObject.SetActive (false);
            if (VersionInit.Instance.versionVo.serverType == VersionEnum.ServerType.cn_GKbenefit)
            {
                btnFb.gameObject.SetActive(false);
                btnGC.gameObject.SetActive(false);
                btnG.gameObject.SetActive(true);
            }
        }
        try {
            UnityEngine.Screen.sleepTimeout = SleepTimeout.NeverSleep;
            Func.SetScreenQuality(PlayerPrefs.GetInt("ScreenQuality", 0));

            GameVO.setEnv(1);
            if (env == Env.Product){
                GameVO.setEnv(2);
            }
            
            DontDestroyOnLoad(assetBundleUpdate.transform.parent.gameObject);

            DataPort.Reset();

            if (txtTime != null)
            {
                serverTimeZero = 0;
                CancelInvoke("refreshShowtime");
                InvokeRepeating("refreshShowtime", 0.0f, 1.0f);
            }
            Singleton singleton = Singleton.Instance;
            //// init instanceCreator
            MainTopBtn.instanceCreator.ClearData();
            DontDestroyOnLoad(MainTopBtn.instanceCreator);
            //// init UI
            initDropDown();
            //// init teachStep
            TeachStepManage.InitData();

            // 从原生获取参数
            if (StarUtil.GetMeta("SJSH_Config", "SJSH_LOGO") != "[SJSH_LOGO]")
            {
                GameConfig.playCoverLogo = bool.Parse(StarUtil.GetMeta("SJSH_Config", "SJSH_LOGO"));
            }
            if (StarUtil.GetMeta("SJSH_Config", "FangChenMi") != "[FangChenMi]")
            {
                GameConfig.playCoverFangChenMi = StarUtil.GetMeta("SJSH_Config", "FangChenMi");
            }
            if (StarUtil.GetMeta("SJSH_Config", "CoverSdkImage") != "[CoverSdkImage]")
            {
                GameConfig.coverSdkImage = StarUtil.GetMeta("SJSH_Config", "CoverSdkImage");
            }
        } 
        catch(Exception e) {
            SocketServer.ReportErr(e.StackTrace);
        }
    }
    int serverTimeZero = 0;

    // 显示服务器的时间
    void refreshShowtime()
    {
        if (Singleton.Instance != null) {

            if (Singleton.Instance.curServerTime < 100) {
                return;
            }

            if (serverTimeZero == 0) {
                serverTimeZero = int.Parse(Func.GetServerUnixTimestamp().ToString());
            }
            txtTime.text = "Game Time:" + Func.dateFormat("h:m", Singleton.Instance.curServerTime - serverTimeZero);
        }
    }

    void Start()
    {
        try {
            instance = this;

            GameConfig.SetFrame();
            Time.fixedDeltaTime = 1f / Mathf.Max(30, Application.targetFrameRate + 2);
            Time.maximumDeltaTime = Time.fixedDeltaTime * 2;

            btnNote.SetActive(false);
            InitAccount();
            isStart = false;

            LoadingBgController ctrl = LoadingBgController.Instance;
            StartCoroutine(PlayAnimation());
        }
        catch(Exception e) {
            SocketServer.ReportErr(e.StackTrace);
        }

        PlaySceneAnim(false);

        if (VersionInit.Instance.versionVo.coverRightVisibleType == VersionEnum.CoverRightVisibleType.Has) {
            ObjTxt.SetActive(GameConfig.playCoverLogo);
        } else {
            ObjTxt.SetActive(false);
        }

        coverSdkImage.gameObject.SetActive(false);

        if (!GameConfig.coverSdkImage.Equals(string.Empty))
        {
            coverSdkImage.gameObject.SetActive(true);
            coverSdkImage.sprite = Resources.Load<Sprite>("Load/Texture/loading/" + GameConfig.coverSdkImage);

        }

        VelvaRaSDK.Instance.setLoginCallback(OnSDKLoginSucceed);  // sdk 一次回调
        VersionEnum.LanguageType languageType = VersionInit.Instance.versionVo.languageType;
        I2.Loc.LocalizationManager.CurrentLanguageCode = languageType.ToString().Replace("_", "-");
        txtVersion.text = LanguageCoverData.GetCover(47) + GameStartConfig.Instance.GameVersion + "\n" + GlobalData.I.channelID;

        GameObject obj = null;
        obj = GameObject.Find("CoverWall(Clone)");
        if (obj == null) {
            obj = Resources.Load<GameObject>("prefab/CoverWall");
            obj = Instantiate(obj);
            DontDestroyOnLoad(obj);
        }

    }

    public static bool isStart =false;
    private static bool isChanging = false;

    public void PlaySceneAnim(bool isPlay){
        sceneObj.gameObject.SetActive(isPlay);
    }

    public bool isConnectToWorld = false;

    IEnumerator PlayAnimation()
    {
        while (!VelvaRaSDK.inited) {
            yield return null;
        }

        if (GameConfig.playCoverFangChenMi.Equals("Empty2")) {
            xlBg.color = Color.white;
            coverAnimator.PlayInFixedTime("Empty2");
        } else {
            coverAnimator.PlayInFixedTime("33RPG");
        }
    }

    public void RPGEnd(){
        StartCoroutine(playMovice());
    }

    IEnumerator playMovice(){
        if (GameConfig.playCoverFangChenMi.Equals("True")) {
            xlBg.color = Color.white;
            coverAnimator.PlayInFixedTime("FangChenMi");
        } else if (GameConfig.playCoverFangChenMi.Equals("xl")){
            if (VersionInit.Instance.versionVo.serverType == VersionEnum.ServerType.cn_X_LONG) {
                #if !UNITY_EDITOR
                //游戏开始的电影
                Handheld.PlayFullScreenMovie("Open.mp4",Color.black,FullScreenMovieControlMode.Hidden,FullScreenMovieScalingMode.AspectFill); 
                #endif
                yield return new WaitForEndOfFrame();
            }
            xlBg.color = Color.white;
            coverAnimator.PlayInFixedTime("XL");
        } else {
            xlBg.color = Color.white;
            coverAnimator.PlayInFixedTime("Empty");
        }
    }

    //***以下已合成新系统，实际用于刚开始启动游戏 或者退回登录界面**/

    public void LogoPlayComplete() {
        DeviceInfo.deviceInfo.Init((bool a)=>{
            isDoConnectToWorld = true;
        });
    }


    public bool isDoConnectToWorld = false;
    void LateUpdate()
    {
        if (!isConnectToWorld && isDoConnectToWorld) {
            isDoConnectToWorld = false;
            StartCoroutine(ConnectWorld());
        }
    }

    IEnumerator ConnectWorld() {
        while (!VelvaRaSDK.inited || !CoverAnimation.isConnectWorld) {
            yield return null;
        }

        // 设置服务器地址
        GameVO.WorldIP = ServerConfig.WORLD_IP;
        GameVO.WorldPort = ServerConfig.WORLD_PORT;


        OnClickToConnectWorld();
    }

    //***end**/

    void initDropDown()
    {
        dropDownAccount.Hide();
        Dictionary<string, string> dicHistory = SDK.Instance.getHistory();
        dropDownAccount.options.Clear();
        Dropdown.OptionData op;
        Dropdown.OptionData[] options = new Dropdown.OptionData[dicHistory.Count];
        int i = 0;
        foreach (KeyValuePair<string, string> item in dicHistory)
        {
            op = new Dropdown.OptionData();
            op.text = item.Key;
            options[i++] = op;
        }

        for (int j = options.Length - 1; j >= 0; j--)
        {
            dropDownAccount.options.Add(options[j]);
            if (j == options.Length - 1)
            {
                PlayerPrefs.SetString(GamePrefs.GameAccount.ToString(), options[j].text);
                PlayerPrefs.SetString(GamePrefs.GamePassword.ToString(), dicHistory[options[j].text]);
                dropDownAccount.captionText.text = options[j].text;
                dropDownAccount.value = 0;
            }
        }

        inputsLogin[0].text = PlayerPrefs.GetString(GamePrefs.GameAccount.ToString(), string.Empty);
        inputsLogin[1].text = PlayerPrefs.GetString(GamePrefs.GamePassword.ToString(), string.Empty);
        inputsForgetPwd[0].text = PlayerPrefs.GetString(GamePrefs.GameAccount.ToString(), string.Empty);
    }

    string accountToDel = string.Empty;
    public void removeAccount(Text txt)
    {
        accountToDel = txt.text;
        DataPort.tip.ViewAnswer(LanguageCoverData.GetCover(48, new string[] { accountToDel }), deleteAccount);
    }
    public void deleteAccount()
    {
        SDK.Instance.removeHistory(accountToDel);
        initDropDown();
    }
    void InitAccount()
    {
        inputsLogin[0].text = PlayerPrefs.GetString(GamePrefs.GameAccount.ToString(), string.Empty);
        inputsLogin[1].text = PlayerPrefs.GetString(GamePrefs.GamePassword.ToString(), string.Empty);
        inputsForgetPwd[0].text = PlayerPrefs.GetString(GamePrefs.GameAccount.ToString(), string.Empty);
    }
    public void onDropDownChanged()
    {
        inputsLogin[0].text = dropDownAccount.captionText.text;
        inputsLogin[1].text = SDK.Instance.getHistory()[dropDownAccount.captionText.text];
    }
    void onInputLoginClicked(GameObject go)
    {

    }

    public void onInputLoginChanged()
    {
        if (inputsLogin[0].text.Equals(string.Empty))
        {
            inputsLogin[0].text = dropDownAccount.captionText.text;
            inputsLogin[1].text = SDK.Instance.getHistory()[dropDownAccount.captionText.text];
        }
    }

    public void OnClickToConnectWorld()
    {
        if (GameVO.status == GameVO.GameStatus.InWorld)
        {
            showLogin();
        }
        else
        {
            SocketController.connectWorld(EndConnect);
        }
    }
    public void EndConnect(LitJson.JsonData data)
    {
        isConnectToWorld = true;
        SocketController.RemoveHandle("local_connect", EndConnect);
        if (data["state"].ToString() == "True")
        {
            GameVO.status = GameVO.GameStatus.InWorld;
            showLogin();
        }
        else
        {
            GameVO.status = GameVO.GameStatus.OutWorld;
        }
    }
    public void OnClickGoogle()
    {
        VelvaRaSDK.Instance.login("LoginType_Google");
    }

    public void OnClickGamecenter()
    {
        VelvaRaSDK.Instance.login("LoginType_GameCenter");
    }

    public void OnClickFb()
    {
        VelvaRaSDK.Instance.login("LoginType_Facebook");
    }

    void showLogin()
    {
        if (VelvaRaSDK.isLogin)
        {
            GetServers(SDKConnector.openid, SDKConnector.sessionkey);
        }
        else
        {
            if (VelvaRaSDK.SDKConnect.IsShowSDKLogin)
            {
                VelvaRaSDK.Instance.login("LoginType_None");
            }
            else if (VelvaRaSDK.isLogOut)
            {
                bgPressed.SetActive(false);
                UIViewSwitcher.SetState("Account.Login", ViewState.Show);
            }
            else if (PlayerPrefs.GetString(GamePrefs.OpenId.ToString()) != string.Empty && PlayerPrefs.GetString(Func.GetGamePrefsSessionKey()) != string.Empty)
            {
                GetServers(PlayerPrefs.GetString(GamePrefs.OpenId.ToString()), PlayerPrefs.GetString(Func.GetGamePrefsSessionKey()));
            }
            else
            {
                UIViewSwitcher.SetState("Account.Init", ViewState.Show);
            }
        }
    }

    public void OnClickAccountLogin(Toggle togIsAgree)
    {
        string account = inputsLogin[0].text;
        string pwd = inputsLogin[1].text;
        if (account.Length < 4)
        {
            DataPort.tip.ViewSys(LanguageCoverData.GetCover(49));
            return;
        }
        if (pwd.Length < 6)
        {
            DataPort.tip.ViewSys(LanguageCoverData.GetCover(50));
            return;
        }
        SDK.Instance.Login(account, pwd, delegate (string openid, string sessionKey)
        {
            if (togIsAgree != null)
            {
                if (togIsAgree.isOn)
                {
                    SDK.Instance.addHistory(account, pwd);
                }
                else
                {
                    SDK.Instance.removeHistory(account);
                }
                initDropDown();
            }
            Options.pwInit = pwd;
            GetServers(openid, sessionKey);
        }, delegate (Dictionary<string, object> err)
        {
            DataPort.tip.ViewSys(SDK.Code2Msg(err));
            UIViewSwitcher.SetState("Account.Init", ViewState.Show);
        });
    }

    private void OnSDKLoginSucceed(string uid, string sessionkey, string msg)
    {
        if (uid != null && sessionkey != null)
        {
            GetServers(uid, sessionkey);
        }else{
            DataPort.tip.ViewSys(msg);
            showLogin();
        }
    }

    public void OnClickVisitorLogin()
    {
        SDK.Instance.RegisterVisitor(delegate (string openid, string sessionKey, string account, string pwd)
        {
            SDK.Instance.addHistory(account, pwd);
            initDropDown();
            Options.pwInit = pwd;
            GetServers(openid, sessionKey);
        }, delegate (Dictionary<string, object> err)
        {
            DataPort.tip.ViewSys(SDK.Code2Msg(err));
            UIViewSwitcher.SetState("Account.Init", ViewState.Show);
        });
    }

    public void OnClickRegester2Skip()
    {
        UIViewSwitcher.SetState("Account.Register", ViewState.Show);
    }
    public void OnClickAccountRegister(Toggle togIsAgree)
    {
        string account = inputsRegister[0].text;
        string pwd = inputsRegister[1].text;
        string pwd2 = inputsRegister[2].text;
        string email = inputsRegister[3].text;
        if (account.Length < 4)
        {
            DataPort.tip.ViewSys(LanguageCoverData.GetCover(49));
            return;
        }
        if (pwd.Length < 6)
        {
            DataPort.tip.ViewSys(LanguageCoverData.GetCover(50));
            return;
        }
        if (!pwd.Equals(pwd2))
        {
            DataPort.tip.ViewSys(LanguageCoverData.GetCover(51));
            return;
        }
        if (!togIsAgree.isOn)
        {
            DataPort.tip.ViewSys(LanguageCoverData.GetCover(52));
            return;
        }
        SDK.Instance.Register(account, pwd, email,
                              delegate (string openid, string sessionkey)
                              {
                                  SDK.Instance.addHistory(account, pwd);
                                  Options.pwInit = pwd;
                                  GetServers(openid, sessionkey);
                              },
                              delegate (Dictionary<string, object> err)
                              {
                                  DataPort.tip.ViewSys(SDK.Code2Msg(err));
                              });
    }
    public void OnClickOpenDeclare()
    {
        SDK.Instance.OpenDeclare();
    }
    public void OnInputCheckRegisterAccount()
    {
        if (inputsRegister[0].text.Length < 4)
        {
            registerReminders[0].text = "<color=red>" + LanguageCoverData.GetCover(42) + "</color>";
            ViewCheck(registerChecks[0], true, 1);
        }
        else
        {
            ViewCheck(registerChecks[0], true, 2);
            registerReminders[0].text = string.Empty;
            SDK.Instance.CheckUserName(inputsRegister[0].text,
                                                            delegate ()
                                                            {
                                                                registerReminders[0].text = LanguageCoverData.GetCover(53);
                                                                ViewCheck(registerChecks[0], true, 0);
                                                            },
                                                            delegate (Dictionary<string, object> d)
                                                            {
                                                                if (d.ContainsKey("err"))
                                                                {
                                                                    registerReminders[0].text = "<color=red>" + d["err"] + "</color>";
                                                                }
                                                                else
                                                                {
                                                                    registerReminders[0].text = "<color=red>" + LanguageCoverData.GetCover(54) + "</color>";
                                                                }
                                                                ViewCheck(registerChecks[0], true, 1);
                                                            });
        }
    }
    public void OnInputCheckRegisterPassword()
    {
        if (inputsRegister[1].text.Length < 6)
        {
            registerReminders[1].text = "<color=red>" + LanguageCoverData.GetCover(55) + "</color>";
            ViewCheck(registerChecks[1], true, 1);
        }
        else
        {
            ViewCheck(registerChecks[1], true, 0);
            registerReminders[1].text = string.Empty;
        }
    }
    public void OnInputCheckRegisterPassword2()
    {
        if (!inputsRegister[2].text.Equals(inputsRegister[1].text))
        {
            registerReminders[2].text = "<color=red>" + LanguageCoverData.GetCover(56) + "</color>";
            ViewCheck(registerChecks[2], true, 1);
        }
        else
        {
            ViewCheck(registerChecks[2], true, 0);
            registerReminders[2].text = string.Empty;
        }
    }
    public void OnInputCheckRegisterEmail()
    {
        if (inputsRegister[3].text.Length == 0)
        {
            ViewCheck(registerChecks[3], false, 0);
            registerReminders[3].text = LanguageCoverData.GetCover(57);
        }
        else
        {
            Regex regex = new Regex(@"^\s*([A-Za-z0-9_-]+(\.\w+)*@(\w+\.)+\w{2,5})\s*$");
            registerReminders[3].text = string.Empty;
            if (!regex.IsMatch(inputsRegister[3].text))
            {
                registerReminders[3].text = "<color=red>" + LanguageCoverData.GetCover(58) + "</color>";
                ViewCheck(registerChecks[3], true, 1);
            }
            else
            {
                ViewCheck(registerChecks[3], true, 2);
                SDK.Instance.CheckMail(inputsRegister[3].text,
                                                           delegate ()
                                                           {
                                                               registerReminders[3].text = LanguageCoverData.GetCover(59);
                                                               ViewCheck(registerChecks[3], true, 0);
                                                           },
                                                           delegate (Dictionary<string, object> d)
                                                           {
                                                               if (d.ContainsKey("err"))
                                                               {
                                                                   registerReminders[3].text = "<color=red>" + d["err"] + "</color>";
                                                               }
                                                               else
                                                               {
                                                                   registerReminders[3].text = "<color=red>" + LanguageCoverData.GetCover(54) + "</color>";
                                                               }
                                                               ViewCheck(registerChecks[3], true, 1);
                                                           });
            }
        }
    }
    public void OnClickSendVarificationCode(Text txtBtnTitle)
    {
        string account = inputsForgetPwd[0].text;
        if (account.Length < 4)
        {
            DataPort.tip.ViewSys(LanguageCoverData.GetCover(49));
            return;
        }
        SDK.Instance.SendCode(account,
                              delegate ()
                              {
                                  txtBtnTitle.transform.parent.GetComponent<Button>().interactable = false;
                                  StartCoroutine(RoutineCountDownCodeResend(txtBtnTitle));
                                  DataPort.tip.ViewSys(LanguageCoverData.GetCover(60));
                              },
                              delegate (Dictionary<string, object> err)
                              {
                                  DataPort.tip.ViewSys(SDK.Code2Msg(err));
                              });

    }

    public void OnClickSendVarificationCode3(Text txtBtnTitle)
    {
        string account = inputsForgetPwd[0].text;
        SDK.Instance.SendCode3(account,
                              delegate ()
                              {
                                  txtBtnTitle.transform.parent.GetComponent<Button>().interactable = false;
                                  StartCoroutine(RoutineCountDownCodeResend(txtBtnTitle));
                                  DataPort.tip.ViewSys(LanguageCoverData.GetCover(61));
                              },
                              delegate (Dictionary<string, object> err)
                              {
                                  DataPort.tip.ViewSys(SDK.Code2Msg(err));
                              });

    }

    IEnumerator RoutineCountDownCodeResend(Text txtBtnTitle)
    {
        yield return null;
        int sec = 60;
        while (sec > 0)
        {
            txtBtnTitle.text = sec + LanguageCoverData.GetCover(62);
            yield return new WaitForSeconds(1);
            --sec;
        }
        txtBtnTitle.transform.parent.GetComponent<Button>().interactable = true;
        txtBtnTitle.text = LanguageCoverData.GetCover(63);
    }
    public void OnClickSubmitResetPwd()
    {
        string username = inputsForgetPwd[0].text;
        string code = inputsForgetPwd[1].text;
        string pwd = inputsForgetPwd[2].text;
        if (username.Length < 4)
        {
            DataPort.tip.ViewSys(LanguageCoverData.GetCover(64));
            return;
        }
        if (code.Length != 4)
        {
            DataPort.tip.ViewSys(LanguageCoverData.GetCover(65));
            return;
        }
        if (pwd.Length < 6)
        {
            DataPort.tip.ViewSys(LanguageCoverData.GetCover(50));
            return;
        }
        SDK.Instance.ResetPassword(username, code, pwd,
                                  delegate ()
                                  {
                                      int keep = PlayerPrefs.GetInt(GamePrefs.KeepPassword.ToString(), 0);
                                      if (keep == 1)
                                      {
                                          PlayerPrefs.SetString(GamePrefs.GamePassword.ToString(), pwd);
                                      }
                                      inputsLogin[0].text = username;
                                      inputsLogin[1].text = pwd;
                                      Options.pwInit = pwd;
                                      DataPort.tip.ViewSys(LanguageCoverData.GetCover(66));
                                  },
                                  delegate (Dictionary<string, object> err)
                                  {
                                      DataPort.tip.ViewSys(SDK.Code2Msg(err));
                                  });
    }
    public void OnInputCheckForgetPwdAccount()
    {
        if (inputsForgetPwd[0].text.Length < 4 || inputsForgetPwd[0].text.Length > 12)
        {
            forgetPwdReminders[0].text = "<color=red>" + LanguageCoverData.GetCover(67) + "</color>";
            ViewCheck(forgetPwdChecks[0], true, 1);
        }
        else
        {
            ViewCheck(forgetPwdChecks[0], true, 2);
            SDK.Instance.CheckUserName2(inputsForgetPwd[0].text,
                                                           delegate ()
                                                           {
                                                               forgetPwdReminders[0].text = LanguageCoverData.GetCover(68);
                                                               ViewCheck(forgetPwdChecks[0], true, 0);
                                                           },
                                                           delegate (Dictionary<string, object> d)
                                                           {
                                                               if (d.ContainsKey("err"))
                                                               {
                                                                   forgetPwdReminders[0].text = "<color=red>" + d["err"] + "</color>";
                                                                   ViewCheck(forgetPwdChecks[0], true, 1);
                                                               }
                                                               else
                                                               {
                                                                   forgetPwdReminders[0].text = "<color=red>" + LanguageCoverData.GetCover(54) + "</color>";
                                                                   ViewCheck(forgetPwdChecks[0], true, 1);
                                                               }
                                                           });
        }
    }
    public void OnInputCheckForgetPwdCode()
    {
        if (inputsForgetPwd[1].text.Length != 4)
        {
            forgetPwdReminders[1].text = "<color=red>" + LanguageCoverData.GetCover(65) + "</color>";
            ViewCheck(forgetPwdChecks[1], true, 1);
        }
        else
        {
            ViewCheck(forgetPwdChecks[1], true, 2);
            forgetPwdReminders[0].text = string.Empty;
            SDK.Instance.CheckToken(inputsForgetPwd[0].text, inputsForgetPwd[1].text,
                                                           delegate ()
                                                           {
                                                               forgetPwdReminders[1].text = LanguageCoverData.GetCover(69);
                                                               ViewCheck(forgetPwdChecks[1], true, 0);
                                                           },
                                                           delegate (Dictionary<string, object> d)
                                                           {
                                                               if (d.ContainsKey("err"))
                                                               {
                                                                   forgetPwdReminders[1].text = "<color=red>" + d["err"] + "</color>";
                                                               }
                                                               else
                                                               {
                                                                   forgetPwdReminders[1].text = "<color=red>" + LanguageCoverData.GetCover(54) + "</color>";
                                                               }
                                                               ViewCheck(forgetPwdChecks[1], true, 1);
                                                           });
        }
    }
    public void OnInputCheckForgetPwdPassword()
    {
        if (inputsForgetPwd[2].text.Length < 4)
        {
            forgetPwdReminders[2].text = "<color=red>" + LanguageCoverData.GetCover(55) + "</color>";
            ViewCheck(forgetPwdChecks[2], true, 1);
        }
        else
        {
            forgetPwdReminders[2].text = LanguageCoverData.GetCover(43);
            ViewCheck(forgetPwdChecks[2], true, 0);
        }
    }
    public void OnInputCheckForgetPwdPassword2()
    {
        if (!inputsForgetPwd[3].text.Equals(inputsForgetPwd[2].text))
        {
            forgetPwdReminders[3].text = "<color=red>" + LanguageCoverData.GetCover(56) + "</color>";
            ViewCheck(forgetPwdChecks[3], true, 1);
        }
        else
        {
            forgetPwdReminders[3].text = string.Empty;
            ViewCheck(forgetPwdChecks[3], true, 0);
        }
    }

    void GetServers(string openid, string sessionkey)
    {
        VelvaRaSDK.isLogin = true;
        SDKConnector.openid = openid;
        SDKConnector.sessionkey = sessionkey;
        UserVO.openid = openid;
        UserVO.sessionkey = sessionkey;
        UserVO.channelid = GlobalData.I.channelID.ToString();
        PlayerPrefs.SetString(GamePrefs.OpenId.ToString(), openid);
        PlayerPrefs.SetString(Func.GetGamePrefsSessionKey(), sessionkey);

        SocketController.api("World.servers", null, (data) => {
            UserVO.dsessionkey = (string)data["dsessionkey"];
            UserVO.zoneid = UserVO.lastzone = (string)data["lastzone"];
            bgPressed.SetActive(false);
            if (data["accounts"] != null)
            {
                accounts = new Dictionary<int, JsonData>();
                int count = data["accounts"].Count;
                for (int i = 0; i < count; i++)
                {
                    int zoneid = int.Parse(data["accounts"][i]["zoneid"].ToString());
                    if (!accounts.ContainsKey(zoneid))
                    {
                        accounts.Add(zoneid, data["accounts"][i]);
                    }
                    else
                    {
                        accounts[zoneid] = data["accounts"][i];
                    }
                }
            }
            else
            {
                accounts = new Dictionary<int, JsonData>();
            }

            if (data["channel"] != null)
            {
                GameVO.channelC = new Dictionary<string, int>();
				var str = data["channel"]["sids"].ToString();
                string[] list = str.ToArray(',');
                for (int i = 0; i < list.Length; ++i)
                {
                    if (!GameVO.channelC.ContainsKey(list[i]))
                        GameVO.channelC.Add(list[i], 1);
                }
            }
            else
            {
                GameVO.channelC = new Dictionary<string, int>();
            }
            ViewServers(data["servers"]);
            if (VelvaRaSDK.SDKConnect.PT.Equals("mi") || VelvaRaSDK.SDKConnect.PT.Equals("huawei"))
            {
                btnChange.gameObject.SetActive(false);
            }

            string systemTime = System.DateTime.Now.Date.ToShortDateString();
            string todayTime = PlayerPrefs.GetString(GamePrefs.NoticeTodayTime.ToString());
            if (todayTime.Equals(systemTime))
            {
                int NoticeStatus = PlayerPrefs.GetInt(GamePrefs.NoticeShow.ToString(), -1);
                if (NoticeStatus == 0)
                {
                    OnClickNotice();
                }
            } else {
                int NoticeStatus = PlayerPrefs.GetInt(GamePrefs.NoticeShowNew.ToString(), -1);
                if (NoticeStatus == 0)
                {
                    OnClickNotice();
                }
                PlayerPrefs.SetString(GamePrefs.NoticeTodayTime.ToString(), systemTime);
                PlayerPrefs.SetInt(GamePrefs.NoticeShow.ToString(), 0);
                PlayerPrefs.SetInt(GamePrefs.NoticeShowNew.ToString(), 0);
            }
        });
    }

    void ViewServers(JsonData servers)
    {
        btnNote.SetActive(true);
        conServerCells.Clear();
        string zoneid = UserVO.zoneid;
        int num = 2;
        ServerList = new Dictionary<string, JsonData>();
        for (int i = 0, count = servers.Count; i < count; ++i)
        {
            if (i % num == num - 1)
            {
                continue;
            }
            JsonData data = servers[i];
            if (i == 0)
            {
                servers[i]["isNew"] = "1";
            }
            else
            {
                servers[i]["isNew"] = "0";
            }
            CellServers cells = Instantiate(cellServer);
            cells.transform.SetParent(conServerCells, false);
            cells.gameObject.SetActive(true);
            cells.cell[i % num].SetData(servers[i], accounts);
            cells.cell[i % num].delegateOnSelect += OnSelectServer;
            ServerList[servers[i]["id"].ToString()] = servers[i];
            if (servers[i]["id"].ToString().Equals(zoneid))
            {
                lastServerCell.SetData(servers[i]);
                lastServerCell.delegateOnSelect += OnSelectServer;
                startServerCell.SetData(servers[i]);
            }
            if (servers.Count > i + 1)
            {
                servers[i + 1]["isNew"] = "0";
                cells.cell[i % num + 1].SetData(servers[i + 1], accounts);
                cells.cell[i % num + 1].delegateOnSelect += OnSelectServer;
                if (servers[i + 1]["id"].ToString().Equals(zoneid))
                {
                    lastServerCell.SetData(servers[i + 1]);
                    startServerCell.SetData(servers[i + 1]);
                    lastServerCell.delegateOnSelect += OnSelectServer;
                }
            }
            else
            {
                cells.cell[i % num + 1].gameObject.SetActive(false);
            }
        }
        if (zoneid == string.Empty)
        {
            UIViewSwitcher.SetState("Account.Servers", ViewState.Show);
        }
        else
        {
            UIViewSwitcher.SetState("Account.Start", ViewState.Show);
        }
        bgPressed.SetActive(false);
    }
    void OnSelectServer(JsonData data)
    {
        curServer = data;
        startServerCell.SetData(data);
        UIViewSwitcher.SetState("Account.Start", ViewState.Show);
    }
    public void OnClickEnterCurrentZone()
    {
        if (isStart)
        {
            return;
        }
        if (startServerCell.data == null)
        {
            DataPort.tip.ViewSys(LanguageCoverData.GetCover(70));
            Application.Quit();
        }
        else
        {
            curServer = startServerCell.data;
            EnterZone(curServer["id"].ToString());
        }
    }

    public void ChangeAccount()
    {
        UIViewSwitcher.SetState("Account.Start", ViewState.Hide);
        VelvaRaSDK.Instance.logout(false);
        if (VelvaRaSDK.SDKConnect.IsShowSDKLogin)
        {
            bgPressed.SetActive(true);
        }
        else
        {
            UIViewSwitcher.SetState("Account.Init", ViewState.Show);
        }
    }

    void EnterZone(string zoneid)
    {
        JsonData data = new JsonData();
        UserVO.zoneid = zoneid;
        UserVO.zoneName = curServer["name"].ToString();

        SocketController.ensureHost(GameVO.WorldIP, GameVO.WorldPort);
        SocketController.api("World.enterZone", data, onEnterZone);
    }
    void onEnterZone(JsonData p)
    {
        GameVO.status = GameVO.GameStatus.OutGame;
        UserVO.uid = int.Parse(p["uid"].ToString());
        GameVO.IP = curServer["ip"].ToString();
        GameVO.Port = int.Parse(curServer["port"].ToString());
        SocketController.connectGame(OnConnectGameServer);
    }

    void OnConnectGameServer(JsonData data)
    {
        if (ST.T(string.Empty))
        {
            return;
        }
        SocketController.getInstance().isUpdateBlock = true;
        SocketController.RemoveHandle("local_connect", OnConnectGameServer);
        DeviceInfo deviceInfo = DeviceInfo.deviceInfo;
        JsonData p = new JsonData();
        p["deviceid"] = deviceInfo.deviceid;
        p["SystemHardward"] = deviceInfo.SystemHardward;
        p["SystemSoftware"] = deviceInfo.SystemSoftware;
        p["resolution"] = deviceInfo.resolution;
        p["network"] = deviceInfo.network;
        p["TelcomOper"] = deviceInfo.TelcomOper;
        p["clientVersion"] = GameStartConfig.Instance.GameVersion;
        p["name"] = PlayerPrefs.GetString(GamePrefs.GameAccount.ToString());
        SocketController.api("Main.test", p, onLoginTest);
    }

    JsonData loginJson;
    bool isNewUser = false;

    void onLoginTest(JsonData j)
    {
        loginJson = j;
        isNewUser = ((IDictionary)loginJson).Contains("newuser");
        if (VersionInit.Instance.versionVo.teachMovieType == VersionEnum.TeachMovieType.Has)
        {
            StartCoroutine(playTeachMovice());
        }
        else
        {
            onLoginTestW();
        }
    }
    
    IEnumerator playTeachMovice()
    {
        if (isNewUser)
        {
            //新手引导的电影
            Handheld.PlayFullScreenMovie("TeachMovice.mp4", Color.black, FullScreenMovieControlMode.CancelOnInput, FullScreenMovieScalingMode.Fill); 
        }
        yield return new WaitForEndOfFrame();
        onLoginTestW();
    }
    
    void onLoginTestW()
    {
        isStart = true;
        Port_sign.isLand = true;
        LoaderUI.Instance.SetLoaderUIShowHide(false);
    }

    public bool EndAssetUpdateCheck()
    {
        if (isNewUser)
        {
            LoaderUI.Instance.SetLoaderUIShowHide(false);

            SocketController.getInstance().isUpdateBlock = false;
            LoadingBgController.Instance.Begin();
            LoadingBgController.Instance.StartProgress();
            NewUserMovie();
        }
        else
        {
            LogoScript.OnDownloadCompleted += OnDownloadCompleted;
            if (AssetBundleUpdateC.instance != null) {
                AssetBundleUpdateC.instance.SetLogoScript();
            }
        }
        return isNewUser;
    }

    void ContinueAssetBundle()
    {
    }

    /* ---新人影像播放--- */
    void NewUserMovie()
    {
        // 多语言场景加载
        if (LanguageConfig.ID == VersionEnum.LanguageType.zh_CN)
        {
            prog = SceneManager.LoadSceneAsync("scene_open");
        }
        else if (LanguageConfig.ID == VersionEnum.LanguageType.zh_TW)
        {
            prog = SceneManager.LoadSceneAsync("scene_openTW");
        }
        else
        {
            prog = SceneManager.LoadSceneAsync("scene_open");
        }
        StartCoroutine(LoadingScene());           // 场景加载
        ContinueAssetBundle();              // asset 资源加载
    }
    
    IEnumerator LoadingScene()
    {
        prog.allowSceneActivation = false;
        LoadingBgControllerInfo loadProgress = null;
        loadProgress = LoadingBgController.Instance.AddHandle(null, null, 100);

        int toProgress = 0;
        int showProgress = 0;
        while (prog.progress < 0.9f)
        {
            toProgress = (int)(prog.progress * 100);
            while (showProgress < toProgress)
            {
                ++showProgress;
                loadProgress.customProgress = showProgress;
                yield return new WaitForEndOfFrame();
            }
            yield return new WaitForEndOfFrame();
        }

        toProgress = 100;
        while (showProgress < toProgress)
        {
            ++showProgress;
            loadProgress.customProgress = showProgress;
            yield return new WaitForEndOfFrame();
        }

        LoadingBgController.Instance.EndBegin();
        prog.allowSceneActivation = true;
    }
    /* ---end--- */

    void OnDownloadCompleted()
    {
        M.BaseISingleton<RoleEffPreb>.I.GetRolePreb();
        LogoScript.OnDownloadCompleted -= OnDownloadCompleted;
        LoaderUI.Instance.SetLoaderUIShowHide(false);
        SocketController.getInstance().before(SocketController.getInstance().updateData);
        SocketController.initLoadTip();           
        VelvaRaSDK.Instance.submitLogin(StarExtendDataInfo.Type_EnterGame, string.Empty);
        GameVO.status = GameVO.GameStatus.InGame;
        if (GameObject.Find("AssetBundleUpdate") != null)
        {
            Destroy(GameObject.Find("AssetBundleUpdate").gameObject);
        }


        try
        {
            if (DataPort.user.data.teachID <= TeachStepManage.ID_Fight1)
            {
                GameInfo.LoadBattleScene(DataPort.copy.GetSection(1011), 0);
            }
            else
            {
                UISceneLoader.Create(new UISceneLoadConfig("scene_" + DataPort.user.data.town, true), new UISceneLoadConfig("Main", true), true);
            }
        }
        catch (Exception)
        {
        }
        
        DataPort.user.CreateTextUID();
    }

    void ViewCheck(Image img, bool active, int status)
    {
        img.gameObject.SetActive(active);
        if (active)
        {
            img.sprite = spChecks[status];
            img.SetNativeSize();
        }
    }

    public void OnClickNotice()
    {
        Notice.Open(transform.parent);
    }

    public bool isMobile(string txt)
    {
        string regMobileNum = @"^1[3456789]{1}\d{9}$";
        if (Regex.IsMatch(txt, regMobileNum))
        {
            return true;
        }
        return false;
    }

    public void OnInputCheckRegister2Account()
    {
        if (!isMobile(inputsRegister2[0].text))
        {
            register2Reminders[0].text = "<color=red>" + LanguageCoverData.GetCover(71) + "</color>";
            ViewCheck(register2Checks[0], true, 1);
        }
        else
        {
            ViewCheck(register2Checks[0], true, 2);
            register2Reminders[0].text = string.Empty;
            SDK.Instance.CheckMobile(inputsRegister2[0].text,
                                                            delegate ()
                                                            {
                                                                register2Reminders[0].text = LanguageCoverData.GetCover(72);
                                                                ViewCheck(register2Checks[0], true, 0);
                                                            },
                                                            delegate (Dictionary<string, object> d)
                                                            {
                                                                if (d.ContainsKey("err"))
                                                                {
                                                                    register2Reminders[0].text = "<color=red>" + d["err"] + "</color>";
                                                                }
                                                                else
                                                                {
                                                                    register2Reminders[0].text = "<color=red>" + LanguageCoverData.GetCover(54) + "</color>";
                                                                }
                                                                ViewCheck(register2Checks[0], true, 1);
                                                            });
        }
    }

    public void OnInputCheckRegister2Password()
    {
        if (inputsRegister2[2].text.Length < 6)
        {
            register2Reminders[2].text = "<color=red>" + LanguageCoverData.GetCover(55) + "</color>";
            ViewCheck(register2Checks[2], true, 1);
        }
        else
        {
            ViewCheck(register2Checks[2], true, 0);
            register2Reminders[2].text = string.Empty;
        }
    }

    public void OnInputCheckRegister2Password2()
    {
        if (!inputsRegister2[3].text.Equals(inputsRegister2[2].text))
        {
            register2Reminders[3].text = "<color=red>" + LanguageCoverData.GetCover(56) + "</color>";
            ViewCheck(register2Checks[3], true, 1);
        }
        else
        {
            register2Reminders[3].text = string.Empty;
            ViewCheck(register2Checks[3], true, 0);
        }
    }

    public void OnInputCheckRegister2Token()
    {
        if (inputsRegister2[1].text.Length != 4)
        {
            register2Reminders[1].text = "<color=red>" + LanguageCoverData.GetCover(65) + "</color>";
            ViewCheck(register2Checks[1], true, 1);
        }
        else
        {
            ViewCheck(register2Checks[1], true, 2);
            register2Reminders[0].text = string.Empty;
            SDK.Instance.CheckToken2(inputsRegister2[0].text, inputsRegister2[1].text,
                                                           delegate ()
                                                           {
                                                               register2Reminders[1].text = LanguageCoverData.GetCover(69);
                                                               ViewCheck(register2Checks[1], true, 0);
                                                           },
                                                           delegate (Dictionary<string, object> d)
                                                           {
                                                               if (d.ContainsKey("err"))
                                                               {
                                                                   register2Reminders[1].text = "<color=red>" + d["err"] + "</color>";
                                                               }
                                                               else
                                                               {
                                                                   register2Reminders[1].text = "<color=red>" + LanguageCoverData.GetCover(54) + "</color>";
                                                               }
                                                               ViewCheck(register2Checks[1], true, 1);
                                                           });
        }
    }
    public void OnClickSendVarificationCode2(Text txtBtnTitle)
    {
        string mobile = inputsRegister2[0].text;
        if (!isMobile(inputsRegister2[0].text))
        {
            DataPort.tip.ViewSys(LanguageCoverData.GetCover(71));
            return;
        }
        SDK.Instance.SendCode2(mobile,
                              delegate ()
                              {
                                  txtBtnTitle.transform.parent.GetComponent<Button>().interactable = false;
                                  StartCoroutine(RoutineCountDownCodeResend(txtBtnTitle));
                                  DataPort.tip.ViewSys(LanguageCoverData.GetCover(73));
                              },
                              delegate (Dictionary<string, object> err)
                              {
                                  DataPort.tip.ViewSys(SDK.Code2Msg(err));
                              });
    }

    public void OnClickAccountRegister2(Toggle togIsAgree)
    {
        string mobile = inputsRegister2[0].text;
        string pwd = inputsRegister2[2].text;
        string code = inputsRegister2[1].text;
        if (!isMobile(inputsRegister2[0].text))
        {
            DataPort.tip.ViewSys(LanguageCoverData.GetCover(74));
            return;
        }
        if (pwd.Length < 6)
        {
            DataPort.tip.ViewSys(LanguageCoverData.GetCover(50));
            return;
        }
        if (code.Length != 4)
        {
            DataPort.tip.ViewSys(LanguageCoverData.GetCover(65));
            return;
        }
        if (!togIsAgree.isOn)
        {
            DataPort.tip.ViewSys(LanguageCoverData.GetCover(52));
            return;
        }
        if (!inputsRegister2[3].text.Equals(inputsRegister2[2].text))
        {
            DataPort.tip.ViewSys(LanguageCoverData.GetCover(51));
            return;
        }

        SDK.Instance.Register2(mobile, pwd, code,
                                 delegate (string openid, string sessionkey)
                                 {
                                     SDK.Instance.addHistory(mobile, pwd);
                                     Options.pwInit = pwd;
                                     GetServers(openid, sessionkey);
                                 },
                                 delegate (Dictionary<string, object> err)
                                 {
                                     DataPort.tip.ViewSys(SDK.Code2Msg(err));
                                 });
    }

    public void OnClickBoundMobile(Toggle togIsAgree)
    {
        string account = PlayerPrefs.GetString(GamePrefs.GameAccount.ToString(), string.Empty);
        string pwd = PlayerPrefs.GetString(GamePrefs.GamePassword.ToString(), string.Empty);
        if (account.Equals(string.Empty) || pwd.Equals(string.Empty))
        {
            DataPort.tip.ViewSys(LanguageCoverData.GetCover(75));
            return;
        }

        string mobile = boundMobileInputs[0].text;
        string code = boundMobileInputs[1].text;

        if (!isMobile(boundMobileInputs[0].text))
        {
            DataPort.tip.ViewSys(LanguageCoverData.GetCover(74));
            return;
        }
        if (code.Length != 4)
        {
            DataPort.tip.ViewSys(LanguageCoverData.GetCover(65));
            return;
        }

        SDK.Instance.BoundMobile(account, pwd, mobile, code,
                                 delegate ()
                                 {
                                     int keep = PlayerPrefs.GetInt(GamePrefs.KeepPassword.ToString(), 0);
                                     if (keep == 1)
                                     {
                                         PlayerPrefs.SetString(GamePrefs.GamePassword.ToString(), pwd);
                                     }
                                     inputsLogin[0].text = account;
                                     inputsLogin[1].text = pwd;
                                     Options.pwInit = pwd;
                                     DataPort.tip.ViewSys(LanguageCoverData.GetCover(76));
                                 },
                                 delegate (Dictionary<string, object> err)
                                 {
                                     DataPort.tip.ViewSys(SDK.Code2Msg(err));
                                 });
    }

    public void OnInputCheckBoundMobile()
    {
        if (!isMobile(boundMobileInputs[0].text))
        {
            boundMobileReminders[0].text = "<color=red>" + LanguageCoverData.GetCover(71) + "</color>";
            ViewCheck(boundMobileChecks[0], true, 1);
        }
        else
        {
            ViewCheck(boundMobileChecks[0], true, 2);
            boundMobileReminders[0].text = string.Empty;
            SDK.Instance.CheckMobile(boundMobileInputs[0].text,
                                                        delegate ()
                                                        {
                                                            boundMobileReminders[0].text = LanguageCoverData.GetCover(72);
                                                            ViewCheck(boundMobileChecks[0], true, 0);
                                                        },
                                                        delegate (Dictionary<string, object> d)
                                                        {
                                                            if (d.ContainsKey("err"))
                                                            {
                                                                boundMobileReminders[0].text = "<color=red>" + d["err"] + "</color>";
                                                            }
                                                            else
                                                            {
                                                                boundMobileReminders[0].text = "<color=red>" + LanguageCoverData.GetCover(54) + "</color>";
                                                            }
                                                            ViewCheck(boundMobileChecks[0], true, 1);
                                                        });
        }
    }

    public void OnInputCheckBoundMobileToken()
    {
        if (boundMobileInputs[1].text.Length != 4)
        {
            boundMobileReminders[1].text = "<color=red>" + LanguageCoverData.GetCover(65) + "</color>";
            ViewCheck(boundMobileChecks[1], true, 1);
        }
        else
        {
            ViewCheck(boundMobileChecks[1], true, 2);
            boundMobileReminders[0].text = string.Empty;
            SDK.Instance.CheckToken2(boundMobileInputs[0].text, boundMobileInputs[1].text,
                                                           delegate ()
                                                           {
                                                               boundMobileReminders[1].text = LanguageCoverData.GetCover(69);
                                                               ViewCheck(boundMobileChecks[1], true, 0);
                                                           },
                                                           delegate (Dictionary<string, object> d)
                                                           {
                                                               if (d.ContainsKey("err"))
                                                               {
                                                                   boundMobileReminders[1].text = "<color=red>" + d["err"] + "</color>";
                                                               }
                                                               else
                                                               {
                                                                   boundMobileReminders[1].text = "<color=red>" + LanguageCoverData.GetCover(54) + "</color>";
                                                               }
                                                               ViewCheck(boundMobileChecks[1], true, 1);
                                                           });
        }
    }
    public void OnClickSendVarificationCodeBoundMobile(Text txtBtnTitle)
    {
        string mobile = boundMobileInputs[0].text;

        if (!isMobile(boundMobileInputs[0].text))
        {
            DataPort.tip.ViewSys(LanguageCoverData.GetCover(71));
            return;
        }

        SDK.Instance.SendCode2(mobile,
                              delegate ()
                              {
                                  txtBtnTitle.transform.parent.GetComponent<Button>().interactable = false;
                                  StartCoroutine(RoutineCountDownCodeResend(txtBtnTitle));
                                  DataPort.tip.ViewSys(LanguageCoverData.GetCover(73));
                              },
                              delegate (Dictionary<string, object> err)
                              {
                                  DataPort.tip.ViewSys(SDK.Code2Msg(err));
                              });
    }

    void OnDestroy()
    {
        instance = null;
    }

    void OnApplicationPause(bool paused) {
        if (!paused) {
        }
    }
}
