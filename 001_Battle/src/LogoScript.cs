/*
 * Runs the startup asset-bundle check. Once version data exists, Start configures the downloader.
 * After the cover has started, Update polls the downloader until it initializes, asks the player
 * to accept any network download size, then starts the bundle load. When the load for this
 * component's request key completes, it resets shared managers and caches, reloads the database
 * and core bundles, probes the database, initializes language data and fires the static
 * OnDownloadCompleted. Errors and slow connections show tip dialogs that offer reconnecting or
 * quitting, and each reconnect lengthens the wait before the next prompt.
 */
using GM;
using System.Collections;
using System.Collections.Generic;
using System;
using AssetBundles;
using M;
using UnityEngine;
using UnityEngine.UI;
using M.Effect;

public class LogoScript : MonoBehaviour
{
    public static LogoScript instance = null;
    public AssetBundleUpdate abu;
    public Animator animator;
    public AssetBundleUpdate updateTesting;
    /// <summary>
    /// checkUpdate turns true once the initialization result has been handled, and from then on
    /// Update does nothing. isOK turns true when the core bundle load finishes.
    /// </summary>
    public bool checkUpdate;
    public bool isOK;

    void Awake()
    {
        instance = this;
        if (animator == null)
        {
            animator = GetComponent<Animator>();
        }
    }

    IEnumerator Start()
    {
        // Waits until VersionInit and its version data exist, because the variant name and the
        // later load checks read them.
        yield return new WaitWhile(() =>
        {
            return VersionInit.Instance == null || VersionInit.Instance.versionVo == null;
        });

        AssetBundleUpdate.RequestDownloadURL = ServerConfig.REQUEST_DOWNLOAD_URL;
        // The variant is the language type name in lower case with underscores turned into
        // hyphens; for example, a name such as Zh_CN becomes zh-cn.
        AssetBundleManager.ActiveVariants = new string[] { VersionInit.Instance.versionVo.languageType.ToString().ToLower().Replace("_", "-") };

        updateTesting.gameObject.SetActive(true);

        // When the downloader flags a reset, it is re-initialized with the variant set just above.
        if (AssetBundleUpdate.ResetData)
        {
            updateTesting.ResetInit(AssetBundleManager.ActiveVariants);
        }

        try
        {
            if (!isOK)
            {
                // A fresh request key ties the callbacks below to this component's own load. A
                // cancel for this key quits the application.
                updateTestingKey = updateTesting.GetNewRequestGuid();
                updateTesting.OnNetDownloadCancel += (arg1, arg2, argKey) =>
                {
                    if (updateTestingKey == argKey) { Application.Quit(); }
                };
                // When the network part of this request finishes, the callback returns the group
                // "0" bundle list to the downloader.
                updateTesting.OnNetCompletedDownload[updateTestingKey] = (abu, request, netDownload) =>
                {
                    return AssetBundleUpdate.GetBundleList("0");
                };
                updateTesting.OnDownloadCompleted += (arg1, arg2, argKey) =>
                {
                    // Completion events for other request keys stop here, so the check that
                    // follows always passes.
                    if (updateTestingKey != argKey) { return; }
                    if (updateTestingKey == argKey)
                    {
                        // Resets effects, database data, pooled objects, open-function data,
                        // socket load info and the weak-tip object before the managers are rebuilt
                        // below.
                        if (BaseINetSingleton<EffectManager>.IsValid())
                        {
                            BaseINetSingleton<EffectManager>.I.Reset();
                        }
                        if (BaseISingleton<DB.DBManager>.IsValid())
                        {
                            BaseISingleton<DB.DBManager>.I.ResetData();
                        }
                        if (ObjectPoolManager.instance != null)
                        {
                            ObjectPoolManager.instance.UnspawnAll();
                        }
                        OpenFunc.ClearData();
                        SocketController.ClearLoadInfo();
                        if (WeakTip.instances != null)
                        {
                            Destroy(WeakTip.instances);
                            WeakTip.instances = null;
                        }
                        AssetBundleUpdate.doCachingMakeUsed = true;
                        AssetBundleUpdate.PreloadedShaders();
                        LoadManager.IsLoadLoadManagerAsset = true;
                        // Re-creates the load manager and the database, then loads the InitAsset
                        // and group "0" bundles in one request. That load's callback sets isOK and
                        // destroys the object it receives.
                        LoadManager.CreateInstance(false);
                        BaseISingleton<DB.DBManager>.I.InitDB(false);
                        List<string> bundles = new List<string>(AssetBundleUpdate.GetBundleList("InitAsset"));
                        bundles.AddRange(AssetBundleUpdate.GetBundleList("0"));
                        LoadManager.LoadAssetBundle(bundles.ToArray(), "unloadBunlde", null, null, null, (arg3, arg4) =>
                       {
                           isOK = true;
                           Destroy(arg3);
                       });
                    }
                    // A query for base_ai row id=1 probes the newly initialized database; this
                    // runs straight after the bundle load is started, not after it ends. If the
                    // query throws, a message shows and both language init and OnDownloadCompleted
                    // are skipped.
                    bool isTry = false;
                    try
                    {
                        BaseISingleton<DB.DBManager>.I.DBH.SelectFirstDB<Base_ai>("base_ai", "id=1");
                    }
                    catch
                    {
                        isTry = true;
                        DataPort.tip.ViewSys("incompatible x86");

                    }

                    if (isTry)
                    {
                        return;
                    }

                    Language.Init();
                    if (OnDownloadCompleted != null)
                    {
                        OnDownloadCompleted();
                    }

                };
                updateTesting.OnDownloadNetWWWsError += TryDownloadError;
            }
            else
            {
                // When isOK is already true, no downloader callbacks are registered, and
                // checkUpdate is set so Update never runs the check.
                isOK = true;
                checkUpdate = true;
            }
        }
        catch (Exception ex)
        {
            Server.SocketServer.ReportErr(ex.StackTrace);
        }


    }

