/*
 * Carries the display fields an item cell needs, built from several source types.
 * CreateItemData(object) picks a branch by the exact runtime type of the source and copies shared
 * fields through InitItemDataFromBaseData, adding the level text, star count or amount from the
 * user record. The award helpers split an award string into type, id and num, map the type alias
 * to a base table entry and build the data from that entry. Compare treats two ItemData as the
 * same item when they point at the same source object.
 */
using System.Collections.Generic;

/// <summary>
/// 传递显示的数据
/// </summary>
public class ItemData
{
    public string name = string.Empty;
    public string upTxt;
    public int phase;
    public int star;

    /// <summary>
    /// Defaults to 1, which ItemCell shows as an empty amount unless told otherwise.
    /// </summary>
    public int amount = 1;
    public string info = string.Empty;

    public string urlPic = string.Empty;      // 图片
    public bool clip = false;                 //是否裁剪
    public int color;                         // 颜色

    public string key;                        // 标识
    public int grown;                         // 是否是成长
    public int num;

    public object originData;

    /// <summary>
    /// 根据数据来源创建
    /// </summary>
    public static ItemData CreateItemData(object data)
    {
        ItemData d = new ItemData();
        d.originData = data;

        // 用户装备数据类型
        if (data.GetType() == typeof(User_equip))
        {
            User_equip equip = data as User_equip;

            if (equip.BaseEquip != null)
            {
                ItemData.InitItemDataFromBaseData(ref d, equip.BaseEquip);
            }
            if (equip.lv != 0)
            {
                // Equipment level 5 becomes "+5"; level 0 gives an empty string so no level text
                // shows.
                d.upTxt = "+" + equip.lv;
            }
            else
            {
                d.upTxt = string.Empty;
            }
        }
        // 用户宠物数据类型
        else if (data.GetType() == typeof(User_pet))
        {
            User_pet pet = data as User_pet;

            if (pet.BasePet != null)
            {
                ItemData.InitItemDataFromBaseData(ref d, pet.BasePet);
            }
            d.upTxt = "LV" + pet.lv;
            d.star = pet.grow;
        }
        else if (data.GetType() == typeof(Base_pet))
        {
            Base_pet basePet = data as Base_pet;
            if (basePet != null)
            {
                InitItemDataFromBaseData(ref d, basePet);
            }
        }
        // 用户道具数据类型
        else if (data.GetType() == typeof(User_item))
        {
            User_item item = data as User_item;
            if (item.BaseItem != null)
            {
                ItemData.InitItemDataFromBaseData(ref d, item.BaseItem);
            }
            d.amount = item.num;
        }
        // 技能类型
        else if (data.GetType() == typeof(Base_skill))
        {
            Base_skill skill = data as Base_skill;
            if (skill != null)
            {
                ItemData.InitItemDataFromBaseData(ref d, skill);
            }
        }

        return d;
    }

    /// <summary>
    /// 初始化道具数据
    /// </summary>
    public static void InitItemDataFromBaseData(ref ItemData data, object baseData)
    {
        if (data == null || baseData == null)
            return;

        // Equipment never sets color, so it stays 0 and ItemCell draws the first border. Only
        // equipment and items get a key, prefixed "e_" or "i_" plus the id; icon paths gain a
        // folder prefix for every type except items.
        if (baseData.GetType() == typeof(Base_equip))
        {
            Base_equip equip = baseData as Base_equip;
            data.name = equip.name;
            data.info = equip.info;
            data.urlPic = "Equips/" + equip.urlPic;
            data.key = "e_" + equip.id;
        }
        else if (baseData.GetType() == typeof(Base_item))
        {
            Base_item item = baseData as Base_item;
            data.name = item.name;
            data.color = item.quality;
            data.info = item.info;
            data.key = "i_" + item.id;
            data.urlPic = item.urlPic;
        }
        else if (baseData.GetType() == typeof(Base_pet))
        {
            Base_pet pet = baseData as Base_pet;
            data.name = pet.name;
            data.color = pet.quality;
            data.info = pet.info;
            data.urlPic = "Pets/"+pet.urlPic;
        }
        else if (baseData.GetType() == typeof(Base_skill))
        {
            Base_skill skill = baseData as Base_skill;
            data.name = skill.name;
            data.info = skill.info;
            data.urlPic = "Skills/" + skill.urlPic;
        }
    }

