/*
 * Starts a demo battle from Inspector values. SetData can first copy those values from TextData.
 * Init marks the fight as a demo and publishes the three skill names. When no wave JSON is given,
 * it builds a single wave from the enemy entries. It then picks a common or tower fight, attaches
 * the wave and scene, and turns each role entry into a pet whose stat overrides are stored as
 * equipment bonuses. Finally it loads the battle scene.
 */
using System;
using System.Collections.Generic;
using DB;
using Battle;
using UnityEngine;

[Serializable]
public class DemoSkillVo
{
    public float dis;
    public float cd;
}

/// <summary>
/// Per-unit demo settings. A value of -1 in hp, atk, defW or defM means keep the pet's own stat,
/// and grow is a phase looked up in base_grow.
/// </summary>
[Serializable]
public class DemoInitVo
{
    public int id;
    public int grow = 1;
    public float hp = -1;
    public float atk = -1;
    public float defW = -1;
    public float defM = -1;
    public int hitRecover;
    public float hitRate = 1;
    public float critRate;
    public float missRate;
    public float critDamageRate;
    public float critReductionRate;

    public DemoInitVo()
    {
        grow = 1;
        hp = -1;
        atk = -1;
        defW = -1;
        defM = -1;
        hitRecover = 0;
    }
}

public class DemoInit : MonoBehaviour
{
    /// <summary>
    /// Filled by Init with exactly the three skill names, in order.
    /// </summary>
    public static List<string> uiSkillsDemo;

    [SerializeField]
    bool logger = true;
    [SerializeField]
    string scene;
    [SerializeField]
    string skill1 = "Skill1";
    [SerializeField]
    string skill2 = "Skill2";
    [SerializeField]
    string skill3 = "Skill3";
    [SerializeField]
    float EnableSwiftMoveTime = 0.25f;
    [SerializeField]
    int Mount;
    [SerializeField]
    DemoInitVo[] role;
    [SerializeField]
    DemoInitVo[] enemy;
    [SerializeField]
    [Multiline]
    string fightWave;

    [SerializeField]
    string fightLastEnemys;
 

    [SerializeField]
    bool IsFairy;
  public string EditorStr;



