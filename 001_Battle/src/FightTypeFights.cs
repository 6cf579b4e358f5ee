/*
 * Keeps static state for a chain of battles. OnLoadBattleScene stores the fight index and count,
 * and clears rage on fight 0. OnInitBaseFight puts roles on the left and adds a Transfer thing to
 * each fight but the last. The hold hooks call ForwardAI on the main player only while the next
 * fight is awaited.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 多场战斗需求
/// Date: 2017-1-26
/// </summary>
public class FightTypeFights
{
	public const bool RELOAD = false;
    public static int curFightId { get; private set; }
    /// <summary>
    /// -1如果不是多场战斗
    /// </summary>
    public static int maxFight { get; private set; }

	//怒气
	public static XorFloat rage;

	private static void _OnEndOnceFight()
	{
		if (FightEntrance.MainPlayer != null)
		{
			FightEntrance.MainPlayer.ForwardAI();
        }
    }

	//加载
	public static void OnLoadBattleScene(int _curFightId,int _maxFight)
	{
		curFightId = _curFightId;
        maxFight = _maxFight;
		if (curFightId == 0)
			rage = 0;
	}

	//在FightEntrance放入第一场战斗数据前，可以根据FightStartType在FightTypeFights.OnFightOneEnd来更改
	public static void OnInitBaseFight(FightData d, int id, int max)
	{
		if (max < 2)
			return;
		d.rolePos = RoleAppearPos.Left;
		//存在下一场则存在传送门
		if (id+1<max)
		{
            if (d.listThing == null)
                d.listThing = new List<FightThing>();
            FightThing data = new FightThing();
            data.key = "Transfer";
            data.pos = 4;
            d.listThing.Add(data);
		}
	}

	//玩家主动结束当前场战斗
	public static void OnEndOnceFight()
	{
		_OnEndOnceFight();
	}
	//当前场结束之后的所有操作中断（暂停），可以用_OnEndOnceFight进入下一场
	public static bool OnEndHoldAI()
	{
		if (!FightEndManager.I.waitToNextFight)
			return false;
		_OnEndOnceFight();
		return true;
	}
	//控制角色攻击
	public static bool OnControlRoleAtk()
	{
		if (!FightEndManager.I.waitToNextFight)
			return false;
		_OnEndOnceFight();
		return true;
	}
}
