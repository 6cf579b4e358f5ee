/*
 * Shows one skill of a pet as a list cell and turns pointer gestures into learn, upgrade or info
 * events. UpdateUI works out the upgrade state, label text, upgrade marker, drag permission, grey
 * icon and equipped marker, using the configured max level, the pet's level and the user's skill
 * points. It also caches the unlock row (`open`) and the next-level row (`bSkillLv`).
 * OnUpgradeClick later reads these cached rows, so UpdateUI must run, with `userPet` already set,
 * before any click. Awake wires the gestures once, based on the version's skill type.
 */
using M.Common;
using System;
using LitJson;
using M;
using UnityEngine;
using UnityEngine.UI;
using TMPro;


public class HeroSkillCell_MainRole : UIDataController<User_skill> {

	/// <summary>
	/// Raised by OnUpgradeClick for an unlearned skill (lv 0) once the pet's level reaches open.lv,
	/// with the icon container's world position for effects.
	/// </summary>
	public Action<HeroSkillCell_MainRole, Vector3> onLearn;
	public Action<HeroSkillCell_MainRole,Vector3> onUpgrade;

	[SerializeField]
	Image icon;
	[SerializeField]
	TextMeshProUGUI txtName;
	[SerializeField]
	FollowObjDrag followDrag;
	[SerializeField]
	Material greyMat;
	[SerializeField]
	GameObject objIsEquipped;
	[SerializeField]
	GameObject objIsNew;
	[SerializeField]
	GameObject red;

	public Transform iconContainer;

	private bool isLvFull;

	/// <summary>
	/// Row for the next level of this skill's sort, cached by UpdateUI only while the skill is
	/// below the configured max; OnUpgradeClick checks its roleLv for learned skills.
	/// </summary>
	Base_skill_lv bSkillLv;
	/// <summary>
	/// Unlock row matched by sort, cached only while lv is 0; OnUpgradeClick compares the pet level
	/// against its lv.
	/// </summary>
	Base_skill_open open;

	[HideInInspector]
	public User_pet userPet;

	[HideInInspector]
	public bool isTeach;
	
	[SerializeField]
	GameObject canUpgrade;
	
	[SerializeField]
	Font[] fontStyle;

	public PointerAction pointerAction;


	public Action<User_skill, Vector3> OnShowUserSkillInfo;
	public Action OnHideUserSkillInfo;

	private int coinNum;

	/// <summary>
	/// Set by UpdateUI; only the MAIN_SKILL gesture handlers read it, to choose between upgrading
	/// and showing info.
	/// </summary>
	private bool isCanUpgrade;
	
	private void Awake()
	{
		if (pointerAction != null)
		{
			// Only these two modes wire gestures; any other skill type leaves pointerAction
			// untouched.
			switch (VersionInit.Instance.versionVo.skillType)
			{
				case VersionEnum.SkillType.SUMMON_SKILL:
					pointerAction.OnPointerInsideUpAction = () =>
					{
						Vector3 skillInfoPos = new Vector3(iconContainer.position.x, iconContainer.position.y, iconContainer.position.z);
						OnShowUserSkillInfo?.Invoke(Data, skillInfoPos);
					};
					break;
				case VersionEnum.SkillType.MAIN_SKILL:
					// In MAIN_SKILL mode an upgradable cell upgrades on tap and shows info on long
					// press. Any other cell shows info on press-down and hides it on release.
					pointerAction.OnPointerInsideUpAction = () =>
					{
						if (isCanUpgrade == true)
						{
							OnUpgradeClick();
						}
						else
						{
							OnHideUserSkillInfo?.Invoke();
						}
					};

					pointerAction.OnPointerLongTouchAction = () =>
					{
						if (isCanUpgrade == true)
						{
							Vector3 skillInfoPos = new Vector3(iconContainer.position.x, iconContainer.position.y, iconContainer.position.z);
							OnShowUserSkillInfo?.Invoke(Data, skillInfoPos);
						}
					};

					pointerAction.OnPointerDownAction = () =>
					{
						if (isCanUpgrade == false)
						{
							Vector3 skillInfoPos = new Vector3(iconContainer.position.x, iconContainer.position.y, iconContainer.position.z);
							OnShowUserSkillInfo?.Invoke(Data, skillInfoPos);
						}
					};
					pointerAction.OnPointerExitAction = () =>
					{
						OnHideUserSkillInfo?.Invoke();
					};

					pointerAction.OnPointerLongTouchUpInsideAction = () =>
					{
						OnHideUserSkillInfo?.Invoke();
					};
					break;
			}
		}
	}
	
