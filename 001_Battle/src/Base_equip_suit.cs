/*
 * Serializable suit row keyed by id. It lists its member equipment in eids as text and holds a
 * long needMoney with an integer moneyType.
 */
using System;
using SimpleSQL;

[Serializable]
public class Base_equip_suit
{
    public Base_equip_suit() { }

    [PrimaryKey]
    public int id { get; set; }
    public string name { get; set; }

    public string eids { get; set; }

    public string property { get; set; }

    public long needMoney { get; set; }

    public int moneyType { get; set; }

    public int isShowSpar { get; set; }
}
