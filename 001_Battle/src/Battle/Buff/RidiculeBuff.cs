/*
 * Taunt buff that keeps a single entry, so a new taunt replaces the old one. While the base step
 * reports the buff active, the controller's isRidicule flag is set on each tick, and the effect is
 * placed at TypyOfPosBuffEff.Top.
 */
using UnityEngine;

namespace Battle.Buff
{
    public class RidiculeBuff : BaseBuff
    {
        public override bool ProcessBuff(float deltaTime)
        {
            if (base.ProcessBuff(deltaTime))
            {
                buffController.isRidicule = true;
                return true;
            }
            return false;
        }

        protected override BaseBuff.TypyOfPosBuffEff typyOfPosBuffEff {get{  return TypyOfPosBuffEff.Top; } }

        protected override BaseBuffData CreateBuffData()
        {
            return new RidiculeBuffData();
        }

        public override BaseBuffData AddBuff(int eid, UnityEngine.Object owner, BuffType type, User_skill_buff data, Property property, object obj)
        {
            // A dead role gets no taunt, and the null return tells the caller that nothing was
            // added.
            if (buffController.roleBase.IsDie)
            {
                return null;
            }
            // Drops the old entry so that only the new taunt and its owner stay in the list.
            if (buffs.Count > 0)
            {
                buffs.RemoveAt(0);
                
            }
            buffType = type;
            BaseBuffData buffData = CreateBuffData();
            buffData.property = property;
            buffData.buffType = type;
            InitBaseData(buffData, eid, owner, data);
            buffs.Add(buffData);
            return buffData;
        }

    }
}
