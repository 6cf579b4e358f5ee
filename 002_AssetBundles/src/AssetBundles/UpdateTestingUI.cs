/*
 * Drives the asset-bundle update screen: it rotates a localized loading picture, asks whether to
 * download over a mobile carrier connection, and renders progress while the owning
 * AssetBundleUpdate copies streaming assets or downloads network assets. The coroutines WaitClick,
 * DownloadStreamingAsset and DownloadNetAsset poll the owner's fields once per frame, and the only
 * owner fields this UI writes are downloadNetworkYes and testingNetAssetUI. Panel tip1 holds the
 * confirmation prompt, while tip0 and tip2 show progress, and onShowHideChanged is raised at
 * several points where one of them is switched on. Static factories clone prefabs from Resources,
 * and the static instance tracks the most recently awakened copy.
 */
using System.Collections;
using System;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.Serialization;
using System.Collections.Generic;
using I2.Loc;

namespace AssetBundles
{

    public class UpdateTestingUI : MonoBehaviour, ITestingUI
    {

        /// <summary>
        /// ClickYes and ClickCancel write through this reference, so it must be assigned, either by
        /// WaitClick or in the inspector, before a button can be clicked.
        /// </summary>
        public AssetBundleUpdate owner;
        /// <summary>
        /// Set by either button and never reset, so the carrier-network wait in WaitClick ends on
        /// the first click, and any later wait on the same object returns at once.
        /// </summary>
        private bool isClick = false;
        private string tip0Str;
        public TextMeshProUGUI tip0Text;
        public TextMeshProUGUI txtContent;

        /// <summary>
        /// Each plain/tm_ pair receives the same string, and every write is null-checked, so a
        /// prefab may wire only one field of a pair.
        /// </summary>
        public TextMeshProUGUI downloadTipInfo;
        public TextMeshProUGUI tm_downloadTipInfo;
        public Text downloadTip1;
        public TextMeshProUGUI tm_downloadTip1;
        public Text downloadTip2;
        public TextMeshProUGUI tm_downloadTip2;
        public TextMeshProUGUI downloadInfo;
        public TextMeshProUGUI tm_downloadInfo;
        /// <summary>
        /// Keeps values that were serialized under the field name sliderImg.
        /// </summary>
        [FormerlySerializedAsAttribute("sliderImg")]
        public Image downloadProgressImage;
        public Slider downloadProgress;
        [SerializeField]
        protected Image progressBg;
        public GameObject tip0;
        public GameObject tip1;
        public GameObject tip2;

        /// <summary>
        /// Each entry is appended to "Cover/loading_" to form a localization term, and the array
        /// length sets how many pictures the rotation cycles through.
        /// </summary>
        [SerializeField]
        protected string[] imgUrl = {
                                "loading1",
                                "loading2",
                                "loading3",
                                "loading4"
                                };

        [SerializeField]
        private RawImage showIcon;
        private int curShowIconIndex;
        private int showIconMax;
        /// <summary>
        /// showIconTime runs once per second from t=0, so the first change happens on the 10th
        /// call, at about 9 s. After that the counter resets to 5, giving a change every 5 s.
        /// </summary>
        private int curShowTime = 10;

        public static Action OnClickYes;

        public int currentDownloadSize;
        /// <summary>
        /// -1 means the total is unknown, and the progress loops then fall back to the owner's own
        /// counts. When it is 0 or more, currentDownloadSize is added to the owner's net bytes.
        /// </summary>
        public int totalDownloadSize = -1;


        private bool m_isDestroy;
        /// <summary>
        /// True after OnDestroy has run, or when Unity's overloaded null check reports the
        /// GameObject as destroyed.
        /// </summary>
        public bool isDestroy
        {
            get
            {
                if (m_isDestroy || this.gameObject == null)
                {
                    return true;
                }
                return false;
            }
        }