    void TryDownloadError(AssetBundleUpdate abu)
    {
        TipSimple.Reset(new TipSimpleVo
        {
            content = LanguageCoverData.GetCover(113),
            isEnter = true,
            onCancel = () =>
            {
                abu.DownloadErrorNetWWWs();
                abu.downloadNetErrorWWWs = true;
            }
        });
    }

    public void EndLogo()
    {

    }

    public string updateTestingKey = string.Empty;
    public string Error = string.Empty;

    void Update()
    {
        // Update does nothing until the cover reports it has started, and does nothing again after
        // checkUpdate is set.
        if (!Cover.isStart)
        {
            return;
        }
        if (!checkUpdate)
        {
            if (AssetBundleUpdate.IsInitialize)
            {
                checkUpdate = true;
                HideConnectionTip();
                // The request list starts with the group "1" bundles plus their dependencies. The
                // group "0", InitAsset and news names are appended after them.
                reques = new List<string>(AssetBundleUpdate.CheckAssetDependencies(AssetBundleUpdate.GetBundleList("1")));

                var vinfo = AssetBundleUpdate.versionInfoList;
                var news = vinfo.newVersionList;

                var dls = new HashSet<string>();
                List<string> l = new List<string>();
                for (int i = 0; i < reques.Count; i++)
                {
                    if (dls.Contains(reques[i]))
                    {
                        l.Add(reques[i]);
                    }
                }
                news = l.ToArray();

                reques.AddRange(AssetBundleUpdate.GetBundleList("0"));
                reques.AddRange(AssetBundleUpdate.GetBundleList("InitAsset"));
                reques.AddRange(news);
                int net = 0;
                int local = 0;

                // GetSizeForDown reports separate sizes for what must come from the network and
                // from local streaming assets. Both are stored statically so EndAssetUpdateCheck
                // can sum them.
                updateTesting.GetSizeForDown(reques.ToArray(), true, true, out net, out local);
                AssetBundleUpdate.firstNetSize = net;
                AssetBundleUpdate.firstStreamingSize = local;
                if (net > 0)
                {
                    string[] arr = StringExtensions.ToArray(Error, '*', false, true);
                    TipSimple.UnActive();
                    // The network size is divided by 1024 twice for display; for example, 5242880
                    // shows as 5. Accepting runs EndAssetUpdateCheck, and declining quits.
                    DataPort.tip.ViewAnswer(string.Format(LanguageCoverData.GetCover(114), net / 1024f / 1024f), EndAssetUpdateCheck, () =>
                    {
                        Application.Quit();
                    }
                    );
                }
                else
                {
                    EndAssetUpdateCheck();
                }
            }
            else if (!string.IsNullOrEmpty(updateTesting.Error))
            {
                // Each distinct error text is shown once. Error remembers the last text shown, so
                // the same error does not reopen the tip every frame.
                if (!string.Equals(updateTesting.Error, Error))
                {
                    Error = updateTesting.Error;
                    HideConnectionTip();
                    TipSimpleVo tt = new TipSimpleVo();

                    // For errors that start with "H*", the second "*"-separated part is opened as
                    // a URL when the tip is dismissed, and the application then quits.
                    if (Error.StartsWith("H*"))
                    {
                        string[] arr = StringExtensions.ToArray(Error, '*', false, true);
                        tt.content = LanguageCoverData.GetCover(98);
                        tt.isEnter = true;
                        tt.onCancel = () =>
                        {
                            Application.OpenURL(arr[1]);
                            Application.Quit();//关闭程序
                        };
                        TipSimple.Reset(tt);
                    }
                    else
                    {
                        // Any other error shows its own text. Dismissing the tip shows the
                        // connecting tip again and calls ReConnect.
                        tt.content = Error;
                        tt.isEnter = true;
                        tt.onCancel = () =>
                        {
                            ShowConnectionTip();
                            ReConnect();
                        };
                        TipSimple.Reset(tt);
                    }
                }
            }
            else if (updateTesting.State == AssetBundleUpdateState.InitAsset)
            {
                ShowInitAssetTip();
            }
            else
            {
                // The wait starts on the first frame spent in this branch. Once timeHoldConnet
                // seconds pass with an empty load message, the reconnect prompt opens a single
                // time, until ReConnect clears isReConnect. For example, after two reconnects the
                // limit is 6 seconds.
                if (firstTimeShowConnetTip == -1)
                {
                    firstTimeShowConnetTip = Time.realtimeSinceStartup;
                }
                if (Time.realtimeSinceStartup > firstTimeShowConnetTip + timeHoldConnet && string.IsNullOrEmpty(AssetBundleUpdate.loadMsg))
                {
                    if (!isReConnect)
                    {
                        isReConnect = true;
                        ShowReConnectAnswer(LanguageCoverData.GetCover(99));
                    }
                }
                else
                {
                    // Until that time passes, the connecting tip is refreshed each frame with the
                    // current load message.
                    ShowConnectionTip((int)updateTesting.State);
                }
            }
        }
    }
    bool showConnectionTip;
    float firstTimeShowConnetTip = -1;
    float lastT;

