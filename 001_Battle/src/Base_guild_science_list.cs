/// <summary>
/// Plain data holder pairing an integer id and type with name, info and picture-URL strings.
/// </summary>
public class Base_guild_science_list
{
    public int id { get; set; }
    public string name { get; set; }
    public int type { get; set; }
    public string info { get; set; }
    public string urlPic { get; set; }
}
