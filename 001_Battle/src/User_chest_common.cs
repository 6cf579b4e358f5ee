/*
 * Builds a treasure map point from a string array instead of from JSON, and loads its Base_chest
 * configuration lazily from the base_chest table by cid. The cached row stays until clearBase is
 * called, so changing cid alone does not refresh baseData.
 */
using UnityEngine;
using LitJson;
using System.Globalization;
/// <summary>
/// 玩家藏宝图数据
/// </summary>
public class User_chest_common
{
    public User_chest_common(string[] strs) { SetData(strs); }
    private Base_chest _baseData;
    public int id { get; set; }                      //五位坐标唯一ID
    public int cid { get; set; }                    //配置ID base_chest
    public string award { get; set; }               //产出数据  
    public int fightid { get; set; }                //战斗ID   
    public Vector3 zone { get; set; }               //坐标数据
    public int status { get; set; }                //状态     0: 代表未挖掘；1：代表玩家已挖掘正确,逻属性同窝的boss；2：玩家挖掘错误，代表该地点错误。
    public Base_chest baseData
    {
        get
        {
            if (_baseData == null)
            {
                _baseData = DB.DBManager.I.DBH.SelectFirstDB<Base_chest>("base_chest", "id=" + cid);
            }
            return _baseData;
        }
    }

    /// <summary>
    /// 清除base 依赖
    /// </summary>
    public void clearBase()
    {
        _baseData = null;
    }

    public void SetData(LitJson.JsonData data)
    {

    }
    public void SetData(string[] strs)
    {
        // Expects at least seven elements: id, cid, three coordinates, fightid and status at
        // indexes 0 to 6; a shorter array throws IndexOutOfRangeException.
        id = int.Parse(strs[0]);
        cid = int.Parse(strs[1]);
        fightid = int.Parse(strs[5]);
        status = int.Parse(strs[6]);
        // The invariant culture makes a dot decimal separator parse the same whatever the device
        // locale.
        zone = new Vector3(float.Parse(strs[2], CultureInfo.InvariantCulture), float.Parse(strs[3], CultureInfo.InvariantCulture), float.Parse(strs[4], CultureInfo.InvariantCulture));
    }
}
