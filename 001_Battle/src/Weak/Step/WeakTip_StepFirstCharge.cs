/*
 * Builds a single-step weak-tip chain that points at the first-recharge icon. isCanStep lets the
 * chain run only for users whose getFirst flag is false. addData fills viewname from the ladder
 * type plus the same seven suffixes the other main-screen steps use. It then appends the one-step
 * list that getData returns.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Weak.Step
{
    /// <summary>
    /// 首充功能的弱提引导
    /// </summary>
    public class WeakTip_StepFirstCharge : WeakTip_Step
    {
        public WeakTip_StepFirstCharge()
        {

        }
        protected override void addData()
        {
            // Week gives "Ladder…" and Month gives "LadderMonth…". Any other ladderType keeps the
            // earlier viewname and just appends the suffixes.
            switch (VersionInit.Instance.versionVo.ladderType)
            {
                case VersionEnum.LadderType.Week:
                    viewname = "Ladder"; break;
                case VersionEnum.LadderType.Month:
                    viewname = "LadderMonth"; break;
            }
            viewname += ",HeroPet";
            viewname += ",HeroUpgradeMainRole";
            viewname += ",SuperEquip";
            viewname += ",RideDressUp";
            viewname += ",DressUp";
            viewname += ",ActivityYY";
            viewname += ",ChouCardV2";
            var steps = new List<WeakTip_Vo>();
            var vo = new WeakTip_Vo();
            vo.name = "首充图标";
            vo.nextTypes.Add("f");
            vo.findContTrans = "BtnFirstRecharge_Click";
            steps.Add(vo);
            ListStep.Add(steps);
        }
        public override List<WeakTip_Vo> getData(int mainAgain = 0)
        {
            return ListStep[0];
        }
        /// <summary>
        /// Returns false once getFirst is true, which blocks this guide.
        /// </summary>
        public override bool isCanStep(Base_openFunc _data = null)
        {
            return DataPort.user.data.getFirst == false;
        }
    }
}
