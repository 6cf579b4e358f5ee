/*
 * Serializable stage row with two lazy lookups. listStarMission parses starMission into
 * CopyMission_Vo entries on first read. fData fetches the base_fight row for fightID from the
 * database on first read. The mission list is cached for good. A cached fight row also ignores
 * later changes to fightID.
 */
using System;
using System.Collections.Generic;
using SimpleSQL;

[Serializable]
public class Base_copy
{
    public Base_copy() { }

    private List<CopyMission_Vo> _listStarMission;
    [PrimaryKey]
    public int id { get; set; }

    public string name { get; set; }

    public string chapterName { get; set; }

    public string conditionInfo { get; set; }

    public int type { get; set; }

    public int part { get; set; }

    public int pass { get; set; }

    public int nextPass { get; set; }

    public int isBoss { get; set; }

    public int cityID { get; set; }

    public int openLv { get; set; }

    public int fightAdvice { get; set; }

    public int fightID { get; set; }

    public string starMission { get; set; }

    public int needAction { get; set; }

    public float expTeam { get; set; }

    public float expHero { get; set; }

    public float gold { get; set; }

    public int num { get; set; }

    public string awardShow { get; set; }

    public string scene { get; set; }

    public string info { get; set; }

    public string raidscost { get; set; }

    public List<CopyMission_Vo> listStarMission
    {
        get
        {
            // starMission is split on '#' and each part becomes one CopyMission_Vo, so "a#b"
            // yields two entries. The list is built once and kept for every later read.
            if (_listStarMission == null)
            {
                _listStarMission = new List<CopyMission_Vo>();
                string[] strAr = starMission.ToArray('#', true, true);
                for (int i = 0; i < strAr.Length; i++)
                {
                    // Adds through the public getter, which returns the field already assigned
                    // above, so there is no recursion.
                    listStarMission.Add(new CopyMission_Vo(strAr[i]));
                }
            }
            return _listStarMission;
        }
    }

    private Base_fight _fData;
    public Base_fight fData
    {
        get
        {
            if (_fData == null)
            {
                // If the query yields null, the field stays null and the lookup repeats on each
                // read.
                _fData = DB.DBManager.I.DBH.SelectFirstDB<Base_fight>("base_fight", "id=" + fightID);
            }
            return _fData;
        }
    }

    /// <summary>
    /// Static fields, not constants, naming the codes 1 to 3.
    /// </summary>
    public static int TYPE_MAIN = 1;

    public static int TYPE_ELITE = 2;

    public static int TYPE_HARD = 3;
}
