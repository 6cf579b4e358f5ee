/*
 * Row keyed by id holding per-quality coin and stone amounts, a float coe and level bounds.
 */
using SimpleSQL;

public class Base_equip_lv
{
    public Base_equip_lv() { }

    [PrimaryKey]
    public int id { get; set; }

    public int quality { get; set; }

    public int coin { get; set; }

    public int stone { get; set; }

    public float coe { get; set; }

    public int levelDown { get; set; }

    public int levelMax { get; set; }

    /// <summary>
    /// 新加属性条数
    /// </summary>
    public int slot { get; set; }
}
