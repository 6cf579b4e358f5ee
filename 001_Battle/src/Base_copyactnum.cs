/*
 * Serializable row giving a count num per chapter, with integer constants 1 to 5 naming activity
 * kinds.
 */
using System;
using SimpleSQL;

[Serializable]
public class Base_copyActNum
{
    public Base_copyActNum() { }

    [PrimaryKey]
    public int id { get; set; }

    public string chapter { get; set; }

    public string name { get; set; }

    public int num { get; set; }

    /// <summary>
    /// These are const, so their values are compiled into any code that uses them.
    /// </summary>
    public const int TYPE_MAGIC = 1;
    public const int TYPE_THEREST = 2;
    public const int TYPE_GOBLIN = 3;
    public const int TYPE_BOAR = 4;

    public const int TYPE_RUNE = 5;
}
