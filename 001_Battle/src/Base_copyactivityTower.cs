/*
 * Serializable tower floor row keyed by id. It locates a floor by part and layer and keeps its
 * award, sweep, halfway and settlement data as unparsed strings. It has no fight lookup of its
 * own; fightID is only a stored number here.
 */
using System;
using SimpleSQL;

[Serializable]
public class Base_copyActivityTower
{
    public Base_copyActivityTower() { }

    [PrimaryKey]
    public int id { get; set; }

    public string name { get; set; }
    
    public int part { get; set; }

    public int layer { get; set; }

    public bool isBoss { get; set; }

    public int openLv { get; set; }

    public int fightAdvice { get; set; }

    public int fightID { get; set; }

    public string first_award { get; set; }

    public string awardShow { get; set; }
    
    public string sweep { get; set; }

    public string halfway { get; set; }

    public string settlement { get; set; }

    public string intervalAward { get; set; }

    public string openRide { get; set; }

    public string scene { get; set; }
}