        protected void Awake()
        {
            // The last copy to wake wins; OnDestroy clears this only if it still points here.
            instance = this;
            if (tip0Text != null)
            {
                tip0Str = tip0Text.text;
            }

            int imgCount = imgUrl.Length;
            // The integer overload excludes the upper bound, giving 0..imgCount-1. The imgCount >
            // 0 check below keeps an empty array from being indexed.
            int currImgIndex = UnityEngine.Random.Range(0, imgCount);

            if (showIcon != null && imgCount > 0)
            {
                // The term's translation is itself used as the key for the localized Texture
                // asset.
                showIcon.texture = LocalizationManager.GetTranslatedObject<Texture> (LocalizationManager.GetTermTranslation ("Cover/loading_" + imgUrl[currImgIndex]));
            }

            showIconMax = imgCount;
            // The method is found by its string name, so renaming showIconTime would silently stop
            // the rotation.
            InvokeRepeating("showIconTime", 0, 1);

            // 在字符串之后添加版本号
            if (txtVersion)
            {
                txtVersion.text = "版本号:" + GameStartConfig.Instance.GameVersion + "(" + GlobalData.I.channelID + ")";
            }
            // 判断下载种类 无 则 不显示
            if (downloadProgress != null)
                downloadProgress.gameObject.SetActive(VersionInit.Instance.versionVo.loadType == VersionEnum.LoadType.On);
            // The progress bar and its background show only when the version data's load type is
            // On.
            if (progressBg != null)
                progressBg.gameObject.SetActive(VersionInit.Instance.versionVo.loadType == VersionEnum.LoadType.On);
        }

        public bool isShowTip2 = true;

        public static UpdateTestingUI instance = null;

        public static event Action onShowHideChanged;

        #region 加载图轮换

        void OnDestroy()
        {
            if (instance == this)
            {
                instance = null;
            }
            m_isDestroy = true;
        }

        /// <summary>
        /// curShowIconIndex starts at 0 rather than at the random index picked in Awake, so the
        /// first rotation always shows imgUrl[1] when there are at least two entries.
        /// </summary>
        private void showIconTime()
        {
            if (showIcon == null)
            {
                return;
            }

            curShowTime--;
            if (curShowTime == 0)
            {
                curShowTime = 5;

                curShowIconIndex++;
                if (curShowIconIndex >= showIconMax)
                {
                    curShowIconIndex = 0;
                }
                showIcon.texture = LocalizationManager.GetTranslatedObject<Texture>(LocalizationManager.GetTermTranslation("Cover/loading_" + imgUrl[curShowIconIndex]));
            }
        }

        #endregion
        #region 对话框点击事件

        /// <summary>
        /// Setting isClick releases the wait loop in WaitClick on its next frame. The static
        /// OnClickYes hook then runs after the owner flag is already true.
        /// </summary>
        public void ClickYes()
        {
            owner.downloadNetworkYes = true;
            isClick = true;

            if (OnClickYes != null)
            {
                OnClickYes();
            }
        }

        /// <summary>
        /// Application.Quit does nothing in the editor, so play continues there. WaitClick then
        /// resumes with downloadNetworkYes false and destroys this UI.
        /// </summary>
        public void ClickCancel()
        {
            owner.downloadNetworkYes = false;
            isClick = true;
            Application.Quit();
        }

        /// <summary>
        /// Explicit implementation so that callers holding an ITestingUI get the host GameObject.
        /// </summary>
        GameObject ITestingUI.gameObject
        {
            get
            {
                return base.gameObject;
            }
        }

        #endregion
        #region 公共方法

        /// <summary>
        /// The child panels are switched off as well, so that reactivating the root later does not
        /// bring back stale panels.
        /// </summary>
        public void HideUI()
        {
            if (this.gameObject.activeSelf)
            {
                this.gameObject.SetActive(false);
            }

            if (tip0 != null && tip0.activeSelf)
            {
                tip0.SetActive(false);
            }

            if (tip1 != null && tip1.activeSelf)
            {
                tip1.SetActive(false);
            }

            if (tip2 != null && tip2.activeSelf)
            {
                tip2.SetActive(false);
            }
        }

