/*
 * Keeps the latest server data for each phase of the KOB event, plus user info, a 16 record and an
 * open flag. Load handles one key per payload, choosing the first present in a fixed order. The
 * five phase keys also refresh the shared fields (state, open list, title and enroll) through
 * SetCommonData, then replace that phase's object with a newly parsed one. The payload classes
 * parse their own JSON into lists of value objects, and the properties expose the stored values
 * read-only.
 */
using LitJson;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class Port_KingOfBattle
{
    private KOBFSUserInfo _KOBFSUserInfo;
    private KOBReadyData _KOBReadyData;
    private KOBQualifyingData _KOBQualifyingData;
    private KOBQualifyingResultData _KOBQualifyingResultData;
    private KOB16ToChampionData _KOB16ToChampionData;
    private KOBEndData _KOBEndData;
    private KOB16record _KOB16record;

    /// <summary>
    /// The shared fields below are filled by SetCommonData from whichever phase payload last
    /// carried each key.
    /// </summary>
    private int _state;
    private List<int> _openNum;
    private string _info;
    private int _num;
    private int _time;

    private int _enroll;
    private int _fsOpen;

    public KOBFSUserInfo KOBFSUserInfo
    {
        get
        {
            return _KOBFSUserInfo;
        }
    }
    public KOBReadyData KOBReadyData
    {
        get
        {
            return _KOBReadyData;
        }
    }
    public KOBQualifyingData KOBQualifyingData
    {
        get
        {
            return _KOBQualifyingData;
        }
    }

    public KOBQualifyingResultData KOBQualifyingResultData
    {
        get
        {
            return _KOBQualifyingResultData;
        }
    }

    public KOB16ToChampionData KOB16ToChampionData
    {
        get
        {
            return _KOB16ToChampionData;
        }
    }

    public KOBEndData KOBEndData
    {
        get
        {
            return _KOBEndData;
        }
    }

    public KOB16record KOB16record
    {
        get
        {
            return _KOB16record;
        }
    }

    public int State
    {
        get
        {
            return _state;
        }
    }

    public List<int> OpenNum
    {
        get
        {
            return _openNum;
        }
    }

    public int Num
    {
        get
        {
            return _num;
        }
    }

    public string Info
    {
        get
        {
            return _info;
        }
    }

    public int Time
    {
        get
        {
            return _time;
        }
    }

    public int Enroll
    {
        get
        {
            return _enroll;
        }
    }

    public int FsOpen { get { return _fsOpen; } }

    ~Port_KingOfBattle()
    {

    }

    void OnDestroy()
    {

    }

    public void Load(JsonData data)
    {
        JsonData currdata;
        // Only the first matching key is handled. A payload holding both fs_ready and fs_end
        // updates only the ready data.
        if (((IDictionary)data).Contains("fs_ready"))
        {
            currdata = data["fs_ready"];
            this.SetCommonData(currdata);
            // A new object is built on each load, so data from an earlier load of this phase is
            // discarded, not merged.
            this._KOBReadyData = new KOBReadyData();
            this._KOBReadyData.SetData(currdata);
        }
        else if (((IDictionary)data).Contains("fs_qualifying"))
        {
            currdata = data["fs_qualifying"];
            this.SetCommonData(currdata);
            this._KOBQualifyingData = new KOBQualifyingData();
            this._KOBQualifyingData.SetData(currdata);
        }
        else if (((IDictionary)data).Contains("fs_qualifyingResult"))
        {
            currdata = data["fs_qualifyingResult"];
            this.SetCommonData(currdata);
            this._KOBQualifyingResultData = new KOBQualifyingResultData();
            this._KOBQualifyingResultData.SetData(currdata);
        }
        else if (((IDictionary)data).Contains("fs_16"))
        {
            currdata = data["fs_16"];
            this.SetCommonData(currdata);
            this._KOB16ToChampionData = new KOB16ToChampionData();
            this._KOB16ToChampionData.SetData(currdata);
        }
        else if (((IDictionary)data).Contains("fs_end"))
        {
            currdata = data["fs_end"];
            this.SetCommonData(currdata);
            this._KOBEndData = new KOBEndData();
            this._KOBEndData.SetData(currdata);
        }
        else if (((IDictionary)data).Contains("fs_userInfo"))
        {
            // User info and the 16 record skip SetCommonData, so they leave the state, open list,
            // title and enroll unchanged.
            currdata = data["fs_userInfo"];
            this._KOBFSUserInfo = new KOBFSUserInfo();
            this._KOBFSUserInfo.SetData(currdata);

        }
        else if (((IDictionary)data).Contains("fs_16record"))
        {
            currdata = data["fs_16record"];
            this._KOB16record = new KOB16record();
            this._KOB16record.SetData(currdata);
        }
        else if (((IDictionary)data).Contains("fsOpen"))
        {
            // fsOpen is read directly from the top level, not from a nested object.
            _fsOpen = int.Parse(data["fsOpen"].ToString());
        }
    }

    /// <summary>
    /// 设置通用数据结构
    /// </summary>
    /// <param name="data"></param>
    private void SetCommonData(JsonData data)
    {
        // Each key is optional; a missing key keeps the value from an earlier payload.
        if (((IDictionary)data).Contains("state"))
        {
            this._state = int.Parse(data["state"].ToString());
        }
        if (((IDictionary)data).Contains("open"))
        {
            // open is read by index into a fresh list of ints, replacing the previous list.
            int loop = data["open"].Count;
            this._openNum = new List<int>();
            for (int i = 0; i < loop; i++)
            {
                this._openNum.Add(int.Parse(data["open"][i].ToString()));
            }
        }
        if (((IDictionary)data).Contains("title"))
        {
            // title must carry tip, num and time together, and num and time must parse as ints.
            this._info = data["title"]["tip"].ToString();
            this._num = int.Parse(data["title"]["num"].ToString());
            this._time = int.Parse(data["title"]["time"].ToString());
        }
        if (((IDictionary)data).Contains("enroll"))
        {
            this._enroll = int.Parse(data["enroll"].ToString());
        }
    }
}

