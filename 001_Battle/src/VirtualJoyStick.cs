using UnityEngine;

/// <summary>
/// Touch control of the fight screen. Its SkillLauncher reports the gestures the main role acts
/// on; the fight UI hides the whole control when the fight ends.
/// </summary>
public class VirtualJoyStick : M.BaseISingleton<VirtualJoyStick>
{
	SkillLauncher skillLauncher;

	public SkillLauncher SkillLauncher
	{
		get
		{
			if (skillLauncher == null)
			{
				skillLauncher = GetComponent<SkillLauncher>();
				if (skillLauncher == null)
				{
					skillLauncher = gameObject.AddComponent<SkillLauncher>();
				}
			}
			return skillLauncher;
		}
	}
}
