/*
 * Lets one dropdown pair pick a unit id and its step (1 to 3) for one slot of the shared test
 * setup. Start fills the id dropdown through GetIdList, using player ids when CurentTpye is 1 and
 * enemy ids otherwise, then shows any entry already stored for slot SxId. GetRoleId and GetId each
 * write the same dVo object into TextData.role or TextData.enemy at SxId, so an id and a step
 * chosen in either order end up in one entry.
 */
using M;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// <进化未知 接收进化数据
/// </summary>
public class StepData : MonoBehaviour
{
    public int SxId;
    [SerializeField]
    private Dropdown rd;
    [SerializeField]
    private Dropdown sd;

    [SerializeField]
    private TextData Td;
    [SerializeField]
    private Text _texth;
    [SerializeField]
    private Text _textJieh;

    private int[] JieData = new int[] { 1,2,3};
    [SerializeField]
    private int CurentTpye = 1; //当前角色类型 1 玩家 2 怪物
    public int currentStep = 1; 
    public int currentId = 1001;
    public DemoInitVo dVo = new DemoInitVo();

    private void Start()
    {
        if (CurentTpye == 1)
        {
            // The static list is passed in and handed back, so the database is read only while
            // that list is still empty.
            TestUI._roleId = GetIdList(TestUI._roleId, rd);
        }
        else
        {
            TestUI._enemyId = GetIdList(TestUI._enemyId, rd, 1);
        }
        foreach (int i in JieData)
        {
            Dropdown.OptionData option = new Dropdown.OptionData();
            option.text = i + "";
            sd.options.Add(option);
        }
        // SxId must be a valid index into the array being read; the null check skips the display
        // for a slot that has no entry yet.
        if (TextData.role[SxId] != null && CurentTpye == 1)
        {
            _texth.text = TextData.role[SxId].id + "";
            _textJieh.text = TextData.role[SxId].grow + "";
        }
        if (TextData.enemy[SxId] != null && CurentTpye == 2)
        {
            _texth.text = TextData.enemy[SxId].id + "";
            _textJieh.text = TextData.enemy[SxId].grow + "";
        }
    }
 
    public void GetId(int i)
    {
        // The option text is the step number itself, so picking index 2 gives step 3.
        currentStep = int.Parse(sd.options[i].text);
        dVo.hitRecover = 200;
        dVo.grow = currentStep;
        if (CurentTpye == 1)
        {
            TextData.role[SxId] = dVo;
        }
        else
        {
            TextData.enemy[SxId] = dVo;
        }
        _textJieh.text = currentStep + "";
    }
    public void GetRoleId(int i)
    {
        currentId =int.Parse( rd.options[i].text);
        dVo.id = currentId;
        dVo.hitRecover = 200;
        if (CurentTpye == 1)
        {
            TextData.role[SxId] = dVo;
        }
        else
        {
            TextData.enemy[SxId] = dVo;
        }
        _texth.text = currentId + "";
    }
    /// <summary>
    /// With an empty list, reads ids from base_pet (i is 0) or Base_enemy (any other i) and adds
    /// each one both as an option and to the list; otherwise it only rebuilds the options from the
    /// cached ids.
    /// </summary>
    public List<int> GetIdList(List<int> _roleId, Dropdown _RoleDd,int i = 0)
    {
        if (_roleId.Count == 0)
        {
            if (i == 0)
            {
                List<Base_pet> list = DB.DBManager.I.DBH.SelectDB<Base_pet>("base_pet", "id", "");
                foreach (Base_pet milu in list)
                {
                    Dropdown.OptionData option = new Dropdown.OptionData();
                    option.text = milu.id +"";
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
