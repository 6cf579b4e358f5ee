/*
 * Holds one artifact record from server JSON, with lazily derived values for its config row and a
 * sort count. SetData applies only the keys present and resets the sort cache. Copy produces a
 * detached instance for intermediate edits, so changes to it do not alter this object.
 */
using GM;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using LitJson;
using DB;

public class User_artifact
{
    private Base_artifact _baseArtifact = null;
    /// <summary>
    /// -1 means not yet computed; SetData resets it to -1.
    /// </summary>
    private int _sort = -1;

    /// <summary>
    /// Used by Copy, which fills the fields through an object initializer.
    /// </summary>
    public User_artifact()
    {
        
    }

    public User_artifact(JsonData data)
    {
        SetData(data);
    }

    public int id { get; set; }
    public int uid { get; set; }
    public int aid { get; set; }
    public int lv { get; set; }
    public string[] spec { get; set; }

    public int soul { get; set; }//吞噬魂的数量
    public int slv { get; set; }//魂的等级

    public int evo_viplv { get; set; }    //神器晋阶所需最低vip等级

    /// <summary>
    /// Counts the spec entries equal to TproArtifactSpec.Wings and caches the count. Below lv 2 it
    /// caches and returns 0 without reading spec. For example, lv 3 with two matching entries gives
    /// 2. A value set through the setter stays until the next SetData.
    /// </summary>
    public int sort
    {
        get
        {
            if (_sort == -1)
            {
                _sort = 0;
                if (lv < 2)
                    return 0;
                for (int i = 0; i < spec.Length; i++)
                {
                    // int.Parse throws if a spec entry is not numeric.
                    int num = int.Parse(spec[i]);
                    if (num == (int)TproArtifactSpec.Wings)
                    {
                        _sort++;
                    }
                }
            }
            return _sort;
        }
        set
        {
            _sort = value;
        }
    }

    /// <summary>
    /// 神器喊话时随机的内容的主键,然后补种原有的属性的从1开始的前N个喊话
    /// </summary>
    public int luck { get; set; }

    /// <summary> 剩余禁止晋升时间戳 </summary>
    public int evo_cd { get; set; }

    /// <summary>
    /// Each key is optional, so a partial payload changes only the fields it carries.
    /// </summary>
    public void SetData(JsonData data)
    {
        if (((IDictionary)data).Contains("id"))
        {
            id = (int)data["id"];
        }
        if (((IDictionary)data).Contains("uid"))
        {
            uid = (int)data["uid"];
        }
        if (((IDictionary)data).Contains("aid"))
        {
            aid = int.Parse(data["aid"].ToString());
        }
      
        if (((IDictionary)data).Contains("lv"))
        {
            lv = int.Parse(data["lv"].ToString());
        }
        if (((IDictionary)data).Contains("spec"))
        {
            spec = data["spec"].ToString().ToArray(',', true, true);
        }
        if (((IDictionary)data).Contains("soul"))
        {
            soul = int.Parse(data["soul"].ToString());
        }
        if (((IDictionary)data).Contains("slv"))
        {
            slv = int.Parse(data["slv"].ToString());
        }
        if (((IDictionary)data).Contains("luck"))
        {
            luck = int.Parse(data["luck"].ToString());
        }
        // Keys.Contains performs the same presence test as the IDictionary checks above.
        if (data.Keys.Contains("evo_cd") == true)
        {
            evo_cd = int.Parse(data["evo_cd"].ToString());
        }
        if (data.Keys.Contains("evo_viplv") == true)
        {
            evo_viplv = int.Parse(data["evo_viplv"].ToString());
        }
        // Reset after spec and lv may have changed, so sort is recounted on its next read.
        _sort = -1;
    }
    
    public Base_artifact BaseArtifact  
    {
        get
        {
            if (_baseArtifact == null)
            {
                // The query result is cached once it is non-null.
                _baseArtifact = DBManager.I.DBH.SelectFirstDB<Base_artifact>("base_artifact","id = " + aid,string.Empty);
            }
            return _baseArtifact;
        }
    }
    //拷贝一个相同数据的对象,用于中间操作,而不直接修改原本的数据
    public User_artifact Copy()
    {
        return new User_artifact()
        {
            id = id,
            uid = uid,
            aid = aid,
            lv = lv,
            spec = StringExtensions.ToString(spec, ",").ToArray(',', true, true),
            soul = soul,
            slv = slv,
            luck = luck,
            evo_cd = evo_cd,
        };
    }
}
