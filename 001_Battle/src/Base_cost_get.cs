/*
 * Serializable row keyed by id, pairing a type and num with integer cost and get values.
 */
using System;
using SimpleSQL;

[Serializable]
public class Base_cost_get
{
    public Base_cost_get()
    {
    }

    //在此标记为主键
    [PrimaryKey]
    public int id { get; set; }

    public int type { get; set; }

    public int num { get; set; }

    public int cost { get; set; }

    public int get { get; set; }
}
