/*
 * Row of rise data per lv: quality, strength, max, a props string, and gold and role level values,
 * with name stored as an integer.
 */
using SimpleSQL;

public class Base_equip_rise
{
    public Base_equip_rise() { }

    public int lv { get; set; }

    public int name { get; set; }

    public int quality { get; set; }

    public int strength { get; set; }

    public int max { get; set; }

    public string props { get; set; }

    public string urlPic { get; set; }

    public int gold { get; set; }

    public int roleLv { get; set; }
}
