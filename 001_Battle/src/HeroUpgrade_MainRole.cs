using UnityEngine;

/// <summary>
/// Script of the "HeroUpgradeMainRole" panel (the main role's property, equipment and skill
/// pages). It opens on the page its data asks for (a HeroUpgradeOpenType, else the property page)
/// and gives the pages the main role; the skill page takes it in its own OnBeforeShow. A page
/// that opens a panel over it hides the panel's content with SetPanel(false) and shows it again
/// when that panel closes; skill tips are shown by its skill page.
/// </summary>
public class HeroUpgrade_MainRole : UIViewController
{
	public static HeroUpgrade_MainRole instance;

	/// <summary>
	/// Everything of the panel that is hidden while another panel covers it.
	/// </summary>
	[SerializeField]
	GameObject content;

	/// <summary>
	/// The page tabs in the order of HeroUpgradeOpenType: property, equipment, skills.
	/// </summary>
	[SerializeField]
	TabController tabController;

	/// <summary>
	/// The equipment page, made in the content the first time it is chosen.
	/// </summary>
	[SerializeField]
	GameObject heroEquipControllerObj;
	HeroEquipController heroEquipController;

	protected override void Awake()
	{
		base.Awake();
		instance = this;
		tabController.clickCB = SelectTab;
	}

	protected override void OnBeforeShow()
	{
		base.OnBeforeShow();
		object openType = GetPinelineData();
		tabController.OnSwitchTab(openType is HeroUpgradeOpenType ? (int)(HeroUpgradeOpenType)openType : (int)HeroUpgradeOpenType.PROPERTY);
	}

	/// <summary>
	/// Shows the page of the index (a HeroUpgradeOpenType) with the main role, the others hidden.
	/// </summary>
	public void SelectTab(int selectIndex)
	{
		HeroPropertyController_MainRole property = GetComponentInChildren<HeroPropertyController_MainRole>(true);
		property.gameObject.SetActive(selectIndex == (int)HeroUpgradeOpenType.PROPERTY);
		if (selectIndex == (int)HeroUpgradeOpenType.PROPERTY)
		{
			property.Data = DataPort.user.Role;
		}
		if (selectIndex == (int)HeroUpgradeOpenType.EQUIP || heroEquipController != null)
		{
			if (heroEquipController == null)
			{
				GameObject tmp = GameObject.Instantiate(heroEquipControllerObj);
				tmp.transform.SetParent(content.transform, false);
				heroEquipController = tmp.GetComponent<HeroEquipController>();
			}
			heroEquipController.gameObject.SetActive(selectIndex == (int)HeroUpgradeOpenType.EQUIP);
			if (selectIndex == (int)HeroUpgradeOpenType.EQUIP)
			{
				heroEquipController.Data = DataPort.user.Role;
			}
		}
		GetComponentInChildren<HeroSkillControllerMainRole>(true).gameObject.SetActive(selectIndex == (int)HeroUpgradeOpenType.SKILL);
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
