using UnityEngine;

/// <summary>
/// Script of the "HeroUpgradeMainRole" panel (the main role's property, equipment and skill
/// pages). A page that opens a panel over it hides the panel's content with SetPanel(false) and
/// shows it again when that panel closes; skill tips are shown by its skill page.
/// </summary>
public class HeroUpgrade_MainRole : UIViewController
{
	public static HeroUpgrade_MainRole instance;

	/// <summary>
	/// Everything of the panel that is hidden while another panel covers it.
	/// </summary>
	[SerializeField]
	GameObject content;

	protected override void Awake()
	{
		base.Awake();
		instance = this;
	}

	void OnDestroy()
	{
		if (instance == this)
		{
			instance = null;
		}
	}

	public void SetPanel(bool isShow)
	{
		if (content != null)
		{
			content.SetActive(isShow);
		}
	}

	public void OnShowSkillInfo(User_skill skill, Vector3 pos)
	{
		HeroSkillControllerMainRole skills = GetComponentInChildren<HeroSkillControllerMainRole>(true);
		if (skills != null)
		{
			skills.OnShowSkillInfo(skill, pos);
		}
	}

	public void OnHideSkillInfo()
	{
		HeroSkillControllerMainRole skills = GetComponentInChildren<HeroSkillControllerMainRole>(true);
		if (skills != null)
		{
			skills.OnHideSkillInfo();
		}
	}
}
