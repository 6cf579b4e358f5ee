/*
 * The immediate step sets the same four controller flags as FrozenBuff for every holder. For a
 * role that is not realImmune, it also calls BuffBreakeSkillAndAttack, drops animation speed to
 * 0.0001 and calls StopAndRemoveAllForce.
 */
using LitJson;
namespace Battle.Buff
{
    public class FrozenBuffData : BaseFreezeBuffData
    {
        public FrozenBuffData()
            : base()
        {
        }
        public override void ImmediatelyProcessData(BaseBuff baseBuff, float deltaTime)
        {
            baseBuff.buffController.isFreeze = true;
            baseBuff.buffController.isCannotAddForce = true;
            baseBuff.buffController.isStopAnimation = true;
            baseBuff.buffController.isCannotChangeAnim = true;
            if (!baseBuff.buffController.roleBase.realImmune)
            {
                baseBuff.buffController.roleBase.BuffBreakeSkillAndAttack();
                baseBuff.buffController.roleBase.SetAnimationSpeed(0.0001f);
                baseBuff.buffController.roleBase.StopAndRemoveAllForce();
            }
        }
    }
}
