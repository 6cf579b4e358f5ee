/*
 * Buff for entries driven by callbacks, with no visual effect of its own. Re-adding an entry with
 * the same eid and buff id refreshes it in place instead of stacking a second one. Removing the
 * buff destroys this component.
 */
using M;
using System;
using UnityEngine;

namespace Battle.Buff
{
    public class TimeHandleBuff : BaseBuff
    {
        public override bool ProcessBuff(float deltaTime)
        {

            if (base.ProcessBuff(deltaTime))
            {
                return true;
            }
            return false;

        }

        public GameObject animal;
        public string animalName = String.Empty;

        public override void CreateEffect(BaseBuffData data)
        {

        }

        public override void RemoveBuff()
        {
            // Unity defers Destroy to the end of the frame, so the component lives through the
            // current update.
            Destroy(this);
            
        }

        protected override BaseBuffData CreateBuffData()
        {
            return new TimeHandleBuffData();
        }

        public override BaseBuffData AddBuff(int eid, UnityEngine.Object owner, BuffType type, User_skill_buff data, Property property, object obj)
        {
            if (buffController.roleBase.IsDie)
            {
                return null;
            }
            // Matches on both eid and buff id, so the same buff from another source gets its own
            // entry.
            BaseBuffData buffData = buffs.Find(x => x.eid == eid && x.buffId == data.BaseSkillBuff.id);
            buffType = type;
            if (buffData == null)
            {
                buffData = CreateBuffData();
                buffData.property = property;
                buffData.buffType = type;
                InitBaseData(buffData, eid, owner, data);
                buffs.Add(buffData);
                return buffData;
            }
            else
            {
                buffData.property = property;
                //初始化数据
                buffData.currentTime = 0;
                buffData.buffData = data.BaseSkillBuff.data;
                buffData.duration = data.Duration;

                buffData.owner = owner;

                buffData.ResolveData(this);

                return buffData;

            }
        }

    }
}
