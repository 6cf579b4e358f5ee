using System.Collections.Generic;

/// <summary>
/// An AI action: steps run one after another. weight is its share when an action is drawn;
/// statusJudge, when set, limits it to roles that have that animation state.
/// </summary>
public class AIActionVo
{
	public int weight;
	public string statusJudge;
	public List<AIChangeVo> list;
}
