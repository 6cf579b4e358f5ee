/*
 * Data for summoning buffs. ResolveData copies every element of the JSON "call" array into
 * listDatas and reads an optional "callMax". The static GetResources reads the same JSON shape,
 * looks up each call's "eid" in the base_enemy table, and lists the resources each summoned enemy
 * needs.
 */
using DB;
using LitJson;
using M;
using System;
using System.Collections.Generic;

namespace Battle.Buff
{
    public class CallBuffData : BaseBuff.BaseBuffData
    {
        public int callMax;
        public List<JsonData> listDatas;
        public User_skill_buff userSkillBuff;
        public override void ResolveData(BaseBuff buff)
        {
            JsonData d = JsonMapper.ToObject(buffData);
            listDatas = new List<JsonData>();
            int count = d["call"].Count;
            for (int i = 0; i < count; i++)
            {
                listDatas.Add(d["call"][i]);
            }
            // The key is checked through JsonData's IDictionary interface; without "callMax" the
            // field keeps its previous value.
            if (((System.Collections.IDictionary)d).Contains("callMax"))
            {
                callMax = (int)d["callMax"];
            }
        }

        public static List<string> GetResources(string jsonData)
        {
            List<string> resources = new List<string>();
            JsonData d = JsonMapper.ToObject(jsonData);
            int count = d["call"].Count;
            for (int j = 0; j < count; j++)
            {
                int enemyId;
                // A failed parse leaves enemyId at 0, and that id is still used for the lookup.
                int.TryParse(d["call"][j]["eid"].ToString(), out enemyId);
                Base_enemy enemy = DBManager.I.DBH.SelectFirstDB<Base_enemy>("base_enemy", "id=" + enemyId, string.Empty);
                // Each call element adds three entries, "fight/role", the enemy's urlSwf and the
                // eid text, so two calls give six entries with "fight/role" listed twice.
                resources.Add("fight/role");
                resources.Add(enemy.urlSwf);
                resources.Add(d["call"][j]["eid"].ToString());
            }
            return resources;
        }

    }
}
