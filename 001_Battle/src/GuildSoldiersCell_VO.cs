/*
 * Wraps either a pet record or a guild mercenary record for a mercenary row. Each constructor sets
 * only its own field and leaves the other one null.
 */
using UnityEngine;

public class GuildSoldiersCell_VO
{
    public User_pet userPet;

    public User_guild_mercenary userGuildMer;//guild兵
    public int vipLv = 0;
    public string name;
    public int fight;
    public int fightNum;

    public GuildSoldiersCell_VO(User_pet _userPet)
    {
        userPet = _userPet;
    }

    public GuildSoldiersCell_VO(User_guild_mercenary _user)
    {
        userGuildMer = _user;
    }
}
