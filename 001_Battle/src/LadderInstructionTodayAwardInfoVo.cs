/*
 * Wraps one base_ladder_awards row for a reward cell, splits its day field into award entries, and
 * marks whether the row is the last bracket.
 */
using UnityEngine;
using LitJson;
using System;
using DB;

public class LadderInstructionTodayAwardInfoVo{

    Base_ladder_awards _data;
    public bool isLastRank = false;


    public Base_ladder_awards data
    {
        get { return _data; }
        set { _data = value; }
    }

    /// <summary>
    /// Splits the day field on commas and returns the entry at index. An index past the end returns
    /// "error index"; with no row it returns an empty string.
    /// </summary>
    public string getAwards(int index)
    {
        if(_data != null)
        {
            string[] ss = _data.day.Split(',');
            if(index < ss.Length)
            {
                return ss[index];
            }
            else
            {
                return "error index";
            }
        }
        return string.Empty;
    }

    /// <summary>
    /// Drops the award row, so getAwards then returns an empty string.
    /// </summary>
    internal void remove()
    {
        _data = null;
    }
}
