using AssetBundles;
using M.Common;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class SceneOpenController : MonoBehaviour
{
    /// <summary>
    /// 加载完成、会跳转场景
    /// </summary>
    public const bool IS_END_LOAD = false;

    /// <summary>
    /// 过场动画
    /// </summary>
    [SerializeField]
    private UnityEngine.Playables.PlayableDirector ani;
    /// <summary>
    /// 进度条滑动 Image 组件
    /// </summary>
    [SerializeField]
    private UISliderController uiSliderController;
    /// <summary>
    /// 下载进度条
    /// </summary>
    [SerializeField]
    protected Image progressBg;
    /// <summary>
    /// 显示下载进度文本
    /// </summary>
    [SerializeField]
    private TextMeshProUGUI uiSliderControllerText;
    /// <summary>
    /// 下载进度条
    /// </summary>
    [SerializeField]
    private GameObject uiSliderControllerObj;
    /// <summary>
    /// 跳过按钮
    /// </summary>
    [SerializeField]
    private Button btnSkip;

    /// <summary>
    /// 背景音乐
    /// </summary>
    [SerializeField]
    private AudioClip sceneopenBg1;
    /// <summary>
    /// 背景音乐
    /// </summary>
    [SerializeField]
    private AudioClip sceneopenBg2;
    /// <summary>
    /// 过场音效
    /// </summary>
    [SerializeField]
    AudioClip[] audioClips;
    /// <summary>
    /// 提示文本
    /// </summary>
    [SerializeField]
    TextMeshProUGUI txtLoadContent;

    bool isPlayEnd;
    bool isDownEnd;
    bool isChangeScene;
    bool isNeedUpdate;

    AssetBundleUpdate assetBundleUpdate;
    float value = 0;
    string _streamStr;

    void Awake()
    {
        UpdateTestingUI.OnClickYes = OnClickYes;
        LogoScript.OnDownloadCompleted += OnDownloadCompleted;
        LoaderUI.Instance.SetLoaderUIShowHide(false);
        PlayAnimationBg1();
        assetBundleUpdate = GameObject.Find("AssetBundleUpdate").GetComponent<AssetBundleUpdateC>().assetBundleUpdate;

        bool isIOSEditor = false;
        bool isActiveSlider = false;
#if UNITY_IPHONE && UNITY_EDITOR
        isIOSEditor = true;
        isActiveSlider = true;
#endif

        btnSkip.gameObject.SetActive(isIOSEditor);
        uiSliderControllerObj.SetActive(isActiveSlider);

        Invoke("CheckSliderActive", 1f);

        if (uiSliderController != null)
            uiSliderController.gameObject.SetActive(VersionInit.Instance.versionVo.loadType == VersionEnum.LoadType.MAIN_SCENE);
        if (progressBg != null)
            progressBg.gameObject.SetActive(VersionInit.Instance.versionVo.loadType == VersionEnum.LoadType.MAIN_SCENE);
    }

    void CheckSliderActive()
    {
        bool isSliderActive = assetBundleUpdate.State != AssetBundleUpdateState.Complete && AppConsts.IsOnlineMode;
        uiSliderControllerObj.SetActive(isSliderActive);
        if (assetBundleUpdate.State == AssetBundleUpdateState.Complete && !isDownEnd)
            OnDownloadCompleted();
    }

    private void OnDownloadCompleted()
    {
        uiSliderControllerObj.SetActive(false);
#if UNITY_IPHONE && !UNITY_EDITOR
        btnSkip.gameObject.SetActive(false);
#else
        btnSkip.gameObject.SetActive(true);
#endif
        LogoScript.OnDownloadCompleted -= OnDownloadCompleted;
        isDownEnd = true;
        if (isPlayEnd && !isChangeScene)
        {
            ChangeScene();
        }
    }

    private void OnClickYes()
    {
        if (UpdateTestingUI.instance != null)
            UpdateTestingUI.instance.isShowTip2 = false;
        isNeedUpdate = true;
        PlayAnimation();
    }

    /// <summary>
    /// 动画结束事件（通过动画关键帧调用！）
    /// </summary>
    public void PlayAnimationEnd()
    {
        isPlayEnd = true;
        if (UpdateTestingUI.instance != null)
            UpdateTestingUI.instance.isShowTip2 = true;
        if (isDownEnd && !isChangeScene)
            ChangeScene();
    }

    /// <summary>
    /// 更换场景
    /// </summary>
    private void ChangeScene()
    {
        isChangeScene = true;

        SocketController.initLoadTip();
        UISceneLoader.Create(new UISceneLoadConfig("Scene_pick_new", true), true);
        gameObject.SetActive(false);
    }

    /// <summary>
    /// 播放过场动画
    /// </summary>
    public void PlayAnimation()
    {
    }

    /// <summary>
    /// 播放开场动画背景音乐1
    /// </summary>
    public void PlayAnimationBg1()
    {
        SoundManager.I.PlayKeySound2D(sceneopenBg1);
    }

    /// <summary>
    /// 播放开场动画背景音乐2
    /// </summary>
    public void PlayAnimationBg2()
    {
        SoundManager.I.PlayKeySound2D(sceneopenBg2);
    }

    /// <summary>
    /// 播放运镜音效
    /// </summary>
    /// <param name="index">音效名称</param>
    public void PlayPointSound(int index)
    {
        switch (index)
        {
            case 101:
                SoundManager.I.PlayKeySound2D(audioClips[0]);
                break;
            case 201:
                SoundManager.I.PlayKeySound2D(audioClips[1]);
                break;
            case 301:
                SoundManager.I.PlayKeySound2D(audioClips[2]);
                break;
            case 401:
                SoundManager.I.PlayKeySound2D(audioClips[3]);
                break;
            case 501:
                SoundManager.I.PlayKeySound2D(audioClips[4]);
                break;
            case 601:
                SoundManager.I.PlayKeySound2D(audioClips[5]);
                SoundManager.I.PlayKeySound2D(audioClips[6]);
                break;
            case 701:
                SoundManager.I.PlayKeySound2D(audioClips[7]);
                break;
            case 801:
                SoundManager.I.PlayKeySound2D(audioClips[8]);
                break;
            case 802:
                SoundManager.I.PlayKeySound2D(audioClips[13]);
                break;
            case 803:
                SoundManager.I.PlayKeySound2D(audioClips[14]);
                break;
            case 804:
                SoundManager.I.PlayKeySound2D(audioClips[15]);
                break;
            case 805:
                SoundManager.I.PlayKeySound2D(audioClips[17]);
                break;
            case 806:
                SoundManager.I.PlayKeySound2D(audioClips[18]);
                break;
            case 901:
                SoundManager.I.PlayKeySound2D(audioClips[10]);
                break;
            case 1001:
                SoundManager.I.PlayKeySound2D(audioClips[9]);
                break;
            case 2001:
                SoundManager.I.PlayKeySound2D(audioClips[11]);
                break;
            case 2002:
                SoundManager.I.PlayKeySound2D(audioClips[16]);
                break;
            case 3001:
                SoundManager.I.PlayKeySound2D(audioClips[12]);
                break;
        }
    }

    /// <summary>
    /// 跳过动画-ios专属
    /// </summary>
    public void OnClickSkip()
    {
        btnSkip.gameObject.SetActive(false);
        ani.Stop();
        PlayAnimationEnd();
    }

    /// <summary>
    /// 显示加载文本
    /// </summary>
    private void ViewLoadTxt()
    {
        if (assetBundleUpdate.streamingCurrentDownloadSize != assetBundleUpdate.streamingTotalDownloadSize)
        {
            _streamStr = (assetBundleUpdate.streamingCurrentDownloadSize / 1024f / 1024f).ToString("0.00") + "M/" + (assetBundleUpdate.streamingTotalDownloadSize / 1024f / 1024f).ToString("0.00") + "M";
            txtLoadContent.text = I2.Loc.LocalizationManager.GetTranslation("Cover/131") + "\n" + _streamStr;
        }
        else if (assetBundleUpdate.totalNetDownloadSize != 0)
        {
            txtLoadContent.text = LanguageCoverData.GetCover(132) + "\n" + (assetBundleUpdate.currentNetDownloadSize / 1024f / 1024f).ToString("0.00") + "M/" + (assetBundleUpdate.totalNetDownloadSize / 1024f / 1024f).ToString("0.00") + "M";
        }
        else
        {
            txtLoadContent.text = string.Empty;
        }
    }

    void Update()
    {
        ViewLoadTxt();

        value = Mathf.Clamp((float)(assetBundleUpdate.currentNetDownloadSize + assetBundleUpdate.streamingCurrentDownloadSize) / (assetBundleUpdate.streamingTotalDownloadSize + (assetBundleUpdate.totalNetDownloadSize == 0 ? AssetBundleUpdate.firstNetSize : assetBundleUpdate.totalNetDownloadSize)), 0f, 1f);
        uiSliderController.fillAmount = value;
        uiSliderControllerText.text = (value * 100f).ToString("f1") + "%" + _streamStr;

#if UNITY_IPHONE && !UNITY_EDITOR
        if (assetBundleUpdate.State > AssetBundleUpdateState.DownloadingPre)
        {
            btnSkip.gameObject.SetActive(true);
        }
#endif
    }

    void OnDestroy()
    {
        UpdateTestingUI.OnClickYes = null;
    }
}
