/*
 * Applies ladder position bonuses to both sides' fighters, but only in PVP fights. Summoned units
 * are skipped. The remaining pets are passed to DataPort, which returns bonuses keyed by side
 * letter and pet id. Each fighter's property is rebuilt from propertyAftFight, combined with its
 * bonus when one exists. Current hp is raised when max hp grows and is then kept within the new
 * max.
 */
using DB;
using System;
using System.Collections.Generic;
using UnityEngine;

public class FettersData
{
    /// <summary>
    /// 是否需要羁绊
    /// </summary>
    public static bool needFetters
    {
        get
        {
            return GameInfo.fightSType.isPvp;
        }
    }
    /// <summary>
    /// 数据处理
    /// </summary>
    /// <param name="left"></param>
    /// <param name="right"></param>
    public static void ChangeData( List<FightRoleVo> left, List<FightRoleVo> right) {

        // In any non-PVP fight, both lists are left untouched.
        if (!needFetters) return;
        List<User_pet> listLeft = new List<User_pet>();
        foreach (var item in left)
        {
            if (item.isCall) continue;
            listLeft.Add(item.userPet);
        }

        List<User_pet> listRight = new List<User_pet>();
        foreach (var item in right)
        {
            if (item.isCall) continue;
            listRight.Add(item.userPet);
        }
        Dictionary<string, Property> fetterPro = DataPort.pet.GetLadderPosAddProperty(listLeft, listRight);
        // oriHP is the max hp before rebuilding. Only when the rebuilt max is higher does current
        // hp gain the bonus's hp times the new max.
        Action<string, FightRoleVo> call = delegate (string key, FightRoleVo vo)
        {
            float oriHP = vo.property.hp;
            if (fetterPro.ContainsKey(key))
            {
                vo.property = vo.propertyAftFight.Copy() * fetterPro[key];
                if (vo.property.hp > oriHP)
                    vo.hp += fetterPro[key].hp * vo.property.hp;
            }
            else
                vo.property = vo.propertyAftFight.Copy();
            // Runs in both branches, so current hp never ends above the rebuilt max.
            if (vo.hp > vo.property.hp)
                vo.hp = vo.property.hp;
        };
        foreach (var item in left)
        {
            if (item.isCall) continue;
            // Keys are "L" or "R" plus the pet id. A left pet with pid 7 looks up "L7".
            string key = "L" + item.userPet.pid;
            call(key, item);
        }
        foreach (var item in right)
        {
            if (item.isCall) continue;
            string key = "R" + item.userPet.pid;
            call(key, item);
        }
    }
}
