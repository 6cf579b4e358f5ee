/*
 * Row keyed by id holding one float time value.
 */
using SimpleSQL;

public class Base_chest_per
{
    public Base_chest_per() { }

    [PrimaryKey]
    public int id { get; set; }

    public float time { get; set; }
}
