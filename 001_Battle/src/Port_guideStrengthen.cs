/*
 * Rates the player's progress in each strengthening area against a level-based target and opens
 * the screen where that area can be improved. GetRecommendGradePower reads the target for a level
 * from the cached base_guide_grade rows, and GetPower totals the player's current value from the
 * role, equipment, pets, rides and maids. GetGrade divides the current value by the target and
 * buckets the ratio into a grade, which indexes GRADE_TEXT. WayToView maps a guide node's wayTo
 * name to a UI or jump call. Destroy and the GRADE_TEXT setter clear the two lazy caches so they
 * reload on next read.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using DB;
using LitJson;
using M;
using UnityEngine;

public class Port_guideStrengthen : IPort 
{
	/// <summary>
	/// Cache of the base_guide_grade table rows; filled on first read of ListBaseGuideGrade and
	/// reset by Destroy.
	/// </summary>
	private List<Base_guide_grade> _listBaseGuideGrade;

	public List<Base_guide_grade> ListBaseGuideGrade
    {
		get
		{
			// The table is queried only while the cache is null, so after Destroy the next read
			// queries it again.
			if(_listBaseGuideGrade == null)
			{
				_listBaseGuideGrade = DBManager.I.DBH.SelectDB<Base_guide_grade>("base_guide_grade", string.Empty, string.Empty);
			}
			return _listBaseGuideGrade;
		}
    }

    public float GetRecommendGradePower(string type)
    {
		// Uses the current user's level, so the target follows the player as they level up.
		return GetRecommendGradePower(type, DataPort.user.GetUser().lv);
	}

    public float GetRecommendGradePower(string type, int lv)
    {
		// Enum.Parse throws if the string is not the name of a GuideStrengthenType member; the
		// same holds for the other string overloads.
		GuideStrengthenType typeE = (GuideStrengthenType)Enum.Parse(typeof(GuideStrengthenType), type);
		return GetRecommendGradePower(typeE, lv);
    }

    public float GetRecommendGradePower(GuideStrengthenType type, int lv)
    {
		string typeName = type.ToString();
		// Picks the grade row whose lv equals the given level; the row's property named after the
		// enum value holds the target for that area.
		Base_guide_grade bgg = ListBaseGuideGrade.Find(d => d.lv == lv);
		Type t = bgg.GetType();
		// The property is looked up by the enum's name, so each GuideStrengthenType handled here
		// needs a same-named public property on Base_guide_grade.
		System.Reflection.PropertyInfo modify = t.GetProperty(typeName, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public);
		float recommenedPower = 0;
		// An exception inside this block is only logged, and the method returns whatever
		// recommenedPower held before the throw, 0 if nothing was assigned yet.
		try
		{
			string data = null;
			JsonData jd = null;
			switch (type)
			{
			case GuideStrengthenType.strengthen:
				// For strengthen the column is a plain int; every other type stores a JSON string
				// whose "data" field is the base target.
				recommenedPower = (int)modify.GetValue(bgg, null);
				break;

			case GuideStrengthenType.ride:
				data = (string)modify.GetValue(bgg, null);
				jd = JsonMapper.ToObject(data);
				recommenedPower = (int)jd["data"];
				// Each rideGroup entry adds its own "data" only when the user owns at least one
				// ride in that group, e.g. base 100 plus entries of 20 and 30 with only the first
				// group owned gives 120.
				if (jd.Contains("rideGroup"))
				{
					JsonData rideGroup = jd["rideGroup"];
					for (int i = 0; i < rideGroup.Count; i++)
					{
						JsonData d = rideGroup[i];
						Base_ride_group brg = DataPort.ride.ListBaseRideGroup.Find(s => s.id == (int)d["id"]);
						List<User_ride> listUserRideTemp = DataPort.ride.GetListUserRidesByGroup(brg, false);
						if (listUserRideTemp.Count > 0)
						{
							recommenedPower += (int)d["data"];
						}
					}
				}
				break;

			case GuideStrengthenType.heroStarUpgrade:
				List<User_pet> listUserPet = DataPort.pet.GetAllUserPet().FindAll(d => !d.IsRole() && d.lv > 0);
				data = (string)modify.GetValue(bgg, null);
				jd = JsonMapper.ToObject(data);
				recommenedPower = (int)jd["data"];
				// The per-hero target is scaled by the number of non-role pets with level above 0,
				// e.g. 5 per hero and 4 such pets gives 20.
				recommenedPower *= listUserPet.Count;
				break;

			default:
				data = (string)modify.GetValue(bgg, null);
				jd = JsonMapper.ToObject(data);
				recommenedPower = (int)jd["data"];
				break;
			}

		}
		catch
		{
			Debug.Log("here");
		}

		return recommenedPower;
    }

    public float GetPower(string type)
    {
		GuideStrengthenType guideType = (GuideStrengthenType)Enum.Parse(typeof(GuideStrengthenType), type);
		return GetPower(guideType);
    }

	public float GetPower(GuideStrengthenType type)
	{
		float power = 0f;
		int value = 0;
		int num = 0;
		switch (type)
		{
		case GuideStrengthenType.strengthen:
			// Only NORMAL-formation pets whose position is within the configured FORMATION_NUM
			// count toward the total fight power.
			List<User_pet> listPet = DataPort.pet.GetUserPetsInPosition(FormationType.NORMAL)
				.FindAll(d => d.position <= DataPort.gameConfig.GetIntValue(GameConfigName.FORMATION_NUM));
			for (int i = 0; i < listPet.Count; i++)
			{
				power += listPet[i].FightPower;
			}
			break;

		case GuideStrengthenType.roleStarUpgrade:
			// The +1 puts the grow value on the same scale as the per-pet grow + 1 used for
			// heroStarUpgrade.
			power = DataPort.user.Role.BGrow.grow + 1;
			break;

		case GuideStrengthenType.equipStrengthen:
			List<User_equip> listEquipStrengthen = DataPort.user.Role.Equips;
			Property listEquipStrengthenProperty = new Property();
			foreach (var item in listEquipStrengthen)
			{
				// Only base equipment properties are summed, so refine and gem bonuses stay out of
				// this figure.
				listEquipStrengthenProperty += item.BaseProperty;
			}
			power = (int)listEquipStrengthenProperty.FightPowerNonPerson;
			break;

		case GuideStrengthenType.equipRefine:
			List<User_equip> listEquipRefine = DataPort.user.Role.Equips;
			Property EquipRefineProperty = new Property();
			foreach (var item in listEquipRefine)
			{
				// The refined part is the full property minus the gem property, so gems counted
				// under roleGem are not counted twice.
				EquipRefineProperty += item.Property - item.GemProperty;
			}
			power = (int)EquipRefineProperty.FightPowerNonPerson;
			break;

		case GuideStrengthenType.roleSkill:
			List<User_skill> listSkill = DataPort.user.Role.Skills;
			int lv = 0;
			foreach (var item in listSkill)
			{
				lv += item.lv;
			}
			// Subtracts 3 from the summed skill levels, e.g. three skills at levels 2, 3 and 4
			// give 9 - 3 = 6.
			power = lv - 3;
			break;

		case GuideStrengthenType.heroLevelUpgrade:
			List<User_pet> listPetLv;
			// The version's formation setting chooses between heroes placed in the NORMAL
			// formation and all owned heroes with a level above 0.
			switch (VersionInit.Instance.versionVo.formationNum)
			{
			case VersionEnum.FormationNumType.Default:
			case VersionEnum.FormationNumType.Value3_15:
				listPetLv = DataPort.pet.GetUserPetsInPosition(FormationType.NORMAL).FindAll(d => !d.IsRole());
				break;
			default:
				listPetLv = DataPort.pet.GetAllUserPet().FindAll(d => !d.IsRole() && d.lv > 0);
				break;
			}
			
			// Adds up the level of each selected hero; the role itself is excluded by the IsRole
			// filter.
			listPetLv.ForEach(d =>
			{
				power += d.lv;
			});
			if (num > 0)
			{
				power = power / num;
			}
			break;

		case GuideStrengthenType.heroRune:
			List<User_pet> listPetRune;
			switch (VersionInit.Instance.versionVo.formationNum)
			{
			case VersionEnum.FormationNumType.Default:
			case VersionEnum.FormationNumType.Value3_15:
				listPetRune = DataPort.pet.GetUserPetsInPosition(FormationType.NORMAL).FindAll(d => !d.IsRole());
				// In these versions the rune total is averaged over the number of usable formation
				// positions; in the other branch num stays 0 and the total is returned as is.
				num = DataPort.pet.FormationPosCanIn(false);
				break;
			default:
				listPetRune = DataPort.pet.GetAllUserPet().FindAll(d => !d.IsRole() && d.lv > 0);
				break;
			}

			listPetRune.ForEach(d =>
			{
				power += (int)d.RuneProperty.FightPower;
			});
			if (num > 0)
			{
				power = power / num;
			}
			break;

		case GuideStrengthenType.heroStarUpgrade:
			List<User_pet> listPetStar = DataPort.pet.GetAllUserPet().FindAll(d => !d.IsRole() && d.lv > 0);
			listPetStar.ForEach(d =>
			{
				// Each hero contributes grow + 1, matching the count-scaled target in
				// GetRecommendGradePower.
				power += (d.BGrow.grow + 1);
			});
			break;

		case GuideStrengthenType.heroSkill:
			List<User_pet> listPetSkill;
			switch (VersionInit.Instance.versionVo.formationNum)
			{
			case VersionEnum.FormationNumType.Default:
			case VersionEnum.FormationNumType.Value3_15:
				listPetSkill = DataPort.pet.GetUserPetsInPosition(FormationType.NORMAL).FindAll(d => !d.IsRole());
				num = DataPort.pet.FormationPosCanIn(false);
				break;
			default:
				listPetSkill = DataPort.pet.GetAllUserPet().FindAll(d => !d.IsRole() && d.lv > 0);
				num = listPetSkill.Count;
				break;
			}

			foreach (var item in listPetSkill)
			{
				// Only skills with a level above 0 are summed into value.
				List<User_skill> listSkillTemp = item.Skills.FindAll(d => d.lv > 0);
				foreach (var item1 in listSkillTemp)
				{
					value += item1.lv;
				}
			}
			if (num > 0)
			{
				// Both operands are int, so the average is truncated before it is stored, e.g. 7
				// skill levels over 2 heroes gives 3, not 3.5.
				power = value / num;
			}
			break;

		case GuideStrengthenType.heroGod:
			List<User_pet> listPetGod = DataPort.pet.GetAllUserPet().FindAll(d => !d.IsRole() && d.lv > 0);
			switch (VersionInit.Instance.versionVo.formationNum)
			{
			case VersionEnum.FormationNumType.Default:
			case VersionEnum.FormationNumType.Value3_15:
				listPetGod = DataPort.pet.GetUserPetsInPosition(FormationType.NORMAL).FindAll(d => !d.IsRole());
				num = DataPort.pet.FormationPosCanIn(false);
				break;
			default:
				listPetGod = DataPort.pet.GetAllUserPet().FindAll(d => !d.IsRole() && d.lv > 0);
				num = listPetGod.Count;
				break;
			}

			Property listHeroGodProperty = new Property();
			foreach (var item in listPetGod)
			{
				// Heroes without a GodProperty are skipped rather than added.
				if (item.GodProperty != null)
				{
					listHeroGodProperty += item.GodProperty;
				}
			}

			if (num > 0)
			{
				// The summed fight power is cast to int before dividing by num, so the average is
				// truncated.
				power = (int)listHeroGodProperty.FightPowerNonPerson / num;
			}
			break;

		case GuideStrengthenType.roleGem:
			List<User_equip> listEquipGem = DataPort.user.Role.Equips;
			Property listEquipGemProperty = new Property();
			foreach (var item in listEquipGem)
			{
				listEquipGemProperty += item.GemProperty;
			}
			power = (int)listEquipGemProperty.FightPowerNonPerson;
			break;

		case GuideStrengthenType.heroGem:
			List<User_pet> listPetGem = DataPort.pet.GetUserPetsInPosition(FormationType.NORMAL).FindAll(d => !d.IsRole());
			Property listpetGemProperty = new Property();
			foreach (var item in listPetGem)
			{
				for (int i = 0; i < item.godGem.Length; i++)
				{
					// Each godGem entry is a comma-separated list of gem ids; ids of 0 or less are
					// skipped and each remaining id's base gem property is parsed from JSON and
					// added.
					string[] arr = item.godGem[i].ToArray(',', true, true);
					int len = arr.Length;
					Base_gem bg = null;
					Property ptmpGem = null;
					for (int j = 0; j < len; j++)
					{
						if (int.Parse(arr[j]) > 0)
						{
							bg = DataPort.gem.ListBaseGem.Find(d => d.id == int.Parse(arr[j]));
							if (ptmpGem == null)
							{
								ptmpGem = new Property();
								ptmpGem.InitValueFromJson(bg.property);
							}
							else
							{
								Property ptmpGemInfo = new Property();
								ptmpGemInfo.InitValueFromJson(bg.property);
								ptmpGem += ptmpGemInfo;
							}
						}
					}

					// A slot with no positive ids leaves ptmpGem null and adds nothing.
					if (ptmpGem != null)
					{
						listpetGemProperty += ptmpGem;
					}
				}
			}
			power = (int)listpetGemProperty.FightPowerNonPerson;
			break;

		case GuideStrengthenType.ride:
			// Only the latest rides returned by GetLastestUserRides are summed; with none, power
			// stays 0.
			List<User_ride> listCurUserRide = DataPort.ride.GetLastestUserRides(DataPort.ride.GetUserRides(false));
			if (listCurUserRide.Count != 0)
			{
				Property listCurUserRideProperty = new Property();
				foreach (var item in listCurUserRide)
				{
					listCurUserRideProperty += item.Property;
				}
				power = (int)listCurUserRideProperty.FightPower;
			}
			break;

		case GuideStrengthenType.maid:
			Property[] userProperty = DataPort.maid.GetMaidProperty(DataPort.maid.getAllUserMaids(), true);
			// The second maid property set is weighted twice, e.g. fight powers 100 and 50 give
			// 100 + 50 * 2 = 200.
			power = (int)userProperty[0].FightPower + (int)userProperty[1].FightPower * 2;
			break;
		}

		return power;
	}

    /// <summary>
    /// Calls the shared DataPort.guideStrengthen instance rather than this object, then grades the
    /// ratio of current to target power.
    /// </summary>
    public int GetGrade(GuideStrengthenType type, int lv)
    {
		float power = DataPort.guideStrengthen.GetPower(type);
		float recommonedPower = DataPort.guideStrengthen.GetRecommendGradePower(type, lv);
		return GetGrade(type, power, recommonedPower);
	}

	public int GetGrade(string type, int lv)
	{
		GuideStrengthenType strengthenType = (GuideStrengthenType)Enum.Parse(typeof(GuideStrengthenType), type);
		return GetGrade(strengthenType, lv);
	}

	/// <summary>
	/// 得到 属性等级
	/// </summary>
	/// <returns>The property grade.</returns>
	/// <param name="type">Type.</param>
	/// <param name="power">Power.</param>
	/// <param name="recommonedPower">Recommoned power.</param>
	public int GetGrade(GuideStrengthenType type, float power, float recommonedPower)
	{
		int gride = 0;
		// The ratio is rounded to two decimals by formatting and parsing, so 0.949 becomes 0.95
		// and falls in the 0.95 band.
		float grade = 1 * power / recommonedPower;
		grade = float.Parse(grade.ToString("f2"));
		// strengthen has five grades, 0 to 4, with a top band at 1.1 or more; every other type
		// tops out at grade 3 from 0.95 upward.
		if (type == GuideStrengthenType.strengthen)
        {
			if (grade < 0.6f)
			{
				return 0;
			}
			else if (grade >= 0.6f && grade < 0.8f)
			{
				return 1;
			}
			else if (grade >= 0.8f && grade < 0.95f)
			{
				return 2;
			}
			else if (grade >= 0.95f && grade < 1.1f)
			{
				return 3;
			}
			else if (grade >= 1.1f)
			{
				return 4;
			}
		}
		else
        {
			if (grade < 0.6f)
			{
				return 0;
			}
			else if (grade >= 0.6f && grade < 0.8f)
			{
				return 1;
			}
			else if (grade >= 0.8f && grade < 0.95f)
			{
				return 2;
			}
			else if (grade >= 0.95f)
			{
				return 3;
			}
		}
		// Reached only when no band above matched, giving grade 0.
		return gride;
	}

	public void Destroy()
	{
		// Drops the grade table cache so the next ListBaseGuideGrade read queries the database
		// again.
		_listBaseGuideGrade = null;
	}

	/// <summary>
	/// 跳转
	/// </summary>
	/// <param name="bgn">Bgn.</param>
	public void WayToView(Base_guide_node bgn)
	{
		// The node's wayTo string must name a GuideStrengthenWayToType member or Enum.Parse throws
		// before any UI opens.
		GuideStrengthenWayToType type = (GuideStrengthenWayToType)Enum.Parse(typeof(GuideStrengthenWayToType), bgn.wayTo);
		switch (type)
		{
		case GuideStrengthenWayToType.roleStarUpgrade:
			MainController.OpenUI("HeroUpgradeFoster", null, DataPort.user.Role);
			break;

		case GuideStrengthenWayToType.equipStrengthen:
			MainController.OpenUI("EquipsStrengthen");
			break;

		case GuideStrengthenWayToType.equipRefine:
			// Equipped items are those with position above 0; the first one's equipment type minus
			// 1 is passed as the start position, which is -1 when nothing is equipped.
			List<User_equip> listEquips = DataPort.equip.queueNotSort.FindAll(d => d.position > 0);
			Dictionary<string, object> dic = new Dictionary<string, object>();
			int num = 0;
			if (listEquips.Count > 0)
			{
				num = listEquips[0].BaseEquip.type;
			}
			// Dictionary.Add throws on duplicate keys, but dic is new on each call so both keys
			// are added once.
			dic.Add("position", num - 1);
			dic.Add("equips", listEquips);
			MainController.OpenUI("EquipsRefine", null, dic);
			break;

		case GuideStrengthenWayToType.roleSkill:
			MainController.OpenUI("HeroUpgradeMainRole", null, HeroUpgradeOpenType.SKILL);
			break;

		case GuideStrengthenWayToType.heroLevelUpgrade:
		case GuideStrengthenWayToType.heroRune:
		case GuideStrengthenWayToType.heroStarUpgrade:
		case GuideStrengthenWayToType.heroSkill:
		case GuideStrengthenWayToType.heroGod:
		case GuideStrengthenWayToType.heroGem:
			// All hero-related guides open the same HeroPet screen.
			MainController.OpenUI("HeroPet");
			break;

		case GuideStrengthenWayToType.roleGem:
			MainController.OpenUI("EquipsStone");
			break;

		case GuideStrengthenWayToType.ride:
			MainController.OpenUI("RideDressUp");
			break;

		case GuideStrengthenWayToType.maid:
			MainController.OpenUI("MaidLive2D");
			break;

		case GuideStrengthenWayToType.charge:
			MainController.OpenUI("VIP");
			break;
		case GuideStrengthenWayToType.missionGrow:
			MainController.OpenUI("Mission", null, "mission");
			break;

		case GuideStrengthenWayToType.missionDaily:
			MainController.OpenUI("Mission", null, "missionDaily");
			break;

		case GuideStrengthenWayToType.ladder:
			MainController.OpenUI("Ladder");
			break;

		case GuideStrengthenWayToType.gold:
			MainController.OpenUI("GoldPointing");
			break;

		case GuideStrengthenWayToType.copyNormal:
			MainController.OpenUI("CopySelect", null, MissionListController.getCopyLastVO("Copy", false),false,true);
			break;

		case GuideStrengthenWayToType.copyElite:
			// Elite copies open only once that function is unlocked; otherwise a localized system
			// tip is shown and the method returns.
			if(!OpenFunc.IsOpen(BtnFuncCellType.j精英副本))
			{
				DataPort.tip.ViewSys(Language.Get(43011, null, '#'), false);
				return;
            }
			MainController.OpenUI("CopySelect", null, MissionListController.getCopyLastVO("CopyElite", false),false,true);
			break;

		case GuideStrengthenWayToType.copyGold:
			GetWayTo.GetWayToVo vo = new GetWayTo.GetWayToVo(GetWayTo.GoToType.Golbin);
			DataPort.getWay.ToSys(vo);
			break;

			case GuideStrengthenWayToType.guildGuess:
			// A gid of 0 means the user has no guild, so a tip is shown instead of the guild
			// screen.
			if(DataPort.user.data.gid == 0)
			{
				DataPort.tip.ViewSys(Language.Get(11022, null, '#'), false);
				return;
				}
			MainController.OpenUI("GuildMain", null, new GuildJumpVo("GameGuess", null));
			break;
			case GuideStrengthenWayToType.buyAction:
			MainController.OpenUI("TipBuyAction");
			break;
			case GuideStrengthenWayToType.flower:
			MainController.OpenUI("Social");
			break;
			// actionGift has no target and does nothing.
			case GuideStrengthenWayToType.actionGift:
			break;
			case GuideStrengthenWayToType.heroCard:
			GetWayTo.GetWayToVo vo1 = new GetWayTo.GetWayToVo(GetWayTo.GoToType.CardHero);
			DataPort.getWay.ToSys(vo1);
			break;
			case GuideStrengthenWayToType.ShopLadder:
			GetWayTo.GetWayToVo vo2 = new GetWayTo.GetWayToVo(GetWayTo.GoToType.LadderShop);
			DataPort.getWay.ToSys(vo2);
				break;
			case GuideStrengthenWayToType.forge:
			MainController.OpenUI("Forge", null);
			break;

			case GuideStrengthenWayToType.copyForest:
			GetWayTo.GetWayToVo vo3 = new GetWayTo.GetWayToVo(GetWayTo.GoToType.Magic);
			DataPort.getWay.ToSys(vo3);
			break;
			case GuideStrengthenWayToType.copyGulf:
			GetWayTo.GetWayToVo vo4 = new GetWayTo.GetWayToVo(GetWayTo.GoToType.Gulf);
			DataPort.getWay.ToSys(vo4);
			break;
			case GuideStrengthenWayToType.copyKill:
			GetWayTo.GetWayToVo vo5 = new GetWayTo.GetWayToVo(GetWayTo.GoToType.Kill);
			DataPort.getWay.ToSys(vo5);
			break;
			case GuideStrengthenWayToType.copyGem:
			MainController.OpenUI("CopyActiv_dig", null);
			break;
			case GuideStrengthenWayToType.copyTower:
			GetWayTo.GetWayToVo vo6 = new GetWayTo.GetWayToVo(GetWayTo.GoToType.Tower);
			DataPort.getWay.ToSys(vo6);
			break;
			case GuideStrengthenWayToType.copyMaidOut:
			GetWayTo.GetWayToVo vo7 = new GetWayTo.GetWayToVo(GetWayTo.GoToType.Maid);
			DataPort.getWay.ToSys(vo7);
			break;

			case GuideStrengthenWayToType.guildManito:
			// Same guild-membership check as guildGuess before jumping to the Manito page.
			if (DataPort.user.data.gid == 0)
			{
				DataPort.tip.ViewSys(Language.Get(11022, null, '#'), false);
				return;
			}
			var jv = new GuildJumpVo("Manito", null);
			MainController.OpenUI("GuildMain", null, jv);
			break;

			case GuideStrengthenWayToType.shopNormal:
			// Opened through GuildMain.OpenUI rather than MainController, with the normal exchange
			// type.
			GuildMain.OpenUI("Exchange", null, new ExchangeOpenVO(Exchange.TYPE_NORMAL, true, string.Empty), false);
			break;
			case GuideStrengthenWayToType.copyRune:
			GetWayTo.GetWayToVo vo8 = new GetWayTo.GetWayToVo(GetWayTo.GoToType.Rune);
			DataPort.getWay.ToSys(vo8);
			break;

			default:
			break;
        }
	}

	/// <summary>
	/// Lazy cache of the localized grade names, one per grade index.
	/// </summary>
	private string[] _grade_text;
	public string[] GRADE_TEXT
    {
		get
		{
			if(_grade_text == null)
			{
				// Four names cover grades 0 to 3, the range returned for every type except
				// strengthen.
				_grade_text = new string[] { Language.Get(14005, null, '#'), Language.Get(14006, null, '#'), Language.Get(14007, null, '#'), Language.Get(14008, null, '#') };
			}
			return _grade_text;
		}
		set
		{
			// The assigned value is ignored; any set clears the cache so the next read reloads the
			// strings from Language.
			_grade_text = null;
		}
	}
}
