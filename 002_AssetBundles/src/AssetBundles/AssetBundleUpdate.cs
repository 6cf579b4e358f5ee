/*
 * Prepares and downloads asset bundles so that AssetBundleManager can load them from the local
 * cache. IEInit gets the download base URL, reads a JSON version file of hashes, refreshes the
 * platform manifest file when its MD5 differs, and initialises AssetBundleManager. It then reads
 * the bundle request list, the size table and the version list, marks the caching state of every
 * bundle in batched coroutines, and records which bundles the build's StreamingAssets folder can
 * supply. LoadAssets starts IELoadAssets for one request key, which sends uncached bundles to a
 * streaming copy or a network download, then asks AssetBundleManager to load them and polls
 * progress until all are ready. Static dictionaries hold sizes, packaged bundles and shared WWW
 * records for every instance, while requestDict holds per-request bundle lists.
 */
using I2.Loc;
using Newtonsoft.Json;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace AssetBundles
{
    /// <summary>
    /// Because the class implements IEnumerator, a coroutine can yield this component directly:
    /// MoveNext keeps returning true until m_State reaches Finsh.
    /// </summary>
    public class AssetBundleUpdate : MonoBehaviour, IEnumerator
    {
        public const string ASSETBUNDLEUSEDINFOPATH = "assetbundleinfo?tag=usedassetinfo&encrypt=true&password=YOUR_ASSETBUNDLE_PASSWORD";

        /// <summary>
        /// IEInit appends the channel id and game version to this endpoint. It treats the text of a
        /// successful response as the base URL for every later manifest, version and bundle
        /// download.
        /// </summary>
        public static string RequestDownloadURL = "http://cdn.example/defend2/cdn/GG.php";
        public static bool ResetData = false;
        /// <summary>
        /// Filled from the "bundlerequestlist" bundle during IEInit. GetBundleList searches it by
        /// key, so it can only be used after that stage has finished.
        /// </summary>
        public static BundleRequestListScriptableObject[] BundleRequestList;

        /// <summary>
        /// Upper bound on concurrent batch coroutines while caching state is checked. IEInit and
        /// IEInitCheckAsset wait a frame whenever their counter reaches this value.
        /// </summary>
        protected static int ThreadCount = 5;
        /// <summary>
        /// Set in IEInit to the platform StreamingAssets path plus "AssetBundles/". Streaming
        /// copies build each request URL by appending the bundle name.
        /// </summary>
        protected static string streamingAssetPath = string.Empty;
        /// <summary>
        /// Becomes false when the packaged manifest cannot be read, or when no packaged bundle is
        /// still usable. GetSizeForDown and IELoadAssets test it before they prefer a packaged copy
        /// over a network download.
        /// </summary>
        protected static bool useStreamingAssets = true;

        /// <summary>
        /// IEInitCheckAsset waits until this is true and Caching.ready is set. Nothing in this
        /// class sets it to true, so a caller must do so or the background check never starts.
        /// </summary>
        public static bool doCachingMakeUsed = false;

        /// <summary>
        /// Maps bundle name to size, read from the "assetbundleinfo" bundle. The download loops and
        /// progress sums index it directly, so any bundle they handle must have an entry or a
        /// KeyNotFoundException stops the coroutine.
        /// </summary>
        protected static Dictionary<string, int> assetSizeDict = new Dictionary<string, int>();
        /// <summary>
        /// Holds packaged bundles whose packaged hash equals the remote manifest hash and that were
        /// not cached when IEInit ran. Entries are removed once they are copied to the cache or
        /// fall back to the network.
        /// </summary>
        protected static Dictionary<string, StreamingAssetBundle> streamingAssets = new Dictionary<string, StreamingAssetBundle>();
        /// <summary>
        /// Shared by the streaming loop and the network loop, so a bundle that one path is already
        /// fetching is counted rather than requested twice. refCount counts how many queues
        /// currently hold the bundle, and the record is dropped when it reaches zero.
        /// </summary>
        protected static Dictionary<string, WWWRefInfo> wwwRefInfoDict = new Dictionary<string, WWWRefInfo>();

        /// <summary>
        /// Names that have already been given to a caching batch. IEInit recreates it, fills it
        /// with the first-load bundles, and IEInitCheckAsset skips those names. Dictionary.Add
        /// throws on a repeated key, so every list added here is deduplicated first.
        /// </summary>
        protected static Dictionary<string, bool> checkAssetDict = new Dictionary<string, bool>();
        public static NewVersionInofList versionInfoList = null;
        /// <summary>
        /// Per-bundle record of one shared WWW, its progress and its error text. isStreamingWWW
        /// says which loop created the request. isCache marks bundles that AssetBundleManager was
        /// already downloading or had loaded, so no WWW was started for them.
        /// </summary>
        public class WWWRefInfo
        {
            public string bundleName = string.Empty;

            /// <summary>
            /// Starts at 1 for the queue that creates the record; each other queue that picks up
            /// the same bundle adds one.
            /// </summary>
            public int refCount = 1;

            public bool isStreamingWWW;
            public bool isCache;

            public WWW www;
            public int downloadStreamingSize;
            public int downloadNetSize;

            public string netError;
            public string streamingError;

            /// <summary>
            /// Unloads the bundle, passing true so loaded objects are destroyed too, only when the
            /// request finished without an error. It then disposes the WWW and clears progress and
            /// errors. It keeps refCount, bundleName and isCache, so reference counting still works
            /// after the request is dropped.
            /// </summary>
            public void Clean()
            {
                if (www != null)
                {
                    if (string.IsNullOrEmpty(www.error) && www.assetBundle != null)
                    {
                        www.assetBundle.Unload(true);
                    }
                    www.Dispose();
                    www = null;
                }
                isStreamingWWW = false;
                downloadNetSize = 0;
                downloadStreamingSize = 0;
                netError = string.Empty;
                streamingError = string.Empty;
            }
        }

        #region 2次初始化
        /// <summary>
        /// True once IEInit has run to its end, or has left early in server mode. The download
        /// coroutines wait for it unless ignoreInitialize is set. Awake checks this and
        /// IsInInitialize together so it does not restart a run that is in progress.
        /// </summary>
        public static bool IsInitialize { get; protected set; }
        protected static bool IsInInitialize { get; set; }
        /// <summary>
        /// Copied from useServerMode at the start of each IEInit run and read by the download
        /// coroutines, which skip every prompt and UI when it is set.
        /// </summary>
        public static bool IsServerMode { get; set; }
        public bool ignoreInitialize { get; set; }

        /// <summary>
        /// Counts the running batch coroutines. Each batch adds its weight before its first yield
        /// and subtracts it at its end, so "wait while &gt;= ThreadCount" limits concurrency and
        /// "wait while &gt; 0" waits for all batches to finish.
        /// </summary>
        private int tasksCount = 0;
        private int checkAssetTasksCount = 0;
        internal static List<Coroutine> tasks = new List<Coroutine>();
        internal static List<Coroutine> checkAssetTasks = new List<Coroutine>();

        protected bool isInResetInit = false;
        protected AssetBundleUpdateState m_State;
        public AssetBundleUpdateState State { get { return m_State; } }

        /// <summary>
        /// True while one IELoadAssets run owns the progress-polling loop. Requests that arrive
        /// during that time only wait and set hasInDownloadUpdateBreake, which forces the owner to
        /// make at least one more pass that covers the larger bundle set.
        /// </summary>
        protected bool isInDownloadUpdate = false;
        protected bool hasInDownloadUpdateBreake = false;

        /// <summary>
        /// An empty string means no stage has failed. IELoadAssets and the poll loop check it after
        /// the network phase and stop the request when it holds text.
        /// </summary>
        protected string m_error = string.Empty;
        public string Error
        {
            get { return m_error; }
            protected set { m_error = value; }
        }

        public int cacheTotalDownloadSize { get; set; }
        public int cacheCurrentDownloadSize { get; set; }

        private float m_cacheProgress = 0f;
        /// <summary>
        /// The value is only meaningful while a caching total exists. With nothing to load it
        /// reports 0 until the state becomes Finsh, then 1, so a progress bar does not show "done"
        /// too early.
        /// </summary>
        public float cacheProgress
        {
            get
            {
                // The stored value is computed by the poll loop in IELoadAssets. For example, 3 MB
                // of 6 MB loaded with no rebase gives 0.5.
                if (cacheTotalDownloadSize > 0)
                {
                    return m_cacheProgress;
                }
                else
                {
                    if (State != AssetBundleUpdateState.Finsh)
                        return 0f;
                    else
                        return 1f;
                }
            }
        }

        /// <summary>
        /// When true, IEInit reads bundles from an "AssetBundles" folder in the parent of
        /// Application.dataPath instead of asking the remote endpoint. It adds the "server" variant
        /// and stops after reading the version list.
        /// </summary>
        public bool useServerMode = false;
        /// <summary>
        /// Factory for the per-package streaming UI. When null, IEDownloadStreamingAssetBundle
        /// assigns UpdateTestingUI.CreateTestingStreamingAssetUI before calling it.
        /// </summary>
        public Func<ITestingUI> CreateStreamingAssetUI = null;
        public bool useTestingStreamingAssetUI = false;

        /// <summary>
        /// Set after the shared UI has asked the network question during the streaming phase, so
        /// that IEDownloadNetworkAssetBundle does not prompt the user a second time.
        /// </summary>
        private bool alreadyDownloadNetworkYesOrNo = false;
        /// <summary>
        /// The answer a prompt coroutine writes. IELoadAssets forces it to true in server mode or
        /// when runInBackground is set, so no prompt is needed.
        /// </summary>
        public bool downloadNetworkYes = false;

        /// <summary>
        /// Time at which a non-zero download speed was last seen. The network loop sets
        /// netDownloadSpeedError after 10 seconds without one.
        /// </summary>
        protected float lastNetDownloadSpeedTime = 0f;
        public ITestingUI testingNetAssetUI = null;

        public static int firstNetSize = 0;
        public static int firstStreamingSize = 0;

        #endregion

        protected string downloadUrl = string.Empty;

        /// <summary>
        /// Coroutine handles are kept so that ResetInit and StopIEInit can stop a run. The check
        /// coroutine runs on AssetBundleManager.I, so it has to be stopped on that object.
        /// </summary>
        Coroutine IEInitCoroutine = null;
        Coroutine IEInitCheckAssetCoroutine = null;

        Coroutine IECheckLoadAssetEndCoroutine = null;

        /// <summary>
        /// Maps a request key to its expanded bundle list. IECheckLoadAssetEnd waits until it is
        /// empty, and RemoveRequestDict releases the listed bundles before removing the key.
        /// </summary>
        protected Dictionary<string, string[]> requestDict = new Dictionary<string, string[]>();
        /// <summary>
        /// Maps each bundle passed to LoadAssetBundle to the bytes reported for it so far. It is
        /// shared by all concurrent requests, so one poll loop can track every one of them, and it
        /// is replaced with an empty dictionary after a completed pass.
        /// </summary>
        public Dictionary<string, int> RequestDownloadAssetSizeDict = new Dictionary<string, int>();

        public event Action<AssetBundleUpdate, string[], string> OnDownloadUpdate;
        public event Action<AssetBundleUpdate, string[], string> OnAutoLoad;
        public event Action<AssetBundleUpdate, string[], string> OnDownloadCompleted;
        #region 流媒体
        /// <summary>
        /// Guards the streaming loop. A second caller only waits for it to clear, because the
        /// running loop drains the shared queue, including entries added later.
        /// </summary>
        public bool isInStreamingDoloading { get; set; }

        /// <summary>
        /// Streaming bookkeeping: Waiting is a FIFO of bundles not yet started, Size holds the
        /// bytes counted per bundle for progress, DownloadingWWWs holds the active requests, and
        /// Completed lists the bundles that finished.
        /// </summary>
        protected List<string> m_StreamingDownloadWaiting = new List<string>();
        protected Dictionary<string, int> m_StreamingDownloadSize = new Dictionary<string, int>();
        protected Dictionary<string, WWW> m_StreamingDownloadingWWWs = new Dictionary<string, WWW>();
        protected List<string> m_StreamingClompletedDownloadWWWs = new List<string>();

        /// <summary>
        /// One-shot callback: it is invoked once when a streaming run ends and then set to null.
        /// </summary>
        public Action<AssetBundleUpdate> OnStremaingCompletedDownload { get; set; }        
        public int streamingTotalDownloadSize { get; set; }
        public int streamingCurrentDownloadSize { get; set; }
        public float streamingProgress { get; private set; }
        protected Dictionary<string, string> m_StreamingDownloadingErrors = new Dictionary<string, string>();
        public List<string> StreamingDownloadWaiting { get { return m_StreamingDownloadWaiting; } }
        public Dictionary<string, int> StreamingDownloadSize { get { return m_StreamingDownloadSize; } }
        public Dictionary<string, WWW> StreamingDownloadingWWWs { get { return m_StreamingDownloadingWWWs; } }
        public List<string> StreamingClompletedDownloadWWWs { get { return m_StreamingClompletedDownloadWWWs; } }

        public ITestingUI testingStreamingAssetUI { get; set; }

        public bool autoDestroyStreamingAssetUI = true;
        #endregion

        #region 网络下载部分
        /// <summary>
        /// Keys whose network phase is still pending. The poll loop in IELoadAssets only skips
        /// passes while this list is non-empty, so caching progress is not mixed with network
        /// progress.
        /// </summary>
        protected List<string> newNetDownloadRequest = new List<string>();

        public bool networkDownload { get; set; }
        public bool isInNetDoloading { get; set; }
        public int newDownloadFromNetworkSize { get; set; }
        public int netDownloadSpeed { get; set; }
        public bool netDownloadSpeedError { get; set; }
        public int lastNetDownloadSize { get; set; }
        public float lastNetDownloadSizeTime { get; set; }
        protected List<string> m_NetDownloadWaiting = new List<string>();
        protected Dictionary<string, string> m_NetDownloadingErrors = new Dictionary<string, string>();
        public List<string> NetDownloadWaiting { get { return m_NetDownloadWaiting; } }
        public Dictionary<string, string> NetDownloadingErrors { get { return m_NetDownloadingErrors; } }

        /// <summary>
        /// Per-key prompt coroutine that must set downloadNetworkYes before it ends. When a key has
        /// no entry, the testing UI's WaitClick is installed and used instead.
        /// </summary>
        public Dictionary<string, Func<AssetBundleUpdate, IEnumerator>> OnNetRequestDownloadwork = new Dictionary<string, Func<AssetBundleUpdate, IEnumerator>>();
        /// <summary>
        /// Per-key callback that receives the owner, the request and the network download list, and
        /// returns a replacement request. The replacement is variant-mapped and dependency-expanded
        /// into requestDict, which lets a caller change what gets loaded after downloading.
        /// </summary>
        public Dictionary<string, Func<AssetBundleUpdate, string[], string[], string[]>> OnNetCompletedDownload = new Dictionary<string, Func<AssetBundleUpdate, string[], string[], string[]>>();

        public int currentNetDownloadSize { get; set; }
        public int totalNetDownloadSize { get; set; }
        public float netProgress { get; set; }
        public event Action<AssetBundleUpdate, string[], string> OnNetDownloadCancel;
        public event Action<AssetBundleUpdate, string> OnNetDownloadError;
        public event Action<AssetBundleUpdate> OnDownloadNetWWWsError;
        /// <summary>
        /// Handshake flag for OnDownloadNetWWWsError: the network loop waits until a handler sets
        /// it to true, usually after calling DownloadErrorNetWWWs, and then clears it again.
        /// </summary>
        public bool downloadNetErrorWWWs { get; set; }

        protected Dictionary<string, WWW> m_NetDownloadingWWWs = new Dictionary<string, WWW>();
        protected List<string> m_NetClompletedDownloadWWWs = new List<string>();
        protected Dictionary<string, int> m_NetDownloadingSize = new Dictionary<string, int>();

        #endregion
        /// <summary>
        /// When true, the streaming phase reuses the network UI and asks the network question
        /// first.
        /// </summary>
        public bool useSameUI = false;
        /// <summary>
        /// Skips all prompts: IELoadAssets turns the streaming UI off and treats the network
        /// download as already approved.
        /// </summary>
        public bool runInBackground = false;
        // Use this for initialization
        void Awake()
        {
            Debug.Log("GameStartConfig.Instance.GameVersion:" + GameStartConfig.Instance.GameVersion);
            //初始化生命周期异常出现变化 增加判断
            if (!IsInitialize && !IsInInitialize)
            {
                // Only starts initialization when neither a finished nor a running IEInit exists.
                // Passing the current variants keeps them in place through the reset.
                ResetInit(AssetBundleManager.ActiveVariants);
            }
        }

        void OnEnable()
        {
            // Unity stops this object's coroutines when its GameObject is deactivated, so
            // isInDownloadUpdate can still be true with no loop running. The flag is cleared and
            // every pending key is restarted. The pairs are copied into a list first because
            // IELoadAssets writes requestDict[key] before its first yield, which would break a
            // live enumerator.
            if (isInDownloadUpdate)
            {
                isInDownloadUpdate = false;
                foreach (var req in new List<KeyValuePair<string, string[]>>(requestDict))
                {
                    LoadAssets(req.Value, true, true, req.Key);
                }
            }
        }

        /// <summary>
        /// Returns static state to "not initialised", destroys LoadManager, resets or creates
        /// AssetBundleManager, applies the variants, and stops any running IEInit before starting a
        /// new one. Stopping first matters because two IEInit runs would write the same static
        /// dictionaries.
        /// </summary>
        public void ResetInit(string[] activeVariants)
        {
            ResetData = false;
            IsInitialize = false;
            IsInInitialize = false;
            Error = string.Empty;
            loadMsg = string.Empty;
            if (LoadManager.IsValid())
            {
                LoadManager.I.Reset();
                Destroy(LoadManager.I.gameObject);
            }

            if (AssetBundleManager.IsValid())
            {
                AssetBundleManager.ResetAssetBundleManagerInfo();
            }else{
                AssetBundleManager.CreateInstance(true);
            }
            if (activeVariants != null)
            {
                AssetBundleManager.ActiveVariants = activeVariants;
            }
            if (IEInitCoroutine != null)
            {
                StopCoroutine(IEInitCoroutine);
            }
            Init();
        }

        //--------------------初始化-------------------开始
        public void Init()
        {
            IEInitCoroutine = StartCoroutine(IEInit());
        }

        public void StopIEInit()
        {
            if (IEInitCoroutine != null)
            {
                StopCoroutine(IEInitCoroutine);
            }
            IEInitCoroutine = null;
        }

        /// <summary>
        /// Runs the initialization stages in order, writing m_State before each one so errors can
        /// report where they stopped. Every failure sets Error, clears IEInitCoroutine and ends the
        /// coroutine, which leaves IsInitialize false.
        /// </summary>
        public IEnumerator IEInit()
        {
            if (!AssetBundleManager.IsValid())
            {
                AssetBundleManager.CreateInstance(true);
            }

            if (IEInitCheckAssetCoroutine != null)
            {
                AssetBundleManager.I.StopCoroutine(IEInitCheckAssetCoroutine);
            }
            checkAssetDict = new Dictionary<string, bool>();
            // The "normal" variant is always active, plus either "server" or "client" according to
            // useServerMode. The list is rebuilt from the current variants, so running it again
            // adds no duplicates.
            List<string> activeVariants = new List<string>(AssetBundleManager.ActiveVariants);
            if (!activeVariants.Contains("normal"))
            {
                activeVariants.Add("normal");
            }
            IsServerMode = useServerMode;
            if (useServerMode)
            {
                if (!activeVariants.Contains("server"))
                {
                    activeVariants.Add("server");
                }
            }else{
                if (!activeVariants.Contains("client"))
                {
                    activeVariants.Add("client");
                }
            }
            AssetBundleManager.ActiveVariants = activeVariants.ToArray();

            IsInitialize = false;
            IsInInitialize = true;
            BestHTTP.HTTPRequest req = null;
            int tryTimes = 0;
            int maxTryTimes = 3;
           
            // These timeouts apply globally to all HTTP requests: 5 seconds to connect and 15
            // seconds per request.
            BestHTTP.HTTPManager.ConnectTimeout = TimeSpan.FromSeconds(5);
            BestHTTP.HTTPManager.RequestTimeout = TimeSpan.FromSeconds(15);
            if (useServerMode)
            {
                downloadUrl = Application.dataPath;
                downloadUrl = Directory.GetParent(downloadUrl).FullName + "//AssetBundles//";
            }else{
                // The frame wait runs before the first network request.
                yield return new WaitForEndOfFrame();
                //请求下载配置 START
                tryTimes = 0;
                do
                {
                    tryTimes++;
                    // Retries up to maxTryTimes (3). Only the attempt that reaches the limit sets
                    // Error; earlier failures just loop and send a new request.
                    req = new BestHTTP.HTTPRequest(new Uri(RequestDownloadURL + "?channelid=" + GlobalData.I.channelID + "&version=" + GameStartConfig.Instance.GameVersion));
                    req.Send();
                    m_State = AssetBundleUpdateState.RequestDownloadURL;
                    lastT = Time.realtimeSinceStartup;
                    // The request is driven as an enumerator, one step per frame, until it
                    // completes. loadMsg shows a placeholder once any bytes have arrived.
                    while (req.MoveNext())
                    {
                        if (req.DownloadLength > 0)
                            if (Time.realtimeSinceStartup - lastT > 0)
                            {
                                loadMsg = "... ...";
                            }
                        yield return new WaitForEndOfFrame();
                    }
                    loadMsg = string.Empty;
                    if (req.Response == null || req.Response.StatusCode >= 400)
                    {
                        if (tryTimes >= maxTryTimes)
                        {
                            string msg = "REQ NULL";
                            if (req != null && req.Response != null)
                            {
                                msg = "code:" + req.Response.StatusCode;
                            }
                            Error = string.Format(I2.Loc.LocalizationManager.GetTranslation("Cover/102") + msg, (int)m_State, (int)req.State);
                            IEInitCoroutine = null;
                            yield break;
                        }
                    }
                    else
                    {
                        downloadUrl = req.Response.DataAsText;
                        // A response body starting with "H*" is not a URL. It is used as the
                        // format string of the error message, with the state and the request state
                        // as arguments.
                        if (downloadUrl.StartsWith("H*"))
                        {
                            Error = string.Format(downloadUrl, (int)m_State, (int)req.State);
                            IEInitCoroutine = null;
                            yield break;
                        }
                    }
                } while (req.Response == null || req.Response.StatusCode >= 400);
            }
            //请求下载配置 END
            AssetBundleManager.SetSourceAssetBundleURL(downloadUrl);
            //请求下载版本号 START
            m_State = AssetBundleUpdateState.RequestBundleVersion;

            tryTimes = 0;
            do
            {
                tryTimes++;
                // version.txt is a JSON string array. Index 0 is compared with the MD5 of the
                // local platform manifest file, and indexes 1 and 2 are parsed as Hash128 for the
                // assetbundleinfo and newversionlist bundles.
                req = new BestHTTP.HTTPRequest(new Uri(AssetBundleManager.BaseDownloadingURL + "version.txt"));
                req.Send();
                lastT = Time.realtimeSinceStartup;
                while (req.MoveNext())
                {
                    if (req.DownloadLength > 0)
                        if (Time.realtimeSinceStartup - lastT > 0)
                        {
                            loadMsg = "... ...";
                        }
                    yield return new WaitForEndOfFrame();
                }
                loadMsg = string.Empty;
                if (req.Response == null || req.Response.StatusCode >= 400)
                {
                    if (tryTimes >= maxTryTimes)
                    {
                        Error = LocalizationManager.GetTranslation("Cover/103");//Cover/103 = 资源版本文件不存在，请联系客服
                        Debug.LogError("资源版本文件不存在，请联系客服" + AssetBundleManager.BaseDownloadingURL + "version.txt");
                        IEInitCoroutine = null;
                        yield break;
                    }
                }
            } while (req.Response == null || req.Response.StatusCode >= 400);
            string[] md5s = null;
            try
            {
                // If the JSON can't be parsed, initialization stops with an error; only the HTTP
                // step is retried.
                md5s = JsonConvert.DeserializeObject<string[]>(req.Response.DataAsText);
            }
            catch
            {
                Error = LocalizationManager.GetTranslation("Cover/104"); 
                IEInitCoroutine = null;
                yield break;
            }

            // The platform manifest is stored in persistent data under the platform name, so an
            // unchanged manifest survives restarts and is only downloaded again when its MD5
            // differs.
            string assetBundleManifestPath = Application.persistentDataPath + "/" + Utility.GetPlatformName();

            string _md5 = Utility.GetMD5(assetBundleManifestPath);
            if (!Equals(md5s[0], _md5)) //版本不一致，重新下载
            {
                if (File.Exists(assetBundleManifestPath))
                {
                    File.Delete(assetBundleManifestPath);
                    yield return new WaitForEndOfFrame();
                }
                m_State = AssetBundleUpdateState.RequestDownloadBundleManifest;
                tryTimes = 0;
                do
                {
                    tryTimes++;
                    // The file is deleted before every attempt because the callback appends
                    // fragments with FileMode.Append. Without the delete, a retry would add its
                    // data after a partial earlier file.
                    if (File.Exists(assetBundleManifestPath))
                        File.Delete(assetBundleManifestPath);
                    // With streaming enabled, each callback writes the fragments received so far
                    // straight to disk instead of holding the whole manifest in memory.
                    req = new BestHTTP.HTTPRequest(new Uri(AssetBundleManager.BaseDownloadingURL + Utility.GetPlatformName()), (_req, resp) =>
                    {
                        if (resp != null)
                        {
                            List<byte[]> fragments = resp.GetStreamedFragments();
                            using (FileStream fs = new FileStream(assetBundleManifestPath, FileMode.Append))
                            {
                                foreach (byte[] data in fragments)
                                    fs.Write(data, 0, data.Length);
                            }
                        }
                    });

                    req.UseStreaming = true;
                    // Fragments are 1 MB, so each callback writes at most about that much per
                    // fragment.
                    req.StreamFragmentSize = 1 * 1024 * 1024; // 1 megabyte
                    req.DisableCache = true;
                    req.Send();
                    lastT = Time.realtimeSinceStartup;
                    while (req.MoveNext())
                    {
                        if (req.DownloadLength > 0)
                            if (Time.realtimeSinceStartup - lastT > 0)
                            {
                                loadMsg = "... ...";
                            }
                        yield return new WaitForEndOfFrame();
                    }
                    loadMsg = string.Empty;
                    // Success is judged by the MD5 of the file on disk, not by the HTTP status. If
                    // the hash matches but the response is missing or has status 400 or higher,
                    // initialization still stops with an error. A mismatch retries until the third
                    // attempt.
                    _md5 = Utility.GetMD5(assetBundleManifestPath);
                    if (!Equals(md5s[0], _md5))
                    {
                        if (tryTimes >= maxTryTimes)
                        {
                            Error = LocalizationManager.GetTranslation("Cover/164");
                            IEInitCoroutine = null;
                            yield break;
                        }
                    }else{
                        if (req.Response == null || req.Response.StatusCode >= 400)
                        {
                            Error = LocalizationManager.GetTranslation("Cover/165");
                            IEInitCoroutine = null;
                            yield break;
                        }
                    }
                } while (!Equals(md5s[0], _md5));
            }
            //请求下载包 END
            //--------------------初始化-------------------结束
            //检查下载包-----------开始
            m_State = AssetBundleUpdateState.RequestAssetBundleManagerInitialize;

            AssetBundleManager.SetPersistentDataDirectory();

            // Loads the manifest through AssetBundleManager and waits for it. Any downloading
            // error stops initialization.
            AssetBundleLoadManifestOperation op1 = AssetBundleManager.Initialize(Utility.GetPlatformName());
            yield return StartCoroutine(op1);
            if (!string.IsNullOrEmpty(op1.DownloadingError))
            {
                Error = LocalizationManager.GetTranslation("Cover/105");
                IEInitCoroutine = null;
                yield break;
            }
            // The manifest bundle is released once its data is taken, and the remote base URL is
            // set again so later bundle downloads use downloadUrl.
            AssetBundleManager.UnloadAssetBundle(Utility.GetPlatformName(), false);
            AssetBundleManager.SetSourceAssetBundleURL(downloadUrl);
            yield return new WaitForEndOfFrame();

            string[] _allAssetBundleVariant = AssetBundleManager.AssetBundleManifestObject.GetAllAssetBundlesWithVariant();
           
            // Registers every variant bundle with AssetBundleManager and yields a frame after
            // every 1000 names to spread the work. For example, 2500 names yield after i = 1000
            // and i = 2000.
            for (int i = 0; i < _allAssetBundleVariant.Length; i++)
            {
                AssetBundleManager.SetAssetVariants(_allAssetBundleVariant[i]);

                if (i != 0 && i % 1000 == 0)
                {
                    yield return new WaitForEndOfFrame();
                }
            }
            _allAssetBundleVariant = null;
            //读取BundleList-------------开始
            m_State = AssetBundleUpdateState.LoadBundleList;
            tryTimes = 0;
            string _bundleName = "bundlerequestlist";
            do
            {
                tryTimes++;
                // The list is asset "0" of the "bundlerequestlist" bundle. Success is judged by
                // whether the bundle is loaded afterwards, not by the operation's own result.
                AssetBundleLoadAssetOperation op2 = AssetBundleManager.LoadAssetAsync(_bundleName, "0", typeof(BundleRequestListScriptableObject));
                yield return StartCoroutine(op2);
                string _error = string.Empty;
                var bundle = AssetBundleManager.GetLoadedAssetBundle(_bundleName, out _error);
                if (bundle == null)
                {
                    // The recorded error is removed and the bundle unloaded, so the next
                    // LoadAssetAsync attempt starts clean instead of returning the cached failure.
                    AssetBundleManager.DownloadingErrors.Remove(_bundleName);
                    AssetBundleManager.UnloadAssetBundle(_bundleName, true);
                    if (tryTimes >= maxTryTimes)
                    {
                        Error = LocalizationManager.GetTranslation("Cover/106");
                        IEInitCoroutine = null;
                        yield break;
                    }
                }else{
                    BundleRequestList = bundle.m_AssetBundle.LoadAllAssets<BundleRequestListScriptableObject>();
                    AssetBundleManager.UnloadAssetBundle(_bundleName, false);
                    break;
                }
            } while (true);
            //读取BundleList-------------结束 
            //读取信息列表---------------开始
            m_State = AssetBundleUpdateState.LoadAssetBundleInfo;
            tryTimes = 0;
            WWW www = null;
            do
            {
                tryTimes++;
                // LoadFromCacheOrDownload with the hash from version.txt reuses the cached copy
                // while the hash is unchanged and downloads again only when it changes.
                www = WWW.LoadFromCacheOrDownload(AssetBundleManager.BaseDownloadingURL + "assetbundleinfo", Hash128.Parse(md5s[1]));
                yield return www;
                if (!string.IsNullOrEmpty(www.error) || www.assetBundle == null)
                {
                    www.Dispose();
                    if (tryTimes >= maxTryTimes)
                    {
                        Error = string.Format(LocalizationManager.GetTranslation("Cover/107"), (int)m_State);
                        IEInitCoroutine = null;
                        yield break;
                    }
                }else{
                    // The size table replaces the previous one entirely, and the bundle is
                    // unloaded with true because only the parsed text is kept.
                    assetSizeDict = JsonConvert.DeserializeObject<Dictionary<string, int>>(www.assetBundle.LoadAsset<TextAsset>("assetbundleinfo").text);
                    www.assetBundle.Unload(true);
                    www.Dispose();
                    break;
                }
            } while (true);
            //读取信息列表---------------结束
            //----------版本包文件列表---------开始
            m_State = AssetBundleUpdateState.LoadVersionInfoList;
            tryTimes = 0;
            do
            {
                tryTimes++;
                www = WWW.LoadFromCacheOrDownload(AssetBundleManager.BaseDownloadingURL + "newversionlist", Hash128.Parse(md5s[2]));
                yield return www;
                if (!string.IsNullOrEmpty(www.error) || www.assetBundle == null)
                {
                    www.Dispose();
                    if (tryTimes >= maxTryTimes)
                    {
                        Error = string.Format(LocalizationManager.GetTranslation("Cover/108"), (int)m_State);
                        IEInitCoroutine = null;
                        yield break;
                    }
                }
                else
                {
                    // The same cached-by-hash pattern as the size table, using md5s[2] and
                    // JsonUtility.
                    versionInfoList = JsonUtility.FromJson<NewVersionInofList>(www.assetBundle.LoadAsset<TextAsset>("newversionlist").text);
                    www.assetBundle.Unload(true);
                    www.Dispose();
                    break;
                }
            } while (true);
            //----------版本包文件列表---------结束
            if (useServerMode)
            {
                IsInitialize = true;
                IsInInitialize = false;
                yield break;
            }

            yield return new WaitForEndOfFrame();
            // The first-load set is the union of list keys "0" and "1", expanded with
            // dependencies. RemoveSameRequest guarantees unique names, because checkAssetDict.Add
            // below throws on a repeated one.
            List<string> _asset1Temp = new List<string>(GetBundleList("0"));
            _asset1Temp.AddRange(GetBundleList("1"));
            string[] _asset1 = _asset1Temp.ToArray();
            _asset1 = CheckAssetDependencies(_asset1);
            _asset1 = RemoveSameRequest(_asset1);

            yield return new WaitForEndOfFrame();
            //----------------分析检查包-------开始
            m_State = AssetBundleUpdateState.InitAssetCaching;
            List<string> _asset = new List<string>();
            // Names are sent in batches of 25, with at most ThreadCount batches in flight. For 60
            // names that gives batches of 25, 25 and 10. When the last name completes a batch of
            // 25, the first branch sends it and the else-if is skipped, so no empty batch is
            // started.
            for (int i = 0; i < _asset1.Length; i++)
            {
                while (tasksCount >= ThreadCount)
                {
                    yield return new WaitForEndOfFrame();
                }
                checkAssetDict.Add(_asset1[i], true);
                _asset.Add(_asset1[i]);
                if (_asset.Count == 25)
                {
                    var assetNames = _asset;
                    // StartCoroutine runs the batch up to its first yield, and the batch adds to
                    // tasksCount before that yield. The counter is therefore already raised when
                    // this loop checks it again.
                    Coroutine o = AssetBundleManager.I.StartCoroutine(IEInitAssetManagerData(assetNames, 1, 0));
                    tasks.Add(o);
                    _asset = new List<string>();
                }else if (i == _asset1.Length - 1)
                {
                    var assetNames = _asset;
                    Coroutine o = AssetBundleManager.I.StartCoroutine(IEInitAssetManagerData(assetNames, 1, 0));
                    tasks.Add(o);
                }
            }
            // Waits for every first-load batch, so the caching state of these bundles is final
            // before the streaming inventory and before IsInitialize turns true.
            while (tasksCount > 0)
            {
                yield return new WaitForEndOfFrame();
            }
            tasks.Clear();

            // The rest of the manifest is checked in the background on AssetBundleManager.I and is
            // not awaited, so initialization can finish while that check is still running.
            string[] _allAsset = AssetBundleManager.AssetBundleManifestObject.GetAllAssetBundles();
            yield return new WaitForEndOfFrame();
            _allAsset = CheckAssetBestVariant(_allAsset);
            yield return new WaitForEndOfFrame();
            _allAsset = RemoveSameRequest(_allAsset);
            yield return new WaitForEndOfFrame();
            IEInitCheckAssetCoroutine = AssetBundleManager.I.StartCoroutine(IEInitCheckAsset(_allAsset));
            yield return new WaitForEndOfFrame();
            //----------------分析检查包-------结束
            //----------------分析流媒体-------开始
            useStreamingAssets = true;
            m_State = AssetBundleUpdateState.LoadStreamingAssetInfo;
            streamingAssetPath = AssetBundleManager.GetStreamingAssetsPath() + "/" + "AssetBundles/";
            www = new WWW(streamingAssetPath + "manifest");
            yield return www;
            // A missing or unreadable packaged manifest only means the build ships no bundles.
            // Streaming is switched off and initialization continues.
            if (!string.IsNullOrEmpty(www.error))
            {
                Debug.LogFormat("不跟包:::URL:{0},Error::{1}", www.url, www.error);
                useStreamingAssets = false;
            }
            if (useStreamingAssets)
            {
                AssetBundle _assetBundle = www.assetBundle;
                AssetBundleManifest manifest = _assetBundle.LoadAsset<AssetBundleManifest>("AssetBundleManifest");
                www.Dispose();
                //----------读取AssetRef-------开始
                www = WWW.LoadFromCacheOrDownload(streamingAssetPath + "bundleinfo", manifest.GetAssetBundleHash("bundleinfo"));
                _assetBundle.Unload(true);
                yield return www;
                if (!string.IsNullOrEmpty(www.error))
                {
                    Error = string.Format(LocalizationManager.GetTranslation("Cover/110"), (int)m_State);
                    IEInitCoroutine = null;
                    yield break;
                }
                TextAsset textAsset = www.assetBundle.LoadAsset<TextAsset>("StreamingAssetsBundleInfo");
                www.assetBundle.Unload(false);
                StreamingAssetBundleInfo streamAssetInfo = JsonUtility.FromJson<StreamingAssetBundleInfo>(textAsset.text);
                StreamingAssetBundle stream_Bundle = null;

                bool caching = false;
                // A packaged bundle is kept only if its packaged hash equals the remote manifest
                // hash and it is not already cached. For example, an outdated packaged copy, or
                // one already in the cache, is left out and will come from the network or the
                // cache.
                for (int i = 0; i < streamAssetInfo.bundles.Count; i++)
                {
                    stream_Bundle = streamAssetInfo.bundles[i];
                    Hash128 hash128;
                    AssetBundleManager.GetAssetHash128(stream_Bundle.name, out hash128);

                    AssetBundleManager.GetAssetCaching(stream_Bundle.name, out caching);
                    if (hash128.Equals(Hash128.Parse(stream_Bundle.hash128)) && !caching)
                    {
                        streamingAssets[stream_Bundle.name] = streamAssetInfo.bundles[i];
                    }
                }
                // When no packaged bundle remains usable, the streaming path is switched off for
                // all later requests.
                if (streamingAssets.Count <= 0)  //没有不跟包的文件 了
                {
                    useStreamingAssets = false;
                }
                www.Dispose();
                //----------读取AssetRef-------结束
            }
            else
            {
                www.Dispose();
            }
            //----------------分析流媒体-------结束
            IsInitialize = true;
            IsInInitialize = false;
        }


        /// <summary>
        /// Estimates the bytes a request still needs, split between packaged copies and network
        /// downloads, using the same rules IELoadAssets uses for queueing. With checkCaching, only
        /// uncached bundles with a valid hash are counted; without it, every requested bundle is
        /// counted.
        /// </summary>
        public void GetSizeForDown(string[] request, bool checkCaching, bool loadDependencies, out int netSize, out int streamingSize)
        {
            netSize = 0;
            streamingSize = 0;
            // CheckAssetBestVariant rewrites the caller's array in place before any counting.
            request = CheckAssetBestVariant(request);
            string[] requestAssets = new string[] { };
            string[] removeList = new string[] { };
            if (request != null && request.Length > 0)
            {
                if (loadDependencies)
                {
                    requestAssets = CheckAssetDependencies(request);
                }
                else
                {
                    requestAssets = RemoveSameRequest(request);
                }

                if (checkCaching)
                {
                    removeList = CheckAssetBundleVersion(requestAssets);
                }
                else
                {
                    removeList = new string[requestAssets.Length];
                    requestAssets.CopyTo(removeList, 0);
                }

                HashSet<string> removeListHash = new HashSet<string>();
                if (removeList.Length > 0)
                {
                    
                    Hash128 hash128_2;
                    bool caching;
                    bool _useStreamingAsset;
                    for (int i = 0; i < removeList.Length; i++)
                    {
                        _useStreamingAsset = false;
                        // A bundle counts as streaming when the packaged hash equals the manifest
                        // hash. Without checkCaching it also has to be uncached. Each streaming
                        // bundle is added at most once through removeListHash; anything else with
                        // a size entry counts as network bytes.
                        if (useStreamingAssets && streamingAssets.ContainsKey(removeList[i]))
                        {
                            Hash128 h = Hash128.Parse(streamingAssets[removeList[i]].hash128);
                            //如果不指定DownloadURL可以获取到BestDownloadURL(所以要娶Hash128会更好) 并且会获取到 IsVariant:false的Hash，导致错误
                            AssetBundleManager.GetAssetHash128(removeList[i], out hash128_2);
                            if (h.Equals(hash128_2))
                            {
                                if (checkCaching)
                                {
                                    _useStreamingAsset = true;
                                }
                                else
                                {
                                    AssetBundleManager.GetAssetCaching(removeList[i], out caching);
                                    if (!caching)
                                    {
                                        _useStreamingAsset = true;
                                    }
                                }

                                if (_useStreamingAsset && !removeListHash.Contains(removeList[i]))
                                {
                                    // This reads assetSizeDict without checking, so every packaged
                                    // bundle must have a size entry.
                                    streamingSize += assetSizeDict[removeList[i]];
                                    removeListHash.Add(removeList[i]);
                                }
                            }
                        }

                        if (!_useStreamingAsset && assetSizeDict.ContainsKey(removeList[i]))
                        {
                            netSize += assetSizeDict[removeList[i]];
                        }
                    }
                }
            }
        }
        
        /// <summary>
        /// Background pass over the whole manifest. It waits for the external flag and
        /// Caching.ready, skips names IEInit already handled, then sends each remaining name to
        /// both a caching-state batch and a MarkAsUsed batch of 5. Only checkAssetTasksCount is
        /// weighted, so this pass never holds up IEInit's own batches.
        /// </summary>
        private IEnumerator IEInitCheckAsset(string[] assets)
        {
            while (!doCachingMakeUsed || !Caching.ready)
            {
                yield return new WaitForEndOfFrame();
            }
            List<string> uncheckedAssets = new List<string>();
            for (int i = 0; i < assets.Length; i++)
            {
                // The filtering loop also yields every 1000 names so that large manifests do not
                // stall a frame.
                if (i != 0 && i % 1000 == 0)
                {
                    yield return new WaitForEndOfFrame();
                }
                if (!checkAssetDict.ContainsKey(assets[i]))
                {
                    uncheckedAssets.Add(assets[i]);
                }
            }
            assets = uncheckedAssets.ToArray();
            uncheckedAssets = null;
            yield return new WaitForEndOfFrame();
            List<string> _asset1 = new List<string>();
            List<string> _asset2 = new List<string>();
            for (int i = 0; i < assets.Length; i++)
            {
                while (checkAssetTasksCount >= ThreadCount)
                {
                    yield return new WaitForEndOfFrame();
                }
                if (!checkAssetDict.ContainsKey(assets[i]))
                {
                    _asset1.Add(assets[i]);
                }
                _asset2.Add(assets[i]);
                // Names are marked as checked as they are queued. The manifest list was
                // deduplicated, so Add cannot meet a repeated key.
                checkAssetDict.Add(assets[i], true);
                if (_asset1.Count == 5)
                {
                    var assetNames = _asset1;
                    Coroutine o = AssetBundleManager.I.StartCoroutine(IEInitAssetManagerData(assetNames, 0, 1));
                    checkAssetTasks.Add(o);
                    _asset1 = new List<string>();
                }
                if (_asset2.Count == 5)
                {
                    var assetNames = _asset2;
                    Coroutine o = AssetBundleManager.I.StartCoroutine(IECachingMarkAsUsed(assetNames, 0, 1));
                    checkAssetTasks.Add(o);
                    _asset2 = new List<string>();
                }
                // At the last name, partly filled batches are sent. Both lists are tested
                // separately because they can hold different numbers of names.
                if (i == assets.Length - 1)
                {
                    if (_asset1.Count > 0)
                    {
                        var assetNames = _asset1;
                        Coroutine o = AssetBundleManager.I.StartCoroutine(IEInitAssetManagerData(assetNames, 0, 1));
                        checkAssetTasks.Add(o);
                    }

                    if (_asset2.Count > 0)
                    {
                        var assetNames = _asset2;
                        Coroutine o = AssetBundleManager.I.StartCoroutine(IECachingMarkAsUsed(assetNames, 0, 1));
                        checkAssetTasks.Add(o);
                    }
                }
            }
            while (checkAssetTasksCount > 0)
            {
                yield return new WaitForEndOfFrame();
            }

            checkAssetTasks.Clear();
            IEInitCheckAssetCoroutine = null;
            // Logs the writable cache's maximum, free and used space, converted from bytes to
            // megabytes by dividing by 1024 twice.
            Debug.LogFormat("缓存空间:::{0}M  剩余:::{1}M  使用:::{2}M",
                Caching.currentCacheForWriting.maximumAvailableStorageSpace / 1024 / 1024,
                Caching.currentCacheForWriting.spaceFree / 1024 / 1024,
                Caching.currentCacheForWriting.spaceOccupied / 1024 / 1024);
        }

        /// <summary>
        /// The weight parameters have the same names as the counter fields, hence the this. prefix.
        /// The counters rise before the first yield and fall after the last one, which is what the
        /// ThreadCount throttle and the join loops rely on. SetAssetCaching records the cached flag
        /// for each bundle from its URL and hash.
        /// </summary>
        private IEnumerator IEInitAssetManagerData(List<string> assets, int tasksCount, int checkAssetTasksCount)
        {
            this.tasksCount += tasksCount;
            this.checkAssetTasksCount += checkAssetTasksCount;
            bool caching = false;
            yield return new WaitForEndOfFrame();
            lock (lockTaskObj)
            {
                for (int i = 0; i < assets.Count; i++)
                {
                    string[] dependencies;
                    AssetBundleManager.GetAssetDependencies(assets[i], out dependencies);
                    Hash128 hash128;
                    AssetBundleManager.GetAssetHash128(assets[i], out hash128);
                    string downloadURL;
                    AssetBundleManager.GetAssetDownloadURL(assets[i], out downloadURL);
                    AssetBundleManager.SetAssetCaching(assets[i], downloadURL, hash128, out caching);
                }
            }
            yield return new WaitForEndOfFrame();
            this.tasksCount -= tasksCount;
            this.checkAssetTasksCount -= checkAssetTasksCount;
        }

        /// <summary>
        /// Calls Caching.MarkAsUsed for every bundle recorded as cached, which refreshes its
        /// last-used time in Unity's cache. Bundles that are not cached are skipped.
        /// </summary>
        protected IEnumerator IECachingMarkAsUsed(List<string> assets, int tasksCount, int checkAssetTasksCount)
        {
            this.tasksCount += tasksCount;
            this.checkAssetTasksCount += checkAssetTasksCount;
            bool caching = false;
            yield return new WaitForEndOfFrame();
            lock (lockTaskObj)
            {
                for (int i = 0; i < assets.Count; i++)
                {
                    AssetBundleManager.GetAssetCaching(assets[i], out caching);
                    if (caching)
                    {
                        Hash128 hash128;
                        AssetBundleManager.GetAssetHash128(assets[i], out hash128);
                        string downloadURL;
                        AssetBundleManager.GetAssetDownloadURL(assets[i], out downloadURL);
                        Caching.MarkAsUsed(downloadURL, hash128);
                    }
                }
            }
            yield return new WaitForEndOfFrame();
            this.tasksCount -= tasksCount;
            this.checkAssetTasksCount -= checkAssetTasksCount;
        }

        /// <summary>
        /// Returns the requested bundles that are not cached and have a valid manifest hash, each
        /// only once. For example, ["a","b","a"] with "a" uncached and "b" cached returns ["a"].
        /// Names without a valid hash are logged and dropped.
        /// </summary>
        public static string[] CheckAssetBundleVersion(string[] assetNames)
        {
            List<string> _removeList = new List<string>();
            Dictionary<string, int> tempDict = new Dictionary<string, int>();
            int tempInt = 0;
            bool caching;
            Hash128 hash128;
            for (int i = 0; i < assetNames.Length; i++)
            {
                if (!tempDict.TryGetValue(assetNames[i], out tempInt))
                {
                    AssetBundleManager.GetAssetCaching(assetNames[i], out caching);
                    if (!caching)
                    {
                        AssetBundleManager.GetAssetHash128(assetNames[i], out hash128);
                        if (hash128.isValid)
                        {
                            _removeList.Add(assetNames[i]);
                            tempDict.Add(assetNames[i], 0);
                        }else{
                            Debug.LogError("加载未知资源:::" + assetNames[i]);
                        }
                    }
                }
            }
            return _removeList.ToArray();
        }

        /// <summary>
        /// Replaces each name with its active-variant name in place and returns the same array, so
        /// callers' arrays change too. A null array throws.
        /// </summary>
        public static string[] CheckAssetBestVariant(string[] assets)
        {
            for (int i = 0; i < assets.Length; i++)
            {
                assets[i] = AssetBundleManager.RemapVariantName(assets[i]);
            }
            return assets;
        }

        /// <summary>
        /// The overloads default checkCaching and loadDependencies to true. All of them return the
        /// request key that events and GetRequest use.
        /// </summary>
        public string LoadAssets(string request, string key = "")
        {
            return LoadAssets(request, true, key);
        }

        public string LoadAssets(string request, bool checkCaching, string key = "")
        {
            return LoadAssets(new string[] { request }, checkCaching, true, key);
        }

        public string LoadAssets(string[] request, string key = "")
        {
            return LoadAssets(request, true, true, key);
        }

        public string LoadAssets(string[] request, bool checkCaching, string key = "")
        {
            return LoadAssets(request, checkCaching, true, key);
        }

        public string LoadAssets(string[] request, bool checkCaching, bool loadDependencies, string key = "")
        {
            // An empty key gets a new GUID. Passing the same key as a request still in progress
            // overwrites its requestDict entry.
            if (string.IsNullOrEmpty(key))
            {
                key = GetNewRequestGuid();
            }
            StartCoroutine(IELoadAssets(key, request, checkCaching, loadDependencies));
            return key;
        }

        /// <summary>
        /// Sends every failed network bundle back to the wait queue and resets the speed timers so
        /// the 10-second stall check starts again. The keys are copied before the dictionary is
        /// replaced, because the list is filled from that copy.
        /// </summary>
        public void DownloadErrorNetWWWs()
        {
            netDownloadSpeed = 0;
            lastNetDownloadSize = 0;
            lastNetDownloadSizeTime = Time.time;
            lastNetDownloadSpeedTime = Time.time;
            string[] keys = new string[m_NetDownloadingErrors.Count];
            m_NetDownloadingErrors.Keys.CopyTo(keys, 0);
            m_NetDownloadingErrors = new Dictionary<string, string>();
            for (int i = 0; i < keys.Length; i++)
            {
                m_NetDownloadWaiting.Add(keys[i]);
            }
        }

        /// <summary>
        /// Copies packaged bundles into the cache. It waits for initialization, totals the queued
        /// sizes, and either waits for a run already in progress or runs the loop itself. Failures
        /// retry, and bundles that still fail move to the network queue.
        /// </summary>
        public IEnumerator IEDownloadStreamingAssetBundle(string loadKey)
        {
            while (!IsInitialize && !ignoreInitialize)
            {
                yield return new WaitForEndOfFrame();
            }
            streamingTotalDownloadSize = 0;

            // The total is rebuilt from every bundle queued so far, including bundles queued by
            // other requests into the same dictionary.
            foreach (string assetName in m_StreamingDownloadSize.Keys)
            {
                streamingTotalDownloadSize += assetSizeDict[assetName];
            }
            if (isInStreamingDoloading)
            {
                while (isInStreamingDoloading)
                {
                    yield return new WaitForEndOfFrame();
                }
            }
            else
            {
                isInStreamingDoloading = true;
                string url = null;
                m_State = AssetBundleUpdateState.StreamingDownload;
                if (!IsServerMode)
                {
                    // Creates or chooses the UI only when not in server mode, when the testing UI
                    // is enabled, and when something is queued.
                    if (useTestingStreamingAssetUI && m_StreamingDownloadWaiting.Count > 0)
                    {
                        //useSameUI
                        if (useSameUI)
                        {
                            if (testingStreamingAssetUI == null)
                            {
                                // When network bytes are also pending, the shared UI asks the
                                // network question before streaming begins. A "no" answer ends
                                // this run without copying anything, and the UI is kept for the
                                // network phase.
                                if (newDownloadFromNetworkSize > 0)
                                {
                                    if (!OnNetRequestDownloadwork.ContainsKey(loadKey) || OnNetRequestDownloadwork[loadKey] == null)
                                    {
                                        if (testingNetAssetUI == null || testingNetAssetUI.isDestroy)
                                        {
                                            testingStreamingAssetUI = testingNetAssetUI = UpdateTestingUI.CreateTestingNetAssetUI();
                                            DontDestroyOnLoad(testingStreamingAssetUI.gameObject);
                                        }
                                        OnNetRequestDownloadwork[loadKey] = testingNetAssetUI.WaitClick;
                                    }else if(testingNetAssetUI != null && ! testingNetAssetUI.isDestroy)
                                    {
                                        testingStreamingAssetUI = testingNetAssetUI;
                                    }
                                    else
                                    {
                                        testingStreamingAssetUI = testingNetAssetUI = UpdateTestingUI.CreateTestingNetAssetUI();
                                        DontDestroyOnLoad(testingStreamingAssetUI.gameObject);
                                    }
                                    yield return StartCoroutine(OnNetRequestDownloadwork[loadKey](this));
                                    alreadyDownloadNetworkYesOrNo = true;
                                    autoDestroyStreamingAssetUI = false;
                                    if (!downloadNetworkYes)
                                    {
                                        isInStreamingDoloading = false;
                                        yield break;
                                    }
                                }else if(testingNetAssetUI != null && !testingNetAssetUI.isDestroy)
                                {
                                    testingStreamingAssetUI = testingNetAssetUI;
                                }
                                else
                                {
                                    testingStreamingAssetUI = UpdateTestingUI.CreateTestingNetAssetUI();
                                    DontDestroyOnLoad(testingStreamingAssetUI.gameObject);
                                }
                            }
                        }
                        else
                        {//---------------------单包UI----------------------
                            if (testingStreamingAssetUI == null)
                            {
                                if (CreateStreamingAssetUI == null)
                                {
                                    CreateStreamingAssetUI = UpdateTestingUI.CreateTestingStreamingAssetUI;
                                }
                                testingStreamingAssetUI = CreateStreamingAssetUI();
                            }
                        }
                    }

                    if (testingStreamingAssetUI != null)
                    {
                        StartCoroutine(testingStreamingAssetUI.DownloadStreamingAsset(this));
                    }
                }
                // At least one request is always started. New requests start while fewer than 10
                // are active and the running total of in-flight sizes stays under 20 MB (20480 ×
                // 1024 bytes). Each bundle is retried at most twice after its first failure.
                int minCount = 1;
                int maxCount = 10;
                int maxSize = 20480 * 1024;
                int downloadingSize = 0;
                List<string> keysToRemove = new List<string>();
                int tryTimes = 2;
                Dictionary<string, int> errorTry = new Dictionary<string, int>();
                while (m_StreamingDownloadWaiting.Count > 0 || m_StreamingDownloadingWWWs.Count > 0)
                {
                    keysToRemove.Clear();
                    while (m_StreamingDownloadingWWWs.Count < maxCount && m_StreamingDownloadWaiting.Count > 0)
                    {
                        string _bundleName = m_StreamingDownloadWaiting[0];
                        // The size of the candidate is added before the test, and downloadingSize
                        // is rebuilt from the in-flight bundles on every pass. For example, 15 MB
                        // in flight and a new 8 MB bundle gives 23 MB; since one request is
                        // already active, the loop breaks and the bundle waits.
                        downloadingSize += assetSizeDict[_bundleName];
                        if (m_StreamingDownloadingWWWs.Count < minCount || downloadingSize < maxSize)
                        {
                            WWWRefInfo _webWWW;
                            // If AssetBundleManager is already downloading or holds the bundle, it
                            // is counted complete without a WWW, and the shared record is marked
                            // isCache.
                            if (AssetBundleManager.DownloadingBundles.Contains(_bundleName) || AssetBundleManager.LoadedAssetBundles.ContainsKey(_bundleName))
                            {
                                if (wwwRefInfoDict.TryGetValue(_bundleName, out _webWWW))
                                {
                                    _webWWW.Clean();
                                    _webWWW.refCount++;
                                    _webWWW.isCache = true;
                                }
                                else
                                {
                                    wwwRefInfoDict.Add(_bundleName, new WWWRefInfo { bundleName = _bundleName, isCache = true });
                                }
                                keysToRemove.Add(_bundleName);
                                m_StreamingClompletedDownloadWWWs.Add(_bundleName);
                                m_StreamingDownloadWaiting.RemoveAt(0);
                                m_StreamingDownloadingErrors.Remove(_bundleName);
                            }
                            else
                            {
                                // A record left by another run is reused. A streaming WWW is
                                // shared, or its stored error is reported. A network download of
                                // the same bundle is reported as an error, so the bundle later
                                // falls back to the network queue.
                                if (wwwRefInfoDict.TryGetValue(_bundleName, out _webWWW))
                                {
                                    if (_webWWW.isStreamingWWW)
                                    {
                                        _webWWW.refCount++;
                                        if (string.IsNullOrEmpty(_webWWW.streamingError))
                                        {
                                            m_StreamingDownloadingWWWs.Add(_bundleName, _webWWW.www);
                                        }
                                        else
                                        {
                                            m_StreamingDownloadingErrors.Add(_bundleName, _webWWW.streamingError);
                                            //题外话 这里的流媒体资源下载就算出错也没有多大关系
                                        }
                                    }
                                    else
                                    {
                                        _webWWW.refCount++;
                                        m_StreamingDownloadingErrors.Add(_bundleName, _bundleName + "  :::  Net In Downloading!!");
                                        //流媒体下载发生此事……你就做好随时发生车祸的准备吧
                                    }
                                }
                                else
                                {
                                    url = streamingAssetPath + _bundleName;
                                    Hash128 _hash128;
                                    AssetBundleManager.GetAssetHash128(_bundleName, out _hash128);
                                    // Loads the packaged file through the cache under the manifest
                                    // hash, with CRC 0, so the copy is stored under the same hash
                                    // network downloads would use. Low thread priority lowers its
                                    // loading priority.
                                    WWW _newWWW = WWW.LoadFromCacheOrDownload(url, _hash128, 0);
                                    _newWWW.threadPriority = ThreadPriority.Low;
                                    m_StreamingDownloadingWWWs.Add(_bundleName, _newWWW);
                                    wwwRefInfoDict.Add(_bundleName, new WWWRefInfo { bundleName = _bundleName, isStreamingWWW = true, www = _newWWW, refCount = 1 });
                                }
                                m_StreamingDownloadWaiting.RemoveAt(0);
                            }
                        }
                        else
                        {
                            break;
                        }
                    }
                    downloadingSize = 0;
                    // Checks every active request. Keys are only collected in keysToRemove here,
                    // because the dictionary cannot change while it is being enumerated.
                    foreach (var _www in m_StreamingDownloadingWWWs)
                    {
                        if (AssetBundleManager.DownloadingBundles.Contains(_www.Key) || AssetBundleManager.LoadedAssetBundles.ContainsKey(_www.Key))
                        {
                            wwwRefInfoDict[_www.Key].Clean();
                            keysToRemove.Add(_www.Key);
                            m_StreamingClompletedDownloadWWWs.Add(_www.Key);
                            m_StreamingDownloadingErrors.Remove(_www.Key);
                            continue;
                        }
                        var _engine = wwwRefInfoDict[_www.Key].www;
                        // A null WWW means the shared record was cleaned by another loop. The
                        // stored error decides whether this counts as completed or failed.
                        if (_engine == null)
                        {
                            if (wwwRefInfoDict[_www.Key].isStreamingWWW)
                            {
                                if (string.IsNullOrEmpty(wwwRefInfoDict[_www.Key].streamingError))
                                {
                                    m_StreamingClompletedDownloadWWWs.Add(_www.Key);
                                    keysToRemove.Add(_www.Key);
                                }
                                else
                                {
                                    m_StreamingDownloadingErrors.Add(_www.Key, wwwRefInfoDict[_www.Key].streamingError);
                                    keysToRemove.Add(_www.Key);
                                    //题外话 这里的流媒体资源下载就算出错也没有多大关系
                                }
                            }
                            else
                            {
                                m_StreamingDownloadingErrors.Add(_www.Key, _www.Key + "  :::  Net In Downloading!!");
                                keysToRemove.Add(_www.Key);
                                //流媒体下载发生此事……你就做好随时发生车祸的准备吧
                            }
                            continue;
                        }
                        string errorMsg = string.Empty;
                        if (!string.IsNullOrEmpty(_engine.error))
                        {
                            if (!m_StreamingDownloadingErrors.TryGetValue(_www.Key, out errorMsg))
                            {
                                errorMsg = (string.Format("Failed downloading bundle {0} from {1}  Error: {2}", _www.Key, _engine.url, _engine.error));
                                m_StreamingDownloadingErrors.Add(_www.Key, errorMsg);
                            }
                            keysToRemove.Add(_www.Key);
                            Debug.LogError(errorMsg);
                            continue;
                        }

                        // On success the cached flag is recorded, and the bundle is unloaded with
                        // true, because only the cached copy is needed until AssetBundleManager
                        // loads it properly.
                        if (_engine.isDone)
                        {
                            AssetBundle bundle = _engine.assetBundle;
                            if (bundle == null)
                            {
                                wwwRefInfoDict[_www.Key].www.Dispose();
                                wwwRefInfoDict[_www.Key].www = null;
                                if (!m_StreamingDownloadingErrors.TryGetValue(_www.Key, out errorMsg))
                                {
                                    errorMsg = (string.Format("{0} LoadFromStreaming Asset Bundle is Null", _www.Key));
                                    m_StreamingDownloadingErrors.Add(_www.Key, errorMsg);
                                }
                                keysToRemove.Add(_www.Key);

                                Debug.LogErrorFormat(errorMsg);
                            }
                            else
                            {
                                AssetBundleManager.I.SetAssetCaching(_www.Key);
                                bundle.Unload(true);
                                bundle = null;
                                wwwRefInfoDict[_www.Key].www.Dispose();
                                wwwRefInfoDict[_www.Key].www = null;

                                m_StreamingClompletedDownloadWWWs.Add(_www.Key);
                                keysToRemove.Add(_www.Key);
                            }
                        }
                        else
                        {
                            // Bytes are estimated as size × progress; for example 4,000,000 × 0.25
                            // gives 1,000,000. After a failure, values only grow, so a retry
                            // restarting at 0 does not move the bar backwards.
                            int assetSize = assetSizeDict[_www.Key];
                            int size = (int)(assetSize * _engine.progress);
                            if (errorTry.ContainsKey(_www.Key))
                            {
                                if (wwwRefInfoDict[_www.Key].downloadStreamingSize < size)
                                    wwwRefInfoDict[_www.Key].downloadStreamingSize = size;
                                if (m_StreamingDownloadSize[_www.Key] < size)
                                    m_StreamingDownloadSize[_www.Key] = size;
                            }
                            else
                            {
                                wwwRefInfoDict[_www.Key].downloadStreamingSize = size;
                                m_StreamingDownloadSize[_www.Key] = size;
                            }

                            downloadingSize += assetSize;
                        }
                    }
                    foreach (string key in keysToRemove)
                    {
                        m_StreamingDownloadingWWWs.Remove(key);
                        // A successful streaming bundle is counted at its full size. A failed one
                        // that had reached its full size is reduced by one byte, so the total
                        // never shows 100% while something failed.
                        if (wwwRefInfoDict[key].isStreamingWWW)
                        {
                            if (!m_StreamingDownloadingErrors.ContainsKey(key))
                            {
                                //如果成功 就直接加满进度
                                if (wwwRefInfoDict[key].www != null)
                                {
                                    if (wwwRefInfoDict[key].www.assetBundle != null)
                                    {
                                        wwwRefInfoDict[key].www.assetBundle.Unload(true);
                                    }
                                    wwwRefInfoDict[key].www.Dispose();
                                    wwwRefInfoDict[key].www = null;
                                }
                                m_StreamingDownloadSize[key] = assetSizeDict[key];
                            }
                            else if (m_StreamingDownloadSize[key] == assetSizeDict[key])
                            {
                                m_StreamingDownloadSize[key]--;
                            }
                        }
                        else if (wwwRefInfoDict[key].isCache)
                        {
                            m_StreamingDownloadSize[key] = assetSizeDict[key];
                        }

                        if (!m_StreamingDownloadingErrors.ContainsKey(key))
                        {
                            wwwRefInfoDict[key].refCount--;
                            if (wwwRefInfoDict[key].refCount <= 0)
                            {
                                wwwRefInfoDict.Remove(key);
                            }
                        }
                        else
                        {
                            // The first failure stores 0 and each later failure adds 1. Retries
                            // happen while the count is below 2, so a bundle gets three attempts
                            // in total. After that its error is stored on the shared record for
                            // other loops to see.
                            int _tryTimes;
                            if (errorTry.TryGetValue(key, out _tryTimes))
                            {
                                _tryTimes++;
                                errorTry[key] = _tryTimes;
                            }
                            else
                            {
                                _tryTimes = 0;
                                errorTry[key] = _tryTimes;
                            }

                            if (_tryTimes < tryTimes)
                            {
                                wwwRefInfoDict[key].refCount--;
                                if (wwwRefInfoDict[key].refCount <= 0)
                                {
                                    if (wwwRefInfoDict[key].isStreamingWWW && wwwRefInfoDict[key].www != null)
                                    {
                                        wwwRefInfoDict[key].www.Dispose();
                                        wwwRefInfoDict[key].www = null;
                                    }
                                    wwwRefInfoDict.Remove(key);
                                }
                                m_StreamingDownloadWaiting.Add(key);
                                m_StreamingDownloadingErrors.Remove(key);
                                Debug.LogFormat("Try Download Streaming Asset Again -->  {0}-->  {1}", key, _tryTimes + 1);
                            }
                            else
                            {
                                wwwRefInfoDict[key].streamingError = m_StreamingDownloadingErrors[key];
                            }
                        }
                    }
                    streamingCurrentDownloadSize = 0;
                    foreach (var size in m_StreamingDownloadSize.Values)
                    {
                        streamingCurrentDownloadSize += size;
                    }
                    // Progress is the sum of per-bundle bytes divided by the total worked out at
                    // the start of the run.
                    streamingProgress = (float)streamingCurrentDownloadSize / (float)streamingTotalDownloadSize;
                    yield return new WaitForEndOfFrame();
                }
                // Bundles that still failed are dropped from the packaged set and queued for
                // network download, unless they are already queued. Their bytes are added to
                // newDownloadFromNetworkSize so the network phase and its prompt include them.
                if (m_StreamingDownloadingErrors.Count > 0)  //有下载失败的  从网更下
                {
                    foreach (string key in m_StreamingDownloadingErrors.Keys)
                    {
                        streamingAssets.Remove(key);
                        if (!m_NetDownloadingSize.ContainsKey(key))
                        {
                            m_NetDownloadingSize.Add(key, 0); //这个key检查是否下载状态的
                            newDownloadFromNetworkSize += assetSizeDict[key];
                            m_NetDownloadWaiting.Add(key);
                        }
                        wwwRefInfoDict[key].refCount--;
                        if (wwwRefInfoDict[key].refCount <= 0)
                        {
                            if (wwwRefInfoDict[key].isStreamingWWW && wwwRefInfoDict[key].www != null)
                            {
                                wwwRefInfoDict[key].www.Dispose();
                                wwwRefInfoDict[key].www = null;
                            }
                            wwwRefInfoDict.Remove(key);
                        }
                    }
                }

                if (OnStremaingCompletedDownload != null)
                {
                    OnStremaingCompletedDownload(this);
                    OnStremaingCompletedDownload = null;
                }

                // Copied bundles are now cached, so they are removed from the packaged set and
                // later requests go through the cache check instead.
                if (m_StreamingClompletedDownloadWWWs.Count > 0)
                {
                    if (streamingAssets.Count > 0)
                    {
                        for (var i = 0; i < m_StreamingClompletedDownloadWWWs.Count; i++)
                        {
                            streamingAssets.Remove(m_StreamingClompletedDownloadWWWs[i]);
                        }
                    }
                }
                if (streamingAssets.Count == 0)  //没有不跟包的文件 了
                {
                    useStreamingAssets = false;
                }

                // The collections are replaced, not cleared, at the end of a run. IELoadAssets
                // waits for the run to finish before queueing, so no entries added mid-run are
                // lost.
                m_StreamingDownloadSize = new Dictionary<string, int>();
                m_StreamingDownloadWaiting = new List<string>();
                m_StreamingClompletedDownloadWWWs = new List<string>();
                m_StreamingDownloadingWWWs = new Dictionary<string, WWW>();
                m_StreamingDownloadingErrors = new Dictionary<string, string>();
                isInStreamingDoloading = false;

                // The UI is kept only when the shared prompt handed it to the network phase and
                // network bytes are still pending.
                if (autoDestroyStreamingAssetUI || newDownloadFromNetworkSize <= 0)
                {
                    {
                        if (testingStreamingAssetUI != null)
                        {
                            if (!testingStreamingAssetUI.isDestroy)
                            {
                                Destroy(testingStreamingAssetUI.gameObject);
                            }
                            testingStreamingAssetUI = null;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// IELoadAssets passes the opposite of its own checkCaching. When the request skipped the
        /// cache filter, bundles already cached are counted complete here and left out of the
        /// download.
        /// </summary>
        public IEnumerator IEDownloadNetworkAssetBundle(string key, string[] request, bool checkCaching)
        {
            while (!IsInitialize && !ignoreInitialize)
            {
                yield return new WaitForEndOfFrame();
            }
            if (checkCaching)
            {
                bool caching;
                for (int i = 0; i < m_NetDownloadWaiting.Count; i++)
                {
                    AssetBundleManager.GetAssetCaching(m_NetDownloadWaiting[i], out caching);
                    if (caching)
                    {
                        m_NetDownloadingSize[m_NetDownloadWaiting[i]] = assetSizeDict[m_NetDownloadWaiting[i]];
                        m_NetClompletedDownloadWWWs.Add(m_NetDownloadWaiting[i]);
                        // The index steps back after RemoveAt so the element that moved into slot
                        // i is checked next.
                        m_NetDownloadWaiting.RemoveAt(i);
                        i--;
                    }
                }
            }
            if (m_NetDownloadWaiting.Count == 0)
            {
                downloadNetworkYes = true;
            }else if (!IsServerMode)
            {
                // Prompts at most once. A key without its own prompt gets the testing UI's
                // WaitClick, and the prompt must set downloadNetworkYes before it ends.
                if (!downloadNetworkYes && !alreadyDownloadNetworkYesOrNo)
                {
                    if (!OnNetRequestDownloadwork.ContainsKey(key) || OnNetRequestDownloadwork[key] == null)
                    {
                        if (testingNetAssetUI == null || testingNetAssetUI.isDestroy)
                        {
                            testingNetAssetUI = UpdateTestingUI.CreateTestingNetAssetUI();
                            DontDestroyOnLoad(testingNetAssetUI.gameObject);
                        }
                        OnNetRequestDownloadwork[key] = testingNetAssetUI.WaitClick;
                        yield return StartCoroutine(OnNetRequestDownloadwork[key](this));
                    }
                    else
                    {
                        yield return StartCoroutine(OnNetRequestDownloadwork[key](this));
                    }
                }

                if (downloadNetworkYes)
                {
                    if (testingNetAssetUI != null && !testingNetAssetUI.isDestroy)
                    {
                        StartCoroutine(testingNetAssetUI.DownloadNetAsset(this));
                    }
                }
            }
            networkDownload = downloadNetworkYes;
            if (isInNetDoloading)
            {
                while (isInNetDoloading)
                {
                    yield return new WaitForEndOfFrame();
                }
            }else if (downloadNetworkYes)
            {
                int _lastDownloadSize = 0;
                float _lastDownloadProgress = 0f;
                int _downloadCount = m_NetDownloadingSize.Count;
                netDownloadSpeed = 0;
                lastNetDownloadSize = 0;
                lastNetDownloadSizeTime = Time.time;
                lastNetDownloadSpeedTime = Time.time;
                isInNetDoloading = true;
                // Up to 5 downloads run at once, and new ones start while in-flight sizes stay
                // under about 2 MB (20480 × 1024 / 10 = 2,097,152 bytes), with at least one always
                // allowed.
                int minCount = 1;
                int maxCount = 5;
                int maxSize = 20480 * 1024 / 10;
                int downloadingSize = 0;
                string url = null;
                m_State = AssetBundleUpdateState.NetWorkDownload;
                List<string> downloadingWWWs = new List<string>();
                List<string> keysToRemove = new List<string>();

                while (m_NetDownloadWaiting.Count > 0 || m_NetDownloadingWWWs.Count > 0 || m_NetDownloadingErrors.Count > 0)
                {
                    // Speed is sampled every half second and doubled to bytes per second. For
                    // example, 300,000 bytes gained in 0.5 s gives 600,000.
                    if (Time.time - lastNetDownloadSizeTime > 0.5f)
                    {
                        int _sub = (currentNetDownloadSize - lastNetDownloadSize);
                        lastNetDownloadSize = currentNetDownloadSize;
                        netDownloadSpeed = _sub * 2;
                        lastNetDownloadSizeTime = Time.time;
                    }

                    // After 10 seconds without any measured progress, netDownloadSpeedError is
                    // set, and the next pass treats every active download as failed.
                    if (netDownloadSpeed == 0)
                    {
                        if (Time.time - lastNetDownloadSpeedTime > 10f)
                        {
                            netDownloadSpeedError = true;
                        }
                        else
                        {
                            netDownloadSpeedError = false;
                        }
                    }
                    else
                    {
                        netDownloadSpeedError = false;
                        lastNetDownloadSpeedTime = Time.time;
                    }
                    // When another request adds bundles, progress is rebased on the current value
                    // so the bar keeps moving forward instead of jumping back to the new, larger
                    // total.
                    if (_downloadCount != m_NetDownloadingSize.Count)
                    {
                        _lastDownloadSize = currentNetDownloadSize;
                        _lastDownloadProgress = netProgress;
                    }
                    currentNetDownloadSize = 0;
                    totalNetDownloadSize = 0;
                    string _bundleName = string.Empty;
                    downloadingWWWs.Clear();
                    keysToRemove.Clear();
                    while (m_NetDownloadingWWWs.Count < maxCount && m_NetDownloadWaiting.Count > 0)
                    {
                        _bundleName = m_NetDownloadWaiting[0];
                        downloadingSize += assetSizeDict[_bundleName];

                        if (m_StreamingDownloadingWWWs.Count < minCount || downloadingSize < maxSize)
                        {
                            WWWRefInfo _webWWW;
                            if (AssetBundleManager.DownloadingBundles.Contains(_bundleName) || AssetBundleManager.LoadedAssetBundles.ContainsKey(_bundleName))
                            {
                                if (wwwRefInfoDict.TryGetValue(_bundleName, out _webWWW))
                                {
                                    _webWWW.Clean();
                                    _webWWW.refCount++;
                                    _webWWW.isCache = true;
                                }
                                else
                                {
                                    wwwRefInfoDict.Add(_bundleName, new WWWRefInfo { bundleName = _bundleName, isCache = true });
                                }

                                keysToRemove.Add(_bundleName);
                                m_NetClompletedDownloadWWWs.Add(_bundleName);
                                m_NetDownloadWaiting.RemoveAt(0);
                                m_NetDownloadingErrors.Remove(_bundleName);
                            }
                            else
                            {
                                if (wwwRefInfoDict.TryGetValue(_bundleName, out _webWWW))
                                {
                                    // A record left by the streaming loop has its WWW disposed.
                                    // With no WWW, no net bytes and no error, the check below then
                                    // starts a fresh network download on the same record.
                                    if (_webWWW.isStreamingWWW)
                                    {
                                        if (_webWWW.www != null)
                                        {
                                            if (string.IsNullOrEmpty(_webWWW.www.error) && _webWWW.www.assetBundle != null)
                                            {
                                                _webWWW.www.assetBundle.Unload(true);
                                            }
                                            _webWWW.www.Dispose();
                                            _webWWW.www = null;
                                        }
                                    }else{
                                        // A network record from another request is reused: it is
                                        // complete when its bytes equal the full size, otherwise
                                        // its WWW is shared, and a stored error is carried over.
                                        if (string.IsNullOrEmpty(wwwRefInfoDict[_bundleName].netError))
                                        {
                                            if (wwwRefInfoDict[_bundleName].downloadNetSize == assetSizeDict[_bundleName])
                                            {
                                                m_NetClompletedDownloadWWWs.Add(_bundleName);
                                            }else{
                                                m_NetDownloadingWWWs.Add(_bundleName, wwwRefInfoDict[_bundleName].www);
                                            }
                                            m_NetDownloadWaiting.RemoveAt(0);
                                        }else{
                                            m_NetDownloadingErrors.Add(_bundleName, wwwRefInfoDict[_bundleName].netError);
                                            m_NetDownloadWaiting.RemoveAt(0);
                                        }
                                    }
                                    
                                    wwwRefInfoDict[_bundleName].refCount++;
                                }
                                else
                                {
                                    wwwRefInfoDict.Add(_bundleName, new WWWRefInfo { bundleName = _bundleName, isStreamingWWW = false });
                                }

                                // A new download starts only when nothing is running or recorded
                                // for this bundle. It uses the manifest URL and hash, so the
                                // result goes into Unity's cache under that hash.
                                if (wwwRefInfoDict[_bundleName].www == null
                                    && wwwRefInfoDict[_bundleName].downloadNetSize == 0
                                    && string.IsNullOrEmpty(wwwRefInfoDict[_bundleName].netError))
                                {
                                    AssetBundleManager.GetAssetDownloadURL(_bundleName, out url);
                                    Hash128 _hash128;
                                    AssetBundleManager.GetAssetHash128(_bundleName, out _hash128);
                                    WWW _newWWW = WWW.LoadFromCacheOrDownload(url, _hash128);
                                    _newWWW.threadPriority = ThreadPriority.Low;
                                    wwwRefInfoDict[_bundleName].www = _newWWW;
                                    m_NetDownloadingWWWs.Add(_bundleName, _newWWW);
                                    m_NetDownloadWaiting.RemoveAt(0);
                                }
                            }
                        }
                        else
                        {
                            break;
                        }
                    }
                    downloadingSize = 0;
                    foreach (var _www in m_NetDownloadingWWWs)
                    {
                        if (AssetBundleManager.DownloadingBundles.Contains(_www.Key) || AssetBundleManager.LoadedAssetBundles.ContainsKey(_www.Key))
                        {
                            wwwRefInfoDict[_www.Key].Clean();
                            m_NetClompletedDownloadWWWs.Add(_www.Key);
                            keysToRemove.Add(_www.Key);
                            m_NetDownloadingErrors.Remove(_www.Key);
                            continue;
                        }
                        var _engine = wwwRefInfoDict[_www.Key].www;
                        if (_engine == null)
                        {
                            if (string.IsNullOrEmpty(wwwRefInfoDict[_www.Key].netError))
                            {
                                m_NetClompletedDownloadWWWs.Add(_www.Key);
                                keysToRemove.Add(_www.Key);
                            }
                            else
                            {
                                m_NetDownloadingSize[_www.Key] = wwwRefInfoDict[_www.Key].downloadNetSize;
                                m_NetDownloadingErrors.Add(_www.Key, wwwRefInfoDict[_www.Key].netError);
                                keysToRemove.Add(_www.Key);
                            }
                            continue;
                        }
                        // A WWW error and the stall flag are handled the same way: the bundle
                        // joins the error set, and DownloadErrorNetWWWs or the error handler can
                        // queue it again.
                        if (!string.IsNullOrEmpty(_engine.error) || netDownloadSpeedError)
                        {
                            m_NetDownloadingErrors.Add(
                                _www.Key,
                                string.Format("Failed downloading bundle {0} from {1}: {2}", _www.Key, _engine.url, _engine.error));
                            keysToRemove.Add(_www.Key);
                            Debug.LogError(m_NetDownloadingErrors[_www.Key]);
                            continue;
                        }
                        m_NetDownloadingSize[_www.Key] = (int)(_engine.progress * assetSizeDict[_www.Key]);
                        wwwRefInfoDict[_www.Key].downloadNetSize = m_NetDownloadingSize[_www.Key];
                        if (_engine.isDone)
                        {
                            AssetBundle bundle = _engine.assetBundle;
                            // A finished request without a bundle is logged but still counted
                            // complete at full size, so the loop does not wait for it.
                            if (bundle == null)
                            {
                                wwwRefInfoDict[_www.Key].downloadNetSize = assetSizeDict[_www.Key];
                                wwwRefInfoDict[_www.Key].www.Dispose();
                                wwwRefInfoDict[_www.Key].www = null;
                                m_NetClompletedDownloadWWWs.Add(_www.Key);
                                keysToRemove.Add(_www.Key);
                                Debug.LogErrorFormat("{0} LoadFromNet Asset Bundle is Null", _www.Key);
                            }
                            else
                            {
                                AssetBundleManager.I.SetAssetCaching(_www.Key);
                                bundle.Unload(true);
                                bundle = null;
                                wwwRefInfoDict[_www.Key].downloadNetSize = assetSizeDict[_www.Key];
                                wwwRefInfoDict[_www.Key].www.Dispose();
                                wwwRefInfoDict[_www.Key].www = null;
                                m_NetClompletedDownloadWWWs.Add(_www.Key);
                                keysToRemove.Add(_www.Key);
                            }
                        }
                        else
                        {
                            downloadingWWWs.Add(_www.Key);
                        }
                    }
                    // Queued bundles add only to the total; active ones add estimated bytes;
                    // failed ones add their last recorded bytes; completed ones add their full
                    // size to both.
                    for (int i = 0; i < m_NetDownloadWaiting.Count; i++)
                    {
                        totalNetDownloadSize += assetSizeDict[m_NetDownloadWaiting[i]];
                    }
                    for (int i = 0; i < downloadingWWWs.Count; i++)
                    {
                        currentNetDownloadSize += m_NetDownloadingSize[downloadingWWWs[i]];
                        totalNetDownloadSize += assetSizeDict[downloadingWWWs[i]];
                        downloadingSize += assetSizeDict[downloadingWWWs[i]];
                    }
                    foreach (var item in m_NetDownloadingErrors.Keys)
                    {
                        currentNetDownloadSize += m_NetDownloadingSize[item];
                        totalNetDownloadSize += assetSizeDict[item];
                    }
                    for (int i = 0; i < m_NetClompletedDownloadWWWs.Count; i++)
                    {
                        currentNetDownloadSize += assetSizeDict[m_NetClompletedDownloadWWWs[i]];
                        totalNetDownloadSize += assetSizeDict[m_NetClompletedDownloadWWWs[i]];
                    }
                    // Progress is the last value plus the share covered since the last rebase. For
                    // example, a rebase at 40 MB and 0.4, with 95 MB of 150 MB now done, gives 0.4
                    // + 55/110 = 0.9, clamped to 0..1.
                    netProgress = Mathf.Clamp(_lastDownloadProgress + (float)(currentNetDownloadSize - _lastDownloadSize) / (float)(totalNetDownloadSize - _lastDownloadSize), 0f, 1f);

                    // Removed keys give up their reference. Their WWW is disposed, and the bundle
                    // is unloaded first only when it did not fail. The record is dropped once no
                    // queue references it.
                    foreach (string _key in keysToRemove)
                    {
                        wwwRefInfoDict[_key].refCount--;
                        if (wwwRefInfoDict[_key].www != null)
                        {
                            if (!m_NetDownloadingErrors.ContainsKey(_key))
                            {
                                if (wwwRefInfoDict[_key].www.assetBundle != null)
                                {
                                    wwwRefInfoDict[_key].www.assetBundle.Unload(true);
                                }
                            }
                            wwwRefInfoDict[_key].www.Dispose();
                            wwwRefInfoDict[_key].www = null;
                        }
                        if (wwwRefInfoDict[_key].refCount <= 0)
                        {
                            wwwRefInfoDict.Remove(_key);
                        }
                        m_NetDownloadingWWWs.Remove(_key);
                    }

                    yield return new WaitForEndOfFrame();
                    // When only failures remain, a registered handler decides what happens and the
                    // loop waits for its handshake. Without a handler, every failure is queued
                    // again at once.
                    if (m_NetDownloadingErrors.Count > 0 && m_NetDownloadWaiting.Count == 0 && m_NetDownloadingWWWs.Count == 0)
                    {
                        if (OnDownloadNetWWWsError != null)
                        {
                            downloadNetErrorWWWs = false;
                            OnDownloadNetWWWsError(this);
                            while (!downloadNetErrorWWWs)
                            {
                                yield return new WaitForEndOfFrame();
                            }
                            downloadNetErrorWWWs = false;
                        }
                        else
                        {
                            DownloadErrorNetWWWs();
                        }
                    }
                }
                // Remaining failures become a localized error with the state and the failure
                // count. The one-shot error callback fires and the key leaves requestDict.
                if (m_NetDownloadingErrors.Count > 0)
                {
                    Error = string.Format(LocalizationManager.GetTranslation("Cover/111"), (int)m_State, m_NetDownloadingErrors.Count);
                    if (OnNetDownloadError != null)
                    {
                        OnNetDownloadError(this, key);
                        OnNetDownloadError = null;
                    }
                    requestDict.Remove(key);
                    Debug.LogError("Download net Asset Error Break");
                }
            }else{
                // A declined prompt removes the request and raises the cancel event with the
                // original request array.
                requestDict.Remove(key);
                if (OnNetDownloadCancel != null)
                {
                    OnNetDownloadCancel(this, request, key);
                }
            }

            // In every case the network UI is destroyed and the shared collections are replaced,
            // so the next request starts from empty queues.
            if (testingNetAssetUI != null)
            {
                if (!testingNetAssetUI.isDestroy)
                {
                    Destroy(testingNetAssetUI.gameObject);
                }
                testingNetAssetUI = null;
            }
            newNetDownloadRequest.Remove(key);
            OnDownloadNetWWWsError = null;
            m_NetDownloadWaiting = new List<string>();
            m_NetClompletedDownloadWWWs = new List<string>();
            m_NetDownloadingWWWs = new Dictionary<string, WWW>();
            m_NetDownloadingSize = new Dictionary<string, int>();
            isInNetDoloading = false;
        }

        /// <summary>
        /// Waits until every request key is removed, then clears all callbacks and sets the state
        /// to Finsh. Each new request restarts it, so only one instance runs.
        /// </summary>
        private IEnumerator IECheckLoadAssetEnd()
        {
            while (requestDict.Count > 0)
            {
                yield return new WaitForEndOfFrame();
            }
            OnAutoLoad = null;
            OnDownloadCompleted = null;
            OnNetRequestDownloadwork = new Dictionary<string, Func<AssetBundleUpdate, IEnumerator>>();
            OnDownloadNetWWWsError = null;
            OnDownloadUpdate = null;
            OnNetCompletedDownload = new Dictionary<string, Func<AssetBundleUpdate, string[], string[], string[]>>();
            OnNetDownloadCancel = null;
            OnNetDownloadError = null;
            IECheckLoadAssetEndCoroutine = null;
            m_State = AssetBundleUpdateState.Finsh;
        }

        /// <summary>
        /// Handles one request end to end. It maps variants, waits for initialization, expands
        /// dependencies, queues streaming and network downloads, lets the completion callback
        /// change the list, starts loading, and then either owns or waits on the shared progress
        /// loop before firing events and releasing the request.
        /// </summary>
        private IEnumerator IELoadAssets(string key, string[] request, bool checkCaching, bool loadDependencies)
        {
            // Server mode and runInBackground skip every prompt by approving network downloads
            // ahead of time.
            if (IsServerMode || runInBackground)
            {
                useTestingStreamingAssetUI = false;
                downloadNetworkYes = true;
            }
            request = CheckAssetBestVariant(request);
            if (m_State == AssetBundleUpdateState.Finsh || m_State == AssetBundleUpdateState.Anything)
            {
                m_State = AssetBundleUpdateState.StartLoad;
            }
            while (!IsInitialize && !ignoreInitialize)
            {
                yield return new WaitForEndOfFrame();
            }
            string error = string.Empty;
            // An empty request can still get work from its completion callback. The callback is
            // then removed, so the later branches do not call it a second time.
            if (request == null || request.Length == 0)
            {
                if (OnNetCompletedDownload.ContainsKey(key))
                {
                    request = OnNetCompletedDownload[key](this, request, request);
                    request = CheckAssetBestVariant(request);
                    requestDict[key] = CheckAssetDependencies(request);
                }
                OnNetCompletedDownload.Remove(key);
            }
            if (request != null && request.Length > 0)
            {
                if (loadDependencies)
                {
                    requestDict[key] = CheckAssetDependencies(request);
                }
                else
                {
                    requestDict[key] = RemoveSameRequest(request);
                }

                // The end watcher is restarted so that it only finishes after this key as well has
                // been removed.
                if (IECheckLoadAssetEndCoroutine != null)
                {
                    StopCoroutine(IECheckLoadAssetEndCoroutine);
                }
                IECheckLoadAssetEndCoroutine = StartCoroutine(IECheckLoadAssetEnd());

                string[] networkDownload = null;
                if (checkCaching)
                {
                    networkDownload = CheckAssetBundleVersion(requestDict[key]);
                }
                else
                {
                    networkDownload = new string[requestDict[key].Length];
                    requestDict[key].CopyTo(networkDownload, 0);
                }
                if (networkDownload.Length > 0)
                {
                    // Queueing waits while a streaming run is in progress, because that run
                    // replaces its collections when it ends and would drop entries added now.
                    while (isInStreamingDoloading)
                    {
                        yield return new WaitForEndOfFrame();
                    }
                    newNetDownloadRequest.Add(key);
                    // Reset per request, so the prompt shows only the bytes this request adds.
                    newDownloadFromNetworkSize = 0;
                    for (int i = 0; i < networkDownload.Length; i++)
                    {
                        bool _useStreamingAsset = false;
                        // A bundle is taken from the package when the packaged hash equals the
                        // manifest hash. Without checkCaching it must also be uncached. Otherwise
                        // it goes to the network queue, but only if it has a size entry and is not
                        // already queued.
                        if (useStreamingAssets && streamingAssets.ContainsKey(networkDownload[i]))
                        {
                            Hash128 h = Hash128.Parse(streamingAssets[networkDownload[i]].hash128);
                            //如果不指定DownloadURL可以获取到BestDownloadURL(所以要娶Hash128会更好) 并且会获取到 IsVariant:false的Hash，导致错误
                            Hash128 hash128;
                            AssetBundleManager.GetAssetHash128(networkDownload[i], out hash128);
                            if (h.Equals(hash128))
                            {
                                if (checkCaching)
                                {
                                    _useStreamingAsset = true;
                                }
                                else
                                {
                                    bool caching;
                                    AssetBundleManager.GetAssetCaching(networkDownload[i], out caching);
                                    if (!caching)
                                    {
                                        _useStreamingAsset = true;
                                    }
                                }
                                if (_useStreamingAsset && !m_StreamingDownloadSize.ContainsKey(networkDownload[i]))
                                {
                                    m_StreamingDownloadSize.Add(networkDownload[i], 0);
                                    m_StreamingDownloadWaiting.Add(networkDownload[i]);
                                }
                            }
                        }
                        if (!_useStreamingAsset && !m_NetDownloadingSize.ContainsKey(networkDownload[i]) && assetSizeDict.ContainsKey(networkDownload[i]))
                        {
                            m_NetDownloadingSize.Add(networkDownload[i], 0);
                            newDownloadFromNetworkSize += assetSizeDict[networkDownload[i]];
                            m_NetDownloadWaiting.Add(networkDownload[i]);
                        }

                        // Yields a frame every 500 names so very large requests do not stall one
                        // frame.
                        if (i != 0 && i % 500 == 0)
                        {
                            yield return new WaitForEndOfFrame();
                        }
                    }
                    // Streaming runs first because its failures are added to the network queue,
                    // which is checked only afterwards.
                    if (m_StreamingDownloadWaiting.Count > 0)
                    {
                        yield return StartCoroutine(IEDownloadStreamingAssetBundle(key));
                    }

                    if (m_NetDownloadWaiting.Count > 0)
                    {
                        yield return StartCoroutine(IEDownloadNetworkAssetBundle(key, request, !checkCaching));
                        // A declined download or any error ends the request here, before any
                        // loading is started.
                        if (!downloadNetworkYes || !string.IsNullOrEmpty(Error))
                        {
                            yield break;
                        }
                        if (OnNetCompletedDownload.ContainsKey(key))
                        {
                            request = OnNetCompletedDownload[key](this, request, networkDownload);
                            request = CheckAssetBestVariant(request);
                            requestDict[key] = CheckAssetDependencies(request);
                        }
                    }
                    else
                    {
                        newNetDownloadRequest.Remove(key);
                        if (OnNetCompletedDownload.ContainsKey(key))
                        {
                            request = OnNetCompletedDownload[key](this, request, networkDownload);
                            request = CheckAssetBestVariant(request);
                            requestDict[key] = CheckAssetDependencies(request);
                        }
                    }
                }else{
                    if (OnNetCompletedDownload.ContainsKey(key))
                    {
                        request = OnNetCompletedDownload[key](this, request, networkDownload);
                        request = CheckAssetBestVariant(request);
                        requestDict[key] = CheckAssetDependencies(request);
                    }
                }
                // Starts loading each bundle with a valid hash, now expected to come from the
                // cache, and registers it at 0 bytes for the shared poll loop.
                m_State = AssetBundleUpdateState.DownloadCaching;
                int outValue = 0;
                for (int i = 0; i < requestDict[key].Length; i++)
                {
                    Hash128 hash128_2;
                    AssetBundleManager.GetAssetHash128(requestDict[key][i], out hash128_2);
                    if (hash128_2.isValid)
                    {
                        AssetBundleManager.LoadAssetBundle(requestDict[key][i]);
                        if (!RequestDownloadAssetSizeDict.TryGetValue(requestDict[key][i], out outValue))
                        {
                            RequestDownloadAssetSizeDict[requestDict[key][i]] = 0;
                        }
                    }
                }
            }else{
                // An empty request still gets an entry so that RemoveRequestDict and the end
                // watcher handle it in the same way.
                requestDict[key] = new string[]{};
                if (IECheckLoadAssetEndCoroutine != null)
                {
                    StopCoroutine(IECheckLoadAssetEndCoroutine);
                }
                IECheckLoadAssetEndCoroutine = StartCoroutine(IECheckLoadAssetEnd());
            }

            // Another request owns the poll loop. This one sends progress events every frame until
            // that loop ends, then stops if an error was set.
            if (isInDownloadUpdate)
            {
                hasInDownloadUpdateBreake = true;
                while (isInDownloadUpdate)
                {
                    if (OnDownloadUpdate != null)
                    {
                        OnDownloadUpdate(this, request, key);
                    }
                    yield return new WaitForEndOfFrame();
                }
                if (!string.IsNullOrEmpty(Error))
                {
                    RemoveRequestDict(key);
                    yield break;
                }
            }
            else
            {
                isInDownloadUpdate = true;
                if (RequestDownloadAssetSizeDict.Count > 0)
                {
                    bool _hasWWWDownloading = false;
                    bool _hasWWWError = false;
                    string downloadCacheError = string.Empty;

                    int requestDownloadCount = RequestDownloadAssetSizeDict.Count;
                    AssetBundleDownloadOperation download = null;
                    string[] _request = new string[RequestDownloadAssetSizeDict.Count];
                    RequestDownloadAssetSizeDict.Keys.CopyTo(_request, 0);
                    int _lastDownloadSize = 0;
                    float _lastDownloadProgress = 0f;
                    bool doYiled = false;
                    do
                    {
                        // The first pass runs straight away, and every later pass waits a frame
                        // first.
                        if (!doYiled)
                        {
                            doYiled = true;
                        }else{
                            yield return new WaitForEndOfFrame();
                        }

                        // In a do-while, continue jumps to the loop condition. A pending network
                        // request keeps that condition true, so the loop keeps waiting without
                        // computing progress.
                        if (newNetDownloadRequest.Count > 0)
                        {
                            continue;
                        }

                        {
                            hasInDownloadUpdateBreake = false;
                            // When the bundle set grows, the key snapshot is rebuilt and progress
                            // is rebased on its current value.
                            if (requestDownloadCount != RequestDownloadAssetSizeDict.Count)
                            {
                                requestDownloadCount = RequestDownloadAssetSizeDict.Count;
                                _request = new string[requestDownloadCount];
                                RequestDownloadAssetSizeDict.Keys.CopyTo(_request, 0);
                                _lastDownloadSize = cacheCurrentDownloadSize;
                                _lastDownloadProgress = cacheProgress;
                            }
                            cacheTotalDownloadSize = 0;
                            cacheCurrentDownloadSize = 0;
                            _hasWWWDownloading = false;

                            // Active download operations are indexed by bundle name so each
                            // requested bundle can find its own operation.
                            Dictionary<string, AssetBundleDownloadOperation> downloadOpsDict = new Dictionary<string, AssetBundleDownloadOperation>();
                            for(var j = 0; j < AssetBundleManager.InProgressOperations.Count; j++){
                                download = AssetBundleManager.InProgressOperations[j] as AssetBundleDownloadOperation;
                                if (download != null)
                                {
                                    downloadOpsDict[download.assetBundleName] = download;
                                }
                            }

                            for (int i = 0; i < _request.Length; i++)
                            {
                                int _assetSize = assetSizeDict[_request[i]];
                                if (downloadOpsDict.ContainsKey(_request[i]))
                                {
                                    _hasWWWDownloading = true;
                                    if (string.IsNullOrEmpty(downloadOpsDict[_request[i]].error))
                                    {
                                        // -10 is a marker for operations that are not web
                                        // downloads and report no bytes, and -1 marks a WWW error;
                                        // neither updates the stored bytes. Valid progress is
                                        // scaled by 0.999, so 1,000,000 × 0.5 = 500,000 becomes
                                        // 499,500 and a bundle never counts as full until it is
                                        // loaded.
                                        float _progress = -10;
                                        AssetBundleDownloadFromWebOperation web =
                                            downloadOpsDict[_request[i]] as AssetBundleDownloadFromWebOperation;
                                        if (web != null)
                                        {
                                            if (string.IsNullOrEmpty(web.www.error))
                                            {
                                                _progress = web.www.progress * _assetSize;
                                            }else{
                                                _progress = -1;
                                            }
                                        }
                                        if (_progress >= 0)
                                        {
                                            int _getSize = (int)(0.999f*_progress);
                                            RequestDownloadAssetSizeDict[_request[i]] = _getSize;
                                            cacheCurrentDownloadSize += _getSize;
                                        }

                                    }
                                    else
                                    {
                                        cacheCurrentDownloadSize += RequestDownloadAssetSizeDict[_request[i]];
                                    }
                                }
                                else
                                {
                                    // With no active operation, a loaded bundle counts in full. An
                                    // unloaded one keeps its last bytes and counts as still
                                    // downloading, and any load error it reports marks the pass as
                                    // failed.
                                    if (AssetBundleManager.GetLoadedAssetBundle(_request[i], out downloadCacheError) == null)
                                    {
                                        _hasWWWDownloading = true;
                                        cacheCurrentDownloadSize += RequestDownloadAssetSizeDict[_request[i]];
                                        if (!string.IsNullOrEmpty(downloadCacheError))
                                        {
                                            _hasWWWError = true;
                                        }
                                    }
                                    else
                                    {
                                        cacheCurrentDownloadSize += assetSizeDict[_request[i]];
                                    }
                                }
                                cacheTotalDownloadSize += assetSizeDict[_request[i]];
                            }
                            m_cacheProgress = Mathf.Clamp(_lastDownloadProgress + (float)(cacheCurrentDownloadSize - _lastDownloadSize) / (float)(cacheTotalDownloadSize - _lastDownloadSize), 0f, 1f);
                            if (OnDownloadUpdate != null)
                            {
                                OnDownloadUpdate(this, request, key);
                            }

                            // A failed load ends the request with a localized error, gives up
                            // ownership of the loop and releases the request's bundles.
                            if (_hasWWWDownloading && _hasWWWError)
                            {
                                Error = string.Format(LocalizationManager.GetTranslation("Cover/112"), (int)m_State);
                                isInDownloadUpdate = false;
                                RemoveRequestDict(key);
                                yield break;
                            }
                        }
                    } while (!Mathf.Approximately(cacheProgress, 1f) || _hasWWWDownloading || hasInDownloadUpdateBreake || newNetDownloadRequest.Count > 0);
                }
                isInDownloadUpdate = false;
            }

            // OnAutoLoad gets the expanded bundle list, while OnDownloadCompleted gets the mapped
            // request.
            if (OnAutoLoad != null)
            {
                OnAutoLoad(this, requestDict[key], key);
            }
            if (OnDownloadCompleted != null)
            {
                OnDownloadCompleted(this, request, key);
            }
            if (RequestDownloadAssetSizeDict.Count > 0)
            {
                RequestDownloadAssetSizeDict = new Dictionary<string, int>();
            }

            RemoveRequestDict(key);
        }

        /// <summary>
        /// Calls UnloadAssetBundle with false for each bundle of the request, removes the key, and
        /// sets Finsh when no request is left. An unknown key throws KeyNotFoundException.
        /// </summary>
        private void RemoveRequestDict(string key)
        {
            for (int i = 0; i < requestDict[key].Length; i++)
            {
                AssetBundleManager.UnloadAssetBundle(requestDict[key][i], false);
            }
            requestDict.Remove(key);
            if (requestDict.Count == 0)
            {
                m_State = AssetBundleUpdateState.Finsh;
            }
        }

        /// <summary>
        /// Returns each valid requested bundle after its dependencies, all variant-mapped and each
        /// listed once. Names without a valid manifest hash are dropped. For example, ["a","b"]
        /// where "a" depends on "c" gives ["c","a","b"].
        /// </summary>
        public static string[] CheckAssetDependencies(string[] assets)
        {
            List<string> _assets = new List<string>();
            HashSet<string> hash = new HashSet<string>();
            string[] dependencies = null;
            string withVariant = string.Empty;
            for (int i = 0; i < assets.Length; i++)
            {
                withVariant = AssetBundleManager.RemapVariantName(assets[i]);
                if (!hash.Contains(withVariant))
                {
                    Hash128 hash128_now;
                    AssetBundleManager.GetAssetHash128(withVariant, out hash128_now);
                    if (!hash128_now.isValid)
                    {
                        continue;
                    }
                    AssetBundleManager.GetAssetDependencies(withVariant, out dependencies);
                    for (int j = 0; j < dependencies.Length; j++)
                    {
                        string m_withVariant = AssetBundleManager.RemapVariantName(dependencies[j]);
                        if (!hash.Contains(m_withVariant))
                        {
                            _assets.Add(m_withVariant);
                            hash.Add(m_withVariant);
                        }
                    }
                    if (!hash.Contains(withVariant))
                    {
                        _assets.Add(withVariant);
                        hash.Add(withVariant);
                    }
                }
            }
            return _assets.ToArray();
        }

        public string GetNewRequestGuid()
        {
            return System.Guid.NewGuid().ToString();
        }

        /// <summary>
        /// Returns an empty array for unknown keys, so callers never get null.
        /// </summary>
        public string[] GetRequest(string key)
        {
            if (requestDict.ContainsKey(key))
            {
                return requestDict[key];
            }
            else
            {
                return new string[0];
            }
        }

        /// <summary>
        /// Finds the list whose key matches. If none matches, a new
        /// BundleRequestListScriptableObject is used and its own bundles field is returned after
        /// variant mapping.
        /// </summary>
        public static string[] GetBundleList(string key)
        {
            BundleRequestListScriptableObject _BundleList = null;
            _BundleList = Array.Find<BundleRequestListScriptableObject>(BundleRequestList, x => x.BundleListInfos.key == key);
            if (_BundleList == null)
            {
                _BundleList = new BundleRequestListScriptableObject();
            }
            return CheckAssetBestVariant(_BundleList.BundleListInfos.bundles);
        }

        /// <summary>
        /// Null gives an empty array. When duplicates exist, a new array is built from the
        /// dictionary keys; otherwise the same array instance is returned.
        /// </summary>
        public string[] RemoveSameRequest(string[] request)
        {
            if (request == null)
            {
                return new string[0];
            }
            if (request.Length > 1)
            {
                Dictionary<string, int> _sameRequestCheckDict = new Dictionary<string, int>();
                for (int j = 0; j < request.Length; j++)
                {
                    if (!_sameRequestCheckDict.ContainsKey(request[j]))
                    {
                        _sameRequestCheckDict.Add(request[j], 0);
                    }
                }
                if (_sameRequestCheckDict.Count != request.Length) //如果数组中有重复的请求  去除
                {
                    request = new string[_sameRequestCheckDict.Count];
                    _sameRequestCheckDict.Keys.CopyTo(request, 0);
                }
            }
            return request;
        }

        /// <summary>
        /// Returning null makes Unity wait one frame between MoveNext calls when this object is
        /// yielded.
        /// </summary>
        public object Current
        {
            get
            {
                return null;
            }
        }

        public bool MoveNext()
        {
            return !IsDone();
        }

        public void Reset()
        {

        }

        public bool IsDone()
        {
            return m_State == AssetBundleUpdateState.Finsh;
        }

        /// <summary>
        /// Lock object shared by the two batch coroutines around their AssetBundleManager updates.
        /// </summary>
        readonly object lockTaskObj = new object();
        /// <summary>
        /// Drops every callback, destroys any testing UI that is still alive, and disposes active
        /// WWWs so that no request outlives the component.
        /// </summary>
        public void OnDestroy()
        {
            OnAutoLoad = null;
            OnDownloadCompleted = null;
            OnNetRequestDownloadwork = null;
            OnDownloadNetWWWsError = null;
            OnDownloadUpdate = null;
            OnNetCompletedDownload = null;
            OnNetDownloadCancel = null;
            OnNetDownloadError = null;

            if (testingNetAssetUI != null)
            {
                if (!testingNetAssetUI.isDestroy)
                {
                    Destroy(testingNetAssetUI.gameObject);
                }
            }
            if (testingStreamingAssetUI != null)
            {
                if (!testingStreamingAssetUI.isDestroy)
                {
                    Destroy(testingStreamingAssetUI.gameObject);
                }
            }

            foreach (var www in m_NetDownloadingWWWs)
            {
                www.Value.Dispose();
            }

            foreach (var www in m_StreamingDownloadingWWWs)
            {
                www.Value.Dispose();
            }
        }

        /// <summary>
        /// Creating the GameObject with the component calls Awake at once, so initialization starts
        /// here unless it is already running or finished.
        /// </summary>
        public static AssetBundleUpdate CreateUpdate(bool dontDestroyOnLoad = false)
        {
            var _Owner = new GameObject("AssetBundleUpdate", typeof(AssetBundleUpdate))
                .GetComponent<AssetBundleUpdate>();
            if (dontDestroyOnLoad)
            {
                DontDestroyOnLoad(_Owner.gameObject);
            }
            return _Owner;
        }

        /// <summary>
        /// Static text for the progress label and the time its request started, shared by every
        /// IEInit run.
        /// </summary>
        public static string loadMsg = string.Empty;
        public static float lastT = 0f;
        #region 默认实现

        /// <summary>
        /// Ready-made prompt coroutines that can be stored in OnNetRequestDownloadwork. Each sets
        /// the answer and then waits one frame.
        /// </summary>
        public static IEnumerator IEDownloadFromNetYes(AssetBundleUpdate owner)
        {
            owner.downloadNetworkYes = true;
            yield return new WaitForEndOfFrame();
        }

        public static IEnumerator IEDownloadFromNetNo(AssetBundleUpdate owner)
        {
            owner.downloadNetworkYes = false;
            yield return new WaitForEndOfFrame();
        }

        /// <summary>
        /// Matches the OnNetCompletedDownload signature but ignores its inputs. It always returns
        /// these three bundles with their dependencies, so that key loads only them.
        /// </summary>
        public static string[] LoadFirstAssets(AssetBundleUpdate abu, string[] request, string[] netDownload)
        {
            return CheckAssetDependencies(new string[]{
                "loadmanager/resources",
                "db",
                "shadervariant",
            });
        }

        /// <summary>
        /// Looks up the variant-mapped "shadervariant" bundle among the loaded bundles and warms up
        /// every ShaderVariantCollection in it. When the bundle is not loaded, nothing happens.
        /// </summary>
        public static void PreloadedShaders()
        {
            string error = string.Empty;
            var bundle = AssetBundleManager.GetLoadedAssetBundle(AssetBundleManager.RemapVariantName("shadervariant"), out error);
            if (bundle != null)
            {
                var _shaderVariantCollections = bundle.m_AssetBundle.LoadAllAssets<ShaderVariantCollection>();
                for (int i = 0; i < _shaderVariantCollections.Length; i++)
                {
                    _shaderVariantCollections[i].WarmUp();
                }
            }
        }
        #endregion
    }
}
