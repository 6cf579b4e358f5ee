/*
 * Keeps daily mission records keyed by "mid" and box records keyed by "uid", each merged from JSON
 * that is either an array or a single object. Every added or updated mission raises onValueChanged
 * with null, and every box entry raises onValueChangedBox with null. The box property picks the
 * entry for the current player's uid. HasGetBox compares that box's per-slot status strings with
 * lively thresholds read from the base_mission_lively table.
 */
using System;
using System.Collections.Generic;
using LitJson;
using DB;

public class Port_missionDaily : IPort
{
    public event Action<User_mission_daily> onValueChanged;
    public event Action<User_mission_box> onValueChangedBox;
	/*活跃度任务*/
	private Dictionary<int, User_mission_daily> queue = new Dictionary<int, User_mission_daily> ();
    private Dictionary<int, User_mission_box> queueBox = new Dictionary<int, User_mission_box>();
	
	public Port_missionDaily()
	{
		
	}

    public User_mission_box box
    {
        get {
            if ( queueBox.Count > 0 )
            {
                // A non-empty dictionary is indexed by the current player's uid. If that uid is
                // absent, the indexer throws KeyNotFoundException rather than returning null.
                return queueBox [DataPort.user.data.uid];
            }else
                return null;
        }
    }

	~Port_missionDaily()
	{
		onValueChanged = null;
	}

    public void Load( JsonData jsonData )
    {
        if ( jsonData.IsArray )
        {
            for ( int i = 0; i < jsonData.Count; ++i )
            {
                AddUserMission( jsonData [ i ] );
            }
        }else
        {
            AddUserMission( jsonData );
        }
    }

    void AddUserMission(JsonData jsonData)
    {
        int mid = (int)jsonData [ "mid" ];

        // An existing mid is updated in place; otherwise a new record is added, keeping one entry
        // per mid.
        if ( queue.ContainsKey( mid ) )
        {
            User_mission_daily user = queue [ mid ];
            user.SetData( jsonData );
        }else
        {
            queue.Add( mid, new User_mission_daily( jsonData ) );
        }

        if ( onValueChanged != null )
            onValueChanged( null );
    }

    public void LoadBox( JsonData jsonData )
    {
        if ( jsonData.IsArray )
        {
            for ( int i = 0; i < jsonData.Count; ++i )
            {
                AddUserMissionBox( jsonData [ i ] );
            }
        }else
        {
            AddUserMissionBox( jsonData );
        }
    }

    void AddUserMissionBox(JsonData jsonData)
    {
        int uid = (int)jsonData [ "uid" ];

        // Boxes follow the same merge rule but are keyed by uid.
        if ( queueBox.ContainsKey( uid ) )
        {
            User_mission_box data = queueBox [ uid ];
            data.SetData( jsonData );
        }else
        {
            queueBox.Add( uid, new User_mission_box( jsonData ) );
        }

        if ( onValueChangedBox != null )
            onValueChangedBox( null );
    }

    public void RemoveUserMission(int mid)
    {
        // Dictionary.Remove does nothing for a missing mid. Unlike the add path, it raises no
        // event.
        queue.Remove( mid );
    }

    public List<User_mission_daily> GetAllUserMission()
    {
        // The list is new on each call and holds the same record objects as the dictionary.
        List<User_mission_daily> list = new List<User_mission_daily>();
        foreach ( User_mission_daily ut in queue.Values )
        {
            list.Add( ut );
        }
        return list;
    }

    public User_mission_daily GetUserMission(int mid )
    {
        if ( queue.ContainsKey( mid ) )
        {
            return queue [ mid ];
        }
        return null;
    }

    /*红点 -- 判断是否有需要领取的任务*/
    public bool isHaveNew()
    {
        foreach ( User_mission_daily um in queue.Values )
        {
            if(um.status ==1)
            {
                return true;
            }
        }
        return false;
    }

    List<Base_mission_lively> _listBaseMissionLively;
    public List<Base_mission_lively> ListBaseMissionLively
    {
        get {
            // The table is read from the database on first access and cached until Destroy or the
            // setter replaces it.
            if (_listBaseMissionLively == null)
                _listBaseMissionLively = DBManager.I.DBH.SelectDB<Base_mission_lively>("base_mission_lively", string.Empty, string.Empty);
            return _listBaseMissionLively;
        }
        set { _listBaseMissionLively = value; }
    }

    /// <summary>
    /// 判断是否领取活动度宝箱
    /// </summary>
    public bool HasGetBox()
    {
        var lively = DataPort.user.data.lively;
        // Sorting by sort makes index i of the table line up with slot i of box.status. Slots
        // whose status is "1" are skipped, and the first other slot whose lively threshold is at
        // most the player's lively returns true. Example: status {"1","0"}, thresholds 10 and 30,
        // lively 35. Slot 0 is skipped, and slot 1 needs 30 ≤ 35, so the result is true.
        ListBaseMissionLively.Sort((x, y) => x.sort.CompareTo(y.sort)); 
        for (int i = 0; i < box.status.Length; i++)
        {
            if (box.status[i].Equals("1"))
                continue;
            var baseData = ListBaseMissionLively[i];
            if (baseData.lively <= lively)
                return true;
        }
        return false;
    }

    public void Destroy()
    {
        // Only onValueChanged is cleared. Dropping the cached table makes the next read of
        // ListBaseMissionLively query the database again.
        onValueChanged = null;
        if (_listBaseMissionLively != null)
            _listBaseMissionLively = null;
    }
}
