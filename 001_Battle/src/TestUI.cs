/*
 * Collects custom battle settings from input fields into TextData's static fields, then loads the
 * fight scene. Each input handler parses its own field and overwrites one setting; OK reads the
 * scene name and the enemy data straight from the fields before switching scenes. The static id
 * lists cache database ids, so every dropdown built after the first one skips the query.
 */
using M;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// <自定义战斗测试用 写着玩
/// </summary>
public class TestUI : MonoBehaviour
{
    /// <summary>
    /// Static so they outlive any single instance and are shared with StepData and RideItem.
    /// </summary>
    public static List<int> _roleId = new List<int>();
    public static List<int> _enemyId = new List<int>();
    public static List<int> _rideId = new List<int>();
    public GameObject _data;
    [SerializeField]
    private TextData Td;
    [SerializeField]
    private InputField[] _inputfield;
    [SerializeField]
    private StepData[] _stepData;

    private void Start()
    {
    }

    public void Scene(InputField obj)
    {
        Td.nameSecen = obj.text.ToString();
        return;
    }
    public void SkillData(InputField obj)
    {
        TextData.SkillName = obj.text.ToString();
        return;
    }
    public void Ride(InputField obj)
    {
        // int.Parse throws a FormatException on non-numeric text, which leaves RideNum unchanged.
        TextData.RideNum =int.Parse(obj.text);
        return;
    }
    /// <summary>
    /// Expects comma-separated id_grow_hitRecover triples: "1001_2_200,1002_1_200" gives two
    /// entries and leaves the other two slots null. More than four entries throws an
    /// IndexOutOfRangeException, and a triple missing a part fails before TextData.role is
    /// replaced.
    /// </summary>
    public void Role(InputField obj)
    {
        string str = obj.text.ToString();
        string[] Strw = str.Split(',');
        DemoInitVo[] dd = new DemoInitVo[4];
        for (int i = 0; i < Strw.Length; i++)
        {
            DemoInitVo dVo = new DemoInitVo();
            var hitinfo = Strw[i].Split('_');
            dVo.id = int.Parse(hitinfo[0]);
            dVo.grow = int.Parse(hitinfo[1]);
            dVo.hitRecover = int.Parse(hitinfo[2]);
            dd[i] = dVo;
        }
        TextData.role = dd;
        return;
    }
    public void Enemy(InputField obj)
    {
        string str = obj.text.ToString();
        string[] Strw = str.Split(',');
        // Same format as Role, but it holds up to five entries.
        DemoInitVo[] dd = new DemoInitVo[5];
        for(int i = 0; i < Strw.Length; i ++)
        {
            DemoInitVo dVo = new DemoInitVo();
            var hitinfo = Strw[i].Split('_');
            dVo.id = int.Parse(hitinfo[0]);
            dVo.grow = int.Parse(hitinfo[1]);
            dVo.hitRecover = int.Parse(hitinfo[2]);
            dd[i] = dVo;
        }
        TextData.enemy = dd;
        return;
    }
    public void EnemyData(InputField obj)
    {
        TextData.enemyData = obj.text.ToString();
        return;
    }
    public void RoleDD(int i)
    {

    }

    public void OK()
    {
        GameInfo.IsText = true;
        // _inputfield must hold at least six fields; index 0 is the scene name and index 5 is the
        // enemy data.
        Td.nameSecen = _inputfield[0].text.ToString();
        TextData.enemyData = _inputfield[5].text.ToString();
        Application.LoadLevel("fightBuildScene");
        // Keeps _data alive across the scene load so the next scene can still reach it.
        DontDestroyOnLoad(_data);
    }

    /// <summary>
    /// Same fill-or-reuse logic as StepData.GetIdList.
    /// </summary>
    public List<int> GetId(List<int> _roleId, Dropdown _RoleDd, int i = 0)
    {
        if(_roleId.Count == 0)
        {
            if(i == 0)
            {
                List<Base_pet> list = DB.DBManager.I.DBH.SelectDB<Base_pet>("base_pet", "id", "");
                foreach (Base_pet milu in list)
                {
                    Dropdown.OptionData option = new Dropdown.OptionData();
                    option.text = milu.id + "";
                    _RoleDd.options.Add(option);
                    _roleId.Add(milu.id);
                }
            }
            else
            {
                List<Base_enemy> list = DB.DBManager.I.DBH.SelectDB<Base_enemy>("Base_enemy", "id", "");
                foreach (Base_enemy milu in list)
                {
                    Dropdown.OptionData option = new Dropdown.OptionData();
                    option.text = milu.id + "";
                    _RoleDd.options.Add(option);
                    _roleId.Add(milu.id);
                }
            }
            return _roleId;
        }
        foreach (int id in _roleId)
        {
            Dropdown.OptionData option = new Dropdown.OptionData();
            option.text = id + "";
            _RoleDd.options.Add(option);
        }
        return _roleId;
    }



}
