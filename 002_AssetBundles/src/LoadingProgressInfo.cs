/*
 * Tracks the progress of one loading step and reports it to a LoadProgressUI. Progress comes from
 * a Unity scene operation, from a Resources request, or from a custom value that the caller sets.
 * The owner calls Update once per frame, and each call may advance an animated custom value, then
 * invokes onUpdate. Once the normalized progress reaches 1, Update marks the step done and fires
 * onCompleted a single time.
 */
using UnityEngine;
using System;

public class LoadingProgressInfo {

    public enum ProgressType
    {
        None =-1,
        Level ,
        Resources,
        Custom,
        /// <summary>
        /// Server and LoadAssets share Custom's value, so they take every Custom branch below.
        /// </summary>
        Server = Custom,
        LoadAssets = Custom,
    }

    public ProgressType Type;
    public AsyncOperation levelAsync;
    public ResourceRequest resourcesRequest;
    public float CurrentProcress
    {
        get {
            switch(Type)
            {
                case ProgressType.Resources:
                    return resourcesRequest != null ? resourcesRequest.progress : 0;
                case ProgressType.Level:
                    return levelAsync != null ? levelAsync.progress : 0;
                case ProgressType.Custom:
                    // Custom progress is clamped to maxProgress here, but it is normalized against
                    // maxProgress only in Update.
                    return Mathf.Clamp(customProgress,0,maxProgress);
            }
            return 0;

        }
    }

    public float maxProgress = 1;

    public bool isDone { get; private set;}

    public LoadingProgressInfo()
    {
        
    }

    float customProgress = 0;

    public float CustomProgress { get{return customProgress;}}

    /// <summary>
    /// value 设置当前值 to 是否播动画 to的目标值
    /// </summary>
    /// <param name="value"></param>
    public void SetCustomProgress(float value, float to = -1, float time = -1)
    {
        // Max keeps custom progress from moving backwards, so a smaller value is ignored.
        customProgress = Mathf.Max(value, customProgress);

        // A positive target starts an animation from the current value, and time is the number of
        // seconds it should take.
        if (to > 0)
        {
            fromProgress = customProgress;
            targetProgress = to;
            this.time = time;
        }
        else
        {
            // Without a new target, an animation whose target the value has already passed is
            // cancelled.
            if (targetProgress < customProgress)
            {
                fromProgress = -1;
                targetProgress = -1;
                this.time = -1;
            }
        }
    }

    protected float fromProgress = -1;
    protected float targetProgress = -1;
    protected float time = -1;

    public LoadingProgressInfo(ProgressType _type, Action<LoadProgressUI, LoadingProgressInfo> _onCompleted, Action<LoadProgressUI, LoadingProgressInfo> _onUpdate )
    {
        Type = _type;
        onCompleted = _onCompleted;
        onUpdate = _onUpdate;
    }
    public Action<LoadProgressUI, LoadingProgressInfo> onCompleted;
    public Action<LoadProgressUI, LoadingProgressInfo> onUpdate;

    public void Update(LoadProgressUI ui)
    {
        if (!isDone)
        {
            if (Type == ProgressType.Custom)
            {
                if (targetProgress > 0)
                {
                    // Advances at a constant rate of span divided by time: from 0.2 to 0.8 over 2
                    // s moves 0.3 per second, so a 0.1 s frame adds 0.03.
                    float toProgress = customProgress + (targetProgress - fromProgress) / time * Time.deltaTime;
                    customProgress = Mathf.Min(toProgress, targetProgress);
                    if (Mathf.Approximately(customProgress, targetProgress))
                    {
                        fromProgress = -1;
                        targetProgress = -1;
                        time = -1;
                    }
                }
            }

            float value = CurrentProcress;

            if (Type == ProgressType.Custom)
            {
                // Custom is done when the value reaches maxProgress; for example, 5 with a
                // maxProgress of 5 gives 1.
                value = value/maxProgress;
            }
            
            if(onUpdate != null)
            {
                onUpdate(ui,this);
            }
            if(value >= 1)
            {
                isDone = true;
                if(onCompleted != null)
                {
                    onCompleted(ui,this);
                    // Clearing both callbacks makes completion fire once, and nothing is invoked
                    // on later frames.
                    onCompleted = null;
                    onUpdate = null;
                }
            }
        }
    }
}
