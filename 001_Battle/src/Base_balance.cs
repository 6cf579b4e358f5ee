/*
 * Row keyed by id, holding a key string and a string named T.
 */
using SimpleSQL;

public class Base_balance
{
    public Base_balance() { }

    [PrimaryKey]
    public int id { get; set; }

    public string key { get; set; }

    public string T { get; set; }
}
