/*
 * Holds one ladder fight record parsed from server JSON. setData reads id, uid and time directly,
 * and splits a comma-separated "content" string for the rest. RankChange compares the rank before
 * and after the fight and returns "Up", "Down", "Level" or "error" for the record row to show.
 */
using LitJson;
using System.Collections;

public class LadderFightRecordVo
{
    public int id;
    public int uid;
    /// <summary>
    /// 0代表败，1代表胜
    /// </summary>
    public string fightResult;
    public int pid;
    public string name;

	private int _lv;
    /// <summary>
    /// For normal ranking records this returns the stored level; for any other isRaids value, such
    /// as low-score challenges, it returns the current player's level.
    /// </summary>
    public int lv
    {
        get
        {
            return isRaids == NORMAL_PLAYER ? _lv : DataPort.user.GetUser().lv;
        }
        set
        {
            _lv = value;
        }
    }
    public int fight;
    public int rank;
    /// <summary>
    /// 战斗时间
    /// </summary>
    public int time;
    public int grow;

	/// <summary>
	/// 0代表正常排名记录，1代表低分挑战记录
	/// </summary>
	public int isRaids;

    /// <summary>
    /// -1 means the server sent no pre-fight rank; RankChange then returns "error".
    /// </summary>
    public int fightBeforeRank = -1;

    public const int NORMAL_PLAYER = 0; //正常排名战斗记录
    public const int LOW_PLAYER = 1; //低分挑战战斗记录

    /// <summary>
    /// Each key is optional; a missing key leaves the field at its previous value.
    /// </summary>
    public void setData(JsonData data)
    {
        IDictionary obj = data;
        if (obj.Contains("id"))
        {
            id = (int)data["id"];
        }

        if (obj.Contains("uid"))
        {
            uid =(int)data["uid"];
        }

        if (obj.Contains("time"))
        {
            time = (int)data["time"];
        }
        if (obj.Contains("content"))
        {
            parseContent((string)data["content"]);
        }
    }

    /// <summary>
    /// Fields are positional: result, pid, name, level, power, grow, rank, record type, and an
    /// optional pre-fight rank. Fewer than eight items throws an index error.
    /// </summary>
    private void parseContent(string value)
    {
        string[] contents = value.Split(',');
        fightResult = contents[0];
        pid = System.Convert.ToInt32(contents[1]);
        name = contents[2];
        _lv = System.Convert.ToInt32(contents[3]);
        fight = System.Convert.ToInt32(contents[4]);
        grow = System.Convert.ToInt32(contents[5]);
        rank = System.Convert.ToInt32(contents[6]);
        isRaids = System.Convert.ToInt32(contents[7]);
        // The pre-fight rank is read only when there are exactly 9 items; any other count leaves
        // it at -1.
        if (contents.Length == 9)//新增字段
        {
            fightBeforeRank = System.Convert.ToInt32(contents[8]);//战斗前排名
        }
    }

    public string RankChange()
    {
        if (fightBeforeRank == -1)
            return "error";
        // A smaller number is a better rank. Rank 5 after 8 before gives -3, which is "Up"; rank 9
        // after 8 before gives 1, which is "Down".
        int canshu = rank - fightBeforeRank;
        string rankChange = string.Empty;
        if (canshu > 0)//战斗后排名比战斗前排名高 证明是排名降低了
        {
            rankChange = "Down";
            return rankChange;
        }
        else if (canshu == 0)//如果相等则排名不变
        {
            rankChange = "Level";
            return rankChange;
        }
        else if (canshu < 0) //战斗后排名比战斗前排名低 证明是排名提高了
        {
            rankChange = "Up";
            return rankChange;
        }
        return rankChange;
    }
}
