/*
 * Serializable activity stage row, close in shape to the main stage row, with extra param and
 * urlPic strings. listStarMission parses starMission on first read into CopyMission_Vo entries
 * split on '#'. fData loads the base_fight row for fightID on first read. The mission list is kept
 * for good, while fData is cached only once the query yields a row.
 */
using System;
using System.Collections.Generic;
using SimpleSQL;

[Serializable]
public class Base_copyActivity
{
    public Base_copyActivity() { }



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

    public string param { get; set; }

    public string urlPic { get; set; }

    public List<CopyMission_Vo> listStarMission
    {
        get
        {
            // Built once, so later changes to starMission are not reflected. For example, "a#b#c"
            // gives three entries in that order.
            if (_listStarMission == null)
            {
                _listStarMission = new List<CopyMission_Vo>();
                string[] strAr = starMission.ToArray('#', true, true);
                for (int i = 0; i < strAr.Length; i++)
                {
                    // Adds through the getter, which returns the field just assigned, so it does
                    // not recurse.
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
                // A null result is not cached, so the query runs again on the next read. A
                // non-null row stays cached even if fightID changes.
                _fData = DB.DBManager.I.DBH.SelectFirstDB<Base_fight>("base_fight", "id=" + fightID);
            }
            return _fData;
        }
    }

    /// <summary>
    /// Mutable static codes for type, 1 and 2.
    /// </summary>
    public static int TYPE_MAIN = 1;

    public static int TYPE_ELITE = 2;
}