    /// <summary>
    /// 从奖励集合创建道具
    /// </summary>
    public static object award2Data(string type, int id)
    {
        object o = null;
        // Several award aliases share one lookup table. An unknown type, or an id missing from the
        // table, returns null.
        switch (type)
        {
            case "card":
            case "item":
            case "i":
            case "gold":
            case "spar":
            case "silver":
            case "fightCard":
            case "soul":
            case "heart":
            case "exp":
            case "action":
                o = DataPort.item.ListBaseItem.Find(d => { return d.id == id; });
                break;
            case "equip":
            case "ue":
            case "e":
                o = DataPort.equip.ListBaseEquip.Find(d => { return d.id == id; });
                break;
            case "skill":
                o = DB.DBManager.I.DBH.GetBaseData<Base_skill>(id);
                break;
            case "smallPet":
            case "p":
            case "pf":
            case "pp":
                o = DataPort.pet.ListBase.Find(d => { return d.id == id; });
                break;
            case "ep":  //伙伴装备
                o = DataPort.equippet.ListBaseEquipPet.Find(d => { return d.id == id; });
                break;
        }
        return o;
    }

    /// <summary>
    /// 从奖励集合创建道具
    /// </summary>
    public static object award2Data(string award)
    {
        // type,id,num|type,id,num
        Dictionary<string, string> temp = Singleton.Instance.func.SpliteStr(award);
        object o = null;
        if (temp.ContainsKey("type") && temp.ContainsKey("id"))
        {
            string ty = temp["type"].ToString();
            // int.Parse throws if the id is not a number, and both keys must be present or null is
            // returned.
            int id = int.Parse(temp["id"].ToString());
            o = award2Data(ty, id);
        }
        return o;
    }

    /// <summary>
    /// 从奖励集合创建道具
    /// </summary>
    public static ItemData award2ItemData(string award)
    {
        // type,id,num|type,id,num
        Dictionary<string, string> temp = Singleton.Instance.func.SpliteStr(award);
        // Only the source object and num are filled; the display fields stay at their defaults.
        // Once type and id exist, a num key is also required.
        ItemData _itemData = new ItemData();
        if (temp.ContainsKey("type") && temp.ContainsKey("id"))
        {
            string ty = temp["type"].ToString();
            int id = int.Parse(temp["id"].ToString());
            _itemData.originData = award2Data(ty, id);
            _itemData.num = int.Parse(temp["num"].ToString());
        }
        return _itemData;
    }

    public static ItemData CreateItemData(string award)
    {
        ItemData data = new ItemData();
        // type,id,num|type,id,num
        Dictionary<string, string> temp = Singleton.Instance.func.SpliteStr(award);
        object origin = null;
        if (temp.ContainsKey("type") && temp.ContainsKey("id"))
        {
            string type = temp["type"].ToString();
            int id = int.Parse(temp["id"].ToString());
            origin = award2Data(type, id);
            InitItemDataFromBaseData(ref data, origin);
            // Awards of type "pf" are flagged as clipped so ItemCell uses the chip border and
            // cover.
            if (type == "pf")
            {
                data.clip = true;
            }
        }
        data.originData = origin;
        if (temp.ContainsKey("num"))
        {
            // Without a num key the amount stays at its default of 1.
            data.amount = int.Parse(temp["num"].ToString());
        }

        return data;
    }

    private static Dictionary<string, int> cfl;
  

    /// <summary>
    /// 比较数据
    /// </summary>
    /// <param name="d"></param>
    /// <returns></returns>
    public bool Compare(ItemData d)
    {
        if (d == null)
        {
            return false;
        }
        // Equality is by reference on the source object, so two ItemData with no source also
        // compare equal.
        if (originData == d.originData)
        {
            return true;
        }
        return false;
    }
}
