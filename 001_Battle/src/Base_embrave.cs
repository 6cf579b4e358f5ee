/*
 * Serializable row keyed by id, pairing a buff string with an integer cost.
 */
using System;
using SimpleSQL;

[Serializable]
public class Base_embrave
{
    public Base_embrave() { }

    [PrimaryKey]
    public int id { get; set; }

    public string buff { get; set; }

    public int cost { get; set; }
}