        /// <summary>
        /// When downloadNetworkYes is already true, the prompt is skipped entirely. Otherwise the
        /// prompt is shown, and only mobile-data downloads above 10 MB wait for a click; every
        /// other case auto-accepts. The coroutine ends by either resetting the bars or destroying
        /// the UI.
        /// </summary>
        public IEnumerator WaitClick(AssetBundleUpdate owner)
        {
            this.owner = owner;
            if (!this.gameObject.activeInHierarchy)
            {
                this.gameObject.SetActive(true);
            }

            if (tip0 != null && tip0.activeSelf)
            {
                tip0.SetActive(false);
            }

            if (tip2 != null && tip2.activeSelf)
            {
                tip2.SetActive(false);
            }

            if (!owner.downloadNetworkYes)
            {
                if (tip1 != null && !tip1.activeSelf)
                {
                    tip1.SetActive(true);
                    if (onShowHideChanged != null)
                        onShowHideChanged();
                }

                // Only a carrier data connection can block. Wi-Fi and "not reachable" both take
                // the else branch and accept.
                if (Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork)
                {
                    // > 10M 显示2次提示
                    if (owner.newDownloadFromNetworkSize / 1024f / 1024f > 10)
                    {
                        // 当前为运营商网络，是否继续下载

						string info = string.Format(LocalizationManager.GetTranslation("Cover/154"), owner.newDownloadFromNetworkSize / 1024F / 1024F);
                        if (downloadTipInfo != null)
                        {
                            downloadTipInfo.text = info;
                        }
                        if (tm_downloadTipInfo)
                        {
                            tm_downloadTipInfo.text = info;
                        }

                        // Polls at the end of each frame until ClickYes or ClickCancel sets
                        // isClick.
                        while (!isClick)
                        {
                            yield return new WaitForEndOfFrame();
                        }
                    }
                    else
                    {
                        owner.downloadNetworkYes = true;
                    }
                }
                else
                {
                    // AssetBundleUpdate管理  AB下载提示
                    owner.downloadNetworkYes = true;
                }
            }

            // The prompt is always closed here, and tip2 is shown in its place only when
            // isShowTip2 is true.
            if (tip1 != null)
            {
                tip1.SetActive(false);
                if (isShowTip2)
                {
                    tip2.SetActive(true);
                    if (onShowHideChanged != null)
                        onShowHideChanged();
                }
            }

            // Also covers prefabs that have no tip1, where the block above is skipped.
            if (isShowTip2 && tip2 != null)
            {
                tip2.SetActive(true);
            }

            // On accept, both bars restart at 0 for the download that follows. On decline, this
            // object is destroyed and the owner's reference is cleared, so CreateYesUI will build
            // a fresh UI next time.
            if (owner.downloadNetworkYes)
            {
                if (downloadProgress != null)
                {
                    downloadProgress.value = 0;
                }

                if (downloadProgressImage != null)
                {
                    downloadProgressImage.fillAmount = 0;
                }
            }
            else
            {
                Destroy(this.gameObject);
                owner.testingNetAssetUI = null;
            }
        }

        #endregion

        #region 内网更新

