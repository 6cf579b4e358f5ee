/*
 * Keeps a flat set of public (bool, int) callbacks, one per named feature, which outside code
 * assigns and invokes. The class has no logic beyond clearing: Init calls Destroy, and Destroy
 * sets each of the 130 fields to null. Because the fields are public delegates, += adds a handler
 * and = replaces all handlers on that field. Anything registered before Init is dropped, so
 * registration has to come after Init.
 */
using System;

public class RedMessageAction
{
	/// <summary>
	/// Each field is a multicast delegate, and a null field means no listener. Invoking it through
	/// ?.Invoke then does nothing, while a direct call throws NullReferenceException. The (bool,
	/// int) shape matches the signature of RedMessageData.ActionEvent and of RedNode.OnNewUpdate.
	/// </summary>
	public Action<bool, int> onMailNew;

	public Action<bool, int> onMenuNew;

	public Action<bool, int> onVipNew;

	public Action<bool, int> onFarmNew;

	public Action<bool, int> onMenuTitleFlowerNew;

	public Action<bool, int> onMenuSocialNew;

	public Action<bool, int> onMenuSocialRequestNew;

	public Action<bool, int> onMenuSocialOneKeySendNew;

	public Action<bool, int> onMenuSocialMakeFriendNew;

	public Action<bool, int> onMenuRideRiseNew;

	public Action<bool, int> onMenuRideHatchNew;

	/// <summary>
	/// Handlers on one field run in the order they were added. Adding the same method twice with +=
	/// makes it run twice, and one -= removes only the last copy.
	/// </summary>
	public Action<bool, int> onMenuRideNew;

	public Action<bool, int> onCopyActLadderNew;

	public Action<bool, int> onLadderRecordNew;

	public Action<bool, int> onCardsNew;

	public Action<bool, int> onCardHeroNew;

	public Action<bool, int> onCardEquipNew;

	public Action<bool, int> onCardEquipPetNew;

	public Action<bool, int> onRoleNew;

	public Action<bool, int> onRoleOneEquipNew;

	public Action<bool, int> onRoleOneStrenthenNew;

	public Action<bool, int> onRoleUpgradeSkillNew;

	public Action<bool, int> onRoleUpgradeSkillStudyNew;

	public Action<bool, int> onRoleUpgradeSkillTimeNew;

	public Action<bool, int> onRolePropertyGrowNew;

	public Action<bool, int> onRolePropertyNew;

	public Action<bool, int> onRolePropertyTitleNew;

	public Action<bool, int> onHeroNew;

	public Action<bool, int> onHeroRuneNew;

	public Action<bool, int> onRoleEquipNew;

	public Action<bool, int> onRoleEquipStrengthenNew;

	public Action<bool, int> onRoleEquipRefineNew;

	public Action<bool, int> onRoleEquipStoneNew;

	public Action<bool, int> onShopNew;

	public Action<bool, int> onShopSilverNew;

	public Action<bool, int> onShopLadderNew;

	public Action<bool, int> onMissionNormalNew;

	public Action<bool, int> onMissionTodayNew;

	public Action<bool, int> onMissionNew;

	public Action<bool, int> onBagNew;

	public Action<bool, int> onBagMaterialNew;

	public Action<bool, int> onBagCardNew;

	public Action<bool, int> onBagCardCallNew;

	public Action<bool, int> onActivityNew;

	public Action<bool, int> onActivityNewLimitTimeActivityNew;

	public Action<bool, int> onActivityNewServerSignNew;

	public Action<bool, int> onActivityPlanDaySignNew;

	public Action<bool, int> onActivityNewAddChargeNew;

	public Action<bool, int> onActivityNewAddCostNew;

	public Action<bool, int> onActivityNewLuckMoneyNew;

	public Action<bool, int> onActivityNewPowerGiftNew;

	public Action<bool, int> onActivityNewLimitBuyNew;

	public Action<bool, int> onActivityNewNew;

	public Action<bool, int> onActivityNewOnePieceBuyNew;

	/// <summary>
	/// Starts with an upper-case O, unlike most fields here; C# names are case-sensitive, so
	/// callers must use this exact spelling.
	/// </summary>
	public Action<bool, int> OnActivityNewPuzzleNew;

	public Action<bool, int> onActivityNewMoneyBowlNew;

	public Action<bool, int> OnActivityNewRankListNew;

	public Action<bool, int> onCopyActNew;

	public Action<bool, int> onCopyActGoblinNew;

	public Action<bool, int> onCopyActMagicNew;

	public Action<bool, int> onCopyActTherestNew;

	public Action<bool, int> onCopyActBoarNew;

	public Action<bool, int> onCopyActTowerNew;

	public Action<bool, int> onCopyActTowerSweepNew;

	public Action<bool, int> onCopyActTowerGetWeeksNew;

	public Action<bool, int> onCopyActTowerGetWeeksAwardsNew;

	public Action<bool, int> onCopyActMosterNew;

	public Action<bool, int> onChatNew;

