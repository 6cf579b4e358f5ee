/*
 * Serializable equipment row deriving from styleCell. It holds quality, career, type and grade
 * values and keeps its property, propertyUp and compose strings unparsed.
 */
using System;
using SimpleSQL;

[Serializable]
public class Base_equip : styleCell
{
    public Base_equip() { }

    [PrimaryKey]

    public int id { get; set; }

    public string name { get; set; }

    public int quality { get; set; }

    public int strength { get; set; }

    public int career { get; set; }

    public string showType { get; set; }

    public int type { get; set; }

    public string property { get; set; }

    public string propertyUp { get; set; }

    public string info { get; set; }

    public string urlPic { get; set; }

    public int isBox { get; set; }

    public string compose { get; set; }

    public int grade { get; set; }

    public int exp { get; set; }

    /// <summary>
    /// Codes for the type field. Being static rather than const, they can be reassigned at run
    /// time.
    /// </summary>
    public static int TYPE_SHIELD = 1;

    public static int TYPE_WEAPON = 2;

    public static int TYPE_CLOTHES = 3;
}
