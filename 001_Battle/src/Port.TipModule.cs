/*
 * Stores short tip records from server JSON, one TipModuleData per kind, and lets the UI ask for
 * them and whether the matching feature is open. Load reads one known payload key, creates or
 * refreshes the stored record, then raises onValueChanged. GetApiKey maps a TipModuleType to its
 * JSON key, but the store is keyed by the enum name. So GetTipModuleData must be called with
 * TipModuleType.X.ToString(), not with the JSON key.
 */
using UnityEngine;
using M;
using DB;
using LitJson;
using System;
using System.Collections;
using System.Collections.Generic;

public class Port_TipModule
{
    public event Action onValueChanged;

    private Dictionary<string, TipModuleData> tipModuleData = new Dictionary<string, TipModuleData>();

    public Port_TipModule() { }

    ~Port_TipModule()
    {
        onValueChanged = null;
    }

    void OnDestroy()
    {
    }

    public void Load(LitJson.JsonData _data)
    {
        // Only the first key found, in the order fs, guildFight, maid, is read, so a payload
        // holding several updates just one record; listeners are notified even when no key
        // matched.
        if (((IDictionary)_data).Contains("fs"))
        {
            JsonData data = _data["fs"];
            AddData(data, TipModuleType.FS.ToString());
        }
        else if (((IDictionary)_data).Contains("guildFight"))
        {
            JsonData data = _data["guildFight"];
            AddData(data,TipModuleType.GUILDFIGHT.ToString());
        }
        else if (((IDictionary)_data).Contains("maid"))
        {
            JsonData data = _data["maid"];
            AddData(data, TipModuleType.MAID.ToString());
        }
        if (onValueChanged != null)
        {
            onValueChanged();
        }
    }

    void AddData(JsonData _data, string _type)
    {
        // An existing record is refreshed in place, so references already handed out by
        // GetTipModuleData see the new values.
        if (tipModuleData.ContainsKey(_type))
        {
            tipModuleData[_type].SetData(_data);
        }
        else
        {
            TipModuleData tmd = new TipModuleData();
            tmd.SetData(_data);
            tipModuleData.Add(_type, tmd);
        }
    }

    public TipModuleData GetTipModuleData(string _type)
    {
        if(tipModuleData.ContainsKey(_type))
        {
            return tipModuleData[_type];
        }
        return null;
    }

    /// <summary>
    /// Enum values without a case here return an empty string.
    /// </summary>
    public string GetApiKey(TipModuleType _vo)
    {
        string apikey = string.Empty;
        switch (_vo)
        {
            case TipModuleType.FS:
                apikey = "fs";
                break;
            case TipModuleType.GUILDFIGHT:
                apikey = "guildFight";
                break;
            case TipModuleType.MAID:
                apikey = "maid";
                break;
        }

        return apikey;
    }

    public bool CheckFuncIsOpen(TipModuleType _vo)
    {
        bool isopen = false;
        switch (_vo)
        {
            case TipModuleType.FS:
                // An FsOpen of -1 defers to the function-open table; any other value opens the tip
                // only when it equals 1.
                isopen = DataPort.kingOfBattle.FsOpen == -1 ? OpenFunc.IsOpen(BtnFuncCellType.w王者之战) : DataPort.kingOfBattle.FsOpen == 1;
                break;
            case TipModuleType.GUILDFIGHT:
                isopen = OpenFunc.IsOpen(BtnFuncCellType.g公会战);
                break;
            case TipModuleType.MAID:
                // The maid tip is open only while BaseInit.guildFight is 0 and the function itself
                // is open.
                isopen = DataPort.BaseInit.guildFight == 0 ? OpenFunc.IsOpen(BtnFuncCellType.n女仆) : false;
                break;
        }

        return isopen;
    }
}

public class TipModuleData
{
    public string content;
    public int timeEnd;

    public TipModuleData() { }

    /// <summary>
    /// Both fields must be present; a non-numeric timeEnd makes int.Parse throw FormatException.
    /// </summary>
    public void SetData(JsonData _data)
    {
        content = _data["content"].ToString();
        timeEnd = int.Parse(_data["timeEnd"].ToString());
    }
}
