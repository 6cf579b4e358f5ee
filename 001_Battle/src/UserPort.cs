/*
 * Holds the player's User record built from server JSON and answers progress questions about it.
 * Load creates the record the first time and merges into it on later calls, raising change events.
 * HasMid and IsMissionOpenFun read the "type|mid" entries in data.mid. Role looks up the player's
 * pet once and caches it. The money and action helpers write straight into data without raising
 * events, and CreateText writes plain text files under persistentDataPath.
 */
using System;
using DB;
using LitJson;
using M;

public class UserPort{
    public event Action<User> onValueChanged;
    public event Action<bool> onValueChangedMsg;
    /// <summary>
    /// Unlike the onValueChanged event, this delegate field fires on every Load, including the
    /// first, and also receives the raw JSON.
    /// </summary>
    public Action<User,JsonData> OnValueChanged;
    public User data;

    private User_pet role;
    public User_pet Role
    {
        get
        {
            // Looked up once and cached, so a later change to roleId does not refresh it; data
            // must be loaded before the first read.
            if (role == null)
            {
                role = DataPort.pet.GetUserPetPID(data.roleId);
            }
            return role;
        }
    }

    ~UserPort()
    {
        onValueChanged = null;
        onValueChangedMsg = null;
        OnValueChanged = null;
    }

    public void Load(JsonData jsonData)
    {
        // The first load only creates the record and does not raise onValueChanged; later loads
        // merge the JSON and notify listeners.
        if (data == null)
        {
            data = new User(jsonData);
        }
        else {
            data.SetData(jsonData);
            if (onValueChanged != null)
            {
                onValueChanged(data);
            }
        }
        if (OnValueChanged != null)
        {
            OnValueChanged(data,jsonData);
        }
    }


    public User GetUser()
    {
        return data;
    }

    /**
     * opentype ：0主线副本 1日常副本 2主线开场剧情 3日常开场剧情 
     * 用于 副本是否通关 已经剧情是否播放过
     */
    public bool HasMid(int opentype,int mid)
    {
        string[] mids;
        string pretype = "0";
        // opentype 2 and 0 map to type "0", 3 maps to "1", and any other value also falls back to
        // "0".
        if (opentype == 2){ // 开场剧情
				pretype = "0";
        }else if(opentype == 3){
				pretype = "1";
        }
        string premid = mid.ToString();
        for (int i = 0; i < data.mid.Length; i++)
        {
            // Each entry reads as type|mid: for opentype 3 and mid 105, an entry "1|105" returns
            // true.
            mids = data.mid[i].ToArray('|');
            if (mids.Length > 1 && mids[0].Equals(pretype) && mids[1].Equals(premid)
                )
            {// 0:type 1:mid
                return true;
            }
        }
        return false;
    }
    public bool IsMissionOpenFun(int opentype, int mid)
    {
        string[] mids;
        string pretype = "0";
        if (opentype == 2)
        { // 开场剧情
            pretype = "0";
        }
        else if (opentype == 3)
        {
            pretype = "1";
        }

        // Only the first entry of data.mid is checked, so the record needs at least one entry.
        mids = data.mid[0].ToArray('|');// 判断是否解锁功能
        if (mids.Length > 1)
        {
            // Progress beyond the requested mid always counts as open, whatever the type.
            if (int.Parse(mids[1].ToString()) > mid)
            {
                return true;
            }else if (int.Parse(mids[1].ToString()) == mid)// 判断是否已经通过当前关卡
                {
                // At an equal mid with opentype other than 3, type "1" counts as open. opentype 2
                // then also depends on whether the first mission of GetAllMissionBuyType(1) has
                // been received.
                if (pretype.Equals("0")) // 主线解锁
                {
                    if (mids[0].Equals("1"))
                    {
                        return true;
                    }
                    else
                    {
                        // 首个任务奖励已领取时，表示可以打开功能
                        //根据开启类型opentype判断
                        if (opentype == 2)
                        {
                            User_mission all = null;
							var all2 = DataPort.mission.GetAllMissionBuyType(1);
							if (all2.Count>0) {
								all = all2[0];
							}
                            if (all != null && all.isReceive) //任务已领完
                            {
                                return true;
                            }
                            else
                            {
                                return false;
                            }
                        }
                    }
                }

                // Reached for opentype 0, 1 or 3 at an equal mid: with "0|12", mid 12 and opentype
                // 0 the type matches "0" and the result is true.
                if (mids[0].Equals(pretype)) // 0:type 1:mid
                {
                    return true;
                }
            }
        }

        return false;
    }

    public void SetMoney(int _gold = -1, int _spar = -1)
    {
        // -1 means "leave unchanged", so neither value can be set to -1 through this method.
        if (_gold != -1)
        {
            data.gold = _gold;
        }
        if (_spar != -1)
        {
            data.spar = _spar;
        }
    }

    public void AddMoney(int _gold = 0, int _spar = 0)
    {
        // Negative arguments subtract; the result is not clamped.
        data.gold = data.gold + _gold;
        data.spar = data.spar + _spar;
    }
    
    public void SetAction(int _action)
    {
        data.action = _action;
    }

    public void AddAction(int _action)
    {
        data.action = data.action + _action;
    }
	
	#region 金币，钻石操作函数
	
	public void AddAward(JsonData _obj, bool _isUpdate = false)
	{
	}
	
	public void SubAward(JsonData _obj, bool _isUpdate = false)
	{

	}
	
	#endregion




    #region

    public void CreateText(String path, String info ,bool add)
    {
        System.IO.StreamWriter sw ;
        // The file goes under persistentDataPath, with "//" between the folder and the file name.
        System.IO.FileInfo t = new System.IO.FileInfo(UnityEngine.Application.persistentDataPath + "//" + path);
        // A missing file, or add set to false, starts the file over; otherwise the line is
        // appended.
        if (!t.Exists || !add )
        {
            sw = t.CreateText();
         }
        else
        {
            sw = t.AppendText();
        }
        //以行的形式写入信息
        sw.WriteLine(info);
        sw.Close();
    }
    public void CreateTextUID()
    {
        // Overwrites uid.txt with the current uid, so the file always holds a single line.
        CreateText("uid.txt",DataPort.user.data.uid.ToString(),false);
    }
    #endregion
}
