/// <summary>
/// Plain holder of three public integers: exp, max and lv.
/// </summary>
public class ExpInfo
{
    public int exp;
    public int max;
    public int lv;
}
