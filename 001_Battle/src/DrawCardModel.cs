/*
 * Turns a card-draw reply into base records and orders prize and soul-stone lists for display.
 * BaseBoxShowCB reads the comma-separated pet and equip lists under base_boxshow. It parses each
 * entry with the shared SpliteStr into a type and id, looks it up in the database and appends the
 * record to BaseDrawHeroCard or BaseDrawEquipCard; nothing here clears those lists, so repeated
 * calls accumulate. PumpHeroCard sends the draw request. The sort helpers each run two bubble-sort
 * passes, first by id and then by quality, and CardMark flags the first entry of each run of the
 * same pet in an already sorted list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using LitJson;
using DB;

/*
 * {
    "base_boxshow": {"pet":"p_990001:5,p_990002:2,p_990003:3,p_1001038:9"},
    "prize": ["p_990002:0:0","p_990001:0:0","p_990001:0:0","p_1001038:0:0","p_990003:0:0","p_2:10000","p_1:100","p_6:5"],
    "flush": {"mGem":0}
}
 */

public class DrawCardModel
{
    public int petId;

    //同名宠物是否重置碎片
    public int addSameStoneNum;

    //返回信息
    public List<Base_pet> BaseDrawHeroCard = new List<Base_pet>();
    public List<Base_equip> BaseDrawEquipCard = new List<Base_equip>();

    /// <summary>
    /// 抽到的卡
    /// </summary>
    /// <param name="obj"></param>
    public void BaseBoxShowCB(JsonData obj)
    {
        JsonData showObj = new JsonData();
        // Only a reply carrying base_boxshow can add anything to the two lists below.
        if (obj.Keys.Contains("base_boxshow"))
        {
            showObj = obj["base_boxshow"];
        }
        if (showObj.Keys.Contains("pet"))
        {
            // The value is a comma-separated string such as p_990001:5,p_990002:2, and each entry
            // becomes one BaseDrawHeroCard item.
            GetBaseShowHeroData(showObj["pet"].ToString());
        }
        if (showObj.Keys.Contains("equip"))
        {
            GetBaseShowEquipData(showObj["equip"].ToString());
        }
    }

    /// <summary>
    /// 抽到的英雄
    /// </summary>
    /// <param name="showPetStr"></param>
    private void GetBaseShowHeroData(string showPetStr)
    {
        string[] prizeIDS = showPetStr.ToArray(',', true, true);

        foreach (string item in prizeIDS)
        {
            // The cast expects the entry to name a pet type; a null from getBaseDataByItem passes
            // through the cast and is still added.
            Base_pet baseData = (Base_pet)getBaseDataByItem(item);
            BaseDrawHeroCard.Add(baseData);
        }
    }

    /// <summary>
    /// 抽到的装备
    /// </summary>
    /// <param name="showEquipStr"></param>
    private void GetBaseShowEquipData(string showEquipStr)
    {
        string[] prizeIDS = showEquipStr.ToArray(',', true, true);

        foreach (string item in prizeIDS)
        {
            // Entries are expected to name an equip type (equip or ue) so the record can be cast
            // to Base_equip.
            Base_equip baseData = (Base_equip)getBaseDataByItem(item);
            BaseDrawEquipCard.Add(baseData);
        }
    }

    /// <summary>
    /// Parses one entry such as p_990001:5 into type p and id 990001, then picks the table from the
    /// type: card, item, i and the other listed resource names read Base_item; equip and ue read
    /// Base_equip; skill reads Base_skill; smallPet, p and pp read Base_pet. The count after the
    /// colon is ignored. Missing type or id, or an unlisted type, returns null, and a non-numeric
    /// id throws from int.Parse.
    /// </summary>
    private object getBaseDataByItem(string item)
    {
        Dictionary<string, string> d = Singleton.Instance.func.SpliteStr(item);
        object baseData = null;
        if (d.ContainsKey("type") && d.ContainsKey("id"))
        {
            string type = d["type"].ToString();
            // For a bare resource such as gold:100, SpliteStr has already replaced the missing id
            // with a fixed one (1 for gold), so a number is always present here.
            int id = int.Parse(d["id"].ToString());

            switch (type)
            {
                case "card":
                    baseData = DBManager.I.DBH.GetBaseData<Base_item>(id);
                    break;
                case "item":
                case "i":
                case "gold":
                case "spar":
                case "soul":
                case "heart":
                case "exp":
                case "action":
                    baseData = DBManager.I.DBH.GetBaseData<Base_item>(id);
                    break;
                case "equip":
                case "ue":
                    baseData = DBManager.I.DBH.GetBaseData<Base_equip>(id);
                    break;
                case "skill":
                    baseData = DBManager.I.DBH.GetBaseData<Base_skill>(id);
                    break;
                case "smallPet":
                case "p":
                case "pp":
                    baseData = DBManager.I.DBH.GetBaseData<Base_pet>(id);
                    break;
            }
        }

