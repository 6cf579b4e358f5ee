using System.Collections.Generic;
using LitJson;

/// <summary>
/// Actions of the result-screen buttons (FRBtnCommon, FRContentLost, FRTipLost). A state either
/// starts the next fight from the battle scene (retry, next stage, next tower floor) or leaves the
/// battle: GameInfo.fightReturnVo names the panel the city opens, and CloseBattleScene loads it.
/// </summary>
public static class FightResult
{
	/// <summary>
	/// Button label of a state, from the localization term "ResultBtnState/" + state name.
	/// </summary>
	public static string State2Str(ResultBtnState state)
	{
		return Language.Get("ResultBtnState/" + state.ToString());
	}

	/// <summary>
	/// A grey button does nothing but tell why: the fight checks are asked again with their tips on.
	/// </summary>
	public static void TipInGrey(BtnData data)
	{
		FightStartCommon start = CurCommon();
		switch (data.state)
		{
			case ResultBtnState.ReFight:
				if (start != null)
				{
					if (start.isAct)
					{
						Panel_ReadyFightAct.isCanFight(start.id, true);
					}
					else
					{
						Panel_ReadyFight.isCanFight(start.id, true);
					}
				}
				break;
			case ResultBtnState.NextCopy:
				if (start != null)
				{
					Panel_ReadyFight.isCanFight(start.nextPass, true);
				}
				break;
			case ResultBtnState.ActiveCopy:
				if (start != null)
				{
					Panel_ReadyFightAct.isCanFight(start.id, true);
				}
				break;
			case ResultBtnState.ReFightBossGuild:
				DataPort.tip.ViewSys(Language.Get("ResultBtnState/" + data.state.ToString() + "Grey"));
				break;
		}
	}

	public static void OnResultBtn(ResultBtnState state)
	{
		FightStartCommon start = CurCommon();
		switch (state)
		{
			case ResultBtnState.ReFight:
				if (start != null && start.isAct)
				{
					int id = start.id;
					DataPort.copyAct.GoFightApi(id, (JsonData p) =>
					{
						GameInfo.CloseBattleScene(true);
						if (p.Contains("ok") && (int)p["ok"] != 1)
						{
							return;
						}
						GameInfo.listAwards = new List<string>(p["halfAward"].ToString().ToArray('&', true, true));
						GameInfo.LoadBattleScene(DataPort.copyAct.GetCopyBuyID(id), 0);
					});
				}
				else if (start != null)
				{
					FRNextCopy.ftId = start.id;
					FRNextCopy.NextCopy();
				}
				else
				{
					ToTown(string.Empty, null);
				}
				break;
			case ResultBtnState.NextCopy:
				FRNextCopy.ftId = start.nextPass;
				FRNextCopy.NextCopy();
				break;
			case ResultBtnState.NextTower:
			case ResultBtnState.ReTower:
				if (DataPort.tower.CanFight(null, true))
				{
					DataPort.tower.Fight(null);
				}
				else
				{
					ToTown("TowerPanel", null);
				}
				break;
			case ResultBtnState.ToCopy:
				ToTown("CopySelect", MissionListController.getCopyLastVO("Copy", false));
				break;
			case ResultBtnState.ToLadder:
				ToTown("Ladder", null);
				break;
			case ResultBtnState.Equip:
				ToTown("EquipsStrengthen", null);
				break;
			case ResultBtnState.Card:
				ToTown("ChouCardV2", null);
				break;
			case ResultBtnState.Hero:
			case ResultBtnState.Rune:
			case ResultBtnState.God:
			case ResultBtnState.Pet:
				ToTown("HeroPet", null);
				break;
			case ResultBtnState.Shop:
				ToTown("Exchange", null);
				break;
			case ResultBtnState.Tower:
				ToTown("TowerPanel", null);
				break;
			case ResultBtnState.Bay:
				ToTown("GulfTreasureBack", null);
				break;
			case ResultBtnState.Mine:
				ToTown("CopyActiv_dig", null);
				break;
			case ResultBtnState.ActiveCopy:
				ToTown("CopyActivList", null);
				break;
			case ResultBtnState.Maid:
				ToTown("MaidLive2D", null);
				break;
			case ResultBtnState.ReFightBossGuild:
				ToTown("GuildBossReadyFight", null);
				break;
			case ResultBtnState.BossGuild:
				ToTown("GuildBoss", null);
				break;
			case ResultBtnState.Guild:
				ToTown("GuildMain", null);
				break;
			case ResultBtnState.GuildFight:
				ToTown("GuildFightList", null);
				break;
			case ResultBtnState.Monster:
				ToTown("CopyActivPanel", null);
				break;
			case ResultBtnState.BossWorld:
				ToTown("WorldBoss", null);
				break;
			case ResultBtnState.Despair:
				ToTown("TowerDespair", null);
				break;
			case ResultBtnState.King:
			case ResultBtnState.KingPvp:
				ToTown(GameInfo.fightSType.isKingPvp ? "King_pvp" : "King", null);
				break;
			default:
				ToTown(string.Empty, null);
				break;
		}
	}

	/// <summary>
	/// The start data of a stage fight (normal, event or tower-rune stage), else null.
	/// </summary>
	static FightStartCommon CurCommon()
	{
		if (GameInfo.fightSType == null)
		{
			return null;
		}
		if (GameInfo.fightSType.isTowerRune)
		{
			return GameInfo.fightSType.fightStartTowerRune;
		}
		if (GameInfo.fightSType.isCopy)
		{
			return GameInfo.fightSType.fightStartCommon;
		}
		return null;
	}

	/// <summary>
	/// Leaves the battle for the city, which then opens viewName (none when empty) with data.
	/// </summary>
	static void ToTown(string viewName, object data)
	{
		FightReturnVo vo = new FightReturnVo();
		vo.viewName = viewName;
		vo.data = data;
		GameInfo.fightReturnVo = vo;
		GameInfo.CloseBattleScene();
	}
}
