/*
 * Property buff data that adds its percentage value to the controller's CDPercentage and its flat
 * value to CDAdd.
 */
namespace Battle.Buff
{
    public class CDBuffData : PropertyBuffData
    {
        public CDBuffData() : base() { }
        protected override void ProcessPercentageValue(BaseBuff buff, float delTatime)
        {
            buff.buffController.CDPercentage += base.percentageValue;
        }
        protected override void ProcessAddValue(BaseBuff buff, float delTatime)
        {
            buff.buffController.CDAdd += base.addValue;
        }

        public override void ImmediatelyProcessData(BaseBuff baseBuff, float deltaTime)
        {
            base.ImmediatelyProcessData(baseBuff, deltaTime);
            // This runs after the base immediate step, so any totals that step changes are in
            // place before the role reruns ChangeSkillMaxCd.
            baseBuff.buffController.roleBase.ChangeSkillMaxCd();
        }
    }
}
