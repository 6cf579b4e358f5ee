/*
 * Freeze-type buff that draws its effect at the Top position and uses DizzinessBuffData.
 */
using LitJson;
using M.Effect;
using UnityEngine;
using DG.Tweening;
namespace Battle.Buff
{
    /// <summary>
    /// 眩晕buff
    /// </summary>
    public class DizzinessBuff : BaseFreezeBuff
    {
        public DizzinessBuff()
            : base()
        {
        }

        public override void CreateEffect(BaseBuff.BaseBuffData data)
        {
            // A realImmune holder gets no effect at all, which matches the data skipping
            // BuffBreakeSkillAndAttack for such holders.
            if (buffController.roleBase.realImmune) return;
            base.CreateEffect(data);
        }
        protected override BaseBuff.TypyOfPosBuffEff typyOfPosBuffEff
        {
            get { return TypyOfPosBuffEff.Top; }
        }
        protected override BaseBuffData CreateBuffData()
        {
            return new DizzinessBuffData();
        }
    }
}
