/*
 * Animates an experience bar one frame at a time, from a starting level and experience up to a
 * target level and experience. SetData must be called before Play. The coroutine adds a fixed
 * fraction of the level's total to the experience each frame and reports each step through
 * OnProgress. It raises OnLevelUp each time the bar fills and OnLevelComplete when the target is
 * reached. The same per-level total, _curExpTotal, is used for every level crossed.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class EquipExpProg : MonoBehaviour
{

    public Action<int> OnLevelUp;
    public Action OnLevelComplete;
    public Action<int, int, int> OnProgress;
    /// <summary>
    /// 当前经验
    /// </summary>
    private int _curExp;
    public int _curExpTotal;
    /// <summary>
    /// 目标等级
    /// </summary>
    private int _targetLv;
    /// <summary>
    /// 当前等级
    /// </summary>
    private int _curLv;
    /// <summary>
    /// 目标经验
    /// </summary>
    private int _targetExp;
    /// <summary>
    /// 翻转系数
    /// </summary>
    public float tween = 0.1f;
    /// <summary>
    /// 初始化参数
    /// </summary>
    /// <param name="curLv"></param>
    /// <param name="curExp"></param>
    /// <param name="curExpTotal"></param>
    /// <param name="targetExp"></param>
    /// <param name="targetLv"></param>
    public void SetData(int curLv, int curExp, int curExpTotal, int targetExp, int targetLv)
    {
        _curLv = curLv;
        _curExp = curExp;
        _curExpTotal = curExpTotal;
        _targetExp = targetExp;
        _targetLv = targetLv;
    }
    private bool isAnimiaton;
    /// <summary>
    /// 开始动画
    /// </summary>
    public void Play()
    {
        isAnimiaton = true;
        StartCoroutine(PlayingExp());
    }
    /// <summary>
    /// 动画逻辑
    /// </summary>
    /// <returns></returns>
    private IEnumerator PlayingExp()
    {
        while (true)
        {
            // The step is ceil(total * tween). For example, total 250 with tween 0.1 adds 25 per
            // frame, so a bar that starts empty fills in ten frames.
            int nextExp = _curExp + (int)Math.Ceiling(_curExpTotal * tween);
            if (_curLv < _targetLv)
            {
                // The filled bar is reported with nextExp, which can exceed the total. Experience
                // then restarts at 0, so the overflow is not carried into the next level.
                if (nextExp >= _curExpTotal)
                {
                    _curLv++;
                    //经验条满，当前经验显示为升级后剩余经验
                    if (OnProgress != null)
                    {
                        OnProgress(_curLv, nextExp, _curExpTotal);
                    }
                    if (OnLevelUp != null)
                    {
                        OnLevelUp(_curLv);
                    }
                    _curExp = 0;
                }
                else if (nextExp < _curExpTotal)
                {
                    _curExp = nextExp;
                    //经验条未满，当前经验显示为
                    if (OnProgress != null)
                    {
                        OnProgress(_curLv, _curExp, _curExpTotal);
                    }
                }
            }
            else if (_curLv == _targetLv)
            {
                // At the target level the value is clamped to _targetExp, so the bar stops exactly
                // there instead of overshooting.
                if (nextExp >= _targetExp)
                {
                    _curExp = _targetExp;
                    //经验条满，当前经验显示为升级后剩余经验
                    if (OnProgress != null)
                    {
                        OnProgress(_curLv, _curExp, _curExpTotal);
                    }
                    // The loop exits only inside this check, so the coroutine keeps running while
                    // OnLevelComplete has no handler. When _curLv is above _targetLv, neither
                    // branch runs and it only yields each frame.
                    if (OnLevelComplete != null)
                    {
                        isAnimiaton = false;
                        OnLevelComplete();
                        break;
                    }
                }
                else
                {
                    _curExp = nextExp;
                    //经验条未满，当前经验显示为
                    if (OnProgress != null)
                    {
                        OnProgress(_curLv, _curExp, _curExpTotal);
                    }
                }
            }
            yield return null;
        }
    }
    private void OnDestroy()
    {
        OnLevelUp = null;
        OnLevelComplete = null;
        OnProgress = null;
    }
    public void ToDebug()
    {
        Debug.Log("_curExp:" + _curExp + "     _curExpTotal" + _curExpTotal + "_targetLv" + _targetLv + "     _curLv" + _curLv + "     _targetExp" + _targetExp + "     ");
    }

}
