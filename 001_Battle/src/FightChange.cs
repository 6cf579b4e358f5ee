/*
 * Holds one transformation entry read from JSON, plus static helpers that use it. SetChange
 * preloads role data, sounds and the ChangeRole effect for the player's transformations and for
 * wave enemies that carry one. Change2FightRoleVo turns a role's FightRoleVo into the transformed
 * role's data from the enemy or pet table. ShowChangeEff spawns the effect at roles recorded in
 * listBeforeChange. Init and Destroy reset the shared static state.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using LitJson;


/// <summary>
/// Fields missing from the JSON keep these defaults: phase 1, cHp 1, keepPro 1, eff ChangeRole. cHp
/// is the hp fraction below which FightChangeManage2 starts the transformation.
/// </summary>
public class FightChange
{
    public bool isEnemy;
    public int id;
    public int phase = 1;
    public float hpR;
    public float atkR;
    public float defWR;
    public float defMR;
    public float cHp = 1;
    public int keepPro = 1;
    public string eff = "ChangeRole";
    public bool IsTraget;

    /// <summary>
    /// Integer fields are cast straight from JsonData. Float fields go through ToString and
    /// float.Parse, so both integer and decimal JSON numbers are read. isEnemy and IsTraget are
    /// true only for the value 1.
    /// </summary>
    public FightChange(JsonData d)
    {
        if (((IDictionary)d).Contains("id"))
        {
            id = (int)d["id"];
        }
        if (((IDictionary)d).Contains("phase"))
        {
            phase = (int)d["phase"];
        }
        if (((IDictionary)d).Contains("isEnemy"))
        {
            isEnemy = ((int)d["isEnemy"]) == 1 ? true : false;
        }
        if (((IDictionary)d).Contains("hpR"))
        {
            hpR = float.Parse(d["hpR"].ToString());
        }
        if (((IDictionary)d).Contains("atkR"))
        {
            atkR = float.Parse(d["atkR"].ToString());
        }
        if (((IDictionary)d).Contains("defWR"))
        {
            defWR = float.Parse(d["defWR"].ToString());
        }
        if (((IDictionary)d).Contains("defMR"))
        {
            defMR = float.Parse(d["defMR"].ToString());
        }
        if (((IDictionary)d).Contains("cHp"))
        {
            cHp = float.Parse(d["cHp"].ToString());
        }
        if (((IDictionary)d).Contains("keepPro"))
        {
            keepPro = (int)d["keepPro"];
        }
        if (((IDictionary)d).Contains("eff"))
        {
            eff = d["eff"].ToString();
        }
        if (((IDictionary)d).Contains("IsTraget"))
        {
            IsTraget = ((int)d["IsTraget"]) == 1 ? true : false;
        }
    }

    private string _name;
    /// <summary>
    /// Resolved from the table once and cached. Enemies use urlSwf; pets use urlSwf plus "_1" when
    /// lead is 1, otherwise plus "_" and phase, so phase 2 gives the suffix "_2".
    /// </summary>
    public string name
    {
        get
        {
            if (string.IsNullOrEmpty(_name))
            {
                if (isEnemy)
                {
                    Base_enemy enemy = DB.DBManager.I.DBH.SelectFirstDB<Base_enemy>("base_enemy", "id=" + id, string.Empty);
                    _name = enemy.urlSwf;
                }
                else
                {
                    Base_pet pet = DB.DBManager.I.DBH.SelectFirstDB<Base_pet>("base_pet", "id=" + id, string.Empty);
                    if (pet.lead == 1)
                    {
                        _name = pet.urlSwf + "_1";
                    }
                    else
                    {
                        _name = pet.urlSwf + "_" + phase;
                    }
                }
            }
            return _name;
        }
    }

    private string _resources;
    public string resources
    {
        get
        {
            if (string.IsNullOrEmpty(_resources))
            {
                if (isEnemy)
                {
                    _resources = "fight/role";
                }
                else
                {
                    _resources = "fight/role";
                }
            }
            return _resources;
        }
    }
}

public class FightChangeManage
{
    /// <summary>
    /// Null when the fight has no player transformations; IsChange tests it.
    /// </summary>
    public static List<FightChange> listMyChange;
    //角色 - 变身前的角色
    public static Dictionary<int, RoleBase> listBeforeChange;

    public static void Init()
    {
        listMyChange = null;
        listBeforeChange = new Dictionary<int, RoleBase>();
    }

    public static void Destroy()
    {
        listMyChange = null;
        listBeforeChange = null;
    }

    public static bool IsChange
    {
        get
        {
            return listMyChange != null && listMyChange.Count > 0;
        }
    }

    /// <summary>
    /// Each transformation's resources and name are registered as role start data under its id, and
    /// its sounds by name. Enemy changes use the wave entry's eid rather than the change id.
    /// </summary>
    public static void SetChange(FightData _data)
    {
        listMyChange = _data.listChange;
        FightRoleVo _frv;
        if (listMyChange != null && listMyChange.Count > 0)
        {
            foreach (FightChange _fc in listMyChange)
            {
                GameInfo.AddRoleStartData(_fc.resources, _fc.name, false, _fc.id, !_fc.isEnemy);
                FightSoundManager.AddRole(_fc.name);
                _frv = new FightRoleVo();
                Change2FightRoleVo(_frv, _fc);
            }
            GameInfo.AddPreparation("fight/eff", "ChangeRole");
        }

        // Wave enemies are scanned even when the player has no transformations.
        foreach (FightWave _fw in _data.listWave)
        {
            foreach (FightEnemy _fe in _fw.listEnemy)
            {
                if (_fe.change != null)
                {
                    GameInfo.AddRoleStartData(_fe.change.resources, _fe.change.name, false, _fe.eid, !_fe.isEnemy);
                    FightSoundManager.AddRole(_fe.change.name);
                }
            }
        }
    }

    /// <summary>
    /// Starts from a clone of the old role's data and overwrites identity, movement, stats and
    /// skills from the target's table row. keepPro 1 or 2 applies the old role's propertyOrg with
    /// the four ratios. Any other value builds a Property from the table row and the four ratios,
    /// then applies it with unit ratios.
    /// </summary>
    public static FightRoleVo Change2FightRoleVo(FightRoleVo before, FightChange change)
    {
        FightRoleVo rv = before.Clone(false);
        
        if (change.isEnemy)
        {
            //enemy
            Base_enemy enemy = DB.DBManager.I.DBH.SelectFirstDB<Base_enemy>("base_enemy", "id=" + change.id, string.Empty);
            rv.nameInfo = enemy.name;
            rv.name = change.name;
            rv.assetBundle = change.resources;
            rv.career = enemy.carrer;
            rv.speedX = enemy.mov;
            rv.viewDis = enemy.viewDis;
            rv.focusDis = enemy.focusDis;

            rv.hitRecoverT = enemy.hitRecoverT;

            if (change.keepPro == 1)
            {
                rv.SetPro(before.propertyOrg, change.hpR, change.atkR, change.defWR, change.defMR, true);
                // Hit recovery comes from before.hitRecoverMax for enemies; the pet branch copies
                // before.hitRecover instead.
                rv.hitRecover = rv.hitRecoverMax = before.hitRecoverMax;
            }
            else if (change.keepPro == 2)
            {
                rv.SetPro(before.propertyOrg, change.hpR, change.atkR, change.defWR, change.defMR, true);
                rv.hitRecover = rv.hitRecoverMax = before.hitRecoverMax;
            }
            else
            {
                var pro = new Property(enemy, change.hpR, change.atkR, change.defWR, change.defMR);
                rv.SetPro(pro, 1, 1, 1, 1, true);
                rv.hitRecover = rv.hitRecoverMax = enemy.hitRecover;
            }
            
            // listAtks entries get SkillData with 1f and skills entries get 0. Entries without a
            // state are skipped, and both key by state, so a later entry with the same state
            // replaces an earlier one.
            foreach (Base_skill s in enemy.listAtks)
            {
                if (!string.IsNullOrEmpty(s.state))
                {
                    User_skill _us = new User_skill(-1, 0, s.id, 0);
                    rv.skills[s.state] = new SkillData(_us, 1f);
                    GameInfo.CheckCallBuff(_us);
                }
            }
            for (int i = 0, max = enemy.skills.Count; i < max; i++)
            {
                Base_skill s = enemy.skills[i];
                if (!string.IsNullOrEmpty(s.state))
                {
                    int sId = -1;
                    User_skill _us = new User_skill(sId, 0, s.id, 0);
                    rv.skills[s.state] = new SkillData(_us, 0);
                    GameInfo.CheckCallBuff(_us);
                }
            }
        }
        else
        {
            //pet
            Base_pet pet = DB.DBManager.I.DBH.SelectFirstDB<Base_pet>("base_pet", "id=" + change.id, string.Empty);
            rv.nameInfo = pet.name;
            rv.name = change.name;
            rv.assetBundle = change.resources;
            rv.career = pet.career;
            rv.hitRecoverT = pet.hitRecoverT;

            if (change.keepPro == 1)
            {
                rv.SetPro(before.propertyOrg, change.hpR, change.atkR, change.defWR, change.defMR, true);
                rv.hitRecover = rv.hitRecoverMax = before.hitRecover;
            }
            else if (change.keepPro == 2)
            {
                rv.SetPro(before.propertyOrg, change.hpR, change.atkR, change.defWR, change.defMR, true);
                rv.hitRecover = rv.hitRecoverMax = before.hitRecover;
            }
            else
            {
                var pro = new Property(pet, change.hpR, change.atkR, change.defWR, change.defMR);
                rv.SetPro(pro, 1, 1, 1, 1, true);
                rv.hitRecover = rv.hitRecoverMax = pet.hitRecover;
            }
            
            foreach (Base_skill s in pet.listAtks)
            {
                if (string.IsNullOrEmpty(s.state))
                    continue;
                User_skill _us = new User_skill(-1, 0, s.id, 0);
                rv.skills[s.state] = new SkillData(_us, 1f);
                GameInfo.CheckCallBuff(_us);
            }
            for (int i = 0, max = pet.skills.Count; i < max; i++)
            {
                Base_skill s = pet.skills[i];
                if (!string.IsNullOrEmpty(s.state))
                {
                    int sId = -1;
                    User_skill _us = new User_skill(sId, 0, s.id, 0);
                    rv.skills[s.state] = new SkillData(_us, 0);
                    GameInfo.CheckCallBuff(_us);
                }
            }

            rv.speedX = pet.mov;
            rv.viewDis = pet.viewDis;
            rv.focusDis = pet.focusDis;
            // The transformed pet starts its AI unless the old role was both main role and leader.
            if (!before.mainRole || !before.leader)
            {
                rv.startAi = true;
            }
        }
        // The result is never the main role. A Mount skill from the old role is kept under the
        // same key, and EndSetting runs last, after all fields are set.
        rv.mainRole = false;
        if (before.skills.ContainsKey("Mount"))
        {
            rv.skills["Mount"] = before.skills["Mount"];
        }
        rv.EndSetting();
        return rv;
    }
    
    /// <summary>
    /// With start set and a helper list, the effect spawns at each helper's pos. Otherwise it
    /// spawns at every self-side role and every dead role whose gameObject hash is a
    /// listBeforeChange key. FightChangeManage2 fills those keys with the hash of each role created
    /// by a transformation.
    /// </summary>
    public static void ShowChangeEff(bool start, List<GameInfo.HelpRole> _help = null)
    {
        GameObject eff = LoadManager.GetBundleAsset<GameObject>("fight/eff", "ChangeRole");
        if (start && _help != null)
        {
            for (int i = 0; i < _help.Count; i++)
            {
                GameObject.Instantiate(eff, _help[i].pos, Quaternion.identity);
            }
        }
        else
        {
            //增加特效
            for (int i = 0, max = GameInfo.SelfSideStageObjects.RoleList.Count; i < max; i++)
            {
                RoleBase role = GameInfo.SelfSideStageObjects.RoleList[i];
                if (listBeforeChange.ContainsKey(role.gameObject.GetHashCode()))
                {
                    GameObject.Instantiate(eff, role.m_transform.position, Quaternion.identity);
                }
            }

            if (GameInfo.listRoleDie != null)
            {
                for (int i = 0, max = GameInfo.listRoleDie.Count; i < max; i++)
                {
                    RoleBase role = GameInfo.listRoleDie[i];
                    if (listBeforeChange.ContainsKey(role.gameObject.GetHashCode()))
                    {
                        GameObject.Instantiate(eff, role.m_transform.position, Quaternion.identity);
                    }
                }
            }
        }
    }
}
