/*
 * Tracks a user's progress in one monster copy chapter. gid holds one type:level entry per monster
 * group type, and the methods match those entries against DataPort.monsterC.listBaseGroup rows of
 * the same chapter. setData parses the optional keys from their text, then drops the cached
 * unlocked-id list and base copy record so both rebuild from the new values on the next read.
 * listActiv and ActivBuyGID tell which group ids are unlocked. ActivNumAndMax and GetMaxLvBuyGroup
 * tell which types reached the row marked istop, and the two getters return the row at each type's
 * current level. The gid-based queries need gid to be set first.
 */
using System;
using System.Collections.Generic;
using LitJson;
using DB;

public class User_monster_copy
{
    public string[] award;

    private List<int> _listActiv;

    public User_monster_copy()
    { }

    public User_monster_copy(JsonData data)
    {
        setData(data);
    }

    /// <summary>
    /// 主键ID
    /// </summary>
    public int id { get; set; }

    /// <summary>
    /// 用户ID
    /// </summary>
    public int uid { get; set; }

    /// <summary>
    /// 配置ID
    /// </summary>
    public int cid { get; set; }

    /// <summary>
    /// 章节数
    /// </summary>
    public int chapter { get; set; }

    /// <summary>
    /// 进度幅度
    /// </summary>
    public int type { get; set; }

    /// <summary>
    /// 购买状态
    /// </summary>
    public string[] gid { get; set; }

    /// <summary>
    /// 激活Id集合
    /// </summary>
    public List<int> listActiv
    {
        get
        {
            if (_listActiv == null)
            {
                _listActiv = new List<int>();

                // Only rows of this chapter are candidates. The list is built on first read and
                // kept until setData resets it.
                List<Base_monster_group> listTemp = DataPort.monsterC.listBaseGroup.FindAll(delegate(Base_monster_group p)
                {
                    return p.chapter == chapter;
                });

                for (int i = 0; i < gid.Length; i++)
                {
                    string[] _str = gid[i].ToArray(':');
                    int _type = int.Parse(_str[0]);
                    int _lv = int.Parse(_str[1]);

                    // Level 0 means the type is not bought and unlocks nothing. Otherwise every
                    // chapter row of that type at or below the owned level is added. For example,
                    // entry "2:3" adds the ids of every type-2 row with lv up to 3.
                    if (_lv > 0)
                    {
                        for (int j = 0; j < listTemp.Count; j++)
                        {
                            if (_type == listTemp[j].type && listTemp[j].lv <= _lv)
                            {
                                _listActiv.Add(listTemp[j].id);
                            }
                        }
                    }
                }
            }

            return _listActiv;
        }
    }

    /// <summary>
    /// 激活个数和最高级数
    /// </summary>
    /// <returns>The maximum lv buy list.</returns>
    public int[] ActivNumAndMax()
    {
        // Returns {bought types, types at max}. For example, gid "1:3","2:0","3:5" with istop rows
        // at level 5 for types 1 and 3 gives {2, 1}.
        int num = 0;
        int numMax = 0;

        for (int i = 0; i < gid.Length; i++)
        {
            string[] _str = gid[i].ToArray(':');
            int group = int.Parse(_str[0]);
            int _lv = int.Parse(_str[1]);

            if (_lv > 0)
            {
                num++;
                Base_monster_group bmg = DataPort.monsterC.listBaseGroup.Find(delegate(Base_monster_group p)
                {
                    return p.istop && p.chapter == chapter && p.type == group;
                });

                // As in GetMaxLvBuyGroup, a bought type with no istop row is not counted as max.
                if (bmg != null && _lv >= bmg.lv)
                {
                    numMax++;
                }
            }
        }

        return new int[] { num, numMax };
    }

