/*
 * Drives the highlight marker on a lucky-draw board. SetAwardsData fills the award slots from a
 * comma-separated string and places the marker. Run then advances the marker one slot every 0.025
 * seconds until it reaches a target index, and calls the supplied callback. When IsSkip is set,
 * Run moves the marker straight to the target and completes at once. Run and the repeating Running
 * callback share curIndex, awardsLength and step, so SetAwardsData must run before Run for
 * awardsLength to count the filled slots.
 */
using LitJson;
using M;
using M.Common;
using System;
using UnityEngine;
using UnityEngine.UI;

public class LuckyGameAwardsController : MonoBehaviour
{
    [SerializeField]
    private LuckyGameAward[] listAwards;
    [SerializeField]
    private GameObject selectObj;

    #region Data
    private bool isSkip;

    public bool IsSkip
    {
        get
        {
            return isSkip;
        }

        set
        {
            isSkip = value;
        }
    }

    /// <summary>
    /// Index of the slot the marker is on; it stays -1 until SetCurPosition first runs.
    /// </summary>
    private int curIndex = -1;
    private int awardsLength = -1;

    private bool isRunning;
    public bool IsRunning
    {
        get
        {
            return isRunning;
        }
    }
    private Action OnSkip;
    private Action OnAnimationComplete;
    #endregion

    [SerializeField]
    private AudioClip[] audios;

    public void SkipAnimiation(Action OnSkipComplete)
    {
    }

    int runningIndex = -1;
    int step = -1;

    /// <summary>
    /// Slots beyond the number of comma-separated entries are cleared and are not counted in
    /// awardsLength, so the marker only loops over filled slots. For example, "a,b,c" on eight
    /// slots gives awardsLength 3.
    /// </summary>
    public void SetAwardsData(string awards, int index = -1)
    {
        awardsLength = 0;
        string[] tempData = awards.ToArray(',');
        for (int i = 0; i < listAwards.Length; i++)
        {
            if (i < tempData.Length)
            {
                LuckyGameAwardVo tVo = new LuckyGameAwardVo();
                tVo.awards = tempData[i];
                listAwards[i].Data = tVo;

                awardsLength++;
            }
            else
            {
                listAwards[i].Clear();
            }
        }

        selectObj.SetActive(true);
        SetCurPosition(index);
    }
    private int endIndex = -1;
    public void SetCurPosition(int index = -1)
    {
        // -1 maps to slot 0, and any index at or above the last slot maps to the last slot. For
        // example, with 8 slots an index of 12 becomes 7.
        curIndex = index == -1 ? 0 : index < listAwards.Length - 1 ? index : listAwards.Length - 1;
        selectObj.transform.position = listAwards[curIndex].transform.position;
    }
    public void flagSkip(bool skip)
    {
        isSkip = skip;
    }
    public void SetSkipAction(Action skip)
    {
        OnSkip = skip;
    }
    public void Run(int startIndex, int endIndex, Action OnComplete)
    {

    }
    private void SetRunData(int startIndex, int endIndex)
    {
    }
    public void Run(int endIndex, Action OnComplete)
    {
        OnAnimationComplete = OnComplete;
        isRunning = true;
        if (!isSkip)
        {
            Clear();
            this.endIndex = endIndex;

            // step counts single moves: whole laps plus the distance. With awardsLength 8,
            // curIndex 2 and endIndex 5, distance is 3, so step is 11 or 19 and (2 + 11) mod 8 =
            // 5. With curIndex 5 and endIndex 3, step is 14 and (5 + 14) mod 8 = 3. A distance of
            // 0 gives exactly one lap.
            int distance = endIndex - curIndex;
            if (distance > 0)
            {
                step = UnityEngine.Random.Range(0f, 1f) > 0.5f ? awardsLength + distance : awardsLength * 2 + distance;
            }
            else if (distance == 0)
            {
                step = awardsLength;
            }
            else if (distance < 0)
            {
                step = awardsLength * 2 + distance;
            }
            SoundManager.I.PlayKeySound2D(audios[0]);
            // Running is invoked by its name as a string, so renaming that method breaks the
            // animation; StopRunning cancels it by the same name.
            InvokeRepeating("Running", 0.025f, 0.025f);

        }
        else
        {
            // The skip path completes synchronously, so the callback runs before Run returns.
            SetCurPosition(endIndex);
            if (OnAnimationComplete != null)
            {
                OnAnimationComplete();
            }
            isRunning = false;
        }
    }

    public void Clear()
    {

    }
    /// <summary>
    /// Each tick moves one slot forward and wraps at awardsLength, not at listAwards.Length. Once
    /// step reaches 0, the repetition is cancelled and the callback fires; isRunning is cleared
    /// only after the callback returns.
    /// </summary>
    private void Running()
    {
        if (step > 0)
        {
            int nextIndex = curIndex + 1;
            if (nextIndex >= awardsLength)
            {
                nextIndex = 0;
            }
            SetCurPosition(nextIndex);
            step--;
        }
        else
        {
            StopRunning();
            if (OnAnimationComplete != null)
            {
                OnAnimationComplete();
            }
            isRunning = false;
        }
    }

    public void OnClickBtnClose()
    {

    }
    private void StopRunning()
    {
        if (IsInvoking("Running"))
        {
            CancelInvoke("Running");
        }
    }
    public void Skip(int endIndex, Action OnComplete)
    {

    }
}