	public override void UpdateUI()
	{
		isTeach = false;
		Base_skill bSkill = data.BSkill;

		if (red!=null) {
			red.gameObject.SetActive(false);
		}
		// With SKILL_LV_DATA = 10, lv 10 gives 11 > 10 and is treated as maxed, while lv 9 falls
		// through and looks up the level-10 row.
		if (Data.lv + 1 > DataPort.gameConfig.GetIntValue(GameConfigName.SKILL_LV_DATA))
		{
			isCanUpgrade = false;
			if (canUpgrade != null)
			{
				canUpgrade.SetActive(false);
			}

			string txt = string.Empty;
			
			switch (VersionInit.Instance.versionVo.skillType)
			{
				case VersionEnum.SkillType.MAIN_SKILL:
					// Mystery skills show "L" plus the level instead of the localized level text.
					txt = Data.BSkill.type != (int)SkillType.Mystery ? Language.Get(12032, Data.lv.ToString()) : "L" + Data.lv;
					break;
				
				case VersionEnum.SkillType.SUMMON_SKILL:
					txt = Language.Get(12032, Data.lv.ToString());
					break;
			}
			SetTextStyle(txt);
		}
		else
		{
			bSkillLv = DataPort.pet.ListBaseSkillLv.Find(d => d.lv == Data.lv + 1 && d.sort == Data.BSkill.sort);
			
			int roleLv = userPet.lv;
			// Level 0 means not learned, so the label shows the unlock state rather than a level.
			if (Data.lv == 0)
			{
				open = DataPort.pet.ListBaseSkillOpen.Find(d => d.sort == Data.BSkill.sort);
				// When no unlock row exists, the text, marker and isCanUpgrade all keep their
				// previous values.
				if (open != null)
				{
					switch (VersionInit.Instance.versionVo.skillType)
					{
						case VersionEnum.SkillType.MAIN_SKILL:
						
							// Learnable only with at least one skill point and pet level ≥
							// open.lv; e.g. open.lv 5 and pet level 4 shows the requirement text
							// with 5.
							if (DataPort.user.GetUser().skillNum > 0 && open.lv <= roleLv)
							{
								isCanUpgrade = true;
								if (canUpgrade != null)
								{
									canUpgrade.SetActive(true);
								}
							}
							else
							{
								isCanUpgrade = false;
								if (canUpgrade != null)
								{
									canUpgrade.SetActive(false);
								}
							}

							if (roleLv >= open.lv)
							{
								SetTextStyle(Language.Get(12033), 1);
							}
							else
							{
								SetTextStyle(Language.Get(12034, open.lv.ToString()), 1);
							}
							break;
						case VersionEnum.SkillType.SUMMON_SKILL:
							// When the unlock row lists needs, the first status value decides (1
							// or 2 blocks learning); otherwise only the level decides. This mode
							// toggles the marker but not isCanUpgrade.
							int status = DataPort.pet.IsPetCanStudyCurSkill(userPet, Data)[0];
							if (open.DicNeed.Count > 0)
							{
								if (status == 1 || status == 2)
								{
									SetTextStyle(Language.Get(298), 1);
									canUpgrade.SetActive(false);
								}
								else
								{
									SetTextStyle(Language.Get(12033), 1);
									canUpgrade.SetActive(true);
								}
							}
							else if (roleLv >= open.lv)
							{
								SetTextStyle(Language.Get(12033), 1);
								canUpgrade.SetActive(true);
							}
							else
							{
								SetTextStyle(Language.Get(12034, open.lv.ToString()), 1);
								canUpgrade.SetActive(false);
							}
							break;
					}
					
				}
			}
			else
			{
				string txt = string.Empty;
				switch (VersionInit.Instance.versionVo.skillType)
				{
					case VersionEnum.SkillType.MAIN_SKILL:
						txt = Data.BSkill.type != (int)SkillType.Mystery ? Language.Get(12032, Data.lv.ToString()) : "L" + Data.lv;
						txtName.text = txt;
						break;
					case VersionEnum.SkillType.SUMMON_SKILL:
						txt = Language.Get(12032, Data.lv.ToString());
						SetTextStyle(txt);
						break;
				}
				// For learned skills the upgrade state is computed only when the marker exists;
				// otherwise isCanUpgrade keeps its last value.
				if (canUpgrade != null)
				{
					switch (VersionInit.Instance.versionVo.skillType)
					{
						case VersionEnum.SkillType.MAIN_SKILL:
							if (DataPort.user.GetUser().skillNum > 0 && bSkillLv.roleLv <= roleLv)
							{
								isCanUpgrade = true;
								canUpgrade.SetActive(true);
							}
							else
							{
								isCanUpgrade = false;
								canUpgrade.SetActive(false);
							}
							break;
						case VersionEnum.SkillType.SUMMON_SKILL:
							// A first element of -1 is treated as "materials enough".
							if (DataPort.pet.IsRoleUpgradeSkillMatEnough(userPet, Data)[0] == -1)
							{
								isCanUpgrade = true;
								canUpgrade.SetActive(true);
							}
							else
							{
								isCanUpgrade = false;
								canUpgrade.SetActive(false);
							}
							break;
					}
				}
			}
		}
		
		if (followDrag != null)
		{
			// Only learned, unequipped, non-passive skills can be dragged; e.g. lv 3, equip 0,
			// active → draggable, but equip 2 → not.
			followDrag.dragEnable = (data.lv != 0 && data.equip == 0 && !(data.BSkill.type == (int)SkillType.Passive));
		}

		if (icon != null)
		{
			icon.sprite = LoadManager.GetBundleAsset<Sprite>("icon/skill", bSkill.urlPic);
			if (data.lv == 0)
			{
				Func.SetGrey(icon.gameObject, true, true, true);
			}
			else
			{
				Func.SetGrey(icon.gameObject, false, true, true);
			}
		}
		
		// The equipped marker is refreshed only for pets where IsRole() is true.
		if (objIsEquipped != null && userPet.IsRole())
		{
			objIsEquipped.SetActive(data.equip > 0);
		}
	}