        /// <summary>
        /// Labels every tip with term Cover/131 and hides tip1 and tip2. It shows tip0 and the root
        /// only while the owner is still copying. The loop then runs until the owner stops and its
        /// waiting queue is empty.
        /// </summary>
        public IEnumerator DownloadStreamingAsset(AssetBundleUpdate owner)
        {
            if (downloadTip1 != null)
            {
                downloadTip1.text = LocalizationManager.GetTranslation("Cover/131");
            }
            if (tm_downloadTip1 != null)
            {
                tm_downloadTip1.text = LocalizationManager.GetTranslation("Cover/131");
            }
            if (downloadTip2 != null)
            {
                downloadTip2.text = LocalizationManager.GetTranslation("Cover/131");
            }
            if (tm_downloadTip2 != null)
            {
                tm_downloadTip2.text = LocalizationManager.GetTranslation("Cover/131");
            }
            if (tip1 != null && tip1.activeSelf)
            {
                tip1.SetActive(false);
            }
            if (tip2 != null && tip2.activeSelf)
            {
                tip2.SetActive(false);
            }

            if (owner.isInStreamingDoloading)
            {
                if(!tip0.activeSelf)
                {
                     tip0.SetActive(true);
                    if (onShowHideChanged != null)
                        onShowHideChanged();
                }

                if (!this.gameObject.activeSelf)
                {
                    this.gameObject.SetActive(true);
                }
            }
            else
            {
                if(tip0.activeSelf)
                {
                    tip0.SetActive(false);
                }
            }

            while (owner.isInStreamingDoloading || owner.StreamingDownloadWaiting.Count > 0)
            {
                float progressS;
                // With a known byte total, progress is the ratio of bytes. Otherwise it is
                // completed requests over listed sizes, clamped to 0..1; for example, 3 of 12
                // gives 0.25.
                if (totalDownloadSize >= 0)
                {
                    progressS = (owner.streamingCurrentDownloadSize) / (float)totalDownloadSize;
                }
                else
                {
                    progressS = Mathf.Clamp((float)owner.StreamingClompletedDownloadWWWs.Count / (float)owner.StreamingDownloadSize.Count, 0, 1);
                }
                if (tip0Text != null)
                {
                    tip0Text.text = string.Format("{0:f2}%", progressS * 100f);
                }

                // This truncates to two decimals where tip0Text above rounds. For 0.123456, the
                // value 1234 / 100 gives "12.34%", while tip0Text shows "12.35%".
                string info = string.Format("{0:f2}%", ((int)(progressS * 10000f)) / 100F);
                ViewLoadTxt(owner);
                if (downloadInfo != null)
                {
                    downloadInfo.text = info;
                }
                if (tm_downloadInfo != null)
                {
                    tm_downloadInfo.text = info;
                }
                if (downloadProgress != null)
                {
                    downloadProgress.value = progressS;
                }

                if (downloadProgressImage != null)
                {
                    downloadProgressImage.fillAmount = progressS;
                }

                yield return new WaitForEndOfFrame();
            }
        }

        [SerializeField]
        private TextMeshProUGUI txtVersion;

        [SerializeField]
        private TextMeshProUGUI txtPath;

        /// <summary>
        /// While the streaming byte counts differ, the streaming sizes are shown; for example,
        /// 5,242,880 of 10,485,760 bytes shows "5.00M/10.00M". Failing that, net sizes are shown if
        /// a net total exists, and otherwise the text is cleared.
        /// </summary>
        private void ViewLoadTxt(AssetBundleUpdate owner)
        {
            if (txtContent == null)
                return;
            if (owner.streamingCurrentDownloadSize != owner.streamingTotalDownloadSize)
            {
                _streamStr = (owner.streamingCurrentDownloadSize / 1024f / 1024f).ToString("0.00") + "M/" + (owner.streamingTotalDownloadSize / 1024f / 1024f).ToString("0.00") + "M";
                txtContent.text = LocalizationManager.GetTranslation("Cover/131") + "\n" + _streamStr;
            }
            else if (owner.totalNetDownloadSize != 0)
            {
                txtContent.text = LocalizationManager.GetTranslation("Cover/132") + (owner.currentNetDownloadSize / 1024f / 1024f).ToString("0.00") + "M/" + (owner.totalNetDownloadSize / 1024f / 1024f).ToString("0.00") + "M";
            }
            else
            {
                txtContent.text = string.Empty;
            }
        }

        #endregion
        private float lastNetProgress;
        private string _streamStr;
        #region 外网更新