        return baseData;
    }

    /// <summary>
    /// 获取卡牌技能
    /// </summary>
    public Base_skill GetHeroSkill(string skillStr, int type)
    {
        Base_skill baseData = null;
        string[] skills = skillStr.ToArray(',', true, true);

        foreach (string item in skills)
        {
            Base_skill skill = DBManager.I.DBH.GetBaseData<Base_skill>(Convert.ToInt32(item));

            if (skill != null && skill.type == type)
            {
                baseData = skill;
                break;
            }
        }


        return baseData;
    }

    /// <summary>
    /// 抽卡协议
    /// </summary>
    /// <param name="callFunc"></param>
    /// <param name="callBack"></param>
    public void PumpHeroCard(string callFunc, Action<JsonData> callBack)
    {
        DataPort.titleRecevie.Close();
        JsonData msgObj = new JsonData();

        SocketController.api(callFunc, msgObj, callBack, true);
    }

    /// <summary>
    /// Resolves a string of the form type_id_star:num, such as p_990001_3:1, to the Base_pet row
    /// with that p_id and star. Without a star part, or with a type other than smallPet, p or pp,
    /// it returns null. A non-numeric id or star throws from int.Parse.
    /// </summary>
    public Base_pet GetPetAwardData(string award)
    {
        Dictionary<string, string> d = Singleton.Instance.func.SpliteStr(award);
        Base_pet award_data = null;
        if (d.ContainsKey("type") && d.ContainsKey("id") && d.ContainsKey("star"))
        {
            string type = d["type"].ToString();
            int id = int.Parse(d["id"].ToString());
            int star = int.Parse(d["star"].ToString());
            switch (type)
            {
                case "smallPet":
                case "p":
                case "pp":
                    award_data = DBManager.I.DBH.SelectFirstDB<Base_pet>("base_pet", "p_id = " + id + " and star= " + star, string.Empty);
                    break;
            }
        }
        return award_data;
    }

    /// <summary>
    /// Reorders prizes in place so higher quality comes first and, within one quality, higher id
    /// comes first. Every entry is expected to resolve to a Base_pet, and each comparison queries
    /// the database again for both entries. Example as (id, quality): (5,2),(9,1),(7,2) becomes
    /// (9,1),(7,2),(5,2) after the id pass and (7,2),(5,2),(9,1) after the quality pass.
    /// </summary>
    public void SortPrizeHighToLow(string[] prizes)
    {
        string tmp = "";
        // Arrays with fewer than two entries skip both loops and are left as they are.
        for (int p = 0; p < prizes.Length - 1; p++)
        { 
            for (int q = 0; q < prizes.Length - p - 1; q++)
            {
                var pet1 = GetPetAwardData(prizes[q]);
                var pet2 = GetPetAwardData(prizes[q + 1]);
                if (pet1.id < pet2.id)  //前面的数字小于后面的数字时，就交换，把小的放在后面
                {
                    tmp = prizes[q];
                    prizes[q] = prizes[q + 1];
                    prizes[q + 1] = tmp;
                }
            }
 
        }
        // This pass has to run after the id pass: it swaps only on a strict quality difference, so
        // equal qualities keep the id order set above.
        for (int p = 0; p < prizes.Length - 1; p++)
        {
            for (int q = 0; q < prizes.Length - p - 1; q++)
            {
                var pet1 = GetPetAwardData(prizes[q]);
                var pet2 = GetPetAwardData(prizes[q + 1]);
                if (pet1.quality < pet2.quality)  //前面的数字小于后面的数字时，就交换，把小的放在后面
                {
                    tmp = prizes[q];
                    prizes[q] = prizes[q + 1];
                    prizes[q + 1] = tmp;
                }
            }
 
        }
    }

    /// <summary>
    /// Mirror of SortPrizeHighToLow, with ascending id and then a stable ascending quality pass.
    /// Lower quality comes first and ties stay in ascending id, so (5,2),(9,1),(7,2) becomes
    /// (9,1),(5,2),(7,2).
    /// </summary>
    public void SortPrizeLowToHigh(string[] prizes)
    {
        string tmp = "";
        for (int p = 0; p < prizes.Length - 1; p++)
        {
            for (int q = 0; q < prizes.Length - p - 1; q++)
            {
                var pet1 = GetPetAwardData(prizes[q]);
                var pet2 = GetPetAwardData(prizes[q + 1]);
                if (pet1.id > pet2.id)  //前面的数字大于后面的数字时，就交换，把小的放在前面
                {
                    tmp = prizes[q];
                    prizes[q] = prizes[q + 1];
                    prizes[q + 1] = tmp;
                }
            }

        }
        for (int p = 0; p < prizes.Length - 1; p++)
        {
            for (int q = 0; q < prizes.Length - p - 1; q++)
            {
                var pet1 = GetPetAwardData(prizes[q]);
                var pet2 = GetPetAwardData(prizes[q + 1]);
                if (pet1.quality > pet2.quality)  //前面的数字大于后面的数字时，就交换，把小的放在前面
                {
                    tmp = prizes[q];
                    prizes[q] = prizes[q + 1];
                    prizes[q + 1] = tmp;
                }
            }

        }
    }