	public Action<bool, int> onChatNoticeNew;

	public Action<bool, int> onChatSysNew;

	public Action<bool, int> onChatGuildBossNew;

	public Action<bool, int> onMenumSocialNumNew;

	public Action<bool, int> onMaidNew;

	public Action<bool, int> onMaidFreeHighGiftNew;

	public Action<bool, int> onMaidFreeSuperGiftNew;

	public Action<bool, int> onMaidFreeForGiftNew;

	public Action<bool, int> onMaidOutNew;

	public Action<bool, int> onMaidOutRecordNew;

	public Action<bool, int> onMaidOutOneKeyNew;

	public Action<bool, int> onMaidNewNew;

	/// <summary>
	/// Has no New suffix, unlike its neighbours, but Destroy clears it like the rest.
	/// </summary>
	public Action<bool, int> onMaidOutGetAward;

	public Action<bool, int> onMenuSoicalFlowerRecordNew;

	public Action<bool, int> onMenuSoicalFlowerRecordPage1New;

	public Action<bool, int> onMenuSoicalFlowerRecordPage99New;

	public Action<bool, int> onMenuSoicalFlowerRecordWeekAwardNew;

	public Action<bool, int> onMenuSoicalFlowerRecordWeekAwardGetNew;

	public Action<bool, int> onMenuTitleNew;

	public Action<bool, int> onMenuMonsterNew;

	public Action<bool, int> onChatPrivateNew;

	public Action<bool, int> onGuildNew;

	public Action<bool, int> onGuildChatGLineNew;

	public Action<bool, int> onGuildChatNew;

	public Action<bool, int> onGuildGameNew;

	public Action<bool, int> onGuildGameGuessNew;

	public Action<bool, int> onGuildGameWorldBossNew;

	public Action<bool, int> onGuildGameManitoNew;

	public Action<bool, int> onGuildMemberApplyNew;

	public Action<bool, int> onGuildMemberNew;

	public Action<bool, int> onGuildInfoNew;

	public Action<bool, int> onGuildInfoBoxNew;

	public Action<bool, int> onGuildInfoSignNew;

	public Action<bool, int> onGuildScienceNew;

	public Action<bool, int> onHeroAddFightPowerNew;

	public Action<bool, int> onActivityPlanEggNew;

	public Action<bool, int> onPlanNew;

	public Action<bool, int> onFirstChargeNew;

	public Action<bool, int> onActionGetNew;

	public Action<bool, int> onCopyActChestNew;

	public Action<bool, int> onArtifactNew;

	public Action<bool, int> onArtifactActiveNew;

	public Action<bool, int> onArtifactInputNew;

	public Action<bool, int> onArtifactInputMaxNew;

	public Action<bool, int> onArtifactInputBuyNew;

	public Action<bool, int> onGuideStrengthenNew;

	public Action<bool, int> OnActSevenNew;

	public Action<bool, int> onChatGLineNew;

	public Action<bool, int> onCardDrawNew;

	public Action<bool, int> onMissionReBuyNew;

	public Action<bool, int> OnArtifactUpgradeNew;

	public Action<bool, int> OnArtifactWishNew;

	public Action<bool, int> OnCopyActWorldBossNew;

	public Action<bool, int> OnCopyActWorldBossApplyNew;

	public Action<bool, int> OnCopyActWorldBossApplyBattleNew;

	public Action<bool, int> OnCopyActWorldBossApplyRecordNew;

	public Action<bool, int> OnCopyActWorldBossTimesNew;

	public Action<bool, int> onGuildGameBattleNew;

	public Action<bool, int> onGuildGameBattleBatingNew;

	public Action<bool, int> onGuildGameBattleEmptyNew;

	public Action<bool, int> onCardTimeNew;

	public Action<bool, int> OnLimitGiftNew;

	/// <summary>
	/// Init only clears, so calling it again, or after handlers were attached, drops those
	/// handlers; nothing is allocated here.
	/// </summary>
	public void Init()
	{
		Destroy();
	}

