/// <summary>
/// Row state for one personal science: level, sort key, career and type.
/// </summary>
public class GuildSciencePersonalCellVo
{
    public int lv { get; set; }
    public int sort { get; set; }
    public int career { get; set; }
    public int type { get; set; }
}
