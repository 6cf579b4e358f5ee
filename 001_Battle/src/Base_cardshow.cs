/*
 * Serializable row pairing a primary key id with a pid value.
 */
using System;
using SimpleSQL;

[Serializable]
public class Base_cardShow
{
    public Base_cardShow () {}
    [PrimaryKey]
    public int id { get; set; }
    public int pid { get; set; }
}