	/// <summary>
	/// Clears each field by direct assignment, which drops all of its handlers at once rather than
	/// one by one. The order below does not follow the declaration order, and there is one line per
	/// field, 130 in all. A new field needs its own null line added here, or its handlers outlive
	/// Destroy.
	/// </summary>
	public void Destroy()
	{
		// Assigning null drops this instance's references to the handlers' target objects, so this
		// class no longer keeps them alive.
		onMailNew = null;
		onMenuNew = null;
		onMenuMonsterNew = null;
		onVipNew = null;
		onMenuTitleNew = null;
		onFarmNew = null;
		onMenuSocialNew = null;
		onMenuSocialMakeFriendNew = null;
		onMenuTitleFlowerNew = null;
		onRolePropertyTitleNew = null;
		onCopyActLadderNew = null;
		onLadderRecordNew = null;
		onCardsNew = null;
		onCardHeroNew = null;
		onCardEquipNew = null;
		onCardDrawNew = null;
		onCardEquipPetNew = null;
		onCardTimeNew = null;
		onRoleNew = null;
		onRoleOneEquipNew = null;
		onRoleOneStrenthenNew = null;
		onRoleUpgradeSkillStudyNew = null;
		onRoleUpgradeSkillTimeNew = null;
		onRoleUpgradeSkillNew = null;
		onRolePropertyGrowNew = null;
		onRolePropertyNew = null;
		onHeroAddFightPowerNew = null;
		onHeroNew = null;
		onRoleEquipStrengthenNew = null;
		onRoleEquipRefineNew = null;
		onRoleEquipStoneNew = null;
		onShopNew = null;
		onShopSilverNew = null;
		onShopLadderNew = null;
		onMissionNormalNew = null;
		onMissionTodayNew = null;
		onMissionNew = null;
		onBagNew = null;
		onBagMaterialNew = null;
		onBagCardNew = null;
		onActivityNew = null;
		onActivityNewLimitTimeActivityNew = null;
		onActivityNewServerSignNew = null;
		onActivityPlanDaySignNew = null;
		onActivityNewAddChargeNew = null;
		onActivityNewAddCostNew = null;
		onActivityNewLuckMoneyNew = null;
		OnActivityNewPuzzleNew = null;
		onActivityNewPowerGiftNew = null;
		onActivityNewLimitBuyNew = null;
		onActivityNewOnePieceBuyNew = null;
		OnActivityNewRankListNew = null;
		onActivityNewMoneyBowlNew = null;
		onChatNew = null;
		onChatNoticeNew = null;
		onMenumSocialNumNew = null;
		onChatSysNew = null;
		onChatGLineNew = null;
		// The copyAct fields are mostly cleared together from here, but onCopyActLadderNew and
		// onCopyActChestNew are cleared at other points in the list.
		onCopyActNew = null;
		onCopyActMosterNew = null;
		onCopyActGoblinNew = null;
		onCopyActMagicNew = null;
		onCopyActTherestNew = null;
		onCopyActBoarNew = null;
		onCopyActTowerNew = null;
		onCopyActTowerSweepNew = null;
		onCopyActTowerGetWeeksNew = null;
		onCopyActTowerGetWeeksAwardsNew = null;
		onCopyActChestNew = null;
		onMaidNew = null;
		onMaidNewNew = null;
		onMaidFreeForGiftNew = null;
		onMaidOutNew = null;
		onMaidOutRecordNew = null;
		onMaidFreeHighGiftNew = null;
		onMaidFreeSuperGiftNew = null;
		onMaidOutOneKeyNew = null;
		onMaidOutGetAward = null;
		onMenuSoicalFlowerRecordNew = null;
		onMenuSoicalFlowerRecordPage1New = null;
		onMenuSoicalFlowerRecordPage99New = null;
		onMenuSoicalFlowerRecordWeekAwardNew = null;
		onMenuSoicalFlowerRecordWeekAwardGetNew = null;
		onChatPrivateNew = null;
		onGuildNew = null;
		onGuildChatNew = null;
		onGuildChatGLineNew = null;
		onGuildGameNew = null;
		onGuildGameGuessNew = null;
		onGuildGameManitoNew = null;
		onGuildMemberApplyNew = null;
		onGuildMemberNew = null;
		onGuildInfoSignNew = null;
		onGuildInfoBoxNew = null;
		onGuildInfoNew = null;
		onGuildScienceNew = null;
		onGuildGameBattleNew = null;
		onGuildGameBattleBatingNew = null;
		onGuildGameBattleEmptyNew = null;
		onActivityPlanEggNew = null;
		onPlanNew = null;
		onFirstChargeNew = null;
		onActionGetNew = null;
		onArtifactActiveNew = null;
		onArtifactInputNew = null;
		onArtifactInputMaxNew = null;
		onArtifactInputBuyNew = null;
		onGuideStrengthenNew = null;
		OnActSevenNew = null;
		// From here the list also covers fields declared much earlier, such as onMenuRideRiseNew
		// and the social request fields. Search by name, not by position, when checking that a
		// field is cleared.
		onMissionReBuyNew = null;
		onMenuRideRiseNew = null;
		OnArtifactUpgradeNew = null;
		OnArtifactWishNew = null;
		OnCopyActWorldBossNew = null;
		OnCopyActWorldBossApplyNew = null;
		OnCopyActWorldBossApplyBattleNew = null;
		OnCopyActWorldBossApplyRecordNew = null;
		OnCopyActWorldBossTimesNew = null;
		OnLimitGiftNew = null;
		onMenuSocialRequestNew = null;
		onMenuSocialOneKeySendNew = null;
		onMenuRideHatchNew = null;
		onMenuRideNew = null;
		onHeroRuneNew = null;
		onRoleEquipNew = null;
		onBagCardCallNew = null;
		onActivityNewNew = null;
		onChatGuildBossNew = null;
		onGuildGameWorldBossNew = null;
		// This is the last of the 130 assignments; after it, no field holds a handler.
		onArtifactNew = null;
	}
}
