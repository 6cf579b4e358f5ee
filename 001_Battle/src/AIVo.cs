using System.Collections.Generic;

/// <summary>
/// The actions an AI draws from.
/// </summary>
public class AIVo
{
	public List<AIActionVo> data;

	/// <summary>
	/// Draws an action by weight among those the role can do (statusJudge); null if none.
	/// </summary>
	public AIActionVo Random(IAIRole role)
	{
		if (data == null)
		{
			return null;
		}
		int total = 0;
		for (int i = 0; i < data.Count; i++)
		{
			if (CanUse(data[i], role))
			{
				total += data[i].weight;
			}
		}
		if (total <= 0)
		{
			return null;
		}
		int roll = UnityEngine.Random.Range(0, total);
		for (int i = 0; i < data.Count; i++)
		{
			if (!CanUse(data[i], role))
			{
				continue;
			}
			if (roll < data[i].weight)
			{
				return data[i];
			}
			roll -= data[i].weight;
		}
		return null;
	}

	static bool CanUse(AIActionVo vo, IAIRole role)
	{
		return vo.weight > 0 && (string.IsNullOrEmpty(vo.statusJudge) || role == null || role.IsExistStatus(vo.statusJudge));
	}
}
