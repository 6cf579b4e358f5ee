/*
 * A loading panel that merges the progress of a list of LoadingProgressInfo handles into one bar
 * and one text. Callers add handles through AddHandle, or through Begin and EndBegin for a small
 * placeholder, then call StartProgress. StartProgress runs IEHandleProgress on the LoadManager
 * singleton. Once per frame the coroutine sums the handles, updates the bar, and fires onUpdate;
 * at exactly 1 it fires onCompleted once. It then clears the handles, resets its flags, and hides
 * the panel, either at once or after timeForClosingUI. The static isShowLoad and loadTip are
 * shared by every instance.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using I2.Loc;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class LoadProgressUI : MonoBehaviour
{
    public Action<LoadProgressUI, float> onUpdate;
    public Action<LoadProgressUI> onCompleted;
    public bool activeEndLoad;
    public float timeForClosingUI;
    protected float startProgressTime;

    [SerializeField]
    protected UISliderController Progress;
    [SerializeField]
    protected Image progressBg;
    [SerializeField]
    protected Image Background;
    [SerializeField]
    protected TextMeshProUGUI txtPro;
    [SerializeField]
    protected TextMeshProUGUI txtContent;
    [SerializeField]
    protected Sprite[] loadingObj;
    [SerializeField]
    protected RawImage showIcon;
    [SerializeField]
    protected string[] defaultImgUrl;

    protected string imgUrl;
    public static string[] loadTip;
    protected string loadInfo;
    /// <summary>
    /// Seconds of real time before the loop shows the panel; the parameterless StartProgress passes
    /// -1, so the panel shows on the first pass.
    /// </summary>
    protected float uiDelay = 0.5f;
    public List<LoadingProgressInfo> progressHandlesList = new List<LoadingProgressInfo>();

    /// <summary>
    /// While false, OnEnable deactivates the panel again, including the loop's own activation; the
    /// end of every coroutine sets it back to true.
    /// </summary>
    public static bool isShowLoad = true;

    protected bool begin { get; set; }

    protected bool endBegin { get; set; }

    /// <summary>
    /// True from EndBegin until the next Begin.
    /// </summary>
    public bool IsEnd
    {
        get { return endBegin; }
    }

    protected bool isInIEHandleProgress { get; set; }

    /// <summary>
    /// Measured with realtimeSinceStartup, so Time.timeScale does not affect it; reads 0 when no
    /// coroutine is running.
    /// </summary>
    public float ProgressTime
    {
        get
        {
            if (isInIEHandleProgress)
            {
                return Time.realtimeSinceStartup - startProgressTime;
            }
            return 0f;
        }
    }

    protected bool cancel { get; set; }

    private void Awake()
    {
        // The same loadType test in SetCurrentProgress chooses between a percentage and a fixed
        // text.
        bool showProgress = VersionInit.Instance.versionVo.loadType == VersionEnum.LoadType.On;
        if (Progress != null)
        {
            Progress.gameObject.SetActive(showProgress);
        }
        if (progressBg != null)
        {
            progressBg.gameObject.SetActive(showProgress);
        }
    }

    public void SetIconImg(string url)
    {
        if (string.IsNullOrEmpty(url))
        {
            return;
        }
        if (showIcon == null)
        {
            return;
        }
        // The term key is translated first, and that translation then names the Texture asset;
        // imgUrl is kept so that OnEnable skips its random default.
        showIcon.texture = LocalizationManager.GetTranslatedObject<Texture>(LocalizationManager.GetTermTranslation("Cover/loading_" + url));
        imgUrl = url;
    }

    public void SetLoadInfo(string info)
    {
        if (string.IsNullOrEmpty(info))
        {
            return;
        }
        if (txtContent == null)
        {
            return;
        }
        txtContent.text = info;
        loadInfo = info;
    }

    /// <summary>
    /// Clearing these means an icon or text set by SetIconImg or SetLoadInfo lasts only until the
    /// next disable, after which OnEnable picks random ones again.
    /// </summary>
    protected virtual void OnDisable()
    {
        imgUrl = null;
        loadInfo = null;
    }

    protected virtual void OnEnable()
    {
        if (showIcon != null && defaultImgUrl != null && defaultImgUrl.Length > 0)
        {
            int imgIndex = UnityEngine.Random.Range(0, defaultImgUrl.Length);
            if (string.IsNullOrEmpty(imgUrl))
            {
                showIcon.texture = LocalizationManager.GetTranslatedObject<Texture>(LocalizationManager.GetTermTranslation("Cover/loading_" + defaultImgUrl[imgIndex]));
            }
        }
        if (txtContent != null)
        {
            string tip = string.Empty;
            if (loadTip != null && loadTip.Length > 0)
            {
                int tipIndex = UnityEngine.Random.Range(0, loadTip.Length);
                tip = loadTip[tipIndex];
            }
            if (string.IsNullOrEmpty(loadInfo))
            {
                txtContent.text = tip;
            }
        }
        if (!isShowLoad)
        {
            gameObject.SetActive(false);
        }
    }

    public bool StartProgress()
    {
        return StartProgress(-1f);
    }

    public bool StartProgress(float _uiDelay)
    {
        return StartProgress(null, null, _uiDelay);
    }

    public bool StartProgress(Action<LoadProgressUI, float> _onUpdate, Action<LoadProgressUI> _onCompleted, float _uiDelay)
    {
        uiDelay = _uiDelay;
        if (isInIEHandleProgress)
        {
            return false;
        }
        // Running on LoadManager lets the coroutine run while this object is inactive, which it
        // needs because the loop activates the object itself.
        M.BaseISingleton<LoadManager>.I.StartCoroutine(IEHandleProgress(_onUpdate, _onCompleted));
        // The coroutine runs synchronously up to its first yield, so this is true once the loop
        // waits for a frame. It is false when the loop ended at once, for example with an empty
        // handle list.
        return isInIEHandleProgress;
    }

    protected virtual IEnumerator IEHandleProgress(Action<LoadProgressUI, float> _onUpdate, Action<LoadProgressUI> _onCompleted)
    {
        if (isInIEHandleProgress)
        {
            yield break;
        }
        onUpdate = _onUpdate;
        onCompleted = _onCompleted;
        isInIEHandleProgress = true;
        startProgressTime = Time.realtimeSinceStartup;
        // With no handles the loop is skipped and cleanup runs straight away, without onCompleted.
        if (progressHandlesList.Count <= 0)
        {
            cancel = true;
        }
        while (!cancel)
        {
            if (ProgressTime >= uiDelay && !gameObject.activeSelf)
            {
                gameObject.SetActive(true);
            }
            // Custom handles weigh their maxProgress and all others weigh 1. For example, two
            // plain handles at 0.5 and 1 plus Begin's placeholder at 0 give 1.5 / 2.00001 ≈ 0.75.
            float total = 0f;
            float current = 0f;
            foreach (LoadingProgressInfo info in progressHandlesList)
            {
                if (info.Type != LoadingProgressInfo.ProgressType.Custom)
                {
                    total++;
                }
                else
                {
                    total += info.maxProgress;
                }
                // Progress is read before Update, so each pass shows the values from the previous
                // update.
                current += info.CurrentProcress;
                info.Update(this);
            }
            // Reached only when every handle is Custom with a maxProgress of 0.
            if (total == 0f)
            {
                break;
            }
            float _pro = Mathf.Clamp(current / total, 0f, 1f);
            SetCurrentProgress(_pro);
            if (onUpdate != null)
            {
                onUpdate(this, _pro);
            }
            // Clamping turns any current at or above total into exactly 1, which is what this test
            // needs.
            if (_pro == 1f)
            {
                if (onCompleted != null)
                {
                    onCompleted(this);
                    onCompleted = null;
                }
                onUpdate = null;
                break;
            }
            yield return new WaitForEndOfFrame();
        }
        // Cancel and normal completion both end here, but only completion calls onCompleted.
        progressHandlesList.Clear();
        cancel = false;
        isInIEHandleProgress = false;
        isShowLoad = true;
        if (gameObject.activeSelf)
        {
            if (timeForClosingUI == 0f)
            {
                gameObject.SetActive(false);
            }
            else
            {
                // Invoked by name, so renaming UnActive breaks the delayed close.
                Invoke("UnActive", timeForClosingUI);
            }
        }
        onUpdate = null;
        onCompleted = null;
    }

    protected void UnActive()
    {
        gameObject.SetActive(false);
        // The delay applies to one close only, so it must be set again before each run.
        timeForClosingUI = 0f;
    }

    public LoadingProgressInfo AddHandle(LoadingProgressInfo.ProgressType _type, Action<LoadProgressUI, LoadingProgressInfo> _onUpdate = null, Action<LoadProgressUI, LoadingProgressInfo> _onCompleted = null, float maxProgress = 1f)
    {
        LoadingProgressInfo info = new LoadingProgressInfo(_type, _onCompleted, _onUpdate);
        info.maxProgress = maxProgress;
        progressHandlesList.Add(info);
        return info;
    }

    /// <summary>
    /// Clears any earlier handles, so handles added before Begin are dropped; the placeholder
    /// always sits at index 0.
    /// </summary>
    public void Begin()
    {
        if (!begin)
        {
            begin = true;
            endBegin = false;
            progressHandlesList.Clear();
            progressHandlesList.Add(new LoadingProgressInfo(LoadingProgressInfo.ProgressType.Custom, null, null));
            // A weight of 1e-05 keeps the list non-empty while barely changing the ratio.
            progressHandlesList[0].maxProgress = 1e-05f;
        }
    }

    public void EndBegin()
    {
        EndBegin(null);
    }

    public void EndBegin(Transform _parent = null)
    {
        // Acts once per Begin; a second call, or a call without Begin, does nothing.
        if (begin && !endBegin)
        {
            begin = false;
            endBegin = true;
            if (progressHandlesList.Count > 0)
            {
                // Hands the placeholder 1e-05, the same value as its maxProgress.
                progressHandlesList[0].SetCustomProgress(1e-05f, -1f, -1f);
            }
            if (_parent != null)
            {
                transform.SetParent(_parent);
            }
        }
    }

    public void Cancel()
    {
        // The loop reads the flag at the start of its next pass, so at most one more frame of
        // updates runs.
        if (isInIEHandleProgress)
        {
            cancel = true;
        }
    }

    public virtual void SetCurrentProgress(float progress)
    {
        Progress.fillAmount = Mathf.Clamp(progress, 0f, 1f);
        if (txtPro != null)
        {
            if (VersionInit.Instance.versionVo.loadType == VersionEnum.LoadType.On)
            {
                // For example, 0.456 becomes "46%", which is inserted into the translated
                // Cover/168 format.
                string percent = (progress * 100f).ToString("0") + "%";
                string format = LocalizationManager.GetTranslation("Cover/168");
                txtPro.text = string.Format(format, percent);
            }
            else
            {
                txtPro.text = LocalizationManager.GetTranslation("Cover/170");
            }
        }
    }

    public void LoaderEndLoginOut()
    {
        if (endBegin)
        {
            // Only after EndBegin, the cover scene is loaded.
            LoadManager.LoadLevelAsync(DataConfig.coverName, null);
        }
    }

    public void SetBackground(string name)
    {
        M_SetBackground(name);
    }

    protected void M_SetBackground(string name)
    {
        // Looks under Resources/Load; a missing sprite gives null, which clears the background.
        Sprite sprite = Resources.Load<Sprite>("Load/" + name);
        M_SetBackground(sprite);
    }

    protected void SetBackground(Sprite sprite)
    {
        M_SetBackground(sprite);
    }

    protected void M_SetBackground(Sprite sprite)
    {
        Background.sprite = sprite;
    }

    public void SetActive(bool ac, float progress = -1f)
    {
        gameObject.SetActive(ac);
        // -1 is the sentinel that leaves the bar unchanged.
        if (progress != -1f)
        {
            SetCurrentProgress(progress);
        }
    }
}
