/*
 * The immediate step sets the four freeze flags. Unlike FrozenBuffData, it has no realImmune
 * check, so it always calls BuffBreakeSkillAndAttack, sets animation speed to 0.0001 and calls
 * StopAndRemoveAllForce.
 */
using LitJson;
namespace Battle.Buff
{
    public class PetrifactionfBuffData : BaseFreezeBuffData
    {
        public PetrifactionfBuffData()
           : base()
        {
        }
        public override void ImmediatelyProcessData(BaseBuff baseBuff, float deltaTime)
        {
            baseBuff.buffController.isFreeze = true;

            baseBuff.buffController.isCannotAddForce = true;
            baseBuff.buffController.isStopAnimation = true;
            baseBuff.buffController.isCannotChangeAnim = true;

            baseBuff.buffController.roleBase.BuffBreakeSkillAndAttack();
            baseBuff.buffController.roleBase.SetAnimationSpeed(0.0001f);
            baseBuff.buffController.roleBase.StopAndRemoveAllForce();
        }
    }
}
