/*
 * Keeps an equipped-pet skill's target and its raw "vdata" JSON array. The first read of ListData
 * turns each entry of that array into a Base_equippet_skillInfoData. Each entry reads its base
 * value, display types and algorithm flag from JSON. In GetValue it either returns the raw value
 * or scales it by level through Formula.Formula_PROP_SKILL_INFO, then caches the result. The lv
 * given to the constructor is shared by every entry, and SetData must have supplied vdata before
 * ListData is first read.
 */
using System;
using System.Collections.Generic;
using LitJson;
using SimpleSQL;
using UnityEngine;

/// <summary>
/// 精灵装备技能信息
/// </summary>
public class Base_equippet_skillInfo
{
    /// <summary>
    /// Stays 0 when "target" is absent. SetData does not reset it, so a later SetData without
    /// "target" keeps the earlier value.
    /// </summary>
    private int target;
    private JsonData vdata;
    private List<Base_equippet_skillInfoData> listData;

    private int lv;

    public Base_equippet_skillInfo()
    {

    }

	public Base_equippet_skillInfo(JsonData jdata,int lv)
    {
        SetData(jdata);
        this.lv = lv;
    }

    public void SetData(JsonData jdata)
    {
        // Clearing listData makes the next ListData read rebuild the list from the new vdata.
        listData = null;
        vdata = null;
        if (jdata.Keys.Contains("target"))
        {
            target = (int)jdata["target"];
        }

        if (jdata.Keys.Contains("vdata"))
        {
            vdata = jdata["vdata"];
        }
    }

	public List<Base_equippet_skillInfoData> ListData
    {
        get
        {
            if (listData == null)
            {
				listData = new List<Base_equippet_skillInfoData>();
                if (vdata != null)
                {
                    // maxLv is read from game config once per build and passed unchanged to every
                    // entry.
                    int maxLv = DataPort.gameConfig.GetIntValue(GameConfigName.SKILL_LV_DATA, 3);
                    for (int i = 0; i < vdata.Count; ++i)
                    {
						var jd = vdata[i];
                        // Every entry is built at this.lv.
                        var eshd = new Base_equippet_skillInfoData(jd, lv, maxLv);
						listData.Add(eshd);
                    }
                }
            }
            return listData;
        }
    }

    /// <summary>
    /// Gets the value.
    /// </summary>
    /// <returns>The float data.</returns>
    /// <param name="index">Index.</param>
    public float GetFloatData(int index) {
        float value = 0;
        // An index at or past Count returns 0. A negative index is not caught and throws
        // ArgumentOutOfRangeException from the list indexer.
        if (index < ListData.Count)
        {
            value = ListData[index].GetValue();
        }
        return value;
    }
}

public class Base_equippet_skillInfoData
{
    /// <summary>
    /// float.MaxValue marks "not computed yet", so a real result equal to float.MaxValue would be
    /// recomputed on every call.
    /// </summary>
    private float _value = float.MaxValue;

    public int useAlg;
    /// <summary>
    /// These defaults apply when the JSON has no "vt" or "dt" key.
    /// </summary>
    public string valueType = "d";
    public string dtype = "i";

    private float value;
    public int lv;
    int maxLv = 1;
    private Base_skill baseSkill;

    private bool valueGet;

    public Base_equippet_skillInfoData(JsonData jd,int lv,int maxLv)
    {
        _value = float.MaxValue;
        if (jd.Keys.Contains("useAlg"))
        {
            this.useAlg = (int)jd["useAlg"];
        }
        if (jd.Keys.Contains("v"))
        {
            // Parsed from its text form, so "v" may be a JSON number or a numeric string.
            // Non-numeric text throws FormatException.
            value = float.Parse(jd["v"].ToString());
        }
        if (jd.Keys.Contains("vt"))
        {
            valueType = jd["vt"].ToString();
        }
        if (jd.Keys.Contains("dt"))
        {
            dtype = jd["dt"].ToString();
        }
        this.lv = lv;
        this.maxLv = maxLv;
    }

    public string ToStringData()
    {
        float value = GetValue();
        // Example: with value 12.7, type "d" and dtype "i" give "12" by truncation, and any other
        // dtype gives "12.7". With value 0.125, type "p" gives "12.5%".
        switch (valueType)
        {
            case "d":
                return dtype == "i" ? ((int)value).ToString() : value.ToString("f1");
            case "p":
                return (value * 100).ToString("f1") + "%";
            default:
                return value.ToString();
        }

    }


    public float GetValue()
    {
        // Once computed, the result is cached, so changing the public lv afterwards does not
        // change what is returned.
        if (_value == float.MaxValue)
        {
            if (useAlg == 1)
            {
                float ratio = DataPort.gameConfig.GetFloatValue(GameConfigName.RATIO_SKILL_LV_PROPERTY, 0);
                _value = Formula.Formula_PROP_SKILL_INFO(
                    this.value, 
                    lv, 
                    ratio,
                    maxLv
                );
            }
            else
            {
                _value = value;
            }
        }

        return _value;
    }
}