    List<string> reques;

    public static Action OnDownloadCompleted;
    /// <summary>
    /// Seconds to wait before the reconnect prompt: 4 plus the reconnect count. ReConnect stops
    /// raising the count at 5, so the wait ranges from 4 to 9.
    /// </summary>
    int timeHoldConnet
    {
        get
        {
            return 4 + numConnoet;
        }
    }
    int numConnoet;
    bool isReConnect;
    /// <summary>
    /// Lengthens the next wait, then resets the timer, the prompt flag and the stored error. It
    /// also restarts the downloader's init, so Update polls again from the beginning.
    /// </summary>
    void ReConnect()
    {
        if (numConnoet < 5)
        {
            numConnoet++;
        }
        firstTimeShowConnetTip = -1;
        isReConnect = false;
        Error = string.Empty;
        updateTesting.ResetInit(AssetBundleManager.ActiveVariants);
    }
    public void NewUserLoad()
    {
        updateTesting.useTestingStreamingAssetUI = false;
        updateTesting.downloadNetworkYes = true;
        updateTesting.LoadAssets(reques.ToArray(), true, updateTestingKey);
    }

    /// <summary>
    /// Cover decides the isNew case, which loads straight away. Otherwise, when any bytes must be
    /// fetched, a progress UI is attached before loading. Its total is the streaming size plus the
    /// network size; for example, 3000 + 7000 gives 10000.
    /// </summary>
    void EndAssetUpdateCheck()
    {
        bool isNew = Cover.instance.EndAssetUpdateCheck();
        if (isNew)
        {
            NewUserLoad();
        }
        else
        {
            if (AssetBundleUpdate.firstStreamingSize + AssetBundleUpdate.firstNetSize != 0)
            {
                var ui = UpdateTestingUI.CreateTestingStreamingAssetUI() as UpdateTestingUI;
                updateTesting.testingNetAssetUI = ui;
                updateTesting.testingStreamingAssetUI = ui;
                updateTesting.autoDestroyStreamingAssetUI = false;
                ui.totalDownloadSize = AssetBundleUpdate.firstStreamingSize + AssetBundleUpdate.firstNetSize;
                // Streaming progress sets the UI's current size from the downloader's running
                // streaming total.
                updateTesting.OnStremaingCompletedDownload = (up) =>
                {
                    ui.currentDownloadSize = up.streamingTotalDownloadSize;
                };
                updateTesting.useTestingStreamingAssetUI = true;
                updateTesting.downloadNetworkYes = true;
            }
            updateTesting.LoadAssets(reques.ToArray(), true, updateTestingKey);
        }
    }