	/// <summary>
	/// Checks run in order (max level, skill points, then the unlock or next-level requirement);
	/// each failure shows a tip and returns without raising an event.
	/// </summary>
	public void OnUpgradeClick()
	{
		if (Data.lv >= DataPort.gameConfig.GetIntValue(GameConfigName.SKILL_LV_DATA))
		{
			DataPort.tip.ViewSys(Language.Get(12035), false);
			return;
		}

		if (DataPort.user.GetUser().skillNum <= 0)
		{
			DataPort.tip.ViewSys(Language.Get(12036), false);
			return;
		}

		if (data.lv == 0)
		{
			if (userPet.lv >= open.lv)
			{
				if (this.onLearn != null)
				{
					Vector3 skillInfoPos = new Vector3(iconContainer.position.x, iconContainer.position.y, iconContainer.position.z);
					this.onLearn(this, skillInfoPos);
				}
			}
			else
			{
				DataPort.tip.ViewSys(Language.Get(12037, open.lv.ToString()), false);
			}
		}
		else
		{
			if (userPet.lv < bSkillLv.roleLv)
			{
				DataPort.tip.ViewSys(Language.Get(12037, bSkillLv.roleLv.ToString()), false);
				return;
			}
			if (this.onUpgrade != null)
			{
				Vector3 skillInfoPos = new Vector3(iconContainer.position.x, iconContainer.position.y, iconContainer.position.z);
				this.onUpgrade(this, skillInfoPos);
			}
		}
	}

	/// <summary>
	/// Always writes the text; style 1 is passed only for unlock-state labels.
	/// </summary>
	private void SetTextStyle(string txt, int style = 0)
	{
		txtName.text = txt;

		switch (VersionInit.Instance.versionVo.skillType)
		{
			case VersionEnum.SkillType.SUMMON_SKILL:
				Color color = Color.white;
				int fontSize = 26;
				
				switch (style)
				{
					case 1:
						color = Func.Obj2Color(0xaf7a5bff);
						break;
				}
				break;

			case VersionEnum.SkillType.MAIN_SKILL:
				break;
		}
	}
	
	/// <summary>
	/// Drops listener references so destroyed cells no longer call back into the controller.
	/// </summary>
	private void OnDestroy()
	{
		onUpgrade = null;
		onLearn = null;
		OnShowUserSkillInfo = null;
		OnHideUserSkillInfo = null;
	}
}
