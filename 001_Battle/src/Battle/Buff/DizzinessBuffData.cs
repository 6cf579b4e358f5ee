/*
 * The immediate step always sets isFreeze on the controller, even for a realImmune holder, but it
 * calls BuffBreakeSkillAndAttack only when the role is not immune.
 */
using LitJson;
namespace Battle.Buff
{
    public class DizzinessBuffData : BaseFreezeBuffData
    {
        public DizzinessBuffData()
            : base()
        {
        }
        public override void ResolveData(BaseBuff buff)
        {
            base.ResolveData(buff);
        }
        public override void ImmediatelyProcessData(BaseBuff baseBuff, float deltaTime)
        {
            baseBuff.buffController.isFreeze = true;
            if (!baseBuff.buffController.roleBase.realImmune)
            {
                baseBuff.buffController.roleBase.BuffBreakeSkillAndAttack();
            }
        }
    }
}
