/*
 * Builds a two-step summon guide: first the main-screen summon icon, then the free single draw
 * button after a 0.5 second delay. isCanStep is not overridden, so the base always allows the
 * guide, and getData returns the sole list added in addData.
 */
using System.Collections.Generic;
using UnityEngine;
using M;

namespace Weak.Step
{
    public class WeakTip_StepCallHero:WeakTip_Step
    {
        public WeakTip_StepCallHero()
        {
        }

        protected override void addData()
        {
            // Same view-name list as the other step classes; an unmatched ladderType leaves out
            // the leading ladder entry.
            switch (VersionInit.Instance.versionVo.ladderType)
            {
                case VersionEnum.LadderType.Hero: viewname = "Ladder"; break;
                case VersionEnum.LadderType.Card: viewname = "LadderMonth"; break;
            }
            viewname += ",HeroPet";
            viewname += ",HeroUpgradeMainRole";
            viewname += ",SuperEquip";
            viewname += ",RideDressUp";  
            viewname += ",DressUp";
            viewname +=  ",ActivityYY";
            viewname += ",ChouCardV2";

            List<WeakTip_Vo> list = new List<WeakTip_Vo>();

            WeakTip_Vo vo = new WeakTip_Vo();
            vo.name = "主界面召唤图标";
            vo.soundKey = "1401_01";
            vo.isOrderPass = true;
            vo.nextTypes.Add("MainCard");
            vo.findContTrans = "Card_Click";
            list.Add(vo);

            vo = new WeakTip_Vo();
            vo.name = "免费抽一次";
            vo.delayShow = 0.5f;
            vo.nextTypes.Add("f");
            vo.findContTrans = "heroViewTW/HeroFreeOneButton";
            list.Add(vo);
            ListStep.Add(list);
        }

        public override List<WeakTip_Vo> getData(int mainAgain = 0)
        {
            // The mainAgain argument is ignored.
            return ListStep[0];
        }
    }
}
