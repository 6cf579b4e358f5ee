/*
 * Holds the shared helpers that the fight setup in this class relies on: teaching-fight selection,
 * reward counters, asset preparation lists, role start data, team orderings, the spawned-role
 * list, the skill bar and control switching. AddPreparation and AddRoleStartData are called
 * repeatedly while the fight is built and discard repeats, so callers can register freely.
 * SetRoleControl ties the control change to the skill bar through SetSkillsShow.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using DB;
using SimpleSQL;
using Battle;
using LayerM;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;


public  partial class GameInfo
{
    /// <summary>
    /// Selects the teaching fight only for copies with a loaded user, when fight 1011 or 1021
    /// matches the user's current teach step; otherwise Null.
    /// </summary>
    private static FightTeachId teachFid
	{
		get
		{
			FightTeachId fid = FightTeachId.Null;
			if(! fightSType.isCopy || DataPort.user == null  || DataPort.user.data == null)
				return fid;
			FightStartCommon data = fightSType.fightStartCommon;
            switch (data.fightData.id)
			{
                case 1011:
                    if(DataPort.user != null && DataPort.user.data != null
                        && TeachStepManage.ID_Fight1 == DataPort.user.data.teachID)
                    {
                        fid = FightTeachId.Fight1011;
                    }
                    break;
                case 1021:
                    if(TeachStepManage.ID_Fight2 == DataPort.user.data.teachID)
                    {
                        fid = FightTeachId.Fight1021;
                    }
					break;
			}
			return fid;
		}
	}
	
	/// <summary>
	/// Counts rewards by index in a list lazily sized to listAwards with zeros; id must be below
	/// listAwards.Count. Does nothing when there are no awards.
	/// </summary>
	public static void AddAwardNum(int id)
	{
		if(listAwards == null || listAwards.Count <= 0)
			return;
		if(awardsNum == null)
		{
			awardsNum = new List<int>();
			for (int i = 0, iMax = listAwards.Count; i < iMax; i++)
			{
				awardsNum.Add(0);
			}
		}
		awardsNum[id] ++;
	}
	
	
	/// <summary>
	/// Adds a bundle and asset pair once, matching on the lowercased bundle and the asset as given,
	/// and also queues the bundle in resourcesOthers. An odd-length list is only logged.
	/// </summary>
	public static void AddPreparation(string assetBundle , string asset)
	{
		if(resourcesPreparation.Count % 2 == 1)
		{
			Debug.LogError("AddPreparation 错误");
		}
		assetBundle = assetBundle.ToLower();
		for (int i = 0, iMax = resourcesPreparation.Count/2; i < iMax; i++)
		{
			if(resourcesPreparation[i*2] == assetBundle && resourcesPreparation[i*2+1] == asset)
			{
				return ;
			}
		}
		resourcesPreparation.Add(assetBundle);
		resourcesPreparation.Add(asset);
		resourcesOthers.Add(assetBundle);
	}
	
	
	/// <summary>
	/// The first registration for a key wins; later calls with the same bundle and asset change
	/// nothing.
	/// </summary>
	public static void AddRoleStartData(string assetBundle , string asset , bool hasPetData , int pid , bool isPet)
	{
		string key = RoleStartData.GetKey(assetBundle , asset);
		if(!listRoleStartData.ContainsKey(key))
		{
			RoleStartData data = new RoleStartData();
			data.pid = pid;
            data.isPet = isPet;
			data.assetBundle = assetBundle.ToLower();
			data.abKey = asset;
			data.hasPetData = hasPetData;
			listRoleStartData.Add(data.key , data);
		}
	}
	
	/// <summary>
	/// Order: career-1 roles first, then the main role, then the rest, each group by HP descending.
	/// For example a main role, career-1 roles with 500 and 800 HP, and another with 900 HP end up
	/// as 800, 500, main, 900.
	/// </summary>
	private static void SortRoleForFight(List<FightRoleVo> roles)
	{
		roles.Sort((FightRoleVo p1, FightRoleVo p2) =>
		{
			if(p1.eid == p2.eid)
			{
				return 0 ;
			}
			bool p1IsHero = p1.career == 1;
			bool p2IsHero = p2.career == 1;
			if(p1.mainRole)
			{
				if(p2IsHero)
				{
					return 1;
				}
				return -1;
			}
			else if(p2.mainRole)
			{
				if(p1IsHero)
				{
					return -1;
				}
				return 1;
			}
			if(p1IsHero == p2IsHero)
			{
				return p2.property.hp.CompareTo(p1.property.hp);
			}
			if(p1IsHero)
				return -1;
			return 1;
		});
	}

	/// <summary>
	/// The three formation overloads apply the same ordering to pets, using IsRole for the main
	/// role.
	/// </summary>
	public static void SortRoleFormation(List<FormationOBJ> roles)
	{
		roles.Sort((FormationOBJ p1, FormationOBJ p2) =>
		{
			if(p1.userPet.pid == p2.userPet.pid)
			{
				return 0 ;
			}
			bool p1IsHero = p1.userPet.BasePet.career == 1;
			bool p2IsHero = p2.userPet.BasePet.career == 1;
			if(p1.userPet.IsRole())
			{
				if(p2IsHero)
				{
					return 1;
				}
				return -1;
			}
			else if(p2.userPet.IsRole())
			{
				if(p1IsHero)
				{
					return -1;
				}
				return 1;
			}
			if(p1IsHero == p2IsHero)
			{
				return p2.userPet.Property.hp.CompareTo(p1.userPet.Property.hp);
			}
			if(p1IsHero)
				return -1;
			return 1;
		});
	}

    public static void SortRoleFormation(List<TowerUI.TowerPetVO> roles)
    {
        roles.Sort((TowerUI.TowerPetVO p1, TowerUI.TowerPetVO p2) =>
        {
            if (p1.pvo.pid == p2.pvo.pid)
            {
                return 0;
            }
            bool p1IsHero = p1.pvo.BasePet.career == 1;
            bool p2IsHero = p2.pvo.BasePet.career == 1;
            if (p1.pvo.IsRole())
            {
                if (p2IsHero)
                {
                    return 1;
                }
                return -1;
            }
            else if (p2.pvo.IsRole())
            {
                if (p1IsHero)
                {
                    return -1;
                }
                return 1;
            }
            if (p1IsHero == p2IsHero)
            {
                return p2.pvo.Property.hp.CompareTo(p1.pvo.Property.hp);
            }
            if (p1IsHero)
                return -1;
            return 1;
        });
    }
    
    public static void SortRoleFormation(List<TowerD.TowerDPetVO> roles)
    {
        roles.Sort((TowerD.TowerDPetVO p1, TowerD.TowerDPetVO p2) =>
        {
            if (p1.pvo.pid == p2.pvo.pid)
            {
                return 0;
            }
            bool p1IsHero = p1.pvo.BasePet.career == 1;
            bool p2IsHero = p2.pvo.BasePet.career == 1;
            if (p1.pvo.IsRole())
            {
                if (p2IsHero)
                {
                    return 1;
                }
                return -1;
            }
            else if (p2.pvo.IsRole())
            {
                if (p1IsHero)
                {
                    return -1;
                }
                return 1;
            }
            if (p1IsHero == p2IsHero)
            {
                return p2.pvo.Property.hp.CompareTo(p1.pvo.Property.hp);
            }
            if (p1IsHero)
                return -1;
            return 1;
        });
    }

	
	public static void AddRoleInAll(RoleBase r)
	{
		listAllRole.Add(r);
        if (LayerM.LayerManager.valid)
            LayerM.LayerManager.I.UpdateLayer(LayerType.Role);
	}
	/// <summary>
	/// Removes spawned roles that are null or have lost their data, adjusting the index and the
	/// bound after each removal.
	/// </summary>
	public static void CheckListAllRole()
	{
		for (int i = 0, iMax = listAllRole.Count; i < iMax; i++)
		{
			if(listAllRole[i] == null || listAllRole[i].Data == null)
			{
				listAllRole.RemoveAt(i);
				i--;
				iMax --;
			}
		}
	}

	#region FightUI
	private static List<string> uiSkillsMainRole;
	/// <summary>
	/// Fills uiSkills for the skill bar. Demo fights use the demo list; a non-despair main role
	/// uses its equipped slots 1 to 3, cached until CloseBattleScene; any other role lists its
	/// skill-type states.
	/// </summary>
	private static void SetSkillsShow(FightRoleVo role)
	{
		if(uiSkills == null)
		{
			uiSkills = new List<string>();
		}
		else
		{
			uiSkills.Clear();
		}
		if(role == null)
		{
			return;
		}
        if (!fightSType.isDemo)
        {
            if (role.mainRole && !fightSType.isDespair)
            {
                if (uiSkillsMainRole == null)
                {
                    uiSkillsMainRole = new List<string>(3);
                    uiSkillsMainRole.Add(null);
                    uiSkillsMainRole.Add(null);
                    uiSkillsMainRole.Add(null);
                    if(DataPort.user != null)
                        DataPort.user.Role.EquipedSkills.ForEach((User_skill s) =>
                        {
                            if (s.equip <= 3)
                                uiSkillsMainRole[s.equip - 1] = s.BSkill.state;
                        });
                }
                uiSkills.AddRange(uiSkillsMainRole);
            }
            else
            {
                foreach (var pair in role.skills)
                {
                    if (IsSkill(pair.Key))
                    {
                        uiSkills.Add(pair.Key);
                    }
                }
            }
        }
        else
        {
            uiSkills.AddRange(DemoInit.uiSkillsDemo);
        }
	}
	
	/// <summary>
	/// Moves control from the current main player to r and refreshes the skill bar. PVE starts the
	/// new role's AI from isAuto, and in demo fights the AI does not start.
	/// </summary>
	public static void SetRoleControl(RoleBase r)
	{
		FightRoleVo vo ;
		if(FightEntrance.MainPlayer != null)
		{
			vo = FightEntrance.MainPlayer.Data;
			vo.controlRole = false ;
			vo.ResetRolePro();
			FightEntrance.MainPlayer.aiM.isOpen = false;
		}
		if(r == null)
			return ;
		vo = r.Data;
		vo.controlRole = true ;
		vo.ResetRolePro();
		vo.leader = true;
		vo.canLockInCamera = CameraManager.RoleCanLockInCamera(vo.type == "Role" , vo.controlRole);
		if(fightSType.isPve)
		{
			vo.startAi = isAuto;
		}
        else if (fightSType.isDemo)
        {
            vo.startAi = false;
        }
		r.aiM.isOpen = isAuto;
		FightEntrance.MainPlayer = r;
        SetSkillsShow(FightEntrance.MainPlayer.Data);
		InGameManager.I.fightEntrance.fightUI.SetSkillButtonData(FightEntrance.MainPlayer);
	}

	/// <summary>
	/// A controlled PVE role follows its own AI only with auto on, otherwise none; tower-rune
	/// fights force TowerRune.
	/// </summary>
	public static AIAtkType GetRoleAI(FightRoleVo data)
	{
        if (data.controlRole && fightSType.isPve)
        {
            if (isAuto)
            {
                return data.ai;
            }
            else
            {
                return AIAtkType.None;
            }
        }
        else if (fightSType.isTowerRune)
        {
            return AIAtkType.TowerRune;
        }
        else
        {
            return data.ai;

        }
	}

    #endregion
	
	/// <summary>
	/// Returns the longest startDelay + duration among child particle systems, so delays 0.5 + 2
	/// and 0 + 3 give 3.
	/// </summary>
	public static float ObjcetRunTime(GameObject go)
    {
		ParticleSystem[] pss = go.GetComponentsInChildren<ParticleSystem>();
        float max = 0;
        float finall = 0;
		foreach (var p in pss)
        {
            finall = p.startDelay + p.duration;
            if (finall > max)
            {
                max = finall;
            }
        }
        return max;
    }
}