public class KOBReadyData
{
    public List<FSServerVo> fsServerVo;
    public List<FSTeamVo> myTeam;
    public bool noEnroll;

    public KOBReadyData()
    {

    }

    public void SetData(JsonData data)
    {
        // A missing key leaves its field unchanged, which is null or false on a new instance.
        if (((IDictionary)data).Contains("servers"))
        {
            int loop = data["servers"].Count;
            fsServerVo = new List<FSServerVo>();
            for (int i = 0; i < loop; i++)
            {
                FSServerVo server = new FSServerVo();
                server.SetData(data["servers"][i]);
                fsServerVo.Add(server);
            }
        }
        if (((IDictionary)data).Contains("team"))
        {
            int loop = data["team"].Count;
            myTeam = new List<FSTeamVo>();
            for (int i = 0; i < loop; i++)
            {
                FSTeamVo team = new FSTeamVo();
                team.SetData(data["team"][i]);
                myTeam.Add(team);
            }
        }
        if (((IDictionary)data).Contains("noEnroll"))
        {
            // The value's text form goes through bool.Parse, which accepts True or False in any
            // letter case.
            this.noEnroll = bool.Parse(data["noEnroll"].ToString());
        }
    }
}

public class KOBQualifyingData
{
    public int myRecord;
    public List<FSRecordVo> listRecord;
    public List<FSTeamVo> myTeam;
    public int fid;

    public KOBQualifyingData()
    {

    }

    public void SetData(JsonData data)
    {
        // myRecord, fid and records are required. myTeam is optional, but the list is always
        // created, so it is empty rather than null when the key is absent.
        this.myRecord = int.Parse(data["myRecord"].ToString());
        this.fid = int.Parse(data["fid"].ToString());
        int loop = data["records"].Count;
        this.listRecord = new List<FSRecordVo>();
        for (int i = 0; i < loop; i++)
        {
            FSRecordVo record = new FSRecordVo();
            record.SetData(data["records"][i]);
            this.listRecord.Add(record);
        }
        this.myTeam = new List<FSTeamVo>();
        if (((IDictionary)data).Contains("myTeam"))
        {
            loop = data["myTeam"].Count;
            for (int i = 0; i < loop; i++)
            {
                FSTeamVo team = new FSTeamVo();
                team.SetData(data["myTeam"][i]);
                this.myTeam.Add(team);
            }
        }

    }
}
