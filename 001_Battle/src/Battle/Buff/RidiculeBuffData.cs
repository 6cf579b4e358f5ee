/*
 * Taunt entry. Its immediate step sets isRidicule and makes the role's attack finder pick the
 * owner as target; removal clears the flag after the base cleanup.
 */
using UnityEngine;

namespace Battle.Buff
{
    public class RidiculeBuffData : BaseBuff.BaseBuffData
    {
        public override void ResolveData(BaseBuff buff)
        {
            base.ResolveData(buff);
        }

        public override void ImmediatelyProcessData(BaseBuff baseBuff, float deltaTime)
        {
            baseBuff.buffController.isRidicule = true;
            baseBuff.buffController.roleBase.findAtkArm.FindSelectForRidicule(owner as RoleBase);
        }

        public override void RemoveBuffData(BaseBuff buff)
        {
            base.RemoveBuffData(buff);
            buff.buffController.isRidicule = false;
        }
    }
}
