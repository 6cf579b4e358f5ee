/*
 * Serializes tower fight outcomes. FightEnd collects the win flag, the wave reached and the ride
 * skill state. It also records HP fractions of non-main own roles, both alive and dead, and on a
 * loss those of the remaining opponents. Data2Db writes the current wave's surviving enemies as a
 * '#'-prefixed JSON string, which Db2Data parses back into a FightStartTower. SetCurWaveRoleVo
 * fills that wave list first.
 */
using System.Collections.Generic;
using System.Linq;
public class FightTypeTowerVo
{
	public RideSkillState rideSkillState;
	public int rid;
	public bool win;
	public int curWave;
	public List<FightTTRoleVo> mine;
	public int towerid; 
	public List<FightTTEnemyVo> enemy;
}
public class FightTTRoleVo
{
	public int pid;
	public float hp;
	public FightTTRoleVo(FightRoleVo roleVo)
	{
		pid =  roleVo.eid;
		// A dead role stays exactly 0. A living role whose fraction rounds to 0.00 is raised to
		// 0.01 so it still reads as alive; for example, 3 of 1000 HP gives 0.01.
		if (roleVo.hp == 0)
			hp = 0;
		else
		{
			hp = roleVo.hp / roleVo.maxHp;
			hp = float.Parse(hp.ToString("0.00"));
            if (hp == 0)
                hp = 0.01f;
		}
		
	}
	
}
public class FightTTEnemyVo
{
	public int partWave;
	public int part;
	public int eid;
	public float hp;
	public FightTTEnemyVo(FightRoleVo roleVo)
	{
		partWave = roleVo.partWave;
		part = roleVo.part;
		eid = roleVo.eid;
		// There is no zero check here, so an enemy at 0 hp is also recorded as 0.01.
		hp = roleVo.hp / roleVo.maxHp;
		hp = float.Parse(hp.ToString("0.00"));
        if (hp == 0)
            hp = 0.01f;
	}
	public FightTTEnemyVo(LitJson.JsonData data)
	{
		partWave = (int)data["aid"];
		part = (int)data["part"];
		eid = (int)data["eid"];
		hp = float.Parse(data["hp"].ToString());
	}
	/// <summary>
	/// Writes the same keys the JsonData constructor reads (aid, part, eid, hp), so Db2Data can
	/// read them back.
	/// </summary>
	public string ToString()
	{
		string str = string.Empty;
		str += "{";
		str += "\"aid\":" + partWave;
		str += ",\"part\":" + part;
		str += ",\"eid\":" + eid;
		str += ",\"hp\":" + hp;
		str += "}";
		return str;
	}
}
public class FightTypeTower
{
	public static int curWave = 0;
	static List<FightRoleVo> curWaveRoleVo;
	public static FightTypeTowerVo fightEndVo;
	public static void FightEnd()
	{
		fightEndVo = new FightTypeTowerVo();
        fightEndVo.rid = GameInfo.fightSType.fightStartTower.rid;
        fightEndVo.towerid = GameInfo.fightSType.fightStartTower.towerid;
        fightEndVo.win = GameInfo.isWin;
		if (fightEndVo.win)
            fightEndVo.curWave = 0;
		else
			fightEndVo.curWave = FightWaveManager.I.curWave;
		fightEndVo.rideSkillState = GameInfo.rideSkillState;
		fightEndVo.mine = new List<FightTTRoleVo>();
		fightEndVo.enemy = new List<FightTTEnemyVo>();
		for (int i = 0, l = GameInfo.SelfSideStageObjects.RoleList.Count; i < l; i++)
		{
			var data = GameInfo.SelfSideStageObjects.RoleList[i];
			if (data.Data.mainRole)
				continue;
			fightEndVo.mine.Add(new FightTTRoleVo(data.Data));
        }
		for (int i = 0, l = GameInfo.listRoleDie.Count; i < l; i++)
		{
			var role = GameInfo.listRoleDie[i];
			if (role.Data.mainRole)
				continue;
			fightEndVo.mine.Add(new FightTTRoleVo(role.Data));
        }
		if (!fightEndVo.win)
		{
			for (int i = 0, l = GameInfo.OpponentStageObjects.RoleList.Count; i < l; i++)
			{
				var data = GameInfo.OpponentStageObjects.RoleList[i];
				fightEndVo.enemy.Add(new FightTTEnemyVo(data.Data));
			}
		}
    }
    public static string Data2Db(bool win)
	{
		if (win)
			return string.Empty;
		string str = "#{\"wave\":" + curWave
			+ ",\"enemys\":[";
		string sp = string.Empty;
		bool vo = false;
		for (int i = 0, l = curWaveRoleVo.Count; i < l; i++)
		{
			if(curWaveRoleVo[i].hp>0)
			{
				vo = true;
                var t = new FightTTEnemyVo(curWaveRoleVo[i]);
                str += sp + t.ToString();
                sp = ",";
			}
		}
		// If no enemy in the wave is alive, only the first one is written so the enemys array is
		// not empty. An empty wave list still gives an empty array.
		if(!vo)
		{
			for (int i = 0, l = curWaveRoleVo.Count; i < l; i++)
			{
				vo = true;
				var t = new FightTTEnemyVo(curWaveRoleVo[i]);
				str += sp + t.ToString();
				sp = ",";
				break;
			}
		}
		str += "]}";
		return str;
	}
	public static FightStartTower Db2Data(string db)
	{
		// Strips the leading '#' that Data2Db adds. The check looks anywhere in the string, but
		// only the first character is removed.
		if (db.Contains("#"))
			db = db.Substring(1);
		var data = LitJson.JsonMapper.ToObject(db);
		var vo = new FightStartTower();
		vo.wave = (int)data["wave"];
		vo.enemys = new List<FightTTEnemyVo>();
		for (int i = 0, c = data["enemys"].Count; i < c; i++)
		{
			vo.enemys.Add(new FightTTEnemyVo(data["enemys"][i]));
		}
		return vo;
	}
	public static void SetCurWaveRoleVo(bool init, int wave, List<FightRoleVo> vo)
	{
		curWave = wave;
		// init starts a new list; otherwise roles are appended to the existing one, which an
		// earlier init call must have created.
		if (init)
			curWaveRoleVo = new List<FightRoleVo>();
		curWaveRoleVo.AddRange(vo);
	}

    public static void UseRideSkill(FightRoleVo roleVo)
    {
        if (GameInfo.fightSType.fightStartTower.rideSkillState == RideSkillState.Once) {
            roleVo.skills.Remove("Mount");
            GameInfo.fightSType.fightStartTower.rideSkillState = RideSkillState.CanNot;
            M.BaseISingleton<Battle.InGameManager>.I.fightEntrance.fightUI.SetRideButtonData(FightEntrance.MainPlayer);
        }
    }
}
