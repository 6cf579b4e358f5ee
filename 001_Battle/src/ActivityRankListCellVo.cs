using LitJson;

/// <summary>
/// One ranking of the ranking event: its type and its entry of the NewRank.init reply.
/// </summary>
public class ActivityRankListCellVo
{
	public ActivityRankListType type;
	public JsonData jData;
}
