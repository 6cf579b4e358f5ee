/*
 * Manages ladder-fight reserves. Preparation runs first: it turns the _myBackup and _enemyBackup
 * pet lists into reserve role data and queues their start assets. OnDie then brings in the next
 * reserve for the dead role's side at that role's position. It adds an appear effect and
 * recalculates restraint between the new role and the living opponents. curMyBUId and curEnemyBUId
 * count the reserves used per side, starting at -1.
 */
using System.Collections.Generic;
using M.Effect;
using UnityEngine;

public class FightTypeLadder
{
	public const float TIME_INVINCIBLE = 2;
	public List<User_pet> _myBackup;
	public List<User_pet> _enemyBackup;
	List<FightRoleVo> myBackup = new List<FightRoleVo>();
	List<FightRoleVo> enemyBackup = new List<FightRoleVo>();
	public int curMyBUId = -1;
	public int curEnemyBUId = -1;

	public void CheckLadderAward(RoleBase role)
	{
		role.Data.awards = GameInfo.fightSType.fightStartLadder.awardsDrop.ToString(",");
	}

	public void Preparation()
	{
		if (_myBackup != null)
		{
			FightRoleVo vo;
			for (int i = 0, l = _myBackup.Count; i < l; i++)
			{
				vo = GameInfo.Pet2FightRoleVo(_myBackup[i], "Role", false);
				vo.isBackUp = true;
				myBackup.Add(vo);
				// myBackup[i] is the entry just added only while myBackup started empty, so
				// Preparation runs once per fight.
				GameInfo.AddRoleStartData(myBackup[i].assetBundle, myBackup[i].name, true, myBackup[i].eid, true);
			}
		}
		if (_enemyBackup != null)
		{
			FightRoleVo vo;
			for (int i = 0, l = _enemyBackup.Count; i < l; i++)
			{
				vo = GameInfo.Pet2FightRoleVo(_enemyBackup[i], "enemy", false);
				vo.isBackUp = true;
				enemyBackup.Add(vo);
				GameInfo.AddRoleStartData(enemyBackup[i].assetBundle, enemyBackup[i].name, true, enemyBackup[i].eid, true);
			}
		}
	}
	public void OnDie(RoleBase role)
	{
		// Each side is refilled until its reserves run out. With two reserves, the first two
		// deaths on that side bring in entries 0 and 1, and later deaths bring none.
		if (role.Data.type == "Role" && curMyBUId < myBackup.Count - 1)
		{
			curMyBUId++;
			AppearRole(myBackup[curMyBUId],"Player", role.m_transform.position);
		}
		else if (role.Data.type == "enemy" && curEnemyBUId < enemyBackup.Count - 1)
		{
			curEnemyBUId++;
			AppearRole(enemyBackup[curEnemyBUId], "Enemy", role.m_transform.position);
		}
	}
	void AppearRole(FightRoleVo vo,string type, Vector3 pos)
	{
		var role = M.BaseISingleton<Battle.InGameManager>.I.AddCommonRole(vo, type, true, pos, false, false);
        role.AppearBackUp();
		AddAppearEff(role);
		List<User_pet> pets1 = new List<User_pet>();
		List<User_pet> pets2 = new List<User_pet>();
		if (type == "Player")
		{
			pets1.Add(vo.userPet);
			// Only opponents with at least 1 hp count toward the restraint data.
			for(int i = 0;i < GameInfo.OpponentStageObjects.RoleList.Count;i++)
                if(GameInfo.OpponentStageObjects.RoleList[i].Data.hp>=1)
				    pets2.Add(GameInfo.OpponentStageObjects.RoleList[i].Data.userPet);
			GameInfo.RestranitData = DataPort.pet.GetRestraint(pets1, pets2);
		}
		else
		{
			pets2.Add(vo.userPet);
			for (int i = 0; i < GameInfo.SelfSideStageObjects.RoleList.Count; i++)
				if(GameInfo.SelfSideStageObjects.RoleList[i].Data.hp>=1)
				    pets1.Add(GameInfo.SelfSideStageObjects.RoleList[i].Data.userPet);
			
			GameInfo.RestranitData = DataPort.pet.GetRestraint(pets1, pets2);
		}
		GameInfo.resraint.SetRestraint();
	}
	GameObject effAppear;
	void AddAppearEff(RoleBase r)
	{
		// The appear effect is loaded and pooled once, keyed by the asset's hash code, then reused
		// for every later reserve.
		if (effAppear == null)
		{
			string key = "BackUp";
			effAppear = LoadManager.GetBundleAsset<GameObject>("fight/eff", key);
			M.BaseINetSingleton<EffectManager>.I.RegisterAssetPool(effAppear.GetHashCode(), effAppear);
		}
		EffManagers.Create2dEffect(effAppear.GetHashCode(), null, r.m_transform.position, Quaternion.identity, true, true);
    }
}