        /// <summary>
        /// Labels tip1 with Cover/128 and clears tip2's text. It always shows tip0, and it raises
        /// onShowHideChanged whenever tip2 was hidden during a download, even if isShowTip2 keeps
        /// tip2 hidden. The loop runs until the owner stops and its queue is empty.
        /// </summary>
        public IEnumerator DownloadNetAsset(AssetBundleUpdate owner)
        {
            if (downloadTip1 != null)
            {
                downloadTip1.text = LocalizationManager.GetTranslation("Cover/128");
            }
            if (tm_downloadTip1 != null)
            {
                tm_downloadTip1.text = LocalizationManager.GetTranslation("Cover/128");
            }
            if (downloadTip2 != null)
            {
                downloadTip2.text = string.Empty;
            }
            if (tm_downloadTip2 != null)
            {
                tm_downloadTip2.text = string.Empty;
            }
           
            if (tip1 != null && tip1.activeSelf)
            {
                tip1.SetActive(false);
            }

            if (tip0 != null && !tip0.activeSelf)
            {
                tip0.SetActive(true);
            }

            if (owner.isInNetDoloading)
            {
                if (tip2 != null && !tip2.activeSelf)
                {
                    if (isShowTip2)
                    {
                        tip2.SetActive(true);
                    }

                    if (onShowHideChanged != null)
                        onShowHideChanged();
                }
            }
            else
            {
                if (tip2 != null && tip2.activeSelf)
                {
                    tip2.SetActive(false);
                }
            }

            while (owner.isInNetDoloading || owner.NetDownloadWaiting.Count > 0)
            {
                float cur;
                float total;
                // For example, currentDownloadSize 2048, owner bytes 1024 and total 8192 give
                // 3072/8192, shown as 37.5% (3K/8K).
                if (totalDownloadSize >= 0)
                {
                    cur = currentDownloadSize + owner.currentNetDownloadSize;
                    total = totalDownloadSize;
                }
                else
                {
                    cur = owner.currentNetDownloadSize;
                    total = owner.totalNetDownloadSize;
                }
				// This percentage comes from cur/total, while tip0Text and the bars use
				// owner.netProgress, so the two readouts can differ.
				string info = string.Format("{0}：{1:f2}% ({2}K/{3}K)", LocalizationManager.GetTranslation("Cover/163"),((int)(cur / total * 10000f)) / 100F,cur/1024f,total/1024f);
                
                if (downloadInfo)
                {
                    downloadInfo.text = info;
                }
                if (tm_downloadInfo)
                {
                    tm_downloadInfo.text = info;
                }

                if (tip0Text != null)
                {
                    tip0Text.text = string.Format("{0:f2}%", owner.netProgress * 100f);
                }

                ViewLoadTxt(owner);

                if (downloadProgress != null)
                {
                    downloadProgress.value = owner.netProgress;
                }

                if (downloadProgressImage != null)
                {
                    downloadProgressImage.fillAmount = owner.netProgress;
                }

                lastNetProgress = owner.netProgress;

                yield return new WaitForEndOfFrame();
            }
        }

        #endregion

        #region 静态创建 UI

        /// <summary>
        /// The returned component belongs to the clone, not to the loaded prefab asset.
        /// </summary>
        public static ITestingUI CreateTestingStreamingAssetUI()
        {
            var prefab = Resources.Load("Load/Prefabs/UpdateTestingStreamingAssetUI") as GameObject;
            prefab = Instantiate(prefab) as GameObject;
            return prefab.GetComponent<UpdateTestingUI>();
        }

        public static ITestingUI CreateTestingNetAssetUI()
        {
            var prefab = Resources.Load("Load/Prefabs/UpdateTestingNetAssetUI") as GameObject;
            prefab = Instantiate(prefab) as GameObject;
            return prefab.GetComponent<UpdateTestingUI>();
        }

        /// <summary>
        /// A null result tells the caller that no confirmation UI should be run.
        /// </summary>
        public static Func<AssetBundleUpdate, IEnumerator> CreateYesDownloadRequestUI(bool downloadYes)
        {
            return downloadYes ? (Func<AssetBundleUpdate, IEnumerator>)CreateYesUI : null;
        }

        /// <summary>
        /// When no UI exists yet, the flag is preset to true so that WaitClick skips the prompt. A
        /// reused UI keeps the owner's current flag and may prompt. WaitClick runs on the owner's
        /// coroutine host and is awaited to completion.
        /// </summary>
        public static IEnumerator CreateYesUI(AssetBundleUpdate update)
        {
            if (update.testingNetAssetUI == null)
            {
                update.downloadNetworkYes = true;
                update.testingNetAssetUI = CreateTestingNetAssetUI();
            }

            yield return update.StartCoroutine(update.testingNetAssetUI.WaitClick(update));
        }

        #endregion

    }
}
