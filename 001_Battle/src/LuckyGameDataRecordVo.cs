/// <summary>
/// Value holder carrying one line of record text.
/// </summary>
public class LuckyGameDataRecordVo
{
    public string info;
}
