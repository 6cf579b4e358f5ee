/*
 * Plays a single card-draw reveal on an Animator and shows the drawn award in a reused CommonCell.
 * Play stores the award strings and picks the animator state by type: 0 selects one state, and any
 * other value selects another. It then resets the buttons to skip-only and starts that state from
 * time zero. Update polls layer 0 and calls the completion callback with the state name, award and
 * sameAward once that state's normalized time reaches 1. Skipping hands off to AnimationSkip for
 * type 0. For other types it jumps to a separate state and shows the again and back buttons. Stop
 * and OnDestroy clear the callback to end polling.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class CardDrawAnimationController : MonoBehaviour
{
    public System.Action<string> OnAnimationComplete;
    [SerializeField]
    Animator animator;
    [SerializeField]
    Transform tranCommonCell;
    [SerializeField]
    Canvas canV;
    CommonCell cell;
    string _award;
    public System.Action OnClickSingleFunc;
    System.Action<string, string, string> AnimationComplete;
    public System.Action<string, string> AnimationSkip;
    public System.Action OnClickBack;
    string _currentStatus;
    string _sameWard;

    [SerializeField]
    Button btn_skip;
    [SerializeField]
    Button btn_again;
    [SerializeField]
    Button btn_back;

    int curType = 0;

    void Awake()
    {

    }
    // Start is called before the first frame update
    void Start()
    {
        canV.enabled = true;
    }

    // Update is called once per frame
    void Update()
    {
        // Without a completion callback there is nothing to report, so polling is skipped until
        // Play assigns one.
        if (AnimationComplete == null)
        {
            return;
        }

        if (animator != null)
        {
            var currentPlayBackTime = animator.GetCurrentAnimatorStateInfo(0);
            // IsName keeps the check tied to the current state, so after Stop switches to Idle
            // nothing is reported. Nothing here clears the callback after it fires, so it runs on
            // every frame while this condition holds, unless the callback itself calls Stop or
            // Play.
            if (currentPlayBackTime.IsName(_currentStatus) && currentPlayBackTime.normalizedTime >= 1)
            {
                AnimationComplete(_currentStatus, _award, _sameWard);
            }
        }
    }
    public void Play(string award, string sameAward)
    {
        Play(award, sameAward, null,0);
    }

    public void Play(string award, string sameAward, Action<string, string, string> onComplete,int type=0)
	{
        _award = award;
        _sameWard = sameAward;
        // The cell is created once under tranCommonCell and reused by every later Play.
        if (cell == null)
        {
            cell = CommonCell.Create(tranCommonCell);
        }
        CommonCellData commondata = new CommonCellData(_award);
        commondata.hideLv = true;
        cell.Data = commondata;
        this.animator.enabled = true;
        curType = type;
        if (curType == 0)
        {
            _currentStatus = "ChouZB 1";
        }
        else
        {
            _currentStatus = "ChouTJ_Only";
        }
        SetButtonStart();
        this.animator.Play(_currentStatus, 0, 0);
        AnimationComplete = onComplete;
    }

    public void SetButtonStart()
    {
        btn_skip.gameObject.SetActive(true);
        btn_again.gameObject.SetActive(false);
        btn_back.gameObject.SetActive(false);
    }
    public void SetButtonEnd()
    {
        btn_skip.gameObject.SetActive(false);
        btn_again.gameObject.SetActive(true);
        btn_back.gameObject.SetActive(true);
    }
    public void Stop()
    {
        _currentStatus = "Idle";
        animator.Play(_currentStatus);
        AnimationComplete = null;
    }
    private void OnDestroy()
    {
        AnimationComplete = null;
        OnClickSingleFunc = null;
        OnClickBack = null;
    }

    public void OnClickBtnSkip()
    {
        if (curType == 0)
        {
            if (AnimationSkip != null)
            {
                AnimationSkip(_award, _sameWard);
            }
        }
        else
        {
            // Changing _currentStatus also retargets Update's polling, so completion is now
            // reported when the jump state finishes.
            _currentStatus = "ChouTJ_Jump";
            animator.Play(_currentStatus, 0, 0);
            SetButtonEnd();
        }
    }

    public void OnClickBtnBack()
    {
        gameObject.SetActive(false);
        // Asks DataPort.redMessage to update the entry named "all". This happens after the view is
        // hidden and before the back callback runs.
        DataPort.redMessage.UpdateMessageByName("all");
        if (OnClickBack != null)
        {
            OnClickBack();
        }
    }

    public void OnClickBtnAgain()
    {
        if (OnClickSingleFunc != null)
        {
            OnClickSingleFunc();
        }
    }
}
