/*
 * Base for sweep panels, sharing ucopy and the static awardNeed string.
 */
using UnityEngine;

public class RaidsBase : MonoBehaviour
{
	public static string awardNeed;

	public User_copy ucopy;

	public virtual void UpdateChallengeText(int num)
	{
	}

	public virtual void InitVersion()
	{
	}
}
