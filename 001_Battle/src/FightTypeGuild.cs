/*
 * Builds the guild fight result. FightEnd records the win flag and a comma-separated HP string for
 * the winning side. On a win it takes the player's pets in petsSort order; on a loss it takes the
 * opponents in enemysSort order.
 */
using System.Collections.Generic;
using UnityEngine;
public class FightTypeGuildVo
{
    public bool win;
    public string teamHp;
}
public class FightTypeGuild
{
    public static FightTypeGuildVo fightEndVo;
    public static void FightEnd()
    {
        fightEndVo = new FightTypeGuildVo();
        fightEndVo.win = GameInfo.isWin;
        var fs = GameInfo.fightSType.fightStartGuild;
		List<User_pet> list;
        if (fightEndVo.win)
            list = fs.pets;
        else
            list = fs.enemy;
        string hstr = string.Empty;
        if (fightEndVo.win)
        {
            foreach (var item in fs.petsSort)
            {
                var isFind = false;
                for (int i = 0, l = GameInfo.SelfSideStageObjects.RoleList.Count; i < l; i++)
                {
                    RoleBase role_1 = GameInfo.SelfSideStageObjects.RoleList[i];
                    if (role_1.Data.userPet.BasePet.id == item) {
                        isFind = true;
                        // Each matched role's hp divided by maxHp is rounded to two decimals by
                        // formatting and re-parsing, so 750 of 1000 gives 0.75. A sorted id with
                        // no matching live role contributes 0.
                        var hp = role_1.Data.hp / role_1.Data.maxHp;
                        hp = float.Parse(hp.ToString("0.00"));
                        hstr += hp + ",";
                        break;
                    }
                }
                if (!isFind)
                    hstr += "0,";
            }
        }
        else
        {
            foreach (var item in fs.enemysSort)
            {
                var isFind = false;
                for (int i = 0, l = GameInfo.OpponentStageObjects.RoleList.Count;i < l; i++)
                {
                    RoleBase role = GameInfo.OpponentStageObjects.RoleList[i];
                    if (role.Data.userPet.BasePet.id == item)
                    {
                        isFind = true;
                        var hp = role.Data.hp / role.Data.maxHp;
                        hp = float.Parse(hp.ToString("0.00"));
                        hstr += hp + ",";
                        break;
                    }
                }
                if (!isFind)
                    hstr += "0,";
            }
        }
        // Drops the trailing comma, so "0.75,0,1," becomes "0.75,0,1". With an empty sort list the
        // string is empty here, and Substring throws.
        hstr = hstr.Substring(0, hstr.Length - 1);
		fightEndVo.teamHp = hstr;
    }
}
