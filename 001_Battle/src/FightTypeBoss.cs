using UnityEngine;

public class FightTypeBoss
{
	public static bool isValid
	{
		get { return !(I == null); }
	}
	public static FightTypeBoss I { get; private set; }
	public FightTypeBoss()
	{
		if (I != null)
		{
			Debug.LogError("已存在");
			return;
		}
		I = this;
		
	}

    public string point
    {
        get { return (1f * (float)hurtTotal).ToString("F0"); }
	}
    public string pointTotal
    {
        get { return (1f*(float)hurtTotal+fs.point).ToString("F0"); }
	}
    XorFloat hurtTotal;
    public float SpecialHurtHandle(FightRoleVo data,float hurt)
    {
        if (data.type == "Role" && fs.specialRoles.Contains(data.eid))
        {
            // The multiplier depends on pet quality: 3 gives 5x, 4 gives 3x, 5 gives 2x, and
            // anything else 1x. For example, 100 damage from a listed quality 4 role becomes 300.
            int m = 1;
            switch (data.userPet.BasePet.quality)
            {
                case 3:
                    m = 5;
                    break;
                case 4:
                    m = 3;
                    break;
                case 5:
                    m = 2;
                    break;
                default:
                    m = 1;
                    break;
            }
            hurt *= m;
        }
        return hurt;
    }
    public void HurtSave(FightRoleVo data, float hurt)
    {
        if (data.type == "enemy")
            hurtTotal += hurt;
    }
	public void Destroy()
	{
		I = null;
	}
	FightStartBoss fs
	{
		get
		{
            if (GameInfo.fightSType.isBossGuild)
                return GameInfo.fightSType.fightStartBossGuild;
            if (GameInfo.fightSType.isBossWorld)
                return GameInfo.fightSType.fightStartBossWorld;
            if (GameInfo.fightSType.isBossWorldHelp)
                return GameInfo.fightSType.fightStartBossWorldHelp;
            return null;
		}
	}
}
