/*
 * Serializable layered stage row with a free count, two cost strings and fight limits. fData loads
 * the base_fight row for fightID from the database on first read and caches it.
 */
using System;
using SimpleSQL;

[Serializable]
public class Base_copyactivity_despair
{
    public Base_copyactivity_despair() { }

    [PrimaryKey]
    public int id { get; set; }

    public string name { get; set; }

    public int part { get; set; }

    public int layer { get; set; }

    public int openLv { get; set; }

    public int fightAdvice { get; set; }

    public int fightID { get; set; }

    public int free { get; set; }

    public string cost { get; set; }

    public string cost1 { get; set; }

    public int num { get; set; }

    public string first_award_show { get; set; }

    public string awardShow { get; set; }

    public string scene { get; set; }

    public string info { get; set; }

    public int limitFight { get; set; }

    public int blackFight { get; set; }   

    private Base_fight _fData;
    public Base_fight fData
    {
        get
        {
            // A null result is not cached, so the query repeats on every read until a row is
            // found. Changing fightID later does not refresh a row that is already cached.
            if (_fData == null)
            {
                _fData = DB.DBManager.I.DBH.SelectFirstDB<Base_fight>("base_fight", "id=" + fightID);
            }
            return _fData;
        }
    }

}
