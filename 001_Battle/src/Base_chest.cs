/*
 * Chest row keyed by id. It keeps appearance and count values as integers, and the small, middle
 * and monster awards and the fight data as unparsed strings.
 */
using SimpleSQL;

public class Base_chest
{
    public Base_chest() { }

    [PrimaryKey]
    public int id { get; set; }

    public string name { get; set; }

    public int appear { get; set; }

    public int small { get; set; }

    public int middle { get; set; }

    public int monster { get; set; }

    public int integral { get; set; }

    public string saward { get; set; }

    public string maward { get; set; }

    public string monsterAward { get; set; }

    public string fight { get; set; }
}
