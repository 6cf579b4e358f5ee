/*
 * Extends the common fight-end result with the player's current rank and historical rank, both 0
 * until assigned; setData reads the "data" string and splits it on commas.
 */
using LitJson;

/// <summary>
/// 跨服竞技场战斗返回
/// </summary>
public class LadderFightEndVo : FightEndCommonVo
{
    public int rank = 0;
    public int histroyRank = 0;

    public LadderFightEndVo()
    {
    }

    public void setData(JsonData jd)
    {
        string data = (string)jd["data"];
        string[] datas = data.Split(',');
        if (data.IndexOf("spar") != -1)
        {
        }
    }
}
