/*
 * Freeze-type buff that, whenever base ProcessBuff returns true, sets four controller flags:
 * isFreeze, isCannotAddForce, isStopAnimation and isCannotChangeAnim. Its effect is skipped for
 * realImmune holders, and its data comes from FrozenBuffData.
 */
using M.Effect;
using UnityEngine;
using DG.Tweening;
using LitJson;
namespace Battle.Buff
{
    /// <summary> 
    /// 冰冻状态
    /// </summary>
    public class FrozenBuff : BaseFreezeBuff
    {
        public FrozenBuff()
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
            if (buffController.roleBase.realImmune) return;
            base.CreateEffect(data);
        }

        public override void RemoveBuff()
        {
            base.RemoveBuff();
            // The check happens after the base removal, so animation speed returns to 1 only if
            // isStopAnimation is clear by then; while the flag stays set, the slowed speed
            // remains.
            if (!buffController.isStopAnimation)
            {
                buffController.roleBase.SetAnimationSpeed(1f);
            }
        }
        protected override BaseBuffData CreateBuffData()
        {
            return new FrozenBuffData();
        }
    }
}
