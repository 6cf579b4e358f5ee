/*
 * Drives a loading screen that merges weighted progress handles into one 0–1 value, shows it on a
 * slider and in localized text, and cycles localized cover images. Callers call Begin, register
 * handles with AddHandle, then StartProgress, whose coroutine each frame sums handle weights and
 * progress, ticks each handle, and reveals the content after uiDelay. When the merged value
 * reaches 1, or there are no handles or the total weight is zero, it fires the completion
 * callback, clears the handles and hides the content at once or after timeForClosingUI. EndBegin
 * releases a placeholder handle that Begin adds to hold completion back.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System;
using I2.Loc;

public class LoadingBgController : MonoBehaviour
{

    /// <summary>
    /// When false, OnEnable hides the content; the progress coroutine sets it back to true whenever
    /// it finishes.
    /// </summary>
    public static bool isShowLoad = true;
    private static LoadingBgController _instance;
    public static LoadingBgController Instance
    {
        get
        {
            // Unity's bool check treats a destroyed instance as missing, so a fresh copy of the
            // prefab is created from Resources.
            if (!_instance)
            {
                GameObject curPrefab = Resources.Load<GameObject>("Load/Prefabs/" + "LoadingBg");
                var GO = GameObject.Instantiate(curPrefab);
                _instance = GO.GetComponent<LoadingBgController>();
            }
            return _instance;
        }
    }

    #region 进度对象操作

    /// <summary>
    /// The begin and endBegin flags make repeated Begin or EndBegin calls no-ops until the other
    /// one runs.
    /// </summary>
    private bool begin { get; set; }
    private bool endBegin { get; set; }
    public List<LoadingBgControllerInfo> progressHandlesList = new List<LoadingBgControllerInfo>();


    //=======================开始进度处理=======================

    [SerializeField] private UISliderController Progress;
    [SerializeField] protected Image progressBg;
    [SerializeField] private TextMeshProUGUI txtPro;
    [SerializeField] private GameObject content;
    [SerializeField] private Sprite[] loadingObj;
    private bool isInIEHandleProgress { get; set; }

    /// <summary>
    /// Real time is used, so the UI delay is not affected by Time.timeScale.
    /// </summary>
    private float startProgressTime;

    /// <summary>
    /// 从进度开始到现在的时间
    /// </summary>
    public float ProgressTime
    {
        get
        {
            if (isInIEHandleProgress)
                return Time.realtimeSinceStartup - startProgressTime;
            return 0;
        }
    }

    private bool cancel { get; set; }

    public bool StartProgress()
    {

        return StartProgress(0);
    }
    public bool StartProgress(float _uiDelay)
    {
        return StartProgress(null, null, _uiDelay);
    }

    public bool StartProgress(System.Action<LoadingBgController, float> _onUpdate, System.Action<LoadingBgController> _onCompleted, float _uiDelay)
    {
        // The delay is stored even when a run is already active and false is returned, and the
        // running loop reads it every frame.
        uiDelay = _uiDelay;
        if (isInIEHandleProgress)
            return false;

        StartCoroutine(IEHandleProgress(_onUpdate, _onCompleted));

        // StartCoroutine runs the loop up to its first yield, so this is false when the run ended
        // at once, e.g. with no handles, zero total weight or progress already at 1.
        return isInIEHandleProgress;
    }

    [SerializeField]
    protected string[] imgUrl = new string[] { "loading1", "loading2", "loading3", "loading4" };

    private float uiDelay = 0.5f;
    private void Awake()
    {
        content.SetActive(false);

        int index = imgUrl.Length;
        // Picks a random starting cover from imgUrl.
        int ran = UnityEngine.Random.Range(0, index);

        if (showIcon != null && index > 0)
        {
            showIcon.texture = LocalizationManager.GetTranslatedObject<Texture>(LocalizationManager.GetTermTranslation("Cover/loading_" + imgUrl[ran]));
        }
        showIconMax = index;
        // Calls showIconTime every second, starting immediately.
        InvokeRepeating("showIconTime", 0, 1.0f);

        if (Progress != null)
        {
            // The slider and its background are shown only when loadType is On.
            Progress.gameObject.SetActive(VersionInit.Instance.versionVo.loadType == VersionEnum.LoadType.On);
        }

        if (progressBg != null)
        {
            progressBg.gameObject.SetActive(VersionInit.Instance.versionVo.loadType == VersionEnum.LoadType.On);
        }


    }

    private int curShowIconIndex;
    private int showIconMax;

    [SerializeField] private RawImage showIcon;
    /// <summary>
    /// Seconds left before the next cover switch; with the one-second repeat the image changes
    /// every 5 seconds.
    /// </summary>
    private int curShowTime = 5;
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


    private IEnumerator IEHandleProgress(System.Action<LoadingBgController, float> _onUpdate, System.Action<LoadingBgController> _onCompleted)
    {
        if (isInIEHandleProgress)
            yield break;
        onUpdate = _onUpdate;
        onCompleted = _onCompleted;
        isInIEHandleProgress = true;
        startProgressTime = Time.realtimeSinceStartup;
        // No handles means the loop is skipped and cleanup runs immediately.
        if (progressHandlesList.Count <= 0)
            cancel = true;
        while (!cancel)
        {
            // The content appears only after uiDelay seconds, so short loads never show it.
            if (ProgressTime > uiDelay)
            {
                //显示ui
                if (!content.activeSelf)
                {
                    content.SetActive(true);
                }
            }

            float total = 0, current = 0;
            // Each handle's progress is capped at its weight; e.g. weights 1 and 3 with progress
            // 0.5 and 1.5 give 2 / 4 = 0.5.
            foreach (var item in progressHandlesList)
            {
                total += item.maxProgress;
                current += item.CurrentProcress;
                // Progress is read before the handle's callback runs, so changes made in the
                // callback show up on the next frame.
                item.Update(this);
            }
            // A zero total would divide by zero; the loop ends without calling the completion
            // callbacks.
            if (total == 0)
            {
                break;
            }
            var _pro = Mathf.Clamp(current / total, 0, 1);
            SetCurrentProgress(_pro);

            if (this.onUpdate != null)
                this.onUpdate(this, _pro);
            // Clamp returns exactly 1 once current reaches total, so this equality test is
            // reached.
            if (_pro == 1)
            {
                if (this.onCompleted != null)
                {
                    this.onCompleted(this);
                    // Cleared so the callback fires only once per run.
                    this.onCompleted = null;
                }
                this.onUpdate = null;

                break;
            }
            yield return null;
        }
        // Handles are dropped after each run, so they must be added again before the next
        // StartProgress.
        progressHandlesList.Clear();
        cancel = false;
        isInIEHandleProgress = false;
        //定时关闭UI
        isShowLoad = true;

        
        if (content.activeSelf)
        {
            // A zero timeForClosingUI hides the content at once; otherwise UnActive runs after
            // that many seconds.
            if (timeForClosingUI == 0)
            {
                content.SetActive(false);
            }
            else
            {
                Invoke("UnActive", timeForClosingUI);
            }
        }
    }

    private void UnActive()
    {
        content.SetActive(false);
    }

    //=======================结束进度处理=======================

    public void SetCurrentProgress(float progress)
    {
        Progress.fillAmount = (Mathf.Clamp(progress, 0, 1));
        if (txtPro != null)
        {
            if (VersionInit.Instance.versionVo.loadType == VersionEnum.LoadType.On)
            {
                // Rounded to a whole percent, e.g. 0.456 becomes "46%", then inserted into the
                // localized format string.
                string progressStr = (progress * 100).ToString("0") + "%";

                var value = I2.Loc.LocalizationManager.GetTranslation("Cover/168");
                txtPro.text = string.Format(value, progressStr);
            }
            else
            {
                // With loading type off, a fixed localized text with no percentage is shown.
                txtPro.text = I2.Loc.LocalizationManager.GetTranslation("Cover/170");

            }
        }
    }

    /// <summary>
    /// 刷新进度
    /// </summary>
    public LoadingBgControllerInfo AddHandle(System.Action<LoadingBgController, LoadingBgControllerInfo> _onUpdate, System.Action<LoadingBgController, LoadingBgControllerInfo> _onCompleted, float maxProgress = 1)
    {
        // The returned handle is how the caller reports progress, by setting customProgress up to
        // maxProgress.
        var item = new LoadingBgControllerInfo(_onCompleted, _onUpdate);
        item.maxProgress = maxProgress;
        progressHandlesList.Add(item);
        return item;
    }

    /// <summary>
    /// 进度操作开始
    /// </summary>
    public void Begin()
    {
        // Begin clears the list, so it must be called before AddHandle or earlier handles are
        // lost.
        if (!begin)
        {
            begin = true;
            endBegin = false;
            //开始时清理进度
            progressHandlesList.Clear();
            progressHandlesList.Add(new LoadingBgControllerInfo(null, null));
            // This tiny-weight placeholder keeps the total below 1 until EndBegin; e.g. one
            // finished handle of weight 1 gives 1 / 1.00001, about 0.99999.
            progressHandlesList[0].maxProgress = 0.00001f;
        }
    }

    /// <summary>
    /// 标记进度操作结束
    /// </summary>
    public void EndBegin()
    {
        if (begin && !endBegin)
        {
            begin = false;
            endBegin = true;
            if (progressHandlesList.Count > 0)
                progressHandlesList[0].customProgress = 0.00001f;
        }
    }
    #endregion

    void OnEnable()
    {
        if (!isShowLoad)
            content.SetActive(false);

    }

    /// <summary>
    /// Overwritten by each StartProgress run and cleared when progress completes.
    /// </summary>
    public System.Action<LoadingBgController, float> onUpdate;
    public System.Action<LoadingBgController> onCompleted;

    /// <summary>
    /// 完成操作后 等待的关闭的时间 默认不开启
    /// </summary>
    public float timeForClosingUI = 0;
}


/// <summary>
/// One weighted part of the loading progress, with its own update and completion callbacks.
/// </summary>
public class LoadingBgControllerInfo
{
    public AsyncOperation levelAsync;
    public ResourceRequest resourcesRequest;
    /// <summary>
    /// 自定义进度 0~1
    /// </summary>
    public float customProgress;
    /// <summary>
    /// Called once when the handle finishes, then cleared together with onUpdate.
    /// </summary>
    public System.Action<LoadingBgController, LoadingBgControllerInfo> onCompleted;
    public System.Action<LoadingBgController, LoadingBgControllerInfo> onUpdate;
    /// <summary>
    /// 最大进度 默认为1
    /// </summary>
    public float maxProgress = 1;


    /// <summary>
    /// Clamps customProgress to between 0 and the weight, e.g. weight 2 with customProgress 3
    /// reports 2.
    /// </summary>
    public float CurrentProcress
    {
        get
        {
            return Mathf.Clamp(customProgress, 0, maxProgress);
        }
    }

    /// <summary>
    /// 百分比的进度为1时完成
    /// </summary>
    public bool isDone { get; private set; }

    public LoadingBgControllerInfo()
    {
    }

    public LoadingBgControllerInfo(System.Action<LoadingBgController, LoadingBgControllerInfo> _onCompleted, System.Action<LoadingBgController, LoadingBgControllerInfo> _onUpdate)
    {
        this.onCompleted = _onCompleted;
        this.onUpdate = _onUpdate;
    }

    public void Update(LoadingBgController ui)
    {
        if (!isDone)
        {
            // Captured before onUpdate runs, so a finishing value set inside the callback
            // completes the handle only on the next Update.
            var p = CurrentProcress;
            if (this.onUpdate != null)
                this.onUpdate(ui, this);
            // isDone needs p >= maxProgress, so a handle completes when its own fraction reaches
            // 1, whatever its weight.
            if (p >= maxProgress)
            {
                isDone = true;
                if (this.onCompleted != null)
                {
                    this.onCompleted(ui, this);
                    // onUpdate is cleared only when onCompleted was set; otherwise isDone alone
                    // stops further callbacks.
                    this.onCompleted = null;
                    this.onUpdate = null;
                }
            }
        }
    }



}
