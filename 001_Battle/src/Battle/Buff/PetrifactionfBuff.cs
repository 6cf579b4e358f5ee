/*
 * Freeze-type buff that sets isFreeze, isCannotAddForce, isStopAnimation and isCannotChangeAnim
 * whenever base ProcessBuff returns true. CreateEffect is overridden to do nothing, so no effect
 * is spawned. On removal, animation speed returns to 1 only if isStopAnimation is clear after the
 * base removal.
 */
using M.Effect;
using UnityEngine;
using DG.Tweening;
using LitJson;
namespace Battle.Buff
{
    /// <summary>
    /// 石化buff
    /// </summary>
    public class PetrifactionfBuff : BaseFreezeBuff
    {
        public PetrifactionfBuff()
            : base()
        {
        }

        public override bool ProcessBuff(float deltaTime)
        {
            if (base.ProcessBuff(deltaTime))
            {
                buffController.isFreeze = true;
                buffController.isCannotAddForce = true;
                buffController.isStopAnimation = true;
                buffController.isCannotChangeAnim = true;
                return true;
            }
            return false;
        }

        public override void CreateEffect(BaseBuffData data)
        {
        }
        public override void RemoveBuff()
        {
            base.RemoveBuff();
            if (!buffController.isStopAnimation)
            {
                buffController.roleBase.SetAnimationSpeed(1f);
            }
        }
        protected override BaseBuffData CreateBuffData()
        {
            return new PetrifactionfBuffData();
        }
    }
}
