/*
 * Shows one daily-reward row: a rank bracket and its spar and honor amounts. Assigning vo
 * refreshes the texts from the vo's award row, and OnDestroy detaches that row.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using DB;

/// <summary>
/// 展示每日奖励
/// </summary>
public class LadderInstructionTodayAwardInfo : MonoBehaviour
{
    [SerializeField]
    Text rank;
    [SerializeField]
    Text sparNum;
    [SerializeField]
    Text honorNum;


    LadderInstructionTodayAwardInfoVo _vo;

    /// <summary>
    /// Assigning null keeps the current texts, because uiUpdate skips a null vo.
    /// </summary>
    public LadderInstructionTodayAwardInfoVo vo
    {
        get { return _vo; }
        set
        {
            _vo = value;
            uiUpdate();
        }
    }

    private void uiUpdate()
    {
        if (_vo != null)
        {
            rank.text = getRankText(_vo.data.limitUp, _vo.data.limitDown);
            // Award entry 0 is shown as spar and entry 1 as honor.
            sparNum.text = "x" + Func.Obj2StringNumber(getAwardsNum(0));
            honorNum.text ="x"+Func.Obj2StringNumber(getAwardsNum(1));
        }
    }

    private string getAwardsNum(int index)
    {
       // Returns the text after the first colon of the entry: "2:50" gives "50".
       return _vo.getAwards(index).Split(':')[1];
    }

    private string getRankText(int limitUp, int limitDown)
    {
        // Equal limits give the single-rank text 25020. A range gives 25021 (limitUp only) for the
        // last bracket or 25022 otherwise. limitDown below limitUp returns "errorData".
        int result = (limitDown - limitUp);
        if (result == 0)
        {
            return Language.Get(25020, new string[] { Func.Obj2StringNumber(limitUp) });
        }
        else if (result > 0)
        {
            if (_vo.isLastRank)
            {
                return Language.Get(25021, new string[] { Func.Obj2StringNumber(limitUp) });
            }
            else
            {
                return Language.Get(25022, new string[] { Func.Obj2StringNumber(limitUp), Func.Obj2StringNumber(limitDown) });
            }
        }
        return "errorData";
    }

    /// <summary>
    /// Clears the vo's award row reference before dropping the vo.
    /// </summary>
    void OnDestroy()
    {
        if (_vo != null)
        {
            _vo.remove();
        }
        _vo = null;
    }
}