    /// <summary>
    /// 查询满级数的集合
    /// </summary>
    /// <returns>The maximum lv buy list.</returns>
    public List<Base_monster_group> GetMaxLvBuyGroup()
    {
        List<Base_monster_group> listMonsterGroup = new List<Base_monster_group>();
        // Reused across iterations. Each bought type adds its istop row once its owned level
        // reaches that row's lv, so the count matches the second value of ActivNumAndMax.
        Base_monster_group bmg = null;

        for (int i = 0; i < gid.Length; i++)
        {
            string[] _str = gid[i].ToArray(':');
            int group = int.Parse(_str[0]);
            int _lv = int.Parse(_str[1]);

            if (_lv > 0)
            {
                bmg = DataPort.monsterC.listBaseGroup.Find(delegate(Base_monster_group p)
                {
                    return p.istop && p.chapter == chapter && p.type == group;
                });

                if (bmg == null)
                {
                    continue;
                }

                if (_lv >= bmg.lv)
                {
                    listMonsterGroup.Add(bmg);
                }
            }
        }

        return listMonsterGroup;
    }

    /// <summary>
    /// Cache for baseData, cleared by setData so that a new cid is looked up again.
    /// </summary>
    private Base_monster_copy tData;
    /// <summary>
    /// 静态基础数据
    /// </summary>
    public Base_monster_copy baseData
    {
        get
        {
            if (tData == null)
            {
                tData = DataPort.monsterC.listBaseCopy.Find(delegate(Base_monster_copy p)
                {
                    return p.id == cid;
                });
            }

            return tData;
        }
    }

    public void setData(JsonData data)
    {
        if (data.Keys.Contains("id"))
        {
            id = int.Parse(data["id"].ToString());
        }

        if (data.Keys.Contains("uid"))
        {
            uid = int.Parse(data["uid"].ToString());
        }

        if (data.Keys.Contains("cid"))
        {
            cid = int.Parse(data["cid"].ToString());
        }

        if (data.Keys.Contains("chapter"))
        {
            chapter = int.Parse(data["chapter"].ToString());
        }

        if (data.Keys.Contains("type"))
        {
            type = int.Parse(data["type"].ToString());
        }

        if (data.Keys.Contains("gid"))
        {
            // gid and award are converted from their text with the ToArray extension on ','.
            gid = (data["gid"].ToString()).ToArray(',');
        }

        if (data.Keys.Contains("award"))
        {
            award = (data["award"].ToString()).ToArray(',');
        }

        // The caches are reset after the fields are assigned, so the next listActiv and baseData
        // reads use the new chapter, gid and cid.
        if (_listActiv != null)
        {
            _listActiv.Clear();
        }
        _listActiv = null;

        tData = null;
    }

    public bool ActivBuyGID(int value)
    {
        // Reading listActiv builds it if needed; the search then runs linearly over the unlocked
        // group ids.
        for (int i = 0; i < listActiv.Count; i++)
        {
            if (listActiv[i] == value)
            {
                return true;
            }
        }

        return false;
    }

    public List<Base_monster_group> getCurrBaseGroup()
    {
        List<Base_monster_group> list = new List<Base_monster_group>();
        for (int i = 0; i < gid.Length; i++)
        {
            string[] _str = gid[i].ToArray(':');
            int group = int.Parse(_str[0]);
            int _lv = int.Parse(_str[1]);
            // Unbought types map to their level-1 row, so each type with a matching row appears.
            // For example, "4:0" yields the chapter's type-4 level-1 row.
            if (_lv == 0) _lv = 1;
            Base_monster_group bmg = DataPort.monsterC.listBaseGroup.Find(delegate(Base_monster_group p)
            {
                // This needs an exact level match; an entry with no such row is left out of the
                // result.
                return p.chapter == chapter && p.type == group && p.lv == _lv;
            });

            if (bmg != null)
            {
                list.Add(bmg);
            }
        }

        return list;
    }

    public List<Base_monster_group> getActivBaseGroup()
    {
        List<Base_monster_group> list = new List<Base_monster_group>();
        for (int i = 0; i < gid.Length; i++)
        {
            string[] _str = gid[i].ToArray(':');
            int group = int.Parse(_str[0]);
            int _lv = int.Parse(_str[1]);
            // Unlike getCurrBaseGroup, this skips unbought types, so only bought types at their
            // exact current level are returned.
            if (_lv > 0)
            {
                Base_monster_group bmg = DataPort.monsterC.listBaseGroup.Find(delegate(Base_monster_group p)
                {
                    return p.chapter == chapter && p.type == group && p.lv == _lv;
                });

                if (bmg != null)
                {
                    list.Add(bmg);
                }
            }
        }

        return list;
    }
}