    /// <summary>
    /// TextData.SkillName must hold at least three comma-separated names; each Split call re-splits
    /// the same string.
    /// </summary>
    public void SetData() {

        skill1 = TextData.SkillName.Split(',')[0];
        skill2 = TextData.SkillName.Split(',')[1];
        skill3 = TextData.SkillName.Split(',')[2];
        Mount = TextData.RideNum;
        scene = TextData.obj.nameSecen;
        enemy = TextData.enemy;
        role = TextData.role;
        fightWave = TextData.enemyData;
    }
    public void Init()
    {
        if (!logger)
        {
            // With logger off, only errors reach the Unity log.
            Debug.unityLogger.filterLogType = LogType.Error;
        }
        FightStartType.demo = true;
        uiSkillsDemo = new List<string>();
        uiSkillsDemo.Add(skill1);
        uiSkillsDemo.Add(skill2);
        uiSkillsDemo.Add(skill3);
        GameInfo.uiSkills = new List<string>();
        GameInfo.uiSkills.AddRange(DemoInit.uiSkillsDemo);

        GameInfo.IsFariy = IsFairy;
        // For two enemies the result has the shape {"wave":[{"enemys":[{...},{...}]}]}, a single
        // wave listing every enemy.
        if (fightWave == string.Empty)
        {
            string enemysSplit = string.Empty;
            fightWave = "{\"wave\":[{\"enemys\":[";
            for (int i = 0, size = enemy.Length; i < size; i++)
            {
                fightWave += enemysSplit;
                int isEnemy = 1;
                try
                {
                    // An id found in base_pet marks the unit as not an enemy (0). A failed lookup
                    // or exception leaves it at 1.
                    Base_pet source = DBManager.I.DBH.SelectFirstDB<Base_pet>("base_pet", "id=" + enemy[i].id, string.Empty);
                    if (source != null)
                    {
                        isEnemy = 0;
                    }
                }
                catch { }
                // For id 101 with hitRecover 0, this appends
                // {"isEnemy":1,"eid":101,"recR":1,...,"ai":2}. A hitRecover of 0 becomes 1, and ai
                // is always 2.
                fightWave += "{\"isEnemy\":" + isEnemy + ",\"eid\":" + enemy[i].id + ",\"recR\":" + (enemy[i].hitRecover == 0 ? 1 : enemy[i].hitRecover) + ",\"critRate\":" + enemy[i].critRate + ",\"hitRate\":" + enemy[i].hitRate + ",\"missRate\":" + enemy[i].missRate + ",\"critDamageRate\":" + enemy[i].critDamageRate + ",\"critReductionRate\":" + enemy[i].critReductionRate + ",\"ai\":2}";
                // The separator starts empty, so only the second and later enemies are preceded by
                // a comma.
                enemysSplit = ",";            
            }
            fightWave += "]}]}";

        }
        FightStartPve ss;
        // An empty fightLastEnemys selects a common fight; any other value builds a tower fight
        // from it.
        if (fightLastEnemys == string.Empty)
        {
            ss = new FightStartCommon();
        }
        else {
            ss= new FightStartTower(null, fightLastEnemys,0);
        }

        ss.rid = Mount;


        Base_fight base_fight = new Base_fight();
        base_fight.data = fightWave;
        ss.fightData = base_fight;
        ss.fightId = 0;
        // A scene carried by the fight data takes priority over the serialized scene.
        if (!string.IsNullOrEmpty(ss.curFight.scene))
        {
            ss.scene = ss.curFight.scene;
        }
        else
        {
            ss.scene = scene;
        }
        List<User_pet> pets = new List<User_pet>();
        for (int i = 0, size = role.Length; i < size; i++)
        {
            DemoInitVo vo = role[i];
            User_pet pet = new User_pet();
            pet.pid = vo.id;
            if (vo.grow != 0)
            {
                Base_grow base_grow = DBManager.I.DBH.SelectFirstDB<Base_grow>("base_grow", "`phase`=" + vo.grow, string.Empty);
                pet.grow = base_grow.grow;
            }
            // The first role in the array is forced to be the role controlled first.
            if (i == 0)
            {
                pet.forceFirstControlRole = true;
            }
            // Each override becomes the gap between the wanted value and the pet's own stat. For
            // hp 5000 on a pet with 3000, the equipment hp is set to 2000.
            Property pro = pet.EquipProperty;
            Property oriPro = pet.Property.Copy();
            if (vo.hp != -1)
            {
                pro.hp = vo.hp - oriPro.hp;
            }
            if (vo.atk != -1)
            {
                pro.attack = vo.atk - oriPro.attack;
            }
            if (vo.defW != -1)
            {
                pro.pDef = vo.defW - oriPro.pDef;
            }
            if (vo.defM != -1)
            {
                pro.mDef = vo.defM - oriPro.mDef;
            }
            // The rates are assigned directly rather than as gaps, so the Inspector values replace
            // the equipment rates outright.
            pro.critRate = vo.critRate;
            pro.hitRate = vo.hitRate;
            pro.missRate = vo.missRate;
            pro.critDamageRate = vo.critDamageRate;
            pro.critReductionRate = vo.critReductionRate;
            pets.Add(pet);
        }
        ss.pets = pets;
        if (fightLastEnemys == string.Empty)
        {
                GameInfo.LoadBattleScene(ss as FightStartCommon);
        }
        else {
            FightStartTower tower = (FightStartTower)ss;
            // Tower demos allow the ride skill once.
            tower.rideSkillState = RideSkillState.Once;
            GameInfo.LoadBattleScene(tower);
        }
    }

  

    public void SetWaveString()
    {
    }
}
