/*
 * Row giving exp and gold per lv, with no primary key attribute.
 */
using SimpleSQL;

public class Base_equip_exp
{
    public Base_equip_exp() { }
    public int lv { get; set; }
    public int exp { get; set; }
    public int gold { get; set; }
}
