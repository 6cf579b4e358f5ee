/*
 * Serializable dig stage row with two lazily loaded fight rows. fData covers fightID and fBossData
 * covers fightBossID. Each is fetched from base_fight on first read and cached in its own field.
 * The award strings and the three cost integers carry no logic here.
 */
using System;
using SimpleSQL;

[Serializable]
public class Base_copyActivity_dig
{
	public Base_copyActivity_dig () {}

    private Base_copyActivity_dig base_copyActivity_dig;

    [PrimaryKey]
    public int id { get; set; }

    public string name { get; set; }

    public string conditionInfo { get; set; }

    public int openLv { get; set; }

    public int fightAdvice { get; set; }

    public int fightID { get; set; }

    public int fightBossID { get; set; }

    public int needAction { get; set; }

    public float expTeam { get; set; }

    public float expHero { get; set; }

    public float gold { get; set; }

    public string awardShow { get; set; }
    
    public string award { get; set; }

    public string award_Boss { get; set; }

    public string award_Gem { get; set; }

    public string award_Box { get; set; }

    public string scene { get; set; }

    public string info { get; set; }

    public string param { get; set; }

    public int costDig { get; set; }

    public int costRefresh { get; set; }

    public int costChange { get; set; }
    
    private Base_fight _fData;
    public Base_fight fData
    {
        get
        {
            // Reading fData does not load the boss row. A null result is left uncached and queried
            // again on the next read.
            if (_fData == null)
            {
                _fData = DB.DBManager.I.DBH.SelectFirstDB<Base_fight>("base_fight", "id=" + fightID);
            }
            return _fData;
        }
    }
    
    private Base_fight _fBossData;
    public Base_fight fBossData
    {
        get
        {
            if (_fBossData == null)
            {
                // Keyed on fightBossID, so even when it equals fightID a second query runs. A null
                // result is retried on each read, just as for fData.
                _fBossData = DB.DBManager.I.DBH.SelectFirstDB<Base_fight>("base_fight", "id=" + fightBossID);
            }
            return _fBossData;
        }
    }

}
