/*
 * Serializable enemy stat row whose two skill lists are built lazily. listAtks resolves the
 * comma-separated ids in attacks, and skills resolves those in skill. Each id goes through
 * GetBaseData<Base_skill>, and ids that return null are skipped. Both lists are cached after the
 * first read, so later edits to attacks or skill have no effect.
 */
using System;
using System.Collections.Generic;
using SimpleSQL;

[Serializable]
public class Base_enemy
{
    public Base_enemy() { }

    [PrimaryKey]
    public int id { get; set; }

    public string name { get; set; }

    public int carrer { get; set; }

    public int quality { get; set; }

    public float hp { get; set; }

    public float attack { get; set; }

    #region 相关属性

    public float pDef { get; set; }

    public float mDef { get; set; }

    public float hpAdvanceRate { get; set; }

    public float attackAdvanceRate { get; set; }

    public float pDefAdvanceRate { get; set; }

    public float mDefAdvanceRate { get; set; }

    /// <summary>
    /// 暴击概率[万分比]
    /// </summary>
    public float critRate { get; set; }

    /// <summary>
    /// 攻速快慢[ms]
    /// </summary>
    public float hitRate { get; set; }

    public float missRate { get; set; }

    public float physical { get; set; }

    public float hitRecover { get; set; }

    public float hitRecoverT { get; set; }

    public float critDamageRate { get; set; }

    public float critReductionRate { get; set; }

    public float mov { get; set; }

    public float viewDis { get; set; }

    public float focusDis { get; set; }
    #endregion

    public string info { get; set; }

    public string urlSwf { get; set; }

    public string urlPic { get; set; }

    public int status { get; set; }

    public int drawnRatio { get; set; }
    /// <summary>
    /// 宝宝或宠物的攻击技能组
    /// </summary>
    public string attacks { get; set; }

    private List<Base_skill> _listAtk;
    public List<Base_skill> listAtks
    {
        get
        {
            // The field is assigned before parsing. A null or empty attacks string therefore
            // caches an empty list rather than null.
            if (_listAtk == null)
            {
                _listAtk = new List<Base_skill>();
                if (attacks != null && !attacks.Equals(string.Empty))
                {
                    // Each part goes through int.Parse. A non-numeric id throws and leaves the
                    // partly filled list cached for later reads.
                    string[] strAr = attacks.ToArray(',', true, true);
                    for (int i = 0; i < strAr.Length; i++)
                    {
                        // Ids are resolved in string order, and that order is kept; this list is
                        // not sorted.
                        Base_skill _bs = DB.DBManager.I.DBH.GetBaseData<Base_skill>(int.Parse(strAr[i]));
                        if (_bs != null)
                            _listAtk.Add(_bs);
                    }
                }
            }
            return _listAtk;
        }
    }

    public string skill { get; set; }
    List<Base_skill> _skills;
    public List<Base_skill> skills
    {
        get
        {
            if (_skills == null)
            {
                // Assigned before parsing, just like _listAtk, so a parse failure leaves a partial
                // list cached.
                _skills = new List<Base_skill>();
                if (skill != null && !skill.Equals(string.Empty))
                {
                    string[] strAr = skill.ToArray(',', true, true);
                    for (int i = 0; i < strAr.Length; i++)
                    {
                        Base_skill base_Skill = DB.DBManager.I.DBH.GetBaseData<Base_skill>(int.Parse(strAr[i]));
                        if (base_Skill != null)
                        {
                            _skills.Add(base_Skill);
                        }
                    }

                    // Sorted ascending by each skill's sort value. For example, ids "7,3" with
                    // sort values 2 and 1 give [3, 7]. List.Sort is unstable, so skills with equal
                    // sort values may swap places.
                    _skills.Sort((x, y) =>
                    {
                        return x.sort.CompareTo(y.sort);
                    });
                }
            }
            return _skills;
        }
    }
}
