/// <summary>
/// Plain data for one KOBReadyStageCell row: title, info, progress counts and icon value.
/// </summary>
public class KOBReadyStageData
{
    public string title;
    public string info;
    public int curNum;
    public int maxNum;
    public string icon;
}