    /// <summary>
    /// Sorts soul stones in place by the BasePet of the user pet looked up for each stone's pid,
    /// ascending by id and then stably ascending by quality, so quality decides and id breaks ties.
    /// An outer pass stops when the entry at its own index j is null.
    /// </summary>
    public void SortCardByIdLowToHigh(List<UserPetSoulStone> cards)
    {
        for (int j = 0; j < cards.Count - 1; j++)
        {
            if (cards[j] == null)
                break;
            for (int i = 0; i < cards.Count - j - 1; i++)
            {
                var pet1 = DataPort.pet.GetUserPetPID(cards[i].pid);
                var pet2 = DataPort.pet.GetUserPetPID(cards[i + 1].pid);
                if (pet1.BasePet.id > pet2.BasePet.id)  //前面的数字大于后面的数字时，就交换，把大的放在后面
                {
                    var tmp = cards[i];
                    cards[i] = cards[i + 1];
                    cards[i + 1] = tmp;
                }
            }
        }
        for (int j = 0; j < cards.Count - 1; j++)
        {
            if (cards[j] == null)
                break;
            for (int i = 0; i < cards.Count - j - 1; i++)
            {
                var pet1 = DataPort.pet.GetUserPetPID(cards[i].pid);
                var pet2 = DataPort.pet.GetUserPetPID(cards[i + 1].pid);
                if (pet1.BasePet.quality > pet2.BasePet.quality)  //前面的数字大于后面的数字时，就交换，把大的放在后面
                {
                    var tmp = cards[i];
                    cards[i] = cards[i + 1];
                    cards[i + 1] = tmp;
                }
            }
        }
    }

    /// <summary>
    /// Uses the same two-pass scheme as SortCardByIdLowToHigh with both comparisons reversed:
    /// descending quality, with ties in descending base-pet id.
    /// </summary>
    public void SortCardByIdHighToLow(List<UserPetSoulStone> cards)
    {
        for (int j = 0; j < cards.Count - 1; j++)
        {
            if (cards[j] == null)
                break;
            for (int i = 0; i < cards.Count - j - 1; i++)
            {
                var pet1 = DataPort.pet.GetUserPetPID(cards[i].pid);
                var pet2 = DataPort.pet.GetUserPetPID(cards[i + 1].pid);
                if (pet1.BasePet.id < pet2.BasePet.id)  //前面的数字小于后面的数字时，就交换，把小的放在后面
                {
                    var tmp = cards[i];
                    cards[i] = cards[i + 1];
                    cards[i + 1] = tmp;
                }
            }
        }
        for (int j = 0; j < cards.Count - 1; j++)
        {
            if (cards[j] == null)
                break;
            for (int i = 0; i < cards.Count - j - 1; i++)
            {
                var pet1 = DataPort.pet.GetUserPetPID(cards[i].pid);
                var pet2 = DataPort.pet.GetUserPetPID(cards[i + 1].pid);
                if (pet1.BasePet.quality < pet2.BasePet.quality)
                {
                    var tmp = cards[i];
                    cards[i] = cards[i + 1];
                    cards[i + 1] = tmp;
                }
            }
        }
    }

    /// <summary>
    /// Returns one flag per stone: true when the stone is not a pet and its looked-up pet pid
    /// differs from the previous entry's. In a list grouped by pet, only the first stone of each
    /// run is marked. Non-pet stones with pids 5,5,7 give true,false,true, and the first entry is
    /// compared against 0.
    /// </summary>
    public List<bool> CardMark(List<UserPetSoulStone> stone)
    {
        List<bool> images = new List<bool>();
        int pid = 0;
        for (int j = 0; j < stone.Count; j++)
        {
            var item = stone[j];
            var pet = DataPort.pet.GetUserPetPID(item.pid);
            if (pid != pet.pid && !item.isPet)
                images.Add(true);
            else
                images.Add(false);
            // The remembered pid is updated for every entry, pets included, so a pet entry still
            // ends or continues a run for the stone after it.
            pid = pet.pid;
        }
        return images;
    }
}
