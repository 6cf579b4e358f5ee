/*
 * Builds the 7-day event guide as one three-step list in addData. getData returns that list
 * whatever mainAgain is. isCanStep offers the guide only when the crazy activity is open and there
 * is no hero activity for argument 1. viewname collects comma-separated view names, headed by the
 * ladder view chosen from the version's ladder type.
 */
using System.Collections.Generic;
using UnityEngine;
using M;

namespace Weak.Step
{
    public class WeakTip_Step7DayActiv:WeakTip_Step
    {
        public WeakTip_Step7DayActiv()
        {
        }

        protected override void addData()
        {
            // If ladderType matches neither case, viewname keeps its empty default, so the
            // finished string starts with a comma.
            switch (VersionInit.Instance.versionVo.ladderType)
            {
                case VersionEnum.LadderType.Hero:viewname = "Ladder";break;
                case VersionEnum.LadderType.Card:viewname = "LadderMonth"; break;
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
            vo.name = "主界7日狂欢";
            vo.isOrderPass = true;
            vo.nextTypes.Add("MainNewHappy");
            vo.findContTrans = "NewHappy_Click";
            list.Add(vo);

            vo = new WeakTip_Vo();
            vo.name = "每日限购分页"; 
            vo.nextTypes.Add("7DayThree");
            vo.findContTrans = "TabBtns/BtnThree";
            list.Add(vo);

            vo = new WeakTip_Vo();
            vo.name = "限购页";
            vo.clickNext = 1;
            vo.nextTypes.Add("f");
            vo.findContTrans = string.Empty;
            vo.isFinger = false;
            vo.isCricle = false;
            vo.msg = Language.Get(49001);
            vo.msgPos = new Vector2(0,44);
            list.Add(vo);

            ListStep.Add(list);
        }

        public override List<WeakTip_Vo> getData(int mainAgain = 0)
        {
            // ListStep holds exactly one list, added once in addData, so index 0 is the only
            // entry.
            return ListStep[0];
        }

        public override bool isCanStep(Base_openFunc _data = null)
        {
            // A hero activity for 1 vetoes the guide even when the crazy activity is open.
            if (DataPort.seven.IsHaveActivityHero(1))
            {
                return false;
            }

            return DataPort.seven.IsOpenActivityCrazy();
        }
    }
}