    void downLoad()
    {
        updateTesting.LoadAssets(reques.ToArray(), false, updateTestingKey);
    }
    void dontDownLoad()
    {
        Application.Quit();
    }
    /// <summary>
    /// Clearing the static event drops handlers that were added while this object existed.
    /// </summary>
    void OnDestroy()
    {
        instance = null;
        OnDownloadCompleted = null;
    }

    /// <summary>
    /// Stops the downloader's init before asking. Retry calls ReConnect, and refusal quits.
    /// </summary>
    void ShowReConnectAnswer(string content)
    {
        TipSimple.UnActive();
        updateTesting.StopIEInit();
        DataPort.tip.ViewAnswer(content, () =>
        {
            ReConnect();
        }, () =>
        {
            Application.Quit();
        }
        );
    }

    /// <summary>
    /// The first call creates the tip, shows it and marks it as shown. Later calls update the text
    /// of that same tip object and show it again.
    /// </summary>
    void ShowConnectionTip(int code = -1)
    {
        string content = LanguageCoverData.GetCover(100) + AssetBundleUpdate.loadMsg;
        if (!showConnectionTip)
        {
            lastT = Time.realtimeSinceStartup;
            vo = new TipSimpleVo();
            vo.content = content;
            vo.isHidCancel = true;
            TipSimple.Reset(vo);
            showConnectionTip = true;
        }
        else
        {
            if (vo != null)
            {
                vo.content = content;
                vo.isHidCancel = true;
                TipSimple.Reset(vo);
            }
        }
    }

    TipSimpleVo vo;
    /// <summary>
    /// Sets showConnectionTip so that HideConnectionTip also closes this tip. vo is not replaced
    /// here. If ShowConnectionTip has never run, vo stays null, and its later calls show nothing
    /// until the flag is cleared.
    /// </summary>
    void ShowInitAssetTip()
    {
        TipSimple.Reset(new TipSimpleVo() { content = LanguageCoverData.GetCover(101), isHidCancel = true });
        showConnectionTip = true;
    }

    /// <summary>
    /// Closes the tip only when this component has marked one as shown, and clears that mark.
    /// </summary>
    void HideConnectionTip()
    {
        if (showConnectionTip)
        {
            TipSimple.Cancel();
            showConnectionTip = false;
        }
    }
}
